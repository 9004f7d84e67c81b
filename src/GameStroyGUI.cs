/*
 * Plays a full-screen story sequence in one of three modes chosen by the StoryInfo type: rows of
 * text revealed like a typewriter, a slideshow of captioned pictures that cross-fade, or a timed
 * dialog between portraits. Init loads the layout resource for the chosen mode. It must run before
 * Open, Draw or Action, since all three read gdata. Action advances timers and fades once per
 * frame, while Draw and ShowMainWindow render the current state through Unity's immediate-mode
 * GUI. GUIEvent handles skip and next-line input, and Free undoes the per-session changes to the
 * shared StoryInfo, releases icons and shows the joysticks again.
 */
using System;
using UnityEngine;

public class GameStroyGUI : IGUI
{
	// 界面上的按键名称
	private string strBtnName = "跳过";
	// 一段文字一段文字的显示，iCurRow：当前显示中的文字段
	private int iCurRow;
	// 浮动背景的显示范围Rect
	private Rect[] rectWords;
	private GUIResource guiRes;
	private GuiData gdata;
	/// <summary>
	/// Full-screen backdrop for Words and Picture modes and the background of the dialog panel;
	/// loaded from Resources in Init and unloaded in Free.
	/// </summary>
	private Texture2D texBlack;
	/// <summary>
	/// Left-aligned white style in the big common font size for the text rows; the same size is the
	/// per-character width that Action uses when revealing a row.
	/// </summary>
	private GUIStyle str22leftStyles;
	
	// 对话专用：对话索引
	private int iDialogIndex;
	// 对话专用：每段对话的开始时间
	private float fDialogStartTime;
	/// <summary>
	/// Seconds each dialog line stays before Action advances it; DrawDialogs shows the countdown
	/// from this value.
	/// </summary>
	private float fPerDialogTime = 6;

	// 图片专用：当前显示图片的索引
	private int iCurPicIndex;
	// 图片专用：当前图片开始显示的时间
	private float fStorePicAppearTime;
	// 图片专用：当前图片开始时的颜色（RGB赋值用）
	private Color cStoreColor;
	// 图片专用：图片修改透明度所经历的时间
	private float fModifyAlphaTime = 1;
	// 图片专用：两张图片咬合时间
	private float fTwoPicOverlappingTime = 1.5f;
	// 图片专用：两张图片修改透明度时所需的时间
	private float fPicAlphaRevertTime = 2;
	// 图片专用：图片初始的透明度
	private float fPicInitialAlpha;

	/// <summary>
	/// Shared story description, not a copy: the constructor and Free rewrite its dialog entries in
	/// place, and Init and Action store textures, colors and show/fade flags on its picture
	/// entries.
	/// </summary>
	private GameStoryManager.StoryInfo storyInfo;

	/// <summary>
	/// Dialog entries whose name and picture are both the placeholder "Player" get the current
	/// player's name and a portrait key of "UI_JQ_" plus the player's model; Free swaps them back.
	/// A null info is replaced by an empty StoryInfo, so storyInfo is not null after construction.
	/// </summary>
	public GameStroyGUI(GameStoryManager.StoryInfo info)
	{
		if(info == null)
			this.storyInfo = new GameStoryManager.StoryInfo();
		else
		{
			this.storyInfo = info;
			if(this.storyInfo.storyType == EnumStoryType.Dialog && this.storyInfo.dialogInfos != null)
			{
				for(int i = 0; i < this.storyInfo.dialogInfos.Length; i++)
				{
					if(this.storyInfo.dialogInfos[i].strName == "Player"  && this.storyInfo.dialogInfos[i].strPic == "Player")
					{
						this.storyInfo.dialogInfos[i].strName = PlayerManager.player.strName;
						this.storyInfo.dialogInfos[i].strPic = "UI_JQ_" + PlayerManager.player.strModel;
					}
				}
			}
		}
	}

	public void Open()
	{
		this.gdata.isShow = true;
	}

	public void Close()
	{
		// Close only releases resources; gdata is null afterwards, so Open, Draw and GUIEvent need
		// a fresh Init before they run again.
		this.Free();
	}

