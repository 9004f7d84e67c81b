/*
 * Keeps the local player's state in static fields and exchanges messages with the server for many
 * player features: login and role selection, attributes, skills, teams, clans, arena rounds,
 * drops, dungeon counters, currencies and account binding. Most methods take an isReq flag. With
 * true they build a Message, write fields in the order the server expects and send it. With false
 * they read a reply whose first short is a result code: 0, or a listed positive code, means
 * success, and negative codes pick a tip opened through TipsInfoGUI. Login sends InitGame's
 * request; its reply feeds InitPlayer, which reads one long message in a fixed order through
 * InitPlayerAttribute, ReadPlayerAttrFromMsg, ReadTitles and InitQuickSkillItems before other
 * managers read their parts. Base attributes are kept in basicAttr so ModifyBasicAttr can apply
 * only the change in base values to player, while currency changes go through
 * AddOrReducePlayerValue, which caps them and produces tips via AddOrReduceTips.
 */
using System.Text;
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Almost all state sits in static fields (player, basicAttr, the skill arrays, the role lists and
/// lookups), so every instance and every other class share one copy. The instance fields are the
/// experience-refresh flag, the attack counter, the loading-tip table and its two bounds, fightTip
/// and currStoreState. The class's own code reaches the instance through Control.playerManager in
/// InitGame, InitPlayer and CreateRole.
/// </summary>
public class PlayerManager
{
    //玩家主体数据，这些数据可以从服务器实时获取
    public static Player player = new Player();
    //基础属性
    public static BasicAttr basicAttr = new BasicAttr();

    //玩家的游戏对象
    public static GameObject playerGameObject;
    //玩家状态
    public static PlayerState playerState;
    //玩家当前坐标
    public static Transform playerPos;
    //宠物管理
    public static PetManager petManager;
    //导师管理
    public static MentorshipManager mentorshipManager;
    //坐骑管理
    public static MountManager mountManager;
    //羽翼管理
    public static WingManager wingManager;
    //盗脉管理
    public static RelicDiggerManager relicDiggerManager;

    //上次退出时候所在的位置，用于断线重连
    public static float x;
    public static float z;

    public static bool isLoaded = false;
    /// <summary>
    /// Read by ModifyBasicAttr (true refills HP and MP instead of clamping them), PlayerLevelUp
    /// (true skips the basic attribute sync), HandleLearnSkill (true reopens the skill window),
    /// HandleInformAthleticsReady (true asks through a dialog instead of a notification) and
    /// HandleCompleteFuben (true drops the message unread). Reset sets it to true.
    /// </summary>
    public static bool isInScene = false;
    /// <summary>
    /// Set to true by the success reply in InitGuideScenePlayerData, right before the live skill
    /// data is backed up for that scene.
    /// </summary>
    public static bool isNeedRevertPlayerData = false;//是否需要切出副本时，还原玩家数据

    /// <summary>
    /// Creates the sub-managers into static fields, so building a second instance with this
    /// constructor replaces the ones every caller shares. The invitation list created here must
    /// exist before HandleInvite or RemoveInviteGUI iterate it, since neither checks it for null.
    /// </summary>
    public PlayerManager(Control control)
    {
        petManager = new PetManager();
        invitation = new List<InvitationGUI>();
        mentorshipManager = new MentorshipManager();
        mountManager = new MountManager();
        wingManager = new WingManager();
        relicDiggerManager = new RelicDiggerManager();
    }

    /// <summary>
    /// Leaves every static field as it is, including the sub-managers and the invitation list, so
    /// an instance built this way relies on an earlier call of the other constructor for those.
    /// </summary>
    public PlayerManager() { }

    //登陆账号
    public static string strLoginAccount;
    //登陆密码
    public static string strLoginPwd;
    //绑定手机号码
    public static string strBindingPhone;
    //绑定邮箱账号
    public static string strBindingEmail;

	//角色列表
    public static List<Role> AlreadyCreateRoleList;
    //可以被创建的武将列表
    public static List<Role> CanCreateRoleList;
    /// <summary>
    /// Role id of the last login. The role list reply sets it first; a successful role selection
    /// (InitGame) or role creation (CreateRole) then overwrites it, and InitGame passes it as text
    /// to DeviceInterface.FBPlugins.
    /// </summary>
    public static int lastLoginRole;
    /// <summary>
    /// Maximum role count from the role list reply, read as a single byte, so it lies between 0 and
    /// 255.
    /// </summary>
    public static int maxCreate;
    //创建角色武将预设体和出生同步对象
    public static Dictionary<string, GameObject> allRoleGameObjDic;
    /// <summary>
    /// Keyed by general name, not role id. InitRoleList adds one entry per creatable general and
    /// adds a created role only when its general name is not yet a key; ChangeModelToShow looks
    /// entries up by the same string it uses for allRoleGameObjDic.
    /// </summary>
    public static Dictionary<string, CreateRoleSyncState> allRoleBornSyncState;
    //当期显示角色GameObject
    public static GameObject curShowRoleGameObj;
    /// <summary>
    /// Position and Euler rotation shared by every role model on the select and create screens.
    /// InitRoleList copies them into each Role, and ChangeModelToShow reapplies them each time a
    /// model is shown or hidden.
    /// </summary>
    public static Vector3 vectPos;
    public static Vector3 vectDir;
    //玩家他人装备
    public static Props[] otherPlayerEquip;
    /// <summary>
    /// Filled by RequestOtherPlayerData together with otherPlayerEquip: one entry per partner card,
    /// in reply order.
    /// </summary>
    public static Props[] otherPlayerSecondGeneral;
    /// <summary>
    /// Indexed by fashion slot. Entry j is pre-built with iSecondType j + 1 and replaced by the
    /// received item whose iSecondType names that slot.
    /// </summary>
    public static Props[] otherPlayerFashionDress;

    //他人属性
    public static Player otherPlayerAttr;
    
    /// <summary>
    /// Set by PlayerLevelUp whenever a level-up message arrives. It is cleared by
    /// UpdatePlayerLevelExp's success reply, or when an experience gain sends that request. While
    /// it is set, the next experience gain is clamped to the threshold and a fresh value is
    /// requested from the server.
    /// </summary>
    private bool isNeedUpdatePlayerExp;   // 是否需要更新玩家经验

    /// <summary>
    /// Attack id sent with each attack request. It counts up to 10000 and then wraps to 0, and the
    /// server echoes it in an invalid-attack reply so the client can tell which attack was
    /// rejected.
    /// </summary>
    private int iAttackNumber;//攻击编号
    
    /// <summary>
    /// An entry's position in this array is its iIndex, the slot index sent to the server in skill
    /// requests and stored in skillEquip. InitQuickSkillItems builds the array from the login
    /// message, and the guide scene temporarily overwrites entries.
    /// </summary>
    public static SkillData[] initiativeSkillData;//主动技能数据
    /// <summary>
    /// Only HandleGetPassiveSkill fills this, so it is null until that reply arrives; each method
    /// in this class that reads it checks for null first.
    /// </summary>
    public static SkillData[] normalPassiveSkillData;//被动技能数据
    /// <summary>
    /// Counts of skills whose canLevelUp came out true in the last CheckSkillLevelUpCondition run;
    /// that method zeroes both before counting.
    /// </summary>
    public static int iCanLevelUpInitiativeSkillCount;
    /// <summary>
    /// Passive counterpart of the count above, recomputed in the same pass.
    /// </summary>
    public static int iCanLevelUpNormalPassiveeSkillCount;

    /// <summary>
    /// Five action-bar slots. Each holds an index into initiativeSkillData, or -1 when empty, while
    /// the skill itself keeps the matching slot number in iEquipPos.
    /// </summary>
    public static int[] skillEquip;//已装备技能
    /// <summary>
    /// Set once a non-empty passive skill list has been parsed; a reply with no entries leaves it
    /// unchanged.
    /// </summary>
    public static bool hadGetPassiveSkillData;//是否已经获取被动技能数据

    //引导使用的数据
    public static SkillData[] initiativeSkillDataBack;
    /// <summary>
    /// Plain copy of skillEquip taken by BackUpSkillData; RecoverSkillData copies it back element
    /// by element into a new array.
    /// </summary>
    public static int[] skillEquipBack;
    /// <summary>
    /// Set in CreateRole's success reply just before it requests InitGame. InitGame's reply clears
    /// it and takes the new-role path, which opens a story or the local guide instead of requesting
    /// the saved scene.
    /// </summary>
    public static bool isCreateNewRole;

    /// <summary>
    /// Highest level that loading tips are indexed for. Tip ranges with no end, or with a start
    /// above this, get this as their end.
    /// </summary>
    private int iTipsMaxLevel = 70;

    /// <summary>
    /// How many levels above the current one the loading-tip table is filled for at login; at level
    /// 25 levels 25 through 35 get entries.
    /// </summary>
    private int iTipsLevelSpace = 10;

    /// <summary>
    /// Maps a level to its loading tips. It is null until GetLoadingTips(true, ...) finds the tip
    /// file, and again after Reset. GetLoadingTips(false, ...) reads it without a null check, so
    /// the login call must come first.
    /// </summary>
    private Dictionary<int, List<string>> allTipsByLevel = null;

    /// <summary>
    /// Text for the fight invitation flow, replaced on each handled outcome of HandleFightInvite
    /// and HandleReplyFightInvite.
    /// </summary>
    public string fightTip = string.Empty;

    /// <summary>
    /// Open invitation windows. HandleInvite lets an existing window absorb a new invitation before
    /// adding one, and RemoveInviteGUI drops matching or null entries.
    /// </summary>
    public static List<InvitationGUI> invitation;
    /// <summary>
    /// Rename history from RequestModifyNameList; a reply with zero records keeps the previous
    /// list.
    /// </summary>
    public static List<ModifyName> lModifyNameRecord;
    //主角情况下，购物状态
    public StroeState currStoreState;

    /// <summary>
    /// One rename history record, filled field by field from the server reply.
    /// </summary>
    public class ModifyName
    {
 	    /// <summary>
 	    /// Record type byte: 1, 2 and 3 get a display label in strType, and any other value leaves
 	    /// strType null.
 	    /// </summary>
 	    public int type;
 	    public string strType;
 	    public string strOldName;
 	    public string strNewName;
    }
    public void InitGame(bool isReq = true, Message reMsg = null)
    {
        // Request half: sends the chosen role id, narrowed to int, and calls EnableSendingStatus
        // with the matching reply type, as the other login-flow requests do.
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_SELECT_ROLE);
            msg.PutInt((int)player.id);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.S_2_C_SELECT_ROLE);
        }
        else
        {
            // Reply half: a null message is ignored without a tip.
            if (reMsg != null)
            {
                string strErrorTips = null;
                // The first short is the result. Only 0 goes on to read scene and role data; the
                // other listed codes pick a tip text.
                short result = reMsg.GetShort();
                switch (result)
                {
                    case 0:
                        // Order matters: the server scene id, sent as a long and kept as an int,
                        // comes before the role id, and InitPlayer then reads the rest of the same
                        // message.
                        SceneManager.serverSceneID = (int)reMsg.GetLong();
                        player.id = reMsg.GetLong();
                        // lastLoginRole keeps the id as an int, while player.id stays a long.
                        lastLoginRole = (int)player.id;
                        Control.messageHandler.SetRoleID(player.id);
                        // Must run before GetLoadingTips, which reads player.iLevel that this call
                        // sets, and before anything else reads this message, since InitPlayer
                        // consumes every remaining field.
                        Control.playerManager.InitPlayer(reMsg);
                        // true builds the level-to-tips table from the local tip file and sets the
                        // tips for the current level.
                        GetLoadingTips(true, player.iLevel);
                        // Local data loads that run once per successful role selection, after the
                        // player data is in place.
                        Control.npcManager.LoadNPCTalksFromDat();
                        Control.tipsGuildManager.LoadData();
                        Control.skillManager.LoadResources();
                        Control.sevenStarManager.LoadSevenStarPos();                        
                        Control.sceneManager.GetMigrateData();

                        // New-role path: looks for the first story entry whose iGuanQiaID is -1.
                        // Finding one closes all windows and opens that story; otherwise the local
                        // guide runs and guide data is requested.
                        if (isCreateNewRole)
                        {
                            // Cleared first, so a later selection in the same session takes the
                            // normal scene path.
                            isCreateNewRole = false;
                            bool isHad = false;
                            if (GameStoryManager.aStoryInfos != null)
                            {
                                for (int i = 0; i < GameStoryManager.aStoryInfos.Length; i++)
                                {
                                    if (GameStoryManager.aStoryInfos[i] != null)
                                    {
                                        if (GameStoryManager.aStoryInfos[i].iGuanQiaID == -1)
                                        {
                                            Control.guiManager.CloseAllGUI();
                                            Control.guiManager.OpenGUI(new GameStroyGUI(GameStoryManager.aStoryInfos[i]));
                                            isHad = true;
                                            // Only the first matching story opens.
                                            break;
                                        }
                                    }
                                }
                            }
                            if (!isHad)
                            {
                                Control.sceneManager.HandleLoginFuben(true, -1, null);//执行本地引导(每次登陆引导都会执行，擅自不修改之前规则)
                                // Guide data is requested only on this no-story path.
                                Control.guideSceneManager.InitGuideData();//从服务器拉去玩家引导数据与处理判断
                            }
                        }
                        else
                        {
                            // Existing roles go straight to the scene id the server named at the
                            // top of this reply.
                            Control.sceneManager.ReqSceneData(SceneManager.serverSceneID);
                        }

                        {
                            // Runs on both paths after the scene step. It reports the role id,
                            // name, level and the current login server's id and name to the device
                            // layer.
                            DeviceInterface.TransData(player.id.ToString(),
                            player.strName,
                            player.iLevel.ToString(),
                            MessageHandler.serverList.GetCurLoginSever().id.ToString(),
                            MessageHandler.serverList.GetCurLoginSever().name, string.Empty);

                            DeviceInterface.FBPlugins(Control.messageEvents.serverID, lastLoginRole.ToString(), string.Empty);
                        }
                        break;
                    case 1:
                        strErrorTips = "版本兼容！";
                        break;
                    case 2:
                        strErrorTips = "版本过期！";
                        break;
                    case -1:
                        strErrorTips = "初始化同步数据错误！";
                        break;
                    case -2:
                        strErrorTips = "服务器暂不可用！";
                        break;
                    case -3:
                        strErrorTips = "您的角色已经被GM禁止登录,请稍后再试！";
                        break;
                    case -4:
                        strErrorTips = "请重试！";
                        break;
                    // Unlisted codes leave strErrorTips null, so no tip opens.
                    default:
                        break;
                }
                if (strErrorTips != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strErrorTips, CommonText.textColors[9], false));
                }
            }
        }
    }

    /// <summary>
    /// Parses the player part of the role-selection reply in strict order. Each reader below
    /// advances the same message, so inserting, removing or reordering a read shifts every field
    /// after it. The attribute block comes first, then size, appearance values, titles, the main
    /// general card, skills, bag, worn equipment, fashion, the strengthen cost type and the
    /// lucky-store flag.
    /// </summary>
    public void InitPlayer(Message msg)
    {
        //把相应数据存起来
        InitPlayerAttribute(msg);
        // fSize follows the attribute block and is not part of ReadPlayerAttrFromMsg, so the
        // level-up and attribute-refresh replies do not carry it.
        player.fSize = msg.GetFloat();

        //读取变身或着星卡效果
        player.iGoldenGeneral = msg.GetByte();
        // Strengthen level is a short read between two single bytes.
        player.iEnhancedLevel = msg.GetShort();
        player.iSpirit = msg.GetByte();

        //主角成就称号
        ReadTitles(msg);

        // The general manager reads its own part of the message here, and it must end exactly
        // where the skill block begins.
        Control.generalManager.InitMainGeneralCard(msg);

        //读取技能数据
        InitQuickSkillItems(msg);

        //背包数据
        Control.packageManager.InitPackageData(msg);

        //武将带上的装备
        Control.equipmentManager.InitDressEquipment(msg);

        //角色的时装
        Control.equipmentManager.InitFashionDress(msg);

        // Static on EquipmentManager, so every equipment view sees the same cost type.
        EquipmentManager.iStrengthenCostType = msg.GetShort();

        //添加本地购物
        byte iLuckBusines = msg.GetByte();
        // The byte is passed through as read; what it means is up to the business manager.
        Control.businessManager.SetLuckyStoreOpenFlag(iLuckBusines);
        // These two calls take no message data and use the (true, null) argument shape this class
        // uses for its own requests.
        CSBattleManager.InitActivitiesList(true, null);
        GuildManager.GetGuildBaseParam(true, null);

        // Last step, after all reads, so the binding reminder appears once the player is loaded.
        Control.playerManager.CheckAccountBinding();

    }

    //初始化设置玩家主属性
    private void InitPlayerAttribute(Message msg)
    {
        // Reads the head of the player record: model, icon, name, each currency as an int, the
        // officer rank and general type as shorts, and then the shared attribute block.
        player.strModel = msg.GetString();
        // The base skin texture name is derived: model "m01" gives "m01_tietu". InitRoleList and
        // RoleExitGame build default fashion models the same way.
        player.strBaseSkinTex = player.strModel + "_tietu";
        player.strIcon = msg.GetString();
        // Loads the portrait at 60 by 60; Reset frees it by strIcon.
        player.texPhoto = Resource.GetIcon(player.strIcon,60,60,false,false);
        player.strName = msg.GetString();
        player.iGold = msg.GetInt();
        player.iIngot = msg.GetInt();
        player.iJiangHun = msg.GetInt();
        player.iShengWang = msg.GetInt();
        player.iYinPiao = msg.GetInt();
        player.iYueLi = msg.GetInt();
        player.iTiLi = msg.GetInt();
        player.iBaseTiLi = msg.GetInt();
        player.iMaxTiLi = msg.GetInt();
        player.iZhuFu = msg.GetInt();
        player.iLingLi = msg.GetInt();
        // Rank is a short while the values around it are ints; it is mirrored into
        // OfficerManager.iOFCLevel.
        player.iGuanZhi = msg.GetShort();
        OfficerManager.iOFCLevel = player.iGuanZhi;
        player.iJiangLing = msg.GetInt();
        player.iNingJing = msg.GetInt();
        player.iQianCheng = msg.GetInt();
        player.iShengLing = msg.GetInt();
        player.iGeneralType = msg.GetShort();
        // Zeroed so that CheckPlayerZhanLiChange, reached through ReadPlayerAttrFromMsg, skips the
        // fight GUI change notice during loading.
        player.iPlayerStoreZhanLi = 0;
        ReadPlayerAttrFromMsg(msg);
        // The freshly computed total becomes the baseline that later changes are compared against.
        player.iPlayerStoreZhanLi = player.iPlayerTotalZhanLi;
    }
    //备份技能数据
    public void BackUpSkillData()
    {
        // Deep-copies each active skill through SkillData.Clone and copies the slot array, so the
        // guide scene can overwrite the live entries and RecoverSkillData can restore them. Both
        // live arrays must be non-null.
        initiativeSkillDataBack = new SkillData[initiativeSkillData.Length];
        for (int i = 0; i < initiativeSkillData.Length; i++)
        {
            initiativeSkillDataBack[i] = SkillData.Clone(initiativeSkillData[i]);
        }

        skillEquipBack = new int[skillEquip.Length];
        for (int i = 0; i < skillEquip.Length; i++)
        {
            skillEquipBack[i] = skillEquip[i];
        }
    }
    //还原技能数据
    public void RecoverSkillData()
    {
        // Rebuilds both live arrays from the backup with fresh clones, so the backup stays intact
        // and can be restored again. BackUpSkillData must have run first, or the backup arrays are
        // null.
        initiativeSkillData = new SkillData[initiativeSkillDataBack.Length];
        for (int i = 0; i < initiativeSkillDataBack.Length; i++)
        {
            initiativeSkillData[i] = SkillData.Clone(initiativeSkillDataBack[i]);
        }
        skillEquip = new int[skillEquipBack.Length];
        for (int i = 0; i < skillEquipBack.Length; i++)
        {
            skillEquip[i] = skillEquipBack[i];
        }
    }
    //判断技能是否有可升级或者被动技能有可学习的
    public void CheckSkillLevelUpCondition()
    {
        // Recomputes every skill's canLevelUp and requirement colours from the player's current
        // level, gold and iYueLi. It then updates both counters and pushes one flag per skill, in
        // array order, to PlayerSkillDataGUI.
        iCanLevelUpInitiativeSkillCount = 0;
        iCanLevelUpNormalPassiveeSkillCount = 0;

        // One list serves both passes. It is cleared between them so the passive status array
        // holds only passive flags.
        List<bool> buffer = new List<bool>();
        if (initiativeSkillData != null)
        {
            // Entries must be non-null here, since the loop reads their fields directly.
            foreach (SkillData item in initiativeSkillData)
            {
                // Each requirement colour starts at 2 and a failed check turns only its own colour
                // to 9; canLevelUp starts true and any failed check clears it.
                item.iLevelColor = item.iMoneyColor = item.iYuliColor = 2;
                item.canLevelUp = true;
                // iLevelNeed -1 blocks levelling without changing a colour, because the level
                // check below does not fire for -1 when the player's level is 0 or more.
                if (item.iLevelNeed == -1)
                {
                    item.canLevelUp = false;
                }

                // Worked case: iLevelNeed 30 at level 25 sets iLevelColor 9; 500 gold needed with
                // 800 held keeps iMoneyColor 2; canLevelUp ends false and the counter is not
                // raised.
                if (item.iLevelNeed > player.iLevel)
                {
                    item.canLevelUp = false;
                    item.iLevelColor = 9;
                }
                if (item.iGoldNeed > player.iGold)
                {
                    item.canLevelUp = false;
                    item.iMoneyColor = 9;
                }
                if (item.iYueLiNeed > player.iYueLi)
                {
                    item.canLevelUp = false;
                    item.iYuliColor = 9;
                }
                // Three state checks also have to pass: the skill is learned, the server still
                // allows upgrading (isCanLevelUpSkill), and the requirement checks above
                // succeeded.
                item.canLevelUp = item.isLearn && item.canLevelUp && item.isCanLevelUpSkill;

                iCanLevelUpInitiativeSkillCount += item.canLevelUp ? 1 : 0;
                buffer.Add(item.canLevelUp);
            }
            // Called only when the array exists, so a null list leaves the window's previous
            // status.
            PlayerSkillDataGUI.SetInitiativeSkillStatus(buffer.ToArray());
        }
        buffer.Clear();

        // Same rules for passive skills, feeding the passive counter and the passive status array.
        if (normalPassiveSkillData != null)
        {
            foreach (SkillData item in normalPassiveSkillData)
            {
                item.iLevelColor = item.iMoneyColor = item.iYuliColor = 2;
                item.canLevelUp = true;
                if (item.iLevelNeed == -1)
                {
                    item.canLevelUp = false;
                }

                if (item.iLevelNeed > player.iLevel)
                {
                    item.canLevelUp = false;
                    item.iLevelColor = 9;
                }
                if (item.iGoldNeed > player.iGold)
                {
                    item.canLevelUp = false;
                    item.iMoneyColor = 9;
                }
                if (item.iYueLiNeed > player.iYueLi)
                {
                    item.canLevelUp = false;
                    item.iYuliColor = 9;
                }
                item.canLevelUp = item.isLearn && item.canLevelUp && item.isCanLevelUpSkill;

                iCanLevelUpNormalPassiveeSkillCount += item.canLevelUp ? 1 : 0;
                buffer.Add(item.canLevelUp);
            }
            PlayerSkillDataGUI.SetNormalPassiveSkillStatus(buffer.ToArray());
        }
    }

    //引导请求玩家数据
    public void InitGuideScenePlayerData(bool isReq, Message reMsg)
    {
        // The request sends only the command. The reply replaces the equipped skill layout with
        // the guide scene's and keeps the real one in the backup.
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_GUIDE_PLAYER_DATA);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.S_2_C_GUIDE_PLAYER_DATA);
        }
        else
        {
            if (reMsg != null)
            {
                string str = null;
                short result = reMsg.GetShort();
                switch (result)
                {
                    case 0:
                        // Marks that the real data must be restored after the guide scene; the
                        // backup is taken before any slot changes.
                        isNeedRevertPlayerData = true;
                        BackUpSkillData();//备份当前技能数据
                        // All five slots start empty, so only the slots named in the reply are
                        // filled.
                        skillEquip = new int[5];
                        for (int i = 0; i < skillEquip.Length; i++)
                        {
                            skillEquip[i] = -1;
                        }

                        // Count of guide skills. Entries at this index and above keep their real
                        // data, and the count must not exceed initiativeSkillData.Length.
                        int length = reMsg.GetShort();

                        for (int i = 0; i < length; i++)
                        {
                            // Only id, icon and slot are replaced; name, level and costs stay
                            // those of the real skill at the same index.
                            initiativeSkillData[i].iSkillId = reMsg.GetInt();
                            initiativeSkillData[i].strIcon = reMsg.GetString();
                            byte iPos = reMsg.GetByte();
                            initiativeSkillData[i].iEquipPos = iPos;
                            // Slot bytes 0 to 4 store this index in skillEquip; any other byte
                            // marks the skill unequipped with -1.
                            if (iPos >= 0 && iPos < skillEquip.Length)
                            {
                                skillEquip[iPos] = i;
                            }
                            else
                            {
                                initiativeSkillData[i].iEquipPos = -1;
                            }
                        }
                        // Action skills and icons are rebuilt after the slot table is complete;
                        // the icons load without gray copies.
                        playerState.InitActionSkills();
                        LoadInitiativeSkillIcons(false);
                        break;
                    case -1:
                        str = "初始化引导场景角色数据失败！";
                        break;
                    case -2:
                        str = "初始化引导场景角色数据，服务器错误！";
                        break;
                    default:
                        break;
                }
                if (str != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, str, CommonText.textColors[9], false));
                }
            }
        }
    }


    //成就称号
    private void ReadTitles(Message msg)
    {
        // Title count is a short and the array is rebuilt from it; each title is a type byte
        // followed by an icon name.
        int length = msg.GetShort();
        player.allTitles = new Title[length];
        for (int i = 0; i < length; i++)
        {
            player.allTitles[i] = new Title();
            player.allTitles[i].titleType = (TitleType)msg.GetByte();
            player.allTitles[i].strIcon = msg.GetString();
            // When the icon loads, its rect is the texture size scaled by Utils.imageScaleX and
            // imageScaleY: a 64 by 32 icon at scale 1.5 gives 96 by 48. A missing icon leaves the
            // default rect.
            player.allTitles[i].tex = Resource.GetIcon(player.allTitles[i].strIcon, 60, 60, false, false);
            if (player.allTitles[i].tex)
            {
                player.allTitles[i].rect = new Rect(0, 0, player.allTitles[i].tex.width, player.allTitles[i].tex.height);
                player.allTitles[i].rect.width *= Utils.imageScaleX;
                player.allTitles[i].rect.height *= Utils.imageScaleY;
            }

        }
    }

    /// <summary>
    /// Refreshes the VIP badge from VIPManager's level; a level of 0 or below leaves the current
    /// badge untouched.
    /// </summary>
    public void ChangeVipShow()
    {
        if (VIPManager.iPlayerVIPLevel > 0)
        {
            player.iVipLevel = VIPManager.iPlayerVIPLevel;
            // The old badge is freed under its previous name before strVip changes; after the
            // change the old name would no longer be known.
            if (player.vipTex)
            {
                Resource.FreeIcon(player.strVip);
            }

            // The icon name is built from the level: level 3 gives "vip_3".
            player.strVip = "vip_" + player.iVipLevel;
            player.vipTex = Resource.GetIcon(player.strVip, 60, 60, false, false);
            if (playerState != null)
            {
                // playerState may not exist yet during login, so the badge rect is updated only
                // when it does.
                playerState.SetVipShowRect();
            }
          
        }

    }

    /// <summary>
    /// Rebuilds player.strFashion from worn fashion items, keyed by each item's iSecondType cast to
    /// ExtraVisual, with the item's model as value.
    /// </summary>
    public void AddFasionData(Props[] dress)
    {
        // A null or empty array returns before the dictionary is touched, so the previous fashion
        // map stays.
        if (dress == null || dress.Length < 1)
        {
            return;
        }
        
        player.strFashion = new Dictionary<ExtraVisual, string>();

        foreach (Props dr in dress)
        {
            // Skips empty slots: null entries, id -1, and items whose iLimitTime is 0.
            if (dr == null || dr.id == -1 || dr.iLimitTime == 0)
            {
                continue;
            }
            ExtraVisual key = (ExtraVisual)dr.iSecondType;
            // When two items share a type the later one wins, since its model is assigned after
            // the key is ensured.
            if (!player.strFashion.ContainsKey(key))
            {
                player.strFashion.Add(key, null);
            }

            player.strFashion[key] = dr.strModel;
        }
    }

    /// <summary>
    /// Reads the canLevelUp flags left by the last CheckSkillLevelUpCondition run without
    /// recomputing them, so the answer reflects the player's state at that run. ESpecialPassive
    /// returns false, as does a null or empty array.
    /// </summary>
    public bool IsExistCanLevelUpSkill(SkillType type)
    {
        switch (type)
        {
            case SkillType.EInitiative:
                if (initiativeSkillData == null || initiativeSkillData.Length <= 0)
                {
                    return false;
                }

                foreach (var item in initiativeSkillData)
                {
                    if (item.canLevelUp)
                    {
                        return true;
                    }
                }
 
                break;
            case SkillType.ENormalPassive:
                if (normalPassiveSkillData == null || normalPassiveSkillData.Length <= 0)
                {
                    return false;
                }

                foreach (var item in normalPassiveSkillData)
                {
                    if (item.canLevelUp)
                    {
                        return true;
                    }
                }

                break;
            case SkillType.ESpecialPassive:
                break;
        }
        return false;
    }

    //技能初始数据初始化
    private void InitQuickSkillItems(Message msg)
    {
        // Skill count is a short; zero or negative leaves initiativeSkillData and skillEquip as
        // they were.
        int length = msg.GetShort();
        if (length > 0)
        {
            initiativeSkillData = new SkillData[length];
            // Five equip slots, all empty (-1) until a skill claims one.
            skillEquip = new int[5];
            for (int i = 0; i < skillEquip.Length; i++)
            {
                skillEquip[i] = -1;
            }

            for (int i = 0; i < length; i++)
            {
                if (i >= initiativeSkillData.Length)
                {
                    break;
                }

                // The array position doubles as iIndex, the slot index later sent with skill
                // requests.
                initiativeSkillData[i] = new SkillData();
                initiativeSkillData[i].iIndex = (byte)i;
                initiativeSkillData[i].type = SkillType.EInitiative;
                initiativeSkillData[i].iSkillId = msg.GetInt();
                initiativeSkillData[i].strName = msg.GetString();
                initiativeSkillData[i].strIcon = msg.GetString();

                initiativeSkillData[i].iLevel = msg.GetByte();
                // Flags arrive as bytes compared with 1.
                initiativeSkillData[i].isCanLevelUpSkill = msg.GetByte() == 1;
                initiativeSkillData[i].canChangePos = msg.GetByte() == 1;

                initiativeSkillData[i].learnType = (LearnType)msg.GetByte();
                // Inverted flag: a byte of 1 means not learned, any other value means learned.
                initiativeSkillData[i].isLearn = !(msg.GetByte() == 1);

                // Equip slot byte: 2 stores this index in skillEquip[2], while 5 or more marks the
                // skill unequipped with -1. If two skills name the same slot, skillEquip keeps the
                // later index.
                byte pos = msg.GetByte();

                initiativeSkillData[i].iEquipPos = pos;

                if (pos >= 0 && pos < skillEquip.Length)
                {
                    skillEquip[pos] = i;
                }
                else
                {
                    initiativeSkillData[i].iEquipPos = -1;
                }
                initiativeSkillData[i].strDes = msg.GetString();

                // Next-level requirements: level as a short, gold and iYueLi as ints.
                // CheckSkillLevelUpCondition compares them with the player's values.
                initiativeSkillData[i].iLevelNeed = msg.GetShort();
                initiativeSkillData[i].iGoldNeed = msg.GetInt();
                initiativeSkillData[i].iYueLiNeed = msg.GetInt();
                initiativeSkillData[i].strUpDes = msg.GetString();
            }
        }
    }

    /// <summary>
    /// Linear search by icon name that returns the first matching index. When nothing matches it
    /// returns 0, the same value a match on the first skill gives. initiativeSkillData must be
    /// non-null.
    /// </summary>
    public int GetQuickSkillIndex(string skill)
    {
        for (int i = 0; i < initiativeSkillData.Length; i++)
        {
            if (initiativeSkillData[i].strIcon == skill)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// True when the player has an athletics team, is in a group of more than one, or the scene's
    /// bigType is one of the listed values; any one condition is enough.
    /// </summary>
    public bool CanIntoSpectatorMode()
    {
        return Control.athleticsManager.MyTeamCount > 0 || Control.groupManager.Count > 1 ||
            Control.sceneManager.bigType == 13 || Control.sceneManager.bigType == 14 ||
            Control.sceneManager.bigType == 15 || Control.sceneManager.bigType == 16 ||
            Control.sceneManager.bigType == 17 || Control.sceneManager.bigType == 23;
    }

    /// <summary>
    /// A missing playerState counts as dead, so callers get true before the player's state object
    /// exists.
    /// </summary>
    public bool IsLocalPlayerDeath()
    {
        if (playerState == null)
        {
            return true;
        }
        return playerState.IsDead;
    }

    //请求玩家属性
    public void UpdatePlayerAttribute(bool isReq, Message reMsg)
    {
        // The request sends only the command and, unlike the login-flow requests, does not call
        // EnableSendingStatus.
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_REQUEST_PLAYER_ATTRIBUTE);
            msg.Send();
        }
        else
        {
            if (reMsg != null)
            {
                string str = null;
                short result = reMsg.GetShort();
                switch (result)
                {
                    case 0:
                        // Without the level-up flag, HP and MP are refilled only when isInScene is
                        // true (inside ModifyBasicAttr); otherwise they are clamped to the new
                        // maxima.
                        ReadPlayerAttrFromMsg(reMsg);
                        break;
                    case -1:
                        str = "获取玩家属性数据，失败！";
                        break;
                    case -2:
                        str = "获取玩家属性数据，服务器错误！";
                        break;
                    default:
                        break;
                }
                if (str != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, str, CommonText.textColors[9], false));
                }
            }
        }
    }

    /// <summary>
    /// Handles the server's level-up push: it reads the new stamina and the attribute block, then
    /// refreshes every view whose contents depend on level.
    /// </summary>
    public void PlayerLevelUp(Message msg)
    {
        if (msg != null)
        {
            // Set before the result is checked, so even a failed message or one for another role
            // makes the next experience gain clamp and re-request experience.
            isNeedUpdatePlayerExp = true;
            string str = null;
            Int16 result = msg.GetShort();

            switch (result)
            {
                case 0:
                    //玩家升级获取玩家数据成功,如果修改了升级时服务端属性推送
                    //判断是否与旧的属性变化，并取得相应的值
                    int id = msg.GetInt();
				    // Stamina gain is the new total minus the held one: 50 held and 80 received
				    // gives 30. It is computed before the id check but applied only for the local
				    // player.
				    int tili = msg.GetInt();
                    int tiliAdd = tili - player.iTiLi;
                    // A message for another role returns here, leaving the rest of the message
                    // unread.
                    if (player.id != id)
                    {
                        return;
                    }

                    // Goes through AddOrReducePlayerValue, so the gain is capped at iMaxTiLi and a
                    // chat tip is produced.
                    AddOrReducePlayerValue(EnumPlayerValue.TiLi, tiliAdd);

                    // Saved before ReadPlayerAttrFromMsg overwrites player.iLevel through
                    // ModifyBasicAttr.
                    player.iOldLevel = player.iLevel;
                    // The level-up flag refills HP and MP to the new maxima and clears the fight
                    // GUI's death warning.
                    ReadPlayerAttrFromMsg(msg, true);

                    // Partner slot count: -1 means unchanged. Otherwise the first N
                    // SecondaryGeneralCard entries are scanned, N must not exceed that array, and
                    // each placeholder with id -2 becomes an empty Props; any such change opens
                    // the congratulation tip once.
                    short nEndSencondGeneralCount = msg.GetShort();
                    if (nEndSencondGeneralCount != -1)
                    {
                        bool bFlag = false;
                        if (Control.generalManager.SecondaryGeneralCard != null)
                        {
                            for (int i = 0; i < nEndSencondGeneralCount; i++)
                            {
                                if (Control.generalManager.SecondaryGeneralCard[i].id == -2)
                                {
                                    Control.generalManager.SecondaryGeneralCard[i] = new Props();
                                    bFlag = true;
                                }
                            }
                        }
                        if (bFlag)
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("恭喜您，现在可以携带 {0} 个武将了！", nEndSencondGeneralCount), false));
                        }
                    }

                    ChooseTrialsGUI.CheckCrossingState();
                    ChooseTowerGUI.CheckCrossingState();
                    ChooseLimitTowerGUI.CheckCrossingState();
                    mentorshipManager.InitSelfMentorship();

                    //修改背包道具状态
                    if (PackageManager.packageProps != null)
                    {
                        bool isNeedShowTips = false;
                        // Item-use tips are only collected for levels 16 to 54, since both bounds
                        // are exclusive.
                        if (player.iLevel > 15 && player.iLevel < 55)
                        {
                            isNeedShowTips = true;
                        }
                        List<Props> canUsePropList = new List<Props>();
                        for (int i = 0; i < PackageManager.packageProps.Length; i++)
                        {
                            // Usability depends on level, so bag, store and warehouse items are
                            // all rechecked; only bag items of big type
                            // PackageManager.iEnumBigType[1] feed the tip list.
                            PackageManager.packageProps[i].isCanBeUse = Control.packageManager.CheckPropsCanBeUse(PackageManager.packageProps[i]);
                            if(isNeedShowTips && PackageManager.packageProps[i].isCanBeUse && PackageManager.packageProps[i].iBigType == PackageManager.iEnumBigType[1])
                            {
                                canUsePropList.Add(PackageManager.packageProps[i]);
                            }
                        }
                        if (canUsePropList.Count > 0)
                        {
                            Control.tipsGuildManager.CheckPropTips(canUsePropList);
                        }
                    }

                    if (PackageManager.storePackageProps != null)
                    {
                        for (int i = 0; i < PackageManager.storePackageProps.Length; i++)
                        {
                            PackageManager.storePackageProps[i].isCanBeUse = Control.packageManager.CheckPropsCanBeUse(PackageManager.storePackageProps[i]);
                        }
                    }

                    if (PackageManager.warehouseProps != null)
                    {
                        for (int i = 0; i < PackageManager.warehouseProps.Length; i++)
                        {
                            PackageManager.warehouseProps[i].isCanBeUse = Control.packageManager.CheckPropsCanBeUse(PackageManager.warehouseProps[i]);
                        }
                    }

                    AlphardSystemManager.isNeedUpdateAlphardData = true;
                    //升级声音字段
                    Control.audioManager.PlayUISound("ui/sg_yx_shengji", false);
                    // The effect is shown for the actor whose id was read at the top of this
                    // message.
                    ResultantManager.DisplayLevelUpEffect(id);
                    Control.fightGUI.UpdateButtons();
                    Control.fightGUI.CheckTipsGuild(1);
                    // Outside isInScene the basic attributes are also synced for the current scene
                    // under the same id.
                    if (!isInScene)
                    {
                        Control.actorManager.HandleBasicAttrSync(true, SceneManager.sceneID, id, null);
                    }
                    Control.signInManager.GetMaxCiShu();//计算签到天数
                    // false reuses the login-time tip table for the new level, so that table must
                    // already exist.
                    GetLoadingTips(false, player.iLevel);
                    Control.tipsGuildManager.CheckUseLevelBox(player.iLevel);
                    Control.businessManager.FreeNPCandStoreSellList();//升级释放npc或者旧商店购物列表的使用交易状态
                    Control.scheduleHelperManager.LevelUpUpdate();//升级刷新日程图标
                    Control.taskManager.LevelUpUpdateBranchTask(player.iLevel);
				
                    // Reported only when the new level equals 10.
                    if (player.iLevel == 10)
                    {
                        DeviceInterface.EventCount("level10", string.Empty);//统计等级为10的玩家
                    }

                    //更新玩家渠道的属性
                    Statistics.SetLevel(player.iLevel);
 
                    break;
                case -1:
                    str = "角色升级，获取玩家数据失败！";
                    break;
                case -2:
                    str = "角色升级，服务器错误！";
                    break;
                default:
                    break;
            }
            if (str != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, str, CommonText.textColors[9], false));
            }
        }
    }

    /// <summary>
    /// Replaces the loading tips with a server-supplied list; a nonzero result or a count of 0
    /// keeps the current tips.
    /// </summary>
    public void GetLoadingTips(Message msg)
    {
        if (msg != null)
        {
            short result = msg.GetShort();
            if (result != 0)
            {
                return;
            }

            short count = msg.GetShort();
            if (count > 0)
            {
                Resource.aLoadingTips = new List<string>();
                for (int i = 0; i < count; i++)
                {
                    Resource.aLoadingTips.Add(msg.GetString());
                }
            }
        }
    }

    /// <summary>
    /// With isInit true it reads every tip record from the local tip file and indexes it for levels
    /// from the given one up to ten above, capped at 70. With false it only switches
    /// Resource.aLoadingTips to the cached list for the given level.
    /// </summary>
    private void GetLoadingTips(bool isInit, int level)
    {
        if (isInit)
        {
            //初始化所有加载提示
            FileIO file = new FileIO("d", "ti_tishi.dat", true);
            // If the file check fails the table is not rebuilt, and it stays null when no earlier
            // call built one.
            if (file.CheckFile())
            {
                allTipsByLevel = new Dictionary<int, List<string>>();

                int len = file.GetShort();
                for (int i = 0; i < len; i++)
                {
                    // The leading int of each record is read and dropped to keep the cursor
                    // aligned.
                    file.GetInt();
                    string des = file.GetString();
                    int iStartLevel = file.GetInt();
                    // Start levels of 0 or below become 1.
                    if (iStartLevel <= 0)
                    {
                        iStartLevel = 1;
                    }
                    int iEndLevel = file.GetInt();
                    // End levels of 0 or below are open-ended and become 70. A start above 70 also
                    // sets the end to 70, which leaves the range empty.
                    if (iEndLevel <= 0 || iStartLevel > iTipsMaxLevel)
                    {
                        iEndLevel = iTipsMaxLevel;
                    }

                    // The window ends at level + 10, capped at 70: level 25 gives 35 and level 65
                    // gives 70, while at level 75 the end is 70 and the loop does not run.
                    int iMaxLevel = level + iTipsLevelSpace > iTipsMaxLevel ? iTipsMaxLevel : level + iTipsLevelSpace;
                    for (int j = level; j <= iMaxLevel; j++)
                    {
                        // Worked case: at level 25 a record covering 20 to 30 is added to levels
                        // 25 through 30, and one covering 40 to 50 is added nowhere.
                        if (iStartLevel <= j && iEndLevel >= j)
                        {
                            if (!allTipsByLevel.ContainsKey(j))
                            {
                                List<string> dbRanking = new List<string>();
                                allTipsByLevel.Add(j, dbRanking);
                            }
                            allTipsByLevel[j].Add(des);   
                        }
                    }
                }

                // Assigns the table's list itself, not a copy; a level with no tips keeps the
                // previous ones.
                if (allTipsByLevel.ContainsKey(level) && allTipsByLevel[level].Count > 0)
                {
                    Resource.aLoadingTips = allTipsByLevel[level];
                }
            }
        }
        else
        {
            // This branch relies on the login call having built the table. Levels beyond the login
            // window have no key and keep the current tips.
            if (allTipsByLevel.ContainsKey(level) && allTipsByLevel[level].Count > 0)
            {
                Resource.aLoadingTips = allTipsByLevel[level];
            }
        }
    }

    /// <summary>
    /// Reads the shared attribute block used by the login, attribute-refresh and level-up replies:
    /// level and experience, then combat values into a new BasicAttr that ModifyBasicAttr merges
    /// into player.
    /// </summary>
    public void ReadPlayerAttrFromMsg(Message msg, bool isLevelUp = false)
    {
        BasicAttr curAttr = new BasicAttr();
        curAttr.iLevel = msg.GetShort();
        // Experience goes straight into player, not through basicAttr.
        player.iCurExperience = msg.GetInt();
        player.iUpdateExperience = msg.GetInt();
        // This int, and the one after iRecHP, are read and dropped to keep later fields aligned.
        msg.GetInt();
        curAttr.iMaxHP = msg.GetInt();
        curAttr.iRecHP = msg.GetInt();
        msg.GetInt();
        curAttr.iMaxMP = msg.GetInt();
        curAttr.iRecMP = msg.GetInt();
        curAttr.iAttack = msg.GetInt();
        curAttr.iDefense = msg.GetInt();
        curAttr.fAttInter = msg.GetFloat();
        curAttr.fBasicVelocity = msg.GetFloat();
        // Current velocity starts equal to the base; RecoverPlayerData(true) resets it the same
        // way.
        curAttr.fCurrVelocity = curAttr.fBasicVelocity;
        curAttr.iPofang = msg.GetInt();
        curAttr.iHit = msg.GetInt();
        curAttr.iDodge = msg.GetInt();
        curAttr.iCrit = msg.GetInt();
        // These three Need values are replaced inside ModifyBasicAttr by the ones already held in
        // basicAttr.
        curAttr.iDefenseNeed = msg.GetInt();
        curAttr.iDodgeNeed = msg.GetInt();
        curAttr.iCritNeed = msg.GetInt();

        ModifyBasicAttr(curAttr);
        if (isLevelUp)
        {
            player.iCurHP = player.iMaxHP;
            player.iCurMP = player.iMaxMP;
            Control.fightGUI.IsDeathWarning = false;
        }
        // Recomputed after the merge, so the total reflects the new base values.
        CheckPlayerZhanLiChange();
    }

    /// <summary>
    /// The total comes from the equipment manager's calculation over player. The fight GUI is told
    /// of a change only once a positive baseline exists, which InitPlayerAttribute stores after
    /// login.
    /// </summary>
    public void CheckPlayerZhanLiChange()
    {
        player.iPlayerTotalZhanLi = Control.equipmentManager.CalCulatePlayerZhanLi(player);
        if (player.iPlayerStoreZhanLi > 0)
        {
            Control.fightGUI.CheckPlayerZhanLiChange();
        }
    }
    /// <summary>
    /// Resets player's combat values to the base values in basicAttr, dropping any additions
    /// applied on top. It refills HP and MP and clears mechanic and velocity modifiers;
    /// HandleRevival calls it with false.
    /// </summary>
    public void RecoverPlayerData(bool isFreeScene)
    {
        player.iLevel = basicAttr.iLevel;
        player.iMaxHP = basicAttr.iMaxHP;
        player.iCurHP = player.iMaxHP;
        player.iRecoveryHP = basicAttr.iRecHP;
        player.iMaxMP = basicAttr.iMaxMP;
        player.iCurMP = player.iMaxMP;
        player.iRecoveryMP = basicAttr.iRecMP;
        player.iAttack = basicAttr.iAttack;
        player.iDefense = basicAttr.iDefense;
        player.fAttackInterval = basicAttr.fAttInter;
        // true first resets basicAttr's current velocity to the base, so the player leaves at base
        // speed; false keeps whatever current velocity basicAttr held.
        if (isFreeScene)
        {
            basicAttr.fCurrVelocity = basicAttr.fBasicVelocity;
        }
        player.fMoveSpeed = basicAttr.fCurrVelocity;
        player.iPoFang = basicAttr.iPofang;
        player.iHit = basicAttr.iHit;
        player.iDodge = basicAttr.iDodge;
        player.iCrit = basicAttr.iCrit;
        player.iDefenseNeed = basicAttr.iDefenseNeed;
        player.iDodgeNeed = basicAttr.iDodgeNeed;
        player.iCritNeed = basicAttr.iCritNeed;
        player.iMechanic = 0;
        player.fVelAddition = 0f;
        player.fVelReduction = 0f;

        // The state object is told the mechanic is off only when it exists; the player fields are
        // reset either way.
        if (playerState != null)
        {
            playerState.SetMechanic(false, 0);
        }
    }

    /// <summary>
    /// Applies a birth state's appearance data to the local player: appearance values, guild name
    /// and icon name, titles and fashion.
    /// </summary>
    public void ModifyAppearanceInfo(BornSync state)
    {
        player.iEnhancedLevel = state.enhancedLevel;
        player.iGoldenGeneral = state.goldenGeneral;
        player.iSpirit = state.spirit;
        player.strGuildName = state.strGuild;
        player.strGuildTex = state.strGuildTex;
        // A non-empty guild name gets two spaces and the duty name appended: guild "A" and a duty
        // named "B" give "A  B".
        if (player.strGuildName != null && player.strGuildName != string.Empty)
        {
            player.strGuildName += "  " + GuildManager.DutyName(state.guildDuty);
        }

        // Old title icons are freed by name before the array is replaced, and each freed entry's
        // texture is cleared.
        if (player.allTitles != null)
        {
            foreach (var item in player.allTitles)
            {
                if (item.tex != null)
                {
                    Resource.FreeIcon(item.strIcon);
                    item.tex = null;
                }
            }
        }

        // A null title list sets player.allTitles to null rather than keeping the old titles.
        if (state.titles != null)
        {
            player.allTitles = new Title[state.titles.Length];
            for (int i = 0; i < player.allTitles.Length; i++)
            {
                player.allTitles[i] = new Title();
                player.allTitles[i].strIcon = state.titles[i].strIcon;
                player.allTitles[i].titleType = state.titles[i].titleType;

                player.allTitles[i].tex = Resource.GetIcon(player.allTitles[i].strIcon, 60, 60, false, false);
                // Same rect rule as ReadTitles: texture size times the image scale factors.
                if (player.allTitles[i].tex)
                {
                    player.allTitles[i].rect = new Rect(0, 0, player.allTitles[i].tex.width, player.allTitles[i].tex.height);
                    player.allTitles[i].rect.width *= Utils.imageScaleX;
                    player.allTitles[i].rect.height *= Utils.imageScaleY;
                }
            }
        }
        else
        {
            player.allTitles = null;
        }
        
        // Unlike AddFasionData, null or empty fashion data clears strFashion. Null entries are
        // skipped, and a later entry of the same type overwrites an earlier one.
        if (state.fashion != null && state.fashion.Length > 0)
        {
            player.strFashion = new Dictionary<ExtraVisual, string>();

            foreach (var item in state.fashion)
            {
                if (item == null)
                {
                    continue;
                }
                if (!player.strFashion.ContainsKey(item.type))
                {
                    player.strFashion.Add(item.type, null);
                }

                player.strFashion[item.type] = item.strModel;
            }
        }
        else
        {
            player.strFashion = null;
        }
    }

    /// <summary>
    /// Overwrites player's combat fields from a dungeon birth state, with HP and MP full and
    /// iBigType 0. basicAttr is not changed, so RecoverPlayerData later returns to the base values
    /// rather than these.
    /// </summary>
    public void InitFubenAttribute(BornSync state)
    {
        player.iTeamId = state.teamId;
        player.profession = state.profession;
        player.iBigType = 0;
        player.iSmallType = state.smallType;
        player.strModel = state.modelName;
        player.iLevel = state.level;
        player.iMaxHP = state.maxHealthPoint;
        player.iMaxMP = state.maxMagicPoint;
        player.iCurHP = state.maxHealthPoint;
        player.iCurMP = state.maxMagicPoint;
        player.fMoveSpeed = state.velocity;
        player.iRecoveryHP = state.recoveryHP;
        player.iRecoveryMP = state.recoveryMP;
        player.iAttack = state.attack;
        player.iDefense = state.defense;
        player.fAttackInterval = state.attInterval;
        player.iPoFang = state.poFang;
        player.iHit = state.hit;
        player.iDodge = state.dodge;
        player.iCrit = state.crit;
        player.iDefenseNeed = state.defenseNeed;
        player.iCritNeed = state.critNeed;
        player.iDodgeNeed = state.dodgeNeed;
        player.strIcon = state.strIcon;
        player.fAlert = state.alert;
        player.iBornCamp = state.bornCamp;
        player.iCamp = state.camp;
        player.isHaveSlowMotion = state.isHaveSlowMotion;
        player.fSize = state.size;
        player.fFigureRadius = state.figureRadius;
        player.iCritDeathType = state.iDeathType;
        player.iDeathVisual = state.iDeathVisual;
        player.fDeathDis = state.deathDis;
        player.iMaterialType = state.materialType;
        player.iMechanic = 0;
    }

    /// <summary>
    /// Applies new base attributes by adding the difference between new and previous base to each
    /// player value, so bonuses layered on top of the base survive. Worked case: previous base
    /// attack 100, player attack 130, new base 120 gives 130 + 20 = 150.
    /// </summary>
    public void ModifyBasicAttr(BasicAttr curAttr)
    {
        // null leaves both player and basicAttr unchanged.
        if (curAttr == null)
        {
            return;
        }
        // The three Need values are carried over from the previous base, so the ones passed in do
        // not reach basicAttr.
        curAttr.iDefenseNeed = basicAttr.iDefenseNeed;
        curAttr.iDodgeNeed = basicAttr.iDodgeNeed;
        curAttr.iCritNeed = basicAttr.iCritNeed;
        // Level is assigned outright, not as a difference.
        player.iLevel = curAttr.iLevel;
        player.iMaxHP += curAttr.iMaxHP - basicAttr.iMaxHP;
        player.iMaxMP += curAttr.iMaxMP - basicAttr.iMaxMP;
        player.iRecoveryHP += curAttr.iRecHP - basicAttr.iRecHP;
        player.iRecoveryMP += curAttr.iRecMP - basicAttr.iRecMP;
        player.iAttack += curAttr.iAttack - basicAttr.iAttack;
        player.iDefense += curAttr.iDefense - basicAttr.iDefense;
        player.fAttackInterval += curAttr.fAttInter - basicAttr.fAttInter;
        // Move speed follows the change in base velocity: a base going from 5 to 6 raises the
        // current speed by 1, whatever modifiers it already includes.
        player.fMoveSpeed += curAttr.fBasicVelocity - basicAttr.fBasicVelocity;
        player.iPoFang += curAttr.iPofang - basicAttr.iPofang;
        player.iHit += curAttr.iHit - basicAttr.iHit;
        player.iDodge += curAttr.iDodge - basicAttr.iDodge;
        player.iCrit += curAttr.iCrit - basicAttr.iCrit;
        // The differences above must be computed before this copy call, which is passed basicAttr
        // first and the new values second.
        BasicAttr.Copy(basicAttr, curAttr);
        // Inside isInScene HP and MP are refilled. Otherwise they are clamped between 0 and the
        // new maxima: 900 current with a new maximum of 800 gives 800.
        if (isInScene)
        {
            player.iCurHP = player.iMaxHP;
            player.iCurMP = player.iMaxMP;
        }
        else
        {
            player.iCurHP = Mathf.Clamp(player.iCurHP, 0, player.iMaxHP);
            player.iCurMP = Mathf.Clamp(player.iCurMP, 0, player.iMaxMP);
        }

        curAttr = null;
        // Recovery rates changed above, so the state object recalculates its regeneration when it
        // exists.
        if (playerState != null)
        {
            playerState.ModifyGlobalRecover();
        }
    }

    //*********************************************************************
    //更新玩家身上得经验值与升级所需经验
    //请求
    //byte[2]命令
    //*********************************************************************
    //回应
    //byte[2]命令
    //byte[2]返回码
    //返回
    //byte[4]玩家获取的新的经验值
    //byte[4]新的升级所需经验值
    //byte[4]玩家等级
    //*********************************************************************
    //返回码   0:成功      -1:数据不正确
    //*********************************************************************
    public void UpdatePlayerLevelExp(bool isReq, Message reMsg)
    {
        // The request sends only the command.
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_REQUEST_PLAYER_LEVELEXP);
            msg.Send();
        }
        else
        {
            if (reMsg != null)
            {
                short result = reMsg.GetShort();
                switch (result)
                {
                    case 0:
                        // Reply order: current experience, experience needed for the next level,
                        // then the level as a 4-byte int.
                        player.iCurExperience = reMsg.GetInt();
                        player.iUpdateExperience = reMsg.GetInt();
                        player.iLevel = reMsg.GetInt();

                        // Clears the flag PlayerLevelUp set, so later gains add normally again.
                        isNeedUpdatePlayerExp = false;
                        break;
                    case -1:
                        break;
                    default:
                        break;
                }
            }
        }
    }
	//#客户端# 战斗中奖励相关数值统一处理方式
	public void AddOrReduceExpAndMoney(int exp, int gold, int ingot,int teamexp,int delayTime=0)
    {
        // A non-positive threshold means no further experience counts, and exp is zeroed so no
        // experience prompt appears either.
        if (player.iUpdateExperience <= 0)//等级满级，不能增加经验
        {
            exp = 0;
        }
        // Gold and ingot are added directly here, without the caps AddOrReducePlayerValue applies.
        player.iCurExperience += exp;
        player.iGold += gold;
        player.iIngot += ingot;
        // Reaching the threshold, or a pending level-up flag, clamps experience to the threshold
        // and asks the server for fresh values: 950 of 1000 plus 80 gives 1030, clamped to 1000.
        if (isNeedUpdatePlayerExp || player.iCurExperience >= player.iUpdateExperience)
        {
            player.iCurExperience = player.iUpdateExperience;
            isNeedUpdatePlayerExp = false;
            UpdatePlayerLevelExp(true, null);//请求更新玩家经验
        }
        string strTips = string.Empty;
        if (exp > 0)//经验
        {
            // The team bonus appears as a bracketed part only when positive; it is not added to
            // the player here.
            if (teamexp > 0)
            {
                strTips = string.Format("获得经验 + {0}<Attr C06a42fff>(组队 + {1})</Attr>", exp, teamexp);
            }
            else
            {
                strTips = "获得经验 + " + exp;
            }
            
        }
        else if (exp < 0)
        {
            strTips = "损失经验 - " + (-exp);
        }
        // playerState must be non-null whenever any of the three amounts is nonzero, since the
        // prompts go to it.
        if (exp != 0)
        {
            // Each prompt is queued with the same delayTime.
            playerState.AddPromptMsg(new NormalPromptMsg("<Attr CG>" + strTips + "</Attr>", delayTime));
        }

        string strTips1 = string.Empty;
        if (gold > 0)//钱
        {
            strTips1 = "获得黄金 + " + gold;
        }
        else if (gold < 0)
        {
            strTips1 = "消耗黄金 - " + Mathf.Abs(gold);
        }
        if (gold != 0)
        {
            playerState.AddPromptMsg(new NormalPromptMsg("<Attr Cy>" + strTips1 + "</Attr>", delayTime));
        }

        string strTips2 = string.Empty;
        if (ingot > 0)//钱
        {
            strTips2 = "获得元宝 + " + ingot;
        }
        else if (ingot < 0)
        {
            strTips2 = "消耗元宝 - " + Mathf.Abs(ingot);
        }
        if (ingot != 0)
        {
            playerState.AddPromptMsg(new NormalPromptMsg("<Attr Cy>" + strTips2 + "</Attr>", delayTime));
        }

        // In scenes with bigType 14, gold gains and experience gains below max level also get chat
        // tips through AddOrReduceTips.
        if (Control.sceneManager.bigType == 14)
        {
            if (gold > 0 )
            {
                AddOrReduceTips(EnumPlayerValue.Huangjin, gold);
            }

            if (exp > 0 && player.iUpdateExperience > 0)
            {
                AddOrReduceTips(EnumPlayerValue.JingYan, exp);
            }
        }
    }



    /// <summary>
    /// Announces an item gained or lost: a coloured prompt on the player and, for a positive count,
    /// a chat line carrying the item.
    /// </summary>
    public void ShowPropsChange(Props prop, bool isGet, int iChangeNum)
    {
        if (prop == null)
        {
            return;
        }
        // The colour comes from the quality-indexed text colour table, so iQuality must be a valid
        // index into it.
        Color tempColor = CommonText.textColors[prop.iQuality];
        // Packs the colour into RGBA bytes with alpha fixed at 255, each channel truncated: (1,
        // 0.5, 0) gives 255, 127, 0, and the tag "Cff7f00ff".
        uint colorUint = ((uint)((byte)(tempColor.r * 255f)) << 24)
                | ((uint)((byte)(tempColor.g * 255f)) << 16)
                | ((uint)((byte)(tempColor.b * 255f)) << 8)
                | (byte)255;
        string color = "C" + colorUint.ToString("x");
      
        // A count of 1 or less shows no multiplier; 3 shows "x3" after the bracketed name.
        string curtip = (isGet ? "获得：" : "失去：") + "<Attr " + color + ">[" + prop.strName + "]" + (iChangeNum > 1 ? "x" + iChangeNum : string.Empty) + "</Attr>";
        playerState.AddPromptMsg(new NormalPromptMsg(curtip, 0.0f));
        // Zero or negative counts stop after the prompt, with no chat line.
        if (iChangeNum <= 0)
        {
            return;
        }
        if (isGet)
        {
            ChatSystemManager.HandleLoaclMessage("获得：x" + iChangeNum, prop, 3, (ChatMessageChannel)6);
        }
        else
        {
            ChatSystemManager.HandleLoaclMessage("失去：x" + iChangeNum, prop, 3, (ChatMessageChannel)6);
        }
    }
	//*********************************************************************
    //初始化角色列表
    //请求
    //byte[2]命令
    //*********************************************************************
    //回应
    //byte[2]命令
    //byte[2]返回码
    //返回
    //int 最近登录roleid
    //byte[1]最大角色数
    //byte[2]可创建角色数
    //byte[4]id    byte[1]武将类型    str[1]名字     str[2]头像名字    str[2]fbx
    //byte[2]已创建角色个数
    //byte[4]角色id   str[1]昵称    byte[2]角色等级 byte[4]武将id str[1]武将名字  str[2]头像名字 str[2]fbx  
    //*********************************************************************
    //返回码   0:成功      -1:失败   -2:异常
    //*********************************************************************
    public void InitRoleList(bool isReq, Message reMsg)
    {
        // The request asks for the account's roles; the reply decides whether the select screen or
        // the create screen opens.
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_ROLE_LIST);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.S_2_C_ROLE_LIST);
        }
        else
        {
            if (reMsg != null)
            {
                string str = null;
                short result = reMsg.GetShort();
                switch (result)
                {
                    case 0:
                        // Reply order: last role id, max role count, the creatable generals, then
                        // the created roles.
                        lastLoginRole = reMsg.GetInt();
                        maxCreate = reMsg.GetByte();
                        // Both lookups start empty each time the list arrives, dropping models and
                        // sync states from a previous list.
                        allRoleBornSyncState = new Dictionary<string, CreateRoleSyncState>();
                        allRoleGameObjDic = new Dictionary<string, GameObject>();
                        int length = reMsg.GetShort();
                        // A count of 0 or below sets the list to null rather than to an empty
                        // list.
                        if (length > 0)
                        {
                            CanCreateRoleList = new List<Role>();
                            for (int i = 0; i < length; i++)
                            {
                                Role role = new Role();
                                role.iGeneralID = reMsg.GetInt();
                                role.iGeneralType = reMsg.GetByte();
                                role.strGeneralName = reMsg.GetString();
                                role.strPhoto = reMsg.GetString();
                                role.strModel = reMsg.GetString();
                                role.strDes = reMsg.GetString();
                                // One float scales all three axes.
                                float scale = reMsg.GetFloat();

                                //假数据
                                role.pos = vectPos;
                                // Every role gets the same position and facing, from vectPos and
                                // vectDir.
                                role.dir = vectDir;
                                role.scale = new Vector3(scale, scale, scale);
                                CanCreateRoleList.Add(role);

                                CreateRoleSyncState step = new CreateRoleSyncState();
                                // Creatable generals have no role yet, so this copies the new
                                // Role's default iRoleID.
                                step.iRoleID = role.iRoleID;
                                step.iGeneralID = role.iGeneralID;
                                step.prefabName = role.strModel;
                                step.strGeneralName = role.strGeneralName;
                                step.position = role.pos;
                                step.dir = role.dir;
                                step.scale = role.scale;
                                // Dictionary.Add throws ArgumentException if two creatable
                                // generals share a name.
                                allRoleBornSyncState.Add(role.strGeneralName, step);
                                role = null;

                            }
                        }
                        else
                        {
                            CanCreateRoleList = null;
                        }
                        // Second count: the roles the account has already created.
                        length = reMsg.GetShort();//武将数量
                        
                        if (length > 0)
                        {
                            AlreadyCreateRoleList = new List<Role>();
                            for (int i = 0; i < length; i++)
                            {
                                Role role = new Role();
                                role.iRoleID = reMsg.GetInt();
                                role.strNickName = reMsg.GetString();
                                role.iRoleLevel = reMsg.GetShort();
                                role.iGeneralID = reMsg.GetInt();
                                role.strGeneralName = reMsg.GetString();
                                role.iGeneralLevel = reMsg.GetShort();
                                role.strPhoto = reMsg.GetString();
                                role.strModel = reMsg.GetString();

                                //假数据
                                role.pos = vectPos;
                                role.dir = vectDir;
                                float scale = reMsg.GetFloat();
                                role.scale = new Vector3(scale, scale, scale);                                
                                role.iGoldenGeneral = reMsg.GetByte();
                                role.iStrengthenLevel = reMsg.GetShort();
                                // Fashion count per role; each item gets a default model of the
                                // role model plus "_tietu".
                                int fashionLength = reMsg.GetShort();
                                if (fashionLength > 0)
                                {
                                    role.aFashionDress = new Role.FashionDress[fashionLength];
                                    for (int j = 0; j < fashionLength; j++)
                                    {
                                        role.aFashionDress[j] = new Role.FashionDress();
                                        role.aFashionDress[j].iType = reMsg.GetByte();
                                        role.aFashionDress[j].strModel = reMsg.GetString();
                                        role.aFashionDress[j].strDefaultModel = role.strModel + "_tietu";
                                    }
                                }
                                role.weapon_id = reMsg.GetInt();
                                role.weapon_intensify = reMsg.GetShort();
                                AlreadyCreateRoleList.Add(role);
                                
                                
                                //出生同步
                                if (!allRoleBornSyncState.ContainsKey(role.strGeneralName))
                                {
                                    // Only added when no creatable general already holds the name,
                                    // so a created role whose general is also creatable keeps the
                                    // creatable entry, including its role id.
                                    CreateRoleSyncState step = new CreateRoleSyncState();
                                    step.iRoleID = role.iRoleID;
                                    step.iGeneralID = role.iGeneralID;
                                    step.prefabName = role.strModel;
                                    step.strGeneralName = role.strGeneralName;
                                    step.position = role.pos;
                                    step.dir = role.dir;
                                    step.scale = role.scale;
                                    allRoleBornSyncState.Add(role.strGeneralName, step);
                                }
                                role = null;
                            }
                        }
                        else
                        {
                            AlreadyCreateRoleList = null;
                        }

                        // Existing roles open the select screen; an account with none goes
                        // straight to role creation.
                        if (AlreadyCreateRoleList != null && AlreadyCreateRoleList.Count > 0)
                        {
                            SelectRoleGUI selgui = new SelectRoleGUI();
                            Control.guiManager.OpenGUI(selgui);
                        }
                        else
                        {
                            CreateRoleGUI createGui = new CreateRoleGUI(null);
                            Control.guiManager.OpenGUI(createGui);
                        }
                        break;
                    case -1:
                        str = "获取角色列表，失败！";
                        // Both failure codes also send the client back to server selection,
                        // besides the tip.
                        Control.actorManager.BackToSelectServer();
                        break;
                    case -2:
                        str = "获取角色列表，服务器错误！";
                        Control.actorManager.BackToSelectServer();
                        break;
                    default:
                        break;
                }
                if (str != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, str, CommonText.textColors[9], false));
                }
            }
        }
    }

    /// <summary>
    /// Swaps the displayed role model: shows beShowPrefeb and hides unShowPrefeb. Both names are
    /// used as keys in allRoleGameObjDic and allRoleBornSyncState.
    /// </summary>
    public void ChangeModelToShow(string unShowPrefeb, string beShowPrefeb)
    {
        // When both screens are open, the select screen's UI is the one toggled.
        SelectRoleGUI selGUI = (SelectRoleGUI)Control.guiManager.FindGUI(GUIDef.GUI_SelectRoleGUI);
        CreateRoleGUI createGUI = (CreateRoleGUI)Control.guiManager.FindGUI(GUIDef.GUI_CreateRoleGUI);
        if (beShowPrefeb != null)
        {
            if (selGUI != null)
            {
                selGUI.SetUIEnable(false);
            }
            else if (createGUI != null)
            {
                createGUI.SetUIEnable(false);
            }

            // A model not yet created is requested through actorManager with its sync state marked
            // isload; on this path the UI stays disabled and curShowRoleGameObj stays null. The
            // name must be a key of allRoleBornSyncState, or the indexer throws
            // KeyNotFoundException.
            if (!allRoleGameObjDic.ContainsKey(beShowPrefeb))
            {
                curShowRoleGameObj = null;
                if (allRoleBornSyncState[beShowPrefeb] != null)
                {
                    allRoleBornSyncState[beShowPrefeb].isload = true;
                }
                Control.actorManager.SetCreateRoleSyncState(allRoleBornSyncState[beShowPrefeb]);
            }
            else
            {
                // Showing the model already shown only resets its rotation and re-enables the UI,
                // returning before the hide step below.
                if (unShowPrefeb == beShowPrefeb)
                {
                    allRoleGameObjDic[unShowPrefeb].transform.rotation = Quaternion.Euler(vectDir);
                    if (selGUI != null)
                    {
                        selGUI.SetUIEnable(true);
                    }
                    else if (createGUI != null)
                    {
                        createGUI.SetUIEnable(true);
                    }
                    return;
                }

                allRoleGameObjDic[beShowPrefeb].transform.position = vectPos;
                allRoleGameObjDic[beShowPrefeb].transform.rotation = Quaternion.Euler(vectDir);
				allRoleGameObjDic[beShowPrefeb].SetActive(true);
                // The selection halo child is hidden when present; a missing child gives null and
                // is skipped.
                Transform halo = allRoleGameObjDic[beShowPrefeb].transform.FindChild("SelectHalo");
				if (halo)
				{
                    halo.gameObject.SetActive(false);
				}

                AnimationControl animControl = allRoleGameObjDic[beShowPrefeb].GetComponent<AnimationControl>();
                // AnimationControl is added and initialised only the first time the model is
                // shown.
                if (animControl == null)
                {
                    animControl = allRoleGameObjDic[beShowPrefeb].AddComponent<AnimationControl>();
                    animControl.InitAnimationData(true);
                }
                
                animControl.DisplayIdle(false, 0);
                curShowRoleGameObj = allRoleGameObjDic[beShowPrefeb];
                if (selGUI != null)
                {
                    selGUI.SetUIEnable(true);
                }
                else if (createGUI != null)
                {
                    createGUI.SetUIEnable(true);
                }
            }
        }
        // Runs after a load request too, so the previous model is hidden while the new one is
        // still being created. The name must be a key of allRoleGameObjDic.
        if (unShowPrefeb != null)
        {
            allRoleGameObjDic[unShowPrefeb].transform.rotation = Quaternion.Euler(vectDir);
            allRoleGameObjDic[unShowPrefeb].SetActive(false);
        }
    }

    //*********************************************************************
    //创建角色
    //请求
    //byte[2]命令
    //str[n]角色名字
    //byte[4]要创建的武将id
    //*********************************************************************
    //回应
    //byte[2]命令
    //byte[2]返回码
    //返回
    //byte[4]角色id
    //str[1]昵称
    //byte[2]角色等级
    //str[1]武将名字
    //str[2]头像
    //str[2]fbx
    //*********************************************************************
    //返回码   0:成功      -1:服务器错误    -2:角色数已到最大值   -3:创建失败   -4:昵称已存在   -5:昵称不合法
    //*********************************************************************
    public void CreateRole(bool isReq, string roleName, int GeneralID,Message reMsg)
    {
        // The request sends the nickname and then the general id, and keeps the id in
        // player.iGeneralID for the reply.
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_CREATE_ROLE);
            msg.PutString(roleName);
            msg.PutInt(GeneralID);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.S_2_C_CREATE_ROLE);
            player.iGeneralID = GeneralID;
        }
        else
        {
            if (reMsg != null)
            {
                string strErrorTips = null;
                short result = reMsg.GetShort();
                switch (result)
                {
                    case 0:
                        // Reply order: role id, nickname, level short, general name, portrait,
                        // model; the general level is set to 1 locally.
                        Role role = new Role();
                        role.iRoleID = reMsg.GetInt();
                        role.strNickName = reMsg.GetString();
                        role.iRoleLevel = reMsg.GetShort();
                        role.strGeneralName = reMsg.GetString();
                        role.iGeneralLevel = 1;
                        role.strPhoto = reMsg.GetString();
                        role.texPhoto = Resource.GetIcon(role.strPhoto, 60, 60, false,false);
						// The gray portrait copy is built from the texture loaded just above.
						role.texPhotoGray = Utils.Color2Gray(role.texPhoto);
                        role.strModel = reMsg.GetString();
                        lastLoginRole = role.iRoleID;
                        player.id = role.iRoleID;

                        // The new role's weapon id is the general id kept by the request, with
                        // intensify 0.
                        role.weapon_id = player.iGeneralID;
                        role.weapon_intensify = 0;
                        player.iWeaponID = player.iGeneralID;
                        player.iWeaponIntensify = 0;

                        if (AlreadyCreateRoleList == null)
                        {
                            AlreadyCreateRoleList = new List<Role>();
                        }

                        AlreadyCreateRoleList.Add(role);
                        string str1 = role.strGeneralName;
                        string str2 = role.strGeneralName;

                        // Closes the current window before the select screen opens with the new
                        // role selected.
                        Control.guiManager.CloseGUI();

                        SelectRoleGUI selgui = new SelectRoleGUI(str1, str2);
					    selgui.SetCurSelectRole(role.iRoleID);
                        Control.guiManager.OpenGUI(selgui);
                        // The flag must be set before the InitGame request, so its reply takes the
                        // new-role branch.
                        isCreateNewRole = true;
                        Control.playerManager.InitGame(true, null);
                        // The binary string parses to 511, nine set bits, which is stored under
                        // the new role's id.
                        Config.SetGuideValue(player.id.ToString(), System.Convert.ToInt32("111111111", 2));//新建角色开始引导，防止本地保存影响

                        Statistics.OnEvent("选择并创建武将：" + role.strGeneralName, null);//统计选择并创建了某个武将
                        DeviceInterface.EventCount("register", string.Empty);//统计注册一个角色
                        break;
                    case -1:
                        strErrorTips = "创建角色，服务器错误！";
                        break;
                    case -2:
                        strErrorTips = "账号已创建角色数已到最大值！";
                        break;
                    case -3:
                        strErrorTips = "创建角色失败！";
                        break;
                    case -4:
                        strErrorTips = "昵称已存在，请重新命名！";
                        break;
                    case -5:
                        strErrorTips = "昵称不合法！";
                        break;
                    default:
                        break;
                }
                if (strErrorTips != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strErrorTips, CommonText.textColors[9], false));
                }
            }
        }
    }
	//*********************************************************************
    //删除角色
    //请求
    //byte[2]命令
    //byte[4]角色id
    //*********************************************************************
    //回应
    //byte[2]命令
    //byte[2]返回码
    //返回
    //byte[4]角色id
    //*********************************************************************
    //返回码   0:成功      -1:失败    -2:异常    -3:角色不存在
    //*********************************************************************
    public void DeleteRole(bool isReq, int roleID, Message reMsg = null)
    {
        // The request sends the role id. The reply names the deleted role, and the screen switches
        // to the first remaining role.
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_DELETE_ROLE);
            msg.PutInt(roleID);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.S_2_C_DELETE_ROLE);
        }
        else
        {
            if (reMsg != null)
            {
                string str = null;
                short result = reMsg.GetShort();
                switch (result)
                {
                    case 0:
                        int id = reMsg.GetInt();
                        string str1 = null;
                        string str2 = null;
                        // AlreadyCreateRoleList must be non-null here; the break right after
                        // Remove keeps the foreach from continuing over the changed list.
                        foreach (Role item in AlreadyCreateRoleList)
                        {
                            if (item.iRoleID == id)
                            {
                                str1 = item.strGeneralName;
                                AlreadyCreateRoleList.Remove(item);
                                break;
                            }
                        }
                        // With no roles left str2 stays null, so ChangeModelToShow only hides the
                        // deleted model.
                        if (AlreadyCreateRoleList.Count > 0)
                        {
                            str2 = AlreadyCreateRoleList[0].strGeneralName;
                        }
                        if (Control.guiManager.FindGUI(GUIDef.GUI_SelectRoleGUI) != null)
                        {
                            ((SelectRoleGUI)Control.guiManager.FindGUI(GUIDef.GUI_SelectRoleGUI)).SetCurSelectRole(0, true);
                        }
                        ChangeModelToShow(str1, str2);
                        // Uses player.id as the key, the same key CreateRole uses with
                        // SetGuideValue.
                        Config.DeleteGuideValue(player.id.ToString());//删除角色，删除引导
                        break;
                    case -1:
                        str = "删除角色，失败！";
                        break;
                    case -2:
                        str = "删除角色，服务器错误！";
                        break;
                    case -3:
                        str = "删除角色，角色不存在！";
                        break;
                    default:
                        break;
                }
                if (str != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, str, CommonText.textColors[9], false));
                }
            }
        }
    }
	//*********************************************************************
    //随机一个昵称
    //请求
    //byte[2]命令byte[1]武将类型
    //*********************************************************************
    //回应
    //byte[2]命令
    //byte[2]返回码
    //返回
    //byte[1]名字长度
    //str[n]名字
    //*********************************************************************
    //返回码   0:成功      -1:失败    -2:异常
    //*********************************************************************
    public void RandomNickname(bool isReq, int iGeneralType, Message reMsg)
    {
        // The request sends the general type as one byte; the reply's name is pushed into the
        // create screen only if that screen is open.
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_RANDOM_NICKNAME);
            msg.PutByte((byte)iGeneralType);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.S_2_C_RANDOM_NICKNAME);
        }
        else
        {
            if (reMsg != null)
            {
                string str = null;
                short result = reMsg.GetShort();
                switch (result)
                {
                    case 0:
                        string name = reMsg.GetString();
                        if (Control.guiManager.FindGUI(GUIDef.GUI_CreateRoleGUI) != null)
                        {
                            ((CreateRoleGUI)Control.guiManager.FindGUI(GUIDef.GUI_CreateRoleGUI)).SetNickName(name);
                        }
                        
                        break;
                    case -1:
                        str = "随机获取昵称，操作失败！";
                        break;
                    case -2:
                        str = "随机获取昵称，服务器错误！";
                        break;
                    default:
                        break;
                }
                if (str != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, str, CommonText.textColors[9], false));
                }
            }
        }
    }

    //玩家请求退出，保存角色数据
    public void RoleExitGame(bool isReq, Message reMsg)
    {
        // The request sends only the command. A success reply saves the live player's look into
        // the cached role entry, then frees actors and the scene and loads the role screen.
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_ROLE_EXIT_GAME);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.S_2_C_ROLE_EXIT_GAME);
        }
        else
        {
            if (reMsg != null)
            {
                string str = null;
                short result = reMsg.GetShort();
                switch (result)
                {
                    case 0:
                        // The cached entry is updated so the select screen shows the current
                        // level, general look, weapon and fashion without another role list
                        // request.
                        if (AlreadyCreateRoleList != null)
                        {
                            for (int i = 0; i < AlreadyCreateRoleList.Count; i++)
                            {
                                if (AlreadyCreateRoleList[i].iRoleID == player.id)
                                {
                                    AlreadyCreateRoleList[i].iRoleLevel = player.iLevel;
                                    AlreadyCreateRoleList[i].iGoldenGeneral = player.iGoldenGeneral;
                                    AlreadyCreateRoleList[i].iStrengthenLevel = player.iEnhancedLevel;
                                    AlreadyCreateRoleList[i].weapon_id = player.iWeaponID;
                                    AlreadyCreateRoleList[i].weapon_intensify = player.iWeaponIntensify;
                                    // Cleared first, so a role with no worn fashion ends up with
                                    // null.
                                    AlreadyCreateRoleList[i].aFashionDress = null;
                                    if (Control.equipmentManager.FashionDress != null)
                                    {
                                        int fashionCount = Control.equipmentManager.FashionDress.Length;
                                        if (fashionCount > 0)
                                        {
                                            List<int> aFashion = new List<int>();
                                            for (int j = 0; j < fashionCount; j++)
                                            {
                                                // Slots with id -1 are empty and skipped: slots 0
                                                // and 2 filled give a two-entry array with those
                                                // slots' types and models.
                                                if (Control.equipmentManager.FashionDress[j].id != -1)
                                                {
                                                    aFashion.Add(j);
                                                }
                                            }
                                            if (aFashion.Count > 0)
                                            {
                                                AlreadyCreateRoleList[i].aFashionDress = new Role.FashionDress[aFashion.Count];
                                                for (int j = 0; j < aFashion.Count; j++)
                                                {
                                                    AlreadyCreateRoleList[i].aFashionDress[j] = new Role.FashionDress();
                                                    AlreadyCreateRoleList[i].aFashionDress[j].iType = Control.equipmentManager.FashionDress[aFashion[j]].iSecondType;
                                                    AlreadyCreateRoleList[i].aFashionDress[j].strModel = Control.equipmentManager.FashionDress[aFashion[j]].strModel;
                                                    AlreadyCreateRoleList[i].aFashionDress[j].strDefaultModel = player.strModel + "_tietu";
                                                }
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                        }

                        // The data above is copied before FreeData and FreeScene release the live
                        // objects.
                        Control.actorManager.FreeData();
                        Control.sceneManager.FreeScene();
                        Control.sceneManager.HandleCreateRole(1);//开始加载角色界面场景
                        break;
                    case -1:
                        str = "角色退出失败，请稍后再试！";
                        break;
                    case -2:
                        str = "角色退出，服务器错误！";
                        break;
                    default:
                        break;
                }
                if (str != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, str, CommonText.textColors[9], false));
                }
            }
        }
    }
    //修改角色名称
    //请求
    //byte[2]命令
    //str[n]角色名称
    //回应
    //byte[2]命令
    //byte[2]返回码
    //返回码   0:成功      -1:操作失败   -2:服务器错误   -3:没有改名卡   -4:昵称已存在   -5:昵称不合法
    public void ModifyRoleName(bool isReq, string strName, Message reMsg)
    {
        // The request sends the wanted name. On success the name in the reply, not the one
        // requested, is applied to player and to the cached role entry.
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_MODIFY_NAME);
            msg.PutString(strName);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.S_2_C_MODIFY_NAME);
        }
        else
        {
            if (reMsg != null)
            {
                string strErrorTips = null;
                short result = reMsg.GetShort();
                switch (result)
                {
                    case 0:
                        string str = reMsg.GetString();
                        player.strName = str;
                        if (AlreadyCreateRoleList != null)
                        {
                            for (int i = 0; i < AlreadyCreateRoleList.Count; i++)
                            {
                                if (AlreadyCreateRoleList[i].iRoleID == player.id)
                                {
                                    AlreadyCreateRoleList[i].strNickName = str;
                                    break;
                                }
                            }
                        }
                        Control.guiManager.OpenGUI(new ShowInfoGUI(true, "恭喜您！角色改名成功！", string.Empty, null));
                        break;

                    case -1:
                        strErrorTips = "修改角色昵称，操作失败！";
                        break;
                    case -2:
                        strErrorTips = "修改角色昵称，服务器错误！";
                        break;
                    case -3:
                        strErrorTips = "修改角色昵称，没有对应的改名卡！";
                        break;
                    case -4:
                        strErrorTips = "您输入的昵称已存在！";
                        break;
                    case -5:
                        strErrorTips = "您输入的昵称不合法！";
                        break;
                    default:
                        break;
                }
                if (strErrorTips != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strErrorTips, CommonText.textColors[9], false));
                }
            }
        }
    }

    /// <summary>
    /// Fetches the rename history into lModifyNameRecord; failures show a tip.
    /// </summary>
    public void RequestModifyNameList(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_MODIFY_NAME_LIST);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.S_2_C_MODIFY_NAME_LIST);
        }
        else
        {
            if (reMsg != null)
            {
                string str = null;
                short result = reMsg.GetShort();
                switch (result)
                {
                    case 0:
                        short iLength = reMsg.GetShort();
                        // A count of 0 keeps the previous list object.
                        if (iLength > 0)
                        {
                            lModifyNameRecord = new List<ModifyName>();
                            for (short i = 0; i < iLength; i++)
                            {
                                ModifyName data = new ModifyName();
                                data.type = reMsg.GetByte();

                                // Types 1, 2 and 3 get a label; other types leave strType null but
                                // are still added.
                                if (data.type == 1)
                                {
                                    data.strType = "玩家";
                                }
                                else if (data.type == 2)
                                {
                                    data.strType = "战队";
                                }
                                else if (data.type == 3)
                                {
                                    data.strType = "军团";
                                }

                                data.strOldName = reMsg.GetString();
                                data.strNewName = reMsg.GetString();
                                 
                                lModifyNameRecord.Add(data);
                            }
                        }
                        break;
                    case -1:
                        str = "请求修改名称记录，操作失败！";
                        break;
                    case -2:
                        str = "请求修改名称记录，服务器错误！";
                        break;
                    default:
                        break;
                }
                if (str != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, str, CommonText.textColors[9], false));
                }
            }
        }
    }
    //加载所有主动技能图标
    public void LoadInitiativeSkillIcons(bool isNeedGrayIcon = false)
    {
        // Loads a 60 by 60 icon for each non-null skill and, when asked, a gray copy of each icon
        // that loaded. FreeInitiativeSkillIcons releases them by strIcon.
        if (initiativeSkillData != null)
        {
            for (int i = 0; i < initiativeSkillData.Length; i++)
            {
                if (initiativeSkillData[i] == null)
                {
                    continue;
                }
                initiativeSkillData[i].icon = Resource.GetIcon(initiativeSkillData[i].strIcon,
                60, 60, false, false);
                if (isNeedGrayIcon)
                {
                    if (initiativeSkillData[i].icon != null)
                    {
                        initiativeSkillData[i].grayIcon = Utils.Color2Gray(initiativeSkillData[i].icon);
                    }
                }
            }
        }
    }

    //加载所有被动技能图标
    public void LoadNormalPassiveSkillIcons(bool isNeedGrayIcon)
    {
        // Passive counterpart of LoadInitiativeSkillIcons; HandleGetPassiveSkill calls it with
        // gray copies when the skill window is open.
        if (normalPassiveSkillData != null)
        {
            for (int i = 0; i < normalPassiveSkillData.Length; i++)
            {
                if (normalPassiveSkillData[i] == null)
                {
                    continue;
                }
                normalPassiveSkillData[i].icon = Resource.GetIcon(normalPassiveSkillData[i].strIcon, 
                60, 60, false, false);
                if (isNeedGrayIcon)
                {
                    if (normalPassiveSkillData[i].icon != null)
                    {
                        normalPassiveSkillData[i].grayIcon = Utils.Color2Gray(normalPassiveSkillData[i].icon);
                    }
                }
            }
        }
    }

    //释放所有主动技能图标
    public void FreeInitiativeSkillIcons()
    {
        // Skips entries with no icon, so FreeIcon runs once per loaded icon, then drops both icon
        // references.
        if (initiativeSkillData != null)
        {
            for (int i = 0; i < initiativeSkillData.Length; i++)
            {
                if (initiativeSkillData[i] == null || initiativeSkillData[i].icon == null)
                {
                    continue;
                }
                Resource.FreeIcon(initiativeSkillData[i].strIcon);
                initiativeSkillData[i].icon = null;
                initiativeSkillData[i].grayIcon = null;
            }
        }
    }

    //释放所有被动技能图标
    public void FreeNormalPassiveSkillIcons()
    {
        // Passive counterpart of FreeInitiativeSkillIcons, with the same skip rule.
        if (normalPassiveSkillData != null)
        {
            for (int i = 0; i < normalPassiveSkillData.Length; i++)
            {
                if (normalPassiveSkillData[i] == null || normalPassiveSkillData[i].icon == null)
                {
                    continue;
                }
                Resource.FreeIcon(normalPassiveSkillData[i].strIcon);
                normalPassiveSkillData[i].icon = null;
                normalPassiveSkillData[i].grayIcon = null;
            }
        }
    }

    //*********************************************************************
    //* 请求技能升级
    //* 添加技能升级的报文   byte[2]命令
    //* byte[1]序号           byte[4]技能编号
    //*********************************************************************
    //* 回应
    //* byte[2]命令  byte[2]返回码
    //* 返回
    //* 主动技能：byte[1]主动技能    byte[1]序号  byte[4]技能新编号   str[2]    名字        str[2]    头像  str[4]    简介  byte[2]    技能可升级角色等级   byte[4]    升级所需金币数   byte[4]    升级所需阅历   str[4]    升级描述   byte[1]已学习   
    //* 被动技能：byte[1]被动技能                 byte[4]技能编号   str[4]描述 byte[1]已学习
    //*********************************************************************
    //* 返回码      0:成功  -1:失败         -2:服务器错误    -3:序号错误    -4:序号和技能不一致    -5:技能不可升级   -6:技能已经升级到最大上限   -7:角色等级不够  -8:金币不够      -9:阅历不够
    //*********************************************************************
    public void HandleLevelUpSkill(bool isReq, byte index, int skill, Message reMsg)
    {
        // The request sends the skill's slot index and its current skill id.
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_SKILL_LEVEL_UP);
            msg.PutByte(index);
            msg.PutInt(skill);
            msg.Send();
            msg = null;
        }
        else
        {
            // reMsg must be non-null on the reply path, since it is read without a check.
            int result = reMsg.GetShort();
            if (result == 0)
            {
                //请求返回更新技能数据，还原数据
                int skillType = reMsg.GetByte();
                // Reply header: skill type (1 active, 2 passive, as the branches below read it),
                // index and the skill id before the upgrade.
                int iIndex = reMsg.GetByte();
                int iSkillId = reMsg.GetInt();
				
                // Passive skills are matched by id, not by index.
                if (skillType == 2)//被动技能
                {
                    if (normalPassiveSkillData == null)
                    {
                        return ;
                    }
                    foreach (SkillData item in normalPassiveSkillData)
                    {
                        if (item == null)
                        {
                            continue;
                        }
						
                        if (item.iSkillId == iSkillId)
                        {
                            // Costs use the requirements held before the upgrade, before the
                            // fields below are overwritten with the next level's: iGoldNeed 500
                            // takes 500 gold and shows a cost tip.
                            AddOrReducePlayerValue(EnumPlayerValue.Huangjin, -item.iGoldNeed);
                            AddOrReducePlayerValue(EnumPlayerValue.YueLi, -item.iYueLiNeed);
                            Statistics.UseCoins("技能升级", 1, "黄金", item.iGoldNeed);
                            Statistics.UseCoins("技能升级", 1, "阅历", item.iYueLiNeed);
							
                            item.strName = reMsg.GetString();
                            // The new id replaces the old one, so later requests use it.
                            item.iSkillId = reMsg.GetInt();
                            item.iLevel = reMsg.GetByte();
                            item.strDes = reMsg.GetString();

                            item.iLevelNeed = reMsg.GetShort();
                            item.iGoldNeed = reMsg.GetInt();
                            item.iYueLiNeed = reMsg.GetInt();
                            item.strUpDes = reMsg.GetString();
                            // Passive replies carry one byte more than active ones: canGrowUp.
                            item.canGrowUp = reMsg.GetByte() == 1;

                            // iLevelNeed -1 from the server marks the top level; any other value
                            // enables upgrading again.
                            if (item.iLevelNeed == -1)
                            {
                                item.isCanLevelUpSkill = false;
                            }
                            else
                            {
                                item.isCanLevelUpSkill = true;
                            }
                            break;
                        }
                    }
                }
                else if (skillType == 1)//主动技能
                {
                    if (initiativeSkillData == null)
                    {
                        return ;
                    }
                    // Active skills are matched by index and the id must agree; otherwise nothing
                    // changes and the rest of the message stays unread.
                    if (iIndex < initiativeSkillData.Length && initiativeSkillData[iIndex] != null)
                    {
                        if (initiativeSkillData[iIndex].iSkillId == iSkillId)
                        {
                            AddOrReducePlayerValue(EnumPlayerValue.Huangjin, -initiativeSkillData[iIndex].iGoldNeed);
                            AddOrReducePlayerValue(EnumPlayerValue.YueLi, -initiativeSkillData[iIndex].iYueLiNeed);
                            Statistics.UseCoins("技能升级", 1, "黄金", initiativeSkillData[iIndex].iGoldNeed);
                            Statistics.UseCoins("技能升级", 1, "阅历", initiativeSkillData[iIndex].iYueLiNeed);
                            // The name string is read and dropped; active skills keep their
                            // current name.
                            reMsg.GetString();
                            initiativeSkillData[iIndex].iSkillId = reMsg.GetInt();
                            initiativeSkillData[iIndex].iLevel = reMsg.GetByte();
                            initiativeSkillData[iIndex].strDes = reMsg.GetString();
                            initiativeSkillData[iIndex].iLevelNeed = reMsg.GetShort();
                            initiativeSkillData[iIndex].iGoldNeed = reMsg.GetInt();
                            initiativeSkillData[iIndex].iYueLiNeed = reMsg.GetInt();
                            initiativeSkillData[iIndex].strUpDes = reMsg.GetString();
                            // Only the -1 case is set here; an active skill's flag is not switched
                            // back to true.
                            if (initiativeSkillData[iIndex].iLevelNeed == -1)
                            {
                                initiativeSkillData[iIndex].isCanLevelUpSkill = false;
                            }
                        }
                    }
                }

                // Refreshes colours, counters and the skill window's status after either branch; a
                // null list returns before this call.
                CheckSkillLevelUpCondition();
            }
            else
            {
                // Code -1 and unlisted codes leave the text empty, so no tip opens.
                string strErrorTips = string.Empty;
                switch (result)
                {
                    case -2:
                        strErrorTips = "服务器错误";
                        break;
                    case -3:
                        strErrorTips = "序号错误";
                        break;
                    case -4:
                        strErrorTips = "序号和技能不一致";
                        break;
                    case -5:
                        strErrorTips = "技能不可升级";
                        break;
                    case -6:
                        strErrorTips = "技能已升级到最大上限";
                        break;
                    case -7:
                        strErrorTips = "角色等级不够";
                        break;
                    case -8:
                        strErrorTips = "金币不够";
                        break;
                    case -9:
                        strErrorTips = "阅历不够";
                        break;
                    default:
                        break;
                }
                if (strErrorTips != string.Empty)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strErrorTips, false));
                }
            }
        }
    }

    //*********************************************************************
    //* 装备主动技能
    //* 添加装备主动技能的报文   byte[2]命令
    //* byte[1]原技能所在序号  byte[4]原技能Id   byte[1]类型   byte[1]新装备的位置
    //*********************************************************************
    //* 回应
    //* byte[2]命令  byte[2]返回码
    //* 返回
    //* byte[1]原技能所在序号  byte[4]原技能Id   byte[1]类型   byte[1]现装备的位置
    //*********************************************************************
    //* 返回码      0:成功  -1:失败         -2:服务器错误    -3:序号错误    -4:序号和技能不一致    -5:装备位置非法   -6:未达装备需求等级   -7:固定技能不可装备  -8:原有技能不可替换
    //*********************************************************************

    public void HandleEquipSkill(bool isReq, byte index, int skill, byte type, byte pos, Message reMsg)
    {
        // The request sends slot index, skill id, an equip type byte and the target slot.
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_EQUIP_SKILL);
            msg.PutByte(index);
            msg.PutInt(skill);
            msg.PutByte(type);
            msg.PutByte(pos);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            if (result == 0)
            {
                //请求返回更新技能数据，还原数据
				if (initiativeSkillData == null)
				{
					// With no active skill data the reply body is left unread.
					return ;
				}
                // The reply echoes index, skill id, type and slot; type 1 equips into the slot and
                // type 0 clears it.
                int iIndex = reMsg.GetByte();
                int iSkillId = reMsg.GetInt();
                int iOrigType = reMsg.GetByte();
                int iOrigPos = reMsg.GetByte();
                if (iIndex < initiativeSkillData.Length && initiativeSkillData[iIndex] != null)
                {
                    if (initiativeSkillData[iIndex].iSkillId == iSkillId)
                    {
                        // Type 1 writes skillEquip directly, so the slot must lie in 0 to 4.
                        if (iOrigType == 1)
                        {
                            initiativeSkillData[iIndex].iEquipPos = iOrigPos;
                            skillEquip[iOrigPos] = iIndex;
                        }
                        else if (iOrigType == 0)
                        {
                            // Type 0 empties the slot only when it is in range; the skill is
                            // marked unequipped either way.
                            initiativeSkillData[iIndex].iEquipPos = -1;
                            if (iOrigPos >= 0 && iOrigPos < skillEquip.Length)
                            {
                                skillEquip[iOrigPos] = -1;
                            }
                        }
                    }
                }
            }
            else
            {
                // Code -1 and unlisted codes show nothing.
                string strErrorTips = string.Empty;
                switch (result)
                {
                    case -2:
                        strErrorTips = "服务器错误";
                        break;
                    case -3:
                        strErrorTips = "序号错误";
                        break;
                    case -4:
                        strErrorTips = "序号和技能不一致";
                        break;
                    case -5:
                        strErrorTips = "装备位置非法";
                        break;
                    case -6:
                        strErrorTips = "未达装备需求等级";
                        break;
                    case -7:
                        strErrorTips = "固定技能不可装备";
                        break;
                    case -8:
                        strErrorTips = "原有技能不可替换";
                        break;
                    default:
                        break;
                }
                if (strErrorTips != string.Empty)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strErrorTips, false));
                }
            }
        }
    }


    //*********************************************************************
    //* 习得技能
    //* byte[1]技能书所在序号 byte[4]技能书Id
    //*********************************************************************
    //* 回应
    //* byte[2]命令  byte[2]返回码
    //* 返回
    //* byte[1]技能类型  byte[1]序号 byte[4]技能Id
    //* 技能类型 1主动技能  2被动技能
    //*********************************************************************
    //* 返回码      0:成功  -1:失败         -2:服务器错误    -3:序号错误   -4:技能书不适用于此角色   -5:不是技能书   -6:技能已经学习   -7:未满足学习条件   -8:技能书已经学习或者未满足学习条件  -9:缺少所需要的技能书
    public void HandleLearnSkill(bool isReq, byte index, int id, Message reMsg)
    {
        // The request sends the skill book's bag index and its item id.
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_LEARN_SKILL);
            msg.PutByte(index);
            msg.PutInt(id);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            if (result == 0)
            {
                //请求返回更新技能数据，还原数据
                int skillType = reMsg.GetByte();
                // The index parameter is reused to hold the reply's skill index.
                index = reMsg.GetByte();
                int iSkillId = reMsg.GetInt();

                if (skillType == 2)//被动技能
                {
                    // Inside isInScene the passive tab (1) reopens with a tip before the list is
                    // searched, even when the list is null.
                    if (isInScene)
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(PlayerSkillDataGUI.Instance(1));
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "学习了新的被动技能，赶紧升级提升战力吧！", false));
                    }
                    
                    if (normalPassiveSkillData == null)
                    {
                        return ;
                    }
                    foreach (SkillData item in normalPassiveSkillData)
                    {
                        if (item == null)
                        {
                            continue;
                        }
                        // The passive match is by id, and only the first match is marked learned.
                        if (item.iSkillId == iSkillId)
                        {
                            item.isLearn = true;
                            break;
                        }
                    }
                }
                else if (skillType == 1)//主动技能
                {
                    if (initiativeSkillData == null)
                    {
                        return ;
                    }
                    if (index < initiativeSkillData.Length && initiativeSkillData[index] != null)
                    {
                        // Active skills are marked by index when the id agrees and the skill was
                        // not yet learned.
                        if (initiativeSkillData[index].iSkillId == iSkillId && !initiativeSkillData[index].isLearn)
                        {
                            initiativeSkillData[index].isLearn = true;
                        }
                    }
                    // Inside isInScene the active tab (0) reopens with a hint to equip the skill;
                    // outside, only a short tip opens.
                    if (isInScene)
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(PlayerSkillDataGUI.Instance(0));
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "习得新技能，赶紧装备试试吧！", false));
                    }
                    else
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "习得新技能！", false));
                    }
                }
            }
            else
            {
                string strErrorTips = string.Empty;
                switch (result)
                {
                    // Here -2 and unlisted codes fall to the default server-error text, and every
                    // failure tip is red.
                    case -1:
                        strErrorTips = "失败";
                        break;
                    case -3:
                        strErrorTips = "序号错误";
                        break;
                    case -4:
                        strErrorTips = "技能书不适用于此角色";
                        break;
                    case -5:
                        strErrorTips = "不是技能书";
                        break;
                    case -6:
                        strErrorTips = "技能已经学习";
                        break;
                    case -7:
                        strErrorTips = "未满足学习条件";
                        break;
                    case -8:
                        strErrorTips = "技能书已经学习或者未满足学习条件";
                        break;
                    case -9:
                        strErrorTips = "缺少所需要的技能书";
                        break;
                    default:
                        strErrorTips = "服务器错误";
                        break;
                }
                if (strErrorTips != string.Empty)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strErrorTips, Color.red, false));
                }
            }
        }
    }

    /// <summary>
    /// Fetches the normal passive skill list; reMsg must be non-null on the reply path.
    /// </summary>
    public void HandleGetPassiveSkill(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_GET_PASSIVE_SKILL);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            switch (result)
            {
                case 0:
                    int iDataCount = reMsg.GetShort();
                    // An empty list returns early, keeping the previous array and
                    // hadGetPassiveSkillData as they were.
                    if (iDataCount <= 0)
                    {
                        return;
                    }
                    normalPassiveSkillData = new SkillData[iDataCount];
                    for (int i = 0; i < iDataCount; i++)
                    {
                        normalPassiveSkillData[i] = new SkillData();
                        normalPassiveSkillData[i].type = SkillType.ENormalPassive;
                        // Unlike active skills, the index comes from the message rather than from
                        // the array position.
                        normalPassiveSkillData[i].iIndex = reMsg.GetByte();
                        normalPassiveSkillData[i].iSkillId = reMsg.GetInt();
                        normalPassiveSkillData[i].strName = reMsg.GetString();
                        normalPassiveSkillData[i].strIcon = reMsg.GetString();
                        normalPassiveSkillData[i].iLevel = reMsg.GetByte();
                        normalPassiveSkillData[i].isCanLevelUpSkill = reMsg.GetByte() == 1;
                        normalPassiveSkillData[i].learnType = (LearnType)reMsg.GetByte();
                        // Learn byte: 1 means not learned, 3 means learned with canGrowUp, and 0
                        // gives learned without canGrowUp.
                        byte learn = reMsg.GetByte();
                        normalPassiveSkillData[i].isLearn = !(learn == 1);
                        normalPassiveSkillData[i].canGrowUp = learn == 3;
                        normalPassiveSkillData[i].strDes = reMsg.GetString();

                        normalPassiveSkillData[i].iLevelNeed = reMsg.GetShort();
                        normalPassiveSkillData[i].iGoldNeed = reMsg.GetInt();
                        normalPassiveSkillData[i].iYueLiNeed = reMsg.GetInt();
                        normalPassiveSkillData[i].strUpDes = reMsg.GetString();
                    }
                    hadGetPassiveSkillData = true;
                    // Icons and level-up state are prepared only when the skill window is open;
                    // otherwise they are not touched here.
                    if (Control.guiManager.FindGUI(GUIDef.GUI_PlayerSkillDataGUI) != null)
                    {
                        LoadNormalPassiveSkillIcons(true);
                        CheckSkillLevelUpCondition();
                    }
                    break;
                case -1:
                    break;
                case -2:
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The request sends a message the caller already built, passed in as reMsg. The reply acts
    /// only on -11, which idles the player.
    /// </summary>
    public void HandleMove(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            reMsg.Send();
            reMsg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            switch (result)
            {
                case 0:
                    break;
                case -11:
                    playerState.Idle(0);
                    break;
                case -10:
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Sends an attack with a fresh attack number and returns that number; the reply path reports a
    /// rejected attack and returns -1.
    /// </summary>
    public int HandleAttack(bool isReq, int iSkill, uint seed, Vector2 gold, Message reMsg)
    {
        if (isReq)
        {
            #region 攻击报文格式
            //**********************************************
            //	*	请求攻击
            //	*	请求
            //	*	列1	byte[2]	命令
            //	2	byte[8]	sceneId 场景ID
            //	3	byte[4]	skillId 技能Id
            //	4	byte[4]	attackNumber 攻击编号
            //	5	byte[4]	Sedd 随机种子
            //	6	byte[4]	pointX 攻击点坐标
            //	7	byte[4]	pointY 攻击点坐标
            //	8	byte[8]	exeTime 执行时间
            //	*	回应
            //	*	列1	byte[2]	命令
            //	2	byte[2]	返回码
            //	3	byte[4]	skillId 技能Id
            //	4	byte[4]	attackNumber    攻击编号
			#endregion
            iAttackNumber++;
            // The counter goes 1, 2, ... 10000, then the next call sends 0: 10000 becomes 10001,
            // which is reset to 0.
            if (iAttackNumber > 10000)
            {
                iAttackNumber = 0;
            }

            Message msg = new Message(MessageType.C_2_S_ATTACK);
            msg.PutLong(SceneManager.sceneID);
            msg.PutInt(iSkill);
            msg.PutInt(iAttackNumber);
            // The seed is written as an int with the same bits as the uint.
            msg.PutInt((int)seed);
            // gold holds the attack point; its x and y are sent as two floats.
            msg.PutFloat(gold.x);
            msg.PutFloat(gold.y);

            // The execution time from Utils.GetMatchTime closes the packet.
            msg.PutLong(Utils.GetMatchTime());
            msg.Send();
            msg = null;

            return iAttackNumber;
        }
        else//当这个包是响应包的时候是服务器通知攻击无效，攻击编号可以用来判断是哪个攻击包的无效通知
        {
            int result = reMsg.GetShort();
            // A nonzero result names the rejected attack by skill id and attack number, and both
            // the skill manager and the result sync are told. A zero result reads nothing further.
            if (result != 0)
            {
                int skillId = reMsg.GetInt();
                int iAttackNumber = reMsg.GetInt();
                Control.skillManager.DisableAttack((int)player.id, skillId, iAttackNumber);
                Control.resultSyncManager.ProcessDisableAttack(player.id, skillId, iAttackNumber);
            }
        }
        return -1;
    }

    /// <summary>
    /// Sends the hits of one attack; there is no reply handling.
    /// </summary>
    public void HandleHit(bool isReq, FlutterResultSync flutter, Message reMsg)
    {
        if (isReq)
        {
            //**********************************************
            //*	请求击中点
            //*	请求
            //*	列1	byte[2]	命令
            //*	2	byte[8]	sceneId 场景ID
            //*	3	byte[4]	skillId 技能Id
            //*	4	byte[4]	attackNumber 攻击编号
            //*	5	byte[4]	hitCount 击中数量
            //*	6	byte[2]	闪避数量
            //*	7	byte[8]*n	闪避者roleId
            //*	8	byte[2]	结果数
            //*	9	byte[8]	目标id 受击者
            //*	0	byte[4]	结果Id
            //*	1	byte[1]	暴击类型 1 没有暴击 2 暴击
            //*	2	byte[1]	冲锋类型 0 没有冲锋 1 为冲锋
            //*	3	byte[4]	第一个计算数值
            //*	4	byte[4]	第二个计算数值
            //*	5	byte[8]	执行时间
            //**********************************************
            if (flutter == null || flutter.hitResult == null || flutter.hitResult.Count < 1)
            {
                // Nothing is sent when there are no hit results.
                return;
            }
            Message msg = new Message(MessageType.C_2_S_HIT);
            msg.PutLong(SceneManager.sceneID);
            msg.PutInt(flutter.iSkillId);
            msg.PutInt(flutter.iAttackNumber);
            msg.PutInt(flutter.iHitCount);
            // The dodge list is a short count followed by one long per role.
            msg.PutShort((short)flutter.rolesHadDodge.Count);
            for (int i = 0; i < flutter.rolesHadDodge.Count; i++)
            {
                msg.PutLong(flutter.rolesHadDodge[i]);
            }
            // iResultCount must equal the number of Result entries written below, since null
            // result lists are skipped without changing it.
            msg.PutShort((short)(flutter.iResultCount));//结果数

            foreach (long target in flutter.hitResult.Keys)
            {
                List<Result> results = flutter.hitResult[target];
                if (results == null)
                {
                    continue;
                }
                foreach (Result item in results)
                {
                    // Each result repeats its target id, then effect id, crit byte 2 or 1, stride
                    // byte 1 or 0, and two computed floats.
                    msg.PutLong(target);//攻击到得目标
                    msg.PutInt(item.iEffectId);
                    if (item.isCrit)
                    {
                        msg.PutByte((byte)2);
                    }
                    else
                    {
                        msg.PutByte((byte)1);
                    }
                    if (item.isStride)
                    {
                        msg.PutByte((byte)1);
                    }
                    else
                    {
                        msg.PutByte((byte)0);
                    }
                    msg.PutFloat(item.fFirComputeValue);
                    msg.PutFloat(item.fSecComputeValue);
                }
            }
            msg.PutLong(Utils.GetMatchTime());
            msg.Send();
            msg = null;
        }
    }

    public void HandleSkillMove(bool isReq, Vector3 goal, bool isBlocking, Message reMsg = null)
    {
        if (isReq)
        {
            //**********************************************
            //*	技能移动
            //*	请求
            //*	列1	byte[2]	命令
            //*	2	byte[8]	sceneId 场景ID
            //*	3	byte[4]	目标站位点X
            //*	4	byte[4]	目标站位点Z
            //*	5	byte[1]	是否有阻挡 1阻挡 0不阻挡
            //*	6	byte[8]	执行时间
            //**********************************************
            Message msg = new Message(MessageType.C_2_S_SKILLMOVE);
            // Only x and z of the goal are sent, followed by a blocking byte of 1 or 0 and the
            // match time.
            msg.PutLong(SceneManager.sceneID);
            msg.PutFloat(goal.x);
            msg.PutFloat(goal.z);
            if (isBlocking)
            {
                msg.PutByte(1);
            }
            else
            {
                msg.PutByte(0);
            }
            msg.PutLong(Utils.GetMatchTime());
            msg.Send();
            msg = null;
        }
    }
    
    public void HandleRevival(bool isReq, long lFbId, byte type, Message reMsg = null)
    {
        if (isReq)
        {
            //**********************************************
            //*	复活
            //*	请求
            //*	列1	byte[2]	命令
            //*	2	byte[8]	fubenId 副本Id
            //*	3	byte[1]	复活类型
            //*	回复
            //*	列1	byte[2]	命令
            //*	2	byte[2]	返回码  0:成功      -1:参数错误
            //*	3	byte[8]	副本ID
            //*	4	byte[1]	复活类型
            //**********************************************
            Message msg = new Message(MessageType.C_2_S_FUBEN_REVIVAL);
            // The request uses the current SceneManager.sceneID with the revival type.
            msg.PutLong(SceneManager.sceneID);
            msg.PutByte(type);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            switch (result)
            {
                case 0:
                    // The reply repeats the dungeon id, which is dropped, and then the type.
                    reMsg.GetLong();
                    type = reMsg.GetByte();

                    // Types above 2 close the tower revive window; the others close the normal
                    // one.
                    if (type > 2)
                    {
                        if (Control.guiManager.FindGUI(GUIDef.GUI_TowerReliveGUI) != null)
                        {
                            Control.guiManager.CloseGUI(GUIDef.GUI_TowerReliveGUI);
                        }
                    }
                    else
                    {
                        if (Control.guiManager.FindGUI(GUIDef.GUI_ReliveGUI) != null)
                        {
                            Control.guiManager.CloseGUI(GUIDef.GUI_ReliveGUI);
                        }
                        // Type 1 costs 10 of the JinYuanBao value, records the time of this paid
                        // revival and counts it in SceneManager.iReliveTime.
                        if (type == 1)
                        {
                            AddOrReducePlayerValue(EnumPlayerValue.JinYuanBao, -10);
                            Statistics.UseCoins("副本复活", 1, "金元宝", 10);
                            ReliveGUI.fLastFeeReliveTime = Time.time;
                            SceneManager.iReliveTime++;
                        }
                    }
                    // For every successful type the revive times are refreshed, attributes go back
                    // to base with HP and MP full, and the revival is shown.
                    ReliveGUI.ModifyReliveTime();
                    RecoverPlayerData(false);
                    playerState.DisplayRevival();
                    break;
                case -1:
                    break;
                default:
                    break;
            }

        }
    }

    /// <summary>
    /// On success the rest of the reply goes to FubenMapGUI.InitAllCrossingsInfo; failure codes are
    /// silent.
    /// </summary>
    public void HandleGetAllFubenInfo(bool isReq,Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_FUBEN);
            msg.Send();
            msg = null;
            MessageHandler.EnableSendingStatus(MessageType.S_2_C_FUBEN);
        }
        else
        {
            int result = reMsg.GetShort();
            switch (result)
            {
                case 0:
                    FubenMapGUI.InitAllCrossingsInfo(reMsg);
                    break;
                case -1:
                    break;
                case -2:
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Server push of resource costs: each entry deducts its value from the matching player value
    /// and logs it.
    /// </summary>
    public void HandleSynAttrsCost(Message reMsg)
    {
        // The role id is sent as an int; a message for another role is ignored unread.
        if (reMsg.GetInt() != player.id)
        {
            return ;
        }

        int length = reMsg.GetShort();
        for (int i = 0; i < length; i++)
        {
            int type = reMsg.GetInt();
            int value = reMsg.GetInt();
            string str = reMsg.GetString();
            // Types outside 1 to strEnumReward.Length - 1 are skipped after their fields are read,
            // keeping the cursor aligned.
            if (type <= 0 || type >= PackageManager.strEnumReward.Length)
            {
                continue;
            }

            // The value is negated, so a positive cost lowers the balance: type 3 with 200 calls
            // AddOrReducePlayerValue(Huangjin, -200).
            AddOrReducePlayerValue((EnumPlayerValue)type, -value);
            Statistics.UseCoins(str, 1, PackageManager.strEnumReward[type], value);
        }
    }

    /// <summary>
    /// The request sends the scene id; any nonzero reply shows a fixed failure tip.
    /// </summary>
    public void HandleCreateTeam(bool isReq, int sceneId, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_CREATE_TEAM);
            msg.PutInt(sceneId);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            if (result != 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "创建队伍失败!", false));
            }
        }
    }

    /// <summary>
    /// Asks the server to add an AI member: invited id, scene id and a type byte. The reply yields
    /// a tip only on failure.
    /// </summary>
    public void HandleTeamAIInvite(bool isReq, int joinId, int sceneId, byte type, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_INVITE_TEAM_AI);
            msg.PutInt(joinId);
            msg.PutInt(sceneId);
            msg.PutByte(type);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            string strTips = null;
            switch (result)
            {
                case 0:
                    break;
                case -1:
                    strTips = "邀请失败";
                    break;
                case -3:
                    strTips = "需求条件不满足";
                    break;
                case -4:
                    strTips = "此关卡不支持邀请AI";
                    break;
                case -5:
                    strTips = "角色已存在队伍中";
                    break;
                case -2:
                    strTips = "服务器错误";
                    break;
                case -6:
                    strTips = "队伍已满";
                    break;
                case -7:
                    strTips = "邀请的对象等级不足";     
                    break;
                case -8:
                    strTips = "邀请的对象关卡未开启";     
                    break;
                default:
                    break;
            }
            if (strTips != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, false));
            }
        }
    }

    /// <summary>
    /// The request sends an invitation. A success reply here carries an incoming invitation rather
    /// than a confirmation.
    /// </summary>
    public void HandleTeamInvite(bool isReq, int joinId, int sceneId, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_INVITE_TEAM);
            msg.PutInt(joinId);
            msg.PutInt(sceneId);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            string strTips = null;
            switch (result)
            {
                case 0://返回邀请消息
                    int inviterId = reMsg.GetInt();
                    string invitee = reMsg.GetString();
                    sceneId = reMsg.GetInt();
                    string strSceneName = reMsg.GetString();
                    // With team invites turned off in Config, the invitation is refused at once by
                    // replying 1, the value HandleReplyTeamInvite's reply treats as a refusal.
                    if (!Config.IsEnableTeam)
                    {
                        HandleReplyTeamInvite(true, 1, inviterId, sceneId, null);
                        return;
                    }
                    // Otherwise a window is opened, or an existing one updated, through
                    // HandleInvite.
                    HandleInvite(inviterId, invitee, strSceneName, sceneId, EInvitationType.Team);
                    break;
                case -1:
                    strTips = "邀请失败";
                    break;
                case -5:
                    strTips = "队伍已满,无法邀请!";
                    break;
                case -3:
                    strTips = "邀请的玩家已加入其它队伍";
                    break;
                case -4:
                    strTips = "邀请的玩家已在副本中";
                    break;
                case -2:
                    strTips = "邀请的玩家不在线";
                    break;
                case -6:
                    strTips = "邀请的玩家等级不够";
                    break;
                case -7:
                    strTips = "邀请的玩家前置关卡未开启";
                    break;
                default:
                    break;
            }
            if (strTips != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, false));
            }
        }
    }

    /// <summary>
    /// Removes invitation windows: it collects null entries and removes the first window whose
    /// Remove accepts the role and type.
    /// </summary>
    public void RemoveInviteGUI(int role, EInvitationType type)
    {
        List<InvitationGUI> removeList = new List<InvitationGUI>();
        foreach (var item in invitation)
        {
            if (item == null)
            {
                removeList.Add(item);
            }
            else
            {
                if (item.Remove(role, type))
                {
                    // Breaking right after the removal keeps the foreach from running over the
                    // changed list; null entries after the match are not collected on this call.
                    invitation.Remove(item);
                    break;
                }
            }
        }

        if (removeList.Count > 0)
        {
            foreach (var item in removeList)
            {
                invitation.Remove(item);
            }
        }
        removeList.Clear();
        removeList = null;
    }

    /// <summary>
    /// Before a window opens, each existing one gets a chance to absorb the invitation through
    /// Modify; the first that accepts ends the call.
    /// </summary>
    public void HandleInvite(int role, string roleName, string target, int sceneID, EInvitationType type, string profession = "", int level = 0)
    {
        foreach (var item in invitation)
        {
            if (item != null)
            {
                if (item.Modify(role, target, sceneID, type, profession, level))
                {
                    return;
                }
            }
        }
        InvitationGUI newInvite = new InvitationGUI(role, roleName, target, sceneID, type, profession, level);
        Control.guiManager.OpenGUI(newInvite);
        invitation.Add(newInvite);
    }

    /// <summary>
    /// The request answers an invitation with the reply byte, invitation id and scene id. The reply
    /// tells the inviter how the invited player answered.
    /// </summary>
    public void HandleReplyTeamInvite(bool isReq, byte reply, int invitationId, int sceneId, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_REPLY_TEAM_INVITE);
            msg.PutByte(reply);
            msg.PutInt(invitationId);
            msg.PutInt(sceneId);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            string strTips = null;
            switch (result)
            {
                case 0:
                    int roleid = reMsg.GetInt();
                    string name = reMsg.GetString();
                    int power = reMsg.GetByte();
                    bool isAI = reMsg.GetByte() == 1 ? true : false;
                    int iReply = reMsg.GetByte();

                    // A reply value of 1 is a refusal; any other value adds the member, with power
                    // and AI flag, to the group.
                    if (iReply == 1)
                    {
                        strTips = name + "拒绝了你的邀请!";
                    }
                    else
                    {
                        Control.groupManager.JoinGroup(roleid, name, power, isAI);
                    }
                    break;
                case -1:
                    strTips = "加入失败!";
                    break;
                case -2:
                    strTips = "你要加入的队伍已解散!";
                    break;
                case -3:
                    strTips = "你要加入的队伍已经进入副本!";
                    break;
                case -4:
                    strTips = "你要加入的队伍没有发起邀请!";
                    break;
                case -5:
                    strTips = "你已经在队伍中!";
                    break;
                case -6:
                    strTips = "你要加入的队伍已满!";
                    break;
                case -7:
                    strTips = "等级不足!";
                    break;
                case -8:
                    strTips = "关卡未开启!";
                    break;
                case -9:
                    strTips = "体力不足!";
                    break;
                default:
                    break;
            }
            if (strTips != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, false));
            }
        }
    }

    /// <summary>
    /// The request sends scene and team ids. The reply reads a role id after the result on every
    /// outcome, then shows a red tip for known failures.
    /// </summary>
    public void HandleJoinTeam(bool isReq, int sceneId, int teamId, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_JOIN_TEAM);
            msg.PutInt(sceneId);
            msg.PutInt(teamId);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            int id = reMsg.GetInt();
            if (result != 0)
            {
                string strTips = null;
                switch (result)
                {
                    case -1:
                        strTips = "加入失败";
                        break;
                    case -2:
                        strTips = "你要加入的队伍已满";
                        break;
                    case -3:
                        strTips = "你要加入的队伍已经不存在";
                        break;
                    case -4:
                        strTips = "你已经在队伍中";
                        break;
                    case -5:
                        strTips = "你已经在副本中了";
                        break;
                    case -6:
                        strTips = "你要加入的队伍已经在副本中";
                        break;
                    case -7:
                        strTips = "等级不足";     
                        break;
                    case -8:
                        strTips = "关卡未开启";     
                        break;
                    case -9:
                        strTips = "体力不足";     
                        break;
                    default:
                        break;
                }
                if (strTips != null)
                {
                    TipsInfoGUI tip = new TipsInfoGUI(1, 2, strTips, Color.red, false);
                    Control.guiManager.OpenGUI(tip);
                }
            }
        }
    }

    /// <summary>
    /// The request sends a scene id for automatic team matching; only failures produce a tip.
    /// </summary>
    public void HandleQucikJoinTeam(bool isReq, int sceneId, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_QUICK_JOIN_TEAM);
            msg.PutInt(sceneId);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            if (result != 0)
            {
                string strErrorTips = string.Empty;
                switch (result)
                {
                    case -1:
                        strErrorTips = "快速加入失败";
                        break;
                    case -2:
                        strErrorTips = "没有满足条件的队伍";
                        break;
                    case -7:
                        strErrorTips = "等级不足";     
                        break;
                    case -8:
                        strErrorTips = "关卡未开启";     
                        break;
                    case -9:
                        strErrorTips = "体力不足";     
                        break;
                    default:
                        break;
                }
                if (strErrorTips != string.Empty)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strErrorTips, false));
                }
            }
        }
    }

    /// <summary>
    /// On a failed exit the local player is still removed from the group, and -3 adds a tip to
    /// leave the dungeon by hand. Success changes nothing here.
    /// </summary>
    public void HandleExitTeam(bool isReq, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_EXIT_TEAM);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            if (result != 0)
            {
                Control.groupManager.ExitGroup((int)player.id);
                if (result == -3)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "你已经不在该队伍中,请自行离开副本!", false));
                }
            }
        }
    }

    /// <summary>
    /// The request names the member to remove; the reply only reports failure.
    /// </summary>
    public void HandleEnforceExitTeam(bool isReq, int roleId, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_ENFORCEEXIT_TEAM);
            msg.PutInt(roleId);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            if (result != 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "强制玩家离队失败!!", false));
            }
        }
    }

    /// <summary>
    /// Team change push. All fields are read before the switch; codes are 0 join, 1 leave, 2
    /// removed, 3 new leader.
    /// </summary>
    public void HandleSyncTeam(Message reMsg)
    {
        int code = reMsg.GetShort();
        int roleId = reMsg.GetInt();
        string name = reMsg.GetString();
        int power = reMsg.GetByte();
        bool isAI = reMsg.GetByte() == 1 ? true : false;
        switch (code)
        {
            case 0:
                Control.groupManager.JoinGroup(roleId, name, power, isAI);
                // The group manager gets the real name first; only the chat line uses the
                // second-person wording for the local player.
                if (roleId == player.id)
                {
                    name = "你";
                }
                ChatSystemManager.HandleLoaclMessage(name + "加入队伍", null, (ChatMessageChannel)2, false);
                break;
            case 1:
                Control.groupManager.ExitGroup(roleId);
                if (roleId == player.id)
                {
                    name = "你";
                }
                ChatSystemManager.HandleLoaclMessage(name + "离开队伍", null, (ChatMessageChannel)2, false);
                break;
            case 2:
                Control.groupManager.ExitGroup(roleId);
                if (roleId == player.id)
                {
                    name = "你";
                }
                ChatSystemManager.HandleLoaclMessage(name + "被请出了队伍", null, (ChatMessageChannel)2, false);
                break;
            case 3:
                Control.groupManager.ShiftLeader(roleId, name);
                if (roleId == player.id)
                {
                    name = "你";
                }
                ChatSystemManager.HandleLoaclMessage(name + "被任命为队长", null, (ChatMessageChannel)2, false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Team window init: the window opens fresh, closing all others, or is updated in place.
    /// InitGroup then reads the member part of the same message, so it must stay after the three
    /// header reads.
    /// </summary>
    public void HandleInitTeamData(Message reMsg)
    {
        int result = reMsg.GetShort();
        switch (result)
        {
            case 0:
                string strDungeonName = reMsg.GetString();
                int sceneID = reMsg.GetInt();
                string challengeTimes = reMsg.GetString();
                TeamGUI pGui = (TeamGUI)Control.guiManager.FindGUI(GUIDef.GUI_TeamGUI);
                if (pGui == null)
                {
                    Control.guiManager.CloseAllGUI();
                    Control.guiManager.OpenGUI(TeamGUI.Instance().InitAttribute(strDungeonName, sceneID, challengeTimes));
                }
                else
                {
                    pGui.InitAttribute(strDungeonName, sceneID, challengeTimes);
                }

                Control.groupManager.InitGroup(reMsg);
                break;
            case -1:
                break;
            case -2:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The request sends the clan name; failures open a tip with the text for their code.
    /// </summary>
    public void HandleCreateClan(bool isReq, string name, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_CREATECLAN);
            msg.PutString(name);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            if (result != 0)
            {
                string strTips = string.Empty;
                switch (result)
                {
                    case -1:
                        strTips = "你已经在战队中";
                        break;
                    case -2:
                        strTips = "战队名字已经存在";
                        break;
                    case -3:
                        strTips = "等级不足";     
                        break;
                    case -4:
                        strTips = "战队名字不合法";     
                        break;
                    case -5:
                        strTips = "服务器错误";     
                        break;
                    default:
                        break;
                }
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, false));
            }
        }
    }
    /// <summary>
    /// The rename request sends the new name; success reads the confirmed name from the reply into
    /// the clan manager.
    /// </summary>
    public void HandleModifyClanName(bool isReq, string name, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_MODIFY_CLANNAME);
            msg.PutString(name);
            msg.Send();
            msg = null;
            MessageHandler.EnableSendingStatus(MessageType.S_2_C_MODIFY_CLANNAME);
        }
        else
        {
            int result = reMsg.GetShort();
            if (result != 0)
            {
                string strTips = string.Empty;
                switch (result)
                {
                    case -1:
                        strTips = "修改战队名称，操作失败！";
                        break;
                    case -2:
                        strTips = "修改战队名称，服务器错误！";
                        break;
                    case -3:
                        strTips = "修改战队名称，没有对应的改名卡！";
                        break;
                    case -4:
                        strTips = "您输入的战队名称已存在！";
                        break;
                    case -5:
                        strTips = "您输入的战队名称不合法！";
                        break;
                    case -6:
                        strTips = "你没有修改战队名称的权限！";
                        break;
                    default:
                        break;
                }
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, CommonText.textColors[9], false));
            }
            else
            {
                Control.clanManager.ModifyName(reMsg.GetString());
                Control.guiManager.OpenGUI(new ShowInfoGUI(true, "恭喜！战队更名成功！", string.Empty, null));
            }
        }
	}

    /// <summary>
    /// Success carries an incoming clan invitation: inviter id, name and clan name. It goes through
    /// HandleInvite with scene id 1 and the Clan type.
    /// </summary>
    public void HandleClanInvite(bool isReq, int joinId, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_INVITECLAN);
            msg.PutInt(joinId);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            string strTips = null;
            switch (result)
            {
                case 0:
                    int inviterId = reMsg.GetInt();
                    string invitee = reMsg.GetString();
                    string strClanName = reMsg.GetString();
                    HandleInvite(inviterId, invitee, strClanName, 1, EInvitationType.Clan);
                    break;
                case -1:
                    strTips = "邀请失败";
                    break;
                case -4:
                    strTips = "战队已满,无法邀请!";
                    break;
                case -3:
                    strTips = "邀请的玩家已在一个战队中";
                    break;
                case -2:
                    strTips = "邀请的玩家不在线";
                    break;
                case -5:
                    strTips = "邀请的玩家等级不够";
                    break;
                case -6:
                    strTips = "邀请的玩家脱离原战队未超过24小时!";       
                    break;
                default:
                    break;
            }
            if (strTips != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, false));
            }
        }
    }

    /// <summary>
    /// Reply order on success: role id, name, job, clan name and id, win and loss counts, then the
    /// reply byte, where 1 is a refusal.
    /// </summary>
    public void HandleReplyClanInvite(bool isReq, byte reply, int invitationId, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_REPLY_CLANINVITE);
            msg.PutByte(reply);
            msg.PutInt(invitationId);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            string strTips = null;
            switch (result)
            {
                case 0:
                    int roleid = reMsg.GetInt();
                    string name = reMsg.GetString();
                    int job = reMsg.GetByte();
                    string strClanName = reMsg.GetString();
                    int iClanId = reMsg.GetInt();
                    int iClanWinCount = reMsg.GetInt();
                    int iClanLoseCount = reMsg.GetInt();

                    int iReply = reMsg.GetByte();
                    if (iReply == 1)
                    {
                        strTips = name + "拒绝了你的邀请!";
                    }
                    else
                    {
                        ChatSystemManager.HandleLoaclMessage(name + "加入了战队", null, (ChatMessageChannel)5, false);
                        Control.clanManager.JoinClan(roleid, name, job, strClanName, iClanId, iClanWinCount, iClanLoseCount);
                    }
                    break;
                case -1:
                    strTips = "加入失败!";
                    break;
                case -2:
                    strTips = "你要加入的战队不存在!";
                    break;
                case -3:
                    strTips = "你要加入的战队没有发起邀请!";
                    break;
                case -4:
                    strTips = "你已经在战队中!";
                    break;
                case -5:
                    strTips = "你要加入的队伍已满!";
                    break;
                default:
                    break;
            }
            if (strTips != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, false));
            }
        }
    }

    /// <summary>
    /// Both outcomes remove the local player from the clan; only success posts a chat line, and -3
    /// adds a tip.
    /// </summary>
    public void HandleExitClan(bool isReq, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_EXITCLAN);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            if (result != 0)
            {
                Control.clanManager.ExitClan((int)player.id);
                if (result == -3)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "你已经不在该战队中,请自行离开副本!!", false));
                }
            }
            else
            {
                Control.clanManager.ExitClan((int)player.id);
                ChatSystemManager.HandleLoaclMessage("你离开战队", null, (ChatMessageChannel)5, false);
            }
        }
    }

    /// <summary>
    /// The request names the member to remove from the clan; the reply only reports failure.
    /// </summary>
    public void HandleEnforceExitClan(bool isReq, int roleId, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_ENFORCEEXIT_CLAN);
            msg.PutInt(roleId);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            if (result != 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "强制玩家离开战队失败", false));
            }
        }
    }

    /// <summary>
    /// The request names the new leader; the reply only reports failure.
    /// </summary>
    public void HandleAppointedClanLeader(bool isReq, int roleId, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_APPOINTED_CLANLEADER);
            msg.PutInt(roleId);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            if (result != 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "转移队长失败,请重试", false));
            }
        }
    }

    /// <summary>
    /// Clan change push with the same codes as HandleSyncTeam, also carrying clan name, id and
    /// records used for the join case; chat lines go to channel 5.
    /// </summary>
    public void HandleSyncClan(Message reMsg)
    {
        int code = reMsg.GetShort();
        int roleId = reMsg.GetInt();
        string name = reMsg.GetString();
        int job = reMsg.GetByte();
        string strClanName = reMsg.GetString();
        int iClanId = reMsg.GetInt();
        int iClanWinCount = reMsg.GetInt();
        int iClanLoseCount = reMsg.GetInt();
        switch (code)
        {
            case 0:
                Control.clanManager.JoinClan(roleId, name, job, strClanName, iClanId, iClanWinCount, iClanLoseCount);
                if (roleId == player.id)
                {
                    name = "你";
                }
                ChatSystemManager.HandleLoaclMessage(name + "加入战队", null, (ChatMessageChannel)5, false);
                break;
            case 1:
                Control.clanManager.ExitClan(roleId);
                if (roleId == player.id)
                {
                    name = "你";
                }
                ChatSystemManager.HandleLoaclMessage(name + "离开战队", null, (ChatMessageChannel)5, false);
                break;
            case 2:
                Control.clanManager.ExitClan(roleId);
                if (roleId == player.id)
                {
                    name = "你";
                }
                ChatSystemManager.HandleLoaclMessage(name + "被请出了战队", null, (ChatMessageChannel)5, false);
                break;
            case 3:
                Control.clanManager.ShiftLeader(roleId, name);
                if (roleId == player.id)
                {
                    name = "你";
                }
                ChatSystemManager.HandleLoaclMessage(name + "被任命为队长", null, (ChatMessageChannel)5, false);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// The request sends a mode byte. Success is reported by the mode itself, 1 or 3, instead of 0.
    /// </summary>
    public void HandleApplyAthletics(bool isReq, byte mode, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_APPLY_ATHLETICS);
            msg.PutByte(mode);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            if (result == 1 || result == 3)//1为1V1模式   3为3V3
            {
                // The mode is stored in ClanManager.ClanLevel. The leader gets a tip such as
                // "3V3", while other members get a chat line.
                ClanManager.ClanLevel = result;
                if (Control.clanManager.IsLocalPlayerLeader())
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, result.ToString() + "V" + result.ToString() + "报名成功!", false));
                }
                else
                {
                    ChatSystemManager.HandleLoaclMessage(string.Format("你所在战队成功报名了{0}V{0}竞技", result, result), (ChatMessageChannel)5, true);
                }
            }
            else
            {
                string strTips = string.Empty;
                switch (result)
                {
                    case -1:
                        strTips = "错误,请重试";
                        break;
                    case -2:
                        strTips = "当前非报名时间";
                        break;
                    case -3:
                        strTips = "只有队长才能报名";
                        break;
                    case -4:
                        strTips = "所在战队已经报名";
                        break;
                    case -5:
                        strTips = "等级不足";
                        break;
                    case -6:
                        strTips = "非1V1比赛日";
                        break;
                    case -7:
                        strTips = "非3V3比赛日";
                        break;
                    case -8:
                        strTips = "所在战队成员少于竞技模式需求最低人数!";
                        break;
                    default:
                        break;
                }
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, false));
            }
        }
    }

    /// <summary>
    /// Result 1 offers spectator mode through a question dialog; negative codes give tips, and 0 or
    /// other positive codes do nothing here.
    /// </summary>
    public void HandleLoginBattlefield(bool isReq, Message reMsg, bool isWatch = false)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_LOGIN_BATTLEFIELD);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            if (result == 1)
            {
                QuestionGUI question = new QuestionGUI("战队参战人数已达上限,是否以观战模式参与竞技本场竞技!", 
                    new WatchAthleticsQuestion(), null, -1);
                Control.guiManager.OpenGUI(question);
            }
            else if (result < 0)
            {
                string strTips = string.Empty;
                switch (result)
                {
                    case -1:
                        strTips = "服务器错误,请稍候重试";
                        break;
                    case -2:
                        strTips = "请先加入一个战队";
                        break;
                    case -3:
                        strTips = "所在战队未报名";
                        break;
                    case -4:
                        strTips = "竞技还未开始, 请留意系统公告";
                        break;
                    case -5:
                        strTips = "现在非准备状态";
                        break;
                    case -6:
                        strTips = "本方进入竞技人数已达上限";
                        break;
                    case -7:
                        strTips = "所在战队已经被淘汰";
                        break;
                    case -8:
                        strTips = "您的等级不符合竞技要求";
                        break;
                    case -9:
                        strTips = "所在战队已经晋级";
                        break;
                    case -10:
                        strTips = "你已经进入了竞技场";
                        break;
                    case -11:
                        strTips = "本轮比赛还未开始";
                        break;
                    case -12:
                        strTips = "所在战队等级不满足";
                        break;
                    case -13:
                        strTips = "比赛已经结束";
                        break;
                    default:
                        break;
                }
                if (strTips != string.Empty)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, false));
                }
            }
        }
    }

    /// <summary>
    /// The request is skipped once clan info has been received. The reply sets that flag whatever
    /// the result, and only 0 closes the create window and loads the clan.
    /// </summary>
    public void HandleGetClanInfo(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            if (ClanManager.isHadGetClanInfo) 
            {
                return;
            }
            Message msg = new Message(MessageType.C_2_S_GETCLANINFO);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            ClanManager.isHadGetClanInfo = true;
            if (result == 0)
            {
                if (Control.guiManager.FindGUI(GUIDef.GUI_CreateClanGUI) != null)
                {
                    Control.guiManager.CloseGUI(GUIDef.GUI_CreateClanGUI);
                }
                Control.clanManager.InitClan(reMsg);
            }
        }
    }

    /// <summary>
    /// Readiness notice: inside isInScene the seconds left are shown in a dialog; otherwise a fight
    /// GUI notification is queued with the time as its parameter.
    /// </summary>
    public void HandleInformAthleticsReady(Message reMsg)
    {
        int result = reMsg.GetShort();
        if (result == 0)
        {
            int time = reMsg.GetInt();
            if (isInScene)
            {
                QuestionGUI question = new QuestionGUI(string.Format("还有{0}秒本轮竞技就开始了,是否现在进入战场?", time),
                new LoginBattleQuestion(), null, -1);
                Control.guiManager.OpenGUI(question);
            }
            else
            {
                Notification note = new Notification(12530);
                note.parameter1 = time;
                Control.fightGUI.AddNotification(note);
            }
        }
    }

    /// <summary>
    /// The round number byte comes first and the countdown float second.
    /// </summary>
    public void HandleSyncReadyAthletics(Message reMsg)
    {
        PvpPromptGUI.strAthleticsInfo = string.Format("第{0}轮竞技开始倒计时:", reMsg.GetByte());
        PvpPromptGUI.fCountDown = reMsg.GetFloat();
        Control.sceneManager.CloseAllWall();
        Control.actorManager.PvpReady(true, true);
        PvpPromptGUI.iStatus = EPvpState.Readying;
    }

    /// <summary>
    /// Round start: the state becomes Fighting and walls open. The timer gets the round time from
    /// the message minus 2, so 180 becomes 178.
    /// </summary>
    public void HandleSyncStartAthletics(Message reMsg)
    {
        int round = reMsg.GetByte();
        PvpPromptGUI.iStatus = EPvpState.Fighting;
        Control.actorManager.PvpBegin();
        Control.sceneManager.OpenAllWall();
        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("第{0}轮竞技开始", round), false));
        PvpPromptGUI.fCountDown = -1f;
        AthleticsTipsTimer timer = new AthleticsTipsTimer(2, true, string.Format("第{0}轮竞技剩余:", round), reMsg.GetInt() - 2);
        Control.eventTimerManager.Add(timer);
    }

    /// <summary>
    /// A null message is ignored; otherwise the spectator info is reset and the results window
    /// reads the message.
    /// </summary>
    public void HandleSyncAthleticsResult(Message reMsg)
    {
        if (reMsg == null)
        {
            return;
        }
        Control.fightGUI.SpectatorInfoReset();
        Control.guiManager.OpenGUI(AthleticsResultsGUI.Instance().InitAttribute(reMsg));
    }

    /// <summary>
    /// A null message sets the interval to 15; otherwise it comes from the message. The arena then
    /// returns to Readying with walls closed.
    /// </summary>
    public void HandleSyncResetAthletics(Message reMsg)
    {
        if (reMsg == null)
        {
            AthleticsResultsGUI.ATHLETICS_INTER = 15f;
        }
        else
        {
            AthleticsResultsGUI.ATHLETICS_INTER = reMsg.GetFloat();
        }
        PvpPromptGUI.iStatus = EPvpState.Readying;
        Control.sceneManager.CloseAllWall();
        Control.fightGUI.IsDeathWarning = false;
        Control.actorManager.PvpReady(false, true);
        AthleticsResultsGUI gui = (AthleticsResultsGUI)Control.guiManager.FindGUI(GUIDef.GUI_AthleticsResultsGUI);
        if (gui != null)
        {
            gui.ResetAutoClose();
        }
    }

    /// <summary>
    /// Results 0 and -1 reset ClanLevel to 0. Records are read only for 0 while in a clan: win and
    /// loss counts, then a win, loss and points entry per member.
    /// </summary>
    public void HandleSyncAthleticsStatistics(Message reMsg)
    {
        int result = reMsg.GetShort();
        if (result == 0 || result == -1)
        {
            ClanManager.ClanLevel = 0;
        }
        if (result == 0 && ClanManager.isInAClan)
        {
            ClanManager.iClanWinCount = reMsg.GetInt();
            ClanManager.iClanLoseCount = reMsg.GetInt();
            int length = reMsg.GetShort();
            for (int i = 0; i < length; i++)
            {
                int roleId = reMsg.GetInt();
                int win = reMsg.GetInt();
                int lose = reMsg.GetInt();
                int intergal = reMsg.GetInt();
                Control.clanManager.ModifyMateIntergal(roleId, intergal, win, lose);
            }
        }
    }

    /// <summary>
    /// Success creates a new hook window from the reply; only -1 has a tip.
    /// </summary>
    public void HandleOnHookInit(bool isReq, int scene, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_ONHOOK_INIT);
            msg.PutInt(scene);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            if (result == 0)
            {
                OnHookGUI gui = new OnHookGUI();
                gui.InitAttribute(reMsg);
                Control.guiManager.OpenGUI(gui);
            }
            else
            {
                string strTips = string.Empty;
                switch (result)
                {
                    case -1:
                        strTips = "失败";
                        break;
                    default:
                        break;
                }
                if (strTips != string.Empty)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, false));
                }
            }
        }
    }

    /// <summary>
    /// The request sends scene, time, auto-sell and interrupt bytes; success marks an open hook
    /// window as running.
    /// </summary>
    public void HandleOnHookStart(bool isReq, int scene, byte time, byte autoSell, byte interrupt, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_ONHOOK_START);
            msg.PutInt(scene);
            msg.PutByte(time);
            msg.PutByte(autoSell);
            msg.PutByte(interrupt);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            if (result == 0)
            {
                OnHookGUI gui = (OnHookGUI)Control.guiManager.FindGUI(GUIDef.GUI_OnHookGUI);
                if (gui != null)
                {
                    gui.IsOnHook = true;
                }
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "开始扫荡!", false));
            }
            else
            {
                string strTips = string.Empty;
                switch (result)
                {
                    case -1:
                        strTips = "失败";
                        break;
                    case -2:
                        strTips = "关卡未通关";
                        break;
                    case -3:
                        strTips = "体力不足";
                        break;
                    default:
                        break;
                }
                if (strTips != string.Empty)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, false));
                }
            }
        }
    }

    /// <summary>
    /// The request sends the acce byte. On -2 the reply's next byte is dropped and a timer starts
    /// from the int that follows, without a tip.
    /// </summary>
    public void HandleOnHookAward(bool isReq, byte acce, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_ONHOOK_AWD);
            msg.PutByte(acce);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            if (result == 0)
            {
                OnHookGUI gui = (OnHookGUI)Control.guiManager.FindGUI(GUIDef.GUI_OnHookGUI);
                if (gui != null)
                {
                    gui.InitAwardInfo(reMsg);
                }
            }
            else
            {
                string strTips = string.Empty;
                switch (result)
                {
                    case -1:
                        strTips = "失败";
                        break;
                    case -2:
                        reMsg.GetByte();
                        int time = reMsg.GetInt();
                        GetOnHookAwardTimer timer = new GetOnHookAwardTimer(time, true);
                        Control.eventTimerManager.Add(timer);
                        break;
                    case -3:
                        strTips = "银元数量不足";
                        break;
                    default:
                        break;
                }
                if (strTips != string.Empty)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, false));
                }
            }
        }
    }

    /// <summary>
    /// The request sends only the command; this method has no reply handling.
    /// </summary>
    public void HandleOnHookCancel(bool isReq, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_ONHOOK_CANCEL);
            msg.Send();
            msg = null;
        }
    }

    /// <summary>
    /// Only -1 acts, storing the dungeon countdown float from the reply.
    /// </summary>
    public void HandleLogoutFuben(bool isReq, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_LOGOUT_FUBEN);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            switch (result)
            {
                case 0:
                    break;
                case -1:
                    Control.fightGUI.fFubenCountDownTime = reMsg.GetFloat();
                    return;
                case -2:
                    break;
                default:
                    break;
            }
        }

    }
    public void HandleMonsterDrop(Message reMsg)
    {
        int result = reMsg.GetShort();
        #region
        //*	<下发>怪物掉落
        //*	列1	byte[2]	命令
        //*	2	byte[8]	monsterId 死亡怪物的Id
        //*	3	byte[4]	exp 掉落经验
        //*	4	byte[4]	teamExp 团队额外经验
        //*	5	byte[4]	gold 掉落黄金
        //*	6	byte[2]	掉落数量
        //*	7	byte[8]	dropId 掉落物品Id
        //*	8	str[1]	name 掉落物品名字
        //*	9	byte[1]	quality 掉落物品品质
        //*	0	str[2]	model 物品模型路径
        //*	1	str[2]	effect 物品特效路径
        //*	2	byte[4]	duration 物品模型显示持续时间
        //*	返回码	0:成功      -1:失败     
        #endregion
        if (result == 0)
        {
            // Monster death push: adds experience and gold, shows the gold effect, and places each
            // dropped item at the monster, or at the player when the monster is gone.
            long iMonsterId = reMsg.GetLong();
            int exp = reMsg.GetInt();
            int teamExp = reMsg.GetInt();
            int iGold = reMsg.GetInt();
            // The gold effect needs the monster's actor; without it the gold is still added.
            if (iGold > 0)
            {
                GameObject actor = Control.actorManager.FindActor(iMonsterId);
                if (actor != null)
                {
                    ResultantManager.DisplayDropGOLD(actor.transform.position + Vector3.up);
                }
            }

            // Goes through AddOrReduceExpAndMoney with no ingot and no delay, so the experience
            // and gold prompts need playerState.
            AddOrReduceExpAndMoney(exp, iGold, 0, teamExp);

            bool isFind = false;
            Vector3 pos = Control.actorManager.FindActorPos(iMonsterId, out isFind);
            // Falls back to the player's position only when the monster is missing and playerPos
            // is set; otherwise the position FindActorPos returned is used.
            if (!isFind && playerPos != null)
            {
                pos = playerPos.position;
            }

            // Each drop carries a long id, name, quality byte, model, effect and an int duration.
            int iDropNum = reMsg.GetShort();

            for (int i = 0; i < iDropNum; i++)
            {
                DropData drop = new DropData();
                drop.lMonsterId = iMonsterId;

                drop.bornPos = pos;

                drop.lDropId = reMsg.GetLong();
                drop.strName = reMsg.GetString();
                drop.quality = reMsg.GetByte();

                drop.strModel = reMsg.GetString();
                drop.strEffect = reMsg.GetString();
                drop.fDuration = reMsg.GetInt();

                Control.actorManager.SetDropBornState(drop);
            }

        }
    }

    /// <summary>
    /// Same drop handling with a position from the message instead of a monster.
    /// </summary>
    public void HandleMechanicDrop(Message reMsg)
    {
        int result = reMsg.GetShort();
        if (result == 0)
        {
            // C# evaluates arguments left to right, so the three floats are read as x, y, z in
            // order.
            Vector3 endPos = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
            int iGold = reMsg.GetInt();
            int iExp = reMsg.GetInt();
            // Tips type 2 shows prompts only, without chat lines.
            AddOrReducePlayerValue(EnumPlayerValue.JingYan, iExp, 2);
            AddOrReducePlayerValue(EnumPlayerValue.Huangjin, iGold, 2);
			if(iGold > 0)
			{
				ResultantManager.DisplayDropGOLD(endPos + Vector3.up);
			}
            
            int iDropNum = reMsg.GetShort();

            for (int i = 0; i < iDropNum; i++)
            {
                DropData drop = new DropData();
                // -1 is stored as the source id, since no monster is involved.
                drop.lMonsterId = -1;
                drop.bornPos = endPos;

                drop.lDropId = reMsg.GetLong();
                drop.strName = reMsg.GetString();
                drop.quality = reMsg.GetByte();

                drop.strModel = reMsg.GetString();
                drop.strEffect = reMsg.GetString();
                drop.fDuration = reMsg.GetInt();

                Control.actorManager.SetDropBornState(drop);
            }

        }
    }

    // 任务掉落
    public void HandleTaskDrop(Message reMsg)
    {
        // Task reward push: drops appear at the player with the player's id as source, so
        // playerPos must be set. These drops carry no quality byte.
        int result = reMsg.GetShort();
        if (result == 0)
        {
            int iDropNum = reMsg.GetShort();

            for (int i = 0; i < iDropNum; i++)
            {
                DropData drop = new DropData();
                drop.lMonsterId = player.id;

                drop.bornPos = playerPos.position;

                drop.lDropId = reMsg.GetLong();
                drop.strName = reMsg.GetString();

                drop.strModel = reMsg.GetString();
                drop.strEffect = reMsg.GetString();
                drop.fDuration = reMsg.GetInt();

                Control.actorManager.SetDropBornState(drop);
            }
        }
    }

    /// <summary>
    /// Dungeon completion push; inside isInScene it returns without reading anything.
    /// </summary>
    public void HandleCompleteFuben(Message reMsg)
    {
        if (isInScene)
        {
            return;
        }
        int result = reMsg.GetShort();

        // The completion display and window run for every result, before any error tip.
        Control.sceneManager.DisplayCompleteFuben();
        CompleteFubenGUI.InitAttribute(reMsg);

        CompleteFubenTimer timer = new CompleteFubenTimer(3, true);
        Control.eventTimerManager.Add(timer);
        // Auto attack is switched off once the dungeon completes.
        if (playerState != null && playerState.AutoAttack)
        {
            playerState.AutoAttack = false;
        }
        if (result != 0)
        {
            string strTips = string.Empty;
            switch (result)
            {
                case -1:
                    strTips = "服务器错误";
                    break;
                case -2:
                    strTips = "未知错误";
                    break;
                case -3:
                    strTips = "背包已满,无法获得奖励";
                    break;
                default:
                    break;
            }
            if (strTips != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTips, false));
            }
            // On failure the dungeon countdown becomes 60.
            Control.fightGUI.fFubenCountDownTime = 60f;
        }
    }

    public void HandleOpenStroe(bool isReq, Message reMsg)
    {
        #region
        //*	打开宝箱
        //*	请求
        //*	byte[8]	场景Id
        //*	回应
        //*	列1	byte[2]	命令
        //*	2	byte[2]	返回码
        //*	*	返回码   0:成功      -1:服务器错误返回    -2:死亡，不允许打开   -3:背包已满

        //*	返回	byte[2]	结果数量
        //*	byte[4]	结果Id
        //*	str[1]	名称
        //*	byte[1]	品质
        //*	str[2]	图标
        //*	byte[2]
        #endregion
        if (isReq)
        {
            // The request sends the current scene id.
            Message msg = new Message(MessageType.C_2_S_OPEN_STROE);
            msg.PutLong(SceneManager.sceneID);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            
            switch (result)
            {
                case 0:
                    // Success plays the store's action, then drains the result list without using
                    // it: an int, string, byte, string and short per entry.
                    if (currStoreState != null)
                    {
                        currStoreState.PlayAction();
                    }
                    int iLength = reMsg.GetShort();
                    for (int i = 0; i < iLength; i++)
                    {
                        reMsg.GetInt();
                        reMsg.GetString();
                        reMsg.GetByte();
                        reMsg.GetString();
                        reMsg.GetShort();
                    }
                    break;
                // -1 and -2 share one tip and make an open completion window close itself.
                case -2:
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "服务器不可用", false));
                    CompleteFubenGUI gui = (CompleteFubenGUI)Control.guiManager.FindGUI(GUIDef.GUI_CompleteFubenGUI);
                    if (gui != null)
                    {
                        gui.TriggerAutoClose();
                    }
                    break;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "背包已满,请处理后再次开启宝箱", false));
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The request sends a chapter. Results 0 and 1 both pass the reply and the code to
    /// ChooseTrialsGUI, which then refreshes if open.
    /// </summary>
    public void HandleGetAllTrialsInfo(bool isReq, int chapter, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_TRIALS_INFO);
            msg.PutInt(chapter);
            msg.Send();
            msg = null;
            MessageHandler.EnableSendingStatus(MessageType.S_2_C_TRIALS_INFO);
        }
        else
        {
            int result = reMsg.GetShort();
            switch (result)
            {
                case 0:
                case 1:
                    ChooseTrialsGUI.InitAllTrialsInfo(reMsg, result);
                    ChooseTrialsGUI gui = (ChooseTrialsGUI)Control.guiManager.FindGUI(GUIDef.GUI_ChooseTrialsGUI);
                    if (gui != null)
                    {
                        gui.InitTrialsInfo();
                    }
                    break;
                default:
                    break;
            }
        }
    }


    #region
    //*	请求服务器上的限时试炼塔数据（类型：byte，长度：byte[2]，意义：命令）
    //* 请求
    //* byte[2]	命令
    //* 返回 byte[2]	命令
    //* byte[2]	返回码
    //* 返回码	0:成功    1:服务器数据已修改     -1:操作失败	 -2:服务器错误
