/*
 * Draws and drives a mystery shop panel inside a parent pay-activity window, using layout
 * rectangles loaded from a GUI resource. Instance stores the parent's screen offset in
 * TEMP_X/TEMP_Y, Init reads the layout and builds two sliders at that offset, and
 * UpdateSliderControl sizes their scroll ranges from the manager's showItemList and buyItemList.
 * Each frame, Action reads slider input and hides the help popup on outside clicks, while Draw
 * renders a horizontal strip of showItemList and a three-column grid of buyItemList. Buttons route
 * through GUIEvent, which acts only while the panel has focus and input allows. Close frees
 * resources and resets the shop manager.
 */
using UnityEngine;

public class MysteryShopGUI : IGUI
{
	/// <summary>
	/// Single shared instance, created lazily by Instance.
	/// </summary>
	private static MysteryShopGUI mysteryShopGUI;
	
	private GUIResource guiRes;		//GUI界面资源(包括图片、坐标、宽高)
	
	private GuiData gdata;			//界面控制数据
	
	//滑动控制条控件
	private SliderControl sliderControl1;
	private SliderControl sliderControl2;
	private float sliderX1;
	private float sliderY2;
	private float sideWidth1;
	private float sideHeight2;

	/// <summary>
	/// Panel offset in screen coordinates. Init bakes it into the slider rects, and Action
	/// subtracts it from the mouse position to hit-test the panel-local guiRes.rects.
	/// </summary>
	private static int TEMP_X = 0;	//临时横坐标
	private static int TEMP_Y = 0;	//临时纵坐标
	
	//各个物体坐标区域定义
	private float x1, y1, w1, h1, gap1;	//图标
	private float x2, x3, x4, x5, x7, x8, x9;		//文字1、背景图片、物品名称、数量、元宝、购买、图标背景
	private float y2, y3, y4, y5, y7, y8, y9;
	private float w2, w3, w4, w5, w7, w8, w9;
	private float h2, h3, h4, h5, h7, h8, h9;
	private float gap2, gap3;

	//其他
	private int buyItemId;	//购买的物品的ID
	private int tempInt;	//临时物品ID
	private bool isShowDes;
	
    /// <summary>
    /// Parameterless constructor with no access modifier, so it is private and Instance is the only
    /// way to get an object.
    /// </summary>
    MysteryShopGUI()
    {
    }
	
	/// <summary>
	/// Creates the singleton once. Each call with a non-null parent recomputes the offset from the
	/// parent's position plus its SonGUIRect, while null keeps the last offset. It must be called
	/// with the parent before Init, because Init copies the offset into the sliders.
	/// </summary>
	public static MysteryShopGUI Instance(PayActivityMainGUI pam)
	{
		if (mysteryShopGUI == null)
		{
			mysteryShopGUI = new MysteryShopGUI();
		}
		if (null != pam)
		{
			TEMP_X = pam.GetGUIData().x + (int)pam.SonGUIRect.x;
			TEMP_Y = pam.GetGUIData().y + (int)pam.SonGUIRect.y;
		}
		return mysteryShopGUI;
	}
   
	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_MysteryShopGUI;
		guiRes = new GUIResource("MysteryShopGUI", true, 0, 0);
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		
		//坐标、宽高、坐标间隔
		x1 = guiRes.rects[18].x - guiRes.rects[17].x;
		y1 = guiRes.rects[18].y - guiRes.rects[17].y;
		w1 = guiRes.rects[8].width;
		h1 = guiRes.rects[8].height;
		gap1 = guiRes.rects[18].width;
		
		// The grid-cell parts below are stored relative to the grid area rects[19], so every cell
		// can be placed by adding only column and row steps.
		x2 = guiRes.rects[21].x - guiRes.rects[19].x;
		y2 = guiRes.rects[21].y - guiRes.rects[19].y;
		w2 = guiRes.rects[21].width;
		h2 = guiRes.rects[21].height;
		
		x3 = guiRes.rects[28].x - guiRes.rects[19].x;
		y3 = guiRes.rects[28].y - guiRes.rects[19].y;
		w3 = guiRes.rects[28].width;
		h3 = guiRes.rects[28].height;
		
		x4 = guiRes.rects[22].x - guiRes.rects[19].x;
		y4 = guiRes.rects[22].y - guiRes.rects[19].y;
		w4 = guiRes.rects[22].width;
		h4 = guiRes.rects[22].height;
		
		x5 = guiRes.rects[24].x - guiRes.rects[19].x;
		y5 = guiRes.rects[24].y - guiRes.rects[19].y;
		w5 = guiRes.rects[24].width;
		h5 = guiRes.rects[24].height;
		
