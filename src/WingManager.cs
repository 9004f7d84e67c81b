/*
 * Keeps the client's copy of the player's wings, the crystal slots and the summed wing stats, and
 * turns server messages into changes to that state and to the wing GUI. Most Handle methods have
 * two halves chosen by isReq: true builds a Message with an opcode and arguments and sends it;
 * false reads a reply whose first short is a result code, parses the payload in a fixed field
 * order on 0, and on negative codes picks a tip string shown through TipsInfoGUI.
 * HandleInitWingInfo rebuilds the wing list, the crystal array and the stats, then recomputes
 * iFighting and sets the static hadGetInfo flag. Wing time limits live in fSurTime, where -1 is
 * skipped by every timer method. Icons and models created by LoadIcons and LoadModels are released
 * by FreeIcons and FreeModels.
 */
using System.Collections.Generic;
using UnityEngine;

public class WingManager
{
    public int iCurrHP;                             //当前生命最大值
    public int iCurrHPRecovery;                     //当前生命回复值
    public int iCurrMP;                             //当前魔法最大值
    public int iCurrMPRecovery;      		        //当前魔法回复值
    public int iCurrAttack;                         //当前攻击
    public int iCurrDefense;                        //当前防御
    public int iCurrPoFang;                         //当前破防
    public int iCurrHit;                            //当前命中
    public int iCurrDodge;                          //当前躲闪
    public int iCurrCrit;                           //当前暴击
    public int iFighting;                           //总战斗力
    public float fSpeed;                            //当前速度

    /// <summary>
    /// Set to the guid by SetCurrSummonWing(guid, true) and to -1 when released; HandleInitWingInfo
    /// compares incoming ids against it to keep hasSummon. The constructor does not set it, so it
    /// starts at 0.
    /// </summary>
    public int iSummonWing;                         //召唤状态下的翅膀id值
    /// <summary>
    /// Created in the constructor and replaced with a new list by HandleInitWingInfo. List
    /// positions are the indexes used by GetCurrSelectedIndex, GetCurrWing and the index
    /// SetModelShow passes to the GUI.
    /// </summary>
    public List<Wing> allHadWings;                  //所拥有的翅膀信息
    /// <summary>
    /// Null until the first successful init reply. Each crystal is stored at iPos - 1, and slots
    /// whose iPos never arrives stay null.
    /// </summary>
    public Crystal[] currCrystal;     				//当前佩戴的水晶信息

    /// <summary>
    /// Static, so it is shared by every WingManager instance; set true after a successful init
    /// reply and reset by FreeData.
    /// </summary>
    public static bool hadGetInfo = false;          //是否已拥有翅膀信息

    /// <summary>
    /// The list is created here so that FreeData, HandleUseCard and the timer methods have a list
    /// to work on before any init reply arrives.
    /// </summary>
    public WingManager()
    {
        allHadWings = new List<Wing>();
    }

    /// <summary>
    /// 释放翅膀数据
    /// </summary>
    public void FreeData()
    {
        // Only the flag and the wing list are reset; the crystal array, the stats and any icons or
        // models stay as they are, and FreeIcons and FreeModels are the methods that release
        // those.
        hadGetInfo = false;
        allHadWings.Clear();
    }

    /// <summary>
    /// 记录当前时间（只作为断线情况下记录翅膀信息用）
    /// </summary>
    public void RecordWingSurTime()
    {
        // Stamps every wing with the same match time; ComputeWingSurTime later subtracts the time
        // elapsed since this stamp.
        if (allHadWings != null)
        {
            foreach (Wing wing in allHadWings)
            {
                wing.recordTime = Utils.GetMatchTime();
            }
        }
    }

