/*
 * Generic lazy singleton lookup that caches the first scene object of type T it finds.
 */
using UnityEngine; 

public class SingletonType<T> : MonoBehaviour where T : Object
{
	private static T m_Instance;
	public static T Instance
	{
		get
		{
			if( m_Instance == null )
			{
				m_Instance = FindObjectOfType<T>();
			}
			return m_Instance;
		}
	}
}
