/*
 * Models a width-by-height target rectangle centred on this object in its local XY plane and split
 * into a 5-by-5 grid. CalculateTargetWorldPoint turns grid indices into world points, and
 * GetHorizontalPos and GetVerticalPos map a world point back to the nearest column or row as an
 * enum value from 0 to 4.
 */
using UnityEngine;

public class TargetBox : MonoBehaviour
{
	public float width;
	public float height;
	
	private Transform cachedTransform;
	
	/// <summary>
	/// Must run before the other methods, which read cachedTransform; OnDrawGizmos reads transform
	/// directly.
	/// </summary>
	private void Awake()
	{
		this.cachedTransform = this.transform;
	}
	
	public Vector3 CalculateTargetWorldPoint(int targetIndexX, int targetIndexY)
	{
		// Indices 0 to 4 step in quarters from minus half to plus half: with width 2, index 0
		// gives x -1, 2 gives 0 and 4 gives +1. MultiplyVector applies only rotation and scale, so
		// the position is added afterwards.
		return this.cachedTransform.localToWorldMatrix.MultiplyVector(new Vector3(-this.width / 2f + this.width * targetIndexX / 4.0f, -this.height / 2f + this.height * targetIndexY / 4.0f, 0f)) + this.cachedTransform.position;
	}
	
	public Vector3 WorldToLocal(Vector3 worldPos)
	{
		return this.cachedTransform.InverseTransformPoint(worldPos);
	}
	
	public EHorizontalTarget GetHorizontalPos(Vector3 worldPos)
	{
		// Local x is scaled by 5/width, clamped to -2..2, rounded and shifted into 0..4. For
		// example, width 2 and local x 0.5 give 1.25, which rounds to 1 and becomes 3.
		return (EHorizontalTarget)(Mathf.RoundToInt(Mathf.Clamp(this.WorldToLocal(worldPos).x * 5f / this.width, -2f, 2f)) + 2);
	}
	
	public EVerticalTarget GetVerticalPos(Vector3 worldPos)
	{
		return (EVerticalTarget)(Mathf.RoundToInt(Mathf.Clamp(this.WorldToLocal(worldPos).y * 5f / this.height, -2f, 2f)) + 2);
	}
	
	private void OnDrawGizmos()
	{
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireCube(Vector3.zero, new Vector3(this.width, this.height, 0f));
		// Marks the same 25 grid points that CalculateTargetWorldPoint produces.
		for(int i = 0; i < 5; i++)
		{
			for(int j = 0; j < 5; j++)
			{
				Gizmos.color = Color.red;
				Gizmos.DrawSphere(new Vector3(-this.width / 2.0f + this.width * i / 4.0f, -this.height / 2.0f + this.height * j / 4.0f, 0 ), 0.1f);
			}
		}
	}
}
