/*
 * Client-side data and server message handling for holy beasts, their equipped and unpicked
 * spirits, and WuXing growth. Most methods are two-phase: with isReq true they send a numbered
 * Message, and when called again with the server reply they read fields in a fixed order and
 * update the static arrays. InitAlphardData fills aHolyBeast, aWuXingFactor and aGrowCost. Later
 * reply handlers patch those arrays in place, finding entries by type rather than by index. Static
 * flags shared across calls let reply handlers chain further requests for automatic summoning and
 * one-key WuXing practice. Reset removes pending cooling timers and drops the cached arrays.
 */
using System;

/// <summary>
/// Nearly all state lives in static fields, so every instance, including the one reached through
/// Control.alphardSystemManager, sees the same holy beast, WuXing and cost arrays. Only control,
/// moveSpirit, aSpiritQualityExp and strWuXingName are per instance.
/// </summary>
public class AlphardSystemManager
{
    // 圣兽datas
    public static HolyBeast[] aHolyBeast;
    // 目标玩家的圣兽datas
    public static HolyBeast[] aTargetPlayerHolyBeast;
    // 是否需要更新圣兽数据
    public static bool isNeedUpdateAlphardData = false;
    // 一键修炼
    public static bool isPracticeWuXingOneKey = false;
    /// <summary>
    /// Counts successful WuXingGrow replies during one-key practice. WuXingGrow resets it to 0,
    /// together with isPracticeWuXingOneKey, when it reaches iPracticeWuXingMaxTimes and on every
    /// failure code; SaveGrow also resets it on its failure codes.
    /// </summary>
    public static int iPracticeWuXingTimes = 0;
    /// <summary>
    /// Upper bound for one-key practice rounds. With 30, the 30th successful WuXingGrow reply
    /// clears the one-key flag; at most one SaveGrow then follows, and its reply no longer chains
    /// another practice.
    /// </summary>
    public static int iPracticeWuXingMaxTimes = 30;
    // 圣兽类型
    public static int iSelectHolyBeastType = 1;
    // 五行修炼类型
    public static int iSelectGrowType = 0;
    // 召唤精灵CD时间
    public static int iCallCoolingTime = 0;
    // 清除召唤冷却消耗银元宝
    public static int iClearCoolingCost = 0;
    // 连续召唤消耗金元宝
    public static int iContinueCallCost = 0;
    // 五行数据
    public static WuXing[] aWuXingFactor;

    /// <summary>
    /// One WuXing entry, filled in full by InitAlphardData and SaveGrow; WuXingGrow overwrites only
    /// iAddPoint. Handlers find entries by iType rather than by array position, so the order in the
    /// array carries no meaning for them.
    /// </summary>
    public class WuXing
    {
        //五行类型
        public int iType = 0;
        // 相生系数
        public float fXiangSheng = 0.0f;
        //相克系数
        public float fXiangKe = 0.0f;
        // 当前值
        public int iCurPoint = 0;
        // 当前阶段最大值
        public int iMaxPoint = 0;
        // 加成值
        public int iAddPoint = 0;
    }

    // 五行普通、高级修炼数据
    public static GrowCost[] aGrowCost;

    /// <summary>
    /// One practice option. WuXingGrow finds the entry by iType and, when no ingots were charged,
    /// lowers iHaveCount by iCostCount locally instead of recounting the package.
    /// </summary>
    public class GrowCost
    {
        // 类型(0 普通修炼石，1 高级修炼石, 2 五行点)
        public int iType = 0;
        // 消耗修炼石的ID
        public int iCostPropsID = 0;
        // 消耗修炼石的名称
        public string strCostName;
        // 消耗修炼石的品质
        public int iCostQuality = 0;
        // 消耗修炼石的数量
        public int iCostCount = 0;
        // 消耗修炼石的拥有数量
        public int iHaveCount = 0;
        // 消耗金元宝数量
        public int iCostIngot = 0;
        // 消耗优先使用五行点的数量
        public int iCostWuXingPoint = 0;
    }

    // 五行属性提成到成色所需金元宝
    public static int iUpToChengSeCost = 0;
    // 五行属性提成到金色所需金元宝
    public static int iUpToJinSeCost = 0;
    /// <summary>
    /// Name suffixes indexed by a spirit's iThirdype. HandleSpiritDrag reads this array only for
    /// indices 1 through 5, so the first slot is never read there.
    /// </summary>
    private string[] strWuXingName = new string[] { "", "(金)", "(木)", "(水)", "(火)", "(土)" };

    //精灵碰撞类型
    public enum EnumDragType
    {
        //普通精灵碰撞普通精灵
        E2E = 1,
        // 普通精灵碰撞装备栏精灵
        E2UE = 2,
        // 装备精灵碰撞普通精灵
        UP2E = 3,
        // 装备精灵碰撞装备栏精灵
        UP2UE = 4,
        //同级高品精灵碰撞低品精灵
        UP2UP = 5,
        /// <summary>
        /// PA2UE has the same underlying value as UP2UP, so the two compare equal, and
        /// HandleSpiritDrag's UP2UP branch also handles PA2UE.
        /// </summary>
        PA2UE = 5,
        /// <summary>
        /// HandleSpiritDrag treats PA2E like UP2E: it opens a swallow confirmation dialog.
        /// </summary>
        PA2E = 6,
    };

    // 精灵品质经验
    private int[] aSpiritQualityExp;

    // 移动的精灵装备
    private Props moveSpirit;
    /// <summary>
    /// Per-instance holder for the spirit being moved; Reset clears it to null through this setter.
    /// </summary>
    public Props MoveSpirit 
    {
        get { return moveSpirit; }
        set { moveSpirit = value; }
    }

    // 打开界面时选中的格子
    public static int iShowSelectGrid = 0;

    /// <summary>
    /// This constructor leaves control null. Any handler that touches Control throws until the
    /// Control property is set, so callers must assign it before use.
    /// </summary>
    public AlphardSystemManager()
    {
    }

    /// <summary>
    /// Gives access to the other managers used here (gui, package, event timer, player, equipment).
    /// It also holds alphardSystemManager, through which reply handlers send their follow-up
    /// requests.
    /// </summary>
    private Control control;

    public Control Control
    {
        get
        {
            return control;
        }

        set
        {
            control = value;
        }
    }

    public AlphardSystemManager(Control control)
    {
        this.control = control;
    }

    //打开面板
    public void OpenAlphardSystemGUI()
    {
        // 无数据或者需要更新数据时，重新请求数据后打开界面
        if (aHolyBeast == null || isNeedUpdateAlphardData)
        {
            // Only sends request 5600 here. The window is opened later by InitAlphardData's reply
            // branch, after the data has been read, and that branch uses the same iShowSelectGrid.
            Control.alphardSystemManager.InitAlphardData(true, null);
        }
        else
        {
            // Data is already cached, so the window opens at once on the requested grid.
            // iShowSelectGrid then goes back to 0, so a later opening without a new selection
            // starts at 0.
            AlphardSystemGUI gui = new AlphardSystemGUI();
            gui.SetSelectGrid(iShowSelectGrid);
            Control.guiManager.OpenGUI(gui);
            iShowSelectGrid = 0;
        }
    }

