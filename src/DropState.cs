using UnityEngine;

/// <summary>
/// A dropped item lying in the scene: carries its effect and removes itself when its duration is
/// over. Picking it up is the server's business (the pickup reply destroys it through the actor
/// manager).
/// </summary>
public class DropState : MonoBehaviour
{
    public DropData dropData;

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
        if (dropData == null || dropData.fDuration <= 0)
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