#endregion
    public void HandleGetLimitTowerInfo(bool isReq, Message reMsg)
    {
        // Limit tower version of the same flow; both 0 and 1 count as data.
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_LIMITTOWER_INFO);
            msg.Send();
            msg = null;
            MessageHandler. EnableSendingStatus(MessageType.S_2_C_LIMITTOWER_INFO);
        }
        else
        {
            int result = reMsg.GetShort();
            switch (result)
            {
                case 0:
                case 1:
                    ChooseLimitTowerGUI.InitAllTrialsInfo(reMsg, result);
                    ChooseLimitTowerGUI gui = (ChooseLimitTowerGUI)(Control.guiManager.FindGUI(GUIDef.GUI_ChooseLimitTowerGUI));
                    if (gui != null)
                    {
                        gui.InitTrialsInfo();
                    }
					
                    break;
                default:
                    break;
            }
        }
    }

#region
//*	刷新次数
//*	请求
//*	byte[1]	1 试炼 2跳跃 3限时塔
//*	回应
//*	列1	byte[2]	命令
//*	2	byte[2]	返回码
//*	3	byte[1]	1 试炼 2跳跃 3限时塔
//*	列4	byte[2]	次数
//*	返回码	0:成功		-1:失败		-2:服务器错误
#endregion
    public void HandleRefreshTrialsTowerCount(bool isReq, byte type, Message reMsg = null)
    {
        // The reply's type byte picks which window's counts are refreshed; false marks a refresh
        // rather than a purchase.
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_REFRESH_TCOUNT);
            msg.PutByte(type);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            switch (result)
            {
                case 0:
                    type = reMsg.GetByte();
                    if (type == 1)
                    {
                        ChooseTrialsGUI.RefreshJontTime(reMsg, false);
                    }
                    else if (type == 2)
                    {
                        ChooseTowerGUI.RefreshJontTime(reMsg, false);
                    }
                    else if (type == 3)
                    {
                        ChooseLimitTowerGUI.RefreshJontTime(reMsg, false);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    #region
    //*	请求服务器上的跳跃塔数据（类型：byte，长度：byte[2]，意义：命令）
    //*	请求
    //*	byte[2]	命令
    //*	返回 byte[2]	命令
    //*	byte[2]	返回码
#endregion
    public void HandleGetAllTowerInfo(bool isReq, Message reMsg = null)
    {
        // Jump tower version, handled like the trials data.
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_TOWER_INFO);
            msg.Send();
            msg = null;
            MessageHandler.EnableSendingStatus(MessageType.S_2_C_TOWER_INFO);
        }
        else
        {
            int result = reMsg.GetShort();
            switch (result)
            {
                case 0:
                case 1:
                    ChooseTowerGUI.InitAllTowerInfo(reMsg, result);
                    ChooseTowerGUI gui = (ChooseTowerGUI)(Control.guiManager.FindGUI(GUIDef.GUI_ChooseTowerGUI));
                    if (gui != null)
                    {
                        gui.InitTrialsInfo();
                    }
                    break;
                default:
                    break;
            }
        }
    }
    
    #region
    //*	请求购买次数
    //*	请求
    //*	byte[1]类型 1混乱试炼 2跳跃试炼 3限时塔
    //*	回应
    //*	列1	byte[2]	命令
    //*	2	byte[2]	返回码
    //*	3	byte[1]	类型
    //*	返回码	0:成功		-1:失败		-2:服务器错误		-3:购买次数已用完		-4:元宝数量不足