	public void Init()
	{
		// The window starts hidden; Open makes it visible.
		this.gdata = new GuiData();
		this.gdata.isShow = false;
		this.gdata.id = GUIDef.GUI_GameStoryGUI;
		
		string resPath = string.Empty;
		
		if(this.storyInfo != null)
		{
			// 显示文字
			if(this.storyInfo.storyType == EnumStoryType.Words)
			{
				resPath = "GameStoryGUI_Words";
				this.guiRes = new GUIResource(resPath, true, -1, -1);
				this.gdata.x = (int)this.guiRes.ox;
				this.gdata.y = (int)this.guiRes.oy;
				this.gdata.width = this.guiRes.width;
				this.gdata.height = this.guiRes.height;
				
				// Rows 0 to 6 take position and height from layout rects 1 to 7 but start at zero
				// width, so nothing shows until Action widens them.
				this.rectWords = new Rect[7];
				this.rectWords[0] = new Rect(this.guiRes.rects[1].x, this.guiRes.rects[1].y,
				                             0.0f, this.guiRes.rects[1].height);
				this.rectWords[1] = new Rect(this.guiRes.rects[2].x, this.guiRes.rects[2].y,
				                             0.0f, this.guiRes.rects[2].height);
				this.rectWords[2] = new Rect(this.guiRes.rects[3].x, this.guiRes.rects[3].y,
				                             0.0f, this.guiRes.rects[3].height);
				this.rectWords[3] = new Rect(this.guiRes.rects[4].x, this.guiRes.rects[4].y,
				                             0.0f, this.guiRes.rects[4].height);
				this.rectWords[4] = new Rect(this.guiRes.rects[5].x, this.guiRes.rects[5].y,
				                             0.0f, this.guiRes.rects[5].height);
				this.rectWords[5] = new Rect(this.guiRes.rects[6].x, this.guiRes.rects[6].y,
				                             0.0f, this.guiRes.rects[6].height);
				this.rectWords[6] = new Rect(this.guiRes.rects[7].x, this.guiRes.rects[7].y,
				                             0.0f, this.guiRes.rects[7].height);
			}
			else if(this.storyInfo.storyType == EnumStoryType.Picture)
			{
				resPath = "GameStoryGUI_Picture";
				this.guiRes = new GUIResource(resPath, true, -1, -1);
				this.gdata.x = (int)this.guiRes.ox;
				this.gdata.y = (int)this.guiRes.oy;
				this.gdata.width = this.guiRes.width;
				this.gdata.height = this.guiRes.height;
				// 资源的初始化操作
				if(this.storyInfo != null && this.storyInfo.picAndWordsInfos != null  && this.storyInfo.picAndWordsInfos.Length > 0)
				{
					for(int i = 0; i < this.storyInfo.picAndWordsInfos.Length; i++)
					{
						if(this.storyInfo.picAndWordsInfos[i] ==  null)
							continue;
						// Each picture starts at the current GUI color with alpha scaled by
						// fPicInitialAlpha; that field has no initializer, so it is 0 and every
						// picture starts fully transparent and fades in.
						this.storyInfo.picAndWordsInfos[i].cPicColor 
								= new Color(GUI.color.r, GUI.color.g, GUI.color.b, GUI.color.a * this.fPicInitialAlpha);
						this.storyInfo.picAndWordsInfos[i].texPic 
								= Resource.GetIcon(this.storyInfo.picAndWordsInfos[i].strPic, 1, 1, false, false);
					}

					// The first picture is shown at once and its timer starts now. Its sound plays
					// unless strAudio is the literal text NULL, and the returned handle is kept so
					// Action can stop it.
					this.iCurPicIndex = 0;
					this.fStorePicAppearTime = Time.time;
					// The GUI color at this moment is saved so DrawPictures can restore it after
					// tinting each picture.
					this.cStoreColor = GUI.color;
					this.storyInfo.picAndWordsInfos[this.iCurPicIndex].isPicShow = true;

					if(this.storyInfo.picAndWordsInfos[this.iCurPicIndex].strAudio != "NULL")
					{
						this.storyInfo.picAndWordsInfos[this.iCurPicIndex].iAudioIndex
								= Control.audioManager.PlaySound(this.storyInfo.picAndWordsInfos[this.iCurPicIndex].strAudio, 0, 0);
					}
				}
			}
			// 显示对话
			else if(this.storyInfo.storyType == EnumStoryType.Dialog)
			{
				resPath = "GameStoryGUI_Dialog";
				this.guiRes = new GUIResource(resPath, true, -1, -1);
				this.gdata.x = (int)this.guiRes.ox;
				this.gdata.y = (int)this.guiRes.oy;
				this.gdata.width = this.guiRes.width;
				this.gdata.height = this.guiRes.height;

				// Starts the auto-advance timer for the first dialog line.
				this.fDialogStartTime = Time.time;
			}
		}

		this.texBlack = (Texture2D)Resources.Load("UI3/sys1_fade", typeof(Texture2D));
		
		this.str22leftStyles = new GUIStyle();
        this.str22leftStyles.font = CommonFont.commonFont;
        this.str22leftStyles.fontSize = CommonFont.bigSize;
        this.str22leftStyles.alignment = TextAnchor.MiddleLeft;
    	this.str22leftStyles.wordWrap = false;
		this.str22leftStyles.normal.textColor = Color.white;

		// The movement joystick is reset and the joystick set hidden while the story plays; Free
		// shows it again.
		if(InputManager.moveJoystick != null)
			InputManager.moveJoystick.ResetJoystick();
		if(InputManager.joySticks != null)
			InputManager.joySticks.SetActive(false);
		
		// Skipped while isDoingWaypoint is set, leaving that movement running.
		if(PlayerManager.playerState != null && !PlayerManager.playerState.isDoingWaypoint)
		{
			// 停止自动拾取
			PlayerManager.playerState.Idle(0);
			PlayerManager.playerState.SyncCurrPos();
		}
	}

