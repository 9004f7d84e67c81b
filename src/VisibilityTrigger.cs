using UnityEngine;

public class VisibilityTrigger : MonoBehaviour
{
	private long lRoleId;

	private OtherPlayerState state;
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	/// <summary>
	/// Init must run first, because both callbacks dereference state.
	/// </summary>
	void OnBecameVisible()
	{
		state.isBodyVisibleToCamera = true;
	}
	
	void OnBecameInvisible()
	{
		state.isBodyVisibleToCamera = false;
		
		// 加入对象池中
		VisibilityManager.DelOtherPlayer(lRoleId);
	}
	
	public void Init(long _role, OtherPlayerState _state)
	{
		lRoleId = _role;
		state = _state;
	}
}
