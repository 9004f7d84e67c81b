/*
 * Drives a legacy Animation component for one character. InitAnimationData indexes every clip
 * under the text after its last underscore, and the Display methods pick clips from that index
 * based on the mount, wing and fighting flags set beforehand. Clips start through private
 * CrossFade/Play helpers that return the clip length, which callers use for timing.
 * DisplayGuideEffect starts a countdown in fGuideTime; Update runs it down and then plays the
 * stored end action, while the other Display methods and StopAll cancel it by setting -1.
 * InitAnimationData must run before any Display call, because name lookups return null until the
 * index is filled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(Animation))]
public class AnimationControl : MonoBehaviour
{
    /// <summary>
    /// Counts how many times the first idle variant has reached its end event since the last reset;
    /// SwitchIdleClip compares it with 8 to decide when to play the second variant.
    /// </summary>
    private int iIdleOneIndex = 0;
    private int iIdleTwoIndex = 0;

    /// <summary>
    /// Full clip names resolved once in InitAnimationData; each stays null when no clip has the
    /// matching key, and the CrossFade/Play helpers then play nothing for it.
    /// </summary>
    private string walk = null;
    private string run = null;
    private string mountWalk = null;
    private string mountRun = null;
    private string mountFightintIdle = null;
    private string wingRun = null;

    // 小怪的idle 动作
    private string[] normalIdles;
    /// <summary>
    /// Slot 0 and 1 hold the two alternating idle variants, filled from clips ending in zqdj1/zqdj2
    /// (mounted) or daiji1/daiji2 (normal).
    /// </summary>
    private string[] mountIdles;
    private string wingIdle = null;
    private string fightingIdle = null;

    /// <summary>
    /// Maps the text after a clip name's last underscore to the full clip name, so callers can use
    /// the short key.
    /// </summary>
    private Dictionary<string, string> allAnimations = null;

    private Action guideEnd;
    /// <summary>
    /// Seconds left on a guided effect; -1 means no countdown is running.
    /// </summary>
    private float fGuideTime;
    private bool hadMount;
    private bool isFightintChar;
    private bool hadWing;
    private string otherAttack = null;

    void Awake()
    {
        // 陌生怪物用来赋值的
        normalIdles = new string[2];
        mountIdles = new string[2];
        // Sized from the clip count, since InitAnimationData adds at most one entry per clip.
        allAnimations = new Dictionary<string, string>(animation.GetClipCount());
    }

    void Update()
    {
        if (fGuideTime != -1)
        {
            fGuideTime -= Time.deltaTime;
            if (fGuideTime <= 0.0f)
            {
                DisplayGuideEnd();
                fGuideTime = -1;
            }
        }
    }

    public void InitAnimationData(bool fightChar = true)
    {
        foreach (AnimationState each in animation)
        {
            // Every clip goes on layer 2 first. Clips whose names contain the listed idle, walk
            // and run keys drop to layer -1, so action clips on the higher layer take priority
            // over locomotion when both play.
            each.layer = 2;

            string name = each.name;

            if (name.Contains("zhandoudaiji") || name.Contains("daiji") || name.Contains("xingzou")
                || name.Contains("paobu") || name.Contains("idle") || name.Contains("zqzddj")
                || name.Contains("zqdj") || name.Contains("zqpb") || name.Contains("zqpb") || name.Contains("zqxz"))
            {
                each.layer = -1;
            }


            // The event sits at the clip's full length, so SwitchIdleClip runs each time this idle
            // variant reaches its end; intParameter tells it which variant finished.
            if (name.EndsWith("daiji1"))
            {
                normalIdles[0] = name;
                AnimationEvent oneEvent = new AnimationEvent();
                oneEvent.time = animation[name].length;
                oneEvent.functionName = "SwitchIdleClip";
                oneEvent.intParameter = 0;
                animation[name].clip.AddEvent(oneEvent);
            }
            else if (name.EndsWith("daiji2"))
            {
                normalIdles[1] = name;
                AnimationEvent twoEvent = new AnimationEvent();
                twoEvent.time = animation[name].length;
                twoEvent.functionName = "SwitchIdleClip";
                twoEvent.intParameter = 1;
                animation[name].clip.AddEvent(twoEvent);
            }
            else if (name.EndsWith("zqdj1"))
            {
                mountIdles[0] = name;
                AnimationEvent oneEvent = new AnimationEvent();
                oneEvent.time = animation[name].length;
                oneEvent.functionName = "SwitchIdleClip";
                oneEvent.intParameter = 0;
                animation[name].clip.AddEvent(oneEvent);
            }
            else if (name.EndsWith("zqdj2"))
            {
                mountIdles[1] = name;
                AnimationEvent twoEvent = new AnimationEvent();
                twoEvent.time = animation[name].length;
                twoEvent.functionName = "SwitchIdleClip";
                twoEvent.intParameter = 1;
                animation[name].clip.AddEvent(twoEvent);
            }

            // When there is no underscore, LastIndexOf gives -1 and the whole name becomes the
            // key. Otherwise "npc_zqdj1" gives "zqdj1". If two clips share a key, the first one
            // found is kept.
            string key = name.Substring(name.LastIndexOf('_') + 1);
            if (allAnimations.ContainsKey(key) == false)
            {
                allAnimations.Add(key, name);
            }
        }

        fightingIdle = GetCompleteClipName("zhandoudaiji");
        walk = GetCompleteClipName("xingzou");
        run = GetCompleteClipName("paobu");

        mountWalk = GetCompleteClipName("zqxz");
        mountRun = GetCompleteClipName("zqpb");
        mountFightintIdle = GetCompleteClipName("zqzddj");

        wingIdle = GetCompleteClipName("cbdj");
        wingRun = GetCompleteClipName("cbpb");

        otherAttack = GetCompleteClipName("zqshifa");

        // Decides whether wing and fighting states use their dedicated clips or fall back to the
        // plain idle.
        isFightintChar = fightChar;
    }

    // 设置是否上坐骑
    public void SetCurrMountAnimation(bool mount)
    {
        this.hadMount = mount;
    }

    public void SetCurrWingAnimation(bool wing)
    {
        this.hadWing = wing;
    }

    public void StopAll()
    {
        fGuideTime = -1;

        animation.Stop();
    }

    // 待机
    public void DisplayIdle(bool isFighting, int state)
    {
        // A non-zero state stops every clip before the crossfade, so the new idle starts without
        // blending from the old pose.
        fGuideTime = -1;

        // 主动物
        if (hadWing)
        {
            if (isFightintChar)
            {
                CrossFade(wingIdle, WrapMode.Loop);
            }
            else
            {
                CrossFade(normalIdles[0], WrapMode.Loop);
                iIdleOneIndex = iIdleTwoIndex = 0;
            }
        }
        else
        {
            if (hadMount)
            {
                // 如果此前是戴着仙翼的话，强行停止状态，不区分动作状态，不然会有一个上翘的bug
                if (state != 0 || animation.IsPlaying(this.wingIdle))
                {
                    StopAll();
                }

                // Returns straight after the mounted fighting idle, so the idle-switch counters
                // are not reset on this path.
                if (isFightintChar && isFighting)
                {
                    CrossFade(mountFightintIdle, WrapMode.Loop);
                    return;
                }

                CrossFade(mountIdles[0], WrapMode.Loop);
                iIdleOneIndex = iIdleTwoIndex = 0;
            }
            else
            {
                if (state != 0)
                {
                    StopAll();
                }

                // 怪物
                if (isFighting && isFightintChar)
                {
                    CrossFade(fightingIdle, WrapMode.Loop);
                }
                else
                {
                    if (animation.IsPlaying(this.wingIdle))
                    {
                        StopAll();
                    }
                    CrossFade(normalIdles[0], WrapMode.Loop);
                    iIdleOneIndex = iIdleTwoIndex = 0;
                }
            }
        }
    }
    // 跑步
    // moveSpeed：不能单凭范围判定，在闪现结束后，先会先减速：5->4——>3
    public void DisplayMove(float moveSpeed, int state)
    {
        fGuideTime = -1;

        // Any state other than 2 hard-stops first; AvatarState passes 2 so walking blends in from
        // whatever was playing.
        if (state != 2)
        {
            StopAll();
        }

        if (hadWing)
        {
            if (isFightintChar)
            {
                CrossFade(wingRun, WrapMode.Loop);
            }
            else
            {
                CrossFade(normalIdles[0], WrapMode.Loop);
                iIdleOneIndex = iIdleTwoIndex = 0;
            }
        }
        else
        {
            // Speed alone picks the gait when there are no wings: 4 plays run (or mountRun), 2.5
            // plays walk (or mountWalk). With wings the speed is ignored.
            if (moveSpeed >= 3.0f)
            {
                if (!hadMount)
                    CrossFade(run, WrapMode.Loop);
                else
                    CrossFade(mountRun, WrapMode.Loop);
            }
            else
            {
                if (!hadMount)
                    CrossFade(walk, WrapMode.Loop);
                else
                    CrossFade(mountWalk, WrapMode.Loop);
            }
        }
    }

    // param：clip 动作名称
    //        other 其他技能动画
    // return 动作的时间长度
    public float DisplayAttack(string clip, bool other = false, WrapMode mode = WrapMode.Once)
    {
        fGuideTime = -1;
        if (hadMount)
        {
            if (other == false)
            {
                // Mounted versions of a normal attack use the same key with a "zq" prefix, for
                // example key "x" becomes "zqx" before the lookup.
                clip = string.Format("zq{0}", clip);
                clip = GetCompleteClipName(clip);
                return Play(clip, mode);
            }

            // 杀人剑法这种可能时间跨度更长
            float speedTime = 1.0f;
            float playTime = 0;
            // The duration comes from the unmounted skill clip. The shared otherAttack clip is
            // then sped up or slowed to fit it: with otherAttack 2 s long and the skill clip 1 s,
            // speedTime is 2 and the call returns 1. If the skill clip is absent, the speed stays
            // 1 and the call returns 0.
            clip = GetCompleteClipName(clip);
            if (animation[clip] != null)
            {
                playTime = animation[clip].length;
            }

            // 其他技能，自动找一个动画　zqshifa
            clip = otherAttack;
            if (playTime > 0.0f && animation[clip] != null)
            {
                speedTime = animation[clip].length / playTime;
            }

            Play(clip, mode, speedTime);

            return playTime;
        }
        else
        {
            clip = GetCompleteClipName(clip);

            return Play(clip, mode);
        }
    }

    public float DisplayStrideEffect(string clip)
    {
        fGuideTime = -1;

        clip = GetCompleteClipName(clip);

        return Play(clip);
    }

    public float DisplayGuideEffect(string contiAni, Action endAni, float contiTime)
    {
        // When mounted, the looping clip is always otherAttack, whatever key was passed. The loop
        // runs until Update's countdown of contiTime reaches zero.
        contiAni = GetCompleteClipName(contiAni);
        if (hadMount)
        {
            contiAni = otherAttack;
        }

        Play(contiAni, WrapMode.Loop);

        fGuideTime = contiTime;

        if (endAni != null)
        {
            // The stored clone has its strName replaced by the full clip name. The returned value
            // is that end clip's length, or 0 when no end action is given.
            this.guideEnd = Action.Clone(endAni);

            this.guideEnd.strName = GetCompleteClipName(this.guideEnd.strName);

            return GetClipLength(this.guideEnd.strName);
        }

        return 0;
    }

    public float DisplayOtherEffect(string clipName, WrapMode mode = WrapMode.Once)
    {
        fGuideTime = -1;

        clipName = GetCompleteClipName(clipName);

        return Play(clipName, mode);
    }

    // 引导的自动播放处理
    private void DisplayGuideEnd()
    {
        // Runs once when the guide countdown expires. The end clip plays and the action goes to
        // the skill manager, then guideEnd is cleared so it cannot run twice. Without an end
        // action the character returns to idle with state 1, which forces a hard stop of the
        // looping clip.
        if (this.guideEnd != null)
        {
            Play(this.guideEnd.strName);
            Control.skillManager.DisplayAction(this.guideEnd, this.gameObject);
            this.guideEnd = null;
        }
        else
        {
            DisplayIdle(false, 1);
        }
    }

    private float CrossFade(string clipName, WrapMode mode = WrapMode.Once)
    {
        // Returns 0 and changes nothing when the Animation has no state under this name.
        if (!animation[clipName])
        {
            return 0;
        }

        animation[clipName].wrapMode = mode;

        animation.CrossFade(clipName);

        return GetClipLength(clipName);
    }

    private float Play(string clipName, WrapMode mode = WrapMode.Once, float speed = 1)
    {
        if (!animation[clipName])
        {
            return 0;
        }

        animation[clipName].wrapMode = mode;
        // Speed is always written, so any Play call without a speed argument resets a clip that
        // DisplayAttack previously sped up back to 1.
        animation[clipName].speed = speed;
        animation.Play(clipName);

        return GetClipLength(clipName);
    }

    private float PlayQueued(string clipName, WrapMode mode = WrapMode.Once)
    {
        if (!animation[clipName])
        {
            return 0;
        }

        animation[clipName].wrapMode = mode;

        animation.PlayQueued(clipName);

        return GetClipLength(clipName);
    }

    private bool IsClipPlaying(string clipName)
    {
        return animation.IsPlaying(clipName);
    }

    private float GetClipLength(string clipName)
    {
        // Returns 0 for a missing clip, so callers can treat the result as a duration without
        // checking.
        if (animation[clipName] == null)
        {
            return 0;
        }

        return animation[clipName].length;
    }

    public float CalculateClipLength(string clipName)
    {
        // Public version of GetClipLength that takes the short key rather than the full clip name.
        clipName = GetCompleteClipName(clipName);

        if (animation[clipName] == null)
        {
            return 0f;
        }

        return animation[clipName].length;
    }

    private string GetCompleteClipName(string clipName)
    {
        // Returns null for unknown keys and before InitAnimationData has filled the map.
        if (allAnimations.ContainsKey(clipName))
        {
            return allAnimations[clipName];
        }

        return null;
    }

    private void SwitchIdleClip(int type)
    {
        // Trace from a reset with both counters at 0: the first eight ends of variant one raise
        // the counter to 8, and the ninth end finds 8 and switches. Variant two then plays until
        // its own end event, which switches back and resets both counters. No switch happens while
        // normalIdles[1] is null.
        if (type == 0)
        {
            if (iIdleOneIndex >= 8 && normalIdles[1] != null)
            {
                iIdleOneIndex = 0;
                iIdleTwoIndex = 0;

                if (hadMount)
                    Play(mountIdles[1], WrapMode.Loop);
                else
                    Play(normalIdles[1], WrapMode.Loop);
            }
            ++iIdleOneIndex;
        }
        else
        {
            if (iIdleTwoIndex >= 0 && normalIdles[0] != null)
            {
                if (!hadMount)
                    Play(normalIdles[0], WrapMode.Loop);
                else
                    Play(mountIdles[0], WrapMode.Loop);

                iIdleOneIndex = 0;
                iIdleTwoIndex = 0;
            }
            ++iIdleTwoIndex;
        }
    }

    // 通过名字查找一个对应的子物体
    private GameObject GetChildrenGameObject(GameObject go, string name)
    {
        // Linear search by exact name. GetComponentsInChildren also returns go's own Transform and
        // skips inactive children, and the first match in that order is returned.
        if (go == null)
        {
            return null;
        }

        // 只查找孩子模型
        Transform[] fs = go.GetComponentsInChildren<Transform>();

        if (fs == null)
        {
            return null;
        }

        foreach (Transform each in fs)
        {
            if (each.name == name)
            {
                return each.gameObject;
            }
        }

        return null;
    }
}
