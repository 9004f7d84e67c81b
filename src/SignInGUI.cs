/*
 * Builds and draws a window that lists every NPC from the NPC manager with its visit status, shows
 * today's and accumulated visit counts above a scrolling rules text, and offers track, reward and
 * one-click visit buttons. Init must run first: it creates the styles, loads one icon per NPC,
 * precomputes both scroll lengths and creates two slider controls placed in screen space. Each
 * frame Action reads both sliders, keeping the rules offset privately and writing the NPC list
 * offset to signInManager.slider, which Window then reads back; Draw hands Window to GUI.Window.
 * Close frees the resource bundle and icons and nulls gdata, after which Action and Draw do
 * nothing.
 */
using System;
using UnityEngine;

public class SignInGUI : IGUI
{
	private GuiData gdata;

	private GUIResource guiRes;

	private GUIStyle standerStyle;

	private GUIStyle leftStyle;

	private GUIStyle contentStyle;

	private GUIStyle contentStyle2;

	private float contentHeight;

	/// <summary>
	/// Rich-text rules text for the top scrolling panel; Init measures its wrapped height, and that
	/// height sets how far the panel can scroll.
	/// </summary>
	private string content = "<color=white>拜访说明：\n\n</color><color=#9fa5c7>1、每个NPC每天可以拜访</color><color=white>1</color><color=#9fa5c7>次；\n</color><color=#9fa5c7>2、积累拜访次数可以领取奖励，积累次数越多奖励越丰厚；\n</color><color=#9fa5c7>3、积累的拜访次数每周一将</color><color=red>清零</color><color=#9fa5c7>，大家记得及时领取奖励！</color>";

	/// <summary>
	/// Returned by CurrentClickButton; nothing in this class changes it from -1.
	/// </summary>
	private int currentclientbtnIndex = -1;

	/// <summary>
	/// Rules text height plus a 15-unit gap scaled by scaleY; it is the base for y2.
	/// </summary>
	private float y1;

	/// <summary>
	/// y1 plus the height of rects[115] and another scaled 15-unit gap; with the height of
	/// rects[116] it gives sideHeight_1.
	/// </summary>
	private float y2;

	private SliderControl sliderControl_1;

	private SliderControl sliderControl_2;

	private float sideHeight_1;

	/// <summary>
	/// Extra scroll length of the NPC list, one row pitch per NPC: with 5 NPCs and a pitch of 90,
	/// it is 450.
	/// </summary>
	private float sideHeight_2;

	/// <summary>
	/// Vertical offset of the rules panel, written in Action and used as the inner group's y in
	/// Window.
	/// </summary>
	private float slider_1;

	/// <summary>
	/// Spacing is scaled once, when the object is built: X_16/Y_16 pad contentStyle, X_8/Y_4 pad
	/// contentStyle2, and Y_10 is the gap between NPC rows.
	/// </summary>
	private float Y_10 = 10f * Utils.scaleY;

	private float X_16 = 16f * Utils.scaleX;

	private float Y_16 = 16f * Utils.scaleY;

	private float X_8 = 8f * Utils.scaleX;

	private float Y_4 = 4f * Utils.scaleY;

	/// <summary>
	/// Layout of one NPC row, relative to the top of that row; Window moves each rect down by the
	/// row index times the row pitch. All six scale by scaleX only, their y values and heights
	/// included.
	/// </summary>
	private Rect rect_1;

	private Rect rect_2;

	private Rect rect_3;

	private Rect rect_4;

	private Rect rect_5;

	private Rect rect_6;