	private void Free()
	{
		this.gdata = null;
		
		if(this.guiRes != null)
		{
			this.guiRes.Free();
			this.guiRes = null;
		}

		Resources.UnloadAsset(this.texBlack);
		this.str22leftStyles = null;

		// Dialog portraits are released by key. Then any entry holding the current player's name
		// and portrait is set back to the placeholder, so a later construction from the same
		// StoryInfo can swap it again.
		if(this.storyInfo.storyType == EnumStoryType.Dialog && this.storyInfo.dialogInfos != null)
		{
			for(int i = 0; i < this.storyInfo.dialogInfos.Length; i++)
			{
				Resource.FreeIcon(this.storyInfo.dialogInfos[i].strPic);
				if(this.storyInfo.dialogInfos[i].strName == PlayerManager.player.strName 
				   && this.storyInfo.dialogInfos[i].strPic == "UI_JQ_"+ PlayerManager.player.strModel)
				{
					this.storyInfo.dialogInfos[i].strName = "Player";
					this.storyInfo.dialogInfos[i].strPic = "Player";
				}
			}
		}
		else if(this.storyInfo.storyType == EnumStoryType.Picture && this.storyInfo != null && this.storyInfo.picAndWordsInfos != null)
		{
			// Only icon keys are released here; texPic stays on each entry, and Init fetches the
			// textures again for the next session.
			for(int i = 0; i < this.storyInfo.picAndWordsInfos.Length; i++)
			{
				if(this.storyInfo.picAndWordsInfos[i] ==  null)
					continue;
				Resource.FreeIcon(this.storyInfo.picAndWordsInfos[i].strPic);
			}
		}
		
		if(InputManager.joySticks != null)
			InputManager.joySticks.SetActive(true);
	}

