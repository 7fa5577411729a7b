/*
 * Shows a message; OKAction invokes the stored callback with true and then dismisses.
 */
using UnityEngine;
using System;

public class DialogNotification : UIDialog 
{
	public UILabel		_info;
	private Action<bool> _okAction;
    
    public DialogNotification()
    {
    }
    
    public void Set(string info, Action<bool> okAction)
    {
        if (_info != null)
		{
			_info.text = info;
		}
        _okAction = okAction;
    }
    
    public void OKAction()
    {
        if (_okAction != null)
        {
            // The callback runs before Dismiss, so it still sees the dialog open.
            _okAction.Invoke(true);
        }
        
        if (controller)
            controller.Dismiss ();
    }
}