	public void Init()
	{
		this.gdata = new GuiData();
		this.gdata.id = GUIDef.GUI_SignInGUI;
		this.guiRes = new GUIResource("SignInGUI", true, -1, -1);
		// Window position and size come from the resource layout's origin and size.
		this.gdata.x = (int)this.guiRes.ox;
		this.gdata.y = (int)this.guiRes.oy;
		this.gdata.width = this.guiRes.width;
		this.gdata.height = this.guiRes.height;
		this.standerStyle = new GUIStyle();
		this.standerStyle.richText = true;
		this.standerStyle.normal.textColor = Color.white;
		this.standerStyle.alignment = TextAnchor.MiddleCenter;
		this.standerStyle.font = CommonFont.commonFont;
		this.standerStyle.fontSize = CommonFont.normalSize;
		this.leftStyle = new GUIStyle();
		this.leftStyle.richText = true;
		this.leftStyle.normal.textColor = Color.white;
		this.leftStyle.alignment = TextAnchor.MiddleLeft;
		this.leftStyle.font = CommonFont.commonFont;
		this.leftStyle.fontSize = CommonFont.normalSize;
		this.contentStyle = new GUIStyle();
		this.contentStyle.richText = true;
		this.contentStyle.wordWrap = true;
		this.contentStyle.normal.textColor = Color.white;
		this.contentStyle.alignment = TextAnchor.MiddleLeft;
		this.contentStyle.font = CommonFont.commonFont;
		this.contentStyle.fontSize = CommonFont.bigSize;
		this.contentStyle.padding = new RectOffset((int)this.X_16, 0, (int)this.Y_16, 0);
		this.contentStyle2 = new GUIStyle();
		this.contentStyle2.richText = true;
		this.contentStyle2.wordWrap = true;
		this.contentStyle2.normal.textColor = Color.white;
		this.contentStyle2.alignment = TextAnchor.MiddleLeft;
		this.contentStyle2.font = CommonFont.commonFont;
		this.contentStyle2.fontSize = CommonFont.bigSize;
		this.contentStyle2.padding = new RectOffset((int)this.X_8, 0, (int)this.Y_4, 0);
		// Measures the wrapped rules text at the width of rects[19], the panel that Window draws
		// it in, so the scroll length matches the text.
		this.contentHeight = this.contentStyle.CalcHeight(new GUIContent(this.content), this.guiRes.rects[19].width);
		this.y1 = this.contentHeight + 15f * Utils.scaleY;
		this.y2 = this.guiRes.rects[115].height + this.y1 + 15f * Utils.scaleY;
		// Loads each NPC's icon into npc.texPhoto; Close frees them through the same strPhoto key.
		foreach (NPCState npcstate in Control.npcManager.allNS.Values)
		{
			npcstate.npc.texPhoto = Resource.GetIcon(npcstate.npc.strPhoto, 60, 60, false, false);
		}
		this.rect_1 = new Rect(42f * Utils.scaleX, 18f * Utils.scaleX, 348f * Utils.scaleX, 52f * Utils.scaleX);
		this.rect_2 = new Rect(7f * Utils.scaleX, 6f * Utils.scaleX, 66f * Utils.scaleX, 66f * Utils.scaleX);
		this.rect_3 = new Rect(0f * Utils.scaleX, 0f * Utils.scaleX, 78f * Utils.scaleX, 78f * Utils.scaleX);
		this.rect_4 = new Rect(80f * Utils.scaleX, 25f * Utils.scaleX, 122f * Utils.scaleX, 30f * Utils.scaleX);
		this.rect_5 = new Rect(203f * Utils.scaleX, 25f * Utils.scaleX, 84f * Utils.scaleX, 30f * Utils.scaleX);
		this.rect_6 = new Rect(288f * Utils.scaleX, 20f * Utils.scaleX, 94f * Utils.scaleX, 40f * Utils.scaleX);
		// Sliders take screen-space rects, so the window origin is added to the resource rects;
		// Window subtracts it again when it draws the slider bars.
		this.sliderControl_1 = new SliderControl(new Rect(this.guiRes.rects[19].x + (float)this.gdata.x, this.guiRes.rects[19].y + (float)this.gdata.y, this.guiRes.rects[19].width, this.guiRes.rects[19].height), Control.inputManager, 12f, 0);
		this.sliderControl_2 = new SliderControl(new Rect(this.guiRes.rects[12].x + (float)this.gdata.x, this.guiRes.rects[12].y + (float)this.gdata.y, this.guiRes.rects[12].width, this.guiRes.rects[12].height), Control.inputManager, 12f, 0);
		this.sideHeight_1 = this.y2 + this.guiRes.rects[116].height;
		// Uses the NPC count as it is at Init; the same pitch, rects[82] height plus Y_10, spaces
		// the rows in Window.
		this.sideHeight_2 = (this.guiRes.rects[82].height + this.Y_10) * (float)Control.npcManager.allNS.Count;
	}

