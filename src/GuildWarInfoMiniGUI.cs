/*
 * Draws a small overlay for a guild war, pinned to the top-right corner of the screen. It shows
 * how many teams remain out of the total for each side, plus a battle report button and a cheer
 * button. The constructor loads resources and shows it at once, and Free hides it and releases
 * them. Button presses go through GUIEvent, which needs the input manager's state.
 */
using UnityEngine;
public class GuildWarInfoMiniGUI
{

    private GuiData guiData;
    private GUIResource guiRes;
    private GuildActivity activity;

    public GuildWarInfoMiniGUI(GuildActivity activity)
    {

        this.activity = activity;

        guiRes = new GUIResource("GuildWarInfoMiniGUI");
        guiData = new GuiData();

        guiData.isShow = false;
        guiData.id = GUIDef.GUI_GuildWarInfoMiniGUI;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        // Right-aligned: x is the screen width minus the panel width, with y at the top.
        guiData.x = Screen.width - guiRes.width;
        guiData.y = 0;
        guiData.isShow = true;

    }

    public void Free()
    {
        guiData.isShow = false;
        guiRes.Free();
       
    }
	
	public void Draw()
	{			
		if (guiData!=null && guiData.isShow)
        {
            bool state = GUI.enabled;
            GUI.enabled = guiData.isFocus;
            GUI.Window(guiData.id, new Rect(guiData.x, guiData.y,guiData.width, guiData.height), 
			DrawWindow, string.Empty, GUIStyle.none);
            GUI.enabled = state;
        }
	}
	
	void DrawWindow(int id)
	{
        if (activity != null)
        {
            GUI.Label(guiRes.rects[82], string.Format("我方剩余:{0}/{1}队", activity.OurRemainTeamCount, activity.OurTeamCount), CommonText.str18leftStyles[3]);
            GUI.Label(guiRes.rects[1], string.Format("敌方剩余:{0}/{1}队", activity.EnemyRemainTeamCount, activity.EnemyTeamCount), CommonText.str18leftStyles[9]);
        }


        if (GUI.Button(guiRes.rects[95], "战报", CommonStyle.buttonStyle2 ))
        {
            GUIEvent(1); 
        }

        if (GUI.Button(guiRes.rects[2], "助威", CommonStyle.buttonGrayStyle2))
        {
            GUIEvent(2);
        }
        
	}

    public void GUIEvent(int eventType)
    {
        if (!Control.inputManager.GetState())
        {
            return;
        }

        // Before handling any event, SceneManager is flagged that a GUI button was touched.
        SceneManager.isTouchGUIButton = true;

        if (eventType == 1)
        {
            // The report is requested only when an activity is present.
            if (activity != null)
            {
                GuildManager.GetBattleReport(true, activity.id, null);
            }
            return;
        }

        // The cheer event only returns after that flag is set.
        if(eventType==2)
        {
            return;
        }
    }
}
