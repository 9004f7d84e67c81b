/*
 * Copies the target's position onto this object every frame, and its facing when faceForward is
 * set; a null target leaves the object in place.
 */
using UnityEngine;

/// <summary>
/// 追踪某一对象
/// </summary>
public class FollowTransform : MonoBehaviour{
	public Transform targetTransform;
	
	private bool faceForward;
	private Transform thisTransform;

	private void Start(){
		thisTransform = transform;
	}
	
	private void Update(){
		if(targetTransform==null) return;
		thisTransform.position = targetTransform.position;
		if (faceForward) thisTransform.forward = targetTransform.forward;	
	}

	public void SetTarget(Transform t){
		targetTransform = t;
	}
}