	public void Action()
	{
		if(this.storyInfo == null)
			return;
		
		// 处理对话
		if(this.storyInfo.storyType == EnumStoryType.Dialog)
		{
			// 如果战斗界面存在则关掉
			if(Control.fightGUI.GetGUIData() != null)
				Control.fightGUI.GetGUIData().isShow = false;
			// The main camera is forced back to the full viewport and enabled on every frame while
			// a dialog plays.
			if(Control.sceneManager.mainCamera != null && Control.sceneManager.mainCamera != default(Camera))
			{
				Control.sceneManager.mainCamera.rect = new Rect(0 , 0, 1, 1);
				Control.sceneManager.mainCamera.enabled = true;
			}

			// After 6 seconds on one line the same path as a click is taken. The timer is reset
			// here first, so if GUIEvent ignores the event for lack of focus or input, the line
			// stays and the check repeats 6 seconds later.
			if(Time.time - this.fDialogStartTime > this.fPerDialogTime 
			   && this.iDialogIndex < this.storyInfo.dialogInfos.Length)
			{
				this.fDialogStartTime = Time.time;
				this.GUIEvent(1);
			}
		}
		
		// 处理播放文字
		if(this.storyInfo.storyType == EnumStoryType.Words)
		{
			if(this.storyInfo.wordsInfos != null 
			   && this.iCurRow < this.storyInfo.wordsInfos.Length && this.iCurRow < this.rectWords.Length)
			{
				// A row's full width is its character count times the big font size, and it grows
				// by ten characters' width per second; a 20-character row is complete after 2
				// seconds. Rows appear one after another because only the row at iCurRow grows.
				if(this.rectWords[this.iCurRow].width < this.storyInfo.wordsInfos[this.iCurRow].Length * CommonFont.bigSize)
				{
					this.rectWords[this.iCurRow].width += Time.deltaTime * CommonFont.bigSize * 10;
				}
				else
				{
					// Clamps the overshoot of the last step to the exact full width before moving
					// on to the next row.
					this.rectWords[this.iCurRow].width = this.storyInfo.wordsInfos[this.iCurRow].Length * CommonFont.bigSize;
					this.iCurRow++;
					
					// This compares against the seven row rectangles, not the number of text rows,
					// so the label changes only when a seventh row has finished.
					if(this.iCurRow == this.rectWords.Length)
						this.strBtnName = "开始";
				}
			}
		}
		// 处理图文
		else if(this.storyInfo.storyType == EnumStoryType.Picture)
		{
			// Stops updating once the index has moved past the last entry or the current entry is
			// null.
			if(this.storyInfo.picAndWordsInfos == null || this.iCurPicIndex + 1 > this.storyInfo.picAndWordsInfos.Length || this.storyInfo.picAndWordsInfos[this.iCurPicIndex] == null)
				return;
			// iTime is the picture's duration in seconds. When it elapses, the sound is stopped if
			// strNeedStop is Y, and the timer restarts. A value of -1 passes this test on every
			// frame but never advances the index, so that picture stays until a button is used.
			if(Time.time - this.fStorePicAppearTime >= this.storyInfo.picAndWordsInfos[this.iCurPicIndex].iTime)
			{
				if(this.storyInfo.picAndWordsInfos[this.iCurPicIndex].strNeedStop == "Y")
					Control.audioManager.StopSound(this.storyInfo.picAndWordsInfos[this.iCurPicIndex].iAudioIndex);


				this.fStorePicAppearTime = Time.time;
				if(this.storyInfo.picAndWordsInfos[this.iCurPicIndex].iTime != -1)
				{
					// The next picture is made visible at once, underneath the one now fading out,
					// and its sound starts.
					++this.iCurPicIndex;
					if(this.iCurPicIndex >= this.storyInfo.picAndWordsInfos.Length)
						return;
					if(this.iCurPicIndex < this.storyInfo.picAndWordsInfos.Length)
					{
						this.storyInfo.picAndWordsInfos[this.iCurPicIndex].isPicShow = true;
						if(this.storyInfo.picAndWordsInfos[this.iCurPicIndex].strAudio != "NULL")
						{
							this.storyInfo.picAndWordsInfos[this.iCurPicIndex].iAudioIndex
								= Control.audioManager.PlaySound(this.storyInfo.picAndWordsInfos[this.iCurPicIndex].strAudio, 0, 0);
						}
					}
				}
			}
			// Fade-out starts once at most fModifyAlphaTime (1 s) of the duration remains; the
			// flag is set only once, and pictures with iTime -1 never fade out.
			if(this.storyInfo.picAndWordsInfos[this.iCurPicIndex].iTime - (Time.time - this.fStorePicAppearTime) <= this.fModifyAlphaTime 
			   && this.storyInfo.picAndWordsInfos[this.iCurPicIndex].iTime != -1 
			   && !this.storyInfo.picAndWordsInfos[this.iCurPicIndex].isModifyAlpha)
			{
				this.storyInfo.picAndWordsInfos[this.iCurPicIndex].isModifyAlpha = true;
			}
			
			// 当前显示图片回复透明度恢复到正常
			if(this.storyInfo.picAndWordsInfos[this.iCurPicIndex].isPicShow 
			   && !this.storyInfo.picAndWordsInfos[this.iCurPicIndex].isModifyAlpha
			   && this.storyInfo.picAndWordsInfos[this.iCurPicIndex].cPicColor.a < 1)
			{
				// Fade-in raises alpha by (1 - initial alpha) / 2 per second, so from 0 it reaches
				// 1 in 2 seconds; it pauses while the picture is fading out.
				this.storyInfo.picAndWordsInfos[this.iCurPicIndex].cPicColor.a += Time.deltaTime * ((1 - this.fPicInitialAlpha) / this.fPicAlphaRevertTime);
			}
			
			// Every fading picture loses alpha at 1 / (1 + 1.5) = 0.4 per second, so an opaque
			// picture takes 2.5 s to vanish: 1 s before its time ends and 1.5 s overlapping the
			// next picture. At zero it is hidden and its fade flag cleared.
			for(int i = 0; i < this.storyInfo.picAndWordsInfos.Length; i++)
			{
				if(this.storyInfo.picAndWordsInfos[i] ==  null)
					continue;
				
				// 修改透明度
				if(this.storyInfo.picAndWordsInfos[i].isModifyAlpha)
				{
					if(this.storyInfo.picAndWordsInfos[i].cPicColor.a > 0)
					{
						this.storyInfo.picAndWordsInfos[i].cPicColor.a -= Time.deltaTime 
								* (1 / (this.fModifyAlphaTime + this.fTwoPicOverlappingTime));
					}
					else
					{
						this.storyInfo.picAndWordsInfos[i].cPicColor.a = 0;
						this.storyInfo.picAndWordsInfos[i].isModifyAlpha = false;
						this.storyInfo.picAndWordsInfos[i].isPicShow = false;
					}
				}
			}
		}
		// 处理播放对话
		else if(this.storyInfo.storyType == EnumStoryType.Dialog)
		{
			
		}
	}
	
