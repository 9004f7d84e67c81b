/*
 * Moves an object as a simple projectile. A CharacterController, found or added, moves it by the
 * velocity set through Hit. Gravity pulls it down while nothing is below it. Each collision
 * reflects and damps the velocity, until the object is slow enough that the controller and this
 * component are removed.
 */
using UnityEngine;
 
/// <summary>
/// 角色碰撞
/// </summary>
public class ICanFly : MonoBehaviour {
	private CharacterController characterController;
	private CollisionFlags collisionFlags;
	private Vector3 vVelocity = Vector3.zero;
	private float fGravity = 20;
    private SkinnedMeshRenderer skinMeshRender;

    private void Awake()
    {
        skinMeshRender = gameObject.GetComponent<SkinnedMeshRenderer>();
        if (!skinMeshRender)
            skinMeshRender = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();

        characterController = gameObject.GetComponent<CharacterController>();
        if (!characterController)
        {
            characterController = gameObject.GetComponentInChildren<CharacterController>();
            if (!characterController)
            {
                // A new controller is centred on the skinned mesh bounds, offset by the renderer's
                // local position, so it sits around the visible model.
                characterController = gameObject.AddComponent<CharacterController>();
                Vector3 cp = Vector3.zero;
                if (skinMeshRender)
                {
                    cp = skinMeshRender.localBounds.center + skinMeshRender.transform.localPosition ;
                }
                characterController.center = cp;
            }
        }
            
    }
    /// <summary>
    /// 碰撞
    /// </summary>
	public void Hit( Vector3 velocity )
    {
        vVelocity = velocity;
    }
    /// <summary>
    /// 模拟重力
    /// </summary>
	public void ApplyGravity()
    {
        if (!IsBelowCollided())
        {
            vVelocity.y -= fGravity * Time.deltaTime;
        }
    }
	
	public void OnControllerColliderHit(ControllerColliderHit hit) {
		// Bounces off the hit surface and keeps 20% of the speed: 5 becomes 1, then 0.2, which is
		// below 0.3 and ends the motion.
		vVelocity = Vector3.Reflect (vVelocity, hit.normal);
        //碰撞之后衰减  
        float vm = vVelocity.magnitude * 0.2f;
		vVelocity = vVelocity.normalized * vm;
    if (vVelocity.magnitude < 0.3f ) {  
        Destroy(characterController);  
        Destroy(this);  
    }  
    }
     
    /// <summary> 
    /// Update is called every frame. 
    /// </summary> 
    void Update() {
        Vector3 move = vVelocity * Time.deltaTime;
        // The flags from this move decide, in ApplyGravity, whether gravity adds downward speed
        // for the next frame.
        collisionFlags = characterController.Move(move);
        ApplyGravity();
    }
    /// <summary>
    /// 判断是否下面碰撞
    /// </summary>
    /// <returns></returns>
    bool IsBelowCollided(){
        return (collisionFlags & CollisionFlags.CollidedBelow) != 0;
    }
    /// <summary>
    /// 判断是否周围碰撞
    /// </summary>
    /// <returns></returns>
    bool IsSideCollided(){
        return ((collisionFlags & CollisionFlags.CollidedSides) != 0) || ((collisionFlags & CollisionFlags.CollidedAbove) != 0);
	}
}
