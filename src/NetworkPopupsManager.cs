/*
 * Keeps one scene-wide instance that parents network and purchase dialogs under its own transform.
 * The progress dialog is built once and reused until HideNetworkProgress releases it. Each
 * ShowNetworkRetry or ShowIAPInProgressPopup call instantiates a fresh dialog. When a retry dialog
 * gets a callback, the callback is stored in postNetworkRetry and closing the dialog starts a
 * login. The callback then runs either directly in NetworkRetry or later from the login callback.
 * ChangeBackground acts only while the progress dialog exists.
 */
using UnityEngine;
using zenmetor.Telbeto;
using System;

public class NetworkPopupsManager : MonoBehaviour
{
    public static NetworkPopupsManager Instance = null;		//static instance of NetworkPopupsManager which allows it to be accessed by any other script         

    public GameObject dialogNetworkProgress;
    public GameObject dialogNetworkRetry;
    /// <summary>
    /// Non-null exactly while a progress dialog is shown; ShowNetworkProgress reuses it and
    /// HideNetworkProgress clears it.
    /// </summary>
    private UIDialog dialogNetworkProgressInstance = null;

    public GameObject dialogIAPInProgress;

    /// <summary>
    /// Background alpha saved by ChangeBackground(true) so that ChangeBackground(false) can put it
    /// back.
    /// </summary>
    private float origAlpha = 0.0f;

    void Awake()
    {
        //Check if instance already exists
        if (Instance == null)
        {
            //if not, set instance to this
            Instance = this;
            // The owned-item query runs only on the instance that becomes the singleton, not on
            // duplicates that get destroyed.
            AIAP_Wrapper.Instance.QueryOwnedItems();
        }
        //If instance already exists and it's not this:
        else
        {
            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a NetworkPopupsManager.
            DestroyImmediate(gameObject);
        }
    }

    public bool IsPopupActive()
    {
        // The retry dialog is not tracked, so only the progress and purchase dialogs count here.
        if (dialogNetworkProgressInstance != null || dialogInProgress != null)
        {
            return true;
        }

        return false;
    }

    public void ShowNetworkProgress()
    {
        UnityEngine.Debug.Log("ShowNetworkProgress");

        if (Instance.dialogNetworkProgressInstance == null)
        {
            GameObject instanceDialogNetworkProgress = (GameObject)Instantiate(dialogNetworkProgress);
            // Setting the parent keeps the world pose, so the local position, rotation and scale
            // are reset to place the dialog at this object's origin at unit scale.
            instanceDialogNetworkProgress.transform.parent = transform;
            instanceDialogNetworkProgress.transform.localPosition = Vector3.zero;
            instanceDialogNetworkProgress.transform.localRotation = Quaternion.identity;
            instanceDialogNetworkProgress.transform.localScale = Vector3.one;

            dialogNetworkProgressInstance = instanceDialogNetworkProgress.GetComponent<UIDialog>();
        }

        dialogNetworkProgressInstance.Show();
    }

    public void HideNetworkProgress()
    {
        UnityEngine.Debug.Log("HideNetworkProgress");

        if (dialogNetworkProgressInstance != null)
        {
            dialogNetworkProgressInstance.Close();
            // Clearing the reference lets the next ShowNetworkProgress build a new dialog and
            // makes IsPopupActive report false.
            dialogNetworkProgressInstance = null;
        }
    }

    public void ShowNetworkRetry(System.Action OnRetry)
    {
        // Only the most recent callback is kept; a later call replaces it.
        postNetworkRetry = OnRetry;
        GameObject instanceNetworkRetry = (GameObject)Instantiate(dialogNetworkRetry);
        instanceNetworkRetry.transform.parent = transform;
        instanceNetworkRetry.transform.localPosition = Vector3.zero;
        instanceNetworkRetry.transform.localRotation = Quaternion.identity;
        instanceNetworkRetry.transform.localScale = Vector3.one;

        DialogOk dialog = instanceNetworkRetry.GetComponent<DialogOk>();
        if (dialog != null)
        {
            if (OnRetry != null)
            {
                // Closing the dialog starts a login only when there is a follow-up to run; without
                // a callback it just closes.
                dialog.OnClose += NetworkRetry;
            }
            dialog.Show();
        }
    }

    public void NetworkRetry()
    {
        LoginState loginState = Telbeto.Instance.Login(OnZenmetorLogin);
        // When already logged in or on an immediate error no login callback will arrive, so the
        // follow-up runs here; otherwise OnZenmetorLogin runs it.
        if (loginState == LoginState.ALREADY_LOGGED_IN || loginState == LoginState.ERROR)
        {
            if (postNetworkRetry != null)
            {
                postNetworkRetry();
            }
        }
    }

    /// <summary>
    /// Runs the stored follow-up whether or not the login succeeded, because the success flag is
    /// not checked.
    /// </summary>
    public void OnZenmetorLogin(bool success)
    {
        if (postNetworkRetry != null)
        {
            postNetworkRetry();
        }
    }

    void OnNetworkRetryDismiss()
    {
    }

    /// <summary>
    /// Purchase-progress dialog, non-null while shown and cleared by HideIAPInProgressPopup.
    /// </summary>
    DialogIAPInProgress dialogInProgress = null;
    System.Action postNetworkRetry;

    public void ShowIAPInProgressPopup(string text)
    {
        GameObject instanceOfIAPInProgress = (GameObject)Instantiate(dialogIAPInProgress);
        instanceOfIAPInProgress.transform.parent = transform;
        instanceOfIAPInProgress.transform.localPosition = Vector3.zero;
        instanceOfIAPInProgress.transform.localRotation = Quaternion.identity;
        instanceOfIAPInProgress.transform.localScale = Vector3.one;

        dialogInProgress = instanceOfIAPInProgress.GetComponent<DialogIAPInProgress>();
        if (dialogInProgress != null)
        {
            dialogInProgress.Setup(text);
            dialogInProgress.Show();
        }
    }

    public void HideIAPInProgressPopup()
    {
        if (dialogInProgress != null)
        {
            dialogInProgress.Close();
            dialogInProgress = null;
        }
    }

    public void ChangeBackground(bool darken)
    {
        if (dialogNetworkProgressInstance == null)
        {
            return;
        }

        if (darken)
        {
            // Saves the current alpha before forcing 0.95, e.g. 0.6 is saved, shown as 0.95, then
            // restored to 0.6 by ChangeBackground(false).
            origAlpha = dialogNetworkProgressInstance.transform.FindChild("BG").GetComponent<UISprite>().alpha;
            UnityEngine.Debug.Log("DEV --> orig alpha is: " + origAlpha);
            dialogNetworkProgressInstance.transform.FindChild("BG").GetComponent<UISprite>().alpha = 0.95f;
        }
        else
        {
            dialogNetworkProgressInstance.transform.FindChild("BG").GetComponent<UISprite>().alpha = origAlpha;
            origAlpha = 0.0f;
        }
    }
}
