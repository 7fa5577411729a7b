/*
 * Puts the given text, unlocalized, into an optional name label.
 */
using UnityEngine;

public class SaleTopItem : MonoBehaviour
{
		public UILabel nameLabel;
		
		public void Set (string nameText)
		{
				if (nameLabel != null) {
						nameLabel.text = nameText;
				}
		}
}
