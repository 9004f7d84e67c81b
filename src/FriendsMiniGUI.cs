/*
 * Shows a small pop-up list of online friends at a given screen point and reports the friend the
 * player picks. The window reuses the PlayerMenuGUI resource. Init clamps the window onto the
 * screen and builds a Slide over the list area. Action closes the pop-up on any click outside it
 * and updates the Slide, and WindowFunc draws the rows at the Slide's scroll offset, asking
 * FriendsManager for further pages when the list is pulled past its end. A pick is stored in
 * selectID and selectName and passed to the optional callback through GUIEvent(1), which then
 * closes the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendsMiniGUI : IGUI
{
	private GUIResource guiRes;

	private OnSelectFriendsCallBack callBackFunc;

	private Slide slide;

	private Rect windowRect;

	/// <summary>
	/// This is the next page index requested from FriendsManager; as a byte it wraps from 255 back
	/// to 0.
	/// </summary>
	private byte page;

	private GuiData guiData = new GuiData();

	private GUIStyle windowStyle = new GUIStyle();

	private GUIStyle buttonStyle = new GUIStyle();

	/// <summary>
	/// A value of -1 means nothing has been picked; once set, WindowFunc fires GUIEvent(1) on each
	/// draw for as long as it stays set.
	/// </summary>
	private int selectID = -1;

	private string selectName = string.Empty;

	public FriendsMiniGUI(int x, int y)
	{
		this.guiData.x = x;
		this.guiData.y = y;
	}

	public FriendsMiniGUI(int x, int y, OnSelectFriendsCallBack func)
	{
		this.guiData.x = x;
		this.guiData.y = y;
		this.callBackFunc = func;
	}

	public void Init()
	{
		this.guiRes = new GUIResource("PlayerMenuGUI", true, -1, -1);
		this.guiData.id = GUIDef.GUI_FriendsMiniGUI;
		this.guiData.width = this.guiRes.width;
		this.guiData.height = this.guiRes.height;
		// Keeps the pop-up on screen. A right overflow pulls x back to the screen edge, while a
		// bottom overflow moves the window up by its full height so it opens above the point. For
		// example, with y 500, height 300 and screen height 720, 800 > 720, so y becomes 200.
		if (this.guiData.x + this.guiData.width > Screen.width)
		{
			this.guiData.x = Screen.width - this.guiData.width;
		}
		if (this.guiData.y + this.guiData.height > Screen.height)
		{
			this.guiData.y -= this.guiData.height;
		}
		this.windowRect = new Rect((float)this.guiData.x, (float)this.guiData.y, (float)this.guiData.width, (float)this.guiData.height);
		this.buttonStyle = new GUIStyle();
		this.buttonStyle.alignment = TextAnchor.MiddleCenter;
		this.buttonStyle.font = CommonFont.commonFont;
		this.buttonStyle.fontSize = CommonFont.normalSize;
		this.buttonStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_shurukuang_down", typeof(Texture2D));
		this.buttonStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_shurukuang", typeof(Texture2D));
		this.buttonStyle.normal.textColor = CommonText.textColors[0];
		this.buttonStyle.active.textColor = new Color(0f, 0.9372549f, 0.88235295f);
		// The Slide is given the list area shifted by the window origin, that is in screen
		// coordinates, while BeginGroup in WindowFunc uses the window-local rects[24].
		Rect rect = new Rect(this.guiRes.rects[24]);
		rect.x = this.windowRect.x + this.guiRes.rects[24].x;
		rect.y = this.windowRect.y + this.guiRes.rects[24].y;
		this.slide = new Slide(rect, Control.inputManager, -1f, SlideType.UpDown, 1000f);
	}

	public void Open()
	{
		// Calls FriendsManager.GetSocialityCount before showing the window; WindowFunc compares
		// onlineSocialsCount[1] with the number of rows drawn to decide whether more pages exist.
		FriendsManager.GetSocialityCount(true, null);
		this.guiData.isShow = true;
	}

	public void Close()
	{
		// Releases the two button backgrounds that Init loaded with Resources.Load, then frees the
		// layout resource.
		Resources.UnloadAsset(this.buttonStyle.normal.background);
		Resources.UnloadAsset(this.buttonStyle.active.background);
		this.guiRes.Free();
		this.guiData.isShow = false;
	}

	public void Action()
	{
		if (Control.inputManager.GetMouseButtonDown(0))
		{
			// Input.mousePosition counts y from the bottom while GUI rects count from the top, so
			// y is flipped before the point is tested against the window rectangle.
			Vector2 position = new Vector2(Input.mousePosition.x, (float)Screen.height - Input.mousePosition.y);
			if (!this.windowRect.Contains(position))
			{
				this.GUIEvent(0);
				return;
			}
		}
		this.slide.Update();
	}

	public void Draw()
	{
		if (this.guiData != null && this.guiData.isShow)
		{
			// GUI.enabled is saved and restored so that disabling the controls of an unfocused
			// pop-up does not carry over to windows drawn afterwards.
			bool enabled = GUI.enabled;
			GUI.enabled = this.guiData.isFocus;
			GUI.Window(this.guiData.id, this.windowRect, new GUI.WindowFunction(this.WindowFunc), string.Empty, this.windowStyle);
			GUI.BringWindowToFront(this.guiData.id);
			GUI.enabled = enabled;
		}
	}

	private void WindowFunc(int id)
	{
		this.slide.Enable = this.guiData.isFocus;
		GUI.DrawTexture(this.guiRes.rects[23], this.guiRes.images[23]);
		GUI.DrawTexture(this.guiRes.rects[13], this.guiRes.images[13]);
		GUI.DrawTexture(this.guiRes.rects[14], this.guiRes.images[14]);
		GUI.DrawTexture(this.guiRes.rects[15], this.guiRes.images[15]);
		GUI.DrawTexture(this.guiRes.rects[16], this.guiRes.images[16]);
		GUI.DrawTexture(this.guiRes.rects[17], this.guiRes.images[17]);
		GUI.DrawTexture(this.guiRes.rects[18], this.guiRes.images[18]);
		GUI.DrawTexture(this.guiRes.rects[21], this.guiRes.images[21]);
		GUI.DrawTexture(this.guiRes.rects[19], this.guiRes.images[19]);
		if (FriendsManager.friendsList == null)
		{
			return;
		}
		GUI.BeginGroup(this.guiRes.rects[24]);
		// The offset cancels rects[10]'s own position, so OffsetRect places the first row at (0,
		// CurrSlidePos) inside the group and each later row one row height lower.
		Vector2 vector = new Vector2(-this.guiRes.rects[10].x, this.slide.CurrSlidePos - this.guiRes.rects[10].y);
		List<Friend> list = FriendsManager.friendsList;
		int num = FriendsManager.onlineSocialsCount[1];
		int num2 = 0;
		for (int i = 0; i < list.Count; i++)
		{
			// Rows are drawn only for the leading run of online entries; the first offline friend
			// ends the list.
			if (!list[i].isOnline)
			{
				break;
			}
			// A pressed row counts as a pick only when the Slide also reports IsClick.
			if (GUI.Button(this.OffsetRect(this.guiRes.rects[10], vector), list[i].playerName, this.buttonStyle) && this.slide.IsClick)
			{
				this.selectID = list[i].playerID;
				this.selectName = list[i].playerName;
			}
			num2++;
			vector.y += this.guiRes.rects[10].height;
		}
		if (!FriendsManager.isGettingSocials[1])
		{
			// The scroll range is the height of the drawn rows. When fewer rows are drawn than the
			// online count, the range grows by one row during a drag to reveal the hint row. After
			// release, a position past the end requests six more entries for the current page and
			// advances the page. For example, with a 200-pixel area and six 40-pixel rows,
			// MaxLength is 240, so a load starts once CurrSlidePos drops below -40.
			this.slide.MaxLength = (float)num2 * this.guiRes.rects[10].height;
			if (num2 < num)
			{
				if (this.slide.IsDraging)
				{
					GUI.Label(this.OffsetRect(this.guiRes.rects[10], vector), "松开显示更多", this.buttonStyle);
					this.slide.MaxLength = (float)(num2 + 1) * this.guiRes.rects[10].height;
				}
				else if (this.slide.CurrSlidePos < this.guiRes.rects[24].height - this.slide.MaxLength)
				{
					FriendsManager.GetSociality(true, this.page, 6, 1, null);
					this.page += 1;
				}
			}
		}
		else
		{
			// While a page is loading, only the loading row is added and the scroll range is left
			// unchanged.
			GUI.Label(this.OffsetRect(this.guiRes.rects[10], vector), "正在加载……", this.buttonStyle);
		}
		GUI.EndGroup();
		if (this.selectID != -1)
		{
			this.GUIEvent(1);
		}
	}

	private Rect OffsetRect(Rect rect, Vector2 pos)
	{
		return new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
	}

	public int CurrentClickButton()
	{
		return -1;
	}

	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}

	public GuiData GetGUIData()
	{
		return this.guiData;
	}

	public void GUIEvent(int eventType)
	{
		// Event 0 closes the window without a pick. Event 1 passes the stored name and id to the
		// callback, if one was given, and then closes the window. Both need focus and a true input
		// state, and the status type is recorded before those checks.
		Control.guiManager.currentGUIStatusType = eventType;
		if (!this.guiData.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		switch (eventType)
		{
		case 0:
			Control.guiManager.CloseGUI(GUIDef.GUI_FriendsMiniGUI);
			break;
		case 1:
			if (this.callBackFunc != null)
			{
				this.callBackFunc(this.selectName, this.selectID);
			}
			Control.guiManager.CloseGUI(GUIDef.GUI_FriendsMiniGUI);
			break;
		}
	}

	public void SetFoucs(bool ok)
	{
		this.guiData.isFocus = ok;
	}
}
