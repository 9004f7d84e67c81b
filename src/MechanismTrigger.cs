/*
 * Turns its GameObject into a trigger volume. The volume is set up either from a MechanismState
 * with a MechanismStage or from a MechanismRequire, and replaces any existing collider with a
 * sphere or box. A Player-tagged collider that enters, has a PlayerState and is not on the model
 * UI layer notifies the state. If a requirement is set and the player's template id equals npcID,
 * it reports success and destroys this object. Leaving only notifies the state.
 */
using UnityEngine;

public class MechanismTrigger : MonoBehaviour
{
    // 机关区域信息
    private MechanismState mechanismState;    

    // 触发区域生成条件限制
    private MechanismRequire mechanismRequire;

    // 设置碰撞层为点击地面检测，该层在排除玩家后，与其他layer碰撞
    void Awake()
    {
        gameObject.layer = Config.LAYER_MOUSERAY;
    }

    /// <summary>
    /// Keeps m for enter and leave notifications, while ms only supplies the shape and is not
    /// stored. The center is added to the current localPosition, so each call shifts the object
    /// again: a center of (0,1,0) applied twice lifts it 2 units.
    /// </summary>
    public void GenerateTriggerArea(MechanismState m, MechanismStage ms)
    {
        mechanismState = m;        

        // 移除原有碰撞体
        if (collider)
            Destroy(collider);

        // 设置初始位置偏移
        transform.localPosition += ms.triggerAreaCenter;

        // 添加指定的碰撞体
        switch (ms.triggerAreaType)
        {
            // The collider center stays at zero because the offset is already on the transform. An
            // area type other than sphere or box leaves no collider, so no trigger events arrive.
            case ETriggerAreaType.EAREA_TYPE_SPHERE:
                {
                    SphereCollider sc = gameObject.AddComponent<SphereCollider>();
                    sc.center = Vector3.zero;
                    sc.radius = ms.triggerRadius;
                    sc.isTrigger = true;
                }
                break;
            case ETriggerAreaType.EAREA_TYPE_BOX:
                {
                    BoxCollider bc = gameObject.AddComponent<BoxCollider>();
                    bc.center = Vector3.zero;
                    bc.size = ms.triggerBoxSize;
                    bc.isTrigger = true;
                }
                break;
        }
    }

    /// <summary>
    /// Stores mr so that entering players are checked against its npcID. Like the other overload,
    /// it adds the center offset cumulatively.
    /// </summary>
    public void GenerateTriggerArea(MechanismRequire mr)
    {
        mechanismRequire = mr;

        // 移除原有碰撞体
        if (collider)
            Destroy(collider);

        // 设置初始位置偏移
        transform.localPosition += mr.triggerAreaCenter;

        // 添加指定的碰撞体
        switch (mr.triggerAreaType)
        {
            case ETriggerAreaType.EAREA_TYPE_SPHERE:
                {
                    SphereCollider sc = gameObject.AddComponent<SphereCollider>();
                    sc.center = Vector3.zero;
                    sc.radius = mr.triggerRadius;
                    sc.isTrigger = true;
                }
                break;
            case ETriggerAreaType.EAREA_TYPE_BOX:
                {
                    BoxCollider bc = gameObject.AddComponent<BoxCollider>();
                    bc.center = Vector3.zero;
                    bc.size = mr.triggerBoxSize;
                    bc.isTrigger = true;
                }
                break;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Player-tagged objects on the model UI layer are skipped here and on exit, so only
        // players with that tag on any other layer count.
        if (other.tag == "Player" && other.gameObject.layer != Config.LAYER_MODELUI)
        {
            // 进入探知区域
            PlayerState ps = other.GetComponent<PlayerState>();
            if (ps)
            { 
                if (mechanismState != null)
                    mechanismState.OnPlayerEnter(other.gameObject);

                // 若机关指定了要求，则检测NPC是否符合触发要求
                if (mechanismRequire != null)
                {
                    if (ps.militaryData.iTemplateId == mechanismRequire.npcID)
                    {
                        mechanismRequire.OnTriggerSucced();
                        // Removing the object at once stops the requirement from succeeding again
                        // on later entries.
                        DestroyImmediate(gameObject);
                    }
                }
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" && other.gameObject.layer != Config.LAYER_MODELUI)
        {
            // 离开探知区域
            PlayerState ps = other.GetComponent<PlayerState>();
            if (ps && mechanismState != null)
                mechanismState.OnPlayerLeave(other.gameObject);
        }
    }

    void OnDestroy()
    {
        Destroy(collider);
    }
}
