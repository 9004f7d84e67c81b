/*
 * Shows a read-only window of another player's holy beasts, read from
 * AlphardSystemManager.aTargetPlayerHolyBeast, one beast at a time with up to five equipped
 * spirits. Init must run before Open or Draw: it builds gdata, loads the layout and quality
 * textures, and picks per-slot rectangles out of guiRes.rects. Draw opens a window each frame
 * whose body, ShowWindow, draws the beast and its spirits and turns the close, spirit and page
 * buttons into GUIEvent codes 0 to 3. GUIEvent acts only while the window has focus and the input
 * manager's state allows it. Close calls Free, which releases textures and spirit icons and nulls
 * gdata, so Init must run again before reuse.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using UnityEngine;


public class OtherPlayerHolyBeastGUI : IGUI
{
	private GUIResource guiRes;
	private GuiData gdata;
	/// <summary>
	/// Index into aTargetPlayerHolyBeast of the beast on show; GUIEvent keeps it within 0..3, and
	/// ShowWindow also checks it against the array length.
	/// </summary>
	private int iSelectHolyBeastIndex;
	/// <summary>
	/// Slot of the last clicked spirit, set in ShowWindow just before GUIEvent(1) reads it.
	/// </summary>
	private int iSelectEquipIndex;
	/// <summary>
	/// Indexed by a spirit's iQuality; ShowWindow only draws entries 1..7.
	/// </summary>
	private Texture2D[] texQualityIcon;
	/// <summary>
	/// This and the next five arrays are indexed by spirit slot 0..4, so entry j of each belongs to
	/// the same spirit.
	/// </summary>
	private Rect[] rectSpiritIcon;
	private Rect[] rectSpiritQuality;
	private Rect[] rectSpiritNames;
	private Rect[] rectXiangSheng;
	private Rect[] rectXiangKe;
	private Rect[] rectWuXingIcon;
	public OtherPlayerHolyBeastGUI()
	{
	}
	public void Open()
	{
		// Only sets the flag, so Init must already have created gdata.
		this.gdata.isShow = true;
	}
	public void Close()
	{
		// Free nulls gdata, after which Draw draws nothing and GetGUIData returns null.
		this.Free();
	}
	public void Init()
	{
		this.gdata = new GuiData();
		this.gdata.isShow = false;
		this.gdata.id = GUIDef.GUI_OtherPlayerHolyBeastGUI;
		// The window position and size below are copied from this layout's origin and dimensions.
		this.guiRes = new GUIResource("OtherPlayerHolyBeastGUI", true, -1, -1);
		this.gdata.x = (int)this.guiRes.ox;
		this.gdata.y = (int)this.guiRes.oy;
		this.gdata.width = this.guiRes.width;
		this.gdata.height = this.guiRes.height;
		this.texQualityIcon = new Texture2D[8];
		this.texQualityIcon[0] = (Resources.Load("UI3/sys1_shengshou_suo", typeof(Texture2D)) as Texture2D);
		this.texQualityIcon[1] = (Resources.Load("UI3/sys1_shengshou_hui", typeof(Texture2D)) as Texture2D);
		this.texQualityIcon[2] = (Resources.Load("UI3/sys1_shengshou_bai", typeof(Texture2D)) as Texture2D);
		this.texQualityIcon[3] = (Resources.Load("UI3/sys1_shengshou_lv", typeof(Texture2D)) as Texture2D);
		this.texQualityIcon[4] = (Resources.Load("UI3/sys1_shengshou_lan", typeof(Texture2D)) as Texture2D);
		this.texQualityIcon[5] = (Resources.Load("UI3/sys1_shengshou_zi", typeof(Texture2D)) as Texture2D);
		this.texQualityIcon[6] = (Resources.Load("UI3/sys1_shengshou_cheng", typeof(Texture2D)) as Texture2D);
		this.texQualityIcon[7] = (Resources.Load("UI3/sys1_shengshou_jin", typeof(Texture2D)) as Texture2D);
		// The entry order here, as in the arrays below, is the slot order; for example slot 0 puts
		// its positive value at rects[160] and its negative value at rects[161].
		this.rectXiangSheng = new Rect[]
		{
			this.guiRes.rects[160],
			this.guiRes.rects[156],
			this.guiRes.rects[154],
			this.guiRes.rects[152],
			this.guiRes.rects[158]
		};
		this.rectXiangKe = new Rect[]
		{
			this.guiRes.rects[161],
			this.guiRes.rects[157],
			this.guiRes.rects[155],
			this.guiRes.rects[153],
			this.guiRes.rects[159]
		};
		this.rectSpiritIcon = new Rect[]
		{
			this.guiRes.rects[112],
			this.guiRes.rects[109],
			this.guiRes.rects[102],
			this.guiRes.rects[98],
			this.guiRes.rects[106]
		};
		this.rectSpiritQuality = new Rect[]
		{
			this.guiRes.rects[111],
			this.guiRes.rects[108],
			this.guiRes.rects[101],
			this.guiRes.rects[103],
			this.guiRes.rects[105]
		};
		this.rectSpiritNames = new Rect[]
		{
			this.guiRes.rects[232],
			this.guiRes.rects[230],
			this.guiRes.rects[228],
			this.guiRes.rects[201],
			this.guiRes.rects[234]
		};
		this.rectWuXingIcon = new Rect[]
		{
			this.guiRes.rects[113],
			this.guiRes.rects[110],
			this.guiRes.rects[104],
			this.guiRes.rects[99],
			this.guiRes.rects[107]
		};
		// Paired with LoadWuXingIcon(false) in Free; ShowWindow reads TexWuXingIcon at indices
		// 1..5.
		CommonTexture2.LoadWuXingIcon(true);
		this.iSelectHolyBeastIndex = 0;
		this.iSelectEquipIndex = 0;
	}
	private void Free()
	{
		this.gdata = null;
		if (this.guiRes != null)
		{
			this.guiRes.Free();
			this.guiRes = null;
		}
		if (this.texQualityIcon != null)
		{
			for (int i = 0; i < this.texQualityIcon.Length; i++)
			{
				Resources.UnloadAsset(this.texQualityIcon[i]);
			}
			this.texQualityIcon = null;
		}
		CommonTexture2.LoadWuXingIcon(false);
		// Releases the icons ShowWindow loaded lazily: for every spirit with id above 0 in every
		// beast, each picture that is set is freed by name, the big one under the name plus
		// "_big".
		if (AlphardSystemManager.aTargetPlayerHolyBeast != null)
		{
			for (int j = 0; j < AlphardSystemManager.aTargetPlayerHolyBeast.Length; j++)
			{
				if (AlphardSystemManager.aTargetPlayerHolyBeast[j] != null)
				{
					if (AlphardSystemManager.aTargetPlayerHolyBeast[j].EquipSpirits != null)
					{
						foreach (Props current in AlphardSystemManager.aTargetPlayerHolyBeast[j].EquipSpirits)
						{
							if (current != null && current.id > 0L)
							{
								if (current.texPicture != null)
								{
									Resource.FreeIcon(current.strPictureName);
								}
								if (current.texBigPicture != null)
								{
									Resource.FreeIcon(current.strPictureName + "_big");
								}
								current.texPicture = null;
							}
						}
					}
				}
			}
		}
	}
	public void Action()
	{
	}
	public void Draw()
	{
		// gdata is null after Free, so a late Draw call is ignored instead of failing.
		if (this.gdata != null && this.gdata.isShow)
		{
			GUI.Window(this.gdata.id, new Rect((float)this.gdata.x, (float)this.gdata.y, (float)this.gdata.width, (float)this.gdata.height), new GUI.WindowFunction(this.ShowWindow), string.Empty, GUIStyle.none);
			// Called every frame, so this window stays above other windows while shown.
			GUI.BringWindowToFront(this.gdata.id);
		}
	}
	private void ShowWindow(int iWindowID)
	{
		// Background pieces are drawn first so that all later content lands on top of them.
		GUI.DrawTexture(this.guiRes.rects[15], this.guiRes.images[15]);
		GUI.DrawTexture(this.guiRes.rects[32], this.guiRes.images[32]);
		GUI.DrawTexture(this.guiRes.rects[33], this.guiRes.images[33]);
		GUI.DrawTexture(this.guiRes.rects[34], this.guiRes.images[34]);
		GUI.DrawTexture(this.guiRes.rects[35], this.guiRes.images[35]);
		GUI.DrawTexture(this.guiRes.rects[36], this.guiRes.images[36]);
		GUI.DrawTexture(this.guiRes.rects[37], this.guiRes.images[37]);
		GUI.DrawTexture(this.guiRes.rects[38], this.guiRes.images[38]);
		GUI.DrawTexture(this.guiRes.rects[39], this.guiRes.images[39]);
		// A click on close sends event 0 and skips the rest of the window for that frame.
		if (GUI.Button(this.guiRes.rects[42], string.Empty, CommonStyle.closeButtonStyle2))
		{
			this.GUIEvent(0);
		}
		else
		{
			GUI.DrawTexture(this.guiRes.rects[5], this.guiRes.images[5]);
			GUI.DrawTexture(this.guiRes.rects[2], this.guiRes.images[2]);
			// The beast is drawn only if the array exists, the index is in range and the entry is
			// non-null; otherwise only the frame, page buttons and tab markers appear.
			if (AlphardSystemManager.aTargetPlayerHolyBeast != null && this.iSelectHolyBeastIndex < AlphardSystemManager.aTargetPlayerHolyBeast.Length && AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex] != null)
			{
				// The beast type picks the portrait texture and the title text; a type other than
				// these four draws neither.
				if (AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].iType == HolyBeast.HolyBeastType.QingLong)
				{
					GUI.DrawTexture(this.guiRes.rects[11], this.guiRes.images[11]);
					GUI.Label(this.guiRes.rects[100], "青龙圣兽", CommonText.str22middleStyles[0]);
				}
				else if (AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].iType == HolyBeast.HolyBeastType.BaiHu)
				{
					GUI.DrawTexture(this.guiRes.rects[6], this.guiRes.images[6]);
					GUI.Label(this.guiRes.rects[100], "白虎圣兽", CommonText.str22middleStyles[0]);
				}
				else if (AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].iType == HolyBeast.HolyBeastType.ZhuQue)
				{
					GUI.DrawTexture(this.guiRes.rects[59], this.guiRes.images[59]);
					GUI.Label(this.guiRes.rects[100], "朱雀圣兽", CommonText.str22middleStyles[0]);
				}
				else if (AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].iType == HolyBeast.HolyBeastType.XuanWu)
				{
					GUI.DrawTexture(this.guiRes.rects[58], this.guiRes.images[58]);
					GUI.Label(this.guiRes.rects[100], "玄武圣兽", CommonText.str22middleStyles[0]);
				}
				// A beast with iPlayerLevel -1 shows no spirits. This first pass draws flashing
				// markers, each slot with its own pair of rects; for example slot 2 with
				// fSpiritXiangSheng 3.5 and fSpiritXiangke 0 flashes only rects[90]. The i < 5
				// test keeps extra array entries from being drawn.
				if (AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].iPlayerLevel != -1 && AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits != null)
				{
					for (int i = 0; i < AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits.Length; i++)
					{
						if (AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[i] != null && AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[i].id > 0L && i < 5)
						{
							float fSpiritXiangSheng = AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[i].fSpiritXiangSheng;
							float fSpiritXiangke = AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[i].fSpiritXiangke;
							if (i == 0)
							{
								if (fSpiritXiangSheng > 0f)
								{
									Graphics.DrawFlashTexture(this.guiRes.rects[93], this.guiRes.images[93]);
								}
								if (fSpiritXiangke > 0f)
								{
									Graphics.DrawFlashTexture(this.guiRes.rects[95], this.guiRes.images[95]);
								}
							}
							if (i == 1)
							{
								if (fSpiritXiangSheng > 0f)
								{
									Graphics.DrawFlashTexture(this.guiRes.rects[88], this.guiRes.images[88]);
								}
								if (fSpiritXiangke > 0f)
								{
									Graphics.DrawFlashTexture(this.guiRes.rects[96], this.guiRes.images[96]);
								}
							}
							if (i == 2)
							{
								if (fSpiritXiangSheng > 0f)
								{
									Graphics.DrawFlashTexture(this.guiRes.rects[90], this.guiRes.images[90]);
								}
								if (fSpiritXiangke > 0f)
								{
									Graphics.DrawFlashTexture(this.guiRes.rects[94], this.guiRes.images[94]);
								}
							}
							if (i == 3)
							{
								if (fSpiritXiangSheng > 0f)
								{
									Graphics.DrawFlashTexture(this.guiRes.rects[91], this.guiRes.images[91]);
								}
								if (fSpiritXiangke > 0f)
								{
									Graphics.DrawFlashTexture(this.guiRes.rects[89], this.guiRes.images[89]);
								}
							}
							if (i == 4)
							{
								if (fSpiritXiangSheng > 0f)
								{
									Graphics.DrawFlashTexture(this.guiRes.rects[92], this.guiRes.images[92]);
								}
								if (fSpiritXiangke > 0f)
								{
									Graphics.DrawFlashTexture(this.guiRes.rects[97], this.guiRes.images[97]);
								}
							}
						}
					}
				}
				// Second pass over the same slots, drawing the quality frame, name, icon, element
				// icon, values and the click area, on top of the markers.
				if (AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].iPlayerLevel != -1 && AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits != null)
				{
					for (int j = 0; j < AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits.Length; j++)
					{
						if (AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[j] != null && AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[j].id > 0L && j < 5)
						{
							int iQuality = AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[j].iQuality;
							// A quality outside 1..7 draws neither the frame nor the name.
							if (iQuality >= 1 && iQuality <= 7)
							{
								GUI.DrawTexture(this.rectSpiritQuality[j], this.texQualityIcon[iQuality]);
								string text = AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[j].strName;
								string text2 = "Lv" + AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[j].iPropsLevel;
								// Draws the text once offset by one pixel in style 11 and again at
								// the rect in the quality's style, giving a shadow; a spirit named
								// "X" at iPropsLevel 12 shows "XLv12".
								GUI.Label(new Rect(this.rectSpiritNames[j].x + 1f, this.rectSpiritNames[j].y + 1f, this.rectSpiritNames[j].width, this.rectSpiritNames[j].height), text + text2, CommonText.str14middleStyles[11]);
								GUI.Label(this.rectSpiritNames[j], text + text2, CommonText.str14middleStyles[iQuality]);
							}
							// The big icon is loaded lazily: on a frame with no texture it is
							// requested by name with "_big" appended and first drawn on a
							// following frame, and Free releases it.
							if (AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[j].texBigPicture != null)
							{
								GUI.DrawTexture(this.rectSpiritIcon[j], AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[j].texBigPicture);
							}
							else if (AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[j].strPictureName != string.Empty)
							{
								AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[j].texBigPicture = Resource.GetIcon(AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[j].strPictureName + "_big", 1, 1, false, false);
							}
							int iThirdype = AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[j].iThirdype;
							// Only iThirdype values 1..5 have an element icon here.
							if (iThirdype >= 1 && iThirdype <= 5)
							{
								GUI.DrawTexture(this.rectWuXingIcon[j], CommonTexture2.TexWuXingIcon[iThirdype]);
							}
							if (AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[j].fSpiritXiangSheng > 0f)
							{
								// The value is shown with default float formatting, so 3.5 reads
								// "+3.5"; the negative value below gets a "-" prefix.
								GUI.Label(this.rectXiangSheng[j], "+" + AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[j].fSpiritXiangSheng, CommonText.str14middleStyles[10]);
							}
							if (AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[j].fSpiritXiangke > 0f)
							{
								GUI.Label(this.rectXiangKe[j], "-" + AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[j].fSpiritXiangke, CommonText.str14middleStyles[8]);
							}
							// An invisible button over the icon makes it clickable; the slot is
							// stored before GUIEvent(1) so that the event knows which spirit to
							// open.
							if (GUI.Button(this.rectSpiritIcon[j], string.Empty, CommonStyle.rectEmptyButtonStyle))
							{
								this.iSelectEquipIndex = j;
								this.GUIEvent(1);
							}
						}
					}
				}
				// Level and power rows; both value fields use images[22] as their background.
				GUI.Label(this.guiRes.rects[52], "等　　级：", CommonText.str18leftStyles[14]);
				GUI.DrawTexture(this.guiRes.rects[22], this.guiRes.images[22]);
				GUI.Label(this.guiRes.rects[53], string.Empty + AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].iLevel, CommonText.str18leftStyles[2]);
				GUI.Label(this.guiRes.rects[54], "战　　力：", CommonText.str18leftStyles[14]);
				GUI.DrawTexture(this.guiRes.rects[1], this.guiRes.images[22]);
				GUI.Label(this.guiRes.rects[71], string.Empty + AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].iZhanLi, CommonText.str18leftStyles[2]);
			}
			// Page buttons send events 2 and 3, which step the beast index down or up.
			if (GUI.Button(this.guiRes.rects[80], string.Empty, CommonStyle.leftPageButtonStyle2))
			{
				this.GUIEvent(2);
			}
			if (GUI.Button(this.guiRes.rects[81], string.Empty, CommonStyle.rightPageButtonStyle2))
			{
				this.GUIEvent(3);
			}
			// All four tab markers are drawn plain with images[85], then the selected one is
			// overdrawn with images[83]: index 0 uses rects[85], 1 uses 84, 2 uses 82 and 3 uses
			// 83.
			GUI.DrawTexture(this.guiRes.rects[85], this.guiRes.images[85]);
			GUI.DrawTexture(this.guiRes.rects[84], this.guiRes.images[85]);
			GUI.DrawTexture(this.guiRes.rects[82], this.guiRes.images[85]);
			GUI.DrawTexture(this.guiRes.rects[83], this.guiRes.images[85]);
			if (this.iSelectHolyBeastIndex == 0)
			{
				GUI.DrawTexture(this.guiRes.rects[85], this.guiRes.images[83]);
			}
			else if (this.iSelectHolyBeastIndex == 1)
			{
				GUI.DrawTexture(this.guiRes.rects[84], this.guiRes.images[83]);
			}
			else if (this.iSelectHolyBeastIndex == 2)
			{
				GUI.DrawTexture(this.guiRes.rects[82], this.guiRes.images[83]);
			}
			else if (this.iSelectHolyBeastIndex == 3)
			{
				GUI.DrawTexture(this.guiRes.rects[83], this.guiRes.images[83]);
			}
		}
	}
	/// <summary>
	/// Always returns 0 for this window.
	/// </summary>
	public int CurrentClickButton()
	{
		return 0;
	}
	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}
	public GuiData GetGUIData()
	{
		return this.gdata;
	}
	public void GUIEvent(int eventType)
	{
		// The status type is recorded before the focus check, so it changes even when the event is
		// otherwise ignored.
		Control.guiManager.currentGUIStatusType = eventType;
		// Both the window focus and the input manager's state are required; otherwise no sound
		// plays and no action runs.
		if (this.gdata.isFocus && Control.inputManager.GetState())
		{
			Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
			if (eventType == 0)
			{
				// Asks the GUI manager to close this window by its id.
				Control.guiManager.CloseGUI(GUIDef.GUI_OtherPlayerHolyBeastGUI);
			}
			else if (eventType == 1)
			{
				// Shares the clicked spirit with the package manager; when isNeedUpdate is set,
				// the info window is built from the spirit id and the other player's id, otherwise
				// from the Props object itself.
				Control.packageManager.SelectProps = AlphardSystemManager.aTargetPlayerHolyBeast[this.iSelectHolyBeastIndex].EquipSpirits[this.iSelectEquipIndex];
				PropsInfoGUI iGUI;
				if (Control.packageManager.SelectProps.isNeedUpdate)
				{
					iGUI = new PropsInfoGUI(Control.packageManager.SelectProps.id, (int)PlayerManager.otherPlayerAttr.id, false);
				}
				else
				{
					iGUI = new PropsInfoGUI(Control.packageManager.SelectProps, false);
				}
				Control.guiManager.OpenGUI(iGUI);
				
			}
			else if (eventType == 2)
			{
				// Paging stops at the ends: at index 0 event 2 does nothing, and at index 3 event
				// 3 does nothing.
				if (this.iSelectHolyBeastIndex > 0)
				{
					this.iSelectHolyBeastIndex--;
				}
			}
			else if (eventType == 3 && this.iSelectHolyBeastIndex < 3)
			{
				this.iSelectHolyBeastIndex++;
			}
		}
	}
	public void SetFoucs(bool ok)
	{
		// Sets the focus flag that GUIEvent requires before it acts; gdata must exist.
		this.gdata.isFocus = ok;
	}
}
