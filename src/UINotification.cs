/*
 * Wraps a ControlStateController so a notification dismisses itself once shown, and reports
 * finished when the controller returns to Inactive.
 */
using UnityEngine;

public class UINotification : MonoBehaviour 
{
    public ControlStateController controller;

    void Awake()
    {
        if (controller == null)
        {
            controller = GetComponent<ControlStateController>();
        }
        if (controller != null)
        {
            controller.OnBringInComplete += OnBringInComplete;
        }
    }

    protected void OnBringInComplete(ControlStateController controller)
    {
        // Unsubscribes before dismissing, so the handler runs once per subscription.
        controller.OnBringInComplete -= OnBringInComplete;
        controller.Dismiss();
    }

    public void BringIn()
    {
        if (controller != null)
        {
            controller.BringIn();
        }
    }

    public bool IsFinished()
    {
        if (controller != null)
        {
            return controller.State == ControlStateController.ControlState.Inactive;
        }
        // Without a controller the notification counts as finished at once.
        return true;
    }
}
