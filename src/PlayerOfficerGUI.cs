/// <summary>
/// Draws an immediate-mode Unity window for the player's official rank: the rank name, its combat
/// power, reputation progress toward promotion, the current rank's attributes next to the next
/// rank's, and buttons for promoting or moving to reputation sources. Init must run before Open,
/// Draw or GUIEvent, because it creates gdata, the GUIResource layout and the "?" button style;
/// Open only sets isShow, and Close releases all three through Free. Each Draw rebuilds the whole
/// window from static OfficerManager and PlayerManager state, and every click becomes a numeric
/// code passed to GUIEvent. GUIEvent records that code on the GUI manager first, then acts only
/// while the window has focus and Control.inputManager.GetState() returns true.
/// </summary>
public class PlayerOfficerGUI : IGUI
{
	/// <summary>
	/// Layout created in Init, holding parallel rects and images arrays that showWindow reads by
	/// fixed index; several labels reuse images[89] or images[30] in other rects.
	/// </summary>
	private GUIResource guiRes;

	/// <summary>
	/// Window state (visibility, focus, id and bounds); null before Init and after Free, which is
	/// why Draw checks it first.
	/// </summary>
	private GuiData gdata;

	/// <summary>
	/// Window origin handed to GUIResource in Init; changing it after Init has no effect because
	/// only Init reads it.
	/// </summary>
	private int startpositionX;

	private int startpositionY;

	/// <summary>
	/// Style for the "?" help button; its two background textures come from Resources.Load in Init
	/// and are unloaded in Free.
	/// </summary>
	private UnityEngine.GUIStyle btnDesStyle;

	/// <summary>
	/// Only stores the origin; nothing is loaded until Init.
	/// </summary>
	public PlayerOfficerGUI(int x, int y)
	{
		this.startpositionX = x;
		this.startpositionY = y;
	}

	/// <summary>
	/// Right-side panels start at x 425, left-side ones at x 0; both use y 0.
	/// </summary>
	public PlayerOfficerGUI(bool isRight)
	{
		if (isRight)
		{
			this.startpositionX = 425;
			this.startpositionY = 0;
		}
		else
		{
			this.startpositionX = 0;
			this.startpositionY = 0;
		}
	}

	/// <summary>
	/// Requires Init to have run, since gdata is created there.
	/// </summary>
	public void Open()
	{
		this.gdata.isShow = true;
	}

	public void Close()
	{
		this.Free();
	}

	/// <summary>
	/// Builds everything Draw needs; the window starts hidden until Open is called.
	/// </summary>
	public void Init()
	{
		this.gdata = new GuiData();
		this.gdata.isShow = false;
		this.gdata.id = GUIDef.GUI_PlayerOfficerGUI;
		this.guiRes = new GUIResource("PlayerOfficerGUI", true, this.startpositionX, this.startpositionY);
		// The layout's float origin is truncated to int here, so gdata's bounds follow the
		// resource file rather than the constructor values directly.
		this.gdata.x = (int)this.guiRes.ox;
		this.gdata.y = (int)this.guiRes.oy;
		this.gdata.width = this.guiRes.width;
		this.gdata.height = this.guiRes.height;
		this.btnDesStyle = new UnityEngine.GUIStyle();
		this.btnDesStyle.normal.textColor = CommonText.textColors[0];
		this.btnDesStyle.active.textColor = CommonText.textColors[0];
		this.btnDesStyle.normal.background = (UnityEngine.Texture2D)UnityEngine.Resources.Load("UI3/sys1_qirang_01btn_up", typeof(UnityEngine.Texture2D));
		this.btnDesStyle.active.background = (UnityEngine.Texture2D)UnityEngine.Resources.Load("UI3/sys1_qirang_01btn_down", typeof(UnityEngine.Texture2D));
		this.btnDesStyle.alignment = UnityEngine.TextAnchor.MiddleCenter;
		this.btnDesStyle.font = CommonFont.commonFont;
		this.btnDesStyle.fontSize = CommonFont.normalSize;
		// Asks the officer manager to read officer attributes here, before the first Draw.
		Control.officerManager.ReadOfficerAttr();
	}

