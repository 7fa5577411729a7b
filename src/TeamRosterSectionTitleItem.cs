/*
 * Section heading row; Set assigns the given title as its label's localised text ID.
 */
using UnityEngine;

public class TeamRosterSectionTitleItem : MonoBehaviour
{
    public UILabel titleLabel;

    public void Set(string _title)
    {
        if (titleLabel != null)
        {
            titleLabel.localizedText.Id = _title;
        }
    }
}
