/*
 * Shows a window listing up to five tracked dungeon tasks; clicking a row selects it, and the
 * selected row also shows that task's objectives with progress counts. The one shared instance
 * comes from Instance(), and Init must run before Open, because Init creates the GuiData that
 * Open, Draw, GUIEvent and SetFoucs read. Each frame, Draw opens a window whose callback Window
 * reads Control.taskManager, draws the rows and handles the close button, which goes through
 * GUIEvent to the GUI manager. Close releases the layout and textures and clears gdata, so Draw
 * and Action do nothing until Init is called again.
 */
using UnityEngine;

public class FubenTaskTrackListGUI : IGUI
{ 
	private GuiData gdata;
	private GUIResource guiRes;

	/// <summary>
	/// Row index, not task id, of the highlighted entry. It starts at the first row and Close does
	/// not reset it, so a reopened window keeps the previous selection. If the list shrinks below
	/// it, no row is highlighted and no objectives are drawn until another row is clicked.
	/// </summary>
	private int selectIndex = 0;

	/// <summary>
	/// Background for unselected rows; downTexture marks the selected row instead.
	/// </summary>
	private Texture2D upTexture;
    private Texture2D downTexture;
	
	private GUIStyle btnLabelStyle;
    
    private static FubenTaskTrackListGUI fubenTaskTrackListGUI;
    /// <summary>
    /// Creates the instance on the first call and returns the same object afterwards, even after
    /// Close, so Init has to rebuild its fields before it is shown again.
    /// </summary>
    public static FubenTaskTrackListGUI Instance()
    {
        if (fubenTaskTrackListGUI == null)
        {
            fubenTaskTrackListGUI = new FubenTaskTrackListGUI();
        }

        return fubenTaskTrackListGUI;
    }
	/// <summary>
	/// Only assigned here, so CurrentClickButton returns -1.
	/// </summary>
	private int currentclientbtnIndex = -1;
	
	/// <summary>
	/// Caps the rows drawn: with 7 tracked tasks only indices 0 to 4 appear.
	/// </summary>
	private static int LIST_LENGTH = 5;
	public void Init() 
    {
		gdata = new GuiData();
		gdata.id = GUIDef.GUI_FubenTaskTrackListGUI;
		
		// The rects and images of this layout are what Window indexes for every background, label
		// and button position.
		guiRes = new GUIResource("FubenTaskTrackListGUI", true);
		
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		
		upTexture = (Texture2D)Resources.Load("UI3/sys1_shurukuang", typeof(Texture2D));
        downTexture = (Texture2D)Resources.Load("UI3/sys1_shurukuang_down", typeof(Texture2D));
        btnLabelStyle = new GUIStyle();
		// Rich text lets row labels interpret markup tags in task names.
		btnLabelStyle.richText = true;
		btnLabelStyle.normal.textColor = Color.white;
        btnLabelStyle.alignment = TextAnchor.MiddleLeft;
		btnLabelStyle.font = CommonFont.commonFont;
		btnLabelStyle.fontSize = CommonFont.bigSize;
    }
	
	public void Open()
	{
		gdata.isShow = true;
	}
	
    public void Close() 
    {
		// With gdata cleared, Draw and Action stop at their guard, while Open, GUIEvent or
		// SetFoucs called before a new Init would dereference null.
		gdata = null;
		if (guiRes != null) {
			guiRes.Free();
			guiRes = null;
		}
		Resources.UnloadAsset(upTexture);
        upTexture = null;
        Resources.UnloadAsset(downTexture);
        downTexture = null;
        btnLabelStyle = null;
    }
	
    public void Action() 
    {
		if (gdata == null || !gdata.isShow)
			return;
        
    }
	
    public void Draw() 
    {
		if (gdata == null || !gdata.isShow)
			return;
		
		gdata.OnStatus ();
		// An untitled, unstyled window at the layout position; rects drawn inside Window are
		// relative to this window.
		GUI.Window (gdata.id, new Rect (gdata.x, gdata.y, gdata.width, gdata.height), Window, string.Empty, GUIStyle.none); 
	}
	
