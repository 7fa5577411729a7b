/*
 * Shows a countdown to a sale's end, recomputed in Set and again on every Unity Update frame. The
 * remaining time is measured against StorageManager.CurrentDateTime, and the label is emptied once
 * it reaches zero or below.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class SaleBottomItem : MonoBehaviour
{
		public UILabel titleLabel;

		private DateTime _saleEndTime;

		public void Set (DateTime saleEndTime)
		{
				_saleEndTime = saleEndTime;

				if (titleLabel != null) {
						titleLabel.text = GetTimeRemainingLabel ();
				}
		}

		public void Update ()
		{
				if (titleLabel != null) {
						titleLabel.text = GetTimeRemainingLabel ();
				}
		}

		private string GetTimeRemainingLabel ()
		{
				string text = null;

				TimeSpan timeRemaining = _saleEndTime - AppManager.Instance.StorageManager.CurrentDateTime ();

				if (timeRemaining > TimeSpan.Zero) {
						text = string.Format (Strings.GetString ("SALE ENDS IN: {0}"), StringUtils.GetTimeRemainingLabel (timeRemaining));
				} else {
						text = String.Empty;
				}

				return text;
		}
}
