/*
 * A name-entry dialog for creating a clan (战队), kept as a lazily created singleton. Init builds
 * its GuiData and layout resources, and Draw shows a centred window each frame while isShow is
 * set. The confirm button checks the typed name with Utils.CheckRoleName before calling
 * playerManager.HandleCreateClan. The close and cancel buttons go through GUIEvent to
 * guiManager.CloseGUI. Close frees the resources and clears guiData, so Init must run again before
 * the next Open.
 */
using UnityEngine;

public class CreateClanGUI : IGUI {
	private GUIResource guiRes;
	private GuiData guiData;
	private string strName;
	/// <summary>
	/// The single shared instance. The private constructor forces callers through Instance().
	/// </summary>
	private static CreateClanGUI createClanGUI;
	private CreateClanGUI(){}
	
	public static CreateClanGUI Instance()
	{
		if( createClanGUI == null )
		{
			createClanGUI = new CreateClanGUI();
		}
		return createClanGUI;
	}

	public void Open()
	{
		guiData.isShow = true;
	}

	public void Close( )
	{
		Free();
	}
	
	public void Init()
	{
		guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_CreateClanGUI;
        guiData.isSingleUI = true;
		guiRes = new GUIResource("CreateClanGUI",true);
		guiData.width = guiRes.width;
	    guiData.height = guiRes.height;
		strName = "";
	}
	
	private void Free()
	{
		if( guiRes != null )
		{
			guiRes.Free();
			guiRes = null;
		}
		guiData = null;
	}
	
	public void Action()
	{
	}
	
	public void Draw()
	{
		if (guiData != null && guiData.isShow)
		{
			// While unfocused, all controls in the window are disabled. GUI.enabled is set back to
			// true afterwards so GUIs drawn later are not affected.
			GUI.enabled = guiData.isFocus;
            
	        GUI.Window(guiData.id, new Rect((Screen.width - guiData.width) / 2 , (Screen.height - guiData.height) / 2 ,guiData.width,guiData.height), ShowWindow, "", "");
	        // Runs every frame so the dialog stays above other windows while it is shown.
	        GUI.BringWindowToFront(guiData.id);
			
			GUI.enabled = true;
		}
	}
	
	private void ShowWindow(int windowID)
	{
		GUI.DrawTexture(guiRes.rects[(int)EnumRect.img1], guiRes.images[(int)EnumRect.img1]);
		GUI.DrawTexture(guiRes.rects[(int)EnumRect.img2], guiRes.images[(int)EnumRect.img2]);
		GUI.DrawTexture(guiRes.rects[(int)EnumRect.img3], guiRes.images[(int)EnumRect.img3]);
		GUI.DrawTexture(guiRes.rects[(int)EnumRect.img4], guiRes.images[(int)EnumRect.img4]);
		GUI.DrawTexture(guiRes.rects[(int)EnumRect.img5], guiRes.images[(int)EnumRect.img5]);
		GUI.DrawTexture(guiRes.rects[(int)EnumRect.img6], guiRes.images[(int)EnumRect.img6]);
		GUI.DrawTexture(guiRes.rects[(int)EnumRect.img7], guiRes.images[(int)EnumRect.img7]);
		GUI.DrawTexture(guiRes.rects[(int)EnumRect.img8], guiRes.images[(int)EnumRect.img8]);
		GUI.DrawTexture(guiRes.rects[(int)EnumRect.img9], guiRes.images[(int)EnumRect.img9]);
		if( GUI.Button( guiRes.rects[(int)EnumRect.close2], "确定", CommonStyle.buttonStyle2 ) )
        {
			GUIEvent((int)EnumGUIEvent.EventButton2);	
		}

		GUI.Label(guiRes.rects[(int)EnumRect.name], "创建战队", CommonText.str18middleStyles[12] );
		GUI.DrawTexture(guiRes.rects[(int)EnumRect.textFieldBg], guiRes.images[(int)EnumRect.textFieldBg]);
		// Input is capped at 12 characters by the TextArea length limit.
		strName = GUI.TextArea (guiRes.rects[(int)EnumRect.txtId], strName, 12, CommonText.str18leftStyles[1]);
		// The hint text is drawn over the field only while it is empty.
		if(strName=="")
		{
			GUI.Label(guiRes.rects[(int)EnumRect.txtId], "请输入战队名称",CommonText.str18leftStyles[1]);
		}
		if(GUI.Button(guiRes.rects[(int)EnumRect.title],"",CommonStyle.closeButtonStyle2))
		{
			GUIEvent((int)EnumGUIEvent.EventClose);
			// Returning right after the close event skips drawing the remaining controls for this
			// frame.
			return;
		}
		if(GUI.Button(guiRes.rects[(int)EnumRect.btn2],"取消", CommonStyle.buttonStyle2))
		{
			GUIEvent((int)EnumGUIEvent.EventClose);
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
		return guiData;
	}

	public void GUIEvent( int eventType )
	{
		Control.guiManager.currentGUIStatusType = eventType;
		
		// Events are ignored while the dialog lacks focus or the input manager reports input as
		// disabled.
		if (!guiData.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		switch( eventType )
		{
   			case (int)EnumGUIEvent.EventClose:
				Control.guiManager.CloseGUI();
				break;
			case (int)EnumGUIEvent.EventButton2:
				// An empty name shows a tip and stops. A non-empty name that fails CheckRoleName
				// shows the invalid-name tip, and only a passing name sends the create request.
				if (strName == "请输入战队名字" || strName == "")
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "请输入战队名字!", false));
					return;
				}else if( Utils.CheckRoleName(strName))
				{
					Control.playerManager.HandleCreateClan(true,strName,null);
				}else
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "战队名称不合法,请重新输入!", false));
				}
				break;
			default:
				break;
		}
	}
	public void SetFoucs( bool ok )
	{
		guiData.isFocus = ok;
	}

}
