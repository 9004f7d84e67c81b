/*
 * A popup grid of chat emoticons taken from ChatSystemGUI.faceTextures. Init scales sizes to the
 * screen and keeps the window on screen. Action closes the popup on a click outside it and feeds
 * the content height to a vertical Slide. WindowFunc lays the icons out row by row, offset by the
 * slide position. Clicking an icon appends "/" plus its key to the chat input if the length limit
 * allows, then closes the popup.
 */
using UnityEngine;

public class FaceGUI : IGUI
{
	private GuiData guiData = null;
	private int x;
	private int y;
	private Rect btnRect;
	
	private Rect windowRect;
	private Rect windowBgRect;
	
	private Slide slide;
	
	private float fScale = 1f;
	/// <summary>
	/// Static and shared by every instance; each Init overwrites it.
	/// </summary>
	private static Vector2 imageSize = new Vector2(35f, 35f);
	
	public FaceGUI(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
	
	public void Init()
	{
		// At 1280x720, fScale = 2000/1280 = 1.5625, so icons are about 54.7 pixels wide.
		fScale = (Screen.width + Screen.height) / 1280f;
		imageSize.x = 35f * fScale;
		imageSize.y = 35f * fScale;
		
		guiData = new GuiData();
		guiData.id = GUIDef.GUI_FaceGUI;
		guiData.x = x;
		guiData.y = y;
		
		// Fits 7 columns and 5 rows of icons, with scaled 5-pixel gaps and a 10-pixel border.
		guiData.width = (int)((imageSize.x + 5 * fScale) * 7 + 10 * fScale);
		guiData.height = (int)((imageSize.y + 5 * fScale) * 5 + 10 * fScale);
		
		if(guiData.x + guiData.width > Screen.width)
		{
			guiData.x = Screen.width - guiData.width;
		}
		if(guiData.y + guiData.height > Screen.height)
		{
			// Overflow at the bottom flips the window above y instead of clamping it.
			guiData.y = y - guiData.height;
		}
		
		btnRect = new Rect(5 * fScale, 5 * fScale, guiData.width - 10 * fScale, guiData.height - 10 * fScale);
		
		windowRect = new Rect(guiData.x, guiData.y, guiData.width, guiData.height);
		windowBgRect = new Rect(2f, 2f, guiData.width - 4, guiData.height - 4);
		
		slide = new Slide(windowRect, Control.inputManager, -1f, SlideType.UpDown, 1000f);
	}
	
	public void Open()
	{
		
	}
	
	public void Close()
	{
	}
	
	public void Action()
	{
		if(Input.GetKeyDown(KeyCode.Mouse0))
		{
			// Input.mousePosition has its origin at the bottom left, so y is flipped into GUI
			// coordinates.
			if(!windowRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
			{
				Control.guiManager.CloseGUI(guiData.id);	
			}
		}
		
		
		// Integer column count, then rows rounded up: 30 faces in 6 columns give 5 rows times the
		// icon height plus gap.
		int row = (int)btnRect.width / (int)(imageSize.x + 4 * fScale);
		float contentHeight = (ChatSystemGUI.faceTextures.Values.Count / row + (ChatSystemGUI.faceTextures.Values.Count % row > 0 ? 1 : 0)) * (imageSize.x + 5 * fScale);
		slide.Update(contentHeight);
	}
	
	public void Draw()
	{
		GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), WindowFunc, string.Empty, GUIStyle.none);
		// Brought to the front on every draw so the popup stays above other windows.
		GUI.BringWindowToFront(guiData.id);
	}
	
	private void WindowFunc(int id)
	{
		GUI.DrawTexture(new Rect(0f, 0f, windowRect.width, windowRect.height), FadeInOut.fadeOutTexture);
		GUI.DrawTexture(windowBgRect, ChatSystemGUI.windowBG);
		
		GUI.BeginGroup(btnRect);
		
		int row = (int)btnRect.width / (int)(imageSize.x + 4 * fScale);
		int count = 0;
		
		Rect btnRect1 = new Rect(0f, 0f, imageSize.x, imageSize.y);
		foreach(System.Collections.Generic.KeyValuePair<string, Texture2D> kvp in ChatSystemGUI.faceTextures)
		{
			btnRect1.x = (count % row) * (imageSize.x + 5 * fScale);
			btnRect1.y = (count / row) * (imageSize.y + 5 * fScale) + slide.CurrSlidePos;
			
			// A press counts only when slide.IsClick is also true; the popup closes whether or not
			// the face was added.
			if(GUI.Button(btnRect1, string.Empty, string.Empty) && slide.IsClick)
			{
				if(ChatSystemGUI.StringLengthEN(ChatSystemGUI.InputContent + "/" + kvp.Key) > ChatSystemManager.InputStringLimitEN)
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1,1,"输入字符数超出限制"));
					
				}
				else
				{
					ChatSystemGUI.InputContent += "/" + kvp.Key;
				}
				Control.guiManager.CloseGUI(guiData.id);
			}
			
			GUI.DrawTexture(btnRect1, kvp.Value);
			count++;
		}
		
		GUI.EndGroup();
	}
	
	public int CurrentClickButton()
	{
		return -1;
	}
	
	public void DrawHintBox(Rect targetposition,bool showme,HintType type)
	{
		
	}
	
	public GuiData GetGUIData()
	{
		return guiData;
	}
	
	public void GUIEvent(int eventType)
	{
	}
	
	public void SetFoucs(bool ok)
	{
		guiData.isFocus = ok;
	}
}
