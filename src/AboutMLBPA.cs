using UnityEngine;

/// <summary>
/// The players association logo row on the About page; the logo is the row's own art.
/// </summary>
public class AboutMLBPA : MonoBehaviour
{
}
