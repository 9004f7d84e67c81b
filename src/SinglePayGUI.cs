/*
 * Draws a child panel inside a pay-activity main window, listing the packs of the recharge event
 * stored under key 2, one row per suit. Each row has a horizontally scrolling strip of item and
 * reward icons and a claim button. Init sizes the vertical scroll from the total number of suits
 * and makes one horizontal scroll position per suit in vects; ShowArea walks packs and suits in
 * the same order, so its running row counter indexes vects. Action moves the vertical offset only
 * while focused, and GUIEvent either sends a claim with the ids saved from the clicked row or
 * opens an item info window.
 */
using System;
using UnityEngine;

public class SinglePayGUI : IGUI
{
	/// <summary>
	/// Parent window: its position plus SonGUIRect is the screen origin used to place the slider.
	/// </summary>
	private PayActivityMainGUI pam;

	private GUIResource guiRes;

	private GuiData gdata;

	private SliderControl sliderControl;

	private float sliderY;

	/// <summary>
	/// Extra vertical scroll length: the total number of suits across all packs times the row
	/// height of rects[3].
	/// </summary>
	private float sideHeight;

	private Activity act;

	private GUIStyle labelStyle;

	private string actTimeDes = string.Empty;

	/// <summary>
	/// Icon drawn for every prize entry; Free unloads it.
	/// </summary>
	private Texture2D picTexture;

	public int selectType;

	public int tempSelectType;

	/// <summary>
	/// Row height; ShowArea moves each suit row down by this amount.
	/// </summary>
	private float heightSpace;

	/// <summary>
	/// Horizontal pitch between icons in a strip, taken from the width of rects[54].
	/// </summary>
	private float widthSpace;

	private Rect rect_2;

	private Rect rect_3;

	private Rect rect_4;

	private Rect rect_5;

	private Rect rect_7;

	private Rect rect_8;

	/// <summary>
	/// Screen offset of this panel, found in Init and added to the slider's rect.
	/// </summary>
	private int TEMP_X;

	private int TEMP_Y;

	/// <summary>
	/// Ids of the row whose claim button was clicked; ShowArea stores them and GUIEvent(1) sends
	/// them.
	/// </summary>
	private int act_id;

	private int pack_id;

	private int set_id;

	/// <summary>
	/// Horizontal scroll position of each suit's strip, indexed by the running row counter in
	/// ShowArea.
	/// </summary>
	public Vector2[] vects;

	/// <summary>
	/// Item id of the last clicked item icon, used by GUIEvent(5).
	/// </summary>
	private int tempInt;

	public SinglePayGUI(PayActivityMainGUI mainGUI)
	{
		this.pam = mainGUI;
	}

