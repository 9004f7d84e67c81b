/*
 * Holds a moving object's target position and reports when the object has reached it.
 */
using UnityEngine;

public class MoveActor
{
	public int id;
	
	public bool isRunning;
	
	public bool isFindRoad;
	
	public float targetX;
	public float targetY;
	public float targetZ;
	
	public Vector3 targetPos;

	public GameObject gameObject;
	
	
	/// <summary>
	/// Distance is measured on the horizontal plane only, since y is zeroed. Arrival is true within
	/// 0.1 units whatever the height difference.
	/// </summary>
	public bool CheckDist()
	{
		Vector3 v = targetPos - gameObject.transform.position;
		v.y = 0;
		float d = v.magnitude;
		
		
		if( d < 0.1f )
		{
			return true;
		}
		return false;
	}
}
