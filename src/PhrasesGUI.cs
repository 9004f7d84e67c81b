/*
 * Shows a small window of seven stored chat phrases that the player can click to send, or edit and
 * save back, with two shortcut buttons in editable mode. Init sizes and places the window, Open
 * shows it, and Draw hosts WindowFunc as a Unity IMGUI window every GUI event. The phrase text
 * comes from ChatSystemManager.phraseList, and WindowFunc reads keys 0 to 6 directly, so the list
 * must hold all seven. Sending, saving and closing go through ChatSystemManager, ChatSystemGUI and
 * Control.guiManager. Which row is being edited, and its working text, live in editIndex and
 * editText between frames.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 常用语设置界面
/// <功能>
/// 	<1>设置默认常用语
///		<2>设置自定义常用语
///		<3>保存自定义语句
///		<4>发送常用语到指定频道
/// </功能>
/// </summary>
/// 

public    class PhrasesGUI : IGUI
{
	GUIResource guiRes = null;	
	
	GUIStyle labelStyle = null;
	GUIStyle editBoxStyle = null;
	
	Rect windowRect = new Rect();
	GuiData guiData = new GuiData();			// GUI数据
	
	/// <summary>
	/// Per-phrase label sizes filled by CalcTextRect, each as wide as the phrase text measured in
	/// the label font and as tall as one row.
	/// </summary>
	Dictionary<short, Rect> textRects = new Dictionary<short, Rect>();
	
	/// <summary>
	/// Row currently in edit mode, or -1 when none; while it is set, clicking a row does not pick
	/// that phrase.
	/// </summary>
	short editIndex = -1;
	string editText = string.Empty;

    /// <summary>
    /// When false, the window uses the smaller background layout, hides the edit and shortcut
    /// buttons, and sends a clicked phrase to the team channel.
    /// </summary>
    bool is_edit_able = true;
	
	public PhrasesGUI(int x, int y, bool is_edit_able = true)
	{
		guiData.x = x;
		guiData.y = y;
        this.is_edit_able = is_edit_able;
	}
	
	public void Init ()
	{
		guiRes = new GUIResource("PhrasesGUI", true, 0, 0);
		guiData.id = GUIDef.GUI_PhrasesGUI;

        if (is_edit_able)
        {
            guiData.width = guiRes.width;
            guiData.height = guiRes.height;
        }
        else
        {
            // In non-editable mode the window takes the size of the compact background rect that
            // WindowFunc draws in that mode.
            guiData.width = (int)guiRes.rects[25].width;
            guiData.height = (int)guiRes.rects[25].height;
        }

        // Pulls the window left so its right edge stays on screen; e.g. Screen.width 1280, x 1200,
        // width 300 gives x = 980.
        if (guiData.x + guiData.width > Screen.width)
        {
            guiData.x = Screen.width - guiData.width;
        }

        // If the window would run off the bottom, it opens upward from the given point instead of
        // being clamped to the screen edge.
        if (guiData.y + guiData.height > Screen.height)
        {
            guiData.y -= guiData.height;
        }

		windowRect = new Rect(guiData.x, guiData.y, guiData.width, guiData.height);
		
		labelStyle = new GUIStyle(CommonText.str18leftStyles[2]);
		labelStyle.clipping = TextClipping.Clip;
		labelStyle.wordWrap = false;
		
	}

    /// <summary>
    /// 计算文字的渲染区域
    /// </summary>
    /// <param name="index">文字索引，-1为清理缓存</param>
	public void CalcTextRect(short index)
	{
		// Passing -1 rebuilds the whole cache from phraseList, while any other key measures just
		// that phrase, replacing its entry or adding a new one.
		if(index == -1)
		{
			// 重设定
			textRects.Clear();
			foreach (short key in ChatSystemManager.phraseList.Keys)
			{
				string content = ChatSystemManager.phraseList[key];
				textRects.Add(key, new Rect(0f,0f,CommonText.str18leftStyles[2].CalcSize(new GUIContent(content)).x,guiRes.rects[24].height));
			}
		}
		else
		{
			// 更新指定文字的区域
			string content = ChatSystemManager.phraseList[index];
			if(textRects.ContainsKey(index))
			{
				textRects[index] = new Rect(0f,0f,CommonText.str18leftStyles[2].CalcSize(new GUIContent(content)).x,guiRes.rects[24].height);
			}
			else
			{
				textRects.Add(index, new Rect(0f,0f,CommonText.str18leftStyles[2].CalcSize(new GUIContent(content)).x,guiRes.rects[24].height));
			}
		}
	}
	
	/// <summary>
	/// 界面Open方法
	/// </summary>
	public void Open()
	{
		ChatSystemManager.GetPhrases(true, null);
		guiData.isShow = true;
	}
	

	/// <summary>
	/// 界面Close方法
	/// </summary>
	public void Close()
	{
		guiData.isShow = false;
	}
	
	/// <summary>
	/// GUI的入口,,进行GUI的事件处理
	/// </summary>
	public void Action()
	{
		// 如果在点击窗口外部之后进行关闭操作
		if(guiData.isFocus && Control.inputManager.GetMouseButtonDown(0))
		{
			// Input.mousePosition has its origin at the bottom-left, while GUI rects use the
			// top-left, so y is flipped before the hit test; a click outside the window while
			// focused closes it.
			if(!windowRect.Contains(new Vector2(UnityEngine.Input.mousePosition.x, Screen.height - UnityEngine.Input.mousePosition.y)))
			{
				SceneManager.isTouchGUIButton = true;
				Control.guiManager.CloseGUI(guiData.id);
                return;
			}
		}
	}
	
	/// <summary>
	/// 界面的绘制方法
	/// </summary>
	public void Draw()
	{
		if(guiData != null && guiData.isShow)
		{
			if(editBoxStyle == null)
			{
                // Created here on first draw rather than in Init, because GUI.skin can only be
                // read during OnGUI.
                editBoxStyle = new GUIStyle(GUI.skin.textField);
				editBoxStyle.font = CommonFont.commonFont;
				editBoxStyle.fontSize = CommonFont.normalSize;
				editBoxStyle.alignment = TextAnchor.MiddleLeft;
			}
			bool t = GUI.enabled;
			// Controls inside the window respond only while this GUI has focus; the caller's
			// enabled state is restored afterwards.
			GUI.enabled = guiData.isFocus;
			GUI.Window(guiData.id, windowRect, WindowFunc, string.Empty);
			GUI.BringWindowToFront(guiData.id);
			GUI.enabled = t;
		}
	}
	
	private void WindowFunc(int id)
	{
		// 获取GUI状态
		bool t = GUI.enabled;
        // Captured once so that the text-area input handling below runs only on input events, not
        // on repaints.
        bool isRepaint = Event.current.type == EventType.Repaint;

        if (is_edit_able)
        {
            GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
            GUI.DrawTexture(guiRes.rects[27], guiRes.images[27]);
            GUI.DrawTexture(guiRes.rects[28], guiRes.images[28]);
            GUI.DrawTexture(guiRes.rects[29], guiRes.images[29]);
            GUI.DrawTexture(guiRes.rects[30], guiRes.images[30]);
            GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
            GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
            GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
            GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        }
        else
        {
            GUI.DrawTexture(guiRes.rects[25], guiRes.images[1]);
            GUI.DrawTexture(guiRes.rects[26], guiRes.images[27]);
            GUI.DrawTexture(guiRes.rects[35], guiRes.images[28]);
            GUI.DrawTexture(guiRes.rects[36], guiRes.images[29]);
            GUI.DrawTexture(guiRes.rects[37], guiRes.images[30]);
            GUI.DrawTexture(guiRes.rects[38], guiRes.images[31]);
            GUI.DrawTexture(guiRes.rects[40], guiRes.images[32]);
            GUI.DrawTexture(guiRes.rects[41], guiRes.images[33]);
            GUI.DrawTexture(guiRes.rects[42], guiRes.images[34]);
        }
		
		string usePhrases = null;
		Vector2 offset = Vector2.zero;
		// Each of the seven rows is drawn one row height lower than the last. A click on a phrase
		// is stored in usePhrases and acted on only after all rows and buttons are drawn.
		for(short i=0; i<7; ++i)
		{
			if(editIndex != i)
			{
				GUI.Label(OffsetRect(guiRes.rects[19], offset), ChatSystemManager.phraseList[i], labelStyle);
				
				// An invisible button covers the whole row, and it counts only when no row is
				// being edited.
				if(GUI.Button(OffsetRect(guiRes.rects[24], offset), string.Empty,string.Empty) && editIndex == -1)
				{
					usePhrases = ChatSystemManager.phraseList[i];
				}
				
                if (is_edit_able)
                {
                    GUI.DrawTexture(OffsetRect(guiRes.rects[39], offset), guiRes.images[39]);
                    // The edit button loads the phrase into editText and switches this row into
                    // edit mode starting with the next event.
                    if (GUI.Button(OffsetRect(guiRes.rects[23], offset), string.Empty, string.Empty))
                    {
                        editText = ChatSystemManager.phraseList[i];
                        editIndex = i;
                    }
                    GUI.DrawTexture(OffsetRect(guiRes.rects[122], offset), guiRes.images[122]);
                }
                else
                {
                    GUI.DrawTexture(OffsetRect(guiRes.rects[45], offset), guiRes.images[122]);
                }
			}
			else
			{
				GUI.DrawTexture(OffsetRect(guiRes.rects[39], offset), guiRes.images[3]);
				
				// On the row being edited, the same button slot saves the text. Trailing
				// whitespace is trimmed first, and an empty result shows a tip and returns with
				// the row still in edit mode. Unchanged text skips the save and only leaves edit
				// mode.
				if(GUI.Button(OffsetRect(guiRes.rects[23], offset), string.Empty, string.Empty))
				{
					if(editText != ChatSystemManager.phraseList[i])
					{
						editText = editText.TrimEnd();
						if(editText.Length == 0)
						{
							Control.guiManager.OpenGUI(new TipsInfoGUI(1,1,"无法保存空白字符",false));
							return;
						}
						
						ChatSystemManager.EditPhrases(true,i,editText,null);
					}
					
					editText = string.Empty;
					editIndex = -1;
					
					SceneManager.isTouchGUIButton = true;
				}
			}
			
			offset.y += guiRes.rects[24].height;
		}
		
		if(editIndex != -1)
		{
			SceneManager.isTouchGUIButton = true;
			// Recomputes the edited row's position, since offset now points past the last row;
			// e.g. editIndex 3 and row height 40 gives y = 120.
			offset.y = editIndex * guiRes.rects[24].height;
			
			int len = editText.Length;
			
			// The text area is drawn over the edited row's clickable area, so clicks there go into
			// editing. The 255 argument caps how many characters it accepts.
			editText = GUI.TextArea(OffsetRect(guiRes.rects[24], offset), editText,255,editBoxStyle);
			
			// When typing changes the length, newlines from Enter are removed and the text is cut
			// to InputStringLimitEN. If that cut shortened it, a tip tells the player the extra
			// characters were dropped.
			if(len != editText.Length && !isRepaint)
			{
				editText = editText.Replace("\n",string.Empty);
				len = editText.Length;
				editText = ChatSystemGUI.CutStringEN(editText, ChatSystemManager.InputStringLimitEN);
				if(len != editText.Length)
					Control.guiManager.OpenGUI(new TipsInfoGUI(1,1,"输入字符数超出限制,截断超出部分",false));
			}
			// Disables the shortcut buttons below while a row is being edited; the saved state is
			// restored before the phrase is sent.
			GUI.enabled = false;
		}
		
		if (is_edit_able)
		{
			// These handlers return right away because GUIEvent may already have closed the
			// window.
			if (GUI.Button(guiRes.rects[59], "重复上一句", CommonStyle.buttonStyle2))
			{
				GUIEvent(1);
				return;
			}
			
			if (GUI.Button(guiRes.rects[21], "上次私聊对象", CommonStyle.buttonStyle2))
			{
				GUIEvent(2);
				return;
			}
		}
		
		GUI.enabled = t;
		
		if(usePhrases != null)
		{
			SceneManager.isTouchGUIButton = true;
			
            // Both modes send the phrase at once, but non-editable mode first switches the talk
            // channel to team. The window then closes.
            if (is_edit_able)
            {
                ChatSystemGUI.InputContent = usePhrases;
                ChatSystemGUI.SendChatMessage();
            }
            else
            {
                ChatSystemGUI.SetTalkChannel(ChatMessageChannel.EMSGTYPE_TEAM);
                ChatSystemGUI.InputContent = usePhrases;
                ChatSystemGUI.SendChatMessage();
            }
            
			Control.guiManager.CloseGUI(guiData.id);
		}
	}
	
	private Rect OffsetRect(Rect rect, Vector2 pos)
	{
		return new Rect(rect.x+pos.x, rect.y+pos.y, rect.width, rect.height);
	}
	
	/// <summary>
	/// 获取当前按下的button编号,例如界面上有3个按钮,按下了2号按钮,则返回) 为什么会有这个方法?而不是让GUIEvent方法来获取?
	/// 因为点击界面上的任何按钮都会导致GUIEvent方法被调用,除了编号和eventType之外没有其他标志能区分这些不同的事件,
	/// 我必须新建一个针对不同结果的方法,而不是EventID.
	/// </summary>
	/// <returns>
	/// 被按下的按钮编号
	/// </returns>
	public int CurrentClickButton()
	{
		// 没有按钮
		return -1;
	}
	
	/// <summary>
	/// 使提示框显示,在制定3D目标对象头顶,因为是2D的提示框,需要得到目标在屏幕坐标的位置.
	/// </summary>
	/// <param name='targetposition'>
	/// Vector3类型的位置,表示目标对象,一般都是传入transformz.position信息,根据摄像机的位置计算出2D屏幕坐标,如果不是,则出错.
	/// </param>
	/// <param name='showme'>
	/// 是否要显示,true显示,false则不显示,但是要记得最后绘制出来，同样配置布局要在XML文件配置
	/// String 例子:DrawHintBox(Vector3(target.transform.position.x, target.transform.position.y + height, target.transform.position.z)
	/// ,true);
	/// HintType type 传入信息的种类
	/// </param>
	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
		// 不需要Hint
	}
	
	/// <summary>
	/// 获取GUIData数据
	/// </summary>
	public GuiData GetGUIData()
	{
		return guiData;
	}
	
	/// <summary>
	/// GUI事件消息的总入口,可以用这个方法来同意处理GUI界面的多个消息,并且做出相应的反馈,但是不能处理一些单个消息,因为不知道单个消息由哪个按钮产生,也就是没有GUI的ID信息,可以用固定的EventType值区分不同的按钮.
	/// </summary>
	/// <param name='eventType'>
	/// Event type.事件类型是一个整数
	/// </param>
	public void GUIEvent(int eventType)
	{
		// Ignores the event unless this window has focus and the input manager reports an active
		// state. Otherwise, both known cases and any other value end by closing the window.
		if (!guiData.isFocus || !Control.inputManager.GetState())
			return;
		
		SceneManager.isTouchGUIButton = true;
		
		switch(eventType)
		{
		case 1:	// 上次发言内容
			// Only copies the last sent line into the chat input and does not send it.
			if (ChatSystemManager.LastSentContent.Length > 0)
			{
				ChatSystemGUI.InputContent = ChatSystemManager.LastSentContent;
			}
			else
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,1,"没有上一句内容",false));
			}
			break;
			
		case 2:		// 上次私聊对象
			if (ChatSystemManager.sLastChatPlayerName.Length > 0)
			{
				// Makes the last private-chat partner the current target and switches the send
				// channel to private.
				ChatSystemGUI.lCurrChatPlayerID = ChatSystemManager.lLastChatPlayerID;
				ChatSystemGUI.sCurrChatPlayerName = ChatSystemManager.sLastChatPlayerName;
				ChatChannelGUI.sendChannel = ChatMessageChannel.EMSGTYPE_PRIVATE;
			}
			else
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,1,"没有上一个私聊对象",false));
			}
			break;
		}
		
		Control.guiManager.CloseGUI(guiData.id);
	}
	
	/// <summary>
	/// 这个方法是每个界面都必须实现,但是不一定都要做一些什么事,这个方法由专门处理GUI的管理器使用,有些界面如果这个GUI组件实效了,
	///界面还是要做一些合适的反应,比如隐藏一些东西或者显示出来让用户知道这件事
	/// </summary>
	/// <param name='ok'>
	/// 如果有效则传入true,否则传入false.
	/// </param>
	public void SetFoucs(bool ok)
	{
		guiData.isFocus = ok;
	}
}
