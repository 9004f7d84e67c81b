/*
 * Draws the daily quiz window with Unity's immediate-mode GUI and turns its clicks into events.
 * Init must run before Open or Draw, because it creates the window data and the resource whose
 * rects and images every draw call indexes. The window has two pages, chosen by isShowQuestion: an
 * intro page with totals read from DailyAnswerManager and a start button, and a question page
 * filled in by SetQuestionContent. GUIEvent handles the clicks: it asks dailyAnswerManager for a
 * question or submits the chosen answer ID. After a submit, the answer buttons stay disabled until
 * IsAnswerBtnEnable(true) or SetQuestionContent turns them back on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyAnswerGUI : IGUI
{
	//GUI资源
	GUIResource guiRes;
	//缓存当前的GUI数据
	GuiData gdata;
	
	//注意，关闭GUI时，需要Free的数据
	private bool isAnswerBtnEnable;
	/// <summary>
	/// False shows the intro page and true shows the question page.
	/// </summary>
	private bool isShowQuestion;
	/// <summary>
	/// Row that is highlighted and whose ID the confirm button submits. It stays -1 until
	/// SetQuestionContent sets it to 0.
	/// </summary>
	private int iSelectIndex = -1;
	
	private int iQuestionID;
	private string strQuestionContetnt;
	/// <summary>
	/// Parallel to listAnswerContent: entry i is the ID sent to the manager for the answer text at
	/// row i.
	/// </summary>
	private List<int> listAnswerID;
	private List<string> listAnswerContent;
	/// <summary>
	/// Per-row layout rects for the answers, four of each, built in Init.
	/// </summary>
	private Rect[] rectAnswersIcon;
	private Rect[] rectAnswersContent;
	private Rect[] rectAnswersBtn;
	/// <summary>
	/// Row clicked during drawing. The AnswerSelect case in GUIEvent copies it into iSelectIndex
	/// only after the focus and input checks pass.
	/// </summary>
	private int iStoreIndex = -1;
	
	#region Base

	public DailyAnswerGUI()
	{
	}

	//打开一个GUI窗口
	public void Open()
	{
		// Only flips visibility. gdata must already exist, so Init has to have run.
		gdata.isShow = true;
	}

	//关闭一个GUI窗口
	public void Close()
	{
		// Drops the resource and gdata. Draw then returns early because gdata is null.
		Free();
	}

	//界面初始化
	public void Init()
	{
		//缓存GUI数据
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_DailyAnswerGUI;
		// The named resource supplies the layout rects, the images, the origin and the size. The
		// window is placed at its ox/oy rather than centered.
		guiRes = new GUIResource("DailyAnswerGUI", true, -1, -1);
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;

		//初始化Rect
		int iNum = 4;
			
		// Only four answer rows are laid out. The question page indexes these arrays by answer
		// position, so it relies on a question having at most four answers.
		rectAnswersIcon = new Rect[iNum];
		rectAnswersContent = new Rect[iNum];
		rectAnswersBtn = new Rect[iNum];	
	
		// Each row copies a template rect and shifts it down by i times the height of rects[3].
		// For example, with a height of 40, row 2 sits 80 below row 0.
		for(int i = 0 ; i < iNum ; i ++)
		{
			//生成相应的Rect
			float fOffsetY = i * guiRes.rects[3].height;
			rectAnswersIcon[i] = new Rect(guiRes.rects[64].x, guiRes.rects[64].y + fOffsetY, guiRes.rects[64].width, guiRes.rects[64].height);
			rectAnswersContent[i] = new Rect(guiRes.rects[70].x, guiRes.rects[70].y + fOffsetY, guiRes.rects[70].width, guiRes.rects[70].height);
			rectAnswersBtn[i] = new Rect(guiRes.rects[10].x, guiRes.rects[10].y + fOffsetY, guiRes.rects[10].width, guiRes.rects[10].height);
		}
	}
	//释放内存
	void Free()
	{
		// The null check lets Free run more than once without touching a released resource.
		if (guiRes != null) 
		{
			guiRes.Free();
			guiRes = null;
		}
		gdata = null;
	}

	//逻辑处理
	public void Action()
	{
	
	}

	//绘图
	public void Draw()
	{
		if (gdata == null || !gdata.isShow)
			return;

		// MainWindow draws the contents in window-local coordinates with no frame style. Bringing
		// the window to the front on every frame keeps it above the others.
		GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), MainWindow, string.Empty, GUIStyle.none);
		GUI.BringWindowToFront(gdata.id);
	}
	//绘制主窗口
	void MainWindow(int windowID)
	{
		Graphics.DrawUIGB(0);
		
		GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
		GUI.Label(guiRes.rects[100], "每日答题", CommonText.str22middleStyles[(int)FontColorType.Green1]);
		GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
		
		GUI.DrawTexture(guiRes.rects[30], guiRes.images[30]);
		GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
		GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
		
		GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
		GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
		GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
		
		GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
		GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
		GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
		
		GUI.DrawTexture(guiRes.rects[50], guiRes.images[50]);
	
		// Intro page: instructions, running totals and the start button.
		if(isShowQuestion == false)
		{
			GUI.DrawTexture(guiRes.rects[7], guiRes.images[30]);
			GUI.DrawTexture(guiRes.rects[8], guiRes.images[31]);
		
			GUI.DrawTexture(guiRes.rects[11], guiRes.images[33]);
			GUI.DrawTexture(guiRes.rects[12], guiRes.images[34]);
			GUI.DrawTexture(guiRes.rects[13], guiRes.images[35]);
			GUI.DrawTexture(guiRes.rects[14], guiRes.images[36]);
			GUI.DrawTexture(guiRes.rects[15], guiRes.images[37]);
			GUI.DrawTexture(guiRes.rects[16], guiRes.images[38]);
			GUI.DrawTexture(guiRes.rects[17], guiRes.images[39]);
			GUI.DrawTexture(guiRes.rects[18], guiRes.images[30]);
			GUI.DrawTexture(guiRes.rects[19], guiRes.images[31]);
			GUI.DrawTexture(guiRes.rects[20], guiRes.images[33]);
			GUI.DrawTexture(guiRes.rects[21], guiRes.images[34]);
			GUI.DrawTexture(guiRes.rects[22], guiRes.images[35]);
			GUI.DrawTexture(guiRes.rects[23], guiRes.images[36]);
			GUI.DrawTexture(guiRes.rects[24], guiRes.images[37]);
			GUI.DrawTexture(guiRes.rects[25], guiRes.images[38]);
			GUI.DrawTexture(guiRes.rects[26], guiRes.images[39]);
			
			GUI.DrawTexture(guiRes.rects[115], guiRes.images[115]);
			GUI.Label(guiRes.rects[44], "温馨提示：", CommonText.str18leftStyles[(int)FontColorType.Yellow1]);
			GUI.Label(guiRes.rects[47], "每天答题就能获得丰厚奖励哦！", CommonText.str18upperleftStyles[(int)FontColorType.White]);
			
			GUI.DrawTexture(guiRes.rects[116], guiRes.images[116]);
			GUI.Label(guiRes.rects[52], "答题规则：", CommonText.str18leftStyles[(int)FontColorType.Yellow1]);
			GUI.Label(guiRes.rects[41], "答对后可获得一定金币，连续答对的话还会获得更多丰富的奖励。", CommonText.str18upperleftStyles[(int)FontColorType.White]);
	
			GUI.Label(guiRes.rects[27], "总答题数：", CommonText.str18leftStyles[(int)FontColorType.Green1]);
			// Concatenating with string.Empty turns the integer count into label text.
			GUI.Label(guiRes.rects[28], string.Empty + DailyAnswerManager.iTotalAnswer, CommonText.str18leftStyles[(int)FontColorType.White]);
			GUI.Label(guiRes.rects[29], "总答对题数：", CommonText.str18leftStyles[(int)FontColorType.Green1]);
			GUI.Label(guiRes.rects[32], string.Empty + DailyAnswerManager.iTotalRight, CommonText.str18leftStyles[(int)FontColorType.White]);
			GUI.Label(guiRes.rects[42], "当前连续答对题数：", CommonText.str18leftStyles[(int)FontColorType.Green1]);
			GUI.Label(guiRes.rects[49], string.Empty + DailyAnswerManager.iTotalContinue, CommonText.str18leftStyles[(int)FontColorType.White]);
			
			// The start button is live only while attempts remain. Otherwise a gray button is
			// drawn and its click result is ignored.
			if(DailyAnswerManager.iTodayLeft > 0)
			{
				if(GUI.Button(guiRes.rects[45], "答题开始", CommonStyle.buttonStyle2))
				{
					GUIEvent((int)DailyAnswerButtonType.AnswerStart);
				}
			}
			else
			{
				GUI.Button(guiRes.rects[45], "答题开始", CommonStyle.buttonGrayStyle2);
			}
		}
		else
		{
			// Question page: the question text, the answer rows, and the back and confirm buttons.
			GUI.DrawTexture(guiRes.rects[40], guiRes.images[30]);
			GUI.DrawTexture(guiRes.rects[43], guiRes.images[31]);
		
			GUI.DrawTexture(guiRes.rects[51], guiRes.images[33]);
			GUI.DrawTexture(guiRes.rects[53], guiRes.images[34]);
			GUI.DrawTexture(guiRes.rects[54], guiRes.images[35]);
			GUI.DrawTexture(guiRes.rects[55], guiRes.images[36]);
			GUI.DrawTexture(guiRes.rects[56], guiRes.images[37]);
			GUI.DrawTexture(guiRes.rects[57], guiRes.images[38]);
			GUI.DrawTexture(guiRes.rects[58], guiRes.images[39]);
			
			GUI.Label(guiRes.rects[48], "请问：", CommonText.str18upperleftStyles[(int)FontColorType.Yellow1]);
			GUI.Label(guiRes.rects[59], strQuestionContetnt, CommonText.str18upperleftStyles[(int)FontColorType.White]);
			
			// The list stays null until SetQuestionContent runs.
			if(listAnswerContent != null)
			{
				for(int i = 0 ; i < listAnswerContent.Count ; i ++)
				{
					//答案的序号
					if(i == iSelectIndex)
					{
						GUI.DrawTexture(rectAnswersIcon[i], guiRes.images[64]);
					}
					else
					{
						GUI.DrawTexture(rectAnswersIcon[i], guiRes.images[5]);
					}
					
					//答案的内容
					GUI.Label(rectAnswersContent[i], listAnswerContent[i], CommonText.str18leftStyles[(int)FontColorType.White]);
					
					//逻辑
					if(isAnswerBtnEnable == true)
					{
						// An invisible button covers the whole row. Storing i in iStoreIndex lets
						// GUIEvent read the row after its checks.
						if(GUI.Button(rectAnswersBtn[i], string.Empty, GUIStyle.none))
						{
							//选择发送处理
							iStoreIndex = i;
							GUIEvent((int)DailyAnswerButtonType.AnswerSelect);
						}
					}
				}		
			}
			
			//返回
			if(GUI.Button(guiRes.rects[60], "返回", CommonStyle.buttonStyle2))
			{
				GUIEvent((int)DailyAnswerButtonType.AnswerReturn);
			}
			
			// The confirm button is grayed after a submit, so one question cannot be answered
			// twice.
			if(isAnswerBtnEnable == true)
			{
				if(GUI.Button(guiRes.rects[62], "确定", CommonStyle.buttonStyle2))
				{
					GUIEvent((int)DailyAnswerButtonType.AnswerSure);
				}
			}
			else
			{
				GUI.Button(guiRes.rects[62], "确定", CommonStyle.buttonGrayStyle2);
			}	
		}
		
		GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);
		GUI.Label(guiRes.rects[101], "今日剩余答题次数：", CommonText.str18leftStyles[(int)FontColorType.Green1]);
		GUI.Label(guiRes.rects[118], string.Empty + DailyAnswerManager.iTodayLeft, CommonText.str18leftStyles[(int)FontColorType.White]);
			
		Graphics.DrawUIGBElement(0, gdata.width, gdata.height);
		
		//关闭按钮
		if (GUI.Button(guiRes.rects[9],string.Empty, CommonStyle.closeButtonStyle2))
		{
			GUIEvent((int)DailyAnswerButtonType.Close);
		}
	}

	public int CurrentClickButton()
	{
		// Always returns 0.
		return 0x0000;
	}


	//鼠标划过状态处理
	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}

	//获取GUI的中的data
	public GuiData GetGUIData()
	{
		return gdata;
	}
	//GUI消息事件接口
	//窗口事件处理
	public void GUIEvent(int eventType)
	{
		// The status type is recorded before the focus and input checks, so it is set even when
		// the click is then ignored.
		Control.guiManager.currentGUIStatusType = eventType;
		
		// Clicks are ignored while the window lacks focus or the input manager reports false.
		if (gdata.isFocus == false)
			return;
		
		if (Control.inputManager.GetState() == false)
			return;
		
		Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
	
		if (eventType == (int)DailyAnswerButtonType.Close)
		{
			Control.guiManager.CloseGUI(GUIDef.GUI_DailyAnswerGUI);
		}
		else if(eventType == (int)DailyAnswerButtonType.AnswerStart)
		{
			// Only requests a question. The page switches when SetQuestionContent is later called
			// with the result.
			if(DailyAnswerManager.iTodayLeft > 0)
			{
				Control.dailyAnswerManager.GetQuestion(true, null);
			}
			else
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "今日答题次数已用完!", false));
			}
		}
		else if(eventType == (int)DailyAnswerButtonType.AnswerReturn)
		{
			// Goes back to the intro page but keeps the current question data.
			IsShowQuestion(false);
		}
		else if(eventType == (int)DailyAnswerButtonType.AnswerSure)
		{
			// Buttons are disabled before the request goes out. The selected row picks the ID:
			// with row 2 selected, listAnswerID[2] is sent.
			IsAnswerBtnEnable(false);
			Control.dailyAnswerManager.AnswerQuestion(true,iQuestionID, listAnswerID[iSelectIndex], null);
		}
		else if(eventType == (int)DailyAnswerButtonType.AnswerSelect)
		{
			iSelectIndex = iStoreIndex;
		}
	}
	
	//设置当前GUI是否取得焦点
	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
	}	
	#endregion
	
	#region New
	/// <summary>
	/// Stores both lists by reference, so they must be parallel and are not copied. It then selects
	/// row 0, switches to the question page and re-enables the answer buttons.
	/// </summary>
	public void SetQuestionContent(int iQuestion, string strQuestion, List<int> iAnswer, List<string> strAnswer)
	{
		iQuestionID = iQuestion;
		strQuestionContetnt = strQuestion;
		listAnswerID = iAnswer;
		listAnswerContent = strAnswer;
		
		iSelectIndex = 0;
		iStoreIndex = 0;
		IsShowQuestion(true);
		IsAnswerBtnEnable(true);
	}
	
	public void IsAnswerBtnEnable(bool isEnable)
	{
		this.isAnswerBtnEnable = isEnable;
	}
	
	public void IsShowQuestion(bool isShow)
	{
		this.isShowQuestion = isShow;		
	}
	#endregion
	
}
