/*
 * Shows a draggable GM command window with three pages chosen by UI_FLAG: a list of groups (1), a
 * list of commands from a picked group or a search (2), and a parameter form that sends the
 * command (3). Each button in GMInfo calls GUIEvent with a code from 1 to 5. GUIEvent switches
 * UI_FLAG, refills searchDictionary, and resets slider and isNeedCalcHeight so the next draw
 * recomputes the scroll height. Init must run before Action or Draw, since it builds gdata, guiRes
 * and the slider control. After Close, gdata is null and both Action and Draw do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GMMainGUI : IGUI
{
	/// <summary>
	/// Page selector: 1 is groups, 2 is commands, 3 is the parameter form. Only GUIEvent changes
	/// it.
	/// </summary>
	private int UI_FLAG = 1;

	private GuiData gdata;

	private GUIResource guiRes;

	private GM gm;

	private GMSystemManager manager;

	/// <summary>
	/// Maps group name to group id, holding only groups with at least one item. It is built once in
	/// the constructor, and Add throws on a repeated name.
	/// </summary>
	private Dictionary<string, int> groupDictionary;

	/// <summary>
	/// Maps command description to command id for page 2. Search (event 2) or a group pick (event
	/// 4) refills it.
	/// </summary>
	private Dictionary<string, int> searchDictionary;

	private string searchString = string.Empty;

	private GUIStyle textStyle;

	private GUIStyle searchTextFieldStyle;

	private int groupID;

	private int commandID;

	private string commandName;

	private string commandName_desc;

	private string formatStr;

	private string paramStr;

	private string[] inputParams;

	/// <summary>
	/// Live window position while dragging. gdata.x and gdata.y are updated only when the mouse is
	/// released.
	/// </summary>
	private float _x;

	private float _y;

	private Vector2 firstPos = Vector2.zero;

	private Vector2 secondPos = Vector2.zero;

	private SliderControl sliderControl;

	private float slider;

	private float sideHeight;

	private float labelWidth;

	private float fieldWidth;

	/// <summary>
	/// Keeps the text of up to ten parameter fields between frames. Going back from page 3 empties
	/// it.
	/// </summary>
	private string[] tempInput = new string[10];

	private Rect dragRect;

	private bool isInDraging;

	private Rect commandDescRect;

	/// <summary>
	/// Set to true whenever the shown list changes, so the next GMInfo pass recomputes sideHeight,
	/// the extra scrollable height.
	/// </summary>
	private bool isNeedCalcHeight = true;

	private float serialBtnWidth;

	/// <summary>
	/// Row height: 36 scaled by Utils.scaleY.
	/// </summary>
	private float Y_36 = 36f * Utils.scaleY;

	public GMMainGUI(GM gm, GMSystemManager manager)
	{
		this.gm = gm;
		this.manager = manager;
		groupDictionary = new Dictionary<string, int>();
		searchDictionary = new Dictionary<string, int>();
		for (int i = 0; i < gm.GMGroupList.Count; i++)
		{
			if (gm.GMGroupList[i].GMItemList.Count > 0)
			{
				groupDictionary.Add(gm.GMGroupList[i].name, gm.GMGroupList[i].id);
			}
		}
	}

	public void Init()
	{
		gdata = new GuiData();
		gdata.id = GUIDef.GUI_GMMainGUI;
		guiRes = new GUIResource("GMMainGUI", true, 0, 0);
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		// Centers the window. For example, a 1280-wide screen and an 800-wide window give x = 240.
		gdata.x = (Screen.width - gdata.width) / 2;
		gdata.y = (Screen.height - gdata.height) / 2;
		_x = gdata.x;
		_y = gdata.y;
		// The slider works in screen coordinates, so it takes list rect 22 offset by the window
		// position. It has to be rebuilt after every drag.
		sliderControl = new SliderControl(new Rect(guiRes.rects[22].x + (float)gdata.x, guiRes.rects[22].y + (float)gdata.y, guiRes.rects[22].width, guiRes.rects[22].height), Control.inputManager, 6f, 0);
		dragRect = new Rect(guiRes.rects[30].x + (float)gdata.x, guiRes.rects[30].y + (float)gdata.y, guiRes.rects[30].width, guiRes.rects[30].height);
		// Window-local, with no gdata offset, because it is used inside the GUI.Window callback.
		commandDescRect = new Rect(guiRes.rects[16].x, guiRes.rects[16].y, guiRes.rects[22].width, guiRes.rects[16].height);
		searchTextFieldStyle = new GUIStyle();
		searchTextFieldStyle.normal.background = guiRes.images[16];
		searchTextFieldStyle.alignment = TextAnchor.MiddleLeft;
		searchTextFieldStyle.font = CommonFont.commonFont;
		searchTextFieldStyle.fontSize = CommonFont.bigSize;
		searchTextFieldStyle.normal.textColor = Color.white;
		textStyle = new GUIStyle();
		textStyle.normal.textColor = Color.white;
		textStyle.alignment = TextAnchor.MiddleLeft;
		textStyle.font = CommonFont.commonFont;
		textStyle.fontSize = CommonFont.bigSize;
		// Parameter rows split the list width into a one-third label and a two-thirds text field.
		labelWidth = guiRes.rects[22].width / 3f;
		fieldWidth = guiRes.rects[22].width * 2f / 3f;
		serialBtnWidth = guiRes.rects[22].width;
	}

	public void Open()
	{
		gdata.isShow = true;
	}

	public void Close()
	{
		gdata = null;
		if (guiRes != null)
		{
			guiRes.Free();
			guiRes = null;
		}
		gm = null;
		manager = null;
		groupDictionary.Clear();
		groupDictionary = null;
		searchDictionary.Clear();
		searchDictionary = null;
		textStyle = null;
		searchTextFieldStyle = null;
	}

	public void Action()
	{
		if (gdata != null && gdata.isShow)
		{
			// slider is the vertical offset applied to the inner list group, and sideHeight bounds
			// how far it can scroll.
			slider = sliderControl.SliderUpDown(sideHeight, 0f, false);
		}
	}

	public void Draw()
	{
		if (gdata == null || !gdata.isShow)
		{
			return;
		}
		// A drag starts only on mouse down inside the title strip, rect 30. Mouse positions here
		// are in screen space.
		if (Event.current.type == EventType.MouseDown && dragRect.Contains(Event.current.mousePosition))
		{
			isInDraging = true;
			firstPos = Event.current.mousePosition;
		}
		if (isInDraging && Event.current.type == EventType.MouseDrag)
		{
			secondPos = Event.current.mousePosition;
			// For example, gdata.x 240, pressed at x 300 and now at x 350, gives _x = 290.
			_x = (float)gdata.x + (secondPos.x - firstPos.x);
			_y = (float)gdata.y + (secondPos.y - firstPos.y);
		}
		if (isInDraging && Event.current.type == EventType.MouseUp)
		{
			isInDraging = false;
			// Commits the new position and rebuilds the slider and drag rects that depend on it.
			gdata.x = (int)_x;
			gdata.y = (int)_y;
			sliderControl = new SliderControl(new Rect(guiRes.rects[22].x + (float)gdata.x, guiRes.rects[22].y + (float)gdata.y, guiRes.rects[22].width, guiRes.rects[22].height), Control.inputManager, 6f, 0);
			dragRect = new Rect(guiRes.rects[30].x + (float)gdata.x, guiRes.rects[30].y + (float)gdata.y, guiRes.rects[30].width, guiRes.rects[30].height);
		}
		// GMInfo runs in window-local coordinates, and BringWindowToFront keeps this window above
		// the others.
		GUI.Window(gdata.id, new Rect(_x, _y, gdata.width, gdata.height), GMInfo, string.Empty, GUIStyle.none);
		GUI.BringWindowToFront(gdata.id);
	}

	/// <summary>
	/// Draws the frame, then the page for UI_FLAG. Every button handler returns right after
	/// GUIEvent, so the rest of the page is not drawn with state that has just changed.
	/// </summary>
	private void GMInfo(int windowID)
	{
		GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
		GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
		GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
		GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
		GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
		GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
		GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
		GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
		GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
		GUI.DrawTexture(guiRes.rects[30], guiRes.images[30]);
		GUI.Label(guiRes.rects[17], "GM", CommonText.str22middleStyles[0]);
		if (isInDraging)
		{
			GUI.Label(guiRes.rects[30], "正在拖动中。。。", CommonText.str22middleStyles[3]);
		}
		if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
		{
			GUIEvent(1);
			return;
		}
		if (UI_FLAG == 1)
		{
			searchString = GUI.TextArea(guiRes.rects[16], searchString, 65535, searchTextFieldStyle);
			if (GUI.Button(guiRes.rects[53], "搜索", CommonStyle.buttonGreenStyle2))
			{
				GUIEvent(2);
				return;
			}
			GUI.DrawTexture(guiRes.rects[46], guiRes.images[31]);
			GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);
			GUI.DrawTexture(guiRes.rects[49], guiRes.images[49]);
			GUI.DrawTexture(guiRes.rects[51], guiRes.images[51]);
			GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
			GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
			GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
			GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
			GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);
			GUI.BeginGroup(guiRes.rects[22]);
			// The inner group is shifted by slider and is sideHeight taller, so the outer group
			// clips rows that are out of view and scrolling brings them in.
			GUI.BeginGroup(new Rect(0f, slider, guiRes.rects[22].width, guiRes.rects[22].height + sideHeight));
			if (isNeedCalcHeight)
			{
				isNeedCalcHeight = false;
				sideHeight = Y_36 * (float)groupDictionary.Count;
			}
			int num = 0;
			foreach (KeyValuePair<string, int> item in groupDictionary)
			{
				// A row counts as picked only when the slider control also reports a click, which
				// separates a tap from a scroll drag.
				if (GUI.Button(new Rect(0f, (float)num * Y_36, serialBtnWidth, Y_36), item.Key, textStyle) && sliderControl.IsClick)
				{
					groupID = item.Value;
					GUIEvent(4);
					// Both groups are closed before returning so BeginGroup and EndGroup stay
					// balanced.
					GUI.EndGroup();
					GUI.EndGroup();
					return;
				}
				num++;
			}
			GUI.EndGroup();
			GUI.EndGroup();
		}
		else if (UI_FLAG == 2)
		{
			searchString = GUI.TextArea(guiRes.rects[16], searchString, 65535, searchTextFieldStyle);
			if (GUI.Button(guiRes.rects[53], "搜索", CommonStyle.buttonGreenStyle2))
			{
				GUIEvent(2);
				return;
			}
			GUI.DrawTexture(guiRes.rects[46], guiRes.images[31]);
			GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);
			GUI.DrawTexture(guiRes.rects[49], guiRes.images[49]);
			GUI.DrawTexture(guiRes.rects[51], guiRes.images[51]);
			GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
			GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
			GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
			GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
			GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);
			GUI.BeginGroup(guiRes.rects[22]);
			GUI.BeginGroup(new Rect(0f, slider, guiRes.rects[22].width, guiRes.rects[22].height + sideHeight));
			if (isNeedCalcHeight)
			{
				isNeedCalcHeight = false;
				sideHeight = Y_36 * (float)searchDictionary.Count;
			}
			int num2 = 0;
			foreach (KeyValuePair<string, int> item2 in searchDictionary)
			{
				if (GUI.Button(new Rect(0f, (float)num2 * Y_36, serialBtnWidth, Y_36), item2.Key, textStyle) && sliderControl.IsClick)
				{
					commandID = item2.Value;
					GUIEvent(4);
					GUI.EndGroup();
					GUI.EndGroup();
					return;
				}
				num2++;
			}
			GUI.EndGroup();
			GUI.EndGroup();
			if (GUI.Button(guiRes.rects[3], "返回", CommonStyle.buttonStyle2))
			{
				GUIEvent(5);
				return;
			}
		}
		else if (UI_FLAG == 3)
		{
			// The first space-separated token of formatStr is skipped, and each remaining token
			// becomes one labeled field. For example, "cmd a b" gives fields a and b and an
			// inputParams of length 2, rebuilt each pass from the trimmed tempInput.
			string[] array = formatStr.Split(' ');
			inputParams = null;
			inputParams = new string[array.Length - 1];
			GUI.Label(commandDescRect, commandName_desc + "：$" + commandName, searchTextFieldStyle);
			GUI.DrawTexture(guiRes.rects[46], guiRes.images[31]);
			GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);
			GUI.DrawTexture(guiRes.rects[49], guiRes.images[49]);
			GUI.DrawTexture(guiRes.rects[51], guiRes.images[51]);
			GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
			GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
			GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
			GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
			GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);
			GUI.BeginGroup(guiRes.rects[22]);
			GUI.BeginGroup(new Rect(0f, slider, guiRes.rects[22].width, guiRes.rects[22].height + sideHeight));
			if (isNeedCalcHeight)
			{
				isNeedCalcHeight = false;
				// Rows start at index 1, so row 0 stays blank and array.Length rows cover the
				// form.
				sideHeight = Y_36 * (float)array.Length;
			}
			for (int i = 1; i < array.Length; i++)
			{
				GUI.Label(new Rect(0f, Y_36 * (float)i, labelWidth, Y_36), array[i] + "：", textStyle);
				// An entry that is still null is shown as an empty field.
				tempInput[i - 1] = GUI.TextArea(new Rect(labelWidth, Y_36 * (float)i, fieldWidth, Y_36), (tempInput[i - 1] == null) ? string.Empty : tempInput[i - 1], 65535, searchTextFieldStyle);
				inputParams[i - 1] = tempInput[i - 1].Trim();
			}
			GUI.EndGroup();
			GUI.EndGroup();
			if (GUI.Button(guiRes.rects[3], "返回", CommonStyle.buttonStyle2))
			{
				GUIEvent(5);
				return;
			}
			if (GUI.Button(guiRes.rects[52], "发送", CommonStyle.buttonStyle2))
			{
				GUIEvent(3);
				return;
			}
		}
		if (sliderControl.IsNeedDrawBar)
		{
			// The bar rect is in screen space, so the window position is subtracted to draw it
			// inside the window.
			GUI.Label(new Rect(sliderControl.SliderBarRect().x - (float)gdata.x, sliderControl.SliderBarRect().y - (float)gdata.y, sliderControl.SliderBarRect().width, sliderControl.SliderBarRect().height), string.Empty, CommonStyle.sliderBarStyle2);
		}
	}

	public int CurrentClickButton()
	{
		return 0;
	}

	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}

	public GuiData GetGUIData()
	{
		return gdata;
	}

	/// <summary>
	/// Always records the event type with the GUI manager, but acts only while the window has
	/// focus. Codes are 1 close, 2 search, 3 send, 4 row picked, and 5 back.
	/// </summary>
	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		if (!gdata.isFocus)
		{
			return;
		}
		switch (eventType)
		{
		case 1:
			Control.guiManager.CloseGUI();
			break;
		case 2:
		{
			searchDictionary.Clear();
			for (int i = 0; i < gm.GMGroupList.Count; i++)
			{
				GMGroup gMGroup = gm.GMGroupList[i];
				for (int j = 0; j < gMGroup.GMItemList.Count; j++)
				{
					// Substring match, so an empty searchString matches every item. A description
					// shared by two items makes Add throw.
					if (gMGroup.GMItemList[j].name_desc.Contains(searchString))
					{
						searchDictionary.Add(gMGroup.GMItemList[j].name_desc, gMGroup.GMItemList[j].id);
					}
				}
			}
			// From page 1 this jumps to page 2. On page 2 only the list contents are refreshed and
			// the scroll position stays.
			if (UI_FLAG == 1)
			{
				slider = 0f;
				UI_FLAG = 2;
			}
			isNeedCalcHeight = true;
			break;
		}
		case 3:
			if (paramStr.Equals(string.Empty))
			{
				if (manager.IsGMInfo("$" + commandName, false))
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "命令发送成功！", Color.green, false));
				}
			}
			else if (inputParams.Length != paramStr.Split(' ').Length)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "输入参数个数不对！", Color.red, false));
			}
			else if (manager.IsGMInfo("$" + commandName + '\u001f' + string.Join('\u001f'.ToString(), inputParams), false))
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "命令发送成功！", Color.green, false));
			}
			break;
		case 4:
			// A row picked on page 1 fills the list with the items of the group whose id matches,
			// stopping at the first such group.
			if (UI_FLAG == 1)
			{
				searchDictionary.Clear();
				for (int k = 0; k < gm.GMGroupList.Count; k++)
				{
					if (gm.GMGroupList[k].id != groupID)
					{
						continue;
					}
					for (int l = 0; l < gm.GMGroupList[k].GMItemList.Count; l++)
					{
						searchDictionary.Add(gm.GMGroupList[k].GMItemList[l].name_desc, gm.GMGroupList[k].GMItemList[l].id);
					}
					break;
				}
				slider = 0f;
				UI_FLAG = 2;
				isNeedCalcHeight = true;
			}
			else
			{
				if (UI_FLAG != 2)
				{
					break;
				}
				// Command id 104 opens WupinGUI instead of the form and stays on page 2.
				if (commandID == 104)
				{
					Control.guiManager.OpenGUI(new WupinGUI(manager, string.Empty, string.Empty, 2));
					break;
				}
				// Searches every group for the command id and copies name, description, format and
				// param from the first match. With no match, the previous values remain.
				bool flag = false;
				for (int m = 0; m < gm.GMGroupList.Count; m++)
				{
					GMGroup gMGroup2 = gm.GMGroupList[m];
					for (int n = 0; n < gMGroup2.GMItemList.Count; n++)
					{
						if (gMGroup2.GMItemList[n].id == commandID)
						{
							commandName = gMGroup2.GMItemList[n].name;
							commandName_desc = gMGroup2.GMItemList[n].name_desc;
							formatStr = gMGroup2.GMItemList[n].format;
							paramStr = gMGroup2.GMItemList[n].param;
							flag = true;
							break;
						}
					}
					if (flag)
					{
						break;
					}
				}
				UI_FLAG = 3;
				isNeedCalcHeight = true;
			}
			break;
		case 5:
			// Back from page 2 to page 1 clears the search text. Back from page 3 to page 2 clears
			// the typed parameters.
			if (UI_FLAG == 2)
			{
				slider = 0f;
				searchString = string.Empty;
				UI_FLAG = 1;
				isNeedCalcHeight = true;
			}
			else if (UI_FLAG == 3)
			{
				slider = 0f;
				for (int num = 0; num < tempInput.Length; num++)
				{
					tempInput[num] = string.Empty;
				}
				UI_FLAG = 2;
				isNeedCalcHeight = true;
			}
			break;
		}
	}

	/// <summary>
	/// Passes the focus state on to the slider control as well, so scrolling follows window focus.
	/// </summary>
	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
		sliderControl.SetFoucs(ok);
	}
}
