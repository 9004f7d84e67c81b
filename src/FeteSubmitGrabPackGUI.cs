/*
 * Shows the stamina-pack grab panel inside a parent sacrifice window: a grab countdown, sacrifice
 * and devotion counters, a scrollable list of packs from FeteManager.libaos, and a help overlay.
 * Init must run before Open, Action, Draw or GUIEvent, because it creates gdata and guiRes and
 * measures row spacing, screen offsets and the slider. Each frame, Action recomputes the scroll
 * height and splits every timer into hours, minutes and seconds. Draw only reads those values. Row
 * buttons store the chosen pack id in sendLibaoId and go through GUIEvent, which either asks
 * FeteManager to grab the pack or opens a confirmation for a paid speed-up.
 */
using System;
using UnityEngine;

/// <summary>
/// 体力礼包
/// </summary>
public class FeteSubmitGrabPackGUI : IGUI
{
	private GuiData gdata;
	private GUIResource guiRes;

	/// <summary>
	/// Vertical step between list rows, measured from the top of the list area rects[2] to the
	/// bottom of rects[5]. Row i is drawn at its template y plus gapHeight * i.
	/// </summary>
	private float gapHeight;
	private int currentclientbtnIndex = -1;

	private FeteSubmitGUI fsGUI;
	private int hour;
	private int min;
	private int sec;

	private GUIStyle fastBtnStyle;
	
	/// <summary>
	/// Pack id of the last row button pressed. It is set just before GUIEvent, which reads it for
	/// the grab and speed-up cases.
	/// </summary>
	private int sendLibaoId;

    private SliderControl sliderControl;
    private float sliderY;
    private float sideHeight;

    /// <summary>
    /// Screen offset of this panel: the parent window position plus its SonGUIRect. It converts
    /// between screen coordinates (slider, tempRect, mouse) and the local coordinates Draw uses.
    /// </summary>
    private int TEMP_X;
    private int TEMP_Y;

    /// <summary>
    /// Offsets of a row's label, timer or grab button, and speed button relative to rects[2]. They
    /// are relative because rows are drawn inside a group that starts at that rect.
    /// </summary>
    private float x1, y1, x2, y2, x3, y3;

    /// <summary>
    /// True while the help overlay is shown. Row buttons ignore clicks while it is set, and a click
    /// outside tempRect clears it.
    /// </summary>
    private bool isShowDes = false;
    private Rect tempRect;

	public FeteSubmitGrabPackGUI(FeteSubmitGUI fsGUI)
	{
		this.fsGUI = fsGUI;
        if (!FeteManager.isGetTili)
			Control.feteManager.GetLibaoInfo(true, null);
	}

	public void Open()
	{
		gdata.isShow = true;
	}

	public void Init()
	{
		gdata = new GuiData();
		gdata.id = GUIDef.GUI_FeteSubmitGrabPackGUI;
        guiRes = new GUIResource("FeteSubmitGrabPackGUI", true, 0, 0);
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;

		// Example: if rects[2].y is 100 and rects[5] has y 110 and height 40, gapHeight is 50, so
		// the third row (index 2) sits 100 pixels below the first.
		gapHeight = guiRes.rects[5].height + guiRes.rects[5].y - guiRes.rects[2].y;
			
		// 按钮样式赋值
		fastBtnStyle = new GUIStyle();
		fastBtnStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_jiasu_up", typeof(Texture2D));// 0 按钮正常状态底图
		fastBtnStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_jiasu_down", typeof(Texture2D));// 0 按钮按下状态底图
		fastBtnStyle.alignment = TextAnchor.MiddleCenter;
		// 把按钮上的字换成居中
		
        TEMP_X = fsGUI.GetGUIData().x + (int)(fsGUI.SonGUIRect.x);
        TEMP_Y = fsGUI.GetGUIData().y + (int)(fsGUI.SonGUIRect.y);
        x1 = guiRes.rects[4].x - guiRes.rects[2].x;
        y1 = guiRes.rects[4].y - guiRes.rects[2].y;
        x2 = guiRes.rects[182].x - guiRes.rects[2].x;
        y2 = guiRes.rects[182].y - guiRes.rects[2].y;
        x3 = guiRes.rects[36].x - guiRes.rects[2].x;
        y3 = guiRes.rects[36].y - guiRes.rects[2].y;
		
        // The slider gets the list area in screen space, shifted by TEMP_X and TEMP_Y, since it
        // works with input positions from Control.inputManager.
        sliderControl = new SliderControl(new Rect(guiRes.rects[2].x + TEMP_X, guiRes.rects[2].y + TEMP_Y, guiRes.rects[2].width, guiRes.rects[2].height), Control.inputManager, 12f);
        // Initial scroll range from the pack count at Init; Action refreshes it as libaos changes
        // size.
        sideHeight = FeteManager.libaos.Count * gapHeight;

        // Kept in screen space so Action can test it directly against the mouse position.
        tempRect = new Rect(guiRes.rects[20].x + TEMP_X, guiRes.rects[20].y + TEMP_Y, guiRes.rects[20].width, guiRes.rects[20].height);
	}

