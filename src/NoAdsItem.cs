/*
 * Fills an optional title and description label with fixed text from Strings.GetString, announcing
 * that any purchase turns off video ads.
 */
using UnityEngine;
using Zenmetor.Localization;

public class NoAdsItem : MonoBehaviour
{
		public UILabel titleLabel;
		public UILabel descriptionLabel;

		public void Set ()
		{
				if (titleLabel != null) {
						titleLabel.text = Strings.GetString ("NO MORE ADS");
				}

				if (descriptionLabel != null) {
						descriptionLabel.text = Strings.GetString ("Any purchase will disable video ads! Play without interruptions!");
				}
		}
}