    /// <summary>
    /// 计算翅膀限定时间
    /// </summary>
    public void ComputeWingSurTime()
    {
        if (allHadWings != null)
        {
            foreach (Wing wing in allHadWings)
            {
                // Wings at -1 are left alone. Example: fSurTime 300, recordTime 10000, current
                // match time 70000 gives 300 - 60000 / 1000 = 240; a result at or below 0 is
                // clamped to 0.
                if (wing.fSurTime != -1)
                {
                    wing.fSurTime -= (Utils.GetMatchTime() - wing.recordTime) / 1000;
                    if (wing.fSurTime <= 0)
                    {
                        wing.fSurTime = 0;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 更新翅膀限定时间
    /// </summary>
    public void UpdateWingSurTime()
    {
        if (allHadWings != null)
        {
            foreach (Wing wing in allHadWings)
            {
                // Called per frame; skips -1 and wings already at 0, so an expired wing is not
                // pushed further down. Example: 0.5 left and a deltaTime of 0.7 gives -0.2, which
                // is clamped to 0.
                if (wing.fSurTime != -1 && wing.fSurTime > 0)
                {
                    wing.fSurTime -= Time.deltaTime;
                    if (wing.fSurTime <= 0)
                    {
                        wing.fSurTime = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 计算当前翅膀的战斗力
    /// </summary>
    public void CalculateFighting()
    {
        // The ten wing stats are copied into a Props so the equipment manager's scoring produces
        // the wing's power. Recovery values map to iHpAdd and iMpAdd.
        Props props = new Props();
        props.iHp = iCurrHP;
        props.iMp = iCurrMP;
        props.iAttack = iCurrAttack;
        props.iDefense = iCurrDefense;
        props.iCrit = iCurrCrit;
        props.iDodge = iCurrDodge;
        props.iPoFang = iCurrPoFang;
        props.iHit = iCurrHit;
        props.iHpAdd = iCurrHPRecovery;
        props.iMpAdd = iCurrMPRecovery;
        iFighting = Control.equipmentManager.CalCulateEquipScore(props);
        props = null;
    }

    /// <summary>
    /// 加载翅膀icon和水晶icon
    /// </summary>
    public void LoadIcons()
    {
        // Icons are requested at 60 by 60. Wings with a null strIcon are skipped.
        if (allHadWings != null && allHadWings.Count > 0)
        {
            foreach (Wing wing in allHadWings)
            {
                if (wing.strIcon != null)
                {
                    wing.tex = Resource.GetIcon(wing.strIcon, 60, 60);
                }
            }
        }
        // A crystal slot with lTemplateId <= 0, such as one reset to -1 by HandleUnwieldCrystal,
        // gets no icon.
        if (currCrystal != null)
        {
            foreach (Crystal crystal in currCrystal)
            {
                if (crystal.strIcon != null && crystal.lTemplateId > 0)
                {
                    crystal.icon = Resource.GetIcon(crystal.strIcon, 60, 60);
                }
            }
        }
    }
    /// <summary>
    /// 释放翅膀icon和水晶icon
    /// </summary>
    public void FreeIcons()
    {
        // An icon is freed by its strIcon only when a texture is held, so wings whose icon was
        // never loaded cause no FreeIcon call.
        if (allHadWings != null && allHadWings.Count > 0)
        {
            foreach (Wing wing in allHadWings)
            {
                if (wing.tex != null)
                {
                    Resource.FreeIcon(wing.strIcon);
                    wing.tex = null;
                }
            }
        }
        // Same rule for crystals: only slots holding an icon are freed, and the reference is
        // cleared so LoadIcons can load it again.
        if (currCrystal != null)
        {
            foreach (Crystal crystal in currCrystal)
            {
                if (crystal.icon != null)
                {
                    Resource.FreeIcon(crystal.strIcon);
                    crystal.icon = null;
                }
            }
        }
    }

    /// <summary>
    /// 加载3d模型
    /// </summary>
    public void LoadModels()
    {
        // No model is created here directly; each wing is described as a BornSync and handed to
        // the actor manager.
        if (allHadWings == null || allHadWings.Count < 1)
        {
            return;
        }

        foreach (Wing wing in allHadWings)
        {
            if (wing == null)
            {
                continue;
            }
            BornSync state = new BornSync();
            // bigType 11 with smallType 2001 is the display-model request; HandleSummon uses 11
            // with 2005 for the in-world wing.
            state.bigType = 11;
            state.smallType = 2001;
            state.id = wing.iRealId;
            state.name = wing.strName;
            state.modelName = wing.strModel;
            state.size = wing.fScale;
            state.skinColor = wing.skinColor;
            state.isFly = wing.canFly;
            Control.actorManager.SetActorBornSyncState(state);
        }
    }
    /// <summary>
    /// 销毁3d模型
    /// </summary>
    public void FreeModels()
    {
        if (allHadWings == null || allHadWings.Count < 1)
        {
            return;
        }

        foreach (Wing wing in allHadWings)
        {
            // Each wing's display model is destroyed and the reference dropped.
            GameObject.Destroy(wing.modelShow);
            wing.modelShow = null;
        }
    }

    /// <summary>
    /// 得到选中的翅膀
    /// </summary>
    public int GetCurrSelectedIndex(int guid)
    {
        // Returns -1 when the list is null or empty, otherwise 0 unless a match is found. With
        // guid <= 0 the first wing flagged isBattle is chosen, e.g. wings [A not in battle, B in
        // battle] and guid 0 give 1; with guid > 0 the wing whose iRealId equals guid is chosen.
        int index = -1;
        if (guid <= 0)
        {
            if (allHadWings != null && allHadWings.Count > 0)
            {
                index = 0;
                for (int i = 0; i < allHadWings.Count; i++)
                {
                    if (allHadWings[i].isBattle)
                    {
                        index = i;
                        break;
                    }
                }
            }
        }
        else
        {
            if (allHadWings != null && allHadWings.Count > 0)
            {
                index = 0;
                for (int i = 0; i < allHadWings.Count; i++)
                {
                    // Null entries are skipped in this branch; the isBattle branch above has no
                    // null check.
                    if (allHadWings[i] != null && allHadWings[i].iRealId == guid)
                    {
                        index = i;
                        break;
                    }
                }
            }
        }
        return index;
    }
    /// <summary>
    /// 得到当前选择的翅膀
    /// </summary>
    public Wing GetCurrWing(int index)
    {
        // Negative or out-of-range indexes return null instead of throwing, so a -1 from
        // GetCurrSelectedIndex is handled here.
        if (index < 0)
        {
            return null;
        }
        if (allHadWings == null || allHadWings.Count <= index)
        {
            return null;
        }
        return allHadWings[index];
    }

    /// <summary>
    /// 得到当前选择的水晶
    /// </summary>
    public Crystal GetCurrCrystal(int index)
    {
        // Same bounds rule for crystal slots; a slot that was never filled also comes back as
        // null.
        if (index < 0)
        {
            return null;
        }
        if (currCrystal == null || currCrystal.Length <= index)
        {
            return null;
        }
        return currCrystal[index];
    }

    /// <summary>
    /// 释放当前翅膀召唤状态（角色死亡时需释放召唤状态）
    /// </summary>
    public void FreeCurrSummonWing()
    {
        // Clears hasSummon on every non-null wing and resets iSummonWing to -1, so the next init
        // reply restores no summon flag.
        if (allHadWings != null)
        {
            foreach (Wing wing in allHadWings)
            {
                if (wing != null)
                {
                    wing.hasSummon = false;
                }

            }
        }
        iSummonWing = -1;
    }
    /// <summary>
    /// 设置当前翅膀榜召唤状态
    /// </summary>
    public void SetCurrSummonWing(int guid, bool isSummon)
    {
        // Only the first wing with that guid is updated. iSummonWing is set from the arguments
        // even when no wing matches.
        if (allHadWings != null)
        {
            foreach (Wing wing in allHadWings)
            {
                if (wing.iRealId == guid)
                {
                    wing.hasSummon = isSummon;
                    break;
                }
            }
        }
        if (isSummon)
        {
            iSummonWing = guid;
        }
        else
        {
            iSummonWing = -1;
        }
    }

    /// <summary>
    /// 加载当前的显示模型
    /// </summary>
    public void SetModelShow(BornSync state, GameObject model)
    {
        // Nothing happens when the list is null or empty.
        if (allHadWings == null || allHadWings.Count < 1)
        {
            return;
        }

        // index counts only non-null wings, because null entries hit continue before index++; it
        // equals the list position only when no entry is null.
        int index = 0;
        foreach (Wing wing in allHadWings)
        {
            if (wing == null)
            {
                continue;
            }
            // The model is matched to its wing through the BornSync id, which LoadModels filled
            // from iRealId.
            if (wing.iRealId == state.id)
            {
                wing.modelShow = model;

                // The GUI is only updated when the wing window is open; the model is stored on the
                // wing either way.
                WingMainGUI wmGUI = Control.guiManager.FindGUI(GUIDef.GUI_WingGUI) as WingMainGUI;
                if (wmGUI != null)
                {
                    wmGUI.SetModel(index, wing.modelShow);
                }
                break;
            }
            index++;
        }
    }

    /// <summary>
    /// 处理初始化翅膀信息
    /// </summary>
    public void HandleInitWingInfo(bool isReq, Message reMsg = null)
    {
        //请求
        if (isReq)
        {
            // Opcode 6000 carries no payload.
            Message req = new Message((short)6000);
            req.Send();
            req = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            // Result code: 0 success, -1 and -2 show a tip, and any other value shows nothing.
            int ret = reMsg.GetShort();
            string str = string.Empty;
            switch (ret)
            {
                case 0:                     //请求信息成功
                    // A new list replaces the old one, so wings the server no longer lists
                    // disappear; their icons and models are not released here.
                    allHadWings = new List<Wing>();
                    int wingCount = reMsg.GetShort();
                    for (int i = 0; i < wingCount; i++)
                    {
                        Wing wing = new Wing();
                        wing.iRealId = reMsg.GetInt();
                        wing.strName = reMsg.GetString();
                        wing.strIcon = reMsg.GetString();
                        wing.strModel = reMsg.GetString();
                        wing.fSurTime = reMsg.GetInt();
                        wing.recordTime = Utils.GetMatchTime();
                        // A byte of 1 means true; any other value is false.
                        wing.isBattle = reMsg.GetByte() == 1 ? true : false;
                        wing.fSpeed = reMsg.GetFloat();

                        wing.canFly = reMsg.GetByte() == 1 ? true : false;
                        wing.fScale = reMsg.GetFloat();
                        wing.strBlindBones = reMsg.GetString();
                        // C# evaluates arguments left to right, so the three floats are read as x,
                        // y and z in message order.
                        wing.blindPos = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
                        wing.dir = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());

                        //清除相同guid的翅膀
                        foreach (Wing one in allHadWings)
                        {
                            // Because the list was just created, this only drops an earlier entry
                            // with the same id from this message, so the last record wins. The
                            // break is needed because removing from a list inside foreach makes
                            // the next step of the loop throw.
                            if (wing.iRealId == one.iRealId)
                            {
                                allHadWings.Remove(one);
                                break;
                            }
                        }
                        //对于已经召唤的翅膀需保留召唤状态（保证前后端召唤状态一致）
                        if (wing.iRealId == iSummonWing)
                        {
                            wing.hasSummon = true;
                        }

                        allHadWings.Add(wing);
                    }

                    // The array is sized by the count, but each crystal is placed by its own iPos
                    // rather than by read order.
                    int crystalCount = reMsg.GetShort();
                    currCrystal = new Crystal[crystalCount];
                    for (int i = 0; i < crystalCount; i++)
                    {
                        Crystal crystal = new Crystal();
                        crystal.iPos = reMsg.GetByte();
                        // Unlike the other flags here, a byte of 0 means locked.
                        crystal.isLocked = reMsg.GetByte() == 0 ? true : false;
                        crystal.lTemplateId = reMsg.GetLong();
                        crystal.iBigType = reMsg.GetByte();
                        crystal.iMidType = reMsg.GetByte();
                        crystal.iSmallType = reMsg.GetByte();
                        crystal.strName = reMsg.GetString();
                        crystal.strIcon = reMsg.GetString();
                        crystal.iQuality = reMsg.GetByte();
                        // Quality is forced into 1..7, e.g. 0 becomes 1 and 9 becomes 7.
                        crystal.iQuality = Mathf.Clamp(crystal.iQuality, 1, 7);
                        crystal.iLevel = reMsg.GetShort();

                        // iPos is 1-based: with 6 slots, iPos 3 goes to index 2; iPos 0 or 7 is
                        // read but not stored.
                        if (crystal.iPos >= 1 && crystal.iPos <= currCrystal.Length)
                        {
                            currCrystal[crystal.iPos - 1] = crystal;
                        }
                    }

                    // Stat order is HP, MP, attack, defense, hit, dodge, crit, PoFang, HP
                    // recovery, MP recovery; HandleAttrSync reads the same order.
                    iCurrHP = reMsg.GetInt();
                    iCurrMP = reMsg.GetInt();
                    iCurrAttack = reMsg.GetInt();
                    iCurrDefense = reMsg.GetInt();
                    iCurrHit = reMsg.GetInt();
                    iCurrDodge = reMsg.GetInt();
                    iCurrCrit = reMsg.GetInt();
                    iCurrPoFang = reMsg.GetInt();
                    iCurrHPRecovery = reMsg.GetInt();
                    iCurrMPRecovery = reMsg.GetInt();

                    // iFighting is recomputed from the stats just read.
                    CalculateFighting();

                    hadGetInfo = true;

                    // Icons and models are only loaded when the wing window is open, and they are
                    // loaded before the window is told to refresh.
                    WingMainGUI wingGUI = Control.guiManager.FindGUI(GUIDef.GUI_WingGUI) as WingMainGUI;
                    if (wingGUI != null)
                    {
                        LoadIcons();
                        LoadModels();
                        wingGUI.InitWingInfo(false);
                    }
                    break;

                case -1:
                    str = "失败";
                    break;

                case -2:
                    str = "服务器错误";
                    break;
            }

            // Success leaves str empty, so only failure codes open a tip.
            if (str != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, str));
            }
        }
    }

    /// <summary>
    /// 请求镶嵌水晶
    /// </summary>
    public void HandleInlayCrystal(bool isReq, long guid, byte index, Message reMsg = null)
    {
        //请求
        if (isReq)
        {
            // Opcode 6001 sends the item guid as a long and the slot as a byte.
            Message req = new Message((short)6001);
            req.PutLong(guid);
            req.PutByte(index);
            req.Send();
            req = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int ret = reMsg.GetShort();
            string str = string.Empty;
            switch (ret)
            {
                case 0:
                    // The slot to update comes from the reply, not from the request's index.
                    byte pos = reMsg.GetByte();
                    // With no crystal array the rest of the reply is left unread.
                    if (currCrystal == null)
                    {
                        break;
                    }
                    foreach (Crystal crystal in currCrystal)
                    {
                        // The remaining fields are read only when a slot matches this position.
                        if (crystal.iPos == pos)
                        {
                            crystal.isLocked = false;
                            // The old icon is freed before strIcon is overwritten, because
                            // FreeIcon is keyed by the icon name.
                            if (crystal.icon != null)
                            {
                                Resource.FreeIcon(crystal.strIcon);
                            }
                            crystal.lTemplateId = reMsg.GetLong();
                            crystal.iBigType = reMsg.GetByte();
                            crystal.iMidType = reMsg.GetByte();
                            crystal.iSmallType = reMsg.GetByte();
                            crystal.strName = reMsg.GetString();
                            crystal.strIcon = reMsg.GetString();
                            crystal.iQuality = reMsg.GetByte();
                            crystal.iQuality = Mathf.Clamp(crystal.iQuality, 1, 7);
                            crystal.iLevel = reMsg.GetShort();

                            // The new icon is loaded under the same rule as LoadIcons.
                            if (crystal.strIcon != null && crystal.lTemplateId > 0)
                            {
                                crystal.icon = Resource.GetIcon(crystal.strIcon, 60, 60);
                            }
                            break;
                        }
                    }
                    //翅膀已经佩戴过的装备
                    WingMainGUI wingGUI = Control.guiManager.FindGUI(GUIDef.GUI_WingGUI) as WingMainGUI;
                    // Only the window's package view is refreshed; the stats are not changed by
                    // this reply.
                    if (wingGUI != null)
                    {
                        wingGUI.ModifyPackage();
                    }
                    break;

                case -1:
                    str = "失败";
                    break;

                case -2:
                    str = "服务器错误";
                    break;

                case -3:
                    str = "孔未开启";
                    break;

                case -4:
                    str = "物品不存在";
                    break;
            }

            if (str != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, str));
            }
        }
    }

    /// <summary>
    /// 请求脱下水晶
    /// </summary>
    public void HandleUnwieldCrystal(bool isReq, byte pos, Message reMsg = null)
    {
        //请求
        if (isReq)
        {
            // Opcode 6002 sends only the slot byte.
            Message req = new Message((short)6002);
            req.PutByte(pos);
            req.Send();
            req = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int ret = reMsg.GetShort();
            string str = string.Empty;
            switch (ret)
            {
                case 0:
                    // The reply's position overwrites the argument and picks the slot to clear.
                    pos = reMsg.GetByte();
                    if (currCrystal != null)
                    {
                        foreach (Crystal crystal in currCrystal)
                        {
                            if (crystal.iPos == pos)
                            {
                                // The icon is freed while strIcon still holds the old name, before
                                // the name is cleared below.
                                if (crystal.icon != null)
                                {
                                    Resource.FreeIcon(crystal.strIcon);
                                    crystal.icon = null;
                                }
                                crystal.isLocked = false;
                                // A template id of -1 makes LoadIcons skip this slot; quality and
                                // level are reset to 1.
                                crystal.lTemplateId = -1;
                                crystal.iBigType = 0;
                                crystal.iMidType = 0;
                                crystal.iSmallType = 0;
                                crystal.strName = string.Empty;
                                crystal.strIcon = string.Empty;
                                crystal.iQuality = 1;
                                crystal.iLevel = 1;
                                //翅膀已经佩戴过的装备
                                WingMainGUI wingGUI = Control.guiManager.FindGUI(GUIDef.GUI_WingGUI) as WingMainGUI;
                                // The window refresh happens only when a matching slot was found.
                                if (wingGUI != null)
                                {
                                    wingGUI.ModifyPackage();
                                }
                                break;
                            }
                        }
                    }
                    break;

                case -1:
                    str = "失败";
                    break;

                case -2:
                    str = "服务器错误";
                    break;

                case -3:
                    str = "孔未开启";
                    break;

                case -4:
                    str = "物品不存在";
                    break;

                case -5:
                    str = "背包空间不足";
                    break;
            }

            if (str != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, str));
            }
        }
    }

    /// <summary>
    /// 处理开启水晶孔
    /// </summary>
    public void HandleOpenCrystalHole(Message reMsg)
    {
        // Server-pushed message with no request half. With a null crystal array the whole message
        // is ignored.
        if (reMsg == null || currCrystal == null)
        {
            return;
        }

        int holeCount = reMsg.GetShort();
        for (int i = 0; i < holeCount; i++)
        {
            // Each position read unlocks the matching slot; a position that matches no slot is
            // read and dropped.
            byte pos = reMsg.GetByte();
            foreach (Crystal crystal in currCrystal)
            {
                if (crystal.iPos == pos)
                {
                    crystal.isLocked = false;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 请求合成水晶
    /// </summary>
    public void HandleSynthesisCrystal(bool isReq, long guid1, long guid2, Message reMsg)
    {
        //请求
        if (isReq)
        {
            // Opcode 6003 sends the two crystal guids as longs.
            Message req = new Message((short)6003);
            req.PutLong(guid1);
            req.PutLong(guid2);
            req.Send();
            req = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int ret = reMsg.GetShort();
            string str = string.Empty;
            switch (ret)
            {
                // Success reads nothing further and changes no state here.
                case 0:
                    break;

                case -1:
                    str = "失败";
                    break;

                case -2:
                    str = "服务器错误";
                    break;
            }

            if (str != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, str));
            }
        }
    }

    /// <summary>
    /// 请求翅膀召唤状态
    /// </summary>
    public void HandleSummon(bool isReq, byte type, Message reMsg = null)
    {
        //请求
        if (isReq)
        {
            // Opcode 2311 sends a single type byte; the reply uses 0 for taking the wing back.
            Message req = new Message((short)2311);
            req.PutByte(type);
            req.Send();
            req = null;

            // The sending status is enabled only when the guide manager's state is false.
            if (!Control.guideManager.GetState())
            {
                MessageHandler.EnableSendingStatus(12311);
            }
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int ret = reMsg.GetShort();
            string str = string.Empty;
            switch (ret)
            {
                case 0:
                    // The reply's type overwrites the argument and picks take-back or summon
                    // below.
                    type = reMsg.GetByte();
                    BornSync state = new BornSync();
                    state.bigType = 11;
                    state.smallType = 2005;
                    state.lBrushCast = reMsg.GetInt();
                    // The camp id is read only to advance past it; it is not stored.
                    int campId = reMsg.GetInt();
                    state.id = reMsg.GetInt();
                    state.modelName = reMsg.GetString();
                    state.velocity = reMsg.GetFloat();
                    state.isFly = reMsg.GetByte() == 1 ? true : false;
                    state.size = reMsg.GetFloat();
                    state.strBlindBone = reMsg.GetString();
                    bool hasFind = false;
                    // The position comes from the owner actor found by lBrushCast; the found flag
                    // is not checked.
                    state.position = Control.actorManager.FindActorPos(state.lBrushCast, out hasFind);
                    state.wingPos = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
                    state.wingDir = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
                    //收回
                    if (type == 0)
                    {
                        Control.actorManager.TakeWingBack(state.lBrushCast, (int)state.id);
                    }
                    //召唤
                    else
                    {
                        Control.actorManager.SetActorBornSyncState(state);
                    }
                    break;

                case -1:
                    str = "失败";
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "失败"));
                    break;

                case -2:
                    str = "服务器错误";
                    break;

                case -3:
                    str = "没有已使用的翅膀";
                    break;

                case -4:
                    str = "当前场景不能使用翅膀";
                    break;

                case -5:
                    str = "该翅膀已经过期,无法使用";
                    break;
            }

            if (str != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, str));
            }
        }
    }

    /// <summary>
    /// 同步翅膀属性
    /// </summary>
    public void HandleAttrSync(Message reMsg)
    {
        // Server-pushed stat update in the same order as the init reply, followed by a new power
        // score.
        if (reMsg == null)
        {
            return;
        }
        iCurrHP = reMsg.GetInt();
        iCurrMP = reMsg.GetInt();
        iCurrAttack = reMsg.GetInt();
        iCurrDefense = reMsg.GetInt();
        iCurrHit = reMsg.GetInt();
        iCurrDodge = reMsg.GetInt();
        iCurrCrit = reMsg.GetInt();
        iCurrPoFang = reMsg.GetInt();
        iCurrHPRecovery = reMsg.GetInt();
        iCurrMPRecovery = reMsg.GetInt();
        CalculateFighting();
    }

    /// <summary>
    /// 改变当前翅膀
    /// </summary>
    public void HandleChangeCurrWing(bool isReq, int guid, byte state, Message reMsg = null)
    {
        //请求
        if (isReq)
        {
            // Opcode 6005 sends the wing guid as an int and the requested state as a byte.
            Message req = new Message((short)6005);
            req.PutInt(guid);
            req.PutByte(state);
            req.Send();
            req = null;
            return;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int ret = reMsg.GetShort();
            string str = string.Empty;
            switch (ret)
            {
                case 0:
                    guid = reMsg.GetInt();
                    bool isBattle = reMsg.GetByte() == 1 ? true : false;
                    // Taking a wing out of battle clears only that wing.
                    if (!isBattle)
                    {
                        foreach (Wing wing in allHadWings)
                        {
                            if (wing.iRealId == guid)
                            {
                                wing.isBattle = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Putting a wing in battle clears every other wing, so at most one stays
                        // flagged; e.g. wings [A in battle, B], guid B gives [A cleared, B in
                        // battle].
                        foreach (Wing wing in allHadWings)
                        {
                            if (wing.iRealId == guid)
                            {
                                wing.isBattle = true;
                            }
                            else
                            {
                                wing.isBattle = false;
                            }
                        }
                    }
                    // Success also sets a tip here, so it is shown by the block below.
                    str = "使用成功";
                    break;

                case -1:
                    str = "失败";
                    break;

                case -2:
                    str = "服务器错误";
                    break;

                case -3:
                    str = "请先收回当前使用的翅膀";
                    break;

                case -4:
                    str = "选择的翅膀已经过期,无法使用";
                    break;
            }

            if (str != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, str));
            }
        }
    }

    /// <summary>
    /// 处理使用翅膀卡片
    /// </summary>
    public void HandleUseCard(Message reMsg)
    {
        if (reMsg == null)
        {
            return;
        }

        int ret = reMsg.GetShort();
        string str = string.Empty;
        switch(ret)
        {
            case 0:
                // Server-pushed result of using a wing card; the list is created if missing.
                if (allHadWings == null)
                {
                    allHadWings = new List<Wing>();
                }
                // Fields are read in the same order as one wing in the init reply.
                Wing wing = new Wing();
                wing.iRealId = reMsg.GetInt();
                wing.strName = reMsg.GetString();
                wing.strIcon = reMsg.GetString();
                wing.strModel = reMsg.GetString();
                wing.fSurTime = reMsg.GetInt();
                wing.recordTime = Utils.GetMatchTime();
                wing.isBattle = reMsg.GetByte() == 1 ? true : false;
                wing.fSpeed = reMsg.GetFloat();

                wing.canFly = reMsg.GetByte() == 1 ? true : false;
                wing.fScale = reMsg.GetFloat();
                wing.strBlindBones = reMsg.GetString();
                wing.blindPos = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
                wing.dir = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());

                // Unlike HandleInitWingInfo, there is no duplicate-id check and no summon flag
                // restore; the server reports an owned wing with -3.
                allHadWings.Add(wing);

                // When the guide state is false every window is closed and the wing window opens
                // with the new wing selected; otherwise only a tip names the new wing.
                if (!Control.guideManager.GetState())
                {
                    Control.guiManager.CloseAllGUI();
                    Control.guiManager.OpenGUI(WingMainGUI.Instance().SelecteWing(wing.iRealId, true));
                }
                else
                {
                    str = string.Format("获得新翅膀{0}", wing.strName);
                }
                break;

            case -1:
                str = "失败";
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "失败"));
                break;

