/*
 * Loads the module unlock, helper, helper-category and switch tables from data files into
 * dictionaries, tracks per-Func red-dot counters and flags, picks the task tracker icon, releases
 * GUI assets and drives the per-frame update. The tables must load in file order because helpers
 * link to modules by id and categories link to helpers by id. UpdateButtons loads the tables and
 * builds buttons only while mols is empty, and Free clears mols, so the next UpdateButtons call
 * reloads them. Func values in the activity range also raise the huodong flag when set. Update
 * runs the timers, menu animation, countdowns and notification expiry once per frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Manage all GUI
/// </summary>
public partial class FightGUI : MonoBehaviour {

    #region 初始化
    /// <summary>
    /// Each file is a short record count followed by fixed-order fields, so the Get calls must stay
    /// in this exact order. A missing file is skipped. Any exception, including a duplicate id
    /// rejected by Dictionary.Add, stops reading that file, keeps the records already added, and
    /// still reaches Close because Close sits outside the try.
    /// </summary>
    void LoadModuleOpenLimits() {

        FileIO io = new FileIO("d", "ti_kaifang.dat", true);
        if (io.CheckFile()) {
            try {
                int count = io.GetShort();
                for (int i = 0; i < count; i++) {
                    int id = io.GetInt();
                    string moduleName = io.GetString();
                    short display_level = io.GetShort();
                    short open_level = io.GetShort();
                    string des = io.GetString();
                    string jiangli_des = io.GetString();
                    ModuleOpenLimit mol = new ModuleOpenLimit();
                    mol.id = id;
                    mol.moduleName = moduleName;
                    mol.display_level = display_level;
                    mol.open_level = open_level;
                    mol.des = des;
                    mol.jiangli_des = jiangli_des;
                    mols.Add(id, mol);
                    moduleName = null;
                    des = null;
                    jiangli_des = null;
                }
            } catch (Exception) {

            }
        }
        io.Close();

        // Each helper looks up its module in mols, so this must run after the first file. An
        // unknown mol_id still stores the helper, with mol set to null.
        FileIO io1 = new FileIO("d", "ti_zhushou.dat", true);
        if (io1.CheckFile()) {
            try {
                int count1 = io1.GetShort();
                for (int i = 0; i < count1; i++) {
                    int id1 = io1.GetInt();
                    int mol_id1 = io1.GetInt();
                    string name1 = io1.GetString();
                    string des1 = io1.GetString();
                    int xingji1 = io1.GetInt();
                    ModuleOpenLimit mol1 = null;
                    if (mols.TryGetValue(mol_id1, out mol1)) {
                        ZhuShou zs = new ZhuShou();
                        zs.id = id1;
                        zs.mol = mol1;
                        zs.name = name1;
                        zs.des = des1;
                        zs.xingji = xingji1;
                        zss.Add(id1, zs);
                    } else {
                        ZhuShou zs = new ZhuShou();
                        zs.id = id1;
                        zs.mol = null;
                        zs.name = name1;
                        zs.des = des1;
                        zs.xingji = xingji1;
                        zss.Add(id1, zs);
                    }
                }
            } catch (Exception) {

            }
        }
        io1.Close();

        FileIO io2 = new FileIO("d", "ti_zhushou_fenlei.dat", true);
        if (io2.CheckFile()) {
            try {
                int count2 = io2.GetShort();
                for (int i = 0; i < count2; i++) {
                    int id2 = io2.GetInt();
                    string name2 = io2.GetString();
                    string zhushou_ids2 = io2.GetString();
                    ZhuShouType zst = new ZhuShouType();
                    zst.id = id2;
                    zst.name = name2;
                    zst.zhushou = new List<ZhuShou>();
                    zst.minLevel = 0;
                    // The category lists its helper ids as a comma-separated string. Ids not found
                    // in zss are skipped. A piece that int.Parse cannot read throws and ends the
                    // whole category file.
                    string[] zha = zhushou_ids2.Split(',');
                    for (int z = 0; z < zha.Length; z++) {
                        ZhuShou zs = null;
                        if (zss.TryGetValue(int.Parse(zha[z]), out zs)) {
                            if (zs.mol != null) {
                                // minLevel keeps the lowest open_level among helpers that have a
                                // module, and 0 means not yet set. For example, helpers with open
                                // levels 20, none and 15 give 20, then no change, then 15.
                                if (zst.minLevel == 0 || zst.minLevel > zs.mol.open_level) {
                                    zst.minLevel = zs.mol.open_level;
                                }
                            }
                            // Helpers without a module are still listed in the category but do not
                            // affect minLevel.
                            zst.zhushou.Add(zs);
                        }
                    }
                    // The key is the loop index, not id2, so categories are keyed 0 to count-1 in
                    // file order.
                    zsts.Add(i, zst);
                }
            } catch (Exception) {

            }
        }
        io2.Close();

        // Switch records are keyed by their own id. A repeated id throws on Add and ends reading
        // this file.
        FileIO io3 = new FileIO("d", "ti_kaiguan.dat", true);
        if (io3.CheckFile()) {
            try {
                int count3 = io3.GetShort();
                for (int i = 0; i < count3; i++) {
                    Switcher swt = new Switcher();
                    swt.id = io3.GetInt();
                    swt.channel = io3.GetInt();
                    swt.platform = io3.GetInt();
                    swt.version = io3.GetString();
                    swt.enable = io3.GetByte();
                    switchers.Add(swt.id, swt);
                }
            } catch (Exception) {

            }
        }
        io3.Close();
    }


    /// <summary>
    /// 更新控制按钮，打开副本，进入城市时调用
    /// </summary>
    public void UpdateButtons() {
        // An empty mols is treated as "not loaded". If the module file is missing or empty, this
        // branch runs again on every call. Grouping and sizing run on every call.
        if(mols.Count == 0) {
            LoadModuleOpenLimits();
            InitButtons();
        }
        GroupButtons();
        UpdateMenuWidthHeight();

    }

    #endregion

    #region 功能提示

    /// <summary>
    /// 初始化计数器
    /// </summary>
    private void InitMultiTwinkler() {
        // Every Func value gets a zero counter. Add throws if the key already exists, which is why
        // ResetTwinkler clears the dictionary before calling this.
        foreach (int i in System.Enum.GetValues(typeof(Func))) {
            multiTwinklers.Add((Func)i, 0);
        }
    }

    /// <summary>
    /// 初始化闪烁标识
    /// </summary>
    private void InitSingleTwinkler() {
        foreach (int i in System.Enum.GetValues(typeof(Func))) {
            singleTwinklers.Add((Func)i, false);
        }
    }

    /// <summary>
    /// 多次计数处理
    /// </summary>
    /// <param name="func"></param>
    /// <param name="flag"></param>
    public void HandleMultiTwinkler(Func func, bool flag, int multiValue = 1) {
        // The menu twinkle is only switched on here, by a positive update for a Func in
        // crossBtnTwinkleCompareList, and it is never switched off in this method.
        if (flag && !isNeedDrawMenuTwinkle && crossBtnTwinkleCompareList.Contains(func)) {
            isNeedDrawMenuTwinkle = true;
        }

        // A negative amount is clamped to 0, so a caller cannot flip an increment into a
        // decrement.
        if(multiValue < 0) {
            multiValue = 0;
        }

        // For activity Funcs (inclusive range, excluding ACTIVITY_EXC_NUM), an increment also sets
        // the huodong single flag. A decrement leaves that flag alone.
        if(ACTIVITY_START_NUM <= (int)func && ACTIVITY_END_NUM >= (int)func && (int)func != ACTIVITY_EXC_NUM) {
            if(flag == true) {
                multiTwinklers[func] += multiValue;
                HandleSingleTwinkler(Func.huodong);
            } else {
                multiTwinklers[func] -= multiValue;
            }

        } else {
            if (flag == true) {
                multiTwinklers[func] += multiValue;
            } else {
                multiTwinklers[func] -= multiValue;
            }
        }
    }

    /// <summary>
    /// 单次标识处理
    /// </summary>
    /// <param name="func"></param>
    public void HandleSingleTwinkler(Func func) {
        if (!isNeedDrawMenuTwinkle && crossBtnTwinkleCompareList.Contains(func)) {
            isNeedDrawMenuTwinkle = true;
        }

        // For activity Funcs, the huodong flag is set first, then the Func's own flag is set.
        if(ACTIVITY_START_NUM <= (int)func && ACTIVITY_END_NUM >= (int)func && (int)func != ACTIVITY_EXC_NUM) {
            HandleSingleTwinkler(Func.huodong);
            singleTwinklers[func] = true;

        } else {
            singleTwinklers[func] = true;

        }
    }

    /// <summary>
    /// 清除多次计数提示
    /// </summary>
    /// <param name="func"></param>
    public void ResetMultiTwinkler(Func func) {
        // Both branches zero the counter, so the activity range makes no difference here and the
        // huodong flag is not touched.
        if (ACTIVITY_START_NUM <= (int)func && ACTIVITY_END_NUM >= (int)func && (int)func != ACTIVITY_EXC_NUM) {
            multiTwinklers[func] = 0;
        } else {
            multiTwinklers[func] = 0;
        }
    }

    /// <summary>
    /// 活动红点的清除
    /// </summary>
    public void ResetActivityTwinkler() {
        // Walks the inclusive activity range, skips ACTIVITY_EXC_NUM, and clears both the flag and
        // the counter for each value. Func.huodong itself is cleared only if it lies inside that
        // range.
        for(int i = ACTIVITY_START_NUM; i <= ACTIVITY_END_NUM; i++) {
            if(i != ACTIVITY_EXC_NUM) {
                singleTwinklers[(Func)i] = false;
                multiTwinklers[(Func)i] = 0;
            }
        }
    }


    /// <summary>
    /// Clearing before re-initialising avoids duplicate-key errors from Add, and it leaves every
    /// Func present again at 0 or false.
    /// </summary>
    public void ResetTwinkler() {
        multiTwinklers.Clear();
        singleTwinklers.Clear();
        InitMultiTwinkler();
        InitSingleTwinkler();
    }
    #endregion

    /// <summary>
    /// 获得任务名称。如果当前任务名称过长，截短显示
    /// </summary>
    /// <returns></returns>
    private string GetShortName(string str) {
        string strResult = str;
        // Names longer than 6 characters are cut to their first 4 and given "...". For example, an
        // 8-character name becomes 7 characters, while names of 6 or fewer stay whole.
        if (str.Length > 6) {
            strResult = str.Substring(0, 4);
            strResult += "...";
        }

        return strResult;
    }

    /// <summary>
    /// Sets autoSelectedName and taskTexture for the auto-selected task. It uses an NPC portrait or
    /// the main-city texture for NPC-facing steps and the dungeon texture otherwise.
    /// </summary>
    public void ChooseTaskTexture() {
        bool isFB = false;
        Texture2D texture = null;
        Task t;
        //录入当前的任务以及寻路动态变化的文本
        if (Control.taskManager.tasks.TryGetValue(Control.taskManager.autoSelectedIndicator, out t)) {
            autoSelectedName = GetShortName(t.name);
            // A task that is not yet accepted shows the portrait of jie_npc. If that NPC is not
            // found, the main-city texture is used instead.
            if (t.state == Task.STATE_NONE) {
                NPCState npcState = Control.npcManager.GetNPC(t.jie_npc);
                if (npcState != null) {
                    texture = Resource.GetIcon(npcState.npc.strPhoto, 60, 60, false, false);
                } else {
                    texture = zhuchengTexture;
                }
            } else if (t.state == Task.STATE_ACCEPTED) {
                // Only the first subtask decides the icon. A talk step shows jiao_npc's portrait,
                // and any other accepted step counts as a dungeon.
                if (t.subTasks[0].type == Task.TYPE2_TALK) {
                    NPCState npcState = Control.npcManager.GetNPC(t.jiao_npc);
                    if (npcState != null) {
                        texture = Resource.GetIcon(npcState.npc.strPhoto, 60, 60, false, false);
                    } else {
                        texture = zhuchengTexture;
                    }
                } else {
                    isFB = true;
                }
            } else if (t.state == Task.STATE_COMPLETED) {
                NPCState npcState = Control.npcManager.GetNPC(t.jiao_npc);
                if (npcState != null) {
                    texture = Resource.GetIcon(npcState.npc.strPhoto, 60, 60, false, false);
                } else {
                    texture = zhuchengTexture;
                }
            }
        } else {
            // With no selected task, the tracker shows the fixed label and the dungeon texture.
            autoSelectedName = "副本";
            isFB = true;
        }

        if (isFB) {
            taskTexture = fubenTextureWithNoName;
        } else {
            taskTexture = texture;
        }
    }

    public void Open() {
        gdata.isShow = true;
    }

    // 关闭界面
    public void Close() {
        // Floating icons and text are released before the GUI is marked hidden.
        Graphics.FreeFlyIconAndString();
        gdata.isShow = false;
    }

    // 释放资源
    public void Free() {
        // 排行榜
        RankManager.Clear();

        // 聊天系统
        ChatSystemGUI.Free();

        // 通知红点
        CommonTexture2.LoadNotificationMark(false);

        // 通用图标
        CommonTexture2.LoadGeneralTypeIcon(false);

        // Each asset reference is passed to Resources.UnloadAsset before it is set to null,
        // because unloading needs the reference. Swapping that order would leak the asset.
        gdata = null;

        taskTexture = null;

        normalAttackBtn = null;
        // Skill and medicine buttons run their own Free before their references are dropped.
        skillButton_1.Free();
        skillButton_1 = null;
        skillButton_2.Free();
        skillButton_2 = null;
        skillButton_3.Free();
        skillButton_3 = null;
        Resources.UnloadAsset(texSkillUnLock);
        buttonRects = null;

        medicineButton_1.Free();
        medicineButton_1 = null;
        medicineButton_2.Free();
        medicineButton_2 = null;


        Resources.UnloadAsset(texLevelBG);
        Resources.UnloadAsset(texExpBar);
        Resources.UnloadAsset(texHP);
        Resources.UnloadAsset(texMP);
        Resources.UnloadAsset(texPlayerBG);
        Resources.UnloadAsset(sinewBar);
        Resources.UnloadAsset(texHPGrey);
        texLevelBG = null;
        texExpBar = null;
        texHP = null;
        texMP = null;
        texPlayerBG = null;
        sinewBar = null;
        texHPGrey = null;

        Resources.UnloadAsset(mountUpTex);
        mountUpTex = null;
        Resources.UnloadAsset(mountDownTex);
        mountDownTex = null;
        Resources.UnloadAsset(wingUpTex);
        wingUpTex = null;
        Resources.UnloadAsset(wingDownTex);
        wingDownTex = null;

        Resources.UnloadAsset(bossBG);
        Resources.UnloadAsset(bossHP);
        bossBG = null;
        bossHP = null;
        bossHPRects = null;

        playerHPMPRects = null;
        buffRects = null;
        propsBuffnumStyle = null;
        propsBuffnumStyle2 = null;

        memberBgRects = null;
        memberHpRects = null;
        memberMpRects = null;
        memberLevelBgRects = null;
        memberNameRects = null;
        memberLevelRects = null;

        notifications.Clear();
        notifications = null;

        Resources.UnloadAsset(deathWarning);
        deathWarning = null;

        Resources.UnloadAsset(countDownBg);
        countDownBg = null;
        countDownStyle = null;

        Resources.UnloadAsset(limitLogo);
        limitLogo = null;
        Resources.UnloadAsset(limitBg);
        limitBg = null;
        limitStyle = null;

        tipsStyle = null;

        Resources.UnloadAsset(fubenTextureWithNoName);
        fubenTextureWithNoName = null;

        // Styles own their background textures, so the normal and active backgrounds are unloaded
        // before the style is released.
        Resources.UnloadAsset(addBtnStyle.normal.background);
        addBtnStyle.normal.background = null;
        Resources.UnloadAsset(addBtnStyle.active.background);
        addBtnStyle.active.background = null;
        addBtnStyle = null;
        Resources.UnloadAsset(zhuchengTexture);
        zhuchengTexture = null;
        Resources.UnloadAsset(twinklyTexture);
        twinklyTexture = null;

        Resources.UnloadAsset(findMonster);
        findMonster = null;
        menuStyle = null;
        Resources.UnloadAsset(taskTrackBG);
        taskTrackBG = null;
        Resources.UnloadAsset(menuBtnBG);
        menuBtnBG = null;
        Resources.UnloadAsset(menuBtnTwinkle);
        menuBtnTwinkle = null;

        Resources.UnloadAsset(crossBtn);
        crossBtn = null;
        autoSelectedName = null;
        Resources.UnloadAsset(fubenExitBtn);
        fubenExitBtn = null;
        Resources.UnloadAsset(autoAttackBtn);
        autoAttackBtn = null;
        Resources.UnloadAsset(autoAttackBtn2);
        autoAttackBtn2 = null;

        channelBtnTex = null;
        Resources.UnloadAsset(wordBtnTex);
        wordBtnTex = null;
        Resources.UnloadAsset(photoBtnTex);
        photoBtnTex = null;
        Resources.UnloadAsset(reliveBtn);
        reliveBtn = null;

        Resources.UnloadAsset(shejiaoBtnTex);
        shejiaoBtnTex = null;

        Resources.UnloadAsset(texZhanLiIcon);
        texZhanLiIcon = null;


        // Buttons are freed before the area lists that group them are cleared and set to null.
        FreeButtons();
        topRightArea.Clear();
        topRightArea = null;
        rightArea.Clear();
        rightArea = null;
        bottomArea_1.Clear();
        bottomArea_1 = null;
        bottomArea_2.Clear();
        bottomArea_2 = null;
        homeland_button.Clear();
        homeland_button = null;
        fubenBtnArea.Clear();
        fubenBtnArea = null;

        crossBtnTwinkleCompareList.Clear();
        crossBtnTwinkleCompareList = null;

        // Clearing mols makes the next UpdateButtons call reload the tables and rebuild the
        // buttons.
        mols.Clear();
        zss.Clear();
        zsts.Clear();
        
        Resources.UnloadAsset(petBGTex);
        petBGTex = null;
        Resources.UnloadAsset(petHP);
        petHP = null;
        Resources.UnloadAsset(petEXP);
        petEXP = null;
        Resources.UnloadAsset(petIcon);
        petIcon = null;
        Resources.UnloadAsset(petLevelTex);
        petLevelTex = null;
        Resources.UnloadAsset(petAiStyle.normal.background);
        Resources.UnloadAsset(petAiStyle.active.background);
        petAiStyle = null;

        Resources.UnloadAsset(leitaiTex);
        leitaiTex = null;

        Resources.UnloadAsset(texDiKuang);
        texDiKuang = null;
        Resources.UnloadAsset(texJianTouRight);
        texJianTouRight = null;
        Resources.UnloadAsset(texJianTouUp);
        texJianTouUp = null;
        // These textures are unloaded and cleared only when set, while the assets above are
        // unloaded without a check.
        if (texGuildTeamHpDiTu != null) {
            Resources.UnloadAsset(texGuildTeamHpDiTu);
            texGuildTeamHpDiTu = null;
        }
        if (texGuildTeamHpBG != null) {
            Resources.UnloadAsset(texGuildTeamHpBG);
            texGuildTeamHpBG = null;
        }
        if (texGuildTeamHpBar != null) {
            Resources.UnloadAsset(texGuildTeamHpBar);
            texGuildTeamHpBar = null;
        }
        if (texZhanLiDownBG != null) {
            Resources.UnloadAsset(texZhanLiDownBG);
            texZhanLiDownBG = null;
        }
        if (texZhanLiUpBG != null) {
            Resources.UnloadAsset(texZhanLiUpBG);
            texZhanLiUpBG = null;
        }
        if (texZhanLi != null) {
            Resources.UnloadAsset(texZhanLi);
            texZhanLi = null;
        }
        if (texZhanLiBG != null) {
            Resources.UnloadAsset(texZhanLiBG);
            texZhanLiBG = null;
        }
        if (battleNumber != null) {
            battleNumber.Free();
        }
        Resources.UnloadAsset(memberAiFlatTex);
    }

    // 关游戏
    void OnApplicationQuit() {
        // Quitting runs the same release path as an explicit Free call.
        Free();
    }

    #region 更新相关
    /// <summary>
    /// Order per frame: twinkle timer, menu animation, dungeon countdown, notification expiry,
    /// chat, then PvP prompts in athletics scenes, skill and potion cooldowns, network polling,
    /// battle numbers and the fight-ready hook.
    /// </summary>
    public void Update() {
        DrawTwinkleUpdate();
        MenuUpdate();
        FubenUpdate();
        ModifyNotification();
        ChatSystemGUI.Upate();
        if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.Athletics)) {
            PvpPromptGUI.Update();
        }

        #region 技能CD更新

        // Empty skill slots are left null and skipped.
        for (int i = 0; i < skillMarks.Length; i++) {
            if (skillMarks[i] != null) {
                skillMarks[i].Update();
            }
        }

        if (coldHPMarks != null) {
            coldHPMarks.Update();
        }
        if (coldMPMarks != null) {
            coldMPMarks.Update();
        }
        #endregion

        // While the network prompt is shown, the check fires roughly every 6 seconds. The timer is
        // reset to 6 before the call, so the next interval starts at once.
        if (isShowNetwork) {
            fCheckNetwork -= Time.deltaTime;
            if (fCheckNetwork <= 0) {
                fCheckNetwork = 6f;
                Control.playerManager.HandleCheckNetwrok(true, null);
            }
        }
        if (battleNumber != null) {
            battleNumber.Action();
        }
        FightReadyGUI.UpdateOnFightGUI();
    }

    /// <summary>
    /// 控制菜单上的提示绘制所需的时间
    /// </summary>
    private void DrawTwinkleUpdate() {
        // The timer cycles about every 0.5 seconds: the flag is off until 0.3 seconds, on until
        // past 0.5, then the timer resets. That gives roughly 0.2 seconds lit per cycle.
        twinklyCount += Time.deltaTime;
        if (twinklyCount > 0.3f) {
            twinklyFlag = true;
            if (twinklyCount > 0.5f) {
                twinklyCount = 0;
            }
        } else {
            twinklyFlag = false;

        }
    }

    private void MenuUpdate() {
        // speed rises by three times deltaTime, so one open or close animation takes about a third
        // of a second, with UpdateRects receiving the progress from 0 to 1.
        if (grow) {
            speed += Time.deltaTime * 3f;
            UpdateRects(speed);
            if (speed >= 1f) {
                grow = false;
                speed = 0f;
                // At the end, the state before the toggle decides the final pose. A shown menu
                // snaps shut (progress 0, chat mini window back, rotation 0, start rects). A
                // hidden menu snaps open (progress 1, rotation 45, end rects).
                if (isMenuStatus) {
                    ChatSystemGUI.EnableMiniWindow = true;
                    UpdateRects(0);
                    isMenuShow = false;
                    rotateAngle = 0;
                    shejiaoBtnDisRect = shejiaoBtnRect;
                    npcBtnDisRect = npcBtnRect;
                    wordBtnDisRect = wordBtnRect;
                    photoBtnDisRect = photoBtnRect;
                } else {
                    UpdateRects(1);
                    rotateAngle = 45;
                    shejiaoBtnDisRect = shejiaoBtnEndRect;
                    npcBtnDisRect = npcBtnEndRect;
                    wordBtnDisRect = wordBtnEndRect;
                    photoBtnDisRect = photoBtnEndRect;
                }
                isMenuStatus = !isMenuStatus;
            }
        }
    }

    private void FubenUpdate() {
        if (fFubenCountDownTime > 0) {
            fFubenCountDownTime -= Time.deltaTime;
            // Logout happens only when the countdown ends while PlayerManager.isInScene is false.
            // If isInScene is true at that moment, the time stays at or below zero and the outer
            // check stops further attempts.
            if (fFubenCountDownTime <= 0 && !PlayerManager.isInScene) {
                fFubenCountDownTime = 0;
                Control.playerManager.HandleLogoutFuben(true, null);
            }
        }
    }

    private void ModifyNotification() {
        // Expired notifications are gathered into a separate list and removed after the loop, so
        // the collection being enumerated is not changed during the iteration.
        if (notifications.Count > 0) {
            foreach (Notification notification in notifications) {
                notification.fDuration -= Time.deltaTime;
                if (notification.fDuration <= 0) {
                    notificationsToRemove.Add(notification);
                }
            }
        }

        if (notificationsToRemove.Count > 0) {
            foreach (Notification notification in notificationsToRemove) {
                notifications.Remove(notification);
            }

            //清空绝对是一个好的办法
            notificationsToRemove.Clear();
        }
    }
    #endregion

}
