/*
 * Turns main-screen button presses into game actions. GUIEvent drops events that don't match the
 * filter in gdata, records the event with the GUI and guide managers, and stops if another window
 * is already open. Otherwise it plays a click sound for most ids and calls SwitchModule.
 * SwitchModule clears the twinkle flag for ids declared in Func, then a large switch maps each
 * Control.EventType to opening a window, using an item or calling a manager; most feature entries
 * first pass OpenModule's level gate, which reads mols and closes the menu on success. The file
 * also loads and releases the spectator button style, dispatches server notifications and draws
 * the teammate panels.
 */
using System;
using System.Reflection;
using Object=UnityEngine.Object;
using UnityEngine;

/// <summary>
/// 游戏主界面
/// </summary>
public partial class FightGUI : MonoBehaviour
{	
    /// <summary>
    /// Builds the style lazily: the textures are loaded only while shiftPersStyle is null, so
    /// repeated calls reuse the same style. ClearSpectatorData unloads those textures and nulls the
    /// field, so the next call here loads them again.
    /// </summary>
    public void LoadShiftPersStyle()
    {
        if (shiftPersStyle == null)
        {
            shiftPersStyle = new GUIStyle();
            // The normal and pressed states get separate textures, both loaded by path from a
            // Resources folder. The cast to Texture2D matches the type requested in the Load call.
            shiftPersStyle.normal.background = (Texture2D)Resources.Load("UI3/sys_xinshouyindao_tuichu_up", typeof(Texture2D));
            shiftPersStyle.active.background = (Texture2D)Resources.Load("UI3/sys_xinshouyindao_tuichu_down", typeof(Texture2D));
        }
    }
    /// <summary>
    /// Sets both flags together. drawRelive defaults to false, so a call that passes only `can`
    /// also hides the relive button. isCanIntoSpectatorMode also decides whether teammate panels
    /// get a click area in DrawMyTeamMemeber.
    /// </summary>
    public void SetCanIntoSpectatorMode(bool can, bool drawRelive = false)
    {
        this.isCanIntoSpectatorMode = can;
        this.drawReliveButton = drawRelive;
    }

    public void ClearSpectatorData()
    {
        // The textures are unloaded only while the style still exists; once the field is nulled
        // below, the references to them are lost.
        if(shiftPersStyle != null)
        {
            Resources.UnloadAsset(shiftPersStyle.normal.background);
            Resources.UnloadAsset(shiftPersStyle.active.background);
        }
        this.shiftPersStyle = null;
        // Clears the flag through Control.fightGUI rather than through this, so it changes
        // whichever FightGUI instance Control holds.
        Control.fightGUI.isCanIntoSpectatorMode = false;
        SpectatorInfoReset();
    }

    #region 组队相关窗口
    
    private void RoleListWindow(int windowId)
    {
    }
    #endregion
	
    #region Control
    
    
    /// <summary>
    /// 绘制提示框
    /// </summary>
    /// <param name="targetposition"></param>
    /// <param name="showme"></param>
    /// <param name="type"></param>
    public void DrawHintBox ( Rect targetposition, bool showme, HintType type )
    {
    }
	/// <summary>
	/// 显示按钮事件
	/// </summary>
	/// <returns>
	/// the data.
	/// </returns>
	public GuiData GetGUIData()
	{
		return gdata;
	}

    public int CurrentClickButton()
    {
        return 1;
    }
    /// <summary>
    /// Entry point for a button press. Every event passes through the filter, the bookkeeping and
    /// the open-window check before SwitchModule sees it.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        // A filterEvent of -1 means no filter. Any other value lets only that exact id through.
        // For example, with filterEvent 5 and eventType 7 the method returns at once, so the
        // status is not recorded, the guide is not checked and no sound plays.
        if (gdata.filterEvent != -1 && gdata.filterEvent != eventType)
        {
            return;	//如果设置了过滤，且事件类型不匹配，则返回
        }
        // 记录当前按钮类型
        Control.guiManager.currentGUIStatusType = eventType;
        // 刷新引导状态
        Control.guideManager.CheckEventActive(eventType);
        // The status and the guide check above run even when an open window then blocks the
        // action, so the guide still sees a press that does nothing else.
        if (Control.guiManager.IsHaveOpenGUI())
        {
            return;
        }
        // The flag is set only for events that pass both the filter and the open-window check.
        SceneManager.isTouchGUIButton = true;

        // 这几个按钮不需要声音
        if (eventType != 101 && eventType != 105)
        {
            // Every id except 101 and 105 plays the click sound before the action runs.
            Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        }