	public void Init()
	{
		this.gdata = new GuiData();
		this.gdata.isShow = false;
		this.gdata.id = GUIDef.GUI_SinglePayGUI;
		this.guiRes = new GUIResource("SinglePayGUI", true, 0, 0);
		this.gdata.x = (int)this.guiRes.ox;
		this.gdata.y = (int)this.guiRes.oy;
		this.gdata.width = this.guiRes.width;
		this.gdata.height = this.guiRes.height;
		this.labelStyle = new GUIStyle();
		this.labelStyle.richText = true;
		this.labelStyle.wordWrap = true;
		this.labelStyle.normal.textColor = Color.white;
		this.labelStyle.alignment = TextAnchor.MiddleLeft;
		this.labelStyle.font = CommonFont.commonFont;
		this.labelStyle.fontSize = CommonFont.smallSize;
		// Only the event stored under key 2 is shown; if it is absent, act stays null and the panel
		// is not drawn.
		if (Control.rechargeAwardsManager.acts.TryGetValue(2, out this.act))
		{
			int num = 0;
			// With packs, suits are counted: packs with 2 and 1 suits give 3 rows, a scroll length
			// of 3 row heights and three zeroed strip positions. Without packs, vects is not
			// created, and ShowArea draws no rows either.
			if (this.act.packs != null)
			{
				this.actTimeDes = string.Format("活动时间：<color=lime>{0}</color> 至 <color=lime>{1}</color>", this.act.start_time, this.act.end_time);
				foreach (Pack pack in this.act.packs)
				{
					num += pack.suits.Count;
				}
				this.sideHeight = (float)num * this.guiRes.rects[3].height;
				this.vects = new Vector2[num];
				for (int i = 0; i < this.vects.Length; i++)
				{
					this.vects[i] = Vector2.zero;
				}
			}
			else
			{
				this.actTimeDes = string.Empty;
				this.sideHeight = 0f;
			}
		}
		this.picTexture = (Texture2D)Resources.Load("UI3/sys1_cz_libao", typeof(Texture2D));
		this.heightSpace = this.guiRes.rects[3].height;
		this.widthSpace = this.guiRes.rects[54].width;
		this.rect_2 = new Rect(this.guiRes.rects[2].x, this.guiRes.rects[2].y, this.guiRes.rects[2].width, this.guiRes.rects[2].height);
		// rect_3, rect_4 and rect_5 are made relative to rects[14], the strip area, because they
		// are drawn inside that area; rect_2, rect_7 and rect_8 stay in panel coordinates and are
		// moved down per row.
		this.rect_3 = new Rect(this.guiRes.rects[49].x - this.guiRes.rects[14].x, this.guiRes.rects[49].y - this.guiRes.rects[14].y, this.guiRes.rects[49].width, this.guiRes.rects[49].height);
		this.rect_4 = new Rect(this.guiRes.rects[16].x - this.guiRes.rects[14].x, this.guiRes.rects[16].y - this.guiRes.rects[14].y, this.guiRes.rects[16].width, this.guiRes.rects[16].height);
		this.rect_5 = new Rect(this.guiRes.rects[56].x - this.guiRes.rects[14].x, this.guiRes.rects[56].y - this.guiRes.rects[14].y, this.guiRes.rects[56].width, this.guiRes.rects[56].height);
		this.rect_7 = new Rect(this.guiRes.rects[14].x, this.guiRes.rects[14].y, this.guiRes.rects[14].width, this.guiRes.rects[14].height);
		this.rect_8 = new Rect(this.guiRes.rects[95].x, this.guiRes.rects[95].y, this.guiRes.rects[95].width, this.guiRes.rects[95].height);
		// Slider needs screen coordinates: the parent window origin plus this panel's offset
		// within it.
		this.TEMP_X = (int)this.pam.GetGUIData().x + (int)this.pam.SonGUIRect.x;
		this.TEMP_Y = (int)this.pam.GetGUIData().y + (int)this.pam.SonGUIRect.y;
		this.sliderControl = new SliderControl(new Rect(this.guiRes.rects[1].x + (float)this.TEMP_X, this.guiRes.rects[1].y + (float)this.TEMP_Y, this.guiRes.rects[1].width, this.guiRes.rects[1].height), Control.inputManager);
		// Shared prop backgrounds are loaded with true here and released with false in Free.
		CommonTexture2.LoadPropsColorBGSquare(true);
		CommonTexture2.LoadPropsBGSquare(true);
		this.sliderControl.SlideToTop();
	}

	/// <summary>
	/// Releases everything Init set up; gdata becomes null, so Action and Draw then do nothing.
	/// </summary>
	private void Free()
	{
		if (this.guiRes != null)
		{
			this.guiRes.Free();
			this.guiRes = null;
		}
		this.gdata = null;
		this.act = null;
		this.labelStyle = null;
		Resources.UnloadAsset(this.picTexture);
		this.picTexture = null;
		this.sliderControl = null;
		CommonTexture2.LoadPropsColorBGSquare(false);
		CommonTexture2.LoadPropsBGSquare(false);
		this.actTimeDes = null;
		this.vects = null;
	}

	public void Open()
	{
		this.gdata.isShow = true;
	}

	public void Close()
	{
		this.Free();
	}

	public void Action()
	{
		// Vertical scrolling responds only while this panel has focus.
		if (this.sliderControl != null && this.gdata != null && this.gdata.isFocus)
		{
			this.sliderY = this.sliderControl.SliderUpDown(this.sideHeight, 0f, false);
		}
	}

	public void Draw()
	{
		// Nothing is drawn unless the key-2 event was found in Init.
		if (this.gdata != null && this.gdata.isShow && this.act != null)
		{
			this.ShowArea();
		}
	}