    /// <summary>
    /// 初始化星宿系统
    /// </summary>
    /// <param name="isReq">是否请求</param>
    /// <param name="reMsg">接受消息</param>
    public void InitAlphardData(bool isReq, Message reMsg)
    {
        // Request phase. The same method is called again with isReq false and the server reply, so
        // the read order below must match the server's write order exactly; one misplaced read
        // shifts every later field.
        if (isReq)
        {
            Message message = new Message((short)5600);
            message.Send();
            // The status code passed here is the request code plus 10000 (5600 gives 15600). Every
            // request in this class follows that pairing.
            MessageHandler.EnableSendingStatus(15600);
        }
        else if (reMsg != null)
        {
            string tipmsg = null;
            // Every reply starts with a short result code. The fields after it are present only
            // for code 0, so other codes read nothing more.
            short iRet = reMsg.GetShort();
            // Cleared before the result code is checked, so even a failure reply ends the forced
            // refresh. OpenAlphardSystemGUI still re-requests while aHolyBeast stays null.
            isNeedUpdateAlphardData = false;
            switch (iRet)
            {
                case 0:
                    //玩家五行点
                    PlayerManager.player.iWuXingPoint = reMsg.GetInt();
                    //五行属性
                    int count = reMsg.GetShort();
                    // With a count of 0, the previous aWuXingFactor array is kept rather than
                    // cleared. The count short is still consumed, so the read position stays
                    // aligned with the cost table that follows.
                    if (count > 0)
                    {
                        // Each WuXing record is a byte type, two floats, then three ints (current,
                        // max, add), read in that order.
                        aWuXingFactor = new WuXing[count];
                        for (int j = 0; j < aWuXingFactor.Length; j++)
                        {
                            aWuXingFactor[j] = new WuXing();
                            aWuXingFactor[j].iType = reMsg.GetByte();
                            aWuXingFactor[j].fXiangSheng = reMsg.GetFloat();
                            aWuXingFactor[j].fXiangKe = reMsg.GetFloat();
                            aWuXingFactor[j].iCurPoint = reMsg.GetInt();
                            aWuXingFactor[j].iMaxPoint = reMsg.GetInt();
                            aWuXingFactor[j].iAddPoint = reMsg.GetInt();
                        }
                    }

                    // 成长石数据
                    int CostCount = reMsg.GetShort();
                    // As with the WuXing table, a count of 0 keeps the previous aGrowCost array.
                    // Each record is a byte, an int, a string, a byte, a short and two ints.
                    if (CostCount > 0)
                    {
                        //0 普通修炼，1高级修炼
                        aGrowCost = new GrowCost[CostCount];
                        for (int j = 0; j < CostCount; j++)
                        {
                            aGrowCost[j] = new GrowCost();
                            aGrowCost[j].iType = reMsg.GetByte();
                            aGrowCost[j].iCostPropsID = reMsg.GetInt();
                            aGrowCost[j].strCostName = reMsg.GetString();
                            aGrowCost[j].iCostQuality = reMsg.GetByte();
                            aGrowCost[j].iCostCount = reMsg.GetShort();
                            aGrowCost[j].iCostIngot = reMsg.GetInt();
                            aGrowCost[j].iCostWuXingPoint = reMsg.GetInt();
                            // Owned count is looked up only for a positive item ID, in the package
                            // given by PackageManager.iEnumPackage[1]. Entries with no positive ID
                            // keep iHaveCount at 0.
                            if (aGrowCost[j].iCostPropsID > 0)
                            {
                                aGrowCost[j].iHaveCount = Control.packageManager.GetPropsNumByID(aGrowCost[j].iCostPropsID, PackageManager.iEnumPackage[1]);
                            }
                        }
                    }

                    // 清除召唤冷却 扣除的银元宝数量
                    iClearCoolingCost = reMsg.GetInt();
                    // 持续召唤消耗金元宝数量
                    iContinueCallCost = reMsg.GetInt();
                    // 召唤冷却时间
                    iCallCoolingTime = reMsg.GetInt();
                    // 五行属性提升到成色
                    iUpToChengSeCost = reMsg.GetInt();
                    // 五行属性提升到金色
                    iUpToJinSeCost = reMsg.GetInt();

                    // 圣兽Datas
                    int holyBeastCount = reMsg.GetShort();
                    // A count of 0 or less is treated as failure. A tip is shown, aHolyBeast keeps
                    // its previous value, and the window is not opened.
                    if (holyBeastCount <= 0)
                    {
                        tipmsg = "初始化星宿系统，获取圣兽数据失败！";
                    }
                    else
                    {
                        // Each beast record is read completely before the next one: header and
                        // counters, names, ten stat ints, then the equip list and the unpicked
                        // list.
                        aHolyBeast = new HolyBeast[holyBeastCount];
                        for (int i = 0; i < aHolyBeast.Length; i++)
                        {
                            aHolyBeast[i] = new HolyBeast();
                            aHolyBeast[i].iType = (HolyBeast.HolyBeastType)reMsg.GetByte();
                            aHolyBeast[i].iLevel = reMsg.GetShort();
                            aHolyBeast[i].iPlayerLevel = reMsg.GetShort();
                            aHolyBeast[i].iCurExp = reMsg.GetInt();
                            aHolyBeast[i].iUpdateExp = reMsg.GetInt();
                            aHolyBeast[i].iCoolingTime = reMsg.GetInt();
                            // A cooling timer starts only when the remaining time is positive. The
                            // event is tagged with the beast type and registered with
                            // eventTimerManager, which lets CallSpirit, ClearCallCooling and Reset
                            // remove it later through callSpiritCoolTimeEvent.
                            if (aHolyBeast[i].iCoolingTime > 0)
                            {
                                aHolyBeast[i].callSpiritCoolTimeEvent = new CallSpiritCoolTimeEvent(aHolyBeast[i].iCoolingTime, true);
                                aHolyBeast[i].callSpiritCoolTimeEvent.SetType(aHolyBeast[i].iType);
                                Control.eventTimerManager.Add(aHolyBeast[i].callSpiritCoolTimeEvent);
                            }
                            aHolyBeast[i].iLeftCallTime = reMsg.GetShort();
                            aHolyBeast[i].iContinueCallCount = reMsg.GetInt();
                            aHolyBeast[i].strName = reMsg.GetString();
                            aHolyBeast[i].strSpiritNames = reMsg.GetString();
                            aHolyBeast[i].iMaxHP = reMsg.GetInt();
                            aHolyBeast[i].iRecoveryHP = reMsg.GetInt();
                            aHolyBeast[i].iMaxMP = reMsg.GetInt();
                            aHolyBeast[i].iRecoveryMP = reMsg.GetInt();
                            aHolyBeast[i].iAttack = reMsg.GetInt();
                            aHolyBeast[i].iDefense = reMsg.GetInt();
                            aHolyBeast[i].iPoFang = reMsg.GetInt();
                            aHolyBeast[i].iHit = reMsg.GetInt();
                            aHolyBeast[i].iDodge = reMsg.GetInt();
                            aHolyBeast[i].iCrit = reMsg.GetInt();
                            // Power is computed locally from the stats just read, so this call
                            // must come after the last stat read (iCrit). See
                            // CalCulateHolyBeastZhanLi for the scoring.
                            aHolyBeast[i].iZhanLi = CalCulateHolyBeastZhanLi(aHolyBeast[i]);
                            // 装备栏精灵
                            int equipCount = reMsg.GetShort();
                            // Equip slots get iPosition 1 to n, with slot j at position j+1; for
                            // example, 3 slots give positions 1, 2 and 3. HandleSpiritDrag sends
                            // this position back in ChangeEquipSpirit and MoveEquipSpirit.
                            if (equipCount > 0)
                            {
                                aHolyBeast[i].EquipSpirits = new Props[equipCount];
                                for (int j = 0; j < equipCount; j++)
                                {
                                    aHolyBeast[i].EquipSpirits[j] = new Props();
                                    aHolyBeast[i].EquipSpirits[j].iPosition = j + 1;
                                    aHolyBeast[i].EquipSpirits[j].iFromWhere = EnumFromWhere.EquipSpirit;
                                    aHolyBeast[i].EquipSpirits[j].id = reMsg.GetLong();
                                    aHolyBeast[i].EquipSpirits[j].iPropsId = reMsg.GetInt();
                                    aHolyBeast[i].EquipSpirits[j].iBigType = reMsg.GetByte();
                                    aHolyBeast[i].EquipSpirits[j].iSecondType = reMsg.GetByte();
                                    aHolyBeast[i].EquipSpirits[j].iThirdype = reMsg.GetByte();
                                    aHolyBeast[i].EquipSpirits[j].strName = reMsg.GetString();
                                    aHolyBeast[i].EquipSpirits[j].strPictureName = reMsg.GetString();
                                    aHolyBeast[i].EquipSpirits[j].iQuality = reMsg.GetByte();
                                    aHolyBeast[i].EquipSpirits[j].iPropsLevel = reMsg.GetShort();
                                    aHolyBeast[i].EquipSpirits[j].iCurExp = reMsg.GetInt();
                                    aHolyBeast[i].EquipSpirits[j].iUpdateExp = reMsg.GetInt();
                                    // Equip spirit records end with two floats that unpicked
                                    // records lack. Reading one layout for the other list would
                                    // shift every later field in the reply.
                                    aHolyBeast[i].EquipSpirits[j].fSpiritXiangSheng = reMsg.GetFloat();
                                    aHolyBeast[i].EquipSpirits[j].fSpiritXiangke = reMsg.GetFloat();
                                }
                            }

                            // Unpicked spirits are numbered from 0 through iWeiZhi, unlike equip
                            // positions, which start at 1.
                            int unPickCount = reMsg.GetShort();
                            if (unPickCount > 0)
                            {
                                aHolyBeast[i].UnPickSpirits = new Props[unPickCount];
                                for (int j = 0; j < unPickCount; j++)
                                {
                                    aHolyBeast[i].UnPickSpirits[j] = new Props();
                                    aHolyBeast[i].UnPickSpirits[j].iWeiZhi = j;
                                    aHolyBeast[i].UnPickSpirits[j].iFromWhere = EnumFromWhere.UnPickSpirit;
                                    aHolyBeast[i].UnPickSpirits[j].id = reMsg.GetLong();
                                    aHolyBeast[i].UnPickSpirits[j].iPropsId = reMsg.GetInt();
                                    aHolyBeast[i].UnPickSpirits[j].iBigType = reMsg.GetByte();
                                    aHolyBeast[i].UnPickSpirits[j].iSecondType = reMsg.GetByte();
                                    aHolyBeast[i].UnPickSpirits[j].iThirdype = reMsg.GetByte();
                                    aHolyBeast[i].UnPickSpirits[j].strName = reMsg.GetString();
                                    aHolyBeast[i].UnPickSpirits[j].strPictureName = reMsg.GetString();
                                    aHolyBeast[i].UnPickSpirits[j].iQuality = reMsg.GetByte();
                                    aHolyBeast[i].UnPickSpirits[j].iPropsLevel = reMsg.GetShort();
                                    aHolyBeast[i].UnPickSpirits[j].iCurExp = reMsg.GetInt();
                                    aHolyBeast[i].UnPickSpirits[j].iUpdateExp = reMsg.GetInt();
                                }
                            }
                        }

                        // The window opens only after every beast has been read, and only when the
                        // count was positive. iShowSelectGrid is consumed and reset here the same
                        // way as in OpenAlphardSystemGUI.
                        AlphardSystemGUI gui = new AlphardSystemGUI();
                        gui.SetSelectGrid(iShowSelectGrid);
                        Control.guiManager.OpenGUI(gui);
                        iShowSelectGrid = 0;
                    }
                    break;
                // Result codes other than 0, -1 and -2 match no case. They produce no tip and
                // change nothing except the already cleared update flag.
                case -1:
                    tipmsg = "初始化星宿系统，操作失败！";
                    break;
                case -2:
                    tipmsg = "初始化星宿系统，服务器错误！";
                    break;
            }

            if (tipmsg != null)
            {
                // Failure tips in this class use textColors[9], while success tips use
                // textColors[10].
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tipmsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// 更新圣兽属性
    /// </summary>
    /// <param name="isReq">是否请求</param>
    /// <param name="holyType">圣兽类型</param>
    /// <param name="reMsg">接受消息</param>
    public void UpdateHolyBeastAttr(bool isReq, int holyType, Message reMsg)
    {
        if (isReq)
        {
            Message message = new Message((short)5601);
            // holyType is narrowed to a byte. The reply echoes a type back, and that echoed value,
            // not this argument, selects the beast to update.
            message.PutByte((byte)holyType);
            message.Send();
            MessageHandler.EnableSendingStatus(15601);
        }
        else if (reMsg != null)
        {
            string tipmsg = null;
            short nRet = reMsg.GetShort();
            switch (nRet)
            {
                case 0:
                    HolyBeast.HolyBeastType type = (HolyBeast.HolyBeastType)reMsg.GetByte();
                    // Without cached data, the reply is dropped without a tip, because the return
                    // leaves before the tip check at the end.
                    if (aHolyBeast == null)
                    {
                        return;
                    }
                    for (int i = 0; i < aHolyBeast.Length; i++)
                    {
                        // Only the first beast of the matching type is updated. The fields follow
                        // InitAlphardData's beast layout but without the player level, cooling,
                        // call count and name fields; if no beast matches, the rest of the reply
                        // is left unread.
                        if (aHolyBeast[i] != null && aHolyBeast[i].iType == type)
                        {
                            aHolyBeast[i].iLevel = reMsg.GetShort();
                            aHolyBeast[i].iCurExp = reMsg.GetInt();
                            aHolyBeast[i].iUpdateExp = reMsg.GetInt();
                            aHolyBeast[i].iMaxHP = reMsg.GetInt();
                            aHolyBeast[i].iRecoveryHP = reMsg.GetInt();
                            aHolyBeast[i].iMaxMP = reMsg.GetInt();
                            aHolyBeast[i].iRecoveryMP = reMsg.GetInt();
                            aHolyBeast[i].iAttack = reMsg.GetInt();
                            aHolyBeast[i].iDefense = reMsg.GetInt();
                            aHolyBeast[i].iPoFang = reMsg.GetInt();
                            aHolyBeast[i].iHit = reMsg.GetInt();
                            aHolyBeast[i].iDodge = reMsg.GetInt();
                            aHolyBeast[i].iCrit = reMsg.GetInt();
                            // Power is recalculated from the new stats so the displayed value
                            // follows the update.
                            aHolyBeast[i].iZhanLi = CalCulateHolyBeastZhanLi(aHolyBeast[i]);
                            break;
                        }
                    }
                    break;
                case -1:
                    tipmsg = "更新圣兽属性，操作失败！";
                    break;
                case -2:
                    tipmsg = "更新圣兽属性，服务器错误！";
                    break;
            }

            if (tipmsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tipmsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// 更新所有精灵数据
    /// </summary>
    /// <param name="isReq">是否请求</param>
    /// <param name="holyType">圣兽类型</param>
    /// <param name="reMsg">接受消息</param>
    public void UpdateAllSpiritData(bool isReq, int holyType, Message reMsg)
    {
        if (isReq)
        {
            Message message = new Message((short)5602);
            message.PutByte((byte)holyType);
            message.Send();
            MessageHandler.EnableSendingStatus(15602);
        }
        else if (reMsg != null)
        {
            string tipmsg = null;
            short nRet = reMsg.GetShort();
            switch (nRet)
            {
                case 0:
                    HolyBeast.HolyBeastType type = (HolyBeast.HolyBeastType)reMsg.GetByte();
                    if (aHolyBeast == null)
                    {
                        return;
                    }
                    for (int i = 0; i < aHolyBeast.Length; i++)
                    {
                        if (aHolyBeast[i] != null && aHolyBeast[i].iType == type)
                        {
                            // Before the lists are replaced, icons for old spirits with a positive
                            // id are released through Resource.FreeIcon, using the picture name
                            // for the small texture and the name plus "_big" for the large one.
                            // The name is then blanked so these Props no longer refer to the
                            // released icons.
                            if (aHolyBeast[i].EquipSpirits != null)
                            {
                                foreach (Props props in aHolyBeast[i].EquipSpirits)
                                {
                                    if (props != null && props.id > 0)
                                    {
                                        if (props.texPicture != null)
                                        {
                                            Resource.FreeIcon(props.strPictureName);
                                        }
                                        if (props.texBigPicture != null)
                                        {
                                            Resource.FreeIcon(props.strPictureName + "_big");
                                        }

                                        props.texPicture = null;
                                        props.strPictureName = string.Empty;
                                    }
                                }
                            }

                            // Same icon release as for the equip list, applied to the unpicked
                            // spirits.
                            if (aHolyBeast[i].UnPickSpirits != null)
                            {
                                foreach (Props props in aHolyBeast[i].UnPickSpirits)
                                {
                                    if (props != null && props.id > 0)
                                    {
                                        if (props.texPicture != null)
                                        {
                                            Resource.FreeIcon(props.strPictureName);
                                        }
                                        if (props.texBigPicture != null)
                                        {
                                            Resource.FreeIcon(props.strPictureName + "_big");
                                        }

                                        props.texPicture = null;
                                        props.strPictureName = string.Empty;
                                    }
                                }
                            }

                            // 装备栏精灵
                            int equipCount = reMsg.GetShort();
                            // EquipSpirits is set to null first, so a count of 0 leaves no stale
                            // array. Otherwise a new array is read with the same layout as
                            // InitAlphardData.
                            aHolyBeast[i].EquipSpirits = null;
                            if (equipCount > 0)
                            {
                                aHolyBeast[i].EquipSpirits = new Props[equipCount];
                                for (int j = 0; j < equipCount; j++)
                                {
                                    aHolyBeast[i].EquipSpirits[j] = new Props();
                                    aHolyBeast[i].EquipSpirits[j].iPosition = j + 1;
                                    aHolyBeast[i].EquipSpirits[j].iFromWhere = EnumFromWhere.EquipSpirit;
                                    aHolyBeast[i].EquipSpirits[j].id = reMsg.GetLong();
                                    aHolyBeast[i].EquipSpirits[j].iPropsId = reMsg.GetInt();
                                    aHolyBeast[i].EquipSpirits[j].iBigType = reMsg.GetByte();
                                    aHolyBeast[i].EquipSpirits[j].iSecondType = reMsg.GetByte();
                                    aHolyBeast[i].EquipSpirits[j].iThirdype = reMsg.GetByte();
                                    aHolyBeast[i].EquipSpirits[j].strName = reMsg.GetString();
                                    aHolyBeast[i].EquipSpirits[j].strPictureName = reMsg.GetString();
                                    aHolyBeast[i].EquipSpirits[j].iQuality = reMsg.GetByte();
                                    aHolyBeast[i].EquipSpirits[j].iPropsLevel = reMsg.GetShort();
                                    aHolyBeast[i].EquipSpirits[j].iCurExp = reMsg.GetInt();
                                    aHolyBeast[i].EquipSpirits[j].iUpdateExp = reMsg.GetInt();
                                    aHolyBeast[i].EquipSpirits[j].fSpiritXiangSheng = reMsg.GetFloat();
                                    aHolyBeast[i].EquipSpirits[j].fSpiritXiangke = reMsg.GetFloat();
                                }
                            }

                            // The unpicked list is replaced the same way; the else branch sets it
                            // to null for a count of 0.
                            int unPickCount = reMsg.GetShort();
                            if (unPickCount > 0)
                            {
                                aHolyBeast[i].UnPickSpirits = new Props[unPickCount];
                                for (int j = 0; j < unPickCount; j++)
                                {
                                    aHolyBeast[i].UnPickSpirits[j] = new Props();
                                    aHolyBeast[i].UnPickSpirits[j].iWeiZhi = j;
                                    aHolyBeast[i].UnPickSpirits[j].iFromWhere = EnumFromWhere.UnPickSpirit;
                                    aHolyBeast[i].UnPickSpirits[j].id = reMsg.GetLong();
                                    aHolyBeast[i].UnPickSpirits[j].iPropsId = reMsg.GetInt();
                                    aHolyBeast[i].UnPickSpirits[j].iBigType = reMsg.GetByte();
                                    aHolyBeast[i].UnPickSpirits[j].iSecondType = reMsg.GetByte();
                                    aHolyBeast[i].UnPickSpirits[j].iThirdype = reMsg.GetByte();
                                    aHolyBeast[i].UnPickSpirits[j].strName = reMsg.GetString();
                                    aHolyBeast[i].UnPickSpirits[j].strPictureName = reMsg.GetString();
                                    aHolyBeast[i].UnPickSpirits[j].iQuality = reMsg.GetByte();
                                    aHolyBeast[i].UnPickSpirits[j].iPropsLevel = reMsg.GetShort();
                                    aHolyBeast[i].UnPickSpirits[j].iCurExp = reMsg.GetInt();
                                    aHolyBeast[i].UnPickSpirits[j].iUpdateExp = reMsg.GetInt();
                                }
                            }
                            else
                            {
                                aHolyBeast[i].UnPickSpirits = null;
                            }
                            break;
                        }
                    }
                    break;
                case -1:
                    tipmsg = "更新圣兽精灵，操作失败！";
                    break;
                case -2:
                    tipmsg = "更新圣兽精灵，服务器错误！";
                    break;
            }

            if (tipmsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tipmsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// 更新未拾取装备栏精灵
    /// </summary>
    /// <param name="isReq">是否请求</param>
    /// <param name="holyType">圣兽类型</param>
    /// <param name="reMsg">接受消息</param>
    public void UpdateUnPickSpiritData(bool isReq, int holyType, Message reMsg)
    {
        if (isReq)
        {
            Message message = new Message((short)5603);
            message.PutByte((byte)holyType);
            message.Send();
            MessageHandler.EnableSendingStatus(15603);
        }
        else if (reMsg != null)
        {
            string tipmsg = null;
            short nRet = reMsg.GetShort();
            // The window is looked up once before the switch. The automatic follow-ups and the
            // guide step below run only while it is open.
            AlphardSystemGUI gui = (AlphardSystemGUI)Control.guiManager.FindGUI(GUIDef.GUI_AlphardSystemGUI);
            switch (nRet)
            {
                case 0:
                    // isGeQuality stops the automatic cycle, and spiritNotEnough makes it summon
                    // again. Both are set during the read loop and checked after it.
                    bool isGeQuality = false;
                    bool spiritNotEnough = false;
                    HolyBeast.HolyBeastType type = (HolyBeast.HolyBeastType)reMsg.GetByte();
                    if (aHolyBeast == null)
                    {
                        return;
                    }
                    for (int i = 0; i < aHolyBeast.Length; i++)
                    {
                        if (aHolyBeast[i] != null && aHolyBeast[i].iType == type)
                        {
                            // Old unpicked spirit icons are freed before the list is rebuilt, as
                            // in UpdateAllSpiritData.
                            if (aHolyBeast[i].UnPickSpirits != null)
                            {
                                foreach (Props props in aHolyBeast[i].UnPickSpirits)
                                {
                                    if (props != null && props.id > 0)
                                    {
                                        if (props.texPicture != null)
                                        {
                                            Resource.FreeIcon(props.strPictureName);
                                        }
                                        if (props.texBigPicture != null)
                                        {
                                            Resource.FreeIcon(props.strPictureName + "_big");
                                        }

                                        props.texPicture = null;
                                        props.strPictureName = string.Empty;
                                    }
                                }
                            }

                            // The reply carries only the unpicked list, in the same record layout
                            // as InitAlphardData.
                            int unPickCount = reMsg.GetShort();
                            if (unPickCount > 0)
                            {
                                aHolyBeast[i].UnPickSpirits = new Props[unPickCount];
                                for (int j = 0; j < unPickCount; j++)
                                {
                                    aHolyBeast[i].UnPickSpirits[j] = new Props();
                                    aHolyBeast[i].UnPickSpirits[j].iWeiZhi = j;
                                    aHolyBeast[i].UnPickSpirits[j].iFromWhere = EnumFromWhere.UnPickSpirit;
                                    aHolyBeast[i].UnPickSpirits[j].id = reMsg.GetLong();
                                    aHolyBeast[i].UnPickSpirits[j].iPropsId = reMsg.GetInt();
                                    aHolyBeast[i].UnPickSpirits[j].iBigType = reMsg.GetByte();
                                    aHolyBeast[i].UnPickSpirits[j].iSecondType = reMsg.GetByte();
                                    aHolyBeast[i].UnPickSpirits[j].iThirdype = reMsg.GetByte();
                                    aHolyBeast[i].UnPickSpirits[j].strName = reMsg.GetString();
                                    aHolyBeast[i].UnPickSpirits[j].strPictureName = reMsg.GetString();
                                    aHolyBeast[i].UnPickSpirits[j].iQuality = reMsg.GetByte();
                                    aHolyBeast[i].UnPickSpirits[j].iPropsLevel = reMsg.GetShort();
                                    aHolyBeast[i].UnPickSpirits[j].iCurExp = reMsg.GetInt();
                                    aHolyBeast[i].UnPickSpirits[j].iUpdateExp = reMsg.GetInt();
                                    // 自动召唤出蓝精灵后弹出提示
                                    if (j != 0 && aHolyBeast[i].UnPickSpirits[j].iQuality >= PackageManager.iEnumQuality[5])
                                    {
                                        // Slot 0 is skipped by this check and the next. Any later
                                        // slot with quality at or above iEnumQuality[5] sets the
                                        // stop flag.
                                        isGeQuality = true;
                                    }
                                    // 自动召唤出未召唤精灵则继续召唤
                                    if (j != 0 && aHolyBeast[i].UnPickSpirits[j].id < 0)
                                    {
                                        // Any later slot whose id is negative makes the automatic
                                        // cycle summon again instead of swallowing.
                                        spiritNotEnough = true;
                                    }
                                }
                            }
                            else
                            {
                                aHolyBeast[i].UnPickSpirits = null;
                            }

                            break;
                        }
                    }

                    // Automatic summon-and-swallow step. A high-quality spirit takes precedence
                    // and stops the cycle with a tip; otherwise spiritNotEnough sends another
                    // summon; otherwise the flag is switched off and one swallow request is sent.
                    // For example, slots [any, high quality, negative id] stop the cycle rather
                    // than summon.
                    if (gui != null && gui.IsAutoCallAndSwallow)
                    {
                        // 出现高品质精灵，则取消一键召唤和一键吞噬
                        if (isGeQuality)
                        {
                            gui.IsAutoCallAndSwallow = false;
                            tipmsg = "出现高品质精灵！";
                        }
                        else if (spiritNotEnough)
                        {
                            // The static iSelectHolyBeastType is used rather than the reply's
                            // type, so the cycle keeps acting on the beast selected in the window.
                            Control.alphardSystemManager.CallSpirit(true, iSelectHolyBeastType, null);
                        }
                        else
                        {
                            gui.IsAutoCallAndSwallow = false;
                            Control.alphardSystemManager.SwallowSpiritOnkey(true, iSelectHolyBeastType, null);
                        }
                    }

                    // The equip guide step advances at most once per window instance, guarded by
                    // isEquipGuildHaveDoOnce.
                    if (gui != null && !gui.isEquipGuildHaveDoOnce)
                    {
                        gui.NextGuildStep(AlphardSystemGUI.EnumAlphardGuidStep.equipSpirit);
                        gui.isEquipGuildHaveDoOnce = true;
                    }
                    break;
                case -1:
                    tipmsg = "更新圣兽未拾取精灵，操作失败！";
                    break;
                case -2:
                    tipmsg = "更新圣兽未拾取精灵，服务器错误！";
                    break;
            }

            if (tipmsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tipmsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// 召唤精灵
    /// </summary>
    /// <param name="isReq">是否请求</param>
    /// <param name="holyType">圣兽类型</param>
    /// <param name="reMsg">接受消息</param>
    public void CallSpirit(bool isReq, int holyType, Message reMsg = null)
    {
        if (isReq)
        {
            Message message = new Message((short)5604);
            message.PutByte((byte)holyType);
            message.Send();
            MessageHandler.EnableSendingStatus(15604);
        }
        else if (reMsg != null)
        {
            string tipmsg = null;
            short nRet = reMsg.GetShort();
            // The window is looked up before the switch so every failure branch can stop the
            // automatic cycle.
            AlphardSystemGUI gui = (AlphardSystemGUI)Control.guiManager.FindGUI(GUIDef.GUI_AlphardSystemGUI);
            switch (nRet)
            {
                case 0:
                    // Success reply layout: type byte, remaining calls short, call count short,
                    // cooling flag byte, ingot cost int, ShengLing gain byte. All six fields are
                    // read before the beast lookup.
                    HolyBeast.HolyBeastType type = (HolyBeast.HolyBeastType)reMsg.GetByte();
                    // 圣兽剩余召唤次数
                    int leftCallTime = reMsg.GetShort();
                    // 普通召唤次数
                    int continueCallCount = reMsg.GetShort();
                    // 召唤冷却时间
                    byte iCoolingTime = reMsg.GetByte();
                    // 消耗金元宝
                    int iCostIngot = reMsg.GetInt();
                    // 获取圣令
                    int getShengLing = reMsg.GetByte();
                    // Because every field is already read, returning here skips only the local
                    // effects: no counter update, ingot deduction, success tip or ShengLing gain.
                    if (aHolyBeast == null)
                    {
                        return;
                    }
                    for (int i = 0; i < aHolyBeast.Length; i++)
                    {
                        if (aHolyBeast[i] != null && aHolyBeast[i].iType == type)
                        {
                            aHolyBeast[i].iLeftCallTime = leftCallTime;
                            aHolyBeast[i].iContinueCallCount = continueCallCount;
                            // Any running cooling timer is removed first, so a beast never has two
                            // timers registered. A new one starts only when the flag is 1, and it
                            // uses the shared iCallCoolingTime from InitAlphardData, not a
                            // per-beast remaining time.
                            if (aHolyBeast[i].callSpiritCoolTimeEvent != null)
                            {
                                Control.eventTimerManager.Del(aHolyBeast[i].callSpiritCoolTimeEvent);
                            }
                            // 1需要冷却
                            if (iCoolingTime == 1)
                            {
                                aHolyBeast[i].callSpiritCoolTimeEvent = new CallSpiritCoolTimeEvent(iCallCoolingTime, true);
                                aHolyBeast[i].callSpiritCoolTimeEvent.SetType(aHolyBeast[i].iType);
                                Control.eventTimerManager.Add(aHolyBeast[i].callSpiritCoolTimeEvent);
                            }
                            else
                            {
                                aHolyBeast[i].callSpiritCoolTimeEvent = null;
                            }
                            // The ingot deduction is mirrored locally and logged only for a
                            // positive cost. A cost of 0 leaves the player's ingots unchanged.
                            if (iCostIngot > 0)
                            {
                                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -iCostIngot, 1);
                                Statistics.UseCoins("[召唤精灵]", 1, "金元宝", iCostIngot);
                            }
                            break;
                        }
                    }

                    // This success tip is shown whether or not a beast of that type was found in
                    // aHolyBeast.
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "召唤成功！", CommonText.textColors[10], false));

                    // A positive ShengLing gain plays the fly animation when the window is open,
                    // and the value is added to the player in either case.
                    if (getShengLing > 0)
                    {
                        if (gui != null)
                        {
                            gui.FlyGetShengLing(getShengLing);
                        }
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.iShengLing, getShengLing, 1);
                    }
                    break;
                // Every failure code switches off IsAutoCallAndSwallow when the window is open, so
                // the cycle driven from UpdateUnPickSpiritData does not keep requesting after an
                // error.
                case -1:
                    tipmsg = "召唤精灵，操作失败！";
                    if (gui != null)
                    {
                        gui.IsAutoCallAndSwallow = false;
                    }
                    break;
                case -2:
                    tipmsg = "召唤精灵，服务器错误！";
                    if (gui != null)
                    {
                        gui.IsAutoCallAndSwallow = false;
                    }
                    break;
                case -3:
                    tipmsg = "精灵格子已满！";
                    if (gui != null)
                    {
                        gui.IsAutoCallAndSwallow = false;
                    }
                    break;
                case -4:
                    tipmsg = "召唤精灵，冷却中！";
                    if (gui != null)
                    {
                        gui.IsAutoCallAndSwallow = false;
                    }
                    break;
                case -5:
                    tipmsg = "金元宝数量不足！";
                    if (gui != null)
                    {
                        gui.IsAutoCallAndSwallow = false;
                    }
                    break;
                case -6:
                    tipmsg = "召唤次数不足！";
                    if (gui != null)
                    {
                        gui.IsAutoCallAndSwallow = false;
                    }
                    break;
            }

            if (tipmsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tipmsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// 清除召唤冷却
    /// </summary>
    /// <param name="isReq">是否请求</param>
    /// <param name="holyType">圣兽类型</param>
    /// <param name="reMsg">接受消息</param>
    public void ClearCallCooling(bool isReq, int holyType, Message reMsg = null)
    {
        if (isReq)
        {
            Message message = new Message((short)5605);
            message.PutByte((byte)holyType);
            message.Send();
            MessageHandler.EnableSendingStatus(15605);
        }
        else if (reMsg != null)
        {
            string tipmsg = null;
            short nRet = reMsg.GetShort();
            switch (nRet)
            {
                case 0:
                    HolyBeast.HolyBeastType type = (HolyBeast.HolyBeastType)reMsg.GetByte();
                    // Both currency amounts are read and deducted before the beast lookup. Each
                    // amount is applied and logged only when positive, and the charge is reflected
                    // even if aHolyBeast is null.
                    int yCostSilverOfShopping = reMsg.GetInt();
                    int costIngotNumOfShopping = reMsg.GetInt();
                    if (yCostSilverOfShopping > 0)
                    {
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao, -yCostSilverOfShopping, 1);
                        Statistics.UseCoins("[清除召唤精灵冷却]", 1, "银元宝", yCostSilverOfShopping);
                    }
                    if (costIngotNumOfShopping > 0)
                    {
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -costIngotNumOfShopping, 1);
                        Statistics.UseCoins("[清除召唤精灵冷却]", 1, "金元宝", costIngotNumOfShopping);
                    }
                    if (aHolyBeast == null)
                    {
                        return;
                    }
                    for (int i = 0; i < aHolyBeast.Length; i++)
                    {
                        if (aHolyBeast[i] != null && aHolyBeast[i].iType == type)
                        {
                            // The timer is removed from eventTimerManager and the reference is
                            // nulled, so CallSpirit and Reset will not try to remove it again.
                            if (aHolyBeast[i].callSpiritCoolTimeEvent != null)
                            {
                                Control.eventTimerManager.Del(aHolyBeast[i].callSpiritCoolTimeEvent);
                            }
                            aHolyBeast[i].callSpiritCoolTimeEvent = null;
                            break;
                        }
                    }
                    break;
                case -1:
                    tipmsg = "清除召唤冷却，操作失败！";
                    break;
                case -2:
                    tipmsg = "清除召唤冷却，服务器错误！";
                    break;
                case -3:
                    tipmsg = "银元宝数量不足！";
                    break;
            }

            if (tipmsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tipmsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// 一次吞噬
    /// </summary>
    /// <param name="isReq">是否请求</param>
    /// <param name="holyType">圣兽类型</param>
    /// <param name="moveWeiZhi">属性精灵位置</param>
    /// <param name="targetWeiZhi">拾取精灵位置</param>
    /// <param name="reMsg">接受消息</param>
    public void SwallowSpiritOneByOne(bool isReq, int holyType, int moveWeiZhi, int targetWeiZhi, Message reMsg = null)
    {
        if (isReq)
        {
            Message message = new Message((short)5606);
            message.PutByte((byte)holyType);
            // Positions are narrowed to bytes, so they must fit in 0 to 255. The reply carries
            // only a result code, so no cached data changes here.
            message.PutByte((byte)moveWeiZhi);
            message.PutByte((byte)targetWeiZhi);
            message.Send();
            MessageHandler.EnableSendingStatus(15606);
        }
        else if (reMsg != null)
        {
            string tipmsg = null;
            short nRet = reMsg.GetShort();
            switch (nRet)
            {
                case 0:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "吞噬成功！", CommonText.textColors[10], false));
                    break;
                case -1:
                    tipmsg = "一键吞噬，操作失败！";
                    break;
                case -2:
                    tipmsg = "一键吞噬，服务器错误！";
                    break;
                // 精灵等级不超过圣兽等级
                case -3:
                    tipmsg = "精灵等级不可超过圣兽等级！";
                    break;
            }

            if (tipmsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tipmsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// 一键吞噬
    /// </summary>
    /// <param name="isReq">是否请求</param>
    /// <param name="holyType">圣兽类型</param>
    /// <param name="reMsg">接受消息</param>
    public void SwallowSpiritOnkey(bool isReq, int holyType, Message reMsg = null)
    {
        if (isReq)
        {
            Message message = new Message((short)5607);
            message.PutByte((byte)holyType);
            message.Send();
            MessageHandler.EnableSendingStatus(15607);
        }
        else if (reMsg != null)
        {
            string tipmsg = null;
            short nRet = reMsg.GetShort();
            // The window lookup lets the failure branches stop the automatic cycle. On success the
            // flag is left alone, since UpdateUnPickSpiritData switches it off before requesting
            // this one-key swallow.
            AlphardSystemGUI gui = (AlphardSystemGUI)Control.guiManager.FindGUI(GUIDef.GUI_AlphardSystemGUI);
            switch (nRet)
            {
                case 0:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "一键吞噬成功！", CommonText.textColors[10], false));
                    break;
                // Each failure code stops the automatic cycle when the window is open.
                case -1:
                    tipmsg = "一键吞噬，操作失败！";
                    if (gui != null)
                    {
                        gui.IsAutoCallAndSwallow = false;
                    }
                    break;
                case -2:
                    tipmsg = "一键吞噬，服务器错误！";
                    if (gui != null)
                    {
                        gui.IsAutoCallAndSwallow = false;
                    }
                    break;
                // 精灵等级不超过圣兽等级
                case -3:
                    tipmsg = "精灵等级不可超过圣兽等级！";
                    if (gui != null)
                    {
                        gui.IsAutoCallAndSwallow = false;
                    }
                    break;
            }

            if (tipmsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tipmsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// 更换装备精灵
    /// </summary>
    /// <param name="isReq">是否请求</param>
    /// <param name="holyType">圣兽类型</param>
    /// <param name="position">装备精灵位置</param>
    /// <param name="lputonGuid">更换的精灵guid</param>
    /// <param name="iFrom">所更换精灵来源（1背包，2拾取栏，3精灵栏）</param>
    /// <param name="reMsg">接受消息</param>
    public void ChangeEquipSpirit(bool isReq, int holyType, int position, long lputonGuid, int iFrom, Message reMsg = null)
    {
        if (isReq)
        {
            Message message = new Message((short)5608);
            message.PutByte((byte)holyType);
            // Request layout: type byte, slot position byte, the guid of the spirit to put on,
            // then a source byte. HandleSpiritDrag sends a source of 0 with the moved spirit's id.
            message.PutByte((byte)position);
            message.PutLong(lputonGuid);
            message.PutByte((byte)iFrom);
            message.Send();
            MessageHandler.EnableSendingStatus(15608);
        }
        else if (reMsg != null)
        {
            string tipmsg = null;
            short nRet = reMsg.GetShort();
            switch (nRet)
            {
                case 0:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "更换成功！", CommonText.textColors[10], false));

                    // On success the window's guide moves to its zhanliTips step. No cached spirit
                    // data changes in this handler.
                    AlphardSystemGUI gui = (AlphardSystemGUI)Control.guiManager.FindGUI(GUIDef.GUI_AlphardSystemGUI);
                    if (gui != null)
                    {
                        gui.NextGuildStep(AlphardSystemGUI.EnumAlphardGuidStep.zhanliTips);
                    }
                    break;
                case -1:
                    tipmsg = "更换精灵，操作失败！";
                    break;
                case -2:
                    tipmsg = "更换精灵，服务器错误！";
                    break;
                // 装备不可重复佩戴
                case -3:
                    tipmsg = "不可重复佩戴相同精灵！";
                    break;
                // 精灵不属于该圣兽
                case -4:
                    tipmsg = "该精灵不属于该圣兽！";
                    break;
                // 背包已满
                case -5:
                    tipmsg = "背包已满，无法卸下精灵！";
                    break;
            }

            if (tipmsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tipmsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// 移动装备精灵
    /// </summary>
    /// <param name="isReq">是否请求</param>
    /// <param name="holyType">圣兽类型</param>
    /// <param name="position1">当前装备精灵位置</param>
    /// <param name="position2">目标装备精灵位置</param>
    /// <param name="reMsg">接受消息</param>
    public void MoveEquipSpirit(bool isReq, int holyType, int position1, int position2, Message reMsg)
    {
        if (isReq)
        {
            // Request layout: type byte, then the current and target equip positions as bytes. The
            // reply carries only a result code.
            Message message = new Message((short)5609);
            message.PutByte((byte)holyType);
            message.PutByte((byte)position1);
            message.PutByte((byte)position2);
            message.Send();
            MessageHandler.EnableSendingStatus(15609);
        }
        else if (reMsg != null)
        {
            string tipmsg = null;
            short nRet = reMsg.GetShort();
            switch (nRet)
            {
                case 0:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "更换精灵方位成功！", CommonText.textColors[10], false));
                    break;
                case -1:
                    tipmsg = "更换精灵方位，操作失败！";
                    break;
                case -2:
                    tipmsg = "更换精灵方位，服务器错误！";
                    break;
            }

            if (tipmsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tipmsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// 精灵吞噬
    /// </summary>
    /// <param name="isReq">是否请求</param>
    /// <param name="holyType">圣兽类型</param>
    /// <param name="position">装备精灵位置</param>
    /// <param name="iFrom">1背包，2拾取栏，3精灵，4圣兽自动吞噬装备栏精灵</param>
    /// <param name="guid">吞噬精灵guid</param>
    /// <param name="reMsg">接受消息</param>
    public void FeedSpirit(bool isReq, int holyType, int position, int iFrom, long guid, Message reMsg = null)
    {
        if (isReq)
        {
            // The field order differs from ChangeEquipSpirit: here the source byte comes before
            // the guid.
            Message message = new Message((short)5610);
            message.PutByte((byte)holyType);
            message.PutByte((byte)position);
            message.PutByte((byte)iFrom);
            message.PutLong(guid);
            message.Send();
            MessageHandler.EnableSendingStatus(15610);
        }
        else if (reMsg != null)
        {
            string tipmsg = null;
            short nRet = reMsg.GetShort();
            switch (nRet)
            {
                case 0:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "吞噬成功！", CommonText.textColors[10], false));
                    break;
                case -1:
                    tipmsg = "精灵吞噬，操作失败！";
                    break;
                case -2:
                    tipmsg = "精灵吞噬，服务器错误！";
                    break;
                // 装备不可重复佩戴
                case -3:
                    tipmsg = "不可重复佩戴相同精灵！";
                    break;
                // 精灵不属于该圣兽
                case -4:
                    tipmsg = "该精灵不属于该圣兽！";
                    break;
                // 精灵等级不超过圣兽等级
                case -5:
                    tipmsg = "精灵等级不可超过圣兽等级！";
                    break;
                // 精灵类型不符合
                case -6:
                    tipmsg = "该物品不能喂养该精灵！";
                    break;
            }
            if (tipmsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tipmsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// 拾取精灵
    /// </summary>
    /// <param name="isReq">是否请求</param>
    /// <param name="holyType">圣兽类型</param>
    /// <param name="iWeiZhi">拾取精灵位置</param>
    /// <param name="reMsg">接受消息</param>
    public void PickSpirit(bool isReq, int holyType, int iWeiZhi, Message reMsg)
    {
        if (isReq)
        {
            Message message = new Message((short)5611);
            message.PutByte((byte)holyType);
            // The unpicked position is sent as a short here, while the other requests in this
            // class send positions as bytes.
            message.PutShort((short)iWeiZhi);
            message.Send();
            MessageHandler.EnableSendingStatus(15611);
        }
        else if (reMsg != null)
        {
            string tipmsg = null;
            short nRet = reMsg.GetShort();
            switch (nRet)
            {
                case 0:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "拾取成功！", CommonText.textColors[10], false));
                    break;
                case -1:
                    tipmsg = "拾取精灵到背包，操作失败！";
                    break;
                case -2:
                    tipmsg = "拾取精灵到背包，服务器错误！";
                    break;
                // 背包已满
                case -3:
                    tipmsg = "背包已满，无法拾取！";
                    break;
            }

            if (tipmsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tipmsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// 喂养圣兽
    /// </summary>
    /// <param name="isReq">是否请求</param>
    /// <param name="holyType">圣兽类型</param>
    /// <param name="guid">使用精灵guid</param>
    /// <param name="num">使用精灵个数</param>
    /// <param name="reMsg">接受消息</param>
    public void FeedHolyBeast(bool isReq, int holyType, long guid, int num, Message reMsg = null)
    {
        if (isReq)
        {
            Message message = new Message((short)5612);
            message.PutByte((byte)holyType);
            message.PutLong(guid);
            // The spirit count is sent as a short after the guid.
            message.PutShort((short)num);
            message.Send();
            MessageHandler.EnableSendingStatus(15612);
        }
        else if (reMsg != null)
        {
            string tipmsg = null;
            short nRet = reMsg.GetShort();
            switch (nRet)
            {
                case 0:
                    // Success reply layout: type byte, level short, current exp int, exp to next
                    // level int.
                    int type = reMsg.GetByte();
                    int level = reMsg.GetShort();
                    int curExp = reMsg.GetInt();
                    int updateExp = reMsg.GetInt();
                    // The fixed name is used only when aHolyBeast is null; a type outside the four
                    // listed leaves it empty.
                    string holyBeastName = string.Empty;
                    HolyBeast.HolyBeastType holyBeastType = (HolyBeast.HolyBeastType)type;
                    if (holyBeastType == HolyBeast.HolyBeastType.QingLong)
                    {
                        holyBeastName = "东方青龙";
                    }
                    else if (holyBeastType == HolyBeast.HolyBeastType.BaiHu)
                    {
                        holyBeastName = "西方白虎";
                    }
                    else if (holyBeastType == HolyBeast.HolyBeastType.ZhuQue)
                    {
                        holyBeastName = "南方朱雀";
                    }
                    else if (holyBeastType == HolyBeast.HolyBeastType.XuanWu)
                    {
                        holyBeastName = "北方玄武";
                    }
                    if (aHolyBeast != null)
                    {
                        for (int i = 0; i < aHolyBeast.Length; i++)
                        {
                            // Only level and experience are updated; stats and power keep their
                            // old values in this handler. If the array exists but no beast
                            // matches, no success tip is shown.
                            if (aHolyBeast[i] != null && aHolyBeast[i].iType == holyBeastType)
                            {
                                aHolyBeast[i].iLevel = level;
                                aHolyBeast[i].iCurExp = curExp;
                                aHolyBeast[i].iUpdateExp = updateExp;
                                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("喂养圣兽【{0}】成功！", aHolyBeast[i].strName), CommonText.textColors[10], false));
                                break;
                            }
                        }
                    }
                    else
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("喂养圣兽【{0}】成功！", holyBeastName), CommonText.textColors[10], false));
                    }
                    break;
                case -1:
                    tipmsg = "喂养圣兽，操作失败！";
                    break;
                case -2:
                    tipmsg = "喂养圣兽，服务器错误！";
                    break;
                // 圣兽满级
                case -3:
                    tipmsg = "圣兽已满级，无法继续喂养！";
                    break;
                // 升级圣兽条件不满足
                case -4:
                    tipmsg = "角色未达到需求等级，无法进行升级！";
                    break;
                case -5:
                    tipmsg = "该物品不能喂养当前圣兽！";
                    break;
            }

            if (tipmsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tipmsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// 五行修炼
    /// </summary>
    /// <param name="isReq">是否请求</param>
    /// <param name="iType">修炼类型(0 普通修炼   1 高级修炼   2 五行点修炼)</param>
    /// <param name="reMsg">接受消息</param>
    public void WuXingGrow(bool isReq, int iType, Message reMsg = null)
    {
        if (isReq)
        {
            Message message = new Message((short)5613);
            message.PutByte((byte)iType);
            message.Send();
            MessageHandler.EnableSendingStatus(15613);
        }
        else if (reMsg != null)
        {
            string tipmsg = null;
            short nRet = reMsg.GetShort();
            switch (nRet)
            {
                case 0:
                    // Success reply starts with the practice type byte and the player's new total
                    // WuXing points.
                    int iGrowType = reMsg.GetByte();
                    int wuXingPoint = reMsg.GetInt();
                    // The change is derived from the previous local total. For example, 120 before
                    // and 150 in the reply gives 30 gained; 120 before and 100 in the reply gives
                    // -20.
                    int getWuXingPoint = wuXingPoint - PlayerManager.player.iWuXingPoint;
                    PlayerManager.player.iWuXingPoint = wuXingPoint;
                    int costIngot = reMsg.GetInt();
                    // If ingots were charged, they are deducted locally. Otherwise the first cost
                    // entry whose iType matches the reply's type loses iCostCount from iHaveCount;
                    // for example, 10 owned with a cost of 2 leaves 8.
                    if (costIngot > 0)
                    {
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -costIngot, 1);
                    }
                    else
                    {
                        if (aGrowCost != null)
                        {
                            for (int i = 0; i < aGrowCost.Length; i++)
                            {
                                if (aGrowCost[i].iType == iGrowType)
                                {
                                    aGrowCost[i].iHaveCount -= aGrowCost[i].iCostCount;
                                    break;
                                }
                            }
                        }
                    }

                    // num is read before the null check. With no aWuXingFactor, the rest of the
                    // reply is ignored, and the return also skips logging, tips and the one-key
                    // step.
                    int num = reMsg.GetShort();
                    if(aWuXingFactor == null)
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "五行数据有误，请重新打开星宿系统！", CommonText.textColors[9], false));
                        return;
                    }
                    for (int j = 0; j < num; j++)
                    {
                        int type = reMsg.GetByte();
                        int addPoint = reMsg.GetShort();
                        // Each pair is a byte type and a short add value, applied to every WuXing
                        // entry of that type; types with no match are ignored.
                        foreach (WuXing wuXing in aWuXingFactor)
                        {
                            if (wuXing != null && wuXing.iType == type)
                            {
                                wuXing.iAddPoint = addPoint;
                            }
                        }
                    }

                    // Logging covers types 0 and 1 only; type 2 spends WuXing points and is not
                    // logged here.
                    if (iGrowType == 0)
                    {
                        Statistics.UseItem("[五行普通修炼]" + aGrowCost[iGrowType].strCostName, aGrowCost[iGrowType].iCostCount);
                    }
                    else if (iGrowType == 1)
                    {
                        Statistics.UseCoins("[五行高级修炼]", 1, "金元宝", aGrowCost[iGrowType].iCostIngot);
                    }

                    // A net change of 0 shows no tip.
                    if (getWuXingPoint > 0)
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("修炼成功！获得五行点：{0}", getWuXingPoint), CommonText.textColors[10], false));
                    }
                    else if (getWuXingPoint < 0)
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("修炼成功！消耗五行点：{0}", getWuXingPoint), CommonText.textColors[10], false));
                    }

                    // One-key step: the counter goes up first, then the sum of all iAddPoint
                    // decides. A negative total, for example +5 and -8 giving -3, requests another
                    // practice while the flag is still on; a total of 0 or more sends SaveGrow,
                    // whose reply requests the next practice while the flag holds.
                    if (isPracticeWuXingOneKey)
                    {
                        iPracticeWuXingTimes++;
                        // 判断是否修炼完成，或是否保存成功
                        if (iPracticeWuXingTimes >= iPracticeWuXingMaxTimes)
                        {
                            iPracticeWuXingTimes = 0;
                            isPracticeWuXingOneKey = false;
                        }
                        int addPointTemp = 0;
                        if (aWuXingFactor != null)
                        {
                            for (int i = 0; i < aWuXingFactor.Length; i++)
                            {
                                if (aWuXingFactor[i] != null)
                                {
                                    addPointTemp += aWuXingFactor[i].iAddPoint;
                                }
                            }
                        }
                        // 继续修炼
                        if (addPointTemp < 0)
                        {
                            // The flag is checked again because the limit check just above may
                            // have cleared it in this same reply.
                            if (isPracticeWuXingOneKey)
                            {
                                Control.alphardSystemManager.WuXingGrow(true, iSelectGrowType, null);
                            }
                        }
                        else
                        {
                            Control.alphardSystemManager.SaveGrow(true, null);
                        }
                    }
                    break;
                // Every failure code ends one-key practice by clearing the flag and the counter.
                case -1:
                    tipmsg = "五行修炼，操作失败！";
                    isPracticeWuXingOneKey = false;
                    iPracticeWuXingTimes = 0;
                    break;
                case -2:
                    tipmsg = "五行修炼，服务器错误！";
                    isPracticeWuXingOneKey = false;
                    iPracticeWuXingTimes = 0;
                    break;
                case -3:
                    isPracticeWuXingOneKey = false;
                    iPracticeWuXingTimes = 0;
                    // The not-enough case depends on the static iSelectGrowType, not on the
                    // request's type. Type 0 offers a purchase dialog, type 1 is passed to
                    // HandleIngotNotEnough, type 2 shows a tip, and any other value shows nothing.
                    if (iSelectGrowType == 0)
                    {
                        HolyBeastGetWuXingQuestion hquestion = new HolyBeastGetWuXingQuestion();
                        QuestionGUI gui = new QuestionGUI("您的<color=red>五行修炼石</color>不足！\n\n是否前往商城购买？", string.Empty, "前往", "取消", hquestion, CommonText.str18middleStyles[2], -1);
                        Control.guiManager.OpenGUI(gui);
                    }
                    else if (iSelectGrowType == 1)
                    {
                        Control.playerManager.HandleIngotNotEnough();
                    }
                    else if (iSelectGrowType == 2)
                    {
                        tipmsg = "您的五行点不足，无法继续修炼！";
                    }
                    break;
                // Code -4 also ends one-key practice.
                case -4:
                    tipmsg = "五行成长值全部已满，提高圣兽等级方可继续培养！";
                    isPracticeWuXingOneKey = false;
                    iPracticeWuXingTimes = 0;
                    break;
            }

            if (tipmsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tipmsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// 保存成长
    /// </summary>
    /// <param name="isReq">是否请求</param>
    /// <param name="reMsg">接受消息</param>
    public void SaveGrow(bool isReq, Message reMsg = null)
    {
        if (isReq)
        {
            Message message = new Message((short)5614);
            message.Send();
            MessageHandler.EnableSendingStatus(15614);
        }
        else if (reMsg != null)
        {
            string tipmsg = null;
            short nRet = reMsg.GetShort();
            switch (nRet)
            {
                case 0:
                    // The null check comes before num is read. With no cached entries, the reply
                    // is dropped and no further practice is chained.
                    if(aWuXingFactor == null)
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "五行数据有误，请重新打开星宿系统！", CommonText.textColors[9], false));
                        return;
                    }
                    int num = reMsg.GetShort();
                    // Each record is a byte type, two floats and three ints, and it overwrites all
                    // five fields of every WuXing entry with that type.
                    for (int j = 0; j < num; j++)
                    {
                        int type = reMsg.GetByte();
                        float xiangSheng = reMsg.GetFloat();
                        float xiangKe = reMsg.GetFloat();
                        int curPoint = reMsg.GetInt();
                        int maxPoint = reMsg.GetInt();
                        int addPoint = reMsg.GetInt();
                        foreach (WuXing wuXing in aWuXingFactor)
                        {
                            if (wuXing != null && wuXing.iType == type)
                            {
                                wuXing.fXiangSheng = xiangSheng;
                                wuXing.fXiangKe = xiangKe;
                                wuXing.iCurPoint = curPoint;
                                wuXing.iMaxPoint = maxPoint;
                                wuXing.iAddPoint = addPoint;
                            }
                        }
                    }
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "保存成功！", CommonText.textColors[10], false));

                    // Continues one-key practice after a successful save; WuXingGrow's reply then
                    // decides whether to save again or practice again.
                    if (isPracticeWuXingOneKey)
                    {
                        Control.alphardSystemManager.WuXingGrow(true, iSelectGrowType, null);
                    }
                    break;
                // Save failures stop one-key practice the same way as practice failures.
                case -1:
                    tipmsg = "保存修炼，操作失败！";
                    isPracticeWuXingOneKey = false;
                    iPracticeWuXingTimes = 0;
                    break;
                case -2:
                    tipmsg = "保存修炼，服务器错误！";
                    isPracticeWuXingOneKey = false;
                    iPracticeWuXingTimes = 0;
                    break;
            }

            if (tipmsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tipmsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// 精灵升级
    /// </summary>
    /// <param name="isReq">是否请求</param>
    /// <param name="guid">精灵guid</param>
    /// <param name="iFrom">精灵来源</param>
    /// <param name="iWeiZhi">精灵位置</param>
    /// <param name="reMsg">接受消息</param>
    public void SpiritLevelUp(bool isReq, long guid, int iFrom, int iWeiZhi, Message reMsg)
    {
        if (isReq)
        {
            Message message = new Message((short)5615);
            // The beast type comes from the static iSelectHolyBeastType, not from a parameter, so
            // callers must set the selection before requesting.
            message.PutByte((byte)iSelectHolyBeastType);
            message.PutLong(guid);
            message.PutByte((byte)iFrom);
            message.PutByte((byte)iWeiZhi);
            message.Send();
            MessageHandler.EnableSendingStatus(15615);
        }
        else if (reMsg != null)
        {
            string tipmsg = null;
            short nRet = reMsg.GetShort();
            switch (nRet)
            {
                case 0:
                    // The ShengLing cost from the reply is deducted locally and logged. The
                    // level-up window is then closed before the success tip opens.
                    int costShengLing = reMsg.GetInt();
                    Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.iShengLing, -costShengLing, 1);
                    Statistics.UseCoins("[星宿精灵升级]", 1, "圣令", costShengLing);

                    Control.guiManager.CloseGUI(GUIDef.GUI_AlphardSpiritLevelUpGUI);
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "升级成功！", CommonText.textColors[10], false));
                    break;
                case -1:
                    tipmsg = "精灵升级，操作失败！";
                    break;
                case -2:
                    tipmsg = "精灵升级，服务器错误！";
                    break;
                // 精灵不可升级
                case -3:
                    tipmsg = "该精灵不可升级！";
                    break;
                // 圣令不足（星宿专用）
                case -4:
                    tipmsg = "精灵升级，圣令不足！";
                    break;
            }

            if (tipmsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tipmsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// 查看其他玩家星宿屋数据
    /// </summary>
    /// <param name="isReq">是否请求</param>
    /// <param name="guid">目标玩家guid</param>
    /// <param name="reMsg">接受消息</param>
    public void RequestOtherPlayerAlphardData(bool isReq, long guid, Message reMsg)
    {
        if (isReq)
        {
            Message message = new Message((short)5616);
            message.PutLong(guid);
            message.Send();
            MessageHandler.EnableSendingStatus(15616);
        }
        else if (reMsg != null)
        {
            string tipmsg = null;
            short nRet = reMsg.GetShort();
            switch (nRet)
            {
                case 0:
                    // 圣兽数量
                    int holyBeastCount = reMsg.GetShort();
                    if (holyBeastCount <= 0)
                    {
                        tipmsg = "获取目标玩家圣兽数据失败，请稍后再试！";
                    }
                    else
                    {
                        // Fills only aTargetPlayerHolyBeast; the player's own aHolyBeast is
                        // untouched. The reply has no stats, cooling, call counts, names or
                        // unpicked spirits.
                        aTargetPlayerHolyBeast = new HolyBeast[holyBeastCount];
                        for (int i = 0; i < aTargetPlayerHolyBeast.Length; i++)
                        {
                            aTargetPlayerHolyBeast[i] = new HolyBeast();
                            aTargetPlayerHolyBeast[i].iType = (HolyBeast.HolyBeastType)reMsg.GetByte();
                            aTargetPlayerHolyBeast[i].iLevel = reMsg.GetShort();
                            aTargetPlayerHolyBeast[i].iPlayerLevel = reMsg.GetShort();
                            // Power is taken from the reply instead of being computed with
                            // CalCulateHolyBeastZhanLi, because no stats are sent.
                            aTargetPlayerHolyBeast[i].iZhanLi = reMsg.GetInt();
                            // 装备栏精灵
                            int equipCount = reMsg.GetShort();
                            if (equipCount > 0)
                            {
                                aTargetPlayerHolyBeast[i].EquipSpirits = new Props[equipCount];
                                for (int j = 0; j < equipCount; j++)
                                {
                                    aTargetPlayerHolyBeast[i].EquipSpirits[j] = new Props();
                                    aTargetPlayerHolyBeast[i].EquipSpirits[j].iPosition = j + 1;
                                    // These entries are marked OtherPlayer, and their records lack
                                    // the two exp ints, so they are shorter than the equip records
                                    // in InitAlphardData.
                                    aTargetPlayerHolyBeast[i].EquipSpirits[j].iFromWhere = EnumFromWhere.OtherPlayer;
                                    aTargetPlayerHolyBeast[i].EquipSpirits[j].id = reMsg.GetLong();
                                    aTargetPlayerHolyBeast[i].EquipSpirits[j].iPropsId = reMsg.GetInt();
                                    aTargetPlayerHolyBeast[i].EquipSpirits[j].iBigType = reMsg.GetByte();
                                    aTargetPlayerHolyBeast[i].EquipSpirits[j].iSecondType = reMsg.GetByte();
                                    aTargetPlayerHolyBeast[i].EquipSpirits[j].iThirdype = reMsg.GetByte();
                                    aTargetPlayerHolyBeast[i].EquipSpirits[j].strName = reMsg.GetString();
                                    aTargetPlayerHolyBeast[i].EquipSpirits[j].strPictureName = reMsg.GetString();
                                    aTargetPlayerHolyBeast[i].EquipSpirits[j].iQuality = reMsg.GetByte();
                                    aTargetPlayerHolyBeast[i].EquipSpirits[j].iPropsLevel = reMsg.GetShort();
                                    aTargetPlayerHolyBeast[i].EquipSpirits[j].fSpiritXiangSheng = reMsg.GetFloat();
                                    aTargetPlayerHolyBeast[i].EquipSpirits[j].fSpiritXiangke = reMsg.GetFloat();
                                }
                            }
                        }

                        // The viewer window opens only after a positive count has been read; it
                        // reads the data from aTargetPlayerHolyBeast.
                        Control.guiManager.OpenGUI(new OtherPlayerHolyBeastGUI());
                    }
                    break;
                case -1:
                    tipmsg = "查看目标玩家星宿数据，操作失败！";
                    break;
                case -2:
                    tipmsg = "查看目标玩家星宿数据，服务器错误！";
                    break;
                case -3:
                    tipmsg = "亲，该玩家尚未登录，请稍后再进行查询！";
                    break;
            }

            if (tipmsg != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tipmsg, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// 星宿屋战力计算方法
    /// </summary>
    /// <param name="holyBeast">圣兽数据</param>
    /// <returns></returns>
    public int CalCulateHolyBeastZhanLi(HolyBeast holyBeast)
    {
        // A null beast scores 0.
        if (holyBeast == null)
        {
            return 0;
        }
        // The factor table is loaded on first use. If it is still null after loading, power is 0;
        // an empty table also gives 0, since every key check below fails.
        if (EquipmentManager.dicEquipScoreFactor == null || EquipmentManager.dicEquipScoreFactor.Count <= 0)
        {
            Control.equipmentManager.InitEquipScoreFactor();
        }
        if (EquipmentManager.dicEquipScoreFactor == null)
        {
            return 0;
        }

        // Each stat is multiplied by its factor and floored separately before being added, and a
        // stat without a factor key adds nothing. For example, iMaxHP 1000 with factor 0.35 adds
        // 350, and iAttack 33 with factor 1.5 adds 49 (from 49.5).
        int score = 0;
        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[3]))
        {
            score += (int)UnityEngine.Mathf.Floor(holyBeast.iMaxHP * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[3]]);
        }
        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[5]))
        {
            score += (int)UnityEngine.Mathf.Floor(holyBeast.iRecoveryHP * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[5]]);
        }
        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[4]))
        {
            score += (int)UnityEngine.Mathf.Floor(holyBeast.iMaxMP * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[4]]);
        }
        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[6]))
        {
            score += (int)UnityEngine.Mathf.Floor(holyBeast.iRecoveryMP * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[6]]);
        }
        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[7]))
        {
            score += (int)UnityEngine.Mathf.Floor(holyBeast.iAttack * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[7]]);
        }
        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[8]))
        {
            score += (int)UnityEngine.Mathf.Floor(holyBeast.iDefense * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[8]]);
        }
        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[14]))
        {
            score += (int)UnityEngine.Mathf.Floor(holyBeast.iCrit * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[14]]);
        }
        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[13]))
        {
            score += (int)UnityEngine.Mathf.Floor(holyBeast.iDodge * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[13]]);
        }
        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[11]))
        {
            score += (int)UnityEngine.Mathf.Floor(holyBeast.iPoFang * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[11]]);
        }
        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[12]))
        {
            score += (int)UnityEngine.Mathf.Floor(holyBeast.iHit * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[12]]);
        }

        return score;
    }

    // 圣兽栏拖动
    public void HandleSpiritDrag(EnumDragType enumDragType, Props MoveProps, Props TargetProps)
    {
        // HighQuility: 精灵品质高的一方
        // LowQuility：精灵品质低的一方
        Props HighQuility;
        Props LowQuility;
        // Higher quality wins. On equal quality the higher iPropsLevel wins, and a level tie makes
        // TargetProps the high side; for example, two quality-3 spirits at level 5 give
        // HighQuility = TargetProps.
        if (MoveProps.iQuality > TargetProps.iQuality)
        {
            HighQuility = MoveProps;
            LowQuility = TargetProps;
        }
        else if (MoveProps.iQuality == TargetProps.iQuality)
        {
            if (MoveProps.iPropsLevel > TargetProps.iPropsLevel)
            {
                HighQuility = MoveProps;
                LowQuility = TargetProps;
            }
            else
            {
                HighQuility = TargetProps;
                LowQuility = MoveProps;
            }
        }
        else
        {
            HighQuility = TargetProps;
            LowQuility = MoveProps;
        }

        // The quality experience table is loaded on first use, since the dialog text below indexes
        // it.
        if (aSpiritQualityExp == null)
        {
            InitSpiritQualityExp();
        }
        // 高品质精灵名称及等级
        string strHighQuality = string.Empty;
        // A WuXing suffix is added only for big type iEnumBigType[9] with iThirdype from 1 to 5;
        // other spirits show only name and level.
        if (HighQuility.iBigType == PackageManager.iEnumBigType[9] && HighQuility.iThirdype > 0 && HighQuility.iThirdype <= 5)
        {
            strHighQuality = strWuXingName[HighQuility.iThirdype];
        }
        // 低品质精灵名称及等级
        string strLowQuality = string.Empty;
        if (LowQuility.iBigType == PackageManager.iEnumBigType[9] && LowQuility.iThirdype > 0 && LowQuility.iThirdype <= 5)
        {
            strLowQuality = strWuXingName[LowQuility.iThirdype];
        }
        string StrTitle1 = "【<color=" + Utils.ColorToHex(CommonText.textColors[(int)HighQuility.iQuality]) + ">" + HighQuility.strName + strHighQuality + "Lv" + HighQuility.iPropsLevel + "</color>】";
        // Each title is colored by textColors indexed with the spirit's quality. The exp shown
        // below is the low side's iCurExp plus the table entry for its quality; for example, 40
        // current exp and a table value of 100 show 140.
        string StrTitle2 = "【<color=" + Utils.ColorToHex(CommonText.textColors[(int)LowQuility.iQuality]) + ">" + LowQuility.strName + strLowQuality + "Lv" + LowQuility.iPropsLevel + "</color>】";
        // 可获经验
        string StrTitle4 = "<color=" + Utils.ColorToHex(CommonText.textColors[10]) + ">" + (LowQuility.iCurExp + aSpiritQualityExp[LowQuility.iQuality]) + "</color>";
        string StrNote = string.Empty;
        // The extra note appears only when both spirits share the same quality.
        if (HighQuility.iQuality == LowQuility.iQuality)
        {
            StrNote = "<color=red>\n\n（若存在极品精灵，则极品精灵将吞噬非极品精灵）</color>";
        }
        // UP2UP (and PA2UE, which compares equal) asks for confirmation. The question object keeps
        // the original MoveProps and TargetProps order, not the high/low order used for the text.
        if (enumDragType == EnumDragType.UP2UP)
        {
            HolyBeastSwallowQuestion hquestion = new HolyBeastSwallowQuestion();
            hquestion.SetSwallowData(enumDragType, MoveProps, TargetProps);
            QuestionGUI gui = new QuestionGUI(string.Format("{0}将吞噬{1}\n\n获得{2}经验{3}", StrTitle1, StrTitle2, StrTitle4, StrNote), hquestion, CommonText.str18middleStyles[2], -1);
            Control.guiManager.OpenGUI(gui);
        }
        else if (enumDragType == EnumDragType.UP2UE)
        {
            // Dropping onto an equip slot sends a change request with source 0, putting the moved
            // spirit's id into the target's position. The title strings built above are unused on
            // this path.
            Control.alphardSystemManager.ChangeEquipSpirit(true, iSelectHolyBeastType, TargetProps.iPosition, MoveProps.id, 0, null);
        }
        else if (enumDragType == EnumDragType.UP2E)
        {
            HolyBeastSwallowQuestion hquestion = new HolyBeastSwallowQuestion();
            hquestion.SetSwallowData(enumDragType, MoveProps, TargetProps);
            QuestionGUI gui = new QuestionGUI(string.Format("{0}将吞噬{1}\n\n获得{2}经验{3}", StrTitle1, StrTitle2, StrTitle4, StrNote), hquestion, CommonText.str18middleStyles[2], -1);
            Control.guiManager.OpenGUI(gui);
        }
        else if (enumDragType == EnumDragType.E2UE)
        {
            // E2UE and E2E both send the same position swap, from the moved spirit's iPosition to
            // the target's iPosition.
            Control.alphardSystemManager.MoveEquipSpirit(true, iSelectHolyBeastType, MoveProps.iPosition, TargetProps.iPosition, null);
        }
        else if (enumDragType == EnumDragType.E2E)
        {
            Control.alphardSystemManager.MoveEquipSpirit(true, iSelectHolyBeastType, MoveProps.iPosition, TargetProps.iPosition, null);
        }
        else if (enumDragType == EnumDragType.PA2E)
        {
            // PA2E gets the same confirmation dialog as UP2E.
            HolyBeastSwallowQuestion hquestion = new HolyBeastSwallowQuestion();
            hquestion.SetSwallowData(enumDragType, MoveProps, TargetProps);
            QuestionGUI gui = new QuestionGUI(string.Format("{0}将吞噬{1}\n\n获得{2}经验{3}", StrTitle1, StrTitle2, StrTitle4, StrNote), hquestion, CommonText.str18middleStyles[2], -1);
            Control.guiManager.OpenGUI(gui);
        }
    }

    // 精灵品质经验
    public void InitSpiritQualityExp()
    {
        if (aSpiritQualityExp == null)
        {
            // The local data file holds a short count followed by that many pairs of a short
            // quality and an int exp.
            FileIO fio = new FileIO("d", "ti_jingling_pinzhi_jingyan.dat", true);
            if (fio.CheckFile())
            {
                int count = fio.GetShort();
                // The array has count+1 slots and is indexed by quality, so qualities in the file
                // must lie from 0 to count; a count of 5 allows qualities 0 to 5.
                aSpiritQualityExp = new int[count + 1];
                for (int i = 0; i < count; i++)
                {
                    short iQuality = fio.GetShort();
                    int iExp = fio.GetInt();
                    aSpiritQualityExp[iQuality] = iExp;
                }
            }
            else
            {
                // If the file is missing, an 8-slot table of zeros is used, so the shown exp falls
                // back to iCurExp alone, and a tip reports the missing resource.
                aSpiritQualityExp = new int[8];
                for (int i = 0; i < aSpiritQualityExp.Length; i++)
                {
                    aSpiritQualityExp[i] = 0;
                }
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "本地资源丢失！", CommonText.textColors[9], false));
            }
            // The file is closed on both paths. The table is built only once per instance until
            // Reset clears it.
            fio.Close();
        }
    }

    /// <summary>
    /// 复位
    /// </summary>
    public void Reset()
    {
        // Cooling timers are removed from eventTimerManager before the array is dropped, so no
        // event remains registered for a discarded beast.
        if (aHolyBeast != null)
        {
            for (int i = 0; i < aHolyBeast.Length; i++)
            {
                if (aHolyBeast[i] != null && aHolyBeast[i].callSpiritCoolTimeEvent != null)
                {
                    Control.eventTimerManager.Del(aHolyBeast[i].callSpiritCoolTimeEvent);
                    aHolyBeast[i].callSpiritCoolTimeEvent = null;
                }
            }
        }
        // aTargetPlayerHolyBeast, the one-key flags and counter, iShowSelectGrid and the cost
        // values are not cleared here. The next OpenAlphardSystemGUI re-requests because
        // aHolyBeast is null.
        aHolyBeast = null;
        aGrowCost = null;
        aWuXingFactor = null;
        MoveSpirit = null;
        aSpiritQualityExp = null;
    }
}