        SwitchModule(eventType);
    }
    /// <summary>
    /// Public, so a direct call skips GUIEvent's filter, its sound and its open-window check and
    /// runs the action at once.
    /// </summary>
    public void SwitchModule(int eventType)
    {
        // Enum.IsDefined is true only when the integer equals a declared Func value, so
        // singleTwinklers is written only for ids that are also Func members.
        if (Enum.IsDefined(typeof(Func), eventType))
        {
            if (ACTIVITY_START_NUM <= eventType && ACTIVITY_END_NUM >= eventType && eventType != ACTIVITY_EXC_NUM)
            {
                singleTwinklers[(Func)eventType] = false;
            }
            else
            {
                singleTwinklers[(Func)eventType] = false;
            }
        }
		// An id with no matching case falls through the switch and does nothing.
		switch (eventType)
        {
			#region 主界面按钮
			case (int)Control.EventType.EVENT_ATTCKPLAYER:		//攻击
				{
                    // This break leaves the whole switch, so when canAttack is false no skill is
                    // discharged and the outer break is never reached.
                    if (!canAttack)
                    {
                        break;
                    }
                    // Uses the skill id stored in clickSkillID, which is set outside this method.
                    PlayerManager.playerState.DischargeSkill(clickSkillID);
		        }
                break;
            case (int)Control.EventType.EVENT_CHAT://打开聊天界面
                {
                    // Closes the slide-out menu before the chat window is shown.
                    CloseMenu();
                    ChatSystemGUI.ShowMainWindow = true;
                }
                break;
            // The phrase window is positioned at the left edge and the bottom edge of
            // ChatSystemGUI.phraseBtnRect, which places it just under the phrase button in GUI
            // coordinates.
            case (int)Control.EventType.EVENT_CHAT_PHRASE:
                {
                    // 显示聊天预设短语界面
                    Control.guiManager.OpenGUI(new PhrasesGUI((int)ChatSystemGUI.phraseBtnRect.xMin,(int)ChatSystemGUI.phraseBtnRect.yMax,false));
                }
                break;
            case (int)Control.EventType.EVENT_AUTOTASK:	//自动任务
                {
                    CloseMenu();
                    // An autoSelectedIndicator of -1 means no task is selected for tracking, so
                    // the dungeon map opens instead of resuming a track.
                    if (Control.taskManager.autoSelectedIndicator != -1)
                    {
                        Control.taskManager.ProcessTrack(Control.taskManager.autoSelectedIndicator);
                    }
                    else
                    {
                        Control.guiManager.OpenGUI(FubenMapGUI.Instance());
                    }
                }
                break;
            case (int)Control.EventType.EVENT_SHIFT:	//调出菜单按钮
                {
                    ToggleMenuBtn();
                }
                break;
            case (int)Control.EventType.EVENT_YONGSHI:	//佣兵
                {
                   Control.guiManager.OpenGUI(new HelperFubenGUI());
                }
                break;
            case (int)Control.EventType.EVENT_USETILI_MEDICINE://吃精力药 
                {
                    Control.packageManager.UseTiLiMedicine();
                }
                break;
            case (int)Control.EventType.EVENT_USE_XIAOXIONG://请求使用完美熊卡
                {
                    // Acts only when Config.enableUCLogin is set. Otherwise the press does
                    // nothing, and all windows stay open.
                    if (Config.enableUCLogin)
                    {
                        Control.guiManager.CloseAllGUI();
                        DeviceInterface.ShowUseCenterActivity();
                    }
                }
                break;
            case (int)Control.EventType.EVENT_SHIFT_PET_AU://宠物安心丸
                {
                    PlayerManager.petManager.UseAnxinwanMedicine();
                }
                break;
            case (int)Control.EventType.EVENT_QUICK_USE_HP://普通血药
                {
                    // The medicine is used only when an HP_BUFF record exists with a positive
                    // iMaxStack. Otherwise a purchase prompt is offered when there is no
                    // permission record or it still has uses left; a permission record with
                    // iLeftCount 0 makes the press do nothing.
                    if (PackageManager.HP_BUFF != null && PackageManager.HP_BUFF.iMaxStack > 0)
                    {
                        Control.packageManager.UseHpMpMedicine(true, 5, PackageManager.HP_BUFF.iBufferLevel, null, -1);
                    }
                    else if (PackageManager.HP_Permission == null || (PackageManager.HP_Permission != null && PackageManager.HP_Permission.iLeftCount > 0))
                    {
                        // The prompt opens only when FindGUI(2) returns null, so it is never
                        // opened while a window with that id is present.
                        if (Control.guiManager.FindGUI(2) == null)
                        {
                            string tip = "血药不足，是否前往商城购买？";
                            QuestionGUI question = new QuestionGUI(tip, new BuyTiliQuestion());
                            Control.guiManager.OpenGUI(question);
                        }
                    }
                }
                break;
            case (int)Control.EventType.EVENT_QUICK_USE_MP://蓝药
                {
                    // Same decision chain as the HP case, using the MP records and passing 4 where
                    // the HP case passes 5.
                    if (PackageManager.MP_BUFF != null && PackageManager.MP_BUFF.iMaxStack > 0)
                    {
                        Control.packageManager.UseHpMpMedicine(true, 4, PackageManager.MP_BUFF.iBufferLevel, null, -1);
                    }
                    else if (PackageManager.MP_Permission == null || (PackageManager.MP_Permission != null && PackageManager.MP_Permission.iLeftCount > 0))
                    {
                    	if (Control.guiManager.FindGUI(2) == null)
                        {
                            string tip = "蓝药不足，是否前往商城购买？";
                            QuestionGUI question = new QuestionGUI(tip, new BuyTiliQuestion());
                            Control.guiManager.OpenGUI(question);
                        }
                    }
                }
                break;
            case (int)Control.EventType.EVENT_MEUN_FIND_MOSTER://自动寻路战斗
                {
                    // 副本场景不能自动打怪
                    if (!Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.FoundMonster))
                    {
                        // Reached when SceneLimit reports that finding monsters is not allowed
                        // here. The tip is shown unless bigType is 19, in which case the press is
                        // silently ignored.
                        if (Control.sceneManager.bigType != 19)
                        {
                            TipsInfoGUI gui = new TipsInfoGUI(1, 2, "该地图无法进行自动寻路！", CommonText.textColors[9], false);
                            Control.guiManager.OpenGUI(gui);
                        }
                    }
                    else
                    {
                        PlayerManager.playerState.FindMonster();
                    }
                }
                break;
            case (int)Control.EventType.EVENT_MENU_APP://地图
                {
                	// While guideManager.GetState() is true, this case and the next two do
                	// nothing, so these buttons cannot interrupt the guide.
                	if (!Control.guideManager.GetState())
                	{
                    	Control.guiManager.OpenGUI(new MinimapGUI(Control.sceneManager.miniMap));
                	}
                }
                break;
            case (int)Control.EventType.EVENT_CLOSEPLAYERMOSTERLING://关闭玩家自动战斗模式
                {
                	if (!Control.guideManager.GetState()) 
                	{
                    	// Auto-attack is switched off before the red confirmation tip is opened.
                    	PlayerManager.playerState.AutoAttack = false;
                    	Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "关闭自动战斗！", Color.red,  false));
                	}
                }
                break;
            case (int)Control.EventType.EVENT_CARD_SETING://卡牌设置
                {
                	if (!Control.guideManager.GetState())
                	{
                   		Control.guiManager.OpenGUI(new AutoFightSetGUI());
                	}
                }
            break;
            
            case (int)Control.EventType.MENU_OPEN_PET://召唤宠物 
                {
                    PlayerManager.petManager.HandleCallPet(true,null);
                }
                break;
            case (int)Control.EventType.MENU_CLOSE_PET://收回宠物
                {
                    PlayerManager.petManager.HandleDisband(true,null);
                }
                break;
            case (int)Control.EventType.EVENT_MENU_SCENE_JJC://竞技场
                {
                    // Same action as EVENT_ARENA below: both ids pass the Func.leitai gate and
                    // request arena info from the arena manager.
                    if (OpenModule(Func.leitai))
                    {
                        Control.arenacontestManager.HandleGetArenacontestInfo(true, null);
                    }
                }
                break;
            case (int)Control.EventType.EVENT_MENU_SCENE_MAP://地图
            {
                // The break sits inside the braces here; it still ends the switch.
                Control.guiManager.OpenGUI(new WorldmapGUI());
                break;
            }
            case (int)Control.EventType.EVENT_DOWNPATAPP://截图分享
                {
					Control.guiManager.OpenGUI(PrintScreenGUI.Instance());
                }
                break;
            case (int)Control.EventType.EVENT_MEUN_ALLRELIVEAPP: //复活
                {
                     // Spectator mode and the relive button are cleared first, then every window
                     // is closed, so ReliveGUI opens on an empty stack.
                     SetCanIntoSpectatorMode(false, false);
                    Control.guiManager.CloseAllGUI();
                    ReliveGUI gui = new ReliveGUI();
                    Control.guiManager.OpenGUI(gui);
                }
                break;
            case (int)Control.EventType.EVENT_MENU_SOCILE://世界频道
                {
                	Control.guiManager.OpenGUI(new SocialGUI(1));
                }
                break;
            case (int)Control.EventType.EVENT_COORDINATED:	//副本中组队按钮
                {
                    Control.guiManager.OpenGUI(FubenTaskTrackListGUI.Instance());
                }
                break;
			#endregion
			#region 功能界面按钮
            case (int)Control.EventType.EVENT_HUANSHENG_SKILL://幻剑术
                {
                    // 打开技能界面
                    if (OpenModule(Func.jineng))
                    {
                        // In each feature case, OpenModule has already closed the menu;
                        // CloseAllGUI then clears the window stack so only the new window is
                        // shown.
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(PlayerSkillDataGUI.Instance(0));
                    }                
                }
                break;
            case (int)Control.EventType.EVENT_HUANSHENG_BAG:			//幻装器
                {
                    if (OpenModule(Func.zhuangbei))
                    {
                        Control.guiManager.CloseAllGUI();
                        // Equipment and inventory panels are combined in one FullScreenGUI. The
                        // backpack case below builds the same pair.
                        PlayerEquipGUI eGUI = new PlayerEquipGUI(0, 0);
                        PackageGUI pGUI = new PackageGUI(true);
                        FullScreenGUI fsg = new FullScreenGUI(eGUI, pGUI);
                        Control.guiManager.OpenGUI(fsg);
                    }          
                }
                break;
            case (int)Control.EventType.mEVENT_ACTIVITY://活动
                {
                    if (OpenModule(Func.huodong))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(new ActivityGUI());
                    }                 
                }
                break;
            case (int)Control.EventType.EVENT_BILL://文告
                {
                    if (OpenModule(Func.jiangli))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(new RewardMainGUI());
                    }
                }
                break;
            case (int)Control.EventType.EVENT_SHIFT_NPC:	//NPC
                {
                    if (OpenModule(Func.npc))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(new SignInGUI());
                    }
                }
                break;
            case (int)Control.EventType.EVENT_RANKBOARD:		//排行榜
                {
                    if (OpenModule(Func.paixing))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(new RankBoardGUI(0));
                    }
                }
                break;
            case (int)Control.EventType.EVENT_SETUP:		//系统设置
                {
                    if (OpenModule(Func.xitong))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(new SystemSetupGUI());
                    }
           
                }
                break;
            case (int)Control.EventType.EVENT_PURCHASEAUCTION:		//购买
                {
                    if (OpenModule(Func.jishou))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(new AuctionMainGUI());
                    }
                   
                }
                break;
            case (int)Control.EventType.EVENT_FRIEND:		//好友
                {
                    if (OpenModule(Func.shejiao))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(new SocialGUI(0));
                    }
                }
                break;
            case (int)Control.EventType.EVENT_GENERALGROUP://武将图鉴 
                {
                    if (OpenModule(Func.wujiang))
                    {
                        Control.guiManager.CloseAllGUI();
                        // No window is opened here; after clearing the stack, the action is left
                        // to InitRecommendData.
                        Control.recommendManager.InitRecommendData();
                    }
                   
                }
                break;
            case (int)Control.EventType.EVENT_PLAYER_YUANSHENKONG: //元神空
                {
                    if (OpenModule(Func.yuanshen))
                    {
                        Control.guiManager.CloseAllGUI();
                        // A null spirits list sends the press to the spirit manager. isNeedOpenGUI
                        // is set before Init runs, so the flag is already in place when Init
                        // executes. When the spirits are already present, the window opens
                        // immediately.
                        if (Control.spiritManager.spirits == null)
                        {
                            SpiritManager.isNeedOpenGUI = true;
                            Control.spiritManager.Init();
                        }
                        else
                        {
                            Control.guiManager.OpenGUI(new SpiritGUI());
                        }
                    }
                }
                break;
            case (int)Control.EventType.EVENT_PLAYER_PET://宠物
                {
                    if (OpenModule(Func.shouhu))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(PetGUI.Instance(0));
                    }
                   
                }
                break;
            case (int)Control.EventType.EVENT_TASK://任务
                {
                    if (OpenModule(Func.renwu))
                    {
                        Control.guiManager.CloseAllGUI();
                        // Tabs 1, 2 and 3 are checked in that order, and the first one with a
                        // positive finishTaskCount is opened; tab 0 is the fallback. For example,
                        // counts of 0, 2 and 5 for tabs 1 to 3 open TaskListGUI(2).
                        if (Control.taskManager.finishTaskCount[1] > 0)
                        {
                            Control.guiManager.OpenGUI(new TaskListGUI(1));
                        }
                        else if (Control.taskManager.finishTaskCount[2] > 0)
                        {
                            Control.guiManager.OpenGUI(new TaskListGUI(2));
                        }
                        else if (Control.taskManager.finishTaskCount[3] > 0)
                        {
                            Control.guiManager.OpenGUI(new TaskListGUI(3));
                        }
                        else
                        {
                            Control.guiManager.OpenGUI(new TaskListGUI(0));
                        }
                    }
                }
                break;
            case (int)Control.EventType.EVENT_BACKPACK://背包
                {
                    if (OpenModule(Func.beibao))
                    {
                        // 副本场景不能打开背包
                        if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.OpenPackage))
                        {
                            Control.guiManager.CloseAllGUI();
                            PlayerEquipGUI eGUI = new PlayerEquipGUI(0, 0);
                            PackageGUI pGUI = new PackageGUI(true);
                            FullScreenGUI fsg = new FullScreenGUI(eGUI, pGUI);
                            Control.guiManager.OpenGUI(fsg);
                        }
                    }
                }
                break;
            case (int)Control.EventType.EVENT_STORE:	//商场
                {
                    if (OpenModule(Func.shangcheng))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(new StoreBusinessGUI(true));
                    }
                }
                break;
            case (int)Control.EventType.EVENT_PLAYER_WING:	//橙翅膀系统移植代码
                // No braces: the if governs only the block that follows, and the break ends the
                // case either way.
                if (OpenModule(Func.jiangxingZhiyi))
                {
                    Control.guiManager.CloseAllGUI();
                    Control.guiManager.OpenGUI(WingMainGUI.Instance());
                }
                break;
            case (int)Control.EventType.EVENT_SOUL_JEWEL:	//镇魂神玉
                if (OpenModule(Func.zhenhunShenyu))
                {
                    Control.guiManager.CloseAllGUI();
                    // Even after the gate passes, only an info box with a not-yet-available
                    // message is shown.
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "镇魂神玉暂未开放，敬请期待！", string.Empty, null));
                }
                break;
            case (int)Control.EventType.EVENT_SOUL_LINEN:	//战营
                if (OpenModule(Func.zhanying))
                {
                    Control.guiManager.CloseAllGUI();
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "战营暂未开放，敬请期待！", string.Empty, null));
                }
                break;																
            case (int)Control.EventType.EVENT_GUILD://军团
                {
                    if (OpenModule(Func.juntuan))
                    {
                        Control.guiManager.CloseAllGUI();
                        // Members get GuildGUI with tabs 0 to 3. Players without a guild get the
                        // ranking window with a tip opened right after it.
                        if (GuildManager.IsHasGuild)
                        {
                            Control.guiManager.OpenGUI(new GuildGUI(new int[] { 0, 1, 2, 3 }, (byte)0));
                        }
                        else
                        {
                            Control.guiManager.OpenGUI(new GuildRankGUI());
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您当前没有军团,可从排行榜中加入或创建军团", false));
                        }
                    }
                }
                break;
            case (int)Control.EventType.EVENT_BATTLE://副本
                {
                    if (OpenModule(Func.fuben))
                    {
                        Control.guiManager.CloseAllGUI();
						Control.guiManager.OpenGUI(FubenMapGUI.Instance());
                    }
                }
                break;
                
                
            case (int)Control.EventType.EVENT_SMALLASS://小助手 ==卡牌 
                {
                    if (OpenModule(Func.xiaozhushou))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(new HelperMainGUI(0));
                    }
              
                }
                break;
            case (int)Control.EventType.EVENT_CHALLENGE://兄弟过招
                {
                    if (OpenModule(Func.tiaozhan))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(new ChallengeGUI(0));
                    }
                }
                break;
            case (int)Control.EventType.EVENT_BAG://锦囊
                {
                    if (OpenModule(Func.jinnang))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(new LotteryGUI());
                    }         
                }
                break;
            case (int)Control.EventType.EVENT_PRAY://祈望
                {
                    if (OpenModule(Func.qirang))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(new BlessGUI());
                    }                
                }
                break;
            case (int)Control.EventType.EVENT_DEFENSETOWER://塔防
                {
                    if (OpenModule(Func.tafang))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(ChooseTowerGUI.Instance());
                    }            
                }
                break;
            case (int)Control.EventType.EVENT_LUCK_YOU_GO://答题
                {
                    if (OpenModule(Func.dati))
                    {
                        Control.guiManager.CloseAllGUI();

                        Control.dailyAnswerManager.InitPlayerAnswer();
                    }
                    
                }
                break;
            case (int)Control.EventType.EVENT_CRAZY_HET://无尽塔
                {
                    if (OpenModule(Func.wujinta))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(  ChooseTrialsGUI.Instance());
                    }
                   
                }
                break;
            case (int)Control.EventType.EVENT_SCENE_JJC://竞技场
                {
                    if (OpenModule(Func.jingji))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(new AthleticsMainGUI());
                    }                
                }
                break;
            case (int)Control.EventType.EVENT_QUICKBUY_EQUIP_QIANGHUA:
                {
                    if (OpenModule(Func.zhuangbeiqianghua))
                    {
                        Control.guiManager.CloseAllGUI();
                        EquipStrengthenGUI eGUI = new EquipStrengthenGUI(0, 0);
                        PackageGUI pGUI = new PackageGUI(true);
                        FullScreenGUI fsg = new FullScreenGUI(eGUI, pGUI);
                        Control.guiManager.OpenGUI(fsg);
                    }
                   
                }
                break;
            case (int)Control.EventType.EVENT_QUICKBUY_UPLEVELWEAPON:
                {
                    if (OpenModule(Func.wuqishangren))
                    {
                        Control.guiManager.CloseAllGUI();
                        // The NPC to track depends on which of migrateData[1] and migrateData[2]
                        // matches the current server scene. If neither matches, the windows are
                        // still closed but nothing is tracked. The next two cases and the
                        // pet-manager case use the same pattern.
                        if (Control.sceneManager.migrateData[1].sceneID == SceneManager.serverSceneID)
                        {
                            Control.npcManager.TrackNPC(1610010012);
                        }
                        else if (Control.sceneManager.migrateData[2].sceneID == SceneManager.serverSceneID)
                        {
                            Control.npcManager.TrackNPC(1610020009);
                        }
                    }                        
                }
                break;
            case (int)Control.EventType.EVENT_QUICKBUY_SHIELD:
                {
                    if (OpenModule(Func.fangjushangren))
                    {
                        Control.guiManager.CloseAllGUI();
                        if (Control.sceneManager.migrateData[1].sceneID == SceneManager.serverSceneID)
                        {
                            Control.npcManager.TrackNPC(1610010013);
                        }
                        else if (Control.sceneManager.migrateData[2].sceneID == SceneManager.serverSceneID)
                        {
                            Control.npcManager.TrackNPC(1610020010);
                        }
                    }                  
                }
                break;
            case (int)Control.EventType.EVENT_QUICKBUY_HELM:
                {
                    if (OpenModule(Func.shoushishangren))
                    {
                        Control.guiManager.CloseAllGUI();
                        if (Control.sceneManager.migrateData[1].sceneID == SceneManager.serverSceneID)
                        {
                            Control.npcManager.TrackNPC(1610010014);
                        }
                        else if (Control.sceneManager.migrateData[2].sceneID == SceneManager.serverSceneID)
                        {
                            Control.npcManager.TrackNPC(1610020011);
                        }
                    }      
                }
                break;
            case (int)Control.EventType.EVENT_CONTINUE_LOGIN://连续登陆
                {
                    if (OpenModule(Func.lianxudenglu))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(new HelperMainGUI(1));
                    }
            
                }
                break;
            case (int)Control.EventType.EVENT_QINGGIFT://vip奖励
                {
                    if (OpenModule(Func.vipjiangli))
                    {
                        Control.guiManager.CloseAllGUI();
                        RewardMainGUI rmgui = new RewardMainGUI();

                        // The reward type is set before OpenGUI, so the window opens on that tab:
                        // 2 for this event and 1 for the daily reward event.
                        rmgui.SetShowRewardType(2);
                        Control.guiManager.OpenGUI(rmgui);
                    }
                }
                break;
            case (int)Control.EventType.EVENT_SIGNGIFT://签到奖励
                {
                    if (OpenModule(Func.baifangjiangli))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(new RewardSignInGUI());
                    }
                  
                }
                break;
            case (int)Control.EventType.EVENT_BONUSGIFT://每日奖励
                {
                    if (OpenModule(Func.meirijiangli))
                    {
                        Control.guiManager.CloseAllGUI();
                        RewardMainGUI rmgui = new RewardMainGUI();
                        rmgui.SetShowRewardType(1);
                        Control.guiManager.OpenGUI(rmgui);
                    }

                }
                break;
            case (int)Control.EventType.EVENT_CROCK://七星台
                {
                    if (OpenModule(Func.qixingtai))
                    {
                        // CheckStartState returns -1 to show the not-started tip and 1 to close
                        // all windows. Any other value leaves the screen unchanged.
                        int currentStatus = Control.sevenStarManager.CheckStartState(SceneManager.serverSceneID);
                        if (currentStatus == -1)
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "活动还未开始!", false));
                        }
                        else if (currentStatus == 1)
                        {
                            Control.guiManager.CloseAllGUI();
                        }
                    }
                }
                break;
            case (int)Control.EventType.EVENT_PENETRATEARM://夺宝骑兵
                {
                    if (OpenModule(Func.duobaoqibing))
                    {
                        Control.guiManager.CloseAllGUI();
                        // The body text is the des field of this feature's mols entry, indexed by
                        // its Func value.
                        Control.guiManager.OpenGUI(new ShowInfoGUI(true, mols[(int)Func.duobaoqibing].des, "提示：", null));
                    }
                }
                break;
            case (int)Control.EventType.EVENT_ONEYUANBUY://摇钱树
                {
                    if(OpenModule(Func.yaoqianshu))
                    {
                        Control.guiManager.CloseAllGUI();
			            Control.guiManager.OpenGUI(MoneyTreeGUI.Instance());
                    }
                }
                break;
            case (int)Control.EventType.EVENT_ARENA://竞技场
                {
                    if (OpenModule(Func.leitai))
                    {
                        Control.arenacontestManager.HandleGetArenacontestInfo(true, null);
                    }
                }
                break;
            case (int)Control.EventType.EVENT_WORSHIP://祭祀
                {
                    if (OpenModule(Func.jisi))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(new ShowInfoGUI(true, mols[(int)Func.jisi].des, "提示：", null));
                    }
                }
                break;
            case (int)Control.EventType.EVENT_GUILD_MATCH://龙争虎斗
                {
                    if (OpenModule(Func.longzhenghudou))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(new GuildMatchGUI(MatchEventType.GuildMatch));
                    }
                }
                break;
            case (int)Control.EventType.EVENT_LIMITTOWER://极险塔
                {
                    if (OpenModule(Func.jixianta))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(ChooseLimitTowerGUI.Instance());
                    }
                }
                break;
            case (int)Control.EventType.EVENT_DAILY_LOGIN://仙魔试炼
                {
                    if (OpenModule(Func.xianmoshilian))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.dailyLoginManager.InitTrials();

                    }
                }
                break;
            case (int)Control.EventType.EVENT_MEUN_STAR://星宿
                {
                    if (OpenModule(Func.xingxiu))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.alphardSystemManager.OpenAlphardSystemGUI();
                    }
                }
                break;

            case (int)Control.EventType.EVENT_MOUNT_GUI://坐骑
                {
                    if (OpenModule(Func.zuoqi))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(MountGUI.Instance());
                    }
                }
                break;
            case (int)Control.EventType.EVENT_MEUN_HOME://我的家园
                {
                    if (OpenModule(Func.jiayuan))
                    {
                        // Opens the homeland window for the local player's own id, cast to int.
                        // Unlike most gated cases, it does not call CloseAllGUI first.
                        Control.guiManager.OpenGUI(ChooseHomelandGUI.Instance().SetOwer((int)PlayerManager.player.id));
                    }
                }
                break;
            case (int)Control.EventType.EVENT_MEUN_SHOP:    //设置商店按钮
                {
                    // The empty-shop check applies only after the shop list has been fetched. A
                    // null or empty list shows a notice and returns from SwitchModule outright. If
                    // the list has not been fetched yet, the shop opens anyway.
                    if (Control.homelandManager.HadGetFacilityInShop)
                    {
                        if (Control.homelandManager.FacilityInShop == null 
                            || Control.homelandManager.FacilityInShop.Count < 1)
                        {
                            Control.guiManager.OpenGUI(new ShowInfoGUI(false, "暂未开放,敬请期待!", "提示", null));
                            return;
                        }
                    }
                   Control.guiManager.OpenGUI(FacilityShopGUI.Instance());
                }
                break;
            case (int)Control.EventType.EVENT_MEUN_STORAGE:  //设置仓库按钮
                {
                    // This case and the two after it open their windows with no level gate and
                    // without closing other windows.
                    Control.guiManager.OpenGUI(FacilityWarehouseGUI.Instance());
                }
                break;
            case (int)Control.EventType.EVENT_MEUN_FARMLAND://农田
                {
                    Control.guiManager.OpenGUI(CropLandGUI.Instance());
                }
                break;
            case (int)Control.EventType.EVENT_MEUN_FISHPOND://鱼塘界面
                {
                    Control.guiManager.OpenGUI(FishpondGUI.Instance());
                }
                break;

            case (int)Control.EventType.EVENT_MEUN_RECHARGE://充值大礼
                {
                    if (OpenModule(Func.chongzhijiangli))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.rechargeAwardsManager.Init();
                    }
                }
                break;

            case (int)Control.EventType.EVENT_MEUN_7DAYREWD://7日砸蛋
            {
                if (OpenModule(Func.tianjiecifu))
                {
                    Control.guiManager.CloseAllGUI();
                    Control.guiManager.OpenGUI(new SevenDayRewardGUI());
                }
                break;
            }
            
            case (int)Control.EventType.EVENT_CS_BATTLE://跨服战
                {
                    if (OpenModule(Func.kuafu))
                    {
                        Control.guiManager.CloseAllGUI();
                        Control.guiManager.OpenGUI(new CSBattleActivitiesGUI());
                    }
                }
                break;
            case (int)Control.EventType.EVENT_MEUN_ANIMAL://宠物管理员
                {
                    if (OpenModule(Func.chongwuguanliyuan))
                    {
                        Control.guiManager.CloseAllGUI();
                        if (Control.sceneManager.migrateData[1].sceneID == SceneManager.serverSceneID)
                        {
                            Control.npcManager.TrackNPC(1610010015);
                        }
                        else if (Control.sceneManager.migrateData[2].sceneID == SceneManager.serverSceneID)
                        {
                            Control.npcManager.TrackNPC(1610020014);
                        }
                    }                    
                }
                break;
            case (int)Control.EventType.EVENT_MEUN_FIRSTRECHAGGE: //首充礼包
            {
                if (OpenModule(Func.shouchong))
                {
                    Control.guiManager.CloseAllGUI();
                    // Same manager as the recharge gift case, but with flag 1 instead of the
                    // default Init call.
                    Control.rechargeAwardsManager.Init(flag: 1);
                }
                break;
            }
            case (int)Control.EventType.EVENT_MEUN_WEAPONFORGE: //兵魂及神兵锻造
            {
                if (OpenModule(Func.shenbing))
                {
                    Control.guiManager.CloseAllGUI();
                    Control.guiManager.OpenGUI(new WeaponForgeGUI());
                }
                break;
            }

            #endregion
            #region 非按钮btn	设置宠物攻击类型
            case (int)Control.EventType.EVENT_COMMAND_ATTACK://设置宠物AI
                {
                    // A negative iSelectedEvent skips everything. Values 0 to 2 are sent to the
                    // pet manager as a byte AI type. Values 13 and 14 copy iSelectedAction into
                    // iCurrAction and set the AI type directly on the current pet state. Any other
                    // value does nothing.
                    if (iSelectedEvent >= 0)
                    {
                        switch (iSelectedEvent)
                        {
                            case 0://攻击
                            case 1://防守
                            case 2://防御
                                PlayerManager.petManager.HandleChangeAI(true, (byte)iSelectedEvent);
                                break;
                            case 13://自动攻击主人
                                {
                                    iCurrAction = iSelectedAction;
                                    
                                    // The pet state may not exist, for example when no pet is out,
                                    // so the AI type is set only when currPetState is not null.
                                    if (PetManager.currPetState != null)
                                    {
                                        PetManager.currPetState.SetAiType((EPetAiType)iSelectedEvent);
                                    }
                                }
                                break;
                            case 14://手牵宠物
                                {
                                    iCurrAction = iSelectedAction;
                                    if (PetManager.currPetState != null)
                                    {
                                        PetManager.currPetState.SetAiType((EPetAiType)iSelectedEvent);
                                    }
                                }
                                break;
                        }
                    }
                }
                break;
            case (int)Control.EventType.EVENT_GONGJI://召唤战斗坐骑
                {
                    // Argument 1 summons the mount and 0 recalls it, as the two case comments
                    // show; the wing cases follow the same convention.
                    PlayerManager.mountManager.HandleSummon(true, 1);
                }
                break;
            case (int)Control.EventType.EVENT_XIEXIA://收回战斗坐骑
                {
                    PlayerManager.mountManager.HandleSummon(true, 0);
                }
                break;
            case (int)Control.EventType.EVENT_WING_PHANTASM://召唤战斗翅膀
                {
                    PlayerManager.wingManager.HandleSummon(true, 1);
                }
                break;
            // The recall id is defined as the summon id plus one. A duplicate case label is a
            // compile error in C#, so that value cannot also be another case here.
            case (int)Control.EventType.EVENT_WING_PHANTASM + 1://收回战斗翅膀
                {
                    PlayerManager.wingManager.HandleSummon(true, 0);
                }
                break;
            #endregion
           
            // No level gate here: every window is closed and the festival window opens directly.
            case (int)Control.EventType.EVENT_FESTIVAL_ACTIVITY:
                {
                    Control.guiManager.CloseAllGUI();
                    Control.guiManager.OpenGUI(new FestivalActivityGUI());
                    break;
                }
            case (int)Control.EventType.EVENT_RAISE_ZHANLI://提升战力
                {
                    // Opens on top of the current windows without a gate or CloseAllGUI.
                    Control.guiManager.OpenGUI(new RaiseZhanLiGUI());
                }
                break;
		}
	}
    /// <summary>
    /// 功能入口检查
    /// </summary>
    /// <param name="func">待检查的功能</param>
    public bool OpenModule(Func func)
    {
        // Returns false when the feature's open_level is -1, which blocks it entirely, or when
        // open_level is above the player's level. Each refusal shows a green tip. For example,
        // open_level 30 with iLevel 25 shows "30级开放！" and returns false; iLevel 30 passes. Only on
        // success is the menu closed. mols is indexed by the Func value, so it must have an entry
        // for every Func passed in.
        bool result = true;
        if (mols[(int)func].open_level == -1)
        {
            TipsInfoGUI tip = new TipsInfoGUI(1, 1, "系统暂未开放！", Color.green, false);
            Control.guiManager.OpenGUI(tip);
            result = false;
        }
        else if (mols[(int)func].open_level > PlayerManager.player.iLevel)
        {
            TipsInfoGUI tip = new TipsInfoGUI(1, 1, mols[(int)func].open_level + "级开放！", Color.green, false);
            Control.guiManager.OpenGUI(tip);
            result = false;
        }
        if (result)
        {
            CloseMenu();
        }
        return result;
    }
	
    /// <summary>
    /// 打开菜单
    /// </summary>
    public void ToggleMenuBtn()
	{
        // grow is set on every call. The menu is shown only when it is hidden, and showing it also
        // disables the chat mini window. isMenuShow is never set back to false in this method.
        grow = true;
        if (!isMenuShow)
        {
            ChatSystemGUI.EnableMiniWindow = false;
            isMenuShow = true;
        }
        // Any press of the menu button clears the menu twinkle.
        isNeedDrawMenuTwinkle = false;
	}

    /// <summary>
    /// 关闭菜单
    /// </summary>
    public void CloseMenu()
    {
        // Acts only while isMenuStatus is true, which is a different field from the isMenuShow
        // checked in ToggleMenuBtn; it then calls ToggleMenuBtn, which sets grow again.
        if (isMenuStatus)
            ToggleMenuBtn();
	}
	
    public void SetFoucs(bool ok)
    {
        // Writes the focus flag into the shared gdata object that GetGUIData returns.
        gdata.isFocus = ok;
    }
	
	public bool HideAllUI
    {
        get { return isHideAll; }
        set { isHideAll = value; }
    }
	
	#endregion
	
    #region 显示响应事件
    /// <summary>
    /// 根据事件类型，响应事件
    /// </summary>
    /// <param name="notification">响应的函数事件,Notification类型</param>
    private void ShowNotification(Notification notification)
    {
        // Each case casts the notification's parameters to fixed types; 12014 expects an int, two
        // strings and an int. A parameter of another type makes the cast throw an
        // InvalidCastException. Ids without a case are ignored.
        switch (notification.iEventId)
        {
            //弹出邀请确认提示框
            case 12014:
            {
                Control.playerManager.HandleInvite((int)notification.parameter1, (string)notification.parameter2, (string)notification.parameter3, (int)notification.parameter4, EInvitationType.Team);
                    break;
            }
            //弹出交易确认提示框
            case 13404:
                {
                    BuildBusinessQuestion robj = new BuildBusinessQuestion();
                    // The first parameter is the requester's display text, placed in front of the
                    // question. BuildBusinessQuestion handles the answer.
                    QuestionGUI question = new QuestionGUI((string)notification.parameter1 + "请求与你进行交易，是否同意？", robj);
                    Control.guiManager.OpenGUI(question);
                    break;
                }
            case 12530:
                {
                	// parameter1 is formatted into the message as the number of seconds before the
                	// round starts.
                	TipsInfoGUI tip = new TipsInfoGUI(1, 2, string.Format("还有{0}秒本轮竞技就开始了,还不快回主城参加!", notification.parameter1) , false);
                	Control.guiManager.OpenGUI(tip);
                	break;
                }
            default:
                break;
        }
    }
    #endregion
	public Rect GetMemberChatRect(int index)
    {
        // An index at or past the end of memberBgRects returns an empty Rect instead of throwing.
        // For example, with 4 rects, index 4 returns new Rect().
        if(memberBgRects.Length > index)
            return memberBgRects[index];
        return new Rect();
    }
	
   
    /// <summary>
    /// 画队伍成员
    /// </summary>
    private void DrawMyTeamMemeber(TargetData[] teammate)
    {
        // A null array draws nothing.
        if (teammate == null)
        {
            return; 
        }
 
        // The slot index advances only for members actually drawn, so panels stay packed. For
        // example, with [self, A, null, B], A goes to slot 0 and B to slot 1. Each rect array
        // needs one entry per drawn member.
        int teammeberindex = 0;
        for(int i=0; i<teammate.Length; i++)
        {
            // The local player, empty entries and entries without roleData are skipped.
            if (teammate[i]!=null && teammate[i].lRoleId != PlayerManager.player.id && teammate[i].roleData!=null)
            {
                GUI.DrawTexture(memberBgRects[teammeberindex], texPlayerBG);
     
                // The MP ratio sets the group width, and the bar texture is drawn at full width
                // inside the group, so it is clipped rather than squashed. For example, 300 of 600
                // MP gives 0.5, and the left half of the bar shows.
                float mp_persent = (float)teammate[i].roleData.iCurMP / (float)teammate[i].roleData.iMaxMP;
                GUI.BeginGroup(new Rect(memberMpRects[teammeberindex].x, memberMpRects[teammeberindex].y, memberMpRects[teammeberindex].width * mp_persent, memberMpRects[teammeberindex].height));
                GUI.DrawTexture( new Rect(0,0,memberMpRects[teammeberindex].width , memberMpRects[teammeberindex].height), texMP);
                GUI.EndGroup();
			
                // Same clipping technique as the MP bar, driven by current and maximum HP.
                float hp_persent = (float)teammate[i].roleData.iCurHP / (float)teammate[i].roleData.iMaxHP;
                GUI.BeginGroup(new Rect(memberHpRects[teammeberindex].x, memberHpRects[teammeberindex].y, memberHpRects[teammeberindex].width * hp_persent, memberHpRects[teammeberindex].height));
                GUI.DrawTexture( new Rect(0,0,memberHpRects[teammeberindex].width , memberHpRects[teammeberindex].height), texHP);
                GUI.EndGroup();
			
                // A member without a loaded photo gets no head image, but the rest of the panel is
                // still drawn.
                if (teammate[i].texPhoto != null)
                {
                    GUI.DrawTexture(memberHeadRects[teammeberindex], teammate[i].texPhoto);
                }

                GUI.DrawTexture(memberLevelBgRects[teammeberindex], texLevelBG);
                GUI.Label(memberLevelRects[teammeberindex], "" + teammate[i].roleData.iLevel, CommonText.str14middleStyles[2]);
                GUI.Label(memberNameRects[teammeberindex], teammate[i].strName, CommonText.str14middleStyles[2]);
                // The && short-circuits, so GUI.Button is called only when spectator mode is
                // allowed and isAvatarBody is false; otherwise the panel has no click area at all.
                if (isCanIntoSpectatorMode && !isAvatarBody && GUI.Button(memberClickRects[teammeberindex], "", GUIStyle.none))
                {
                    // Any PlayerMenuGUI already registered under id 123 is closed first, so at
                    // most one such menu is open.
                    PlayerMenuGUI playerGUI = (PlayerMenuGUI)Control.guiManager.FindGUI(123);
                    if (playerGUI != null)
                    {
                        Control.guiManager.CloseGUI(123);
                    }

                    // The menu opens at the top-right corner of the clicked panel. The label array
                    // and the event-id array are parallel, so "视角跟随" maps to
                    // EVENT_SPECTATOR_FOLLOW.
                    Control.guiManager.OpenGUI(new PlayerMenuGUI(((int) (memberClickRects[teammeberindex].x + memberClickRects[teammeberindex].width)),((int) memberClickRects[teammeberindex].y),
                        teammate[i].lRoleId,teammate[i].strName,new string[]{"视角跟随"},new int[]{(int)Control.EventType.EVENT_SPECTATOR_FOLLOW}));
                }
                // Members controlled by AI get an extra flag icon in their slot.
                if (teammate[i].isAiPlayer)
                    GUI.DrawTexture(memberAiFlagRects[teammeberindex], memberAiFlatTex);
                // Incremented only after a member is drawn, keeping the slot index in step with
                // the shown panels.
                teammeberindex++;
            }//end if
        }//end for
    }
}