	public void Open()
	{
		this.gdata.isShow = true;
	}

	/// <summary>
	/// Frees the resource bundle, drops the styles and sliders and frees only the NPC icons that
	/// loaded. Init must run again before Open, since gdata is null afterwards.
	/// </summary>
	public void Close()
	{
		this.gdata = null;
		if (this.guiRes != null)
		{
			this.guiRes.Free();
			this.guiRes = null;
		}
		this.standerStyle = null;
		this.leftStyle = null;
		this.contentStyle = null;
		this.contentStyle2 = null;
		foreach (NPCState npcstate in Control.npcManager.allNS.Values)
		{
			// Unity's bool conversion on the texture, so icons that never loaded are not freed.
			if (npcstate.npc.texPhoto)
			{
				Resource.FreeIcon(npcstate.npc.strPhoto);
			}
		}
		this.sliderControl_1 = null;
		this.sliderControl_2 = null;
	}

	public void Action()
	{
		// Sliders read input only while the window is shown, input is enabled and this window is
		// the GUI manager's current GUI, so a window on top does not scroll these lists.
		if (this.gdata == null || !this.gdata.isShow || !Control.inputManager.GetState())
		{
			return;
		}
		if (Control.guiManager.GetCurrentGUI().GetGUIData().id != this.gdata.id)
		{
			return;
		}
		this.slider_1 = this.sliderControl_1.SliderUpDown(this.sideHeight_1, 0f, false);
		// The NPC list offset lives on signInManager rather than in this class, and Window reads
		// it back from there.
		Control.signInManager.slider = this.sliderControl_2.SliderUpDown(this.sideHeight_2, 0f, false);
	}

	public void Draw()
	{
		if (this.gdata != null && this.gdata.isShow)
		{
			// Window has an empty title and no style; Window draws everything in window-local
			// coordinates.
			GUI.Window(this.gdata.id, new Rect((float)this.gdata.x, (float)this.gdata.y, (float)this.gdata.width, (float)this.gdata.height), new GUI.WindowFunction(this.Window), string.Empty, GUIStyle.none);
		}
	}

