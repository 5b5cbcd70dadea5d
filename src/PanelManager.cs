/*
 * Keeps the list of UI panels, finds one by name, and opens it either alone or beside those
 * already open, through a shared instance found on first use.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the scene's panels ("Menu", "GamePlay", "GameOver").
/// </summary>
public class PanelManager : MonoBehaviour
{
    private static PanelManager m_instance;

    public static PanelManager Inst
    {
        get
        {
            // A destroyed instance also tests false, so the search runs again; if nothing is
            // found, the error is logged and null is returned.
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(PanelManager)) as PanelManager;

                if (!m_instance)
                {
                    Debug.LogError("There needs to be one active PanelManager script on a GameObject in your scene.");
                }
            }

            return m_instance;
        }
    }

    public List<GameObject> panels;

    public GameObject GetByName(string panelName)
    {
        // Gives null when no panel has that name; with duplicate names, the first one in the list
        // wins.
        return panels.Find(p => p.name == panelName);
    }

    public void OpenPanel(GameObject panel, bool keepOthers)
    {
        // Without keepOthers, every panel is closed first, so the given one ends as the only one
        // open.
        if (!keepOthers)
            CloseAll();
        panel.SetActive(true);
    }

    public void CloseAll()
    {
        foreach (GameObject panel in panels)
            panel.SetActive(false);
    }
}
