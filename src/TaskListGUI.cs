/*
 * Shows a task window with four tabs, a scrollable task list on the left and a scrollable detail
 * panel on the right. The constructor picks the starting tab. Init loads textures and styles and
 * builds the first list. After that, Action runs each frame and rebuilds the list whenever the tab
 * changes. Draw and Window render the list and details and turn button clicks into numbered
 * events, which GUIEvent handles. UpdateTaskData sorts the tasks of the current tab into four
 * lists by state, sizes the list scroll area and picks a default task. CalcContentHeight then asks
 * the next Window pass to measure the detail blocks once and reuse those heights on later frames.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//任务栏
public class TaskListGUI : IGUI
{
    public TaskListGUI(int index)
    {
        // An index outside the four tabs leaves toolbarIndex at its default of 0. lastToolbarIndex
        // also starts at 0, so with a starting tab of 1 to 3 the first Action sees a change and
        // rebuilds the list once more, resetting both scroll offsets.
        if (index >= 0 && index < toolbarStrings.Length)
        {
            toolbarIndex = index;
        }
        Graphics.FreeFlyIconAndString();
    }

	private GuiData gdata;
	private GUIResource guiRes;

	/// <summary>
	/// Tab order matters: toolbarIndex 0 to 3 chooses the task type in UpdateTaskData, the buttons
	/// in Window and the slot in finishTaskCount used for each tab's badge.
	/// </summary>
	private string[] toolbarStrings = new string[] { "剧情", "每日", "活动", "成就" };
	/// <summary>
	/// Written by GUI.Toolbar in Window and compared with lastToolbarIndex in Action, so a tab
	/// click takes effect on the next Action call.
	/// </summary>
	private int toolbarIndex; 
	private int lastToolbarIndex;
	private int currentclientbtnIndex = -1;//当前选择的按钮,实现特性引导
	private Texture2D notifyTex;
	private Rect notifyRect;
	private float notifySpace;

	/// <summary>
	/// The four lists hold task ids, not Task objects, and are refilled by UpdateTaskData from
	/// Control.taskManager.tasks.
	/// </summary>
	private List<int> stateNoneTasks;//未接受任务
	private List<int> stateAcceptedTasks;//已接受未完成任务
	private List<int> stateCompletedTasks;//已完成任务
	private List<int> stateOtherTasks;//不可接任务

	private Texture2D upTexture;
	private Texture2D downTexture;
	private Texture2D stateNoneTex;
	private Texture2D stateAcceptedTex;
	private Texture2D stateCompletedTex;
	private Texture2D stateCantAcceptTex;
	private float iconGapWidth;
	private float iconGapHeight;
	private float iconWidth;
	private float iconHeight;
	private float btnGapWidth;
	private float labelGapWidth;
	private float labelGapheight;
	/// <summary>
	/// Id of the selected task, or -1 when the current tab has no tasks; showTask is the Task
	/// looked up by this id.
	/// </summary>
	private int taskIndicator = -1;
	/// <summary>
	/// Running row index while the list is drawn; each row's y position is this value times
	/// btnTotalHeight.
	/// </summary>
	private int loopCount;
	/// <summary>
	/// Id of the row just clicked, handed from DrawTaskItemBtn to GUIEvent 6 or 7, which copy it
	/// into taskIndicator.
	/// </summary>
	private int tempCount;
	private float btnWidth;
	private float btnHeight;
	private float labelWidth;
	private float labelHeight;
	/// <summary>
	/// Vertical stride of one list row, taken from the height of layout rect 4.
	/// </summary>
	private float btnTotalHeight;
	private float contWidth;
	private float contHeight;
	
	private GUIStyle btnLabelStyle;
    private GUIStyle taskSelectedStyle;
    private GUIStyle segmentTitleStyle;
    private GUIStyle textInfoStyle;
    private GUIStyle downNumberStyle;

	private Task showTask;
	private float X_25 = 25 * Utils.scaleX;
	private float X_4 = 4 * Utils.scaleX;
	private float X_8 = 8 * Utils.scaleX;
	private float X_37 = 37 * Utils.scaleX;
	private float X_60 = 60 * Utils.scaleX;
	private float X_20 = 20 * Utils.scaleX;
	
	private SliderControl sliderControl1;
	private SliderControl sliderControl2;
	private float sliderY1;
	private float sliderY2;
	/// <summary>
	/// Total scrollable heights of the list and detail panels, never smaller than their viewport
	/// rects 41 and 60.
	/// </summary>
	private float sideHeight1;
	private float sideHeight2;
	
	/// <summary>
	/// Cached heights of the detail blocks: goal title, each subtask line, accepting NPC,
	/// handing-in NPC, reward title and each numeric reward. They are filled only on a pass where
	/// flagCalc is true.
	/// </summary>
	private float height_1;
	private float[] height_2;
	private float height_3;
	private float height_4;
	private float height_5;
	private float[] height_6;
	
	/// <summary>
	/// Set by CalcContentHeight; the next Window pass measures all detail text with CalcHeight,
	/// then clears it and sets sideHeight2.
	/// </summary>
	private bool flagCalc;

	/// <summary>
	/// Must run before Action or Draw. The task lists are created before UpdateTaskData because
	/// that method clears them, and guiRes must be loaded because CalcTaskListHeight reads its
	/// rects.
	/// </summary>
	public void Init()
	{
		gdata = new GuiData();
		gdata.id = GUIDef.GUI_TaskListGUI;
		guiRes = new GUIResource("TaskListGUI",true,-1);
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;

		notifyTex = Resources.Load("UI3/sys1_huodong_hongdian", typeof(Texture2D)) as Texture2D;
		// The red badge sits at the right edge of the first tab segment, and later tabs shift it
		// right by notifySpace. For example, if rect 40 is 400 wide, notifySpace is 100 and tab
		// 2's badge starts at x + 100 - X_20 + 200.
		notifyRect = new Rect(guiRes.rects[40].x + guiRes.rects[40].width / toolbarStrings.Length - X_20, guiRes.rects[40].y, X_20, X_20);
		notifySpace = guiRes.rects[40].width / toolbarStrings.Length;
		
		stateNoneTasks = new List<int>();
		stateAcceptedTasks = new List<int>();
		stateCompletedTasks = new List<int>();
		stateOtherTasks = new List<int>();
		
		upTexture = Resources.Load("UI3/sys1_shurukuang", typeof(Texture2D)) as Texture2D;
		downTexture = Resources.Load("UI3/sys1_shurukuang_down", typeof(Texture2D)) as Texture2D;
		
		stateAcceptedTex = Resources.Load("UI3/minimap/hw", typeof(Texture2D)) as Texture2D;
		stateCantAcceptTex = Resources.Load("UI3/minimap/ht", typeof(Texture2D)) as Texture2D;
		stateCompletedTex = Resources.Load("UI3/minimap/jw", typeof(Texture2D)) as Texture2D;
		stateNoneTex = Resources.Load("UI3/minimap/jt", typeof(Texture2D)) as Texture2D;
		// Row geometry is taken from the offsets between template rects in the layout: rect 4 is a
		// full row, rect 13 the button, rect 20 the state icon and rect 21 the label. Rows drawn
		// later repeat these offsets at loopCount * btnTotalHeight.
		iconGapWidth = guiRes.rects[20].x - guiRes.rects[4].x;
		iconGapHeight = guiRes.rects[20].y - guiRes.rects[4].y;
		iconWidth = guiRes.rects[20].width;
		iconHeight = guiRes.rects[20].height;
		// Centres the button horizontally inside the row; for example, a 300 wide row and 280 wide
		// button give a 10 pixel inset.
		btnGapWidth = (guiRes.rects[4].width - guiRes.rects[13].width) / 2;
		labelGapWidth = guiRes.rects[13].width - guiRes.rects[21].width + btnGapWidth;
		labelGapheight = (guiRes.rects[13].height - guiRes.rects[21].height) / 2;
		btnWidth = guiRes.rects[13].width;
		btnHeight = guiRes.rects[13].height;
		labelWidth = guiRes.rects[21].width;
		labelHeight = guiRes.rects[21].height;
		btnTotalHeight = guiRes.rects[4].height;
		btnLabelStyle = new GUIStyle();
		btnLabelStyle.richText = true;
		btnLabelStyle.normal.textColor = Color.white;
		btnLabelStyle.alignment = TextAnchor.MiddleLeft;
		btnLabelStyle.font = CommonFont.commonFont;
		btnLabelStyle.fontSize = CommonFont.bigSize;
		
		contWidth = guiRes.rects[60].width;
		contHeight = guiRes.rects[60].height;
		taskSelectedStyle = new GUIStyle();
		taskSelectedStyle.active.background = Resources.Load("UI3/sys1_shurukuang_guangxiao", typeof(Texture2D)) as Texture2D;

		// Called here, before the styles below are built, because it only needs the lists and
		// guiRes. Sizing the detail panel waits for the first Window pass.
		UpdateTaskData();

        segmentTitleStyle = new GUIStyle();
        segmentTitleStyle.normal.textColor = new Color(1.0f, 0.99f, 0.75f);
		segmentTitleStyle.font = CommonFont.commonFont;
		segmentTitleStyle.fontSize = CommonFont.bigSize;
		segmentTitleStyle.normal.background = guiRes.images[43];
		segmentTitleStyle.alignment = TextAnchor.MiddleLeft;
		segmentTitleStyle.contentOffset = new Vector2(X_4,0);
		segmentTitleStyle.fixedHeight = X_37;	
		segmentTitleStyle.margin = new RectOffset(0,0,(int)X_25,(int)X_25);
		
		textInfoStyle = new GUIStyle();
		textInfoStyle.normal.textColor = Color.white;
		textInfoStyle.alignment = TextAnchor.MiddleLeft;
		textInfoStyle.font = CommonFont.commonFont;
		textInfoStyle.fontSize = CommonFont.normalSize;
		textInfoStyle.wordWrap = true;
		textInfoStyle.padding = new RectOffset((int)X_8,(int)X_4,(int)X_4,(int)X_4);

		downNumberStyle = new GUIStyle();
		downNumberStyle.font = CommonFont.commonFont;
		downNumberStyle.fontSize = CommonFont.normalSize;
		downNumberStyle.alignment = TextAnchor.LowerRight;
		downNumberStyle.normal.textColor = Color.yellow;
		downNumberStyle.padding = new RectOffset(0,(int)X_4,0,(int)X_4);
		
		// Slider rects are in screen coordinates, with the window origin added, while the groups
		// in Window use window coordinates; Window subtracts gdata.x and gdata.y again to draw the
		// bars.
		sliderControl1 = new SliderControl(new Rect(guiRes.rects[41].x + gdata.x, guiRes.rects[41].y + gdata.y, guiRes.rects[41].width, guiRes.rects[41].height), Control.inputManager,12.0f);
		sliderControl2 = new SliderControl(new Rect(guiRes.rects[60].x + gdata.x, guiRes.rects[60].y + gdata.y, guiRes.rects[60].width, guiRes.rects[60].height), Control.inputManager,12.0f);

        // Loads the shared reward-frame textures used by the reward icons in Window; Close passes
        // false to the same calls.
        CommonTexture2.LoadPropsColorBGSquare(true);
        CommonTexture2.LoadPropsBGSquare(true);
	}
    
    public void Open()
    {
         gdata.isShow = true;
    }
    
    /// <summary>
    /// Releases what Init loaded and drops references, so Init must run again before this object is
    /// reused. taskSelectedStyle's background is unloaded before the style itself is dropped.
    /// </summary>
    public void Close()
    {
		gdata = null;

		if (guiRes!=null)
		{
			guiRes.Free();
			guiRes = null;
		}
		
		Resources.UnloadAsset(notifyTex);
		notifyTex = null;
		
		stateNoneTasks.Clear();
		stateNoneTasks = null;
		stateAcceptedTasks.Clear();
		stateAcceptedTasks = null;
		stateCompletedTasks.Clear();
		stateCompletedTasks = null;
		stateOtherTasks.Clear();
		stateOtherTasks = null;
		Resources.UnloadAsset(upTexture);
		upTexture = null;
		Resources.UnloadAsset(downTexture);
		downTexture = null;
		Resources.UnloadAsset(stateAcceptedTex);
		stateAcceptedTex = null;
		Resources.UnloadAsset(stateCantAcceptTex);
		stateCantAcceptTex = null;
		Resources.UnloadAsset(stateCompletedTex);
		stateCompletedTex = null;
		Resources.UnloadAsset(stateNoneTex);
		stateNoneTex = null;
		btnLabelStyle = null;
		Resources.UnloadAsset(taskSelectedStyle.active.background);
		taskSelectedStyle = null;
		segmentTitleStyle = null;
		textInfoStyle = null;
		downNumberStyle = null;
		Graphics.FreeFlyIconAndString();
		sliderControl1 = null;
		sliderControl2 = null;

        CommonTexture2.LoadPropsColorBGSquare(false);
        CommonTexture2.LoadPropsBGSquare(false);
	}

	/// <summary>
	/// Per-frame logic, apart from drawing. A tab change resets both scroll positions and rebuilds
	/// the task lists, then the sliders update the scroll offsets from the current content heights.
	/// </summary>
	public void Action()
	{
        if (gdata!=null && gdata.isShow)
        {
			if (toolbarIndex != lastToolbarIndex)
			{
				lastToolbarIndex = toolbarIndex;
				sliderY1 = 0;
				sliderY2 = 0;
				UpdateTaskData();
			}
			
			// The returned values are used as the y offset of the inner scroll groups in Window.
			sliderY1 = sliderControl1.SliderUpDown(sideHeight1,0,false);			
			sliderY2 = sliderControl2.SliderUpDown(sideHeight2,0,false);			
        }
	}

	/// <summary>
	/// OnStatus runs before the window is submitted each frame; the window uses gdata.id, so it
	/// must stay unique among open GUIs.
	/// </summary>
	public void Draw()
	{
		if (gdata!=null && gdata.isShow)
		{
			gdata.OnStatus();
			GUI.Window(gdata.id, new Rect(gdata.x,gdata.y,gdata.width,gdata.height), Window,string.Empty,GUIStyle.none);
		}
	}

	void Window(int windowID)
	{
		// Background and frame pieces are drawn first, so the list, details, toolbar and close
		// button appear on top.
		Graphics.DrawUIGB(0);
		
		GUI.DrawTexture(guiRes.rects[3],guiRes.images[06]);
		GUI.DrawTexture(guiRes.rects[65],guiRes.images[07]);
		GUI.DrawTexture(guiRes.rects[66],guiRes.images[08]);
		GUI.DrawTexture(guiRes.rects[67],guiRes.images[09]);
		GUI.DrawTexture(guiRes.rects[61],guiRes.images[10]);
		GUI.DrawTexture(guiRes.rects[68],guiRes.images[11]);
		GUI.DrawTexture(guiRes.rects[77],guiRes.images[12]);		
		GUI.DrawTexture(guiRes.rects[62],guiRes.images[28]);
		GUI.DrawTexture(guiRes.rects[64],guiRes.images[31]);
		
		GUI.DrawTexture(guiRes.rects[2],guiRes.images[06]);
		GUI.DrawTexture(guiRes.rects[7],guiRes.images[07]);
		GUI.DrawTexture(guiRes.rects[8],guiRes.images[08]);
		GUI.DrawTexture(guiRes.rects[9],guiRes.images[09]);
		GUI.DrawTexture(guiRes.rects[10],guiRes.images[10]);
		GUI.DrawTexture(guiRes.rects[11],guiRes.images[11]);
		GUI.DrawTexture(guiRes.rects[12],guiRes.images[12]);		
		GUI.DrawTexture(guiRes.rects[28],guiRes.images[28]);
		GUI.DrawTexture(guiRes.rects[31],guiRes.images[31]);
		
		GUI.DrawTexture(guiRes.rects[6],guiRes.images[06]);
        
		GUI.DrawTexture(guiRes.rects[69], guiRes.images[69]);
		GUI.DrawTexture(guiRes.rects[70], guiRes.images[70]);
		GUI.DrawTexture(guiRes.rects[71], guiRes.images[71]);
		GUI.DrawTexture(guiRes.rects[72], guiRes.images[72]);
		GUI.DrawTexture(guiRes.rects[73], guiRes.images[73]);
		GUI.DrawTexture(guiRes.rects[74], guiRes.images[74]);
		GUI.DrawTexture(guiRes.rects[75], guiRes.images[75]);
		GUI.DrawTexture(guiRes.rects[76], guiRes.images[76]);
        
        // Buttons depend on the tab and the selected task's state. On tabs 0 and 2 the abandon
        // button is grey and does nothing for tasks not yet accepted or not acceptable. Tab 1 gets
        // auto-complete, which is grey once completed, plus submit or track. Tab 2 gets submit,
        // accept or a grey submit. Tab 3 only gets submit, and tab 0 gets track.
        if (showTask != null)
        {
            if (toolbarIndex == 0 || toolbarIndex == 2)
            {
                if (showTask.state == Task.STATE_NONE || showTask.state == Task.STATE_CANT_ACCEPTE)
                {
                    GUI.Button(guiRes.rects[34], "放弃", CommonStyle.buttonGrayStyle2);
                }
                else
                {
                    if (GUI.Button(guiRes.rects[34], "放弃", CommonStyle.buttonStyle2))
                    {
                        GUIEvent(2);
                        // Drawing stops for this frame once a button has fired its event, so the
                        // rest of the window is not drawn against state the event may have
                        // changed.
                        return;
                    }
                }
            }

            if (toolbarIndex == 1)
            {
                if (showTask.state == Task.STATE_COMPLETED)
                {
                    GUI.Button(guiRes.rects[34], "自动完成", CommonStyle.buttonGrayStyle2);
                }
                else
                {
                    if (GUI.Button(guiRes.rects[34], "自动完成", CommonStyle.buttonStyle2))
                    {
                        GUIEvent(11);
                        return;
                    }
                }

                // Reads the task by taskIndicator again instead of using showTask; both refer to
                // the same id after SelectTask or GUIEvent 6 or 7.
                if (Control.taskManager.tasks[taskIndicator].state == Task.STATE_COMPLETED)
                {
                    if (GUI.Button(guiRes.rects[35], "提交", CommonStyle.buttonStyle2))
                    {
                        GUIEvent(5);
                        return;
                    }
                }
                else
                {
                    if (GUI.Button(guiRes.rects[35], "追踪", CommonStyle.buttonStyle2))
                    {
                        GUIEvent(3);
                        return;
                    }
                }

            }
            else if (toolbarIndex == 2)
            {
                if (Control.taskManager.tasks[taskIndicator].state == Task.STATE_COMPLETED)
                {
                    if (GUI.Button(guiRes.rects[35], "提交", CommonStyle.buttonStyle2))
                    {
                        GUIEvent(8);
                        return;
                    }
                }
                else
                {
                    if (Control.taskManager.tasks[taskIndicator].state == Task.STATE_NONE)
                    {
                        if (GUI.Button(guiRes.rects[35], "接受", CommonStyle.buttonStyle2))
                        {
                            GUIEvent(9);
                            return;
                        }
                    }
                    else
                    {
                        GUI.Button(guiRes.rects[35], "提交", CommonStyle.buttonGrayStyle2);
                    }
                }
            }
            else if (toolbarIndex == 3)
            {
                if (GUI.Button(guiRes.rects[35], "提交", CommonStyle.buttonStyle2))
                {
                    GUIEvent(10);
                    return;
                }
            }
            else
            {
                if (GUI.Button(guiRes.rects[35], "追踪", CommonStyle.buttonStyle2))
                {
                    GUIEvent(3);
                    return;
                }
            }
        }
        
        //左边任务按钮列表滑动区域
        GUI.BeginGroup(guiRes.rects[41]);
        {
            float x = 0;
            float y = sliderY1;
            // The inner group is shifted by the slider offset and made tall enough for every row,
            // so the outer group rect 41 clips it to the visible part.
            GUI.BeginGroup(new Rect(x, y, guiRes.rects[41].width, guiRes.rects[41].height + sideHeight1));
            {
                // Rows are drawn as not accepted, then completed, then accepted, then others. This
                // differs from SelectTask's order, where a completed task is chosen before a
                // not-accepted one.
                loopCount = 0;
                foreach (int iterator in stateNoneTasks)
                {
                    DrawTaskItemBtn(iterator, loopCount++);
                }

                foreach (int iterator in stateCompletedTasks)
                {
                    DrawTaskItemBtn(iterator, loopCount++);
                }

                foreach (int iterator in stateAcceptedTasks)
                {
                    DrawTaskItemBtn(iterator, loopCount++);
                }

                foreach (int iterator in stateOtherTasks)
                {
                    DrawTaskItemBtn(iterator, loopCount++);
                }                
            }
            GUI.EndGroup();
        }
        GUI.EndGroup();
        

		if (showTask != null)
		{
			//右边内容信息滑动区域
			GUI.BeginGroup(guiRes.rects[60]);
			{
				GUI.BeginGroup(new Rect(0, sliderY2, contWidth,contHeight + sideHeight2));
				{
					float y = 0;
					string data01 = "任务目标";
					// Heights are measured only on the pass after CalcContentHeight; on later
					// frames the cached values lay out the same text without measuring again.
					if (flagCalc)
					{
						height_1 = segmentTitleStyle.CalcHeight(new GUIContent(data01),contWidth);
					}
					GUI.Label(new Rect(0,y,contWidth,height_1),data01,segmentTitleStyle);
					y += height_1;
					
					for (int i = 0; i < showTask.subTasks.Length; ++i)
					{
						string str = string.Empty;
						
						// A subtask with max_count 0 shows only its text. Otherwise its progress
						// is appended, for example "content (3/10)".
						if (showTask.subTasks[i].max_count == 0)
						{
							str = "<color=#debd5c>" + showTask.subTasks[i].content + "</color>";
						}
						else
						{
							str =  "<color=#debd5c>" + showTask.subTasks[i].content + " (" + showTask.subTasks[i].current_count + "/" + showTask.subTasks[i].max_count + ")</color>";
						}

						if (flagCalc)
						{
							// height_2 was sized to subTasks.Length in CalcContentHeight, so its
							// indexes match this loop.
							height_2[i] = textInfoStyle.CalcHeight(new GUIContent(str),contWidth);
						}
						GUI.Label(new Rect(0,y,contWidth,height_2[i]),str,textInfoStyle);
						y += height_2[i];
					}
					
					string data03 = Control.npcManager.GetNPCName(showTask.jie_npc);
					// When there is no accepting NPC name, half a title height is skipped instead,
					// keeping some space before the next block.
					if (data03!=null)
					{
						if (flagCalc)
						{
							height_3 = textInfoStyle.CalcHeight(new GUIContent("<color=#debd5c>\n接任务NPC：</color>" + data03),contWidth);
						}
						GUI.Label(new Rect(0,y,contWidth,height_3),"<color=#debd5c>\n接任务NPC：</color>" + data03,textInfoStyle);
						y += height_3;
					}
					else
					{
						y += height_1 / 2;						
					}
					
					string data04 = Control.npcManager.GetNPCName(showTask.jiao_npc);

					if (data04!=null)
					{
						if (flagCalc)
						{
							height_4 = textInfoStyle.CalcHeight(new GUIContent(data04),contWidth);
						}
						GUI.Label(new Rect(0,y,contWidth,height_4),"<color=#debd5c>交任务NPC：</color>" + data04,textInfoStyle);
						y += height_4;
					}
					
					string data05 = "任务奖励";
					if (flagCalc)
					{
						height_5 = segmentTitleStyle.CalcHeight(new GUIContent(data05),contWidth);
					}
					GUI.Label(new Rect(0,y,contWidth,height_5),data05,segmentTitleStyle);
					y += height_5;
					for (int i = 0; i < showTask.jiangli_shuzhi.Length; ++i)
					{
						// The reward type is an enum used to index the name table
						// PackageManager.strEnumReward; the line shows that name and the count.
						string str =  "<color=#debd5c>" + PackageManager.strEnumReward[(int)showTask.jiangli_shuzhi[i].type] + "：" + showTask.jiangli_shuzhi[i].count + "</color>";
						if (flagCalc)
						{
							height_6[i] = textInfoStyle.CalcHeight(new GUIContent(str),contWidth);
						}
						GUI.Label(new Rect(0,y,contWidth,height_6[i]),str,textInfoStyle);
						y += height_6[i];
					}
					
					
					// Item rewards are laid out in one row of X_60 squares, each preceded by an
					// X_20 gap. At scale 1 the squares start at x = 20, 100 and 180.
					if (showTask.jiangli_wupin.Length > 0)
					{
						float x = 0;
						y += X_8;
						for (int i = 0; i < showTask.jiangli_wupin.Length; ++i)
						{
							x += X_20;
							Rect tempRect = new Rect(x, y, X_60, X_60);
							GUI.DrawTexture(tempRect, CommonTexture2.PropsBGSquare);
							GUI.DrawTexture(tempRect, showTask.jiangli_wupin[i].propsTexture);
							// Quality frames are drawn only for pinzhi 1 to 7. Values 1 to 4 use a
							// static frame and 5 to 7 an animated one; any other value gets no
							// frame.
							if (showTask.jiangli_wupin[i].pinzhi>0 && showTask.jiangli_wupin[i].pinzhi<=7)
							{
								if (showTask.jiangli_wupin[i].pinzhi < 5)
								{
									// 普通物品4以下品质直接用贴图
									GUI.DrawTexture(tempRect, CommonTexture2.PropsColorBGSquare[showTask.jiangli_wupin[i].pinzhi]);
								}
								else
								{
									// 5及5以上的用动态图片
									Graphics.DrawFlashTexture(tempRect, CommonTexture2.PropsColorBGSquare[showTask.jiangli_wupin[i].pinzhi]);
								}
							}
							
							// The invisible button opens the item info window only when the detail
							// slider reports a click.
							if (GUI.Button(tempRect, string.Empty, GUIStyle.none)
							    && sliderControl2.IsClick)
							{
								Control.guiManager.OpenGUI(new PropsInfoGUI(showTask.jiangli_wupin[i].id, false));
							}
							GUI.Label(tempRect, showTask.jiangli_wupin[i].count.ToString(), downNumberStyle);
							x += X_60;
						}
						y += X_60;
					}
					
					// y now holds the total content height. Content shorter than viewport rect 60
					// still uses the viewport height, so scrolling is bounded; for example,
					// content 250 high in a 400 high viewport gives sideHeight2 = 400.
					if (flagCalc)
					{
						flagCalc = false;
						if (y < guiRes.rects[60].height)
						{
							sideHeight2 = guiRes.rects[60].height;
						}
						else
						{
							sideHeight2 = y;
						}
					}
				}
				GUI.EndGroup();
			}
			GUI.EndGroup();
		
			// When this window is not focused and the manager requests a mask, a full-screen fade
			// is drawn over everything drawn so far.
			if (!gdata.isFocus && Control.guiManager.maskFlag)
			{
				FadeInOut.DrawAlpha(new Rect(0,0,Screen.width,Screen.height),-1);
			}
			
			if (sliderControl1.IsNeedDrawBar)
			{
				// Slider bar rects are in screen coordinates, so the window origin is subtracted
				// to draw them inside this window.
				GUI.Label(new Rect(sliderControl1.SliderBarRect().x - gdata.x, sliderControl1.SliderBarRect().y - gdata.y, 
				                           sliderControl1.SliderBarRect().width, sliderControl1.SliderBarRect().height),
				                string.Empty, CommonStyle.sliderBarStyle2);
			}
			
			if (sliderControl2.IsNeedDrawBar)
			{
				GUI.Label(new Rect(sliderControl2.SliderBarRect().x - gdata.x, sliderControl2.SliderBarRect().y - gdata.y, 
				                           sliderControl2.SliderBarRect().width, sliderControl2.SliderBarRect().height),
				                string.Empty, CommonStyle.sliderBarStyle2);
			}
		}

		Graphics.DrawUIGBElement(0, gdata.width, gdata.height);
		// The toolbar is drawn after the content; a new selection here is only acted on by the
		// next Action call.
		toolbarIndex = GUI.Toolbar(guiRes.rects[40], toolbarIndex, toolbarStrings, CommonStyle.selectionGridStyle2);
		for (int i = 0; i < toolbarStrings.Length; ++i)
		{
			// finishTaskCount is indexed by tab, and a red badge with the count appears on each
			// tab whose count is above zero.
			if (Control.taskManager.finishTaskCount[i] > 0)
			{
				GUI.DrawTexture(new Rect(notifyRect.x + i * notifySpace, notifyRect.y, notifyRect.width, notifyRect.height), notifyTex);
				GUI.Label(new Rect(notifyRect.x + i * notifySpace, notifyRect.y, notifyRect.width, notifyRect.height), 
				          Control.taskManager.finishTaskCount[i].ToString(), CommonText.str14middleStyles[(int)PackageManager.quaStrType.GREEN]);				
			}
		}
		
		if (GUI.Button(guiRes.rects[56], string.Empty, CommonStyle.closeButtonStyle2))
		{
			GUIEvent(1);
			return;
		}
		
		Graphics.DrawFlyString();
	}
	
	/// <summary>
	/// Draws one list row for task id i at row loopCount. Ids no longer present in the task manager
	/// are skipped, but loopCount has already advanced, which leaves an empty row. The prefix and
	/// colour come from the task type; other types get an empty label.
	/// </summary>
	private void DrawTaskItemBtn(int i, int loopCount)
	{
		Task task;

		if (Control.taskManager.tasks.TryGetValue(i, out task))
		{
			string str = string.Empty;
			
			if (task.type == Task.TYPE_MAIN)
			{
				str = "<color=#ffffff>[主] LV" + task.juese_dengji + " " + task.name + "</color> ";
			}
			else if (task.type == Task.TYPE_BRANCH)
			{
				str = "<color=#289cff>[支] LV" + task.juese_dengji + " " + task.name + "</color> ";
			}
			else if (task.type == Task.TYPE_EVERY_DAY)
			{
				str = "<color=#34f08f>[每日] " + task.name + "</color> ";
			}
			else if (task.type == Task.TYPE_ACTION)
			{
				str = "<color=#ff6400>[活动] " + task.name + "</color> ";
			}
			else if (task.type == Task.TYPE_ACHIEVEMENT)
			{
				str = "<color=#f0e800>" + task.name + "</color> ";
			}
			
			// The selected row uses the pressed texture and fires event 7; other rows use the
			// normal texture and fire event 6, which also resets the detail height cache.
			if (taskIndicator != i)
			{
				GUI.DrawTexture(new Rect(btnGapWidth, loopCount * btnTotalHeight, btnWidth, btnHeight), upTexture);
				DrawStateIcon(new Rect(iconGapWidth, iconGapHeight + loopCount * btnTotalHeight, iconWidth, iconHeight), task.state);
				GUI.Label(new Rect(labelGapWidth, labelGapheight + loopCount * btnTotalHeight, labelWidth, labelHeight), str, btnLabelStyle);
				if (GUI.Button(new Rect(btnGapWidth, loopCount * btnTotalHeight, btnWidth, btnHeight), string.Empty, taskSelectedStyle)
				        && sliderControl1.IsClick)
				{
					tempCount = i;
					GUIEvent(6);
				}
			}
			else
			{
				GUI.DrawTexture(new Rect(btnGapWidth, loopCount * btnTotalHeight, btnWidth, btnHeight), downTexture);
				DrawStateIcon(new Rect(iconGapWidth, iconGapHeight + loopCount * btnTotalHeight, iconWidth, iconHeight), task.state);
				GUI.Label(new Rect(labelGapWidth, labelGapheight + loopCount * btnTotalHeight, labelWidth, labelHeight), str, btnLabelStyle);
				if (GUI.Button(new Rect(btnGapWidth, loopCount * btnTotalHeight, btnWidth, btnHeight), string.Empty, taskSelectedStyle)
				        && sliderControl1.IsClick)
				{
					tempCount = i;
					GUIEvent(7);
				}
			}
		}
	}

	/// <summary>
	/// States other than these four draw no icon.
	/// </summary>
	private void DrawStateIcon(Rect rect, byte state)
	{
		if (state == Task.STATE_NONE)
		{
			GUI.DrawTexture(rect, stateNoneTex);
		}
		else if (state == Task.STATE_ACCEPTED)
		{
			GUI.DrawTexture(rect, stateAcceptedTex);
		}
		else if (state == Task.STATE_COMPLETED)
		{
			GUI.DrawTexture(rect, stateCompletedTex);
		}
		else if (state == Task.STATE_CANT_ACCEPTE)
		{
			GUI.DrawTexture(rect, stateCantAcceptTex);
		}
	}

	/// <summary>
	/// Rebuilds the four state lists for the current tab, resizes the list scroll area and picks a
	/// default selection, in that order; SelectTask relies on the lists being filled first.
	/// </summary>
	public void UpdateTaskData()
	{
		stateNoneTasks.Clear();
		stateAcceptedTasks.Clear();
		stateCompletedTasks.Clear();
		stateOtherTasks.Clear();
		
		byte tempType = 1;
		
		// Tab 0 uses the combined TYPE_MAIN_BRANCH value, which the loop below treats as matching
		// both main and branch tasks.
		if (toolbarIndex == 0)
		{
			tempType = Task.TYPE_MAIN_BRANCH;
		}
		else if (toolbarIndex == 1)
		{
			tempType = Task.TYPE_EVERY_DAY;
		}
		else if (toolbarIndex == 2)
		{
			tempType = Task.TYPE_ACTION;
		}
		else if (toolbarIndex == 3)
		{
			tempType = Task.TYPE_ACHIEVEMENT;
		}
		
		foreach (Task task in Control.taskManager.tasks.Values)
		{
			if (tempType == Task.TYPE_MAIN_BRANCH)
			{
				if (task.type == Task.TYPE_MAIN || task.type == Task.TYPE_BRANCH)
				{
					HandleStatus(task);
				}
			}
			else
			{
				if (task.type == tempType)
				{
					HandleStatus(task);
				}
			}
		}

		CalcTaskListHeight();
		
		SelectTask();
	}
	
	/// <summary>
	/// Picks the first completed task, else the first not accepted, else the first accepted, else
	/// the first of the rest; an empty tab sets -1. The detail heights are reset only when the
	/// chosen id exists in the task manager.
	/// </summary>
	private void SelectTask()
	{
		if (stateCompletedTasks.Count > 0)
		{
			taskIndicator = stateCompletedTasks[0];
		}
		else if (stateNoneTasks.Count > 0)
		{
			taskIndicator = stateNoneTasks[0];
		}
		else if(stateAcceptedTasks.Count > 0)
		{
			taskIndicator = stateAcceptedTasks[0];
		}
		else if(stateOtherTasks.Count > 0)
		{
			taskIndicator = stateOtherTasks[0];
		}
		else
		{
			taskIndicator = -1;
		}

		if (Control.taskManager.tasks.TryGetValue(taskIndicator,out showTask))
		{
			CalcContentHeight();
		}
	}
	
	/// <summary>
	/// Total list height is row height times the number of tasks, with the viewport height as a
	/// floor; for example, 5 rows of 60 in a 400 high viewport give 400, and 8 rows give 480. Both
	/// scroll offsets are reset here.
	/// </summary>
	private void CalcTaskListHeight()
	{
		sliderY1 = 0;
		sliderY2 = 0;
		float height = guiRes.rects[4].height * (stateNoneTasks.Count + stateAcceptedTasks.Count + stateCompletedTasks.Count + stateOtherTasks.Count);
		
		if (height < guiRes.rects[41].height)
		{
			sideHeight1 = guiRes.rects[41].height;
		}
		else
		{
			sideHeight1 = height;
		}
	}
	
	/// <summary>
	/// Resets the cached heights and sizes the per-line arrays to the selected task's subtask and
	/// reward counts, then sets flagCalc so the next Window pass measures them. showTask must
	/// already be set.
	/// </summary>
	private void CalcContentHeight()
	{
		flagCalc = true;
		height_1 = 0;
		height_2 = new float[showTask.subTasks.Length];
		height_3 = 0;
		height_4 = 0;
		height_5 = 0;
		height_6 = new float[showTask.jiangli_shuzhi.Length];
	}
	
	/// <summary>
	/// Any state other than the first three, including not acceptable, goes to stateOtherTasks.
	/// </summary>
	private void HandleStatus(Task task)
	{
		if (task.state == Task.STATE_NONE)
		{
			stateNoneTasks.Add(task.id);
		}
		else if (task.state == Task.STATE_ACCEPTED)
		{
			stateAcceptedTasks.Add(task.id);
		}
		else if (task.state == Task.STATE_COMPLETED)
		{
			stateCompletedTasks.Add(task.id);
		}
		else
		{
			stateOtherTasks.Add(task.id);
		}
	}

    //获取当前选择的按钮,实现特性引导专用
    public int CurrentClickButton()
    {
		return currentclientbtnIndex;
    }

    //显示提示框，实现特性引导专用
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }

    public GuiData GetGUIData()
    {
        return gdata;
    }

    /// <summary>
    /// The event code is recorded on the GUI manager before the focus check, so it is stored even
    /// when the window is not focused. Only a focused window plays the click sound and acts. Codes:
    /// 1 close, 2 abandon with confirmation, 3 track, 5 and 10 submit if completed, 6 and 7 select
    /// a row, 8 submit, 9 accept, 11 auto-complete with confirmation.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;

        if (gdata.isFocus == false)
        {
            return;
        }

        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);

        if (eventType == 1)
        {
            Control.guiManager.CloseGUI();
            return;
        }
        else if (eventType == 3)
        {
			Control.taskManager.ProcessTrack(taskIndicator);
        }
        else if(eventType == 2)
        {
            if (taskIndicator != -1)
            {
                // Abandoning is only offered for tasks already past STATE_NONE; a task that has
                // not been accepted gets an info message instead.
                if (Control.taskManager.tasks[taskIndicator].state != Task.STATE_NONE)
                {
                    Control.guiManager.OpenGUI(new QuestionGUI(string.Format("您确认放弃[ {0} ]任务吗？", Control.taskManager.tasks[taskIndicator].name), new DelTaskQuestion(taskIndicator), null));
                }
                else
                {
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "未接任务不能放弃！"));
                }
            }
        }
        else if (eventType == 5)
        {
            // Events 5 and 10 check completion before submitting; event 8 submits without checking
            // here, because Window only shows its button for completed tasks.
            if (Control.taskManager.tasks[taskIndicator].state == Task.STATE_COMPLETED)
            {
                Control.taskManager.SubmitTask(true, taskIndicator, 0);
            }
            else
            {
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,1,"任务未完成，加油！",Color.red));
            }
        }
        else if (eventType == 6)
        {
            taskIndicator = tempCount;

            Control.taskManager.tasks.TryGetValue(taskIndicator, out showTask);
            CalcContentHeight();
        }
        else if (eventType == 7)
        {
            taskIndicator = tempCount;

            // Unlike event 6, the cached detail heights are kept, because this event comes from
            // clicking the row that is already selected.
            Control.taskManager.tasks.TryGetValue(taskIndicator, out showTask);
        }
        else if (eventType == 8)
        {
            Control.taskManager.SubmitTask(true, taskIndicator, 0);
        }
        else if (eventType == 9)
        {
            Control.taskManager.RegisterTask(true, taskIndicator);
        }
        else if (eventType == 10)
        {
            if (Control.taskManager.tasks[taskIndicator].state == Task.STATE_COMPLETED)
            {
                Control.taskManager.SubmitTask(true, taskIndicator, 0);
            }
            else
            {
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,1,"任务未完成，加油！",Color.red));
            }
        }
        else if (eventType == 11)
        {
            // The sum of iIngot and iYinPiao must cover task_xuqiuyuanbao before the confirmation
            // dialog opens; otherwise a shortage tip is shown.
            if (PlayerManager.player.iIngot + PlayerManager.player.iYinPiao >= Control.taskManager.task_xuqiuyuanbao)
            {
                Control.guiManager.OpenGUI(new QuestionGUI(string.Format("自动完成将花费{0}银元宝！如不足，扣除相应金元宝。", Control.taskManager.task_xuqiuyuanbao), new AutoCompleteTask(taskIndicator)));
            }
            else
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "元宝不足！", Color.red));
            }
        }
    }

    /// <summary>
    /// Focus is passed to both sliders as well, so scrolling follows the window's focus.
    /// </summary>
    public void SetFoucs(bool ok)
	{		
		gdata.isFocus = ok;
		sliderControl1.SetFoucs(ok);
		sliderControl2.SetFoucs(ok);
	}

    //飞出跑动文字
	public void FlyGetRewardString(string strInfo)
	{
		// Queues a floating reward message tied to this window's data, drawn by
		// Graphics.DrawFlyString at the end of Window.
		Graphics.AddStringReadyToFly(strInfo,gdata,new Rect(),2,0,CommonText.str18middleStyles[(int)PackageManager.quaStrType.GOLD]);
	}
}