		x7 = guiRes.rects[4].x - guiRes.rects[19].x;
		y7 = guiRes.rects[4].y - guiRes.rects[19].y;
		w7 = guiRes.rects[4].width;
		h7 = guiRes.rects[4].height;
		
		x8 = guiRes.rects[27].x - guiRes.rects[19].x;
		y8 = guiRes.rects[27].y - guiRes.rects[19].y;
		w8 = guiRes.rects[27].width;
		h8 = guiRes.rects[27].height;
		
		x9 = guiRes.rects[48].x - guiRes.rects[19].x;
		y9 = guiRes.rects[48].y - guiRes.rects[19].y;
		w9 = guiRes.rects[48].width;
		h9 = guiRes.rects[48].height;
		
		// Column step (gap2) and row step (gap3) of the three-column grid.
		gap2 = guiRes.rects[20].width;
		gap3 = guiRes.rects[20].height;

		//横条和竖条初始化
		Control.mysteryShopManager.Init(true, null);
		// Slider rects are shifted by the panel offset so that their input hit-tests match screen
		// positions.
		sliderControl1 = new SliderControl(new Rect(guiRes.rects[17].x + TEMP_X, guiRes.rects[17].y + TEMP_Y, guiRes.rects[17].width, guiRes.rects[17].height), Control.inputManager);
		sliderControl2 = new SliderControl(new Rect(guiRes.rects[19].x + TEMP_X, guiRes.rects[19].y + TEMP_Y, guiRes.rects[19].width, guiRes.rects[19].height), Control.inputManager);

