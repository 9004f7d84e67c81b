using UnityEngine;

/// <summary>
/// A dropped item lying in the scene: carries its effect and removes itself when its duration is
/// over. With auto pickup on (PetManager.isPickUp), the player coming within reach asks the server
/// to pick it up with the pickup filter (PetManager.iPickUp) and the drop leaves the scene.
/// </summary>
public class DropState : MonoBehaviour
{
    public DropData dropData;

    const float PICKUP_DISTANCE = 2f;

    GameObject effectObj;
    float fLeftTime;

    void Awake()
    {
        gameObject.layer = Config.LAYER_DROP;
    }

    /// <summary>
    /// The effect, when there is one, is attached to the drop. A duration of 0 or less keeps the
    /// drop until it is destroyed from outside.
    /// </summary>
    public void InitData(DropData data, Object effect)
    {
        dropData = data;
        fLeftTime = data.fDuration;
        if (effect != null)
        {
            effectObj = (GameObject)Object.Instantiate(effect);
            effectObj.transform.parent = transform;
            effectObj.transform.localPosition = Vector3.zero;
        }
    }

    void Update()
    {
        if (dropData == null)
        {
            return;
        }
        if (PetManager.isPickUp && PlayerManager.playerPos != null
            && (PlayerManager.playerPos.position - transform.position).sqrMagnitude <= PICKUP_DISTANCE * PICKUP_DISTANCE)
        {
            Control.packageManager.RequestPickupProps(true, dropData.lDropId, PetManager.iPickUp);
            Control.actorManager.allDrops.Remove(dropData.lDropId);
            Destroy(gameObject);
            return;
        }
        if (dropData.fDuration <= 0)
        {
            return;
        }
        fLeftTime -= Time.deltaTime;
        if (fLeftTime <= 0)
        {
            if (Control.actorManager.allDrops.ContainsKey(dropData.lDropId))
            {
                Control.actorManager.allDrops.Remove(dropData.lDropId);
            }
            Destroy(gameObject);
        }
    }
}
