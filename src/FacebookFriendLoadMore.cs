using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// A control for the "Load more" button. There is nothing variable about 
/// the button itself.
/// </summary>
public class FacebookFriendLoadMore : MonoBehaviour
{
}
