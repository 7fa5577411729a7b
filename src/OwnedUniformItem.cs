/*
 * Stores a uniform and its active flag, then shows "Active" in the optional label when the flag is
 * set and clears the label otherwise.
 */
using System;
using UnityEngine;

public class OwnedUniformItem : MonoBehaviour
{
		public UILabel name;
		public UILabel activeLabel;

		private Uniform _uniform;
		private bool _active;

		public void Set (Uniform uniform, bool active)
		{
				_uniform = uniform;
				_active = active;

				if (activeLabel != null) {
						if (_active) {
								activeLabel.text = "Active";
						} else {
								activeLabel.text = String.Empty;
						}
				}

				if (name != null) {
				}
		}
}