	/// <summary>
	/// Draws, in order, the frame textures, the scrolling rules panel, the count labels, the
	/// scrolling NPC list and the buttons. A click on the reward, one-click or close button fires
	/// GUIEvent and ends this pass early, so the slider bars are skipped for that frame.
	/// </summary>
	private void Window(int windowID)
	{
		Graphics.DrawUIGB(0);
		GUI.DrawTexture(this.guiRes.rects[2], this.guiRes.images[2]);
		GUI.Label(this.guiRes.rects[100], "NPC", CommonText.str22middleStyles[0]);
		GUI.DrawTexture(this.guiRes.rects[3], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[31], this.guiRes.images[3]);
		GUI.DrawTexture(this.guiRes.rects[4], this.guiRes.images[4]);
		GUI.DrawTexture(this.guiRes.rects[5], this.guiRes.images[5]);
		GUI.DrawTexture(this.guiRes.rects[6], this.guiRes.images[6]);
		GUI.DrawTexture(this.guiRes.rects[7], this.guiRes.images[7]);
		GUI.DrawTexture(this.guiRes.rects[8], this.guiRes.images[8]);
		GUI.DrawTexture(this.guiRes.rects[10], this.guiRes.images[10]);
		GUI.DrawTexture(this.guiRes.rects[11], this.guiRes.images[11]);
		GUI.DrawTexture(this.guiRes.rects[32], this.guiRes.images[32]);
		GUI.DrawTexture(this.guiRes.rects[33], this.guiRes.images[4]);
		GUI.DrawTexture(this.guiRes.rects[34], this.guiRes.images[5]);
		GUI.DrawTexture(this.guiRes.rects[35], this.guiRes.images[6]);
		GUI.DrawTexture(this.guiRes.rects[36], this.guiRes.images[7]);
		GUI.DrawTexture(this.guiRes.rects[37], this.guiRes.images[8]);
		GUI.DrawTexture(this.guiRes.rects[38], this.guiRes.images[10]);
		GUI.DrawTexture(this.guiRes.rects[39], this.guiRes.images[11]);
		GUI.DrawTexture(this.guiRes.rects[48], this.guiRes.images[32]);
		// Outer group clips to rects[19]; the inner group is moved by slider_1 and made taller by
		// sideHeight_1, so text below the panel can scroll into view.
		GUI.BeginGroup(this.guiRes.rects[19]);
		GUI.BeginGroup(new Rect(0f, this.slider_1, this.guiRes.rects[19].width, this.guiRes.rects[19].height + this.sideHeight_1));
		GUILayout.Label(this.content, this.contentStyle, new GUILayoutOption[]
		{
			GUILayout.Width(this.guiRes.rects[19].width)
		});
		GUI.EndGroup();
		GUI.EndGroup();
		GUI.DrawTexture(this.guiRes.rects[115], this.guiRes.images[115]);
		// Today's count is the number of visited NPC ids over max_count, for example 3/10.
		GUI.Label(this.guiRes.rects[108], string.Concat(new object[]
		{
			"<color=#9fa5c7>本日拜访：</color>",
			Control.signInManager.npcIds.Count,
			"<color=#a0ff00>/",
			Control.signInManager.max_count,
			"</color>"
		}), this.contentStyle2);
		GUI.DrawTexture(this.guiRes.rects[116], this.guiRes.images[116]);
		// Shows week_count minus lingqu_count: with 12 and 5 the label reads 7.
		GUI.Label(this.guiRes.rects[110], "<color=#9fa5c7>累积拜访：</color>" + (Control.signInManager.week_count - Control.signInManager.lingqu_count), this.contentStyle2);
		GUI.DrawTexture(this.guiRes.rects[62], this.guiRes.images[62]);
		GUI.BeginGroup(this.guiRes.rects[12]);
		GUI.BeginGroup(new Rect(0f, Control.signInManager.slider, this.guiRes.rects[12].width, this.guiRes.rects[12].height + this.sideHeight_2));
		// Row index; each row's rects are moved down by num row pitches, which matches
		// sideHeight_2.
		int num = 0;
		foreach (NPCState npcstate in Control.npcManager.allNS.Values)
		{
			GUI.DrawTexture(new Rect(this.rect_1.x, this.rect_1.y + (float)num * (this.guiRes.rects[82].height + this.Y_10), this.rect_1.width, this.rect_1.height), this.guiRes.images[23]);
			GUI.DrawTexture(new Rect(this.rect_2.x, this.rect_2.y + (float)num * (this.guiRes.rects[82].height + this.Y_10), this.rect_2.width, this.rect_2.height), this.guiRes.images[76]);
			GUI.DrawTexture(new Rect(this.rect_3.x, this.rect_3.y + (float)num * (this.guiRes.rects[82].height + this.Y_10), this.rect_3.width, this.rect_3.height), npcstate.npc.texPhoto);
			GUI.Label(new Rect(this.rect_4.x, this.rect_4.y + (float)num * (this.guiRes.rects[82].height + this.Y_10), this.rect_4.width, this.rect_4.height), "<color=#9fa5c7>" + npcstate.npc.name + "</color>", this.leftStyle);
			// NPCs with sign-in turned off are labelled as function NPCs; the rest show visited in
			// green or not visited in red, by isSignIn.
			if (npcstate.npc.isEnableSignIn)
			{
				if (npcstate.npc.isSignIn)
				{
					GUI.Label(new Rect(this.rect_5.x, this.rect_5.y + (float)num * (this.guiRes.rects[82].height + this.Y_10), this.rect_5.width, this.rect_5.height), "<color=#a0ff00>已拜访</color>", this.leftStyle);
				}
				else
				{
					GUI.Label(new Rect(this.rect_5.x, this.rect_5.y + (float)num * (this.guiRes.rects[82].height + this.Y_10), this.rect_5.width, this.rect_5.height), "<color=#ee4b4e>未拜访</color>", this.leftStyle);
				}
			}
			else
			{
				GUI.Label(new Rect(this.rect_5.x, this.rect_5.y + (float)num * (this.guiRes.rects[82].height + this.Y_10), this.rect_5.width, this.rect_5.height), "<color=#dfbd5b>功能NPC</color>", this.leftStyle);
			}
			if (GUI.Button(new Rect(this.rect_6.x, this.rect_6.y + (float)num * (this.guiRes.rects[82].height + this.Y_10), this.rect_6.width, this.rect_6.height), "自动追踪", CommonStyle.buttonStyle2))
			{
				// Tracking starts only on a real click, not a scroll drag; the window closes first
				// and the method returns at once, after closing both groups, so drawing stops after
				// the window is gone.
				if (this.sliderControl_2.IsClick)
				{
					Control.guiManager.CloseGUI();
					Control.npcManager.TrackNPC((int)npcstate.npc.id);
					GUI.EndGroup();
					GUI.EndGroup();
					return;
				}
			}
			num++;
		}
		GUI.EndGroup();
		GUI.EndGroup();
		GUI.DrawTexture(this.guiRes.rects[84], this.guiRes.images[62]);
		// Bottom buttons: the reward button is event 2, the one-click visit button is event 3.
		if (GUI.Button(this.guiRes.rects[85], "领取奖励", CommonStyle.buttonGreenStyle2))
		{
			this.GUIEvent(2);
			return;
		}
		if (GUI.Button(this.guiRes.rects[87], "一键拜访", CommonStyle.buttonStyle2))
		{
			this.GUIEvent(3);
			return;
		}
		Graphics.DrawUIGBElement(0, this.gdata.width, this.gdata.height);
		if (GUI.Button(this.guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
		{
			this.GUIEvent(1);
			return;
		}
		// Slider bar rects are in screen space; subtracting the window origin moves them into
		// window coordinates.
		if (this.sliderControl_1.IsNeedDrawBar)
		{
			GUI.Label(new Rect(this.sliderControl_1.SliderBarRect().x - (float)this.gdata.x, this.sliderControl_1.SliderBarRect().y - (float)this.gdata.y, this.sliderControl_1.SliderBarRect().width, this.sliderControl_1.SliderBarRect().height), string.Empty, CommonStyle.sliderBarStyle2);
		}
		if (this.sliderControl_2.IsNeedDrawBar)
		{
			GUI.Label(new Rect(this.sliderControl_2.SliderBarRect().x - (float)this.gdata.x, this.sliderControl_2.SliderBarRect().y - (float)this.gdata.y, this.sliderControl_2.SliderBarRect().width, this.sliderControl_2.SliderBarRect().height), string.Empty, CommonStyle.sliderBarStyle2);
		}
	}

	public int CurrentClickButton()
	{
		return this.currentclientbtnIndex;
	}

	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}

	public GuiData GetGUIData()
	{
		return this.gdata;
	}

	/// <summary>
	/// Always records the event type on the GUI manager, but plays the click sound and acts only if
	/// this window has focus. 1 closes the window, 2 opens the reward window, and 3 signs in to all
	/// NPCs only when the VIP check for one-key sign-in passes; other values do nothing more.
	/// </summary>
	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		if (!this.gdata.isFocus)
		{
			return;
		}
		Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
		switch (eventType)
		{
		case 1:
			Control.guiManager.CloseGUI();
			break;
		case 2:
			Control.guiManager.OpenGUI(new RewardSignInGUI());
			break;
		case 3:
			if (Control.vipManager.CheckPermisssion(EnumPermission.SignByOneKey))
			{
				Control.signInManager.HandleAllSignIn();
			}
			break;
		}
	}

	/// <summary>
	/// Passes the focus state on to both slider controls as well.
	/// </summary>
	public void SetFoucs(bool ok)
	{
		this.gdata.isFocus = ok;
		this.sliderControl_1.SetFoucs(ok);
		this.sliderControl_2.SetFoucs(ok);
	}
}