	/// <summary>
	/// Clearing gdata makes Draw skip the window from now on.
	/// </summary>
	private void Free()
	{
		if (this.guiRes != null)
		{
			this.guiRes.Free();
			this.guiRes = null;
		}
		this.gdata = null;
		UnityEngine.Resources.UnloadAsset(this.btnDesStyle.active.background);
		UnityEngine.Resources.UnloadAsset(this.btnDesStyle.normal.background);
		this.btnDesStyle = null;
	}

	public void Action()
	{
	}

	/// <summary>
	/// While the window lacks focus, GUI.enabled is false, so its controls render but ignore
	/// clicks; it is reset to true afterward so later GUIs are unaffected.
	/// </summary>
	public void Draw()
	{
		if (this.gdata != null && this.gdata.isShow)
		{
			UnityEngine.GUI.enabled = this.gdata.isFocus;
			this.showWindow(this.gdata.id);
			UnityEngine.GUI.enabled = true;
		}
	}

	/// <summary>
	/// Draws back to front: background and panels first, then content, then the frame, title and
	/// close button on top. Each button that fires returns at once, so the rest of the window is
	/// not drawn for that frame.
	/// </summary>
	private void showWindow(int windowID)
	{
		UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((float)this.gdata.x, (float)this.gdata.y, (float)this.gdata.width, (float)this.gdata.height), Resource.uibgTexture[5]);
		UnityEngine.GUI.DrawTexture(this.guiRes.rects[3], this.guiRes.images[3]);
		UnityEngine.GUI.DrawTexture(this.guiRes.rects[4], this.guiRes.images[4]);
		UnityEngine.GUI.DrawTexture(this.guiRes.rects[8], this.guiRes.images[8]);
		UnityEngine.GUI.DrawTexture(this.guiRes.rects[39], this.guiRes.images[39]);
		UnityEngine.GUI.DrawTexture(this.guiRes.rects[40], this.guiRes.images[40]);
		UnityEngine.GUI.DrawTexture(this.guiRes.rects[41], this.guiRes.images[41]);
		UnityEngine.GUI.DrawTexture(this.guiRes.rects[45], this.guiRes.images[45]);
		UnityEngine.GUI.DrawTexture(this.guiRes.rects[46], this.guiRes.images[46]);
		UnityEngine.GUI.DrawTexture(this.guiRes.rects[30], this.guiRes.images[30]);
		// The power, reputation and promotion rows appear only once current rank data exists; the
		// panels drawn above show regardless.
		if (OfficerManager.curOfficerAttr != null)
		{
			UnityEngine.GUI.Label(this.guiRes.rects[6], "官职战力：", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.Label(this.guiRes.rects[23], string.Empty + OfficerManager.curOfficerAttr.iOfficerZhanLi, CommonText.str18leftStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[13], "声       望：", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[11], this.guiRes.images[11]);
			if (PlayerManager.player.iShengWang < OfficerManager.iNeedShengWang)
			{
				// Clips the full bar texture to a group whose width is the reputation ratio; for
				// example 300 of 1000 needed with a 200-pixel bar gives a 60-pixel group, so only
				// the left 60 pixels show.
				UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(this.guiRes.rects[33].x, this.guiRes.rects[33].y, (float)PlayerManager.player.iShengWang / (float)OfficerManager.iNeedShengWang * this.guiRes.rects[33].width, this.guiRes.rects[33].height));
				UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0f, 0f, this.guiRes.rects[33].width, this.guiRes.rects[33].height), this.guiRes.images[33]);
				UnityEngine.GUI.EndGroup();
			}
			else
			{
				// At or above the requirement the bar is drawn whole, so it never overflows its
				// rect.
				UnityEngine.GUI.DrawTexture(this.guiRes.rects[33], this.guiRes.images[33]);
			}
			// Shows current and required reputation, for example "300/1000".
			UnityEngine.GUI.Label(this.guiRes.rects[16], string.Concat(new object[]
			{
				PlayerManager.player.iShengWang,
				"/",
				OfficerManager.iNeedShengWang
			}), CommonText.str14middleStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[20], "升官需求：", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.Label(this.guiRes.rects[21], OfficerManager.curOfficerAttr.iNeedGold + "<color=yellow>黄金</color>", CommonText.str18leftStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[19], "当前官职：", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.Label(this.guiRes.rects[22], OfficerManager.strOFCName, CommonText.str18leftStyles[2]);
			// Code 6 opens the rank description text built in GUIEvent.
			if (UnityEngine.GUI.Button(this.guiRes.rects[94], "?", this.btnDesStyle))
			{
				this.GUIEvent(6);
				return;
			}
			// The promote button is drawn only when some reputation is required; with a
			// requirement of zero or less, no button appears.
			if (OfficerManager.iNeedShengWang > 0)
			{
				if (PlayerManager.player.iShengWang >= OfficerManager.iNeedShengWang)
				{
					// Enough reputation gives the normal style and code 1, which requests the
					// upgrade.
					if (UnityEngine.GUI.Button(this.guiRes.rects[34], "升官", CommonStyle.buttonStyle2))
					{
						this.GUIEvent(1);
					}
					// The flashing notice is drawn over the button on every frame that the player
					// qualifies, clicked or not.
					Graphics.DrawFlashTexture(this.guiRes.rects[34], CommonTexture2.BtnClickNotification);
				}
				else if (UnityEngine.GUI.Button(this.guiRes.rects[34], "升官", CommonStyle.buttonGrayStyle2))
				{
					// Too little reputation gives the gray style; its click, code 100, shows a tip
					// naming the required amount.
					this.GUIEvent(100);
				}
			}
		}
		// Reuses images[30] as the background for the attribute panel.
		UnityEngine.GUI.DrawTexture(this.guiRes.rects[43], this.guiRes.images[30]);
		if (OfficerManager.curOfficerAttr != null)
		{
			UnityEngine.GUI.Label(this.guiRes.rects[1], "当前官职属性", CommonText.str14middleStyles[0]);
			// Each attribute row is a label, the shared images[89] value background, and the value
			// from curOfficerAttr.
			UnityEngine.GUI.Label(this.guiRes.rects[88], "生\u3000\u3000命", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[89], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[90], string.Empty + OfficerManager.curOfficerAttr.iMaxHP, CommonText.str18middleStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[91], "魔       法", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[92], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[93], string.Empty + OfficerManager.curOfficerAttr.iMaxMP, CommonText.str18middleStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[44], "攻       击", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[48], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[47], string.Empty + OfficerManager.curOfficerAttr.iAttack, CommonText.str18middleStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[49], "防       御", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[50], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[51], string.Empty + OfficerManager.curOfficerAttr.iDefense, CommonText.str18middleStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[52], "命       中", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[53], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[54], string.Empty + OfficerManager.curOfficerAttr.iHit, CommonText.str18middleStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[55], "闪       避", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[56], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[57], string.Empty + OfficerManager.curOfficerAttr.iDodge, CommonText.str18middleStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[58], "暴       击", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[59], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[60], string.Empty + OfficerManager.curOfficerAttr.iCrit, CommonText.str18middleStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[61], "破       防", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[62], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[63], string.Empty + OfficerManager.curOfficerAttr.iPoFang, CommonText.str18middleStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[64], "生命恢复", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[65], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[66], string.Empty + OfficerManager.curOfficerAttr.iRecoveryHP, CommonText.str18middleStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[67], "魔法恢复", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[68], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[69], string.Empty + OfficerManager.curOfficerAttr.iRecoveryMP, CommonText.str18middleStyles[2]);
		}
		// The next-rank column is filled only when nextOfficerAttr is non-null; otherwise only its
		// background remains.
		if (OfficerManager.nextOfficerAttr != null)
		{
			UnityEngine.GUI.Label(this.guiRes.rects[9], "下级官职属性", CommonText.str14middleStyles[0]);
			UnityEngine.GUI.Label(this.guiRes.rects[119], "生\u3000\u3000命", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[120], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[121], string.Empty + OfficerManager.nextOfficerAttr.iMaxHP, CommonText.str18middleStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[122], "魔       法", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[123], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[124], string.Empty + OfficerManager.nextOfficerAttr.iMaxMP, CommonText.str18middleStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[10], "攻       击", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[12], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[14], string.Empty + OfficerManager.nextOfficerAttr.iAttack, CommonText.str18middleStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[15], "防       御", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[18], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[24], string.Empty + OfficerManager.nextOfficerAttr.iDefense, CommonText.str18middleStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[27], "命       中", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[28], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[29], string.Empty + OfficerManager.nextOfficerAttr.iHit, CommonText.str18middleStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[31], "闪       避", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[32], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[35], string.Empty + OfficerManager.nextOfficerAttr.iDodge, CommonText.str18middleStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[36], "暴       击", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[37], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[42], string.Empty + OfficerManager.nextOfficerAttr.iCrit, CommonText.str18middleStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[70], "破       防", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[71], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[72], string.Empty + OfficerManager.nextOfficerAttr.iPoFang, CommonText.str18middleStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[73], "生命恢复", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[74], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[75], string.Empty + OfficerManager.nextOfficerAttr.iRecoveryHP, CommonText.str18middleStyles[2]);
			UnityEngine.GUI.Label(this.guiRes.rects[76], "魔法恢复", CommonText.str18leftStyles[14]);
			UnityEngine.GUI.DrawTexture(this.guiRes.rects[77], this.guiRes.images[89]);
			UnityEngine.GUI.Label(this.guiRes.rects[78], string.Empty + OfficerManager.nextOfficerAttr.iRecoveryMP, CommonText.str18middleStyles[2]);
		}
		// Section listing where reputation can be earned; buttons send codes 2 to 5.
		UnityEngine.GUI.DrawTexture(this.guiRes.rects[17], this.guiRes.images[30]);
		UnityEngine.GUI.Label(this.guiRes.rects[79], "升官会消耗声望，可以通过以下方式获得声望", CommonText.str14middleStyles[0]);
		if (UnityEngine.GUI.Button(this.guiRes.rects[80], "塔防", CommonStyle.buttonStyle2))
		{
			this.GUIEvent(2);
			return;
		}
		if (UnityEngine.GUI.Button(this.guiRes.rects[82], "擂台", CommonStyle.buttonStyle2))
		{
			this.GUIEvent(3);
			return;
		}
		if (UnityEngine.GUI.Button(this.guiRes.rects[84], "挑战", CommonStyle.buttonStyle2))
		{
			this.GUIEvent(4);
			return;
		}
		if (UnityEngine.GUI.Button(this.guiRes.rects[86], "任务", CommonStyle.buttonStyle2))
		{
			this.GUIEvent(5);
			return;
		}
		// The frame is drawn after the content so it sits over the panel edges.
		Graphics.DrawUIGBElement((float)this.gdata.x, (float)this.gdata.y, (float)this.gdata.width, (float)this.gdata.height, 138f, 138f, 0f, 0f, 2);
		UnityEngine.GUI.DrawTexture(this.guiRes.rects[5], this.guiRes.images[5]);
		UnityEngine.GUI.Label(this.guiRes.rects[100], "官职属性", CommonText.str22middleStyles[0]);
		// Code 0 asks the GUI manager to close the current GUI.
		if (UnityEngine.GUI.Button(this.guiRes.rects[7], string.Empty, CommonStyle.closeButtonStyle2))
		{
			this.GUIEvent(0);
			return;
		}
		// Runs only on frames where no button fired, since each click returns earlier.
		Control.fightGUI.DrawPlayerZhanLiChange();
	}

	/// <summary>
	/// Always returns 0; clicks are reported through GUIEvent instead.
	/// </summary>
	public int CurrentClickButton()
	{
		return 0;
	}

	public void DrawHintBox(UnityEngine.Rect targetposition, bool showme, HintType type)
	{
	}

	/// <summary>
	/// Returns null before Init and after Free.
	/// </summary>
	public GuiData GetGUIData()
	{
		return this.gdata;
	}

	public void GUIEvent(int eventType)
	{
		// Recorded before the focus check, so even a click that is then ignored updates the
		// manager's status.
		Control.guiManager.currentGUIStatusType = eventType;
		// Unfocused windows, or a false state from the input manager, drop the event with no
		// sound.
		if (!this.gdata.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
		// Shared by codes 2 to 5 when the player is not in a scene.
		string tips = "副本中无法进行该操作！";
		if (eventType == 0)
		{
			Control.guiManager.CloseGUI();
		}
		else if (eventType == 1)
		{
			// Code 1, from the promote button once reputation is enough.
			Control.officerManager.UpgradeOfficial(true, null);
		}
		else if (eventType == 100)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("声望达到{0}才能升至下一官衔！", OfficerManager.iNeedShengWang), false));
		}
		else if (eventType == 2)
		{
			// Code 2, from the 塔防 button, switches to module 28 only when PlayerManager.isInScene;
			// otherwise the tip is shown in textColors[9].
			if (PlayerManager.isInScene)
			{
				Control.fightGUI.SwitchModule(28);
			}
			else
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tips, CommonText.textColors[9], false));
			}
		}
		else if (eventType == 3)
		{
			// Code 3, from the 擂台 button, switches to module 36 under the same scene check.
			if (PlayerManager.isInScene)
			{
				Control.fightGUI.SwitchModule(36);
			}
			else
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tips, CommonText.textColors[9], false));
			}
		}
		else if (eventType == 4)
		{
			// Code 4, from the 挑战 button, switches to module 25 under the same scene check.
			if (PlayerManager.isInScene)
			{
				Control.fightGUI.SwitchModule(25);
			}
			else
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tips, CommonText.textColors[9], false));
			}
		}
		else if (eventType == 5)
		{
			// Code 5, from the 任务 button, switches to module 14 under the same scene check.
			if (PlayerManager.isInScene)
			{
				Control.fightGUI.SwitchModule(14);
			}
			else
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tips, CommonText.textColors[9], false));
			}
		}
		else if (eventType == 6)
		{
			// Fixed help text; the rank names are appended after it.
			string showIformationStr = "官职成长说明：\n\n1.提升官职需要扣除角色相应数额的声望值；\n2.当前角色官职属性将永久加成到角色属性上；\n3.官职等级如下：\n";
			// A null or empty name list leaves only the fixed text.
			if (OfficerManager.listOFCNames != null && OfficerManager.listOFCNames.Count > 0)
			{
				foreach (string ofccontent in OfficerManager.listOFCNames)
				{
					// Each name is wrapped in brackets and followed by a period with no separator,
					// so names A and B give "[A].[B].".
					string lineinfo = "[" + ofccontent + "].";
					showIformationStr += lineinfo;
				}
			}
			Control.guiManager.OpenGUI(new ShowInfoGUI(true, showIformationStr, string.Empty, CommonText.str18upperleftStyles[2]));
		}
	}

	/// <summary>
	/// Sets the focus flag that Draw uses for GUI.enabled and GUIEvent uses to accept or drop
	/// clicks; requires Init to have run.
	/// </summary>
	public void SetFoucs(bool ok)
	{
		this.gdata.isFocus = ok;
	}
}
