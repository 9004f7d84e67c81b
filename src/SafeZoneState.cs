/*
 * Defines a square or circular safe zone as a tall trigger collider and, ten times a second, moves
 * actors of certain camps into or out of it. GenerateSquareZone or GenerateCircularZone must be
 * called first, to store the zone's shape and size and to build the collider. IsInSafeZone then
 * tests an actor's horizontal position against that shape with the static containment helpers.
 * Update gives entering actors the zone's camp, flags them and records them in in_this_obj, then
 * restores the camp and the flag when they leave; it also scrolls the material's texture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class SafeZoneState : MonoBehaviour
{
    // 生成 矩形 时的参数
    private Vector3 center;                                  // 中心坐标

    private Vector3 square_size;
    private Quaternion rotation;                             // 旋转

    private BoxCollider box_collider;                        // 矩形Collider

    // 生成 圆形 时的参数
    private float radius;                                    // 半径
    private CapsuleCollider capsule_collider;                // 圆形Collider

    ESafeZoneShape safezone_shape;

    // 安全区阵营
    public byte camp;

    /// <summary>
    /// Game objects now treated as inside. Update adds an object on entry and removes it on exit,
    /// so each actor gets exactly one entry change and one exit change.
    /// </summary>
    private List<GameObject> in_this_obj = new List<GameObject>();

    public Material material;
    float last_detect_time = 0.0f;

    public ESafeZoneShape Shape
    {
        get { return safezone_shape; }
    }


    public Vector3 SquareSize
    {
        get { return square_size; }
    }

    public Quaternion Rotation
    {
        get { return rotation; }
    }

    public float Radius
    {
        get { return radius; }
    }


    void Awake()
    {
        gameObject.layer = Config.LAYER_MOUSERAY;

    }


    // 安全区生成
    public void GenerateSquareZone(Vector3 center, Vector3 square_size, Quaternion rotation)
    {
        this.center = center;
        this.square_size = square_size;
        this.rotation = rotation;

        // 添加碰撞器
        if (collider)
        {
            // Removes the object's existing collider, so calling a generator again replaces the
            // zone instead of adding a second collider.
            DestroyImmediate(collider);
        }

        box_collider = null;
        capsule_collider = null;

        box_collider = gameObject.AddComponent<BoxCollider>();
        // The local scale below stretches this unit box, so the trigger covers square_size.x by
        // square_size.z on the ground and is 800 units tall.
        box_collider.size = new Vector3(1, 100, 1);
        box_collider.isTrigger = true;

        transform.localScale = new Vector3(square_size.x, 8, square_size.z);
        transform.position = center;
        transform.rotation = rotation;

        safezone_shape = ESafeZoneShape.SafeZone_Square;

    }

    public void GenerateCircularZone(Vector3 center, float circular_radius)
    {
        this.center = center;
        this.radius = circular_radius;

        if (collider)
        {
            DestroyImmediate(collider);
        }

        box_collider = null;
        capsule_collider = null;

        capsule_collider = gameObject.AddComponent<CapsuleCollider>();
        capsule_collider.height = 100;
        capsule_collider.isTrigger = true;

        // 赋值
        transform.position = center;
        // The capsule keeps its default radius of 0.5, so scaling by twice the radius makes its
        // world radius equal circular_radius, e.g. 0.5 × 10 = 5 for a radius of 5.
        transform.localScale = new Vector3(radius * 2, 8, radius * 2);

        safezone_shape = ESafeZoneShape.SafeZone_Circular;

    }







    public bool IsInSafeZone(MilitaryState player)
    {
        // With a CharacterController the test uses its center and radius; without one it uses the
        // actor's position and a radius of 0.5.
        CharacterController controller = player.GetComponent<CharacterController>();
        if (controller)
        {
            switch (safezone_shape)
            {
                case ESafeZoneShape.SafeZone_Circular:
                    return IsCircularContainCollider2D(player.transform.position + controller.center, controller.radius, new Vector2(center.x, center.z), radius);
                case ESafeZoneShape.SafeZone_Square:
                    return IsSquareContainCollider2D(player.transform.position + controller.center, controller.radius, new Vector2(center.x, center.z), new Vector2(square_size.x, square_size.z), rotation.eulerAngles.y);
                default:
                    break;
            }
        }
        else
        {
            switch (safezone_shape)
            {
                case ESafeZoneShape.SafeZone_Circular:
                    return IsCircularContainCollider2D(player.transform.position, 0.5f, new Vector2(center.x, center.z), radius);
                case ESafeZoneShape.SafeZone_Square:
                    return IsSquareContainCollider2D(player.transform.position, 0.5f, new Vector2(center.x, center.z), new Vector2(square_size.x, square_size.z), rotation.eulerAngles.y);
                default:
                    break;
            }
        }

        // Reached only when the shape is neither circular nor square.
        return false;
    }

    /// <summary>
    /// 判断玩家是否进入安全区
    /// </summary>
    /// <param name="position">玩家坐标</param>
    /// <param name="radius">玩家半径</param>
    /// <param name="obb_center">包围盒中心(X轴和Z轴)</param>
    /// <param name="obb_size">包围盒的大小只取X轴和Z轴</param>
    /// <param name="eulerY">旋转Y轴欧拉角</param>
    /// <returns>true:进入安全区,false:没有进入安全区</returns>
    public static bool IsSquareContainCollider2D(Vector3 position, float radius, Vector2 obb_center, Vector2 obb_size, float eulerY)
    {
        position = Quaternion.Euler(0f, -eulerY, 0f) * (new Vector3(position.x, 0f, position.z) - new Vector3(obb_center.x,0f,obb_center.y));
        // The player's radius is taken off the full size before halving: width 10 and radius 0.5
        // give a half width of 4.75, so a local x of 4.8 is outside. The comparisons are strict,
        // so a point exactly on the edge also counts as outside.
        float safe_zone_half_width = (obb_size.x - radius) * 0.5f;
        float safe_zone_half_height = (obb_size.y - radius) * 0.5f;
        // 把玩家相对安全区的偏移坐标绕Y轴反向旋转,得到安全区局部坐标,再判断是否在半宽和半高范围内

        return (position.x < safe_zone_half_width && position.x > -safe_zone_half_width) && (position.z < safe_zone_half_height && position.z > -safe_zone_half_height);
    }


    public static bool IsCircularContainCollider2D(Vector3 position, float radius, Vector2 center, float circular_radius)
    {
        // The actor's radius is added to the zone radius, so an actor counts as inside as soon as
        // its circle overlaps the zone: a zone of 5 and a radius of 0.5 accept centre distances
        // under 5.5. Comparing squared lengths avoids a square root.
        radius += circular_radius;
        return (center - new Vector2(position.x, position.z)).sqrMagnitude < radius * radius;
    }


    void Update()
    {
        // ----------- 自动确认阵营 ---------------
        if ((Time.time - last_detect_time) > 0.1f)
        {
            foreach (var v in Control.actorManager.allActorScript.Values)
            {
                if ((v is MilitaryState))
                {
                    // Tracked actors are checked whatever their camp. Entering replaces their camp
                    // with this zone's camp, and they still have to be found here to be restored
                    // on exit.
                    if (((MilitaryState)v).Camp == ParamData.MilitaryCamp_Right ||
                        ((MilitaryState)v).Camp == ParamData.MilitaryCamp_Monster ||
                        ((MilitaryState)v).Camp == MilitaryState.Camp_Other_Right ||
                        in_this_obj.Contains(((MilitaryState)v).gameObject))
                    {
                        MilitaryState state = (MilitaryState)v;
                        if (IsInSafeZone(state))
                        {
                            if (!in_this_obj.Contains(state.gameObject))
                            {
                                // Only the local player's entry shows the notice.
                                if (state.militaryData.id == PlayerManager.player.id)
                                {
                                    Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.AREA_MID, TipsInfoGUI.TYPE_CORRECT, "您已进入非PVP区域"));
                                }

                                state.Camp = camp;
                                state.militaryData.isInSafeZone = true;

                                in_this_obj.Add(state.gameObject);

                                // With the config option on, other players inside are marked
                                // hidden, and the mark is cleared again when they leave.
                                if (Config.IsHideOtherPlayerInSafeZone)
                                {
                                    if (state is OtherPlayerState)
                                    {
                                        OtherPlayerState otherPlayerState = (OtherPlayerState)state;
                                        otherPlayerState.HideInSafeZone = true;
                                    }
                                }
                            }

                        }
                        else
                        {
                            if (in_this_obj.Contains(state.gameObject))
                            {
                                if (state.militaryData.id == PlayerManager.player.id)
                                {
                                    Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.AREA_MID, TipsInfoGUI.TYPE_CORRECT, "您已进入PVP区域"));
                                }

                                // ResetCamp undoes the camp given on entry.
                                state.ResetCamp();
                                state.militaryData.isInSafeZone = false;

                                in_this_obj.Remove(state.gameObject);

                                if (Config.IsHideOtherPlayerInSafeZone)
                                {
                                    if (state is OtherPlayerState)
                                    {
                                        OtherPlayerState otherPlayerState = (OtherPlayerState)state;

                                        if (otherPlayerState.HideInSafeZone)
                                        {
                                            otherPlayerState.HideInSafeZone = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }

            last_detect_time = Time.time;
        }


        if (material)
        {
            // Scrolls the texture by half a repeat per second, driven by total game time rather
            // than frame time.
            material.mainTextureOffset = new Vector2(0, -Time.time * 0.5f);
        }
    }

    void OnDestroy()
    {
        in_this_obj.Clear();
    }
}
