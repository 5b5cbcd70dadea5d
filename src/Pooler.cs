/*
 * Scene-wide lookup for the Pooler component, cached after the first successful FindObjectOfType
 * and logging an error when none exists.
 */
using UnityEngine;

public class Pooler : MonoBehaviour
{
    private static Pooler m_instance;

    public static Pooler Instance
    {
        get
        {
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(Pooler)) as Pooler;

                if (!m_instance)
                {
                    Debug.LogError("There needs to be one active Pooler script on a GameObject in your scene.");
                }
            }

            return m_instance;
        }
    }
}