#endregion
    public void HandleBuyTrialsTowerCount(bool isReq, byte type, Message reMsg = null)
    {
        // Purchase counterpart of HandleRefreshTrialsTowerCount, passing true; failures show a
        // plain tip per code.
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_BUY_TCOUNT);
            msg.PutByte(type);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            switch (result)
            {
                case 0:
                    type = reMsg.GetByte();
                    if (type == 1)
                    {
                        ChooseTrialsGUI.RefreshJontTime(reMsg, true);
                    }
                    else if (type == 2)
                    {
                        ChooseTowerGUI.RefreshJontTime(reMsg, true);
                    }
                    else if (type == 3)
                    {
                        ChooseLimitTowerGUI.RefreshJontTime(reMsg, true);
                    }
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "失败", false));
                    break;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "服务器错误", false));
                    break;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "购买次数已用完", false));
                    break;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "元宝数量不足", false));
                    break;
                default:
                    //错误类型
                    break;
            }

        }

    }

    /// <summary>
    /// On success the reply's crossing id is opened on the dungeon map.
    /// </summary>
    public void HandleRefreshFubenState(Message reMsg)
    {
        int result = reMsg.GetShort();
        if (result == 0)
        {
            FubenMapGUI.OpenCrossing(reMsg.GetInt());
        }
    }

    /// <summary>
    /// The request sends the scene; success refreshes the enter counts as a refresh (false).
    /// </summary>
    public void HandleRefreshEliteFubenCount(bool isReq, int scene, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_REFRESH_ECOUNT);
            msg.PutInt(scene);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            switch (result)
            {
                case 0:
                    FubenMapGUI.RefreshEnterTime(reMsg,false);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Purchase version, passing true; failures show a plain tip per code.
    /// </summary>
    public void HandleBuyEliteFubenCount(bool isReq, int scene, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_BUY_ECOUNT);
            msg.PutInt(scene);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            switch(result)
            {
                case 0:
                    FubenMapGUI.RefreshEnterTime(reMsg,true);
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "失败", false));
                    break;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "服务器错误", false));
                    break;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "购买次数已用完", false));
                    break;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "元宝数量不足", false));
                    break;
                default:
                    break;
            }
        }
    }

    public void HandleRefreshTili(bool isReq, Message reMsg)
    {
        #region
        //刷新体力
        //请求
        //byte[2]	命令
        //返回 byte[2]	命令
        //byte[2]	返回码
        //byte[4]	当前体力 byte[4]	下次刷新时间

        //返回码	0:成功
        #endregion
        if (isReq)
        {
            // The request sends only the command.
            Message msg = new Message(MessageType.C_2_S_REFRESH_TILI);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            switch (result)
            {
                case 0:
                    // Stamina is set outright, and a refresh event is scheduled for the time
                    // given.
                    player.iTiLi = reMsg.GetInt();
                    int time = reMsg.GetInt();
                    RefreshTiliEvent temp = new RefreshTiliEvent(time, true);
                    Control.eventTimerManager.Add(temp);
                    break;
                default:
                    break;
            }
        }
    }

    public void HandleUseTiliYaoshui(Message reMsg)
    {
        // Stamina potion result: success shows the gain, and failures also stop automatic item
        // use.
        int result = reMsg.GetShort();
        string strErrorTips = string.Empty;
        switch (result)
        {
            case 0:
                int iTiLi = player.iTiLi;
                player.iTiLi = reMsg.GetInt();
                // The gain is new minus old: 40 to 60 shows 20, and no gain means no tip.
                iTiLi = player.iTiLi - iTiLi;
                if (iTiLi > 0)
                {
                    strErrorTips = "体力增加" + iTiLi;
                }
                break;
            case -1:
                strErrorTips = "失败";
                break;
            case -2:
                // Below VIP level 12 the tip suggests raising the VIP level.
                if (VIPManager.iPlayerVIPLevel < 12)
                {
                    strErrorTips = "今日次数已用完，提升VIP等级可以继续使用！";
                }
                else
                {
                    strErrorTips = "今日次数已用完！";
                }
                break;
            case -3:
                strErrorTips = "体力值已满！";
                break;
            default://错误类型
                strErrorTips = "服务器错误";
                break;
        }
        if (strErrorTips != string.Empty)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strErrorTips, false));
            // Automatic item use stops on any failure that produced a tip, which each failure code
            // here does.
            if (result != 0)
            {
                PackageManager.isAutoUsePropsIng = false;
            }
        }
    }

    //解除卡死消息
    public void HandleDivorceStuck(bool isReq, Message reMsg = null)
    {
        #region
        //*	解除卡死
        //*	请求
        //*	列1	byte[2]	命令
        //*	2	byte[8]	fubenId 副本Id
        //*	回应
        //*	列1	byte[2]	命令
        //*	2	byte[2]	返回码
        //*	返回码	0:成功
        #endregion
        if (isReq)
        {
            // The request sends the scene id; only failures give a tip.
            Message msg = new Message(MessageType.C_2_S_DIVORCE_STUCK);
            msg.PutLong(SceneManager.sceneID);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            if (result != 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "脱离卡死失败,请重试", false));
            }
        }
    }

    /// <summary>
    /// The request sends target id and type byte, stores the outgoing text in fightTip (one wording
    /// for type 0, another otherwise) and opens the countdown window in mode 1.
    /// </summary>
    public void HandleFightInvite(bool isReq, int joinId, string targetName, byte type, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_INVITE_FIGHT);
            msg.PutInt(joinId);
            msg.PutByte(type);
            msg.Send();
            msg = null;

            if (type == 0)
            {
                fightTip = string.Format("你向{0}发起了切磋请求！", targetName);
            }
            else
            {
                fightTip = string.Format("你向{0}发起了决斗请求！", targetName);
            }

            Control.guiManager.CloseAllGUI();
            Control.guiManager.OpenGUI(new FightCountDownGUI(1));
        }
        else
        {
            int result = reMsg.GetShort();
            switch (result)
            {
                case 0://邀请成功
                    int inviterId = reMsg.GetInt();
                    string invitee = reMsg.GetString();
                    byte type_Recv = reMsg.GetByte();
                    // With fights disabled in Config, the invite is refused by replying 1, and a
                    // chat line reports it.
                    if (!Config.IsEnableFight)
                    {
                        HandleReplyFightInvite(true, 1, inviterId, null);
                        ChatSystemManager.HandleLoaclMessage(string.Format("已自动拒绝{0}的切磋请求！", invitee), (ChatMessageChannel)6, false);
                        return;
                    }

                    if (type_Recv == 0)
                    {
                        invitee = invitee + "向你发起了切磋请求!是否同意?";
                    }
                    else
                    {
                        invitee = invitee + "向你发起了决斗请求!是否同意?";
                    }

                    fightTip = invitee;
                    // Otherwise the countdown window opens in mode 2 with the inviter id, for
                    // answering.
                    Control.guiManager.OpenGUI(new FightCountDownGUI(2,inviterId));
                    break;
                // Failures set fightTip and stop the running countdown.
                case -1:
                    fightTip = "邀请失败";
                    StopCountDown();
                    break;
                case -2:
                    fightTip = "邀请的玩家不在线";
                    StopCountDown();
                    break;
            }
        }
    }

    /// <summary>
    /// Only clears the open countdown window's isNeedCount; the window itself stays open.
    /// </summary>
    private void StopCountDown()
    {
        FightCountDownGUI countDownGUI = (FightCountDownGUI)Control.guiManager.FindGUI(GUIDef.GUI_FightCountDownGUI);
        if (countDownGUI != null)
        {
            countDownGUI.isNeedCount = false;
        }
    }

    /// <summary>
    /// The request answers an invite with the reply byte and invitation id. Each handled outcome
    /// stops the countdown, and a reply of 1 also sets a refusal tip.
    /// </summary>
    public void HandleReplyFightInvite(bool isReq, byte reply, int invitationId, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_REPLY_FIGHT_INVITE);
            msg.PutByte(reply);
            msg.PutInt(invitationId);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            switch (result)
            {
                case 0:
                    // The inviter id is read and dropped.
                    reMsg.GetInt();
                    string name = reMsg.GetString();
                    int iReply = reMsg.GetByte();
                    if (iReply == 1)
                    {
                        fightTip = name + "拒绝了你的邀请!";
                    }
                    StopCountDown();
                    break;
                case -1:
                    fightTip = "请求间隔时间太短!";
                    StopCountDown();
                    break;
                case -2:
                    fightTip = "被邀请角色不在线!";
                    StopCountDown();
                    break;
                case -3:
                    fightTip = "角色不在主城中!";
                    StopCountDown();
                    break;
                case -4:
                    fightTip = "目标不在同一个主城!";
                    StopCountDown();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Fight start: closes the countdown and arena contest windows, starts PvP and gives
    /// PvpPromptGUI the int from the message.
    /// </summary>
    public void HandleSyncFightBegin(Message reMsg)
    {
        Control.guiManager.CloseGUI(GUIDef.GUI_FightCountDownGUI);
        Control.guiManager.CloseGUI(GUIDef.GUI_ArenacontestGUI);
        Control.actorManager.PvpBegin();
        PvpPromptGUI.SetState(EPvpState.Starting, reMsg.GetInt());

    }

    /// <summary>
    /// Fight end passes the message's byte with the Ending state.
    /// </summary>
    public void HandleSyncFightEnd(Message reMsg)
    {
        PvpPromptGUI.SetState(EPvpState.Ending, reMsg.GetByte());
    }

    /// <summary>
    /// Round-trip check: the send time is stored at the request, and the reply time minus it
    /// becomes lCurrNetwork, e.g. 1000 then 1120 gives 120 in GetMatchTime units. Overlapping
    /// requests overwrite the send time.
    /// </summary>
    public void HandleCheckNetwrok(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_CHECK_NETWORK);
            msg.Send();
            msg = null;
            ChooseFubenGUI.lSendTime = Utils.GetMatchTime();
        }
        else
        {
            ChooseFubenGUI.lCurrNetwork = Utils.GetMatchTime() - ChooseFubenGUI.lSendTime;
            Control.fps.MoidyNetwork();
        }
    }

    /// <summary>
    /// Success feeds the reply to an open money tree window; if the window is closed, the reply is
    /// dropped.
    /// </summary>
    public void HandleInitMoneyTree(bool isReq, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_INIT_MONEYTREE);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            string strErrorTips = string.Empty;
            switch (result)
            {
                case 0:
                    MoneyTreeGUI gui = (MoneyTreeGUI)(Control.guiManager.FindGUI(GUIDef.GUI_MoneyTreeGUI));
                    if (gui != null)
                    {
                        gui.InitAttribute(reMsg);
                    }
                    break;
                case -1:
                    strErrorTips = "失败";
                    break;
                case -2:
                    strErrorTips = "服务器错误";
                    break;
                default:
                    break;
            }
            if (strErrorTips != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strErrorTips, false));
            }
        }
    }

    /// <summary>
    /// Same pattern for a shake, with extra failure codes.
    /// </summary>
    public void HandleShakeMoneyTree(bool isReq, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_SHAKE_MONEYTREE);
            msg.Send();
            msg = null;
        }
        else
        {
            int result = reMsg.GetShort();
            string strErrorTips = string.Empty;
            switch (result)
            {
                case 0:
                    MoneyTreeGUI gui = (MoneyTreeGUI)(Control.guiManager.FindGUI(GUIDef.GUI_MoneyTreeGUI));
                    if (gui != null)
                    {
                        gui.Modify(reMsg);
                    }
                    break;
                case -1:
                    strErrorTips = "失败";
                    break;
                case -2:
                    strErrorTips = "服务器错误";
                    break;
                case -3:
                    strErrorTips = "元宝不足";
                    break;
                case -4:
                    strErrorTips = "当天摇钱次数已用完";
                    break;
                case -5:
                    strErrorTips = "可携带黄金已达上限";
                    break;
                default:
                    break;
            }
            if (strErrorTips != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strErrorTips, false));
            }
        }
    }
    //查看他人属性请求
    public void RequestOtherPlayerData(bool isReq,long playerGuid, Message reMsg = null)
    {
        if (isReq)
        {
            // The request sends the target's id and prepares a fresh otherPlayerAttr with that id
            // before the reply fills it.
            Message msg = new Message(MessageType.C_2_S_SEE_OTHERPLAYER_DATA);
            msg.PutLong(playerGuid);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.S_2_C_SEE_OTHERPLAYER_DATA);

            otherPlayerAttr = new Player();
            otherPlayerAttr.id = playerGuid;

        }
        else
        {
            if (reMsg != null)
            {
                string strErrorTips = null;
                short result = reMsg.GetShort();
                switch (result)
                {
                    case 0:
                        // Reply order: slot count, equipped count, each equipped item, fashion
                        // slots and items, partner cards, then name, icon and attributes.
                        int iPackageItemNum = reMsg.GetShort();
                        int iDressEquipNum = reMsg.GetShort();

                        // Every slot starts as an empty Props, so unequipped slots still have an
                        // entry.
                        otherPlayerEquip = new Props[iPackageItemNum];
                        for (int i = 0; i < iPackageItemNum; i++)
                        {
                            otherPlayerEquip[i] = new Props();
                        }

                        //装备
                        for (int i = 0; i < iDressEquipNum; i++)
                        {
                            // Slots are 1-based: k = 3 fills otherPlayerEquip[2], so k must lie
                            // between 1 and the slot count.
                            int k = reMsg.GetShort();
                            otherPlayerEquip[k - 1].id = reMsg.GetLong();
                            otherPlayerEquip[k - 1].iPropsId = reMsg.GetInt();
                            otherPlayerEquip[k - 1].strPictureName = reMsg.GetString();
                            otherPlayerEquip[k - 1].iQuality = reMsg.GetByte();
                            otherPlayerEquip[k - 1].iFromWhere = EnumFromWhere.OtherPlayer;
                            otherPlayerEquip[k - 1].iCurStrengthen = reMsg.GetByte();
                        }

                        // Fashion slot count is one byte; slot j gets iSecondType j + 1.
                        int fashionLength = reMsg.GetByte();
                        otherPlayerFashionDress = new Props[fashionLength];
                        for (int j = 0; j < fashionLength; j++)
                        {
                            otherPlayerFashionDress[j] = new Props();
                            otherPlayerFashionDress[j].iSecondType = j + 1;
                            otherPlayerFashionDress[j].iFromWhere = EnumFromWhere.OtherPlayer;
                        }

                        //时装写入到背包物品FashionDress数组中
                        int iFashionCount = reMsg.GetShort();
                        if (iFashionCount > 0)
                        {
                            for (int i = 0; i < iFashionCount; i++)
                            {
                                Props prop = new Props();

                                prop.id = reMsg.GetLong();
                                prop.iPropsId = reMsg.GetInt();

                                prop.iBigType = PackageManager.iEnumBigType[8];
                                prop.iSecondType = reMsg.GetShort();
                                prop.strPictureName = reMsg.GetString();
                                prop.iQuality = reMsg.GetByte();

                                prop.iLimitTime = reMsg.GetInt();
                                prop.iFromWhere = EnumFromWhere.OtherPlayer;

                                // Items go to the slot named by iSecondType minus 1. Values below
                                // 1 are read but not placed, and values must not exceed the slot
                                // count.
                                if (prop.iSecondType >= 1)
                                {
                                    otherPlayerFashionDress[prop.iSecondType - 1] = prop;
                                }
                            }
                        }
                        //伙伴装备
                        iPackageItemNum = reMsg.GetShort();
                        // Partner cards follow one after another, each with its own fields.
                        otherPlayerSecondGeneral = new Props[iPackageItemNum];
                        for (int i = 0; i < iPackageItemNum; i++)
                        {
                            otherPlayerSecondGeneral[i] = new Props();
                            otherPlayerSecondGeneral[i].id = reMsg.GetLong();
                            otherPlayerSecondGeneral[i].iPropsId = reMsg.GetInt();
                            otherPlayerSecondGeneral[i].iPropsLevel = reMsg.GetShort();
                            otherPlayerSecondGeneral[i].strName = reMsg.GetString();
                            otherPlayerSecondGeneral[i].iQuality = reMsg.GetByte();
                            otherPlayerSecondGeneral[i].strPictureName = reMsg.GetString();
                            otherPlayerSecondGeneral[i].iFromWhere = EnumFromWhere.OtherPlayer;
                        }

                        otherPlayerAttr.strName = reMsg.GetString();
                        otherPlayerAttr.strIcon = reMsg.GetString();                      
					    // General type is one byte here, while the local player's is read as a
					    // short.
					    otherPlayerAttr.iGeneralType = reMsg.GetByte();
						
                        // Equipment score comes before the level and the attribute block.
                        otherPlayerAttr.iEuqipTotalScore = reMsg.GetInt();//装备战斗力

                        otherPlayerAttr.iLevel = reMsg.GetShort();
                        otherPlayerAttr.iCurExperience = reMsg.GetInt();
                        otherPlayerAttr.iUpdateExperience = reMsg.GetInt();

                        // Unlike the local attribute block, current HP and MP are included and the
                        // three Need values are not.
                        otherPlayerAttr.iCurHP = reMsg.GetInt();
                        otherPlayerAttr.iMaxHP = reMsg.GetInt();
                        otherPlayerAttr.iRecoveryHP = reMsg.GetInt();
                        otherPlayerAttr.iCurMP = reMsg.GetInt();
                        otherPlayerAttr.iMaxMP = reMsg.GetInt();
                        otherPlayerAttr.iRecoveryMP = reMsg.GetInt();
                        otherPlayerAttr.iAttack = reMsg.GetInt();
                        otherPlayerAttr.iDefense = reMsg.GetInt();
                        otherPlayerAttr.fAttackInterval = reMsg.GetFloat();
                        otherPlayerAttr.fMoveSpeed = reMsg.GetFloat();
                        otherPlayerAttr.iPoFang = reMsg.GetInt();
                        otherPlayerAttr.iHit = reMsg.GetInt();
                        otherPlayerAttr.iDodge = reMsg.GetInt();
                        otherPlayerAttr.iCrit = reMsg.GetInt();

                        otherPlayerAttr.strGuildName = null;
                        otherPlayerAttr.strGuildName = reMsg.GetString();
						
						
                        // The attribute panel sits 425 units to the right of the equipment panel
                        // in one full-screen window.
                        OtherPlayerEquipGUI otherPlayerEquipGui = new OtherPlayerEquipGUI(0, 0);
                        OtherPlayerAttributeGUI otherPlayerAttributeGui = new OtherPlayerAttributeGUI(0 + 425, 0);

                        FullScreenGUI fullGui = new FullScreenGUI(otherPlayerEquipGui, otherPlayerAttributeGui);
                        Control.guiManager.OpenGUI(fullGui);
                        break;
                    case -1:
                        strErrorTips = "获取目标数据，操作失败！";
                        break;
                    case -2:
                        strErrorTips = "获取目标数据，服务器错误！";
                        break;
                    case -3:
                        strErrorTips = "亲，该玩家尚未登录，请稍后再进行查询！";
                        break;
                    default:
                        break;
                }
                if (strErrorTips != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strErrorTips, CommonText.textColors[9], false));
                }
            }
        }
    }
    
    //元宝不足，充值提示
    public void HandleIngotNotEnough()
    {
        // Opens a recharge question with RechargeQuestion as its handler.
        RechargeQuestion question = new RechargeQuestion();
        QuestionGUI gui = new QuestionGUI("您的元宝数量不足，是否马上充值？", "充值提示", "充值", "取消", question, null, -1);
        Control.guiManager.OpenGUI(gui);
    }

    /// <summary>
    /// The recharge window opens only when Config.enablePay is true; otherwise an info window says
    /// recharging is unavailable.
    /// </summary>
    public void HandleRecharge()
    {
        if (Config.enablePay)
        {
            Control.guiManager.OpenGUI(new RechargeSelectGUI());
        }
        else
        {
            Control.guiManager.OpenGUI(new ShowInfoGUI(false, "亲，充值功能暂未开放！", string.Empty, null));
        }
    }

    /// <summary>
    /// Adds value to the chosen player value, caps it at its maximum and returns the tip text.
    /// tipsType 0 adds silently, 1 uses chat, 2 a prompt, and 3 both.
    /// </summary>
    public string AddOrReducePlayerValue(EnumPlayerValue type, int value, int tipsType = 1)
    {
        string strTips = string.Empty;
        // A zero change returns an empty string with no tip.
        if (value == 0)
        {
            return strTips;
        }

        bool isCanGetTips = true;
        switch (type)
        {
            case EnumPlayerValue.JingYan:
                // A non-positive threshold means experience no longer changes and no tip is
                // produced.
                if (player.iUpdateExperience > 0)
                {
                    player.iCurExperience += value;
                    // Same clamp-and-refresh rule as AddOrReduceExpAndMoney: 950 of 1000 plus 80
                    // is clamped to 1000 and a fresh value is requested.
                    if (isNeedUpdatePlayerExp || player.iCurExperience >= player.iUpdateExperience)
                    {
                        player.iCurExperience = player.iUpdateExperience;
                        isNeedUpdatePlayerExp = false;
                        UpdatePlayerLevelExp(true, null);//请求更新玩家经验
                    }
                }
                else
                {
                    isCanGetTips = false;
                }
                break;
            case EnumPlayerValue.ShengWang:
                player.iShengWang += value;
                // Capped at its maximum only; TiLi and JinYuanBao are the members here that are
                // also floored at 0.
                if (player.iShengWang > player.iMaxShengWang)
                {
                    player.iShengWang = player.iMaxShengWang;
                }
                break;
            case EnumPlayerValue.Huangjin:
                player.iGold += value;
                if (player.iGold > player.iMaxGold)
                {
                    player.iGold = player.iMaxGold;
                }
                break;
            case EnumPlayerValue.YinYuanBao:
                // When the silver balance cannot cover a cost, the rest is taken from iIngot: 30
                // held and -50 gives 30 silver and 20 ingot, both tipped before the balances
                // change.
                if (player.iYinPiao + value < 0)
                {
                    int iSub = Mathf.Abs(player.iYinPiao + value);
                    
                    //银元宝数量改变前缓存提示数据
                    isCanGetTips = false;
                    AddOrReduceTips(EnumPlayerValue.YinYuanBao, -player.iYinPiao, tipsType);
                    AddOrReduceTips(EnumPlayerValue.JinYuanBao, -iSub, tipsType);
                    // This combined text is the return value, since the normal tip is suppressed
                    // for this case.
                    strTips = string.Format("消耗：银元宝 x{0}，金元宝 x{1}", player.iYinPiao, iSub);
                    
                    player.iYinPiao = 0;
                    player.iIngot -= iSub;
                    // An ingot balance driven below 0 is reported through SendFeedback and set to
                    // 0; 15 minus 20 reports -5.
                    if (player.iIngot < 0)
                    {
                        Control.mailManager.SendFeedback(true, 1, string.Format("金元宝异常（银元宝不足用金元宝代替）：玩家ID：{0}，名称：{1}，金元宝变为：{2}", player.id, player.strName, player.iIngot), null);
                        player.iIngot = 0;
                    }
                }
                else
                {
                    player.iYinPiao = player.iYinPiao + value;
                }
                if (player.iYinPiao > player.iMaxYinPiao)
                {
                    player.iYinPiao = player.iMaxYinPiao;
                }
                break;
            case EnumPlayerValue.JinYuanBao:
                player.iIngot = player.iIngot + value;
                // Only gains count toward the VIP tally. Reaching iUpdateIngot, e.g. 900 plus 100
                // against 1000, requests new VIP permissions, rewards and schedule data.
                if (value > 0)
                {
                    VIPManager.iRechargedIngot += value;
                    if (VIPManager.iRechargedIngot >= VIPManager.iUpdateIngot)
                    {
                        VIPManager.isNeedUpdateVipPermission = true;
                        VIPManager.isNeedUpdateVipReward = true;
                        Control.vipManager.InitVipPermission(true, null);//处理服务器自动推送的VIP升级
                        Control.vipManager.InitVipRewardData(true, null);
                        AlphardSystemManager.isNeedUpdateAlphardData = true;
                        Control.scheduleHelperManager.ActivityNotify(true, null);//请求日程助手更新VIP升级
                    }
                }
                // Capped at iMaxIngot, then floored at 0 with a feedback report.
                if (player.iIngot > player.iMaxIngot)
                {
                    player.iIngot = player.iMaxIngot;
                }
                if (player.iIngot < 0)
                {
                    Control.mailManager.SendFeedback(true, 1, string.Format("金元宝异常：玩家ID：{0}，名称：{1}，金元宝变为：{2}",
                        player.id, player.strName, player.iIngot), null);
                    player.iIngot = 0;
                }
                break;
            case EnumPlayerValue.YueLi:
                player.iYueLi += value;
                if (player.iYueLi > player.iMaxYueLi)
                {
                    player.iYueLi = player.iMaxYueLi;
                }
                break;
            case EnumPlayerValue.JiangHun:
                player.iJiangHun += value;
                if (player.iJiangHun > player.iMaxJiangHun)
                {
                    player.iJiangHun = player.iMaxJiangHun;
                }
                break;
            case EnumPlayerValue.ZhuFu:
                player.iZhuFu += value;
                if (player.iZhuFu > player.iMaxZhuFu)
                {
                    player.iZhuFu = player.iMaxZhuFu;
                }
                break;
            case EnumPlayerValue.LingLi:
                player.iLingLi += value;
                if (player.iLingLi > player.iMaxLingLi)
                {
                    player.iLingLi = player.iMaxLingLi;
                }
                break;
            case EnumPlayerValue.TiLi:
                player.iTiLi += value;
                if (player.iTiLi > player.iMaxTiLi)
                {
                    player.iTiLi = player.iMaxTiLi;
                }
                // Among the simple add-and-cap cases, stamina is the only one also floored at 0.
                if (player.iTiLi < 0)
                {
                    player.iTiLi = 0;
                }
                break;
            case EnumPlayerValue.JiangLing:
                player.iJiangLing += value;
                if (player.iJiangLing > player.iMaxJiangLing)
                {
                    player.iJiangLing = player.iMaxJiangLing;
                }
                break;
            case EnumPlayerValue.iNingJing:
                player.iNingJing += value;
                if (player.iNingJing > player.iMaxNingJing)
                {
                    player.iNingJing = player.iMaxNingJing;
                }
                break;
            case EnumPlayerValue.iQianCheng:
                player.iQianCheng += value;
                if (player.iQianCheng > player.iMaxQianCheng)
                {
                    player.iQianCheng = player.iMaxQianCheng;
                }
                break;
            case EnumPlayerValue.iShengLing:
                player.iShengLing += value;
                if (player.iShengLing > player.iMaxShengLing)
                {
                    player.iShengLing = player.iMaxShengLing;
                }
                break;
            case EnumPlayerValue.iWuXingPoint:
                player.iWuXingPoint += value;
                if (player.iWuXingPoint > player.iMaxWuXingPoint)
                {
                    player.iWuXingPoint = player.iMaxWuXingPoint;
                }
                break;
            default:
                break;
        }

        //返回消息
        if (tipsType != 0 && isCanGetTips)
        {
            // Tips need a nonzero tipsType and no earlier suppression; the silver shortfall and
            // max-level experience cases set the suppression.
            strTips = AddOrReduceTips(type, value, tipsType);
        }

        return strTips;
    }

    /// <summary>
    /// Builds a gain or cost line from the reward name indexed by the enum value, then sends it to
    /// chat, to a prompt, or to both.
    /// </summary>
    private string AddOrReduceTips(EnumPlayerValue type, int value, int tipsType = 1)
    {
        // Scenes with bigType 14 force chat only.
        if (Control.sceneManager.bigType == 14)
        {
            tipsType = 1;
        }

        string strTips = string.Empty;
        // Positive values read as gains and negative values as costs with the absolute amount, so
        // -200 shows "x200".
        if (value > 0)
        {
            strTips = "获得：" + PackageManager.strEnumReward[(int)type] + " x" + value;
        }
        else if (value < 0)
        {
            strTips = "消耗：" + PackageManager.strEnumReward[(int)type] + " x" + Mathf.Abs(value);
        }

        if (value != 0)
        {
            // Values other than 1, 2 and 3 build the text without showing it.
            if (tipsType == 1)
            {
                ChatSystemManager.HandleLoaclMessage(strTips, (ChatMessageChannel)6, false);
            }
            else if (tipsType == 2)
            {
                // Prompts use the colour string from PackageManager.aStrColor at the same index,
                // with a 0.3 delay.
                playerState.AddPromptMsg(new NormalPromptMsg("<Attr C" + PackageManager.aStrColor[(int)type] + ">" + strTips + "</Attr>", 0.3f));
            }
            else if (tipsType == 3)
            {
                ChatSystemManager.HandleLoaclMessage(strTips, (ChatMessageChannel)6, false);
                playerState.AddPromptMsg(new NormalPromptMsg("<Attr C" + PackageManager.aStrColor[(int)type] + ">" + strTips + "</Attr>", 0.3f));
            }
        }

        return strTips;
    }
    
    /// <summary>
    /// Sets a value outright, with no caps, floors, tips or VIP tally, unlike
    /// AddOrReducePlayerValue.
    /// </summary>
    public void ModifyPlayerValue(EnumPlayerValue type, int value)
    {
        switch (type)
        {
            case EnumPlayerValue.JingYan:
                player.iCurExperience = value;
                break;
            case EnumPlayerValue.ShengWang:
                player.iShengWang = value;
                break;
            case EnumPlayerValue.Huangjin:
                player.iGold = value;
                break;
            case EnumPlayerValue.YinYuanBao:
                player.iYinPiao = value;
                break;
            case EnumPlayerValue.JinYuanBao:
                player.iIngot = value;
                break;
            case EnumPlayerValue.YueLi:
                player.iYueLi = value;
                break;
            case EnumPlayerValue.JiangHun:
                player.iJiangHun = value;
                break;
            case EnumPlayerValue.ZhuFu:
                player.iZhuFu = value;
                break;
            case EnumPlayerValue.LingLi:
                player.iLingLi = value;
                break;
            case EnumPlayerValue.TiLi:
                player.iTiLi = value;
                break;
            case EnumPlayerValue.JiangLing:
                player.iJiangLing = value;
                break;
            case EnumPlayerValue.iNingJing:
                player.iNingJing = value;
                break;
            case EnumPlayerValue.iQianCheng:
                player.iQianCheng = value;
                break;
            case EnumPlayerValue.iShengLing:
                player.iShengLing = value;
                break;
            case EnumPlayerValue.iWuXingPoint:
                player.iWuXingPoint = value;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// strVcode[1]验证码	-1:操作失败		-2:服务器错误		-3:邮箱验证失败		-4:邮箱格式错误 
    /// -5:该邮箱已绑定其他账号		-11:账号绑定失败		-12:验证码错误或已过期		-13:该账号已绑定邮箱
    /// </summary>
    /// <param name="isReq"></param>
    /// <param name="strEmail"></param>
    /// <param name="strVcode"></param>
    /// <param name="reMsg"></param>
    public void BindingAccount(bool isReq, string strEmail, string strVcode, Message reMsg)
    {
        // The request sends the email and the verification code.
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_BINDING_ACCOUNT);
            msg.PutString(strEmail);
            msg.PutString(strVcode);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.S_2_C_BINDING_ACCOUNT);
        }
        else
        {
            if (reMsg != null)
            {
                string strErrorTips = null;
                short result = reMsg.GetShort();
                // The binding window is looked up once for both success cases.
                BindingAccountGUI bindingGui = (BindingAccountGUI)Control.guiManager.FindGUI(GUIDef.GUI_BindingAccountGUI);
                switch (result)
                {
                    // 1 means the binding finished; 0 means a code was sent, and the code button
                    // is enabled again.
                    case 1:
                        if (bindingGui != null)
                        {
                            bindingGui.BinDingSuccess();
                        }
                        Control.guiManager.OpenGUI(new ShowInfoGUI(true, "账号绑定成功！", string.Empty, null));
                        break;
                    case 0:
                        string strText = "验证码发送成功！\n\n请尽快前往绑定邮箱提取！\n（<color=red>不要退出游戏哦~☺</color>）";
                        if (bindingGui != null)
                        {
                            bindingGui.SetGetCodeBtnEnable();
                        }
                        Control.guiManager.OpenGUI(new ShowInfoGUI(true, strText, string.Empty, null));
                        break;
                    case -1:
                        strErrorTips = "操作失败！";
                        break;
                    case -2:
                        strErrorTips = "服务器错误！";
                        break;
                    case -3:
                        strErrorTips = "邮箱验证失败！";
                        break;
                    case -4:
                        strErrorTips = "邮箱格式错误！";
                        break;
                    case -5:
                        strErrorTips = "该邮箱已绑定其他账号！";
                        break;
                    case -11:
                        strErrorTips = "账号绑定失败！";                     
                        break;
                    case -12:
                        strErrorTips = "验证码错误或已过期！";
                        break;
                    case -13:
                        strErrorTips = "该账号已绑定邮箱！";
                        break;
                    case -14:
                        strErrorTips = "请求过于频繁，请稍后再试!";
                        break;
                    default:
                        break;
                }
                if (strErrorTips != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strErrorTips, CommonText.textColors[9], false));
                }
            }
        }
    }

    /// <summary>
    /// The request sends only the verification code. A reply of 1 means unbound: it clears
    /// strBindingEmail, closes the window and shows the message through the tip path.
    /// </summary>
    public void UnBindingAccount(bool isReq, string strVcode, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageType.C_2_S_UNBINDING_ACCOUNT);
            msg.PutString(strVcode);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageType.S_2_C_UNBINDING_ACCOUNT);
        }
        else
        {
            if (reMsg != null)
            {
                string strErrorTips = null;
                short result = reMsg.GetShort();
                BindingAccountGUI bindingGui = (BindingAccountGUI)Control.guiManager.FindGUI(GUIDef.GUI_BindingAccountGUI);
                switch (result)
                {
                    case 1:
                        strErrorTips = "账号解绑成功!";
                        strBindingEmail = null;
                        Control.guiManager.CloseGUI(GUIDef.GUI_BindingAccountGUI);
                        break;
                    case 0:
                        // 0 means a code was sent; the button is enabled again before the notice
                        // opens.
                        if (bindingGui != null)
                        {
                            bindingGui.SetGetCodeBtnEnable();
                        }
                        string strText = "解绑验证码发送成功！\n\n请尽快前往绑定邮箱提取！\n（<color=red>不要退出游戏哦~☺</color>）";
                        Control.guiManager.OpenGUI(new ShowInfoGUI(true, strText, string.Empty, null));
                        break;
                    case -1:
                        strErrorTips = "操作失败！";
                        break;
                    case -2:
                        strErrorTips = "服务器错误！";
                        break;
                    case -3:
                        strErrorTips = "验证码获取失败!";
                        break;
                    case -11:
                        strErrorTips = "解绑失败!";
                        break;
                    case -12:
                        strErrorTips = "验证码错误或已过期!";
                        break;
                    case -13:
                        strErrorTips = "该账号未绑定邮箱!";
                        break;
                    case -14:
                        strErrorTips = "请求过于频繁，请稍后再试!";
                        break;
                    default:
                        break;
                }
                if (strErrorTips != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strErrorTips, false));
                }
            }
        }
    }

    /// <summary>
    /// Only on the channel equal to Config.CHANNEL_ANZHUOYI, and only while no email is bound, does
    /// it post a chat reminder with an NPC link.
    /// </summary>
    public void CheckAccountBinding()
    {
        if (Config.CHANNEL_PAY != Config.CHANNEL_ANZHUOYI)
        {
            return; 
        }

        if (strBindingEmail != null && strBindingEmail.Length > 0)
        {
            return;
        }

        ChatSystemManager.HandleLoaclMessage("您还未绑定安全邮箱，请尽快前往户籍官处进行绑定！" + ChatMessage.NPCString(1610010005, "点击前往"), (ChatMessageChannel)5, 0);
    }

    /// <summary>
    /// Releases per-role icons and lookups: sets isInScene, frees portrait, VIP, title and guild
    /// icons by name, replaces the model lookup with an empty one and drops the loading-tip table.
    /// </summary>
    public void Reset()
    {
        isInScene = true;

        if (player.texPhoto != null)
        {
            Resource.FreeIcon(player.strIcon);
            player.texPhoto = null;
        }

        if (player.vipTex)
        {
            Resource.FreeIcon(player.strVip);
            player.vipTex = null;
        }

        if (player.allTitles != null)
        {
            for (int i = 0; i < player.allTitles.Length; i++)
            {
                if (player.allTitles[i] != null && player.allTitles[i].tex != null)
                {
                    Resource.FreeIcon(player.allTitles[i].strIcon);
                    player.allTitles[i].tex = null;
                }
            }
        }

        if (player.guildTex != null)
        {
            Resource.FreeIcon(player.strGuildTex);
            player.guildTex = null;
        }
        
        if (allRoleGameObjDic != null)
        {
            // Clearing drops only the references; the GameObjects are not destroyed here.
            allRoleGameObjDic.Clear();
            allRoleGameObjDic = null;
        }
        // A fresh empty lookup is kept, so reads before the next role list find no models instead
        // of a null dictionary.
        allRoleGameObjDic = new Dictionary<string, GameObject>();
        // After this, GetLoadingTips(false, ...) must not run until GetLoadingTips(true, ...)
        // rebuilds the table.
        if (allTipsByLevel != null)
        {
            allTipsByLevel.Clear();
            allTipsByLevel = null;
        }
    }

    /// <summary>
    /// The numeric values match the type codes the server sends (see HandleSynAttrsCost) and the
    /// indexes of PackageManager.strEnumReward. New members must be appended, not inserted.
    /// </summary>
    /// <summary>
    /// tipsType of AddOrReducePlayerValue: 1 the chat line only, 3 the chat line and a prompt.
    /// </summary>
    public static class ValueOfTheWay
    {
        public const int other = 1;
        public const int reward = 3;
    }

    /// <summary>
    /// Values run from JingYan = 1 to iWuXingPoint = 15. AddOrReduceTips indexes
    /// PackageManager.strEnumReward and aStrColor with them, so both arrays need at least 16
    /// entries.
    /// </summary>
    public enum EnumPlayerValue
    {
        JingYan = 1,  //经验
        ShengWang,    //声望
        Huangjin,     //黄金
        YinYuanBao,   //银元宝
        JinYuanBao,   //金元宝
        YueLi,        //阅历
        JiangHun,     //将魂
        ZhuFu,        //祝福
        LingLi,       //灵力
        TiLi,         //体力
        JiangLing,    //将领
        iNingJing,    //宁静值
        iQianCheng,   //虔诚值
        iShengLing,   //圣灵值
        iWuXingPoint, //五行点

    }
    
}