	public void Close()
	{
		// After Close, gdata is null, so Draw shows nothing, and Open, SetFoucs or GUIEvent would
		// hit a null reference until Init runs again.
		gdata = null;
		if (guiRes != null) {
			guiRes.Free();
			guiRes = null;
		}
	}

	public void Action()
	{
        // Recomputed every frame so that adding or removing packs changes the scroll range.
        // sliderY is the vertical offset Draw applies to the list content.
        sideHeight = FeteManager.libaos.Count * gapHeight;
        sliderY = sliderControl.SliderUpDown(sideHeight, 0, false);
		
		if (Control.feteManager.fgtTimer != null) {
			// Splits the remaining seconds: 3725 gives hour 1, min 62 % 60 = 2 and sec 5, shown as
			// 01:02:05.
			hour = Control.feteManager.fgtTimer.GetSurplusTime() / 3600;
			min = (Control.feteManager.fgtTimer.GetSurplusTime() / 60) % 60;
			sec = Control.feteManager.fgtTimer.GetSurplusTime() % 60;
		}

        // Each pack with its own timer lt gets the same split stored on the pack. Packs without lt
        // keep their old fields, and Draw shows a grab button for them instead.
        foreach (int k in FeteManager.libaos.Keys)
        {
            LiBao lb = FeteManager.libaos[k];
            if (lb.lt != null)
            {
                lb.hour = lb.lt.GetSurplusTime() / 3600;
                lb.min = (lb.lt.GetSurplusTime() / 60) % 60;
                lb.sec = lb.lt.GetSurplusTime() % 60;
            }
        }

        // Any left click outside tempRect while the panel is focused hides the help overlay.
        // Clicks inside it leave the overlay open.
        if (gdata != null && gdata.isFocus && Control.inputManager.GetMouseButtonDown(0))
        {
            Vector2 pos = Control.inputManager.GetPosition();
            if (!tempRect.Contains(pos))
            {
                isShowDes = false;
            }
        }
	}
	
	public void Draw()
	{
        // Window is drawn inside the parent's drawing rather than through GUI.Window, so its rects
        // are in the parent's local coordinates.
        if (gdata != null && gdata.isShow)
		{
            this.Window();			
		}
	}

	private void Window()
	{
		// 背景统一化
		GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
		GUI.DrawTexture(guiRes.rects[25], guiRes.images[25]);
		GUI.DrawTexture(guiRes.rects[47], guiRes.images[47]);
		GUI.DrawTexture(guiRes.rects[49], guiRes.images[49]);
		GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);
		
