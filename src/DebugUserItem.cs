/*
 * Puts a name into a debug row label as its localization ID.
 */
using UnityEngine;

public class DebugUserItem : MonoBehaviour
{
    public UILabel nameLabel;


    public void Set(string name)
    {
        if (nameLabel != null)
        {
            nameLabel.localizedText.Id = name;
        }
    }
}
