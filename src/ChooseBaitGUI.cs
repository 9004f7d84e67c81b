/*
 * A single-instance window that lists up to three fishing baits, shows how many of each the player
 * holds, and lets the player pick one and start fishing. The bait list, the selection and the
 * selected bait are static, so they outlive the window object: InitBaitData fills the list from a
 * server message, and ComputePropCount refreshes icons, held counts and count text from the
 * package manager. Init lays out the slots, and ShowWindow draws them and sends clicks to
 * GUIEvent, which either changes the selection or asks the homeland manager to begin fishing.
 * Action closes the window on a press outside its area, and Close frees resources and drops the
 * instance.
 */
using System;
using UnityEngine;

public class ChooseBaitGUI : IGUI
{
	private ChooseBaitGUI()
	{
	}

	/// <summary>
	/// Lazily creates the window; after Free clears the field, the next call returns a fresh object
	/// whose guiData and guiRes stay null until Init runs.
	/// </summary>
	public static ChooseBaitGUI Instance()
	{
		if (ChooseBaitGUI.chooseBaitGUI == null)
		{
			ChooseBaitGUI.chooseBaitGUI = new ChooseBaitGUI();
		}
		return ChooseBaitGUI.chooseBaitGUI;
	}

	public void Init()
	{
		this.guiRes = new GUIResource("ChooseBaitGUI", true, 1, 1);
		this.guiData = new GuiData();
		this.guiData.isShow = false;
		this.guiData.id = GUIDef.GUI_ChooseBaitGUI;
		this.guiData.x = (int)this.guiRes.ox;
		this.guiData.y = (int)this.guiRes.oy;
		this.guiData.width = this.guiRes.width;
		this.guiData.height = this.guiRes.height;
		this.guiData.isSingleUI = true;
		this.baitBgRect = new Rect[3];
		this.baitNameRect = new Rect[3];
		this.baitCountRect = new Rect[3];
		this.baitBgRect[0] = this.guiRes.rects[9];
		this.baitBgRect[1] = this.guiRes.rects[10];
		this.baitBgRect[2] = this.guiRes.rects[11];
		// Each slot copies the name and count rects and shifts only x, keeping slot 0's spacing;
		// if rect 9 sits at x=100 and rect 113 at x=120, a slot background at x=200 gets its name
		// at x=220.
		float nameOffsetX = this.guiRes.rects[113].x - this.guiRes.rects[9].x;
		float countOffsetX = this.guiRes.rects[1].x - this.guiRes.rects[9].x;
		for (int i = 0; i < 3; i++)
		{
			this.baitNameRect[i] = this.guiRes.rects[113];
			this.baitNameRect[i].x = this.baitBgRect[i].x + nameOffsetX;
			this.baitCountRect[i] = this.guiRes.rects[1];
			this.baitCountRect[i].x = this.baitBgRect[i].x + countOffsetX;
		}
		// The list is only requested when none is cached; otherwise cached entries are refreshed,
		// since Free cleared their icons and held counts may have changed.
		if (ChooseBaitGUI.baits == null)
		{
			Control.homelandManager.HandleGetBaitInfo(true, null);
		}
		else
		{
			ChooseBaitGUI.ComputePropCount();
		}
		this.clickRect = this.guiRes.rects[146];
		// clickRect is moved into screen coordinates by adding the window origin.
		// Action tests GetTruePosition against it, and a press outside it closes the window.
		this.clickRect.x += (float)this.guiData.x;
		this.clickRect.y += (float)this.guiData.y;
		CommonTexture2.LoadSelectFrameSquare(true);
	}

	/// <summary>
	/// Reads a short count, then per bait an int prop id, name string, icon string and quality
	/// byte; a count of zero or less keeps any earlier list. Quality is clamped to 1..7 because
	/// ShowWindow uses it to index text styles, and each bait needs exactly one item.
	/// </summary>
	public static void InitBaitData(Message msg)
	{
		if (msg == null)
		{
			return;
		}
		int count = msg.GetShort();
		if (count > 0)
		{
			ChooseBaitGUI.baits = new HouseProp[count];
			for (int i = 0; i < count; i++)
			{
				ChooseBaitGUI.baits[i] = new HouseProp();
				ChooseBaitGUI.baits[i].iProp = msg.GetInt();
				ChooseBaitGUI.baits[i].strName = msg.GetString();
				ChooseBaitGUI.baits[i].strIcon = msg.GetString();
				ChooseBaitGUI.baits[i].iQuality = (int)msg.GetByte();
				ChooseBaitGUI.baits[i].iQuality = Mathf.Clamp(ChooseBaitGUI.baits[i].iQuality, 1, 7);
				ChooseBaitGUI.baits[i].iNeedCount = 1;
			}
			ChooseBaitGUI.ComputePropCount();
		}
	}