		GUI.DrawTexture(guiRes.rects[52], guiRes.images[52]);
		GUI.DrawTexture(guiRes.rects[53], guiRes.images[53]);
		GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
		GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
		GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);
        GUI.DrawTexture(guiRes.rects[26], guiRes.images[26]);
        // Skipping when zongdengji is 0 avoids a division by zero. Otherwise the group width is
        // the level ratio times the bar width, and the group clips the full-size texture drawn
        // inside it.
        if (FeteManager.zongdengji != 0)
        {
            GUI.BeginGroup(new Rect(guiRes.rects[27].x, guiRes.rects[27].y, FeteManager.shengdan_dengji / FeteManager.zongdengji * guiRes.rects[27].width, guiRes.rects[27].height));
            GUI.DrawTexture(new Rect(0, 0, guiRes.rects[27].width, guiRes.rects[27].height), guiRes.images[27]);
            GUI.EndGroup();
        }
        GUI.DrawTexture(guiRes.rects[236], guiRes.images[236]);
		GUI.Label(guiRes.rects[28], "抢夺剩余时间：", CommonText.str18middleStyles[0]);
		
		// Before grabbing has started, the not-started text replaces the timer.
		if (FeteManager.isGetTili)
			GUI.Label(guiRes.rects[1], string.Format("{0:00}", hour) + ":" + string.Format("{0:00}", min) + ":" + string.Format("{0:00}", sec), CommonText.str18middleStyles[9]);
		else
			GUI.Label(guiRes.rects[1], "活动未开始", CommonText.str18middleStyles[9]);
		
		GUI.DrawTexture(guiRes.rects[237], guiRes.images[236]);
		GUI.DrawTexture(guiRes.rects[79], guiRes.images[79]);
		GUI.DrawTexture(guiRes.rects[29], guiRes.images[79]);
		GUI.DrawTexture(guiRes.rects[30], guiRes.images[79]);
		
		if (GUI.Button(guiRes.rects[40], "?", CommonStyle.buttonStyle2))
		{
            GUIEvent((int)EnumFeteButton.FGBP_DESBTN);
		}
		
		// While grabbing is open, the refresh button is drawn gray and its click is ignored.
		// Otherwise a click requests the pack info again.
		if (FeteManager.isGetTili)
			GUI.Button(guiRes.rects[8], "刷新", CommonStyle.buttonGrayStyle2);
		else
		{
			if (GUI.Button(guiRes.rects[8], "刷新", CommonStyle.buttonStyle2))
			{
				Control.feteManager.GetLibaoInfo(true, null);
			}
		}
		
        GUI.Label(guiRes.rects[3], "可抢体力类型为：", CommonText.str18middleStyles[14]);
		GUI.Label(guiRes.rects[18], "今日祭祀次数：", CommonText.str18middleStyles[14]);
		
        GUI.DrawTexture(guiRes.rects[23], guiRes.images[23]);
        // Shows the used count over the total: a total of 5 with 2 remaining gives "3/5", with
        // "/5" in lime.
        GUI.Label(guiRes.rects[19], (FeteManager.jie_zong_cishu - FeteManager.jie_shengyu_cishu).ToString() + "<color=lime>/" + FeteManager.jie_zong_cishu + "</color>", CommonText.str18middleStyles[2]);
		
        GUI.Label(guiRes.rects[21], "我的虔诚度：", CommonText.str18middleStyles[14]);
        GUI.DrawTexture(guiRes.rects[22], guiRes.images[23]);
		GUI.Label(guiRes.rects[24], PlayerManager.player.iQianCheng.ToString(), CommonText.str18middleStyles[2]);

        // The outer group clips to the list area. The inner group shifts the content by sliderY
        // and is taller by sideHeight, so rows below the visible area can scroll into view.
        GUI.BeginGroup(guiRes.rects[2]);
        GUI.BeginGroup(new Rect(0, sliderY, guiRes.rects[2].width, guiRes.rects[2].height + sideHeight));
        if (FeteManager.libaos != null)
        {
            int index = 0;
            foreach (LiBao libao in FeteManager.libaos.Values)
            {
                GUI.Label(new Rect(x1, y1 + gapHeight * index, guiRes.rects[4].width, guiRes.rects[4].height),
                    string.Format("体力<color=lime>{0}</color>，需<color=lime>{1}</color>虔诚", libao.tili, libao.xiaohao_gongxian), CommonText.str18rightStyles[2]);

                // 剩余时间小于0时则显示抢体力，未抢完状态时显示加速
                if (Control.feteManager.fgtTimer != null && libao.lt != null)
                {
                    // The pack has its own running timer, so its countdown and a speed-up button
                    // are shown in place of the grab button.
                    GUI.Label(new Rect(x2, y2 + gapHeight * index, guiRes.rects[182].width, guiRes.rects[182].height), 
                            string.Format("{0:00}", libao.hour) + ":" + string.Format("{0:00}", libao.min) + ":" + string.Format("{0:00}", libao.sec), CommonText.str18middleStyles[9]);

                    // The !isShowDes test runs after GUI.Button, so the button is still drawn but
                    // does nothing while the overlay is open.
                    if (GUI.Button(new Rect(x3, y3 + gapHeight * index, guiRes.rects[36].width, guiRes.rects[36].height), string.Empty, fastBtnStyle)
                        && !isShowDes)
                    {
                        sendLibaoId = libao.id;
                            GUIEvent((int)EnumFeteButton.FGBP_SPEED);
                    }
                }
                else
                    if (Control.feteManager.fgtTimer != null)
                    {
                        // With the global timer running and no pack timer, grab is offered.
                        // Without a global timer, a gray grab button is drawn and its click is
                        // ignored.
                        if (GUI.Button(new Rect(x2, y2 + gapHeight * index, guiRes.rects[182].width, guiRes.rects[182].height), "抢体力", CommonStyle.buttonStyle2)
                            && !isShowDes)
                        {
                            sendLibaoId = libao.id;
                            GUIEvent((int)EnumFeteButton.FGBP_GRAB);
                        }
                    }
                else
                    GUI.Button(new Rect(x2, y2 + gapHeight * index, guiRes.rects[182].width, guiRes.rects[182].height), "抢体力", CommonStyle.buttonGrayStyle2);

                index++;
            }
        }
        GUI.EndGroup();

        GUI.EndGroup();
        // The bar rect comes back in screen space, so TEMP_X and TEMP_Y are subtracted to place it
        // in this panel's local coordinates.
        if (sliderControl.IsNeedDrawBar)
        {
            GUI.Label(new Rect(sliderControl.SliderBarRect().x - TEMP_X, sliderControl.SliderBarRect().y - TEMP_Y,
                               sliderControl.SliderBarRect().width, sliderControl.SliderBarRect().height),
                      string.Empty, CommonStyle.sliderBarStyle2);
        }

        // Drawn after the list and the slider bar so the overlay lies on top of them.
        if (isShowDes)
        {
            GUI.DrawTexture(guiRes.rects[6], guiRes.images[46]);
            GUI.DrawTexture(guiRes.rects[111], guiRes.images[47]);
            GUI.DrawTexture(guiRes.rects[112], guiRes.images[49]);
            GUI.DrawTexture(guiRes.rects[113], guiRes.images[12]);
            GUI.DrawTexture(guiRes.rects[115], guiRes.images[53]);
            GUI.DrawTexture(guiRes.rects[7], guiRes.images[54]);
            GUI.DrawTexture(guiRes.rects[117], guiRes.images[55]);
            GUI.Label(guiRes.rects[120], "1、在【领取圣香】NPC处<color=lime>领取圣香</color>，到【圣坛】NPC处提交；", CommonText.str18leftStyles[2]);
            GUI.Label(guiRes.rects[9], "2、等级不同，可领取圣香的<color=lime>次数</color>不同；", CommonText.str18leftStyles[2]);
            GUI.Label(guiRes.rects[10], "3、圣坛的<color=lime>总圣香数</color>越多，等级越高，相应的总体力<color=lime>礼包数</color>也越多；", CommonText.str18leftStyles[2]);
            GUI.DrawTexture(guiRes.rects[118], guiRes.images[57]);
            GUI.Label(guiRes.rects[15], "5、全服体力礼包有限，<color=lime>先到先得</color>，领完即止；", CommonText.str18leftStyles[2]);
            GUI.Label(guiRes.rects[16], "4、提交圣香成功，累积<color=lime>虔诚度</color>，领取体力礼包<color=red>消耗</color>虔诚度；", CommonText.str18leftStyles[2]);
            GUI.Label(guiRes.rects[17], "说明：", CommonText.str18leftStyles[2]);
            GUI.DrawTexture(guiRes.rects[114], guiRes.images[52]);
            GUI.Label(guiRes.rects[31], "6、当天活动结束，相关数据即<color=red>清除</color>。", CommonText.str18leftStyles[2]);
        }
        Graphics.DrawFlyString();
	}

	public int CurrentClickButton()
	{
		// Never changed in this class, so it always returns -1.
		return currentclientbtnIndex;
	}

	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}

	public GuiData GetGUIData()
	{
		return gdata;
	}

	public void GUIEvent(int eventType)
	{
        // The status type is recorded even when the panel lacks focus. Only the actions below
        // require focus.
        Control.guiManager.currentGUIStatusType = eventType;
		
		if (!gdata.isFocus)
			return;
		
		switch (eventType)
		{
		// 说明按钮
		case (int)EnumFeteButton.FGBP_DESBTN: // 说明按钮
            isShowDes = true;
			break;
		case (int)EnumFeteButton.FGBP_GRAB: // 抢取按钮
			Control.feteManager.GrabLibao(true, sendLibaoId, 0, null);
			break;
		case (int)EnumFeteButton.FGBP_SPEED: // 加速按钮
			// The confirmation text shows the selected pack's speed-up cost, and
			// SpeedGrabTiliQuestion receives the same pack id.
			Control.guiManager.OpenGUI(new QuestionGUI(string.Format("加速抢需要花费<color=lime>{0}</color>银元宝！如不足，扣除等值金元宝。", FeteManager.libaos[sendLibaoId].xiaochu_huafei), 
			                                           new SpeedGrabTiliQuestion(sendLibaoId)));
			break;
		}

	}

	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
	}

    public void FlyGetRewardString(String strInfo)
    {
		Graphics.AddStringReadyToFly(strInfo, gdata, new Rect(), 2f, 0, CommonText.str18middleStyles[10]);
    }
}