	public void Draw()
	{
		// Words and Picture modes cover the whole screen with the black texture behind the window,
		// and BringWindowToFront keeps the window above other windows on each frame.
		if(this.gdata.isShow)
		{
			if(this.storyInfo != null)
			{
				if(this.storyInfo.storyType == EnumStoryType.Words || this.storyInfo.storyType == EnumStoryType.Picture)
					GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.texBlack);
			}
			
			GUI.Window(this.gdata.id, new Rect(this.gdata.x, this.gdata.y, this.gdata.width, this.gdata.height), 
				this.ShowMainWindow, string.Empty, GUIStyle.none); 
			
			GUI.BringWindowToFront(this.gdata.id);
		}
	}
	
	/// <summary>
	/// Window callback that dispatches on story type; any other type draws nothing.
	/// </summary>
	private void ShowMainWindow(int windowID)
	{
		if(this.storyInfo == null)
			return;
		
		// 显示文字
		if(this.storyInfo.storyType == EnumStoryType.Words)
		{
			this.DrawWords();
		}
		// 显示图文
		else if(this.storyInfo.storyType == EnumStoryType.Picture)
		{
			this.DrawPictures();
		}
		// 显示对话
		else if(this.storyInfo.storyType == EnumStoryType.Dialog)
		{
			this.DrawDialogs();
		}
	}

	private void DrawWords()
	{
		// 浮动背景文字
		if(this.storyInfo.wordsInfos != null)
		{
			for(int i = 0; i < this.storyInfo.wordsInfos.Length; i++)
			{
				if(i >= this.rectWords.Length)
					continue;

				// Each row is drawn inside a group clipped to its current rectangle, so only the
				// part Action has revealed is visible.
				GUI.BeginGroup(this.rectWords[i]);
				GUI.Label(new Rect(0, 0, this.rectWords[i].width, this.rectWords[i].height), this.storyInfo.wordsInfos[i], this.str22leftStyles);
				GUI.EndGroup();
			}
		}
		
		// 跳过按钮
		Graphics.DrawFlashTexture(this.guiRes.rects[9], this.guiRes.images[9]);
		// Drawing the label one pixel down and right in style 11, then in place in style 2, gives
		// the text a shadow. The empty button on the same rect takes the click and raises event 0.
		GUI.Label(new Rect(this.guiRes.rects[9].x + 1, this.guiRes.rects[9].y + 1,
			                     this.guiRes.rects[9].width, this.guiRes.rects[9].height), this.strBtnName, CommonText.str22middleStyles[11]);

		GUI.Label(this.guiRes.rects[9], this.strBtnName, CommonText.str22middleStyles[2]);
		if (GUI.Button(this.guiRes.rects[9], string.Empty, GUIStyle.none))
		{
			this.GUIEvent(0);
			return;
		}
	}

	private void DrawPictures()
	{
		if(this.storyInfo.picAndWordsInfos == null)
			return;

		// Index order decides stacking: higher indices are drawn first, so a lower index is
		// painted over them, and the picture fading out covers the next one as it appears.
		for(int i = this.storyInfo.picAndWordsInfos.Length - 1; i >= 0; i--)
		{
			// 从后往前画图片具有覆盖的效果
			if(this.storyInfo.picAndWordsInfos[i] != null 
				&& this.storyInfo.picAndWordsInfos[i].texPic != null && this.storyInfo.picAndWordsInfos[i].isPicShow)
			{
				// Every picture but the last gets a skip button at rect 50; the last gets a
				// flashing button at rect 9 instead, and both raise event 0.
				if(i < this.storyInfo.picAndWordsInfos.Length - 1)
				{
					// GUI.color tints the image and caption with the picture's current alpha, so
					// both fade together, and is restored from cStoreColor afterwards.
					GUI.color = this.storyInfo.picAndWordsInfos[i].cPicColor;
					if(this.storyInfo.picAndWordsInfos[i].texPic != null)
						GUI.DrawTexture(this.guiRes.rects[3], this.storyInfo.picAndWordsInfos[i].texPic);
					GUI.Label(new Rect(guiRes.rects[2].x + 1, guiRes.rects[2].y + 1,
						guiRes.rects[2].width, guiRes.rects[2].height), this.storyInfo.picAndWordsInfos[i].strWords, CommonText.str22middleStyles[11]);
					GUI.Label(this.guiRes.rects[2], this.storyInfo.picAndWordsInfos[i].strWords, CommonText.str22middleStyles[2]);
					//恢复颜色
					GUI.color = this.cStoreColor;

					// 跳过按钮
					if (GUI.Button(this.guiRes.rects[50], "跳过", CommonStyle.buttonStyle2))
					{
						this.GUIEvent(0);
						return;
					}
				}
				else if(i == this.storyInfo.picAndWordsInfos.Length - 1)
				{
					GUI.color = this.storyInfo.picAndWordsInfos[i].cPicColor;
					if(this.storyInfo.picAndWordsInfos[i].texPic != null)
						GUI.DrawTexture(this.guiRes.rects[3], this.storyInfo.picAndWordsInfos[i].texPic);
					GUI.Label(new Rect(guiRes.rects[2].x + 1, guiRes.rects[2].y + 1,
					                   guiRes.rects[2].width, guiRes.rects[2].height), this.storyInfo.picAndWordsInfos[i].strWords, CommonText.str22middleStyles[11]);
					GUI.Label(this.guiRes.rects[2], this.storyInfo.picAndWordsInfos[i].strWords, CommonText.str22middleStyles[2]);
					// 征战按钮
					Graphics.DrawFlashTexture(this.guiRes.rects[9], this.guiRes.images[9]);
					GUI.Label(new Rect(this.guiRes.rects[9].x + 1, this.guiRes.rects[9].y + 1,
					                   this.guiRes.rects[9].width, this.guiRes.rects[9].height), "征战", CommonText.str22middleStyles[11]);
					GUI.Label(this.guiRes.rects[9], "征战", CommonText.str22middleStyles[2]);
					if (GUI.Button(this.guiRes.rects[9], string.Empty, GUIStyle.none))
					{
						this.GUIEvent(0);
						return;
					}
					//恢复颜色
					GUI.color = this.cStoreColor;
				}
			}
		}
	}

	/// <summary>
	/// Shows the current line in the left layout when iPosition is 0 and in the right layout for
	/// any other value.
	/// </summary>
	private void DrawDialogs()
	{
		// 背景
		GUI.DrawTexture(this.guiRes.rects[7], this.texBlack);

		if(this.storyInfo.dialogInfos != null && this.iDialogIndex < this.storyInfo.dialogInfos.Length 
		   && this.storyInfo.dialogInfos[this.iDialogIndex] != null)
		{
			// 在左边显示
			if(this.storyInfo.dialogInfos[this.iDialogIndex].iPosition == 0)
			{
				// 显示头像
				if(this.storyInfo.dialogInfos[this.iDialogIndex].texPic == null)
				{
					// A missing portrait is fetched on the first frame it is needed and drawn from
					// the next frame on.
					this.storyInfo.dialogInfos[this.iDialogIndex].texPic
						= Resource.GetIcon(this.storyInfo.dialogInfos[this.iDialogIndex].strPic, 1, 1, false, false);
				}
				else
				{
					GUI.DrawTexture(this.guiRes.rects[1], this.storyInfo.dialogInfos[this.iDialogIndex].texPic);
				}
				// 显示名称
				GUI.Label(this.guiRes.rects[5], this.storyInfo.dialogInfos[this.iDialogIndex].strName, CommonText.str22upperleftStyles[0]);
				// 显示文字
				GUI.Label(this.guiRes.rects[3], this.storyInfo.dialogInfos[this.iDialogIndex].strWords, CommonText.str22upperleftStyles[2]);
			}
			else // 右边
			{
				// 显示头像
				if(this.storyInfo.dialogInfos[this.iDialogIndex].texPic == null)
				{
					this.storyInfo.dialogInfos[this.iDialogIndex].texPic
						= Resource.GetIcon(this.storyInfo.dialogInfos[this.iDialogIndex].strPic, 1, 1, false, false);
				}
				else
				{
					GUI.DrawTexture(this.guiRes.rects[2], this.storyInfo.dialogInfos[this.iDialogIndex].texPic);
				}
				// 显示名称
				GUI.Label(this.guiRes.rects[6], this.storyInfo.dialogInfos[this.iDialogIndex].strName, CommonText.str22upperleftStyles[0]);
				// 显示文字
				GUI.Label(this.guiRes.rects[8], this.storyInfo.dialogInfos[this.iDialogIndex].strWords, CommonText.str22upperleftStyles[2]);
			}
		}


		//如果场景是主城且玩家正在进行任务,不显示点击继续
		if(Control.sceneManager.bigType != 19 || !PlayerManager.playerState.isDoingWaypoint)
		{
			// 显示闪烁
			if(Time.time%1 < 0.5)
				GUI.DrawTexture(new Rect(this.guiRes.rects[4].x, this.guiRes.rects[4].y - this.guiRes.rects[4].height / 3, 
						this.guiRes.rects[4].width, this.guiRes.rects[4].height), this.guiRes.images[4]);
			else
				GUI.DrawTexture(this.guiRes.rects[4], this.guiRes.images[4]);
			// The countdown is the whole seconds left before auto-advance, truncated; 2.3 s after
			// the line started it shows 3. Above it, the hint texture sits a third of its height
			// higher during the first half of every second, which makes it bob.
			GUI.Label(this.guiRes.rects[9], "点击继续（" + (int)(this.fPerDialogTime + this.fDialogStartTime - Time.time) + "s）", CommonText.str18leftStyles[10]);
			// The invisible button covers the whole dialog panel, so a click anywhere on it
			// advances the line. When the prompt is hidden there is no button, and only the timer
			// in Action advances.
			if (GUI.Button(this.guiRes.rects[7], string.Empty, GUIStyle.none))
			{
				this.GUIEvent(1);
				return;
			}
		}
	}
	
	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}
	
	public GuiData GetGUIData()
	{
		return this.gdata;
	}

	public int CurrentClickButton()
	{
		return 0;
	}
	
	public void GUIEvent(int eventType)
	{
		// The event type is recorded in the GUI manager before the focus and input check, so it is
		// stored even when the event is then ignored.
		Control.guiManager.currentGUIStatusType = eventType;
		if (!this.gdata.isFocus || !Control.inputManager.GetState())
			return;

		if (eventType == 0)
		{
			Control.audioManager.PlayUISound("ui/sg_yx_jinru", false);
			// Event 0 comes from the skip, start and final picture buttons; it plays the enter
			// sound and hands control to the scene manager.
			Control.sceneManager.HandleLoginFuben(true, -1, null);
		}
		else if (eventType == 1)
		{
			Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
			// 切换对白
			this.iDialogIndex++;
			this.fDialogStartTime = Time.time;
			
			// 对白显示到头的时候，界面关闭
			if(this.iDialogIndex >= this.storyInfo.dialogInfos.Length)
			{
				Control.guiManager.CloseGUI(GUIDef.GUI_GameStoryGUI);
				Control.guideSceneManager.GuideStepEnd(GuideSceneManager.EnumStep.NPCTalk);
			}
		}
	}

	public void SetFoucs(bool ok)
	{
		this.gdata.isFocus = ok;
	}
	
}