	/// <summary>
	/// Reloads 60x60 icons, reads held counts and builds the colored need/held text that ShowWindow
	/// prints.
	/// </summary>
	private static void ComputePropCount()
	{
		if (ChooseBaitGUI.baits != null && ChooseBaitGUI.baits.Length > 0)
		{
			HouseProp[] array = ChooseBaitGUI.baits;
			for (int i = 0; i < array.Length; i++)
			{
				HouseProp houseProp = array[i];
				if (houseProp != null)
				{
					if (houseProp.strIcon != null)
					{
						houseProp.icon = Resource.GetIcon(houseProp.strIcon, 60, 60, false, false);
					}
					houseProp.iQuality = Mathf.Clamp(houseProp.iQuality, 1, 7);
					houseProp.iHadCount = Control.packageManager.GetPropsNumByID(houseProp.iProp, 1);
					// With one needed and none held the entry reads "1/0" in red and is marked not
					// enough, which grays out the start button.
					if (houseProp.iHadCount < houseProp.iNeedCount)
					{
						houseProp.iColor = 9;
						houseProp.isEnough = false;
						houseProp.needAndHad = "<color=white>1/</color><color=red>" + houseProp.iHadCount + "</color>";
					}
					else
					{
						houseProp.iColor = 3;
						houseProp.isEnough = true;
						houseProp.needAndHad = "<color=white>1/</color><color=green>" + houseProp.iHadCount + "</color>";
					}
				}
			}
			// Restores the selection to the last clicked index, which starts at 0, so a reopened
			// window keeps the earlier choice.
			if (ChooseBaitGUI.baits[0] != null)
			{
				ChooseBaitGUI.iSelectBait = ChooseBaitGUI.iClickBait;
				ChooseBaitGUI.selectedBait = ChooseBaitGUI.baits[ChooseBaitGUI.iSelectBait];
			}
		}
	}

	/// <summary>
	/// Icons are freed by name and set to null, but the static bait array is kept for the next
	/// opening.
	/// </summary>
	public void Free()
	{
		this.guiRes.Free();
		ChooseBaitGUI.chooseBaitGUI = null;
		if (ChooseBaitGUI.baits != null)
		{
			HouseProp[] array = ChooseBaitGUI.baits;
			for (int i = 0; i < array.Length; i++)
			{
				HouseProp houseProp = array[i];
				if (houseProp != null && houseProp.icon != null)
				{
					Resource.FreeIcon(houseProp.strIcon);
					houseProp.icon = null;
				}
			}
		}
		CommonTexture2.LoadSelectFrameSquare(false);
	}

	public void Open()
	{
		this.guiData.isShow = true;
	}

	public void Close()
	{
		this.guiData.isShow = false;
		this.Free();
	}

	public void Draw()
	{
		if (this.guiData != null && this.guiData.isShow)
		{
			GUI.Window(this.guiData.id, new Rect((float)this.guiData.x, (float)this.guiData.y, (float)this.guiData.width, (float)this.guiData.height), new GUI.WindowFunction(this.ShowWindow), string.Empty, GUIStyle.none);
		}
	}

