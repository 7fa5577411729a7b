using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Zenmetor.Localization;

/// <summary>
/// Shows queued notifications one at a time, in the order they arrive.
/// </summary>
public class NotificationsManager : MonoBehaviour 
{
    public static NotificationsManager Instance = null;		//static instance of NotificationsManager which allows it to be accessed by any other script         
    /// <summary>
    /// The head of the queue is the notification on screen while one is active.
    /// </summary>
    Queue<UINotification> notificationsQueue = new Queue<UINotification>();
    public GameObject TieredSpenderNotificationPrefab;
    bool notificationActive;
	
	void Awake()
    {
	    //Check if instance already exists
	    if (Instance == null)
	    {
	    	//if not, set instance to this
	    	Instance = this;
		}
		//If instance already exists and it's not this:
		else 
		{
   	    	//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a NotificationsManager.
			DestroyImmediate(gameObject);	
		}
	}

    public bool IsEmpty()
    {
        return notificationsQueue.Count == 0;
    }

    public UINotification GetActiveNotification()
    {
        if (notificationActive && notificationsQueue.Count > 0)
        {
            return notificationsQueue.Peek();
        }
        return null;
    }

    void Update()
    {
        // A finished notification is destroyed and removed before the next is brought in, so two
        // never show together.
        if (notificationActive && notificationsQueue.Count > 0 && notificationsQueue.Peek().IsFinished())
        {
            Destroy(notificationsQueue.Peek().gameObject);
            notificationsQueue.Dequeue();
            notificationActive = false;
        }
        // This runs in the same frame as the removal, so the next notification starts without a
        // gap.
        if (!notificationActive && notificationsQueue.Count > 0)
        {
            notificationsQueue.Peek().BringIn();
            notificationActive = true;
        }
    }

    public void ShowPopup(UINotification popup)
    {
        if (popup != null)
        {
            // Queued notifications stay parked under this manager until their turn.
            notificationsQueue.Enqueue(popup);
            popup.transform.parent = transform;
            popup.transform.localPosition = Vector3.zero;
            popup.transform.localRotation = Quaternion.identity;
            popup.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Builds a spending-event notification from its prefab and queues it; the prefab needs a
    /// UINotification component or nothing is shown.
    /// </summary>
    public void ShowTieredSpenderNotification(int moneyPrev, int moneyNew, int tier)
    {
        GameObject tsn = (GameObject)Instantiate(TieredSpenderNotificationPrefab);
        TieredSpenderNotification tieredSpenderNotification = tsn.GetComponent<TieredSpenderNotification>();
        if (tieredSpenderNotification != null)
        {
            tieredSpenderNotification.Init(moneyPrev, moneyNew, tier);
        }
        UINotification uiNotification = tsn.GetComponent<UINotification>();
        if (uiNotification != null)
        {
            ShowPopup(uiNotification);
        }
    }
}
