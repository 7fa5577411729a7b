using UnityEngine;

/// <summary>
/// Five stars showing a rating from 0 to 5 in half-star steps: full stars, then a half star when
/// the rating has one, the rest empty.
/// </summary>
public class StarRating : MonoBehaviour
{
	public GameObject[] fullStars;
	public GameObject[] halfStars;

	public void Set(float rating)
	{
		// Rounded to the nearest half star, e.g. 3.3 shows three and a half stars.
		int halves = Mathf.RoundToInt(rating * 2f);

		for (int i = 0; fullStars != null && i < fullStars.Length; i++)
		{
			if (fullStars[i] != null)
			{
				fullStars[i].SetActive(halves >= (i + 1) * 2);
			}
		}
		for (int i = 0; halfStars != null && i < halfStars.Length; i++)
		{
			if (halfStars[i] != null)
			{
				halfStars[i].SetActive(halves == i * 2 + 1);
			}
		}
	}
}