            case -2:
                str = "服务器错误";
                break;

            case -3:
                str = "你已经拥有这种翅膀了";
                break;
        }

        if (str != string.Empty)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, str));
        }
    }

    /// <summary>
    /// 处理怪物同步(江县城县决战)
    /// </summary>
    public void HandleEntitySyn(Message reMsg)
    {
        // Only result 0 is handled; any other code reads nothing more and shows nothing.
        if (reMsg == null)
        {
            return;
        }

        int ret = reMsg.GetShort();
        switch (ret)
        {
            case 0:
                //当前怪物轮数及Boss检测id
                int turnNumber = reMsg.GetInt();
                long bossChecker = reMsg.GetLong();

                //技能数据---预读
                Control.skillManager.LoadSkillVisuals(reMsg);

                //怪物
                int monsterCount = reMsg.GetShort();
                // The count is added to the static total before any monster is created.
                ActorManager.iMonsterCount += monsterCount;
                for (int i = 0; i < monsterCount; i++)
                {
                    BornSync state = new BornSync();
                    state.bigType = 1;
                    state.id = reMsg.GetLong();
                    state.isBrush = false;
                    state.inSceneId = reMsg.GetInt();
                    state.templateId = reMsg.GetInt();
                    // bornCamp and camp start with the same byte.
                    state.bornCamp = state.camp = reMsg.GetByte();
                    state.level = reMsg.GetShort();
                    state.healthPoint = reMsg.GetInt();
                    state.magicPoint = reMsg.GetInt();
                    state.maxHealthPoint = reMsg.GetInt();
                    state.maxMagicPoint = reMsg.GetInt();
                    state.recoveryHP = reMsg.GetInt();
                    state.recoveryMP = reMsg.GetInt();
                    state.attack = reMsg.GetInt();
                    state.defense = reMsg.GetInt();
                    state.attInterval = reMsg.GetFloat();

                    state.velocity = reMsg.GetFloat();
                    state.poFang = reMsg.GetInt();
                    state.hit = reMsg.GetInt();
                    state.dodge = reMsg.GetInt();
                    state.crit = reMsg.GetInt();
                    state.defenseNeed = reMsg.GetInt();
                    state.dodgeNeed = reMsg.GetInt();
                    state.critNeed = reMsg.GetInt();
                    state.position = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
                    state.goldenGeneral = reMsg.GetByte();
                    state.enhancedLevel = reMsg.GetShort();
                    state.spirit = reMsg.GetByte();

                    int fashionCount = reMsg.GetShort();
                    // The fashion array is sized by the count read just before it; each entry is a
                    // short type and a model name.
                    state.fashion = new Fashion[fashionCount];
                    for (int j = 0; j < state.fashion.Length; j++)
                    {
                        state.fashion[j] = new Fashion();
                        state.fashion[j].type = (ExtraVisual)reMsg.GetShort();
                        state.fashion[j].strModel = reMsg.GetString();
                    }

                    state.strWingModel = reMsg.GetString();
                    state.isFly = reMsg.GetByte() == 1 ? true : false;
                    state.fWingSize = reMsg.GetFloat();
                    state.fWingSpeed = reMsg.GetFloat();

                    state.strWindBone = reMsg.GetString();
                    state.wingPos = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
                    state.wingDir = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());

                    // Every monster built here carries this flag.
                    state.isLimitTowerMonster = true;   //江县城县决战副本试炼场

                    // state is passed by ref; the born, bind and death visual ids loaded below are
                    // not read from the message, so they hold whatever state contains after this
                    // call.
                    Control.sceneManager.InitMonsterData(ref state, false);
                    Control.actorManager.SetActorBornSyncState(state);
                    Control.skillManager.LoadVisual(state.iBornVisual);
                    Control.skillManager.LoadVisual(state.blindVisual);
                    Control.skillManager.LoadVisual(state.iDeathVisual);
                    Control.skillManager.LoadModelVisuals(state.modelName);

                    // Every monster record ends with a forge id and level, read after the actor is
                    // set up and applied by the monster's id.
                    int weaponForgeId = reMsg.GetInt();
                    short weaponForgeLevel = reMsg.GetShort();
                    WeaponForgeManager.SetWeaponToActor(state.id, weaponForgeId, weaponForgeLevel);
                }

                // Set once after the whole batch, including when the count is 0.
                Control.actorManager.isMonsterBorn = true;
                break;
        }
    }

    /// <summary>
    /// 处理通关翅膀副本
    /// </summary>
    public void HandleCompleteFuben(Message reMsg)
    {
        // Nothing happens while PlayerManager.isInScene is true.
        if (PlayerManager.isInScene)
        {
            return;
        }

        // The completion display runs first, then the result window's attributes are read from the
        // message, then a timer is queued.
        Control.sceneManager.DisplayCompleteFuben();
        CompleteLimitTowerGUI.InitAttribute(reMsg);
        CompleteFubenTimer timer = new CompleteFubenTimer(3, true);
        Control.eventTimerManager.Add(timer);
        //关闭自动战斗
        if (PlayerManager.playerState != null && PlayerManager.playerState.AutoAttack)
        {
            // Auto attack is switched off so the player does not keep fighting after the stage is
            // cleared.
            PlayerManager.playerState.AutoAttack = false;
        }
    }

    /// <summary>
    /// 处理申请翻牌
    /// </summary>
    public void HandleFlopCard(bool isReq, byte type, byte index, Message reMsg = null)
    {
        //申请翻牌
        if (isReq)
        {
            // Opcode 2312 sends the type and the chosen card index as bytes.
            Message req = new Message((short)2312);
            req.PutByte(type);
            req.PutByte(index);
            req.Send();
            req = null;

            // Unlike HandleSummon, the sending status is enabled on every request.
            MessageHandler.EnableSendingStatus(12312);

            // The result window, if open, is told which card is awaiting a result.
            CompleteLimitTowerGUI compGUI = Control.guiManager.FindGUI(GUIDef.GUI_CompleteLimitTowerGUI) as CompleteLimitTowerGUI;
            if (compGUI != null)
            {
                compGUI.WaitForFlopResult(index);
            }
        }
        //返回
        else
        {
            // The result window is looked up once and used both for a successful flip and for
            // resetting its wait state.
            int ret = reMsg.GetShort();
            CompleteLimitTowerGUI compGUI = Control.guiManager.FindGUI(GUIDef.GUI_CompleteLimitTowerGUI) as CompleteLimitTowerGUI;
            switch (ret)
            {
                case 0:
                    if (compGUI != null)
                    {
                        // On success the result window parses the rest of the reply itself.
                        compGUI.HandleFlopCard(reMsg);
                    }
                    break;

                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "失败"));
                    break;

                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "服务器不可用"));
                    break;

                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "翻牌次数已用完"));
                    break;

                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "元宝不足"));
                    break;
            }
            // The wait state is reset after every result code, including ones with no case.
            if (compGUI != null)
            {
                compGUI.ResetWaitForFlopResult();
            }
        }
    }

    /// <summary>
    /// 处理申请舍弃翅膀
    /// </summary>
    public void HandleDiscardWing(bool isReq, int guid, Message reMsg = null)
    {
        //申请舍弃翅膀
        if (isReq)
        {
            // Opcode 6012 sends the wing guid as an int.
            Message req = new Message((short)6012);
            req.PutInt(guid);
            req.Send();
            req = null;
        }
        //返回
        else
        {
            int ret = reMsg.GetShort();
            switch (ret)
            {
                case 0:
                    // The wing to drop comes from the reply's guid.
                    guid = reMsg.GetInt();
                    //删除已拥有的该翅膀
                    if (allHadWings != null)
                    {
                        foreach (Wing wing in allHadWings)
                        {
                            if (wing != null && wing.iRealId == guid)
                            {
                                //销毁模型
                                if (wing.modelShow != null)
                                {
                                    // The model and icon are released before the wing leaves the
                                    // list, since nothing would reference them afterwards.
                                    Object.Destroy(wing.modelShow);
                                }
                                //销毁贴图
                                if (wing.tex != null)
                                {
                                    Resource.FreeIcon(wing.strIcon);
                                }

                                // The break right after Remove keeps the foreach from stepping on
                                // a changed list.
                                allHadWings.Remove(wing);
                                break;
                            }
                        }
                    }

                    WingMainGUI mainGUI = Control.guiManager.FindGUI(GUIDef.GUI_WingGUI) as WingMainGUI;
                    if (mainGUI != null)
                    {
                        // The window is refreshed with true here, where HandleInitWingInfo passes
                        // false.
                        mainGUI.InitWingInfo(true);
                    }
                    break;

                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "失败"));
                    break;

                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "服务器不可用"));
                    break;

                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "请先卸下该翅膀"));
                    break;

                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "该翅膀无法舍弃"));
                    break;
            }
        }
    }

    /// <summary>
    /// 查看翅膀属性
    /// </summary>
    public void HandleViewWingAttrs(bool isReq, int guid, Message reMsg = null)
    {
        //申请查看翅膀属性
        if (isReq)
        {
            // Opcode 6013 sends the wing guid as an int.
            Message req = new Message((short)6013);
            req.PutInt(guid);
            req.Send();
            req = null;
        }
        //返回
        else
        {
            int ret = reMsg.GetShort();
            switch (ret)
            {
                case 0:
                    guid = reMsg.GetInt();
                    // The ten stats come in the same order as in the init reply.
                    Props viewProps = new Props();
                    viewProps.iHp = reMsg.GetInt();
                    viewProps.iMp = reMsg.GetInt();
                    viewProps.iAttack = reMsg.GetInt();
                    viewProps.iDefense = reMsg.GetInt();
                    viewProps.iHit = reMsg.GetInt();
                    viewProps.iDodge = reMsg.GetInt();
                    viewProps.iCrit = reMsg.GetInt();
                    viewProps.iPoFang = reMsg.GetInt();
                    viewProps.iHpAdd = reMsg.GetInt();
                    viewProps.iMpAdd = reMsg.GetInt();

                    //名称
                    if (allHadWings != null)
                    {
                        // The name is taken from an owned wing with the same id when one exists.
                        foreach (Wing wing in allHadWings)
                        {
                            if (wing.iRealId == guid)
                            {
                                viewProps.strName = wing.strName;
                                break;
                            }
                        }
                    }
                    //没有则从翅膀图鉴里面寻找
                    if (viewProps.strName == null || viewProps.strName == string.Empty)
                    {
                        // A wing not owned, or owned with an empty name, gets its name from
                        // WingIllustratedGUI.
                        viewProps.strName = WingIllustratedGUI.GetIllustratedName(guid);
                    }

                    //显示翅膀属性
                    Control.guiManager.OpenGUI(new PropsInfoGUI(viewProps, false));
                    break;

                // Failure codes only open tips; no state changes.
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "失败"));
                    break;

                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "服务器不可用"));
                    break;

                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "请先卸下该翅膀"));
                    break;

                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "该翅膀无法舍弃"));
                    break;
            }
        }
    }
}
