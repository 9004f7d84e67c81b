/*
 * Maps a behavior-tree node to one call on a MilitaryState and returns its boolean outcome.
 * Decorator nodes go straight to a counter check. Every other node first passes a cooldown check,
 * then its behaviorID picks a condition or action, and the node's parsed arguments (parmV numbers,
 * parmStr strings) are passed along, with fixed defaults when arguments are absent. The behaviorID
 * values are the 1-based positions that BehaviorTreeManager gives to entries of its interface
 * table, so the case numbers follow that table's order.
 */
using UnityEngine;

public class BTInterface : IBTCallFunction
{
    public BTInterface()
    {
    }

    /// <summary>
    /// obj receives the call, and node carries behaviorID, type and the arguments that
    /// BehaviorTreeManager.GetParam parsed from its script text. parmV holds every numeric argument
    /// in script order, including a named cd= value, so a node with a trailing cooldown also sees
    /// that cooldown as its last number.
    /// </summary>
    public bool CallFunction(MilitaryState obj, int type, BTNode node)
    {
        // Decorator nodes skip the cooldown check. The counter keyed by this node's id is tested
        // against the first number truncated to int, so 3.9 becomes 3. The node requires at least
        // one numeric argument.
        if (node.type == EBehaviorNodeType.Decorate)
        {
            return obj.Counter(node.id, (int)node.parmV[0]);
        }

        // Stays false when the node is cooling down or its behaviorID matches no case, such as the
        // -1 given to unknown scripts.
        bool result = false;

        // Every non-decorator node goes through this check first. A node that IsNodeInCdTime
        // reports as cooling down returns false without any other call on obj.
        if ((!obj.IsNodeInCdTime(node)))
        {
            switch (node.behaviorID)
            {
                // IDs 1 to 4 share one pattern. The first number is the value to compare, and the
                // second, truncated to int, is the extra argument. With one number the extra
                // argument is -1. With no numbers nothing is called and the result stays false.
                // For example, parmV {50, 2} calls CampareHp(50, 2).
                case 1:
                    if (node.parmV != null)
                    {
                        if (node.parmV.Length > 1)
                        {
                            result = obj.CampareHp(node.parmV[0], (int)node.parmV[1]);
                        }
                        else if (node.parmV.Length > 0)
                        {
                            result = obj.CampareHp(node.parmV[0], -1);
                        }
                    }
                    break;
                case 2:
                    if (node.parmV != null)
                    {
                        if (node.parmV.Length > 1)
                        {
                            result = obj.CampareMp(node.parmV[0], (int)node.parmV[1]);
                        }
                        else if (node.parmV.Length > 0)
                        {
                            result = obj.CampareMp(node.parmV[0], -1);
                        }
                    }
                    break;
                case 3:
                    if (node.parmV != null)
                    {
                        if (node.parmV.Length > 1)
                        {
                            result = obj.CampareBattleTime(node.parmV[0], (int)node.parmV[1]);
                        }
                        else if (node.parmV.Length > 0)
                        {
                            result = obj.CampareBattleTime(node.parmV[0], -1);
                        }
                    }
                    break;
                case 4:
                    if (node.parmV != null)
                    {
                        if (node.parmV.Length > 1)
                        {
                            result = obj.CampareDistance(node.parmV[0], (int)node.parmV[1]);
                        }
                        else if (node.parmV.Length > 0)
                        {
                            result = obj.CampareDistance(node.parmV[0], -1);
                        }
                    }
                    break;
                // IDs 5 to 8 test a single threshold. Unlike IDs 1 to 4, a node without numbers
                // succeeds with true instead of calling obj.
                case 5:
                    if ((node.parmV != null) && (node.parmV.Length > 0))
                    {
                        result = obj.HpOver(node.parmV[0]);
                    }
                    else
                    {
                        result = true;
                    }
                    break;
                case 6:
                    if ((node.parmV != null) && (node.parmV.Length > 0))
                    {
                        result = obj.HpLess(node.parmV[0]);
                    }
                    else
                    {
                        result = true;
                    }
                    break;
                case 7:
                    if ((node.parmV != null) && (node.parmV.Length > 0))
                    {
                        result = obj.MpOver(node.parmV[0]);
                    }
                    else
                    {
                        result = true;
                    }
                    break;
                case 8:
                    if ((node.parmV != null) && (node.parmV.Length > 0))
                    {
                        result = obj.MpLess(node.parmV[0]);
                    }
                    else
                    {
                        result = true;
                    }
                    break;
                case 9:
                    break;
                case 10:
                    break;
                // IDs 11 to 13 take no arguments and pass obj's answer straight through.
                case 11:
                    result = obj.IsInBattle;
                    break;
                case 12:
                    result = obj.IsInAttackRadius();
                    break;
                case 13:
                    result = obj.IsInChaseRadius();
                    break;
                case 14:
                    // Without a number, the radius passed to IsEnemyNear defaults to 10.
                    if ((node.parmV != null) && (node.parmV.Length > 0))
                    {
                        result = obj.IsEnemyNear(node.parmV[0]);
                    }
                    else
                    {
                        result = obj.IsEnemyNear(10);
                    }
                    break;
                case 15:
                    break;
                case 16:
                    // Patrol defaults to 1 when no number is given; otherwise the first number is
                    // truncated to int, so 2.5 is passed as 2.
                    if ((node.parmV == null) || (node.parmV.Length < 1))
                    {
                        result = obj.Patrol(1);
                    }
                    else
                    {
                        result = obj.Patrol((int)node.parmV[0]);
                    }
                    break;
                case 17:
                    result = obj.Guard();
                    break;
                case 18:
                    result = obj.GetHatest();
                    break;
                case 19:
                    result = obj.RandomEnemyTarget();
                    break;
                case 20:
                    result = obj.ResetHarted();
                    break;
                case 21:
                    // Pursue defaults to 0 and Follow, below, to 5 when no number is given. Both
                    // pass the first number through unchanged as a float.
                    if ((node.parmV == null) || (node.parmV.Length < 1))
                    {
                        result = obj.Pursue(0f);
                    }
                    else
                    {
                        result = obj.Pursue(node.parmV[0]);
                    }
                    break;
                case 22:
                    if ((node.parmV == null) || (node.parmV.Length < 1))
                    {
                        result = obj.Follow(5f);
                    }
                    else
                    {
                        result = obj.Follow(node.parmV[0]);
                    }
                    break;
                case 23:
                    // Requires at least one numeric argument, which is truncated to int.
                    result = obj.Provoke((int)node.parmV[0]);
                    break;
                case 24:
                    // With no numbers, Wander gets 0 and 10.
                    if ((node.parmV == null) || (node.parmV.Length < 1))
                    {
                        result = obj.Wander(0, 10f);
                    }
                    else if (node.parmV.Length > 2)
                    {
                        result = obj.Wander((int)node.parmV[0], (float)node.parmV[1]);
                    }
                    else
                    {
                        result = obj.Wander((int)node.parmV[0], 10f);
                    }
                    break;
                case 25:
                    // Chat picks its two arguments independently. The int is the first number,
                    // truncated, or -1. The string is the first quoted argument, whose quotes
                    // GetParam already stripped, or an empty string. For example, the script
                    // Chat(3,'hi') calls Chat(3, "hi") and Chat('hi') calls Chat(-1, "hi").
                    if ((node.parmV == null) || (node.parmV.Length < 1))
                    {
                        if ((node.parmStr == null) || (node.parmStr.Length < 1))
                        {
                            result = obj.Chat(-1, string.Empty);
                        }
                        else
                        {
                            result = obj.Chat(-1, node.parmStr[0]);
                        }
                    }
                    else
                    {
                        if ((node.parmStr == null) || (node.parmStr.Length < 1))
                        {
                            result = obj.Chat((int)node.parmV[0], string.Empty);
                        }
                        else
                        {
                            result = obj.Chat((int)node.parmV[0], node.parmStr[0]);
                        }
                    }
                    break;
                case 26:
                    // Requires at least one numeric argument, which is truncated to int.
                    result = obj.SelectSkill((int)node.parmV[0]);
                    break;
                case 27:
                    result = obj.Attack();
                    break;
                case 28:
                    result = obj.Escape();
                    break;
                case 29:
                    if ((node.parmV == null) || (node.parmV.Length < 1))
                    {
                        result = obj.Forhelp(10);
                    }
                    else
                    {
                        result = obj.Forhelp((int)node.parmV[0]);
                    }
                    break;
                case 30:
                    result = obj.ForProtest();
                    break;
                case 31:
                    break;
                case 32:
                    result = obj.Dodge();
                    break;
                case 33:
                    result = obj.Dispper();
                    break;
                case 34:
                    // CombatStandBy defaults to 0 when no number is given.
                    if ((node.parmV == null) || (node.parmV.Length < 1))
                    {
                        result = obj.CombatStandBy(0);
                    }
                    else
                    {
                        result = obj.CombatStandBy((int)node.parmV[0]);
                    }
                    break;
                case 35:
                    result = obj.IdleStandBy();
                    break;
                case 36:
                    result = obj.ResetCounter();
                    break;
                // IDs 37 and 38 return a fixed true or false without calling anything on obj.
                case 37:
                    result = true;
                    break;
                case 38:
                    result = false;
                    break;
                case 39:
                    // Idle gets 0 without a number. A given number is truncated to int first, so
                    // 2.7 is passed as 2.
                    if ((node.parmV == null) || (node.parmV.Length < 1))
                    {
                        result = obj.Idle(0f);
                    }
                    else
                    {
                        result = obj.Idle((int)node.parmV[0]);
                    }
                    break;
                case 40:
                    // IDs 40 to 42 set targeting options with defaults of 10, 2 and 2. The radius
                    // keeps its fractional part, while camp and type are truncated to int.
                    if ((node.parmV == null) || (node.parmV.Length < 1))
                    {
                        result = obj.SetTargetRadius(10f);
                    }
                    else
                    {
                        result = obj.SetTargetRadius((float)node.parmV[0]);
                    }
                    break;
                case 41:
                    if ((node.parmV == null) || (node.parmV.Length < 1))
                    {
                        result = obj.SetTargetCamp(2);
                    }
                    else
                    {
                        result = obj.SetTargetCamp((int)node.parmV[0]);
                    }
                    break;
                case 42:
                    if ((node.parmV == null) || (node.parmV.Length < 1))
                    {
                        result = obj.SetTargetType(2);
                    }
                    else
                    {
                        result = obj.SetTargetType((int)node.parmV[0]);
                    }
                    break;
                case 43:
                    // IDs 43 and 44 read the first number as a flag. A value that truncates to 1,
                    // such as 1 or 1.5, means true, and any other value means false. No number
                    // means true.
                    if ((node.parmV == null) || (node.parmV.Length < 1))
                    {
                        result = obj.InCludeSelf(true);
                    }
                    else
                    {
                        result = obj.InCludeSelf(((int)node.parmV[0]) == 1);
                    }
                    break;
                case 44:
                    if ((node.parmV == null) || (node.parmV.Length < 1))
                    {
                        result = obj.IncludeDead(true);
                    }
                    else
                    {
                        result = obj.IncludeDead(((int)node.parmV[0]) == 1);
                    }
                    break;
                case 45:
                    // Requires at least one numeric argument, which is truncated to int.
                    result = obj.WithBuffer((int)node.parmV[0]);
                    break;
                case 46:
                    result = obj.SelectTarget();
                    break;
            }
        }

        return result;
    }
}
