/*
 * Carries out a chosen context-menu action. Call switches on a numeric item code and hands the
 * work to the managers and dialogs for chat, friends, mail, guilds, teams, inventory, equipment,
 * spirits and the homeland. The codes are the values that GameMenuGUI's types array sends. Call
 * takes no target itself, so the caller must first set the static target fields: targetID and
 * targetName for player actions, targetProps for item actions, and facility for homeland actions.
 * These fields keep their values between calls. A code with no matching case does nothing.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 菜单项。
/// </summary>
public class GameMenuItem : IMenuItem
{
    /// <summary>
    /// This code is negative, so GameMenuGUI keeps the menu open and sends Call(10000). No case
    /// below matches 10000, so nothing runs.
    /// </summary>
    public const Int16 MENUITEM_KEEP_SHOW = -10000;
    /// <summary>
    /// Its case is empty. Picking it only lets GameMenuGUI close the menu, since 0 is not negative.
    /// </summary>
    public const Int16 MENUITEM_CANCEL = 0;//取消
    /// <summary>
    /// Codes are grouped in hundreds by feature. Each must be unique, because all of them are case
    /// labels in one switch, and a repeated value would not compile.
    /// </summary>
    public const Int16 MENUITEM_CHAT = 102;//对话
    public const Int16 MENUITEM_ADDFRIEND = 103;//加好友
    public const Int16 MENUITEM_CHKPLAYER = 104;//查看
    public const Int16 MENUITEM_POSTMAIL = 105;//邮件
    public const Int16 MENUITEM_GETGUILD  = 107; //加入公会
    public const Int16 MENUITEM_ADDBLACKLIST = 109;

    public const Int16 MENUITEM_DELFRIEND = 108;//删除好友
    public const Int16 MENUITEM_DELBLACKLIST = 110;

    public const Int16 MENUITEM_PICKATTACHMENT = 111;

    public const Int16 MENUITEM_FIGHT = 114;//与玩家打斗。
    public const Int16 MENUITEM_DUEL = 115;//玩家,决斗
    public const Int16 MENUITEM_RAID = 116;//袭击
    public const Int16 MENUITEM_SETMEMBERDUTY = 117;   //设置公会成员为对应职位
    public const Int16 MENUITEM_REDUCEMEMBER = 118;   //降级
    public const Int16 MENUITEM_FIREMEMBER = 119;   //开除
    public const Int16 MENUITEM_ABDICATE = 120; //禅让
    public const Int16 MENUITEM_KICKGUILDTEAM = 121; //踢出公会战队
    public const Int16 MENUITEM_VISIT_HOMELAND = 122;//探访家园
    public const Int16 MENUITEM_KICKCSTEAM = 123;     //跨服战剔出
 
    public const Int16 MENUITEM_TEAM_INVITE = 201; //组队
    public const Int16 MENUITEM_ASK_JOIN_TEAM = 202; //申请入队
    public const Int16 MENUITEM_ENFORCE_EXIT_TEAM = 203; //踢出队伍
    public const Int16 MENUITEM_EXIT_TEAM = 204; //退出队伍
    public const Int16 MENUITEM_APPOINTED_TEAM_LEADER = 205; //任命队长
    public const Int16 MENUITEM_DISSOLVE_TEAM = 206; //解散队伍

    //物品菜单
    public const Int16 MENUITEM_USE = 301; //使用
    public const Int16 MENUITEM_EQUIP = 302; //装备
    public const Int16 MENUITEM_TAKEOFF_EQUIP = 303; //背包.装备卸下
    public const Int16 MENUITEM_PUTON_GENERAL = 304; //穿将
    public const Int16 MENUITEM_TAKEOFF_GENERAL = 305; //拿下将
    public const Int16 MENUITEM_CHANGE_GENERAL = 306;//换将
    public const Int16 MENUITEM_VIEW = 307; //查看
    public const Int16 MENUITEM_SPLIT = 308; //拆分
    public const Int16 MENUITME_UNLOCK = 309; //解锁
    public const Int16 MENUITEM_THROW = 310; //丢弃
    public const Int16 MENUITEM_BUY_FROM_NPC = 311; //从NPC购买
    public const Int16 MENUITEM_BUY_BACK = 312; //从NPC回购
    public const Int16 MENUITEM_SOLD_TO_NPC = 313; //出售到NPC
    public const Int16 MENUITEM_BUY_FROM_AUCTION = 315; //从摆摊处购买
    public const Int16 MENUITEM_REQUEST_BUSINESS = 316; //请求交易
    public const Int16 MENUITEM_BUY_FROM_STORE = 317; //从商店购买
    public const Int16 MENUITEM_SHOW_PROPS = 318; //在聊天栏显示道具
    public const Int16 MENUITEM_PUT_IN_PACKAGE = 319; //放入背包
    public const Int16 MENUITEM_PUTON_SHIZHUANG = 320; //穿时装
    public const Int16 MENUITEM_TAKEOFF_SHIZHUANG = 321; //拿下时装
    public const Int16 MENUITEM_TRY_DRESS = 322; //试穿
    public const Int16 MENUITEM_CONTRIBUTION = 323; //捐献
    public const Int16 MENUITEM_TAKEOFF_SPIRIT = 324; //代替精灵
    public const Int16 MENUITEM_PICK_SPIRIT = 325; //收取精灵
    public const Int16 MENUITEM_PICK_SPIRIT_ONEKEY = 326; //收取精灵
    public const Int16 MENUITEM_EMAIL_SELLER = 327; //寄售行咨询卖家
    public const Int16 MENUITEM_COMPOSESTONE_ONEKEY = 328; //宝石一键合成
    public const Int16 MENUITEM_COMPOSECRYSTAL_ONEKEY = 329; //水晶一键合成
    public const Int16 MENUITEM_REMOVE_CRYSTAL = 330; //卸下水晶
    public const Int16 MENUITEM_USE_ONEKEY = 331; //一键使用
       
    //任务
    public const Int16 MENUITEM_GET_RECOMMEND_PROPS = 401; //一键补充道具

    // 转职
    public const Int16 MENUITEM_COLLECT = 451;//收藏
    public const Int16 MENUITEM_AUTO_COLLECT = 452;//自动化收藏
    public const Int16 MENUITEM_VIEW_COLLECTION = 453;//查看收藏明细

    //部队
    public const Int16 MENUITEM_ENFORCE_EXIT_CLAN = 501;  //将其开除
    public const Int16 MENUITEM_APPOINTED_CLAN_LEADER = 502; //任命其为首领
    public const Int16 MENUITEM_SHIFT_PERSPECTIVE = 503; //切换视角

    #region 装备菜单
    /// <summary>
    /// Each code in this region makes Call open a tool window for targetProps.
    /// </summary>
    public const Int16 MENUITEM_STRENG_GUI = 551; //装备强化界面
    public const Int16 MENUITEM_CONVERT_GUI = 552; //装备打造界面
    public const Int16 MENUITEM_INSERT_GUI = 553; //宝石镶嵌界面
    public const Int16 MENUITEM_REMOVE_GUI = 554; //宝石卸下界面
    public const Int16 MENUITEM_COMPOSE_GUI = 555; //宝石合成界面
    public const Int16 MENUITEM_LEVELUP_EQUIP = 556; //装备提升界面
    public const Int16 MENUITEM_RESET_ATTR_GUI = 557; //装备洗练界面
    public const Int16 MENUITEM_BREAK_EQUIP_GUI = 558; //装备分解界面
    #endregion

    public const Int16 MENUITEM_LEVELUP_SPIRIT_GUI = 559; //精灵升级界面
    
    public const Int16 MENUITEM_COMPOSE_CRYSTAL_GUI = 560; //水晶合成界面
    public const Int16 MENUITEM_COMPOSE_FASHION_GUI = 561; //时装合成界面
    public const Int16 MENUITEM_GOLD_PLATED_GUI = 562; //装备融炼界面

    //庄园模块
    public const Int16 FACILITY_LEVELUP = 601;
    /// <summary>
    /// Homeland codes act on the static facility fields rather than on a player or an item.
    /// </summary>
    public const Int16 FACILITY_MOVE = 602;
    public const Int16 FACILITY_RECYCLE = 603;

    /// <summary>
    /// The player or mail target. Most cases cast it to int, so only its low 32 bits reach those
    /// calls.
    /// </summary>
    public static long targetID = -1;
    public static string targetName = string.Empty;
    /// <summary>
    /// The item target. Item cases read it without a null check, except MENUITEM_EMAIL_SELLER, so
    /// it must be set before any of them runs.
    /// </summary>
    public static Props targetProps = null;
    /// <summary>
    /// Passed only with team invites.
    /// </summary>
    public static int targetFubenId = 0;
    /// <summary>
    /// Read only by MENUITEM_KICKGUILDTEAM.
    /// </summary>
    public static byte guild_activity_id = 0;
    // 邮件附件需支付的金币
    public static int mailPay = 0;

    //庄园
    public static Facility facility = null;
    /// <summary>
    /// FACILITY_MOVE needs this as well as facility, because it passes the transform of this
    /// script's game object.
    /// </summary>
    public static FacilityState facilityScript = null;

    public static byte attachmentPos = (byte)100;  //附件位置

    /// <summary>
    /// 菜单调用处理。
    /// </summary>
    /// <param name="type"></param>
    public void Call(int type)
    {
        // Each case ends with return or break. Both end Call the same way, because nothing follows
        // the switch.
        switch (type)
        {            
            case MENUITEM_CANCEL://取消
                { 
                
                }break;
            case MENUITEM_CHAT://对话
                { 
                    ChatSystemGUI.SetToPrivateChat(targetID, targetName);
                    
                } break;
            case MENUITEM_ADDFRIEND://加好友
                {
                    FriendsManager.AddSociality(true,targetName, (int)targetID, 1,null);
                } break;
            case MENUITEM_CHKPLAYER://查看
                {
                    //进行查看事件。
                    Control.playerManager.RequestOtherPlayerData(true,targetID,null);
             
                } break;
            case MENUITEM_POSTMAIL: //邮件
                {
                    // Any open SocialGUI is closed first so that a new one opens on the mail tab.
                    // The recipient is filled in only after OpenGUI, on the new window.
                    SocialGUI window = Control.guiManager.FindGUI(GUIDef.GUI_SocialGUI) as SocialGUI;
                    //防止重复打开已经开启的相关界面
                    if (window != null)
                    {
                        Control.guiManager.CloseGUI(window);
                    }
                    window = new SocialGUI(SocialGUI.TAB_MAILS);
                    Control.guiManager.OpenGUI(window);
                    window.SetMailRecv((int)targetID, targetName, string.Empty);                   
                } break;
            case MENUITEM_FIGHT://刺杀
                {
                    Control.playerManager.HandleFightInvite(true, (int)targetID,targetName, 0, null);
                } break;
            // Duel and raid only show a red notice; no request is sent.
            case MENUITEM_DUEL://决斗
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.NoTips, 1, "决斗功能未开放！敬请期待！", Color.red, false));
                } break;
            case MENUITEM_RAID://袭击
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.NoTips, 1, "袭击功能未开放！敬请期待！", Color.red, false));
                } break;
            case MENUITEM_TEAM_INVITE://组队
                { 
                    //异步请求组队
                    Control.playerManager.HandleTeamInvite(true, (int)targetID, targetFubenId, null);
                } break;
            case MENUITEM_GETGUILD://邀请加入公会
                {
                    // Only a guild manager can invite. For anyone else this case does nothing and
                    // shows no notice.
                    if (GuildManager.IsManager)
                    {
                        GuildManager.InvitePlayer(true, (int)targetID, targetName, null);
                    }
                } break;
            case MENUITEM_ADDBLACKLIST://加入黑名单
                {
                    // Opens a confirmation built from coloured text pieces. The SocialAddEvent
                    // handed to the dialog carries the id, the name and the blacklist relation.
                    Control.guiManager.OpenGUI(new QuestionGUI(ViewBlock.ColorText("你确定要将", CommonText.textColors[0]) + ViewBlock.ColorText(targetName, CommonText.textColors[3]) + ViewBlock.ColorText("加入黑名单?", CommonText.textColors[0]), "删除", "确定", "取消", new SocialAddEvent((int)targetID, targetName, FriendsManager.RELATION_BLACK), null));
                } break;

            case MENUITEM_DELFRIEND://删除好友
                {
                    // Deleting a friend and removing someone from the blacklist both use
                    // SocialDelEvent, differing only in the relation constant.
                    Control.guiManager.OpenGUI(new QuestionGUI(ViewBlock.ColorText("你确定要删除好友", CommonText.textColors[0]) + ViewBlock.ColorText(targetName, CommonText.textColors[3]) + ViewBlock.ColorText("?", CommonText.textColors[0]), "删除", "确定", "取消", new SocialDelEvent((int)targetID, FriendsManager.RELATION_FRIEND), null));
                } break;
            case MENUITEM_DELBLACKLIST://删除黑名单
                {
                    Control.guiManager.OpenGUI(new QuestionGUI(ViewBlock.ColorText("你确定要从黑名单中删除", CommonText.textColors[0]) + ViewBlock.ColorText(targetName, CommonText.textColors[3]) + ViewBlock.ColorText("?", CommonText.textColors[0]), "删除", "确定", "取消", new SocialDelEvent((int)targetID, FriendsManager.RELATION_BLACK), null));
                } break;

            case MENUITEM_PICKATTACHMENT://收取附件
                {
                    // A positive fee asks the player to confirm paying it; for example, mailPay 50
                    // puts 50 in the question. With no fee, the attachment is requested at once.
                    if (mailPay > 0)
                    {
                        MailPayQuestion onClickEvent = new MailPayQuestion(targetID);
                        Control.guiManager.OpenGUI(new QuestionGUI(String.Format("是否支付{0}金币收取附件?", mailPay), onClickEvent, null));
                    }
                    else {
                        Control.mailManager.PickAttachMent(true, targetID, null);
                    }

                } break;

            case MENUITEM_SETMEMBERDUTY:  //设置公会成员职位
                {
                    List<int> idList = new List<int>();
                    List<string> nameList = new List<string>();
                    // Lists only duties whose alive_day is -1 and whose id is above
                    // GUILD_LEADER's, then appends a cancel entry with code 0.
                    foreach (GuildDuty gd in GuildManager.GuildDutyDictionary.Values)
                    {
                        if (gd.alive_day == (short)-1 && gd.duty_id > (byte)GuildRelated.DutyType.GUILD_LEADER)
                        {
                            idList.Add((int)gd.duty_id);
                            nameList.Add(gd.duty_name);
                        }
                    }
                    idList.Add(0); nameList.Add("取    消");
                    // GuildDutyMenuItem gets its own copy of the target, because the submenu calls
                    // that class rather than this one.
                    GuildDutyMenuItem.targetID = targetID;
                    GuildDutyMenuItem.targetName = targetName;

                    // Mouse y counts from the bottom but GUI y counts from the top, so it is
                    // flipped. Mouse y 100 on a 480-high screen puts the submenu at y 380.
                    Control.guiManager.OpenGUI(
                        new PlayerMenuGUI(
                        (int)Input.mousePosition.x, 
                        (int)(Screen.height - Input.mousePosition.y), 
                        targetID,targetName,
                        nameList.ToArray(), 
                        idList.ToArray(), new GuildDutyMenuItem()));
                
                } break;
            case MENUITEM_REDUCEMEMBER://降级
                {
                    // Demotion is sent at once without confirmation, unlike firing and abdicating,
                    // which wait in a QuestionGUI whose event object carries the target id.
                    GuildManager.ManageMember(true, (byte)GuildRelated.ManageOpType.Demotion, (int)targetID, null);
                } break;
            case MENUITEM_FIREMEMBER://开除
                {
                    Control.guiManager.OpenGUI(new QuestionGUI(String.Format("<color=#DFBD5BFF>您确定要开除</color><color=#A0FF00FF>{0}</color><color=#DFBD5BFF>?</color>", targetName), "开除", "确定", "取消", new FireMemberEvent((int)targetID), null));
                }
                break;
            case MENUITEM_ABDICATE://禅让
                {
                    Control.guiManager.OpenGUI(new QuestionGUI(String.Format("<color=#DFBD5BFF>将团长职位传给</color><color=#A0FF00FF>{0}</color><color=#DFBD5BFF>?</color>", targetName), "禅让", "确定", "取消", new AbdicateEvent((int)targetID), null));
                } break;
            case MENUITEM_KICKGUILDTEAM://踢出公会战队
                {
                    // Removes the target from the team of the activity stored in
                    // guild_activity_id.
                    GuildManager.KickGuildTeam(true, guild_activity_id, (int)targetID, null);
                }
                break;
            case MENUITEM_VISIT_HOMELAND://探访家园
                {
                    // Outside the main city a tip is shown, and the inner break leaves the switch
                    // before the homeland window can open.
                    if (!PlayerManager.isInScene)
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.NoTips, TipsInfoGUI.TYPE_IN_CENTER, "请先回到主城中再进行该操作", Color.red, false));
                        break;
                    }
                    Control.guiManager.OpenGUI(ChooseHomelandGUI.Instance().SetOwer((int)targetID));
                }
                break;
            case MENUITEM_KICKCSTEAM://跨服战踢出
                {
                    CSBattleManager.KickPlayer(true, (int)targetID, null);
                }
                break;

            #region 从菜单使用
            case MENUITEM_USE://使用
                {
                    //宝石袋不能在主城使用。
                    if (PlayerManager.isInScene && targetProps.iSecondType == PackageManager.iEnumConsumeType[(int)PackageManager.CONSUMEPROPERTY.DI502_BAOSHIDAI])
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.NoTips, TipsInfoGUI.TYPE_IN_CENTER, "该物品不能在主城使用！", CommonText.textColors[9], false));
                        return;
                    }
                    if (targetProps.iLevel > PlayerManager.player.iLevel)
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.NoTips, TipsInfoGUI.TYPE_IN_CENTER, "角色等级不足，无法使用！", CommonText.textColors[9], false));
                        return;
                    }
                    // The first matching branch wins. Skill books open the skill window, three
                    // potion types go through UseHpMpMedicine, one type feeds the selected holy
                    // beast, and anything else uses a single item.
                    if (targetProps.iBigType == PackageManager.iEnumBigType[3] && targetProps.iSecondType == PackageManager.iEnumDebris[3])
                    {
                        // A general's skill book (PropsInfoGUI's 学习) opens the skill window.
                        Control.guiManager.OpenGUI(new GeneralSkillGUI(0, 0));
                    }
                    else if (targetProps.iSecondType == PackageManager.iEnumConsumeType[(int)PackageManager.CONSUMEPROPERTY.DI503_LIANGYAO]
                        || targetProps.iSecondType == PackageManager.iEnumConsumeType[(int)PackageManager.CONSUMEPROPERTY.DI504_YUEYAO]
                        || targetProps.iSecondType == PackageManager.iEnumConsumeType[(int)PackageManager.CONSUMEPROPERTY.DI505_HUOYAO])
                    {
                        // Passes the item's second and third type along with its id.
                        Control.packageManager.UseHpMpMedicine(true, targetProps.iSecondType, targetProps.iThirdype, null, targetProps.id);
                    }
                    else if (targetProps.iSecondType == PackageManager.iEnumConsumeType[(int)PackageManager.CONSUMEPROPERTY.DI505_JINLING])
                    {
                        // AlphardSystemManager.iSelectHolyBeastType decides which beast is fed,
                        // and each call feeds one item.
                        Control.alphardSystemManager.FeedHolyBeast(true, AlphardSystemManager.iSelectHolyBeastType, targetProps.id, 1, null);
                    }
                    else
                    {
                        Control.packageManager.UseProps(true, targetProps.id, 1, null);
                    }
                } break;
            case MENUITEM_USE_ONEKEY: //一键使用
                {
                    //宝石袋不能在主城使用。
                    if (PlayerManager.isInScene && targetProps.iSecondType == PackageManager.iEnumConsumeType[(int)PackageManager.CONSUMEPROPERTY.DI502_BAOSHIDAI])
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.NoTips, TipsInfoGUI.TYPE_IN_CENTER, "该物品不能在主城使用！", CommonText.textColors[9], false));
                        return;
                    }

                    // 以下道具数量大于1时弹出数量输入界面
                    if (targetProps.iSecondType == PackageManager.iEnumConsumeType[(int)PackageManager.CONSUMEPROPERTY.DI501_JIANGHUNSHI]
                        || targetProps.iSecondType == PackageManager.iEnumConsumeType[(int)PackageManager.CONSUMEPROPERTY.DI508_DAPAN]
                        || targetProps.iSecondType == PackageManager.iEnumConsumeType[(int)PackageManager.CONSUMEPROPERTY.DI509_ZHENXIEZHOU]
                        || targetProps.iSecondType == PackageManager.iEnumConsumeType[(int)PackageManager.CONSUMEPROPERTY.DI513_CHENGJIDAN]
                        || targetProps.iSecondType == PackageManager.iEnumConsumeType[(int)PackageManager.CONSUMEPROPERTY.DI502_BAOSHIDAI])
                    {
                        if (targetProps.iCurStack > 1)
                        {
                            InputPropsUseNum inputHandler = new InputPropsUseNum();
                            // Only the item id goes to the handler; the number comes from the pad.
                            inputHandler.SetPropsGuid(targetProps.id);
                            NumberPadGUI numberGUI = new NumberPadGUI(inputHandler, "请输入使用数量");
                            Control.guiManager.OpenGUI(numberGUI);
                        }
                        else
                        {
                            Control.packageManager.UseProps(true, targetProps.id, 1, null);
                        }
                    }
                    else
                    {
                        Control.packageManager.UseProps(true, targetProps.id, 1, null);
                    }

                } break;
            case MENUITEM_EQUIP://装备
                {
                    // No item is passed here; the equipment manager works from its own state.
                    Control.equipmentManager.HandleChangeEquip();
                } break;
            case MENUITEM_TAKEOFF_EQUIP://装备卸下
                {
                    Control.equipmentManager.ChangeEquipment(true, targetProps.iPosition, -1, null);
                } break;
            case MENUITEM_PUTON_GENERAL://穿将
                {
                    Control.generalManager.HandleChangeGeneral(-1);//-1表示装上
                } break;
            case MENUITEM_TAKEOFF_GENERAL://拿下将
                {
                    // The slot comes from GeneralManager.selectGeneralHole, not from targetProps.
                    Control.generalManager.ChangeGeneralCard(true, GeneralManager.selectGeneralHole, -1, null);
                } break;
            case MENUITEM_CHANGE_GENERAL:
                {
                    Control.generalManager.HandleChangeGeneral(-2);//-2表示替换将
                } break;
            case MENUITEM_SPLIT://拆分
                {
                    InputSplitNum inputHandler = new InputSplitNum();
                    NumberPadGUI numberGUI = new NumberPadGUI(inputHandler, "请输入拆分数量");
                    Control.guiManager.OpenGUI(numberGUI);
                } break;
            case MENUITEM_THROW://丢弃
                {
                    ThrowPropsQuestion onClickEvent = new ThrowPropsQuestion();
                    // The question names the item and its whole current stack; for example, a
                    // stack of 3 appears as X 3.
                    QuestionGUI questionGUI = new QuestionGUI(String.Format("确定销毁“{0} X {1}”吗？",targetProps.strName,targetProps.iCurStack), onClickEvent, null);
                    Control.guiManager.OpenGUI(questionGUI);
                }
                break;
            case MENUITEM_BUY_FROM_NPC://从npc购买
                {
                    // NPC purchase, buy back and store purchase share one call. The first argument
                    // is 0 for an NPC and 1 for the store, and the last flag is true only for buy
                    // back.
                    Control.businessManager.HandleBuyFromNPCAndStore(0,1,false);                     
                } break;
            case MENUITEM_BUY_BACK://回购
                {
                    Control.businessManager.HandleBuyFromNPCAndStore(0, 1, true);
                } break;
            case MENUITEM_SOLD_TO_NPC://卖出
                {
                    Control.businessManager.HandleSoldToNPC();
                } break;
            case MENUITEM_BUY_FROM_AUCTION://摆摊购买
                {
                    Control.businessManager.HandleBuyFromAuction();
                } break;
            case MENUITEM_REQUEST_BUSINESS://申请交易
                {
                    // Trading is not open, so only an info window is shown.
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "交易暂未开放，敬请期待！", string.Empty, null));
                } break;
            case MENUITEM_EMAIL_SELLER://发送邮件给卖家
                {
                    // This is the only item case that checks targetProps. It also needs BizAttr
                    // for the seller name, and without either one nothing opens.
                    if (targetProps == null || targetProps.BizAttr == null)
                        break;
                    SocialGUI gui = new SocialGUI(SocialGUI.TAB_MAILS);
                    // Passes -1 as the recipient id, together with the seller name and a subject
                    // that names the item.
                    gui.SetMailRecv(-1, targetProps.BizAttr.strSeller, string.Format("寄售行【{0}】咨询", targetProps.strName));
                    Control.guiManager.OpenGUI(gui);
                } break;
            case MENUITEM_BUY_FROM_STORE://从商店购买
            {
                Control.businessManager.HandleBuyFromNPCAndStore(1, 1, false);
            }
            break;
            case MENUITEM_SHOW_PROPS:   //在聊天栏显示道具
                {
                    // Adds the item to chat and shows the chat main window.
                    ChatSystemGUI.AddPropInfo(targetProps);
                    ChatSystemGUI.ShowMainWindow = true;
                } break;
            case MENUITEM_PUT_IN_PACKAGE:
                {
                    // Moves the store item at iWeiZhi into the package.
                    Control.packageManager.MoveStorePropsToPackage(true, targetProps.iWeiZhi, null);
                }
                break;
            case MENUITEM_PUTON_SHIZHUANG://穿时装
                {
                    Control.equipmentManager.HandleChangeFashionDress();
                }
                break;
            case MENUITEM_TAKEOFF_SHIZHUANG://脱时装
                {
                    // The fashion slot is taken from the item's second type.
                    Control.equipmentManager.ChangeFashionDress(true, (byte)targetProps.iSecondType, -1, null);
                }
                break;
            case MENUITEM_TRY_DRESS:
                {
                    // Opens a preview built from the item's type, model, quality and name.
                    Control.guiManager.OpenGUI(new TryDressFashionGUI(targetProps.iSecondType, targetProps.strModel, targetProps.iQuality, targetProps.strName));
                }
                break;
            case MENUITEM_CONTRIBUTION: //公会升级
                {
                    // Two debris types upgrade the guild with modes 2 and 1. Any other item does
                    // nothing.
                    if (targetProps.iSecondType == PackageManager.iEnumDebris[(int)PackageManager.DEBRISPROPERTY.DI609_TONGQIANXUANPIAN])
                    {
                        GuildManager.UpgradeGuild(true, 2, targetProps.id, null);
                    }
                    else if (targetProps.iSecondType == PackageManager.iEnumDebris[(int)PackageManager.DEBRISPROPERTY.DI606_TONGLINGPAI])
                    {
                        GuildManager.UpgradeGuild(true, 1, targetProps.id, null);
                    }
                }
                break;
            #endregion

            #region 补充道具
            case MENUITEM_GET_RECOMMEND_PROPS: //一键补充道具
                {
                    // Uses the package manager's selected item, not targetProps.
                    Control.recommendManager.GetRecommendProps(true, Control.packageManager.SelectProps.id, null);
                } break;
            #endregion

            case MENUITEM_ENFORCE_EXIT_CLAN://将其开除
                {
                    Control.playerManager.HandleEnforceExitClan(true, (int)targetID,null);
                }
                break;
            case MENUITEM_APPOINTED_CLAN_LEADER://任命其为首领
                {
                    Control.playerManager.HandleAppointedClanLeader(true, (int)targetID, null);
                } break;
            case MENUITEM_SHIFT_PERSPECTIVE:
                { 
                    // If the actor is not found, nothing happens.
                    GameObject go = Control.actorManager.FindActor(targetID);
                    if(go!=null)
                    {
                        // Keeps the current camera distance while re-aiming the camera at the
                        // chosen actor.
                        float dist = Control.sceneManager.GetCameraDist();
                        Control.sceneManager.SetCamera(go.transform, dist, go.transform.position, -1f);
                        Control.sceneManager.SetTargetFlag(true);
                        Control.fightGUI.ShiftPerspective = true;
                        
                        // Every MilitaryState script is pointed at the new transform. Null entries
                        // and scripts of other types are skipped.
                        foreach (IMonoBehaviour agent in Control.actorManager.allActorScript.Values)
                        {
                            if (agent != null && agent is MilitaryState)
                            {
                                ((MilitaryState)agent).SetLocalPlayer(go.transform);
                            }
                        }
                    }
                }
                break;

            #region 装备菜单
            case MENUITEM_STRENG_GUI:
                {
                    // Every tool-window code in this region except level-up sends the item through
                    // HanlePropsQuickPut with the matching PackageManager.MENUITEM code.
                    Control.packageManager.HanlePropsQuickPut(targetProps, (int)PackageManager.MENUITEM.EQUIP_STRENGTHEN);
                    break;
                }
            case MENUITEM_CONVERT_GUI:
                {
                    Control.packageManager.HanlePropsQuickPut(targetProps, (int)PackageManager.MENUITEM.EQUIP_CONVERT);
                    break;
                }
            case MENUITEM_INSERT_GUI:
                {
                    Control.packageManager.HanlePropsQuickPut(targetProps, (int)PackageManager.MENUITEM.GEM_INSERT);
                    break;
                }
            case MENUITEM_REMOVE_GUI:
                {
                    Control.packageManager.HanlePropsQuickPut(targetProps, (int)PackageManager.MENUITEM.GEM_REMOVE);
                    break;
                }
            case MENUITEM_COMPOSE_GUI:
                {
                    Control.packageManager.HanlePropsQuickPut(targetProps, (int)PackageManager.MENUITEM.GEM_COMPOSE);
                    break;
                }
            case MENUITEM_LEVELUP_EQUIP:
                {
                    // Level-up sends the item's iPropsId instead of the item object.
                    Control.equipmentManager.InitEquipmentLevelUpData(true, targetProps.iPropsId, null);
                    break;
                }
            case MENUITEM_RESET_ATTR_GUI:
                {
                    Control.packageManager.HanlePropsQuickPut(targetProps, (int)PackageManager.MENUITEM.EQUIP_RESET);
                    break;
                }
            case MENUITEM_BREAK_EQUIP_GUI:
                {
                    Control.packageManager.HanlePropsQuickPut(targetProps, (int)PackageManager.MENUITEM.EQUIP_BREAK);
                    break;
                }
            case MENUITEM_COMPOSE_CRYSTAL_GUI:
                {
                    Control.packageManager.HanlePropsQuickPut(targetProps, (int)PackageManager.MENUITEM.CRYSTAL_COMPOSE);
                    break;
                }
            case MENUITEM_COMPOSE_FASHION_GUI:
                {
                    Control.packageManager.HanlePropsQuickPut(targetProps, (int)PackageManager.MENUITEM.FASHION_COMPOSE);
                    break;
                }
            case MENUITEM_GOLD_PLATED_GUI:
                {
                    Control.packageManager.HanlePropsQuickPut(targetProps, (int)PackageManager.MENUITEM.GOLD_PLATED);
                    break;
                }
            #endregion

            #region 精灵系统
            case MENUITEM_TAKEOFF_SPIRIT:
                {
                    // Uses the selected holy beast and the item's iPosition slot.
                    Control.alphardSystemManager.ChangeEquipSpirit(true, AlphardSystemManager.iSelectHolyBeastType, targetProps.iPosition, -1, 0, null);
                }
                break;
            case MENUITEM_LEVELUP_SPIRIT_GUI:
                {
                    AlphardSpiritLevelUpGUI gui = new AlphardSpiritLevelUpGUI(targetProps);
                    Control.guiManager.OpenGUI(gui);
                }
                break;
            case MENUITEM_PICK_SPIRIT:
                {
                    // Picks the spirit at iWeiZhi. The one-key case below passes -1 as the
                    // position instead.
                    Control.alphardSystemManager.PickSpirit(true, AlphardSystemManager.iSelectHolyBeastType, targetProps.iWeiZhi, null);
                }
                break;
            case MENUITEM_PICK_SPIRIT_ONEKEY:
                {
                    Control.alphardSystemManager.PickSpirit(true, AlphardSystemManager.iSelectHolyBeastType, -1, null);
                }
                break;
            #endregion
            case MENUITEM_COMPOSESTONE_ONEKEY: //宝石合成一键完成
                {
                    Control.packageManager.HanlePropsQuickPut(targetProps, (int)PackageManager.MENUITEM.GEM_COMPOSE_ONEKEY);
                }
                break;
            case MENUITEM_COMPOSECRYSTAL_ONEKEY: //水晶合成一键完成
                {
                    Control.packageManager.HanlePropsQuickPut(targetProps, (int)PackageManager.MENUITEM.CRYSTAL_COMPOSE_ONEKEY);
                }
                break;
            case MENUITEM_REMOVE_CRYSTAL: //水晶卸下
                {
                    // A null result passes the cast and is skipped, so a crystal is removed only
                    // while the wing window is open.
                    WingMainGUI gui = (WingMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_WingGUI);
                    if (gui != null)
                    {
                        gui.UnwieldCrystal();
                    }
                    break;
                }
            case FACILITY_LEVELUP:
                {
                    // Each facility case returns quietly when the target it needs is not set.
                    if(facility == null)
                    {
                        return;
                    }

                    if (!facility.canLevelUp)
                    {
                        Control.guiManager.OpenGUI(new ShowInfoGUI(false, "该设施不能升级", "警告", null));
                    }
                    // Opens the level-up window with the facility's id, template, new model and
                    // level-up requirement.
                    Control.guiManager.OpenGUI(FacilityLevelUpGUI.Instance().InitAttribute(facility.iGuid, facility.iTemplate, facility.strNewModel, facility.levelUpNeed,false));
                }
                break;
            case FACILITY_MOVE:
                {
                    if(facility == null || facilityScript == null)
                    {
                        return;
                    }

                    // Passes the facility id, the script object's transform, and the facility's
                    // length and width.
                    Control.guiManager.OpenGUI(FacilityMoveGUI.Instance().InitAttribute(facility.iGuid, facilityScript.gameObject.transform, facility.length, facility.width,false));
                }
                break;
            case FACILITY_RECYCLE:
                {
                    if(facility == null)
                    {
                        return;
                    }

                    // Sends a position call for the facility with 0 and two zero vectors.
                    Control.homelandManager.HandleSetFacilityPos(true, facility.iGuid, 0, Vector3.zero, Vector3.zero, null);
                }
                break;
        }
    }

}
