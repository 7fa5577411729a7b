/*
 * Sets fixed text for a "draft by position" entry and keeps a callback that ClickAction invokes.
 * Before Set, or with a null callback, a click does nothing.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class PositionDraftViewDialogItem : MonoBehaviour
{
		public UILabel labelName;
		public UILabel labelDescription;
		public UILabel labelButton;

		private Action _clickAction;

		public void Set (Action clickAction)
		{
				_clickAction = clickAction;

				if (labelName != null) {
						labelName.text = Strings.GetString ("DRAFT BY POSITION");
				}

				if (labelDescription != null) {
						labelDescription.text = Strings.GetString ("Get a player for a specific position!");
				}

				if (labelButton != null) {
						labelButton.text = Strings.GetString ("View");
				}
		}

		public void ClickAction ()
		{
				if (_clickAction != null)
						_clickAction ();
		}
}