	/// <summary>
	/// The three slot backgrounds are always drawn; baits fill slots in order, skipping null
	/// entries, so slot and bait index can differ, and only the first three baits are considered.
	/// </summary>
	private void ShowWindow(int iWindowID)
	{
		GUI.DrawTexture(this.guiRes.rects[146], this.guiRes.images[146]);
		GUI.DrawTexture(this.guiRes.rects[9], this.guiRes.images[9]);
		GUI.DrawTexture(this.guiRes.rects[10], this.guiRes.images[9]);
		GUI.DrawTexture(this.guiRes.rects[11], this.guiRes.images[9]);
		if (ChooseBaitGUI.baits != null && ChooseBaitGUI.baits.Length > 0)
		{
			int slot = 0;
			for (int i = 0; i < 3; i++)
			{
				if (i >= ChooseBaitGUI.baits.Length)
				{
					break;
				}
				if (ChooseBaitGUI.baits[i] != null)
				{
					if (ChooseBaitGUI.baits[i].icon != null)
					{
						GUI.DrawTexture(this.baitBgRect[slot], ChooseBaitGUI.baits[i].icon);
					}
					// The highlight is compared against the bait index, not the slot.
					if (ChooseBaitGUI.iSelectBait == i)
					{
						GUI.DrawTexture(this.baitBgRect[slot], CommonTexture2.SelectFrameSquare);
					}
					GUI.DrawTexture(this.baitNameRect[slot], this.guiRes.images[112]);
					GUI.Label(this.baitNameRect[slot], ChooseBaitGUI.baits[i].strName, CommonText.str14middleStyles[ChooseBaitGUI.baits[i].iQuality]);
					GUI.Label(this.baitCountRect[slot], " " + ChooseBaitGUI.baits[i].needAndHad, CommonText.str14rightStyles[2]);
					if (GUI.Button(this.baitBgRect[slot], string.Empty, GUIStyle.none))
					{
						ChooseBaitGUI.iClickBait = i;
						this.GUIEvent(1);
					}
					slot++;
				}
			}
		}
		// Start works only when the selected bait is held in sufficient count; otherwise a gray
		// button is drawn whose press is ignored.
		if (ChooseBaitGUI.selectedBait != null && ChooseBaitGUI.selectedBait.isEnough)
		{
			if (GUI.Button(this.guiRes.rects[75], "开始", CommonStyle.buttonGreenStyle2))
			{
				this.GUIEvent(2);
			}
		}
		else
		{
			GUI.Button(this.guiRes.rects[75], "开始", CommonStyle.buttonGrayStyle2);
		}
	}

	public GuiData GetGUIData()
	{
		return this.guiData;
	}

	/// <summary>
	/// The status type is recorded before the focus and input check, so it changes even when the
	/// event is then dropped.
	/// </summary>
	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		if (!this.guiData.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		switch (eventType)
		{
		case 0:
			Control.guiManager.CloseGUI();
			break;
		case 1:
			// Ignores a click on the already selected bait or on an index that is out of range or
			// empty.
			if (ChooseBaitGUI.baits != null && ChooseBaitGUI.iClickBait != ChooseBaitGUI.iSelectBait && ChooseBaitGUI.iClickBait >= 0 && ChooseBaitGUI.iClickBait < ChooseBaitGUI.baits.Length && ChooseBaitGUI.baits[ChooseBaitGUI.iClickBait] != null)
			{
				ChooseBaitGUI.iSelectBait = ChooseBaitGUI.iClickBait;
				ChooseBaitGUI.selectedBait = ChooseBaitGUI.baits[ChooseBaitGUI.iSelectBait];
			}
			break;
		case 2:
			if (ChooseBaitGUI.selectedBait != null)
			{
				// Fishing starts with the selected bait's prop id.
				Control.homelandManager.HandleBeginFishing(true, ChooseBaitGUI.selectedBait.iProp, null);
			}
			break;
		}
	}

	public void SetFoucs(bool ok)
	{
		this.guiData.isFocus = ok;
	}

	/// <summary>
	/// Runs only while focused; any left press outside clickRect closes the window through event 0.
	/// </summary>
	public void Action()
	{
		if (this.guiData == null || !this.guiData.isFocus)
		{
			return;
		}
		if (Control.inputManager.GetMouseButtonDown(0))
		{
			Vector2 truePosition = Control.inputManager.GetTruePosition();
			if (!this.clickRect.Contains(truePosition))
			{
				this.GUIEvent(0);
			}
		}
	}

	/// <summary>
	/// No button is tracked, so this always returns -1.
	/// </summary>
	public int CurrentClickButton()
	{
		return -1;
	}

	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}

	private Rect[] baitBgRect;

	private Rect[] baitNameRect;

	private Rect[] baitCountRect;

	private GuiData guiData;

	private GUIResource guiRes;

	private static ChooseBaitGUI chooseBaitGUI;

	private static HouseProp[] baits;

	private static int iSelectBait;

	private static int iClickBait;

	private static bool hadGetData;

	private static HouseProp selectedBait;

	private Rect clickRect;
}
