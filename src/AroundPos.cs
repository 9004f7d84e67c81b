/*
 * Hands out standing points around one actor. Each role id gets a point on a ring around the actor
 * at its own angle, in 30-degree steps, and the angles are kept between calls in allRole and
 * allPos. Mechanism actors that have a collider return the nearest point on their bounds instead.
 */
using System.Collections.Generic;

public class AroundPos {
    private UnityEngine.Transform actor;
    private System.Collections.Generic.Dictionary<long, float> allRole;
    private System.Collections.Generic.List<float> allPos;
    /// <summary>
    /// Set only for actors with MechanismState and no MilitaryState; when it is set, it replaces
    /// all of the ring logic.
    /// </summary>
    private UnityEngine.Collider selfCollider;
    private float fExtraRange;
    public AroundPos(UnityEngine.Transform tr) {
        this.actor = tr;
        this.allRole = new System.Collections.Generic.Dictionary<long, float>();
        this.allPos = new List<float>();
        if (actor != null) {
            if (actor.GetComponent<MilitaryState>() == null && actor.GetComponent<MechanismState>() != null) {
                if (actor.collider != null) {
                    this.selfCollider = actor.collider;
                }
            }
        }
    }
    /// <summary>
    /// When there is neither a collider nor an actor, target is returned unchanged.
    /// </summary>
    public UnityEngine.Vector3 GetNearestPos(long role, UnityEngine.Vector3 target, float range) {
        if (selfCollider != null) {
            target = selfCollider.ClosestPointOnBounds(target);
        }
        else if (actor != null) {
            UnityEngine.Vector3 selfPos = actor.position;
            UnityEngine.Vector3 targetPos = target - selfPos;
            // Shrinks range by 10%, but by at least 0.5: range 3 gives 2.5, and range 10 gives 9.
            range -= UnityEngine.Mathf.Max(range * 0.1f, 0.5f);
            // The local player takes no slot and stands on the straight line toward target.
            if (role == PlayerManager.player.id) {
                target = selfPos + range * targetPos.normalized;
            }else {
                float angle = 0f;
                bool bNeedRecal = false;
                // A role that already has an angle keeps it, so its point does not depend on where
                // target is.
                if (allRole.ContainsKey(role)) {
                    angle = allRole[role];
                    UnityEngine.Quaternion q = UnityEngine.Quaternion.Euler(0, -angle, 0);
                    target = selfPos + q * (UnityEngine.Vector3.forward * range);
                    bNeedRecal = true;
                } else {
                    // Tries 0, 30, 60 degrees and so on. Once twelve angles are taken, angle
                    // reaches 360, the loop ends without a slot, and the straight line below is
                    // used.
                    while (true) {
                        if (allPos.Contains(angle)) {
                            angle += 30.0f;
                            if (angle % 360f == 0f) {
                                break;
                            }
                        } else {
                            UnityEngine.Quaternion q = UnityEngine.Quaternion.Euler(0, -angle, 0);
                            target = selfPos + q * (UnityEngine.Vector3.forward * range);
                            allRole.Add(role, angle);
                            allPos.Add(angle);
                            bNeedRecal = true;
                            break;
                        }
                    }               
                }
                if (!bNeedRecal) {
                    target = selfPos + range * targetPos.normalized;
                }
            }
        }
        return target;
    }
}
