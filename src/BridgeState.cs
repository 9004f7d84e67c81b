/*
 * Plays a drawbridge's legacy animations and carries the player across it. On Start and on Reset
 * the bridge plays a clip whose name contains "stay". When a CharacterController tagged Player
 * enters the trigger, the player's topmost transform is parented to the bridge and a "move" clip
 * plays, so the player rides with it. StartLouTi runs from an animation event, starts LouTi's move
 * clip, plays a sound and marks arrival; Update then unparents the player once the controller has
 * no side collisions. is_started blocks re-entry until Reset clears it.
 */
using UnityEngine;

// 控制吊桥的表现
public class BridgeState : MonoBehaviour
{
    public GameObject LouTi;
    private CharacterController enter_character_controller;
    private Transform character_root;
    private bool is_started = false;
    private bool is_reached = false;


    void Start()
    {
        // Each matching state replaces the default clip and restarts playback, so the last "stay"
        // state found is the one left playing.
        foreach (AnimationState each in animation)
        {
            if (each.name.ToLower().Contains("stay"))
            {
                animation.clip = each.clip;
                animation.wrapMode = WrapMode.Once;
                animation.Play();
            }
        }
    }


    public void Reset()
    {
        foreach (AnimationState each in animation)
        {
            if (each.name.ToLower().Contains("stay"))
            {
                animation.clip = each.clip;
                animation.wrapMode = WrapMode.Once;
                animation.Play();
            }
        }

        is_started = false;
        is_reached = false;

        // 重置成将上未上的状态
        if (LouTi)
        {
            foreach (AnimationState each in LouTi.animation)
            {
                if (each.name.ToLower().Contains("stay"))
                {
                    LouTi.animation.clip = each.clip;
                    LouTi.animation.wrapMode = WrapMode.Once;
                    LouTi.animation.Play();
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // is_started makes only the first qualifying entry attach a player; CharacterController is
        // itself a Collider, so the cast below succeeds.
        if (!is_started && (other is CharacterController) && other.gameObject.tag == "Player")
        {
            enter_character_controller = (CharacterController)other;
            if (enter_character_controller)
            {
                character_root = enter_character_controller.transform;
                // Climbs to the top of the hierarchy so the whole player object, not just the
                // collider's object, moves with the bridge.
                while (character_root.parent != null)
                {
                    character_root = character_root.parent;
                }

                character_root.parent = transform;

                foreach (AnimationState each in animation)
                {
                    // Once the default clip is a "move" clip, later "move" states fail this check,
                    // so only the first one found plays.
                    if (each.name.ToLower().Contains("move") && !(animation.clip.name.ToLower().Contains("move")))
                    {
                        animation.clip = each.clip;
                        animation.wrapMode = WrapMode.Once;
                        animation.Play();
                    }
                }
                is_started = true;
            }
        }
    }

    // 强行摊牌
    void Update()
    {
        // collisionFlags reflect the controller's last Move. With no side contact the player is
        // treated as clear of the bridge and detached.
        if (is_reached && enter_character_controller && ((enter_character_controller.collisionFlags & CollisionFlags.Sides) == 0))
        {
            if (character_root)
            {
                character_root.parent = null;
                character_root = null;
            }

            enter_character_controller = null;
        }
    }

    // 需要 动物机关动画播完时调用。需要animation组件添加event事件
    private void StartLouTi()
    {
        if (LouTi)
        {
            foreach (AnimationState each in LouTi.animation)
            {
                // Same first-"move"-clip rule as the bridge itself, applied to LouTi's animation.
                if (each.name.ToLower().Contains("move") && !(LouTi.animation.clip.name.ToLower().Contains("move")))
                {
                    LouTi.animation.clip = each.clip;
                    LouTi.animation.wrapMode = WrapMode.Once;
                    LouTi.animation.Play();
                }
            }

            Control.audioManager.PlaySound("sg_yx_shiqiao");
        }

        // Arrival is set even when LouTi is unassigned, so Update can still release the player.
        is_reached = true;
    }
}