	private void Window(int windowID) {

        GUI.DrawTexture (guiRes.rects[1], guiRes.images[1]);
		GUI.DrawTexture (guiRes.rects[10], guiRes.images[10]);

		GUI.DrawTexture (guiRes.rects [33], guiRes.images [33]);
		GUI.DrawTexture (guiRes.rects [34], guiRes.images [34]);
		GUI.DrawTexture (guiRes.rects [35], guiRes.images [35]);
		GUI.DrawTexture (guiRes.rects [36], guiRes.images [36]);
		GUI.DrawTexture (guiRes.rects [37], guiRes.images [37]);
		GUI.DrawTexture (guiRes.rects [38], guiRes.images [38]);
		GUI.DrawTexture (guiRes.rects [39], guiRes.images [39]);
		GUI.DrawTexture (guiRes.rects [40], guiRes.images [40]);

		GUI.Label (guiRes.rects[11], "当前副本任务", CommonText.str22middleStyles[0]);
		
		// Returning right after the close event skips drawing the rows in the frame where the
		// window closes.
		if (GUI.Button(guiRes.rects[7], string.Empty, CommonStyle.closeButtonStyle2)) {
			GUIEvent(1);
			return;
		}
		
		GUI.DrawTexture (guiRes.rects[2], guiRes.images[2]);
		GUI.DrawTexture (guiRes.rects[8], guiRes.images[8]);
		GUI.DrawTexture (guiRes.rects[9], guiRes.images[9]);
		GUI.DrawTexture (guiRes.rects[3], guiRes.images[3]);
		GUI.DrawTexture (guiRes.rects[4], guiRes.images[4]);
		GUI.DrawTexture (guiRes.rects[12], guiRes.images[12]);

		GUI.DrawTexture (guiRes.rects[28], guiRes.images[28]);
		GUI.DrawTexture (guiRes.rects[31], guiRes.images[31]);

		if (Control.taskManager.fuBenTaskTrackList.Count > 0) {//副本任务列表  正在执行的副本任务表
            // Loops over min(Count, LIST_LENGTH) entries: Count 3 draws rows 0 to 2, and Count 8
            // draws rows 0 to 4.
            for(int i = 0; i < (Control.taskManager.fuBenTaskTrackList.Count>=LIST_LENGTH?LIST_LENGTH:Control.taskManager.fuBenTaskTrackList.Count);i++)
            {
                int key = Control.taskManager.fuBenTaskTrackList[i];
                Task task;
                // A task id with no entry in tasks draws nothing, but its index still takes its
                // slot, leaving an empty, unclickable gap in the column.
                if (Control.taskManager.tasks.TryGetValue(key, out task)) 
                {
                    string str;
                    // Main-type tasks get one prefix and every other type gets the second.
                    if(task.type == Task.TYPE_MAIN)
                    {
                        str =  " [主] " + task.name;
                    }
                    else
                    {
					    str =  " [支] " + task.name;
                    }

                    if (selectIndex == i)
                    {
                        // Row i is shifted down by i times the height of rects[16]; for example,
                        // rects[13].y 100 and height 40 put row 2 at y 180. The background and
                        // label share this offset so they stay aligned.
                        GUI.DrawTexture(new Rect(guiRes.rects[13].x, guiRes.rects[13].y + i * guiRes.rects[16].height, guiRes.rects[13].width, guiRes.rects[13].height), downTexture);
                        GUI.Label(new Rect(guiRes.rects[21].x, guiRes.rects[21].y + i * guiRes.rects[16].height, guiRes.rects[21].width, guiRes.rects[21].height), str, btnLabelStyle);

                        GUI.Label(guiRes.rects[45], "任务目标", CommonText.str18leftStyles[13]);
                        string description = string.Empty;
                        // Builds one line per subtask: content alone when max_count is 0,
                        // otherwise content plus progress, so current 3 and max 10 give "(3/10)"
                        // after the text. Each line ends with a newline, the last included.
                        foreach (SubTask subTask in task.subTasks)
                        {
                            if (subTask.max_count == 0)
                            {
                                description += subTask.content;
                            }
                            else
                            {
                                description += subTask.content + " (" +
                                    subTask.current_count + "/" + subTask.max_count + ")";
                            }
                            description += "\n";
                        }

                        GUI.Label(guiRes.rects[48], description, CommonText.str18upperleftStyles[14]);
                    }
                    else
                    {
                        GUI.DrawTexture(new Rect(guiRes.rects[13].x, guiRes.rects[13].y + i * guiRes.rects[16].height, guiRes.rects[13].width, guiRes.rects[13].height), upTexture);
                        GUI.Label(new Rect(guiRes.rects[21].x, guiRes.rects[21].y + i * guiRes.rects[16].height, guiRes.rects[21].width, guiRes.rects[21].height), str, btnLabelStyle);

                        // An invisible button over the row's background rectangle makes the whole
                        // row clickable; the selected row has no button. The new selectIndex takes
                        // effect on the next repaint.
                        if (GUI.Button(new Rect(guiRes.rects[13].x, guiRes.rects[13].y + i * guiRes.rects[16].height, guiRes.rects[13].width, guiRes.rects[13].height), string.Empty, GUIStyle.none))
                        {
                            selectIndex = i;
                        }
                    }
                }
            }
		}
	}
	
    public int CurrentClickButton()
    {
        return currentclientbtnIndex;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }

    public GuiData GetGUIData()
    {
        return gdata;
    }

    public void GUIEvent(int eventType)
    {
		// The status type is recorded before the focus check, so it changes even when the event is
		// then ignored.
		Control.guiManager.currentGUIStatusType = eventType;
        // Unfocused windows drop the event without a sound; gdata must not be null here.
        if (!gdata.isFocus) return;
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        switch (eventType)
        {
        		// Event 1 comes from the close button in Window and closes through the manager's
        		// parameterless CloseGUI, whereas FullScreenGUI passes its own id.
        		case 1:
					Control.guiManager.CloseGUI();
					return;
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }
}