	/// <summary>
	/// num is the running vertical offset, one heightSpace per suit, and num2 the running row index
	/// into vects.
	/// </summary>
	private void ShowArea()
	{
		GUI.DrawTexture(this.guiRes.rects[126], this.guiRes.images[126]);
		GUI.BeginGroup(this.guiRes.rects[1]);
		GUI.BeginGroup(new Rect(0f, this.sliderY, this.guiRes.rects[1].width, this.guiRes.rects[1].height + this.sideHeight));
		if (this.act.packs != null)
		{
			float num = 0f;
			int num2 = 0;
			for (int i = 0; i < this.act.packs.Length; i++)
			{
				for (int j = 0; j < this.act.packs[i].suits.Count; j++)
				{
					GUI.DrawTexture(new Rect(this.rect_2.x, this.rect_2.y + num, this.rect_2.width, this.rect_2.height), this.guiRes.images[29]);
					if (this.act.packs[i].suits.Count > 1)
					{
						GUI.Label(new Rect(this.rect_2.x, this.rect_2.y + num, this.rect_2.width, this.rect_2.height), this.act.packs[i].name + "<color=lime>[可选套餐" + (j + 1) + "]</color>", CommonText.str22middleStyles[0]);
					}
					else
					{
						GUI.Label(new Rect(this.rect_2.x, this.rect_2.y + num, this.rect_2.width, this.rect_2.height), this.act.packs[i].name, CommonText.str22middleStyles[0]);
					}
					// Strip content width is (item count + prize count) × widthSpace: 3 items and
					// 2 prizes at a pitch of 80 give 400. The view is rect_7 wide, so a wider
					// strip scrolls sideways.
					GUILayout.BeginArea(new Rect(this.rect_7.x, this.rect_7.y + num, this.rect_7.width, this.rect_7.height));
					float num3 = 0f;
					if (this.act.packs[i].suits[j].pas != null)
					{
						num3 += (float)this.act.packs[i].suits[j].pas.Length * this.widthSpace;
					}
					if (this.act.packs[i].suits[j].prizes != null)
					{
						num3 += (float)this.act.packs[i].suits[j].prizes.Length * this.widthSpace;
					}
					this.vects[num2] = GUI.BeginScrollView(new Rect(0f, 0f, this.rect_7.width, this.guiRes.rects[54].height), this.vects[num2], new Rect(0f, 0f, num3, this.rect_7.height), false, false);
					int num4 = 0;
					if (this.act.packs[i].suits[j].pas != null)
					{
						for (int k = 0; k < this.act.packs[i].suits[j].pas.Length; k++)
						{
							Rect position = new Rect((float)k * this.widthSpace, 0f, this.rect_3.width, this.rect_3.height);
							Rect rect_ = new Rect(this.rect_5.x + (float)k * this.widthSpace, this.rect_5.y, this.rect_5.width, this.rect_5.height);
							GUI.DrawTexture(position, CommonTexture2.PropsBGSquare);
							GUI.DrawTexture(position, this.act.packs[i].suits[j].pas[k].propsTexture);
							// A frame indexed by pinzhi is laid over the icon only for pinzhi
							// values 1 to 7.
							if (this.act.packs[i].suits[j].pas[k].pinzhi > 0 && this.act.packs[i].suits[j].pas[k].pinzhi <= 7)
							{
								if (this.act.packs[i].suits[j].pas[k].pinzhi < 5)
								{
									GUI.DrawTexture(position, CommonTexture2.PropsColorBGSquare[(int)this.act.packs[i].suits[j].pas[k].pinzhi]);
								}
								else
								{
									GUI.DrawTexture(position, CommonTexture2.PropsColorBGSquare[(int)this.act.packs[i].suits[j].pas[k].pinzhi]);
								}
							}
							// Transparent button over the icon; it opens item info only when the
							// slider also reports IsClick.
							if (GUI.Button(position, string.Empty, GUIStyle.none) && this.sliderControl.IsClick)
							{
								this.tempInt = this.act.packs[i].suits[j].pas[k].id;
								this.GUIEvent(5);
							}
							GUI.DrawTexture(rect_, this.guiRes.images[29]);
							// Count is drawn first one pixel lower-right in style 11, then in
							// style 2 on top, which gives it a shadow.
							GUI.Label(new Rect(rect_.x + 1f, rect_.y + 1f, rect_.width, rect_.height), string.Empty + this.act.packs[i].suits[j].pas[k].count, CommonText.str14rightStyles[11]);
							GUI.Label(rect_, string.Empty + this.act.packs[i].suits[j].pas[k].count, CommonText.str14rightStyles[2]);
						}
						num4 = this.act.packs[i].suits[j].pas.Length;
					}
					if (this.act.packs[i].suits[j].prizes != null)
					{
						for (int l = 0; l < this.act.packs[i].suits[j].prizes.Length; l++)
						{
							// Prizes continue the strip after the items, at slot num4 + l.
							Rect position2 = new Rect((float)(num4 + l) * this.widthSpace, 0f, this.rect_3.width, this.rect_3.height);
							Rect rect_2 = new Rect(this.rect_5.x + (float)(num4 + l) * this.widthSpace, this.rect_5.y, this.rect_5.width, this.rect_5.height);
							Rect rect_3 = new Rect(this.rect_4.x + (float)(num4 + l) * this.widthSpace, this.rect_4.y, this.rect_4.width, this.rect_4.height);
							GUI.DrawTexture(position2, CommonTexture2.PropsBGSquare);
							GUI.DrawTexture(position2, this.picTexture);
							// Reward name is drawn at +1 and −1 offsets in style 11, then in style
							// 7 in place, giving an outline.
							GUI.Label(new Rect(rect_3.x + 1f, rect_3.y + 1f, rect_3.width, rect_3.height), PackageManager.strEnumReward[(int)this.act.packs[i].suits[j].prizes[l].type], CommonText.str18middleStyles[11]);
							GUI.Label(new Rect(rect_3.x - 1f, rect_3.y - 1f, rect_3.width, rect_3.height), PackageManager.strEnumReward[(int)this.act.packs[i].suits[j].prizes[l].type], CommonText.str18middleStyles[11]);
							GUI.Label(rect_3, PackageManager.strEnumReward[(int)this.act.packs[i].suits[j].prizes[l].type], CommonText.str18middleStyles[7]);
							GUI.DrawTexture(rect_2, this.guiRes.images[29]);
							GUI.Label(rect_2, string.Empty + this.act.packs[i].suits[j].prizes[l].count, CommonText.str14rightStyles[2]);
						}
					}
					GUI.EndScrollView();
					GUILayout.EndArea();
					// times picks the button: 0 shows a gray claim button, a negative value a gray
					// claimed button, and a positive value an active claim with the remaining
					// count. Clicks on the gray buttons are ignored.
					if (this.act.packs[i].times == 0)
					{
						GUI.Button(new Rect(this.rect_8.x, this.rect_8.y + num, this.rect_8.width, this.rect_8.height), "领取", CommonStyle.buttonGrayStyle2);
					}
					else if (this.act.packs[i].times < 0)
					{
						GUI.Button(new Rect(this.rect_8.x, this.rect_8.y + num, this.rect_8.width, this.rect_8.height), "已领取", CommonStyle.buttonGrayStyle2);
					}
					else if (GUI.Button(new Rect(this.rect_8.x, this.rect_8.y + num, this.rect_8.width, this.rect_8.height), "领取(" + this.act.packs[i].times + ")", CommonStyle.buttonStyle2))
					{
						// Saves the ids of this pack and suit for the claim request sent by
						// GUIEvent(1).
						this.act_id = this.act.id;
						this.pack_id = this.act.packs[i].id;
						this.set_id = this.act.packs[i].suits[j].id;
						this.GUIEvent(1);
					}
					num += this.heightSpace;
					num2++;
				}
			}
		}
		GUI.EndGroup();
		// Arrow is drawn inside the outer clip group, after the scrolled group has closed, so it
		// does not move with the rows.
		if (this.sliderControl != null)
		{
			this.sliderControl.DrawFlashingArrow(false);
		}
		GUI.EndGroup();
		GUI.DrawTexture(this.guiRes.rects[29], this.guiRes.images[29]);
		// Event description and time range are drawn together in the fixed area of rects[29].
		GUI.Label(this.guiRes.rects[29], "<color=orange>" + this.act.des + "</color>\n" + this.actTimeDes, this.labelStyle);
	}

	public int CurrentClickButton()
	{
		// Always 0 for this panel.
		return 0;
	}

	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}

	public GuiData GetGUIData()
	{
		return this.gdata;
	}

	/// <summary>
	/// Always records the event type, but acts only with focus and enabled input: 1 requests the
	/// rewards for the saved act, pack and suit ids, and 5 opens item info for tempInt.
	/// </summary>
	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		if (!this.gdata.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		if (eventType == 1)
		{
			Control.rechargeAwardsManager.GetAwards(true, this.act_id, this.pack_id, this.set_id, null);
		}
		else if (eventType == 5)
		{
			Control.guiManager.OpenGUI(new PropsInfoGUI(this.tempInt, false));
		}
	}

	/// <summary>
	/// The slider gets the same focus state when it exists.
	/// </summary>
	public void SetFoucs(bool ok)
	{
		this.gdata.isFocus = ok;
		if (this.sliderControl != null)
		{
			this.sliderControl.SetFoucs(ok);
		}
	}
}
