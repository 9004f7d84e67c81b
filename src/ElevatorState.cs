/*
 * Keeps character controllers moving with an elevator trigger. Controllers that enter the trigger
 * are recorded. Each LateUpdate then moves each one vertically so its y matches the elevator's,
 * unless its MilitaryState reports HadMount.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 电梯状态
/// </summary>
public class ElevatorState : MonoBehaviour
{
    /// <summary>
    /// Controllers currently inside the trigger; the Contains checks keep each one at most once.
    /// </summary>
    private List<CharacterController> InList = new List<CharacterController>();
    /// <summary>
    /// Scratch list for destroyed entries. It is filled during the loop and emptied afterwards,
    /// because removing from InList inside its own foreach would throw.
    /// </summary>
    private List<CharacterController> RemoveList = new List<CharacterController>();

    /// <summary>
    /// 检测是否需要运行碰撞检测
    /// </summary>
    public void DetectMilitary(MilitaryState military_state)
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other is CharacterController && !InList.Contains((CharacterController)other))
        {
            InList.Add((CharacterController)other);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other is CharacterController && InList.Contains((CharacterController)other))
        {
            InList.Remove((CharacterController)other);
        }
    }

    void LateUpdate()
    {
        if (InList.Count > 0)
        {
            foreach (var one in InList)
            {
                if (one != null)
                {
                    MilitaryState ms = one.GetComponentInChildren<MilitaryState>();

                    if (ms != null && ms.HadMount)
                        continue;

                    // Moves by the y difference only. For example, an elevator at 5 and a
                    // character at 4.2 give a 0.8 upward step.
                    one.Move(new Vector3(0f, (transform.position.y - one.transform.position.y), 0f));
                }
                else
                {
                    RemoveList.Add(one);
                }
            }

            if (RemoveList.Count > 0)
            {
                foreach (var ele1 in RemoveList)
                {
                    InList.Remove(ele1);
                }

                RemoveList.Clear();
            }
        }
    }
}
