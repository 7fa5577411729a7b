/*
 * Team menu whose empty Init and Refresh build no list.
 */
using Zenmetor.Localization;
using Zenmetor.RuntimeContent;
using UnityEngine;

public class TeamUpgradesMenu : TeamMenu
{
    public override void Init()
    {
    }

    public override void Refresh()
    {
    }
}
