/*
 * Shows one modal message panel with either a Cancel/Confirm pair or a lone OK button, and passes
 * the pressed button to callbacks the caller supplies. Callers reach it through the static
 * Instance and call a Show method. The button handlers run the stored delegates and then hide the
 * panel. Each Show call clears the callbacks from the previous popup.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PopUp : MonoBehaviour
{
    /// <summary>
    /// Set on the first read of Instance; it stays null if the scene has no active PopUp.
    /// </summary>
    private static PopUp m_instance;
	public GameObject PopUpPanel;
	public GameObject ConfirmChild;
	public GameObject OkConfirmChild;
	public Text PopUpTextLabel;
	Action<Boolean> confirmEvent;
    Action<Boolean> okClickEvent;
	Action closePanelEvent;

    public static PopUp Instance
	{
		get
		{
			if(!m_instance)
			{
				// Searches only when the cache is empty or its object was destroyed, because Unity
				// treats destroyed objects as false.
				m_instance = FindObjectOfType(typeof(PopUp)) as PopUp;
				if (!m_instance)
                {
                    Debug.LogError("There needs to be one active PopUp script on a GameObject in your scene.");
                }
			}
			return m_instance;
		}
	}
    // Called by the child "Confirm" 
	public void Click_Confirm(Boolean confirm)
	{
		if(confirmEvent != null) {
			confirmEvent(confirm);
		}
        ClosePanel();
    }

    // Called by the child "OK"
    public void Click_Ok(Boolean confirm){
        if (okClickEvent != null)
            okClickEvent(confirm);

        ClosePanel();
    }

    // Close popup button
    public void Click_ClosePopUp() {
		if(closePanelEvent != null) {
            closePanelEvent();
        }
        ClosePanel();
        // Runs after the close callback, so that callback fires once and nothing stays registered.
        RemoveAllCallBacks();
    }

    // Shows the customized popUp with Cancel and Confirm buttons
    public void ShowNewConfirm(string PopUpText, Action<Boolean> callBack = null, Action OnCloseCallBack = null) {
        // This must run before the callbacks are added, because OpenPanel clears every callback.
        OpenPanel(ConfirmChild, PopUpText);
        if (callBack != null) {
            confirmEvent += callBack;
        }
        if(OnCloseCallBack != null) {
            closePanelEvent += OnCloseCallBack;
        }
    }

    // Shows the customized popUp with only OK Button
    public void ShowNewOKConfirm(string PopUpText, Action<Boolean> callBack = null, Action OnCloseCallBack = null) {
        OpenPanel(OkConfirmChild, PopUpText);
        if (callBack != null) {
            okClickEvent += callBack;
        }
        if (OnCloseCallBack != null) {
            closePanelEvent += OnCloseCallBack;
        }
    }

    private void RemoveAllCallBacks() {
		confirmEvent = null;
		okClickEvent = null;
		closePanelEvent = null;
	}
    private void OpenPanel(GameObject panel, string _text) {
        RemoveAllCallBacks();
        PopUpTextLabel.text = _text;
        PopUpPanel.SetActive(true);
        // Comparing against each child shows only the requested one; a panel matching neither
        // leaves both hidden.
        ConfirmChild.SetActive(panel== ConfirmChild);
        OkConfirmChild.SetActive(panel == OkConfirmChild);

    }

    private void ClosePanel() {
        PopUpPanel.SetActive(false);
        ConfirmChild.SetActive(false);
        OkConfirmChild.SetActive(false);
    }
}