		// Shared frame textures are loaded here and released by the matching false calls in Free.
		CommonTexture2.LoadPropsColorBGSquare(true);
		CommonTexture2.LoadPropsBGSquare(true);
	}
	
	//滑动条设置
	public void UpdateSliderControl()
	{
		//横滑动
		sliderX1 = 0.0f;
		// Resets the strip to its start and sets the scrollable width to one icon step per item,
		// e.g. 5 items with a step of 80 give 400.
		sideWidth1 = Control.mysteryShopManager.showItemList.Count * guiRes.rects[18].width;
		
		//竖滑动
		sideHeight2 = ((Control.mysteryShopManager.buyItemList.Count + 2) / 3) * guiRes.rects[20].height;
		sliderControl2.SlideToTop();
	}
   
	/// <summary>
	/// Releases resources and nulls the fields, which makes the null checks in Action and Draw skip
	/// all work. Open dereferences gdata, so Init must run again before the panel is reopened.
	/// </summary>
	public void Free()
	{
		if (guiRes != null)
		{
			guiRes.Free();
			guiRes = null;
		}
		gdata = null;
		
		sliderControl1 = null;
		sliderControl2 = null;

		CommonTexture2.LoadPropsColorBGSquare(false);
		CommonTexture2.LoadPropsBGSquare(false);
		
		Control.mysteryShopManager.Reset();
	}
	
	//开启界面，激活数据
	public void Open()
	{
		gdata.isShow = true;
	}
	
	//关闭界面，清除数据，释放内存
	public void Close()
	{
		gdata.isShow = false;
		Free();
	}
	
	//实现输入和逻辑控制
	public void Action()
	{
		//上滑动横条
		if (null != sliderControl1 && null != gdata && gdata.isFocus)
		{
			// The slider's value becomes the x offset of the inner strip group in ShowArea.
			sliderX1 = sliderControl1.SliderLeftRight(sideWidth1, 0.0f);
		}

		//上滑动竖条
		if (null != sliderControl2 && null != gdata && gdata.isFocus)
		{
			sliderY2 = sliderControl2.SliderUpDown(sideHeight2, 0.0f);
		}

		//判断物品说明是否显示
		if (null != gdata && gdata.isFocus && Control.inputManager.GetMouseButtonDown(0))
		{
			// Converts the mouse position to panel-local coordinates so it can be compared with
			// guiRes.rects.
			Vector2 vec = new Vector2(Control.inputManager.GetPosition().x - TEMP_X, Control.inputManager.GetPosition().y - TEMP_Y);
			// A click outside the help area (rects[40]) and outside the help button (rects[1])
			// closes the popup. Because the help button is excluded, the click that opens the
			// popup does not also clear it.
			if (!guiRes.rects[40].Contains(vec))
			{
				if (!guiRes.rects[1].Contains(vec))
				{
					isShowDes = false;
				}
			}
		}
	}
	
	//输出重绘函数
	public void Draw()
	{
		if (null != gdata && gdata.isShow)
		{
			ShowArea();
		}
	}

	//具体显示界面
	void ShowArea()
	{
		//整体界面
		GUI.DrawTexture(guiRes.rects[126], guiRes.images[126]);
		GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
		
		//背包按钮
		if (GUI.Button(guiRes.rects[95], "背包", CommonStyle.buttonStyle2))
		{
			isShowDes = false;
			GUIEvent(1);
			return;
		}
		
		//说明按钮
		if (GUI.Button(guiRes.rects[1], "说明", CommonStyle.buttonStyle2))
		{
			GUIEvent(2);
		}

		//金钱、银票、元宝
		GUI.Label(guiRes.rects[5], PlayerManager.player.iGold.ToString(), CommonText.str16leftStyles[(int)TextColor.white]);
		GUI.Label(guiRes.rects[6], PlayerManager.player.iYinPiao.ToString(), CommonText.str16leftStyles[(int)TextColor.white]);
		GUI.Label(guiRes.rects[7], PlayerManager.player.iIngot.ToString(), CommonText.str16leftStyles[(int)TextColor.white]);
		
		//横向背景条
		GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);
		GUI.DrawTexture(guiRes.rects[13], guiRes.images[13]);
		GUI.DrawTexture(guiRes.rects[14], guiRes.images[14]);

		//滚动轴说明
		GUI.Label(guiRes.rects[36], MysteryShopManager.desc, CommonText.str18middleStyles[(int)TextColor.white]);
		
		//开始横滑动条
		GUI.BeginGroup(guiRes.rects[17]);
		GUI.BeginGroup(new Rect(sliderX1, 0.0f, sideWidth1 + guiRes.rects[17].width, guiRes.rects[17].height));
		
		//横滑动条
		if (Control.mysteryShopManager.showItemList != null)
		{
			for (int i = 0; i < Control.mysteryShopManager.showItemList.Count; i++)
			{
				Rect rect = new Rect(x1 + i * gap1, y1, w1, h1);
				GUI.DrawTexture(rect, CommonTexture2.PropsBGSquare);
				GUI.DrawTexture(rect, Control.mysteryShopManager.showItemList[i].propsTexture);
				// Only quality 1 to 7 gets a coloured frame, indexed by the quality value; other
				// values draw no frame.
				if (Control.mysteryShopManager.showItemList[i].quality > 0 && Control.mysteryShopManager.showItemList[i].quality <= 7)
				{
					if (Control.mysteryShopManager.showItemList[i].quality < 5)
					{
						GUI.DrawTexture(rect, CommonTexture2.PropsColorBGSquare[(int)Control.mysteryShopManager.showItemList[i].quality]);
					}
					else if (Control.mysteryShopManager.showItemList[i].quality >= 5)
					{
						GUI.DrawTexture(rect, CommonTexture2.PropsColorBGSquare[(int)Control.mysteryShopManager.showItemList[i].quality]);
					}
				}
				// An invisible button over the icon stores the item id for event 5, which opens
				// the item info window.
				if (GUI.Button(rect, "", GUIStyle.none))
				{
					tempInt = Control.mysteryShopManager.showItemList[i].itemId;
					GUIEvent(5);
				}
			}
		}
		// The inner group is closed first, so the arrows are drawn in viewport coordinates and do
		// not scroll.
		GUI.EndGroup();
		
		//画横向滑动控件
		if (null != sliderControl1)
		{
			sliderControl1.DrawFlashingArrow(true);
		}
		
		GUI.EndGroup();
		//完成横滑动条
		
		//开始竖滑动条
		GUI.BeginGroup(guiRes.rects[19]);
		// Same clipping scheme as the strip, shifted vertically by sliderY2 with the height
		// extended by sideHeight2.
		GUI.BeginGroup(new Rect(0.0f, sliderY2, guiRes.rects[19].width, guiRes.rects[19].height + sideHeight2));

		//竖滑动条
		if (Control.mysteryShopManager.buyItemList != null)
		{
			// i is the item index, k = i / 3 is the row, and j cycles through columns 0 to 2. For
			// example, i = 4 gives row 1, column 1.
			for (int i = 0, j = 0; i < Control.mysteryShopManager.buyItemList.Count; i++)
			{
				int k = i / 3;
				
				Rect rect9 = new Rect(x9 + j * gap2, y9 + k * gap3, w9, h9);
				GUI.DrawTexture(rect9, guiRes.images[48]);
				
				Rect rect2 = new Rect(x2 + j * gap2, y2 + k * gap3, w2, h2);
				Rect rect3 = new Rect(x3 + j * gap2, y3 + k * gap3, w3, h3);
				Rect rect4 = new Rect(x4 + j * gap2, y4 + k * gap3, w4, h4);
				Rect rect5 = new Rect(x5 + j * gap2, y5 + k * gap3, w5, h5);
				Rect rect7 = new Rect(x7 + j * gap2, y7 + k * gap3, w7, h7);
				Rect rect8 = new Rect(x8 + j * gap2, y8 + k * gap3, w8, h8);
				
				GUI.DrawTexture(rect2, CommonTexture2.PropsBGSquare);
				GUI.DrawTexture(rect2, Control.mysteryShopManager.buyItemList[i].propsTexture);
				if (Control.mysteryShopManager.buyItemList[i].quality > 0 && Control.mysteryShopManager.buyItemList[i].quality <= 7)
				{
					if (Control.mysteryShopManager.buyItemList[i].quality < 5)
					{
						GUI.DrawTexture(rect2, CommonTexture2.PropsColorBGSquare[(int)Control.mysteryShopManager.buyItemList[i].quality]);
					}
					else if (Control.mysteryShopManager.buyItemList[i].quality >= 5)
					{
						GUI.DrawTexture(rect2, CommonTexture2.PropsColorBGSquare[(int)Control.mysteryShopManager.buyItemList[i].quality]);
					}
				}
				if (GUI.Button(rect2, "", GUIStyle.none))
				{
					tempInt = Control.mysteryShopManager.buyItemList[i].itemId;
					GUIEvent(5);
				}
				GUI.DrawTexture(rect3, guiRes.images[2]);
				GUI.Label(rect3, Control.mysteryShopManager.buyItemList[i].strName, CommonText.str14middleStyles[(int)TextColor.white]);
				GUI.Label(rect4, "数量", CommonText.str14leftStyles[(int)TextColor.white]);
				GUI.Label(rect5, Control.mysteryShopManager.buyItemList[i].count.ToString(), CommonText.str14leftStyles[(int)TextColor.white]);
				// Price text is the reward name indexed by costType, followed by the amount.
				GUI.Label(rect7, PackageManager.strEnumReward[(int)Control.mysteryShopManager.buyItemList[i].costType] + " " + Control.mysteryShopManager.buyItemList[i].costCount, CommonText.str14leftStyles[(int)TextColor.white]);
				
				// A bought item shows a gray button whose click is ignored.
				if (Control.mysteryShopManager.buyItemList[i].buyFlag == 1)
				{
					GUI.Button(rect8, "已购买", CommonStyle.buttonGrayStyle2);
				}
				else
				{
					if (GUI.Button(rect8, "购买", CommonStyle.buttonStyle2))
					{
						// Purchases are ignored while the help popup is open.
						if (isShowDes == false)
						{
							buyItemId = Control.mysteryShopManager.buyItemList[i].id;
							GUIEvent(3);
						}
					}
				}

				// Wraps the column after the third cell, keeping j in step with i % 3.
				if (j >= 2)
				{
					j = 0;
				}
				else
				{
					j++;
				}
			}
		}
		GUI.EndGroup();
		
		//画竖向滑动控件
		if (null != sliderControl2)
		{
			sliderControl2.DrawFlashingArrow(false);
		}
		
		GUI.EndGroup();	//结束竖滑动条
		
		//倒计时环境
		if (null != Control.mysteryShopManager.msTimer)
		{
			GUI.Label(guiRes.rects[25],  "刷新倒计时：<color=" + Utils.ColorToHex(CommonText.textColors[(int)TextColor.yellow]) + ">" + Utils.TimeFormate(Control.mysteryShopManager.msTimer.GetSurplusTime(), true) + "</color>", CommonText.str16middleStyles[(int)TextColor.white]);
		}
		else
		{
			GUI.Label(guiRes.rects[25], "刷新倒计时：<color=" + Utils.ColorToHex(CommonText.textColors[(int)TextColor.yellow]) + ">00:00:00</color>", CommonText.str16middleStyles[(int)TextColor.white]);
		}
		
		//刷新按钮
		if (null != Control.mysteryShopManager.msTimer && Control.mysteryShopManager.msTimer.GetSurplusTime() <= 60)
		{
			GUI.Button(guiRes.rects[108], "刷新", CommonStyle.buttonGrayStyle2);
		}
		else
		{
			if (GUI.Button(guiRes.rects[108], "刷新", CommonStyle.buttonStyle2))
			{
				isShowDes = false;
				GUIEvent(4);
			}
		}

		//神秘商店说明
		if (isShowDes)
		{
			GUI.DrawTexture(guiRes.rects[29], guiRes.images[29]);
			
			GUI.DrawTexture(guiRes.rects[111], guiRes.images[111]);
			GUI.DrawTexture(guiRes.rects[112], guiRes.images[112]);
			GUI.DrawTexture(guiRes.rects[113], guiRes.images[113]);
			GUI.DrawTexture(guiRes.rects[115], guiRes.images[115]);
			GUI.DrawTexture(guiRes.rects[30], guiRes.images[30]);
			GUI.DrawTexture(guiRes.rects[117], guiRes.images[117]);
			
			GUI.Label(guiRes.rects[120], "1、神秘商店每隔一段时间会自动更新；", CommonText.str18leftStyles[(int)TextColor.white]);
			GUI.Label(guiRes.rects[32], "2、神秘商店会对每件商品分级，每次上架必然有一件以上的", CommonText.str18leftStyles[(int)TextColor.white]);
			GUI.Label(guiRes.rects[33], "物品品质大于<color=blue>蓝色</color>；", CommonText.str18leftStyles[(int)TextColor.white]);
			GUI.Label(guiRes.rects[34], "3、玩家可以点击<color=lime>刷新</color>按钮催促店员将所有物品下架并重新上架", CommonText.str18leftStyles[(int)TextColor.white]);
			GUI.Label(guiRes.rects[35], "4、当刷新倒计时小于<color=lime>1分钟</color>，神秘商店将不理会您的催促；", CommonText.str18leftStyles[(int)TextColor.white]);
			GUI.DrawTexture(guiRes.rects[118], guiRes.images[118]);
			GUI.Label(guiRes.rects[37], string.Format("5、每个角色每天有<color=lime>{0}</color>次刷新机会。", MysteryShopManager.refreshCount), CommonText.str18leftStyles[(int)TextColor.white]);
			GUI.Label(guiRes.rects[38], "新的物品，当然这需要玩家付出某些<color=red>代价</color>；", CommonText.str18leftStyles[(int)TextColor.white]);
			GUI.Label(guiRes.rects[39], "说明：", CommonText.str22leftStyles[(int)TextColor.black]);
			GUI.DrawTexture(guiRes.rects[114], guiRes.images[114]);
		}
	}
   
	public GuiData GetGUIData()
	{
		return gdata;
	}
	
	//本界面事件
	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		if (!gdata.isFocus || !Control.inputManager.GetState())
		{
			return ;
		}
		
		switch (eventType)
		{
			case 1:
				Control.fightGUI.SwitchModule((int)Control.EventType.EVENT_BACKPACK);
				break;
			case 2:
				isShowDes = true;
				break;
			case 3:
				Control.mysteryShopManager.BuyItem(true, buyItemId);
				break;
			case 4:
				RefreshBtn();
				break;
			case 5:
				Control.guiManager.OpenGUI(new PropsInfoGUI(tempInt));
				break;
		}
	}
	
	//刷新
	private void RefreshBtn()
	{
		if (MysteryShopManager.curRefreshCount < MysteryShopManager.refreshCount)	//没达到上限次数
		{
			if (MysteryShopManager.curRefreshCount <= MysteryShopManager.discountCount)	//达到折扣次数
			{
				QuestionGUI questionGUI = new QuestionGUI(string.Format("是否花费【<color=lime>{0}</color>】<color=green>{1}</color><color=red>(折扣价)</color>刷新一次?\n今天已刷新<color=green>{2}</color>次！", MysteryShopManager.discountCostCount, PackageManager.strEnumReward[(int)MysteryShopManager.discountCostType], MysteryShopManager.curRefreshCount), new MysteryShopQuestion(0), null);
				Control.guiManager.OpenGUI(questionGUI);				
			}
			else
			{
				QuestionGUI questionGUI = new QuestionGUI(string.Format("是否花费【<color=lime>{0}</color>】<color=red>{1}</color><color=red>(非折扣价)</color>刷新一次?\n今天已刷新<color=green>{2}</color>次！", MysteryShopManager.costCount, PackageManager.strEnumReward[(int)MysteryShopManager.costType], MysteryShopManager.curRefreshCount), new MysteryShopQuestion(0), null);
				Control.guiManager.OpenGUI(questionGUI);
			}
		}
		else
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "刷新次数已用完", Color.red, false));
		}
	}
	   
	/// <summary>
	/// Passes focus on to both sliders, so they stop taking input when the panel loses focus.
	/// </summary>
	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
		if (sliderControl1 != null)
		{
			sliderControl1.SetFoucs(ok);
		}
		if (sliderControl2 != null)
		{
			sliderControl2.SetFoucs(ok);
		}
	}
	
	/// <summary>
	/// Always returns 0.
	/// </summary>
	public int CurrentClickButton()
	{
		return 0;
	}
	
	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}
}
