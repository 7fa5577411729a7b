/*
 * Shows a caller-supplied title on the entry's label, skipping it when no label is assigned.
 */
using UnityEngine;


public class NewGameItem : MonoBehaviour
{
    public UILabel  title;

    #region Public Functions
    public void Set(string _title) 
    {
        if (title != null)
        {
            title.text = _title;
        }
    }
    #endregion
}
