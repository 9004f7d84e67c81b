/*
 * Shows a screen-centred world map window with six image buttons for three wild areas and a close
 * button. Init must run before Draw, because it creates the GuiData and loads the layout whose
 * rects and images Window reads by index. Window passes each click to GUIEvent. GUIEvent records
 * the code, ignores it unless the window has focus and input is enabled, then acts on it. For
 * three of the codes it loads a wild scene, for two it calls TrackWildEntrance, and for one it
 * shows a tip.
 */
using UnityEngine;

public class WorldmapGUI : IGUI {
    GuiData gdata;
    GUIResource guiRes;

    /// <summary>
    /// Values start at 1, and TrackWildEntrance subtracts 1 to index WILD_ENTER_POSITIONS, so
    /// longhushan (1) reads element 0 and anyuzoulang (2) reads element 1. A new wild needs both a
    /// member and a position at the matching index.
    /// </summary>
    public enum WILDS{
      longhushan = 1,
      anyuzoulang = 2,
    }
    
    public static Vector3[] WILD_ENTER_POSITIONS = {
      new Vector3(20.4f,-0.5f,80.1f),
      new Vector3(102.8f,20.5f,31.4f),
    };

    public WorldmapGUI() {
    }

    public void Init() {
        gdata = new GuiData();
        gdata.id = GUIDef.GUI_WorldmapGUI;
        gdata.isShow = false;
        guiRes = new GUIResource("WorldmapGUI",true,-1,-1);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        // Centring uses the screen size at Init time, so a later resize does not move the window.
        // For example, a 960-wide screen and a 600-wide layout give x = 180.
        gdata.x = (Screen.width - gdata.width)/2;
        gdata.y = (Screen.height - gdata.height)/2; 
    }

    private void Free() {
      gdata = null;
      if (guiRes!=null){
            guiRes.Free();
            guiRes = null;
        }
    }

    public void Open() {
        gdata.isShow = true;
    }

    public void Close() {
        Free();
    }

    public void Action() {
    }
    
    public void Draw() {
        if (gdata.isShow) {
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Window,string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }
    
    private void Window(int windowID) {
      Graphics.DrawUIGB(0);
      
      GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
      GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
	  GUI.Label(guiRes.rects[22],"世界地图",CommonText.str22middleStyles[11]);
			
      GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
      // Each destination is a texture with an empty-styled button over the same rect, so the
      // picture is the click area. Returning right after the event skips the rest of this frame's
      // drawing.
      if (GUI.Button(guiRes.rects[3], string.Empty, CommonStyle.rectEmptyButtonStyle)) {
          GUIEvent(100);  return;
      }
      // Rects 3 and 6 belong to the first wild, 4 and 7 to the second, and 5 and 8 to the third.
      // The first of each pair loads the scene; the second walks to the entrance or, for the third
      // wild, only shows a tip.
      GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);
      if (GUI.Button(guiRes.rects[6], string.Empty, CommonStyle.rectEmptyButtonStyle)) {
          GUIEvent(101);  return;
      }
      
      GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
      if (GUI.Button(guiRes.rects[4], string.Empty, CommonStyle.rectEmptyButtonStyle)) {
          GUIEvent(200);  return;
      }
      GUI.DrawTexture(guiRes.rects[7], guiRes.images[7]);
      if (GUI.Button(guiRes.rects[7], string.Empty, CommonStyle.rectEmptyButtonStyle)) {
          GUIEvent(201);  return;
      }
      
      GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);
      if (GUI.Button(guiRes.rects[5], string.Empty, CommonStyle.rectEmptyButtonStyle)) {
          GUIEvent(300);  return;
      }
      GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
      if (GUI.Button(guiRes.rects[8], string.Empty, CommonStyle.rectEmptyButtonStyle)) {
          GUIEvent(301);  return;
      }
      
      // These are decorations only; images 12, 14, 16, 17 and 34 are each drawn into more than one
      // rect.
      GUI.DrawTexture(guiRes.rects[17], guiRes.images[17]);
      GUI.DrawTexture(guiRes.rects[9], guiRes.images[17]);
      GUI.DrawTexture(guiRes.rects[14], guiRes.images[14]);
      GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
      
      GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);
      GUI.DrawTexture(guiRes.rects[18], guiRes.images[34]);
      GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);
      GUI.DrawTexture(guiRes.rects[15], guiRes.images[14]);
      GUI.DrawTexture(guiRes.rects[16], guiRes.images[16]);
      GUI.DrawTexture(guiRes.rects[13], guiRes.images[14]);
      GUI.DrawTexture(guiRes.rects[11], guiRes.images[16]);
      GUI.DrawTexture(guiRes.rects[19], guiRes.images[12]);
      GUI.DrawTexture(guiRes.rects[20], guiRes.images[16]);
      
      GUI.DrawTexture(guiRes.rects[21], guiRes.images[34]);
      GUI.DrawTexture(guiRes.rects[23], guiRes.images[16]);
      GUI.DrawTexture(guiRes.rects[24], guiRes.images[14]);
      Graphics.DrawUIGBElement(0,gdata.width,gdata.height);
      
	  if (GUI.Button(guiRes.rects[47], string.Empty, CommonStyle.closeButtonStyle2)) {
        GUIEvent(GuiEventID.CLOSE);
        return;
      }
    }
    
    public int CurrentClickButton() {
        return 1;
    }
    
    public void DrawHintBox(Rect targetposition, bool showme, HintType type){}
	
    public GuiData GetGUIData() {
        return gdata;
    }
    
    public void GUIEvent(int eventType) {
      // The code is stored before the focus and input check, so it is recorded even when the click
      // is then ignored.
      Control.guiManager.currentGUIStatusType = eventType;
      if ((!gdata.isFocus)||(!Control.inputManager.GetState()))return;
	  
        // Every accepted event, close included, first closes the store business window and plays
        // the button sound.
        Control.guiManager.CloseGUI(GUIDef.GUI_StoreBusinessGUI);
        Control.audioManager.PlayUISound(CommonSound.UI_BUTTON,false);
        if(eventType == GuiEventID.CLOSE) {
            Control.guiManager.CloseGUI(GUIDef.GUI_WorldmapGUI);
            return;
        }
        else if (eventType==100) {
          Control.audioManager.PlayUISound(CommonSound.UI_ENTER,false);
          // Codes 100, 200 and 300 load WILD_1, WILD_2 and WILD_3, always with WILD_SCENE_EXIT_1.
          Control.sceneManager.JumpOpinion(SceneManager.WILD_1, SceneManager.WILD_SCENE_EXIT_1);
        }
        else if (eventType==101) {
          Control.audioManager.PlayUISound(CommonSound.UI_ENTER,false);
          TrackWildEntrance(WILDS.longhushan);
        }
        else if (eventType==200) {
          Control.audioManager.PlayUISound(CommonSound.UI_ENTER,false);
          Control.sceneManager.JumpOpinion(SceneManager.WILD_2, SceneManager.WILD_SCENE_EXIT_1);
        }
        else if (eventType==201) {
          Control.audioManager.PlayUISound(CommonSound.UI_ENTER,false);
          TrackWildEntrance(WILDS.anyuzoulang);
        }
        else if (eventType==300) {
          Control.audioManager.PlayUISound(CommonSound.UI_ENTER,false);
          Control.sceneManager.JumpOpinion(SceneManager.WILD_3, SceneManager.WILD_SCENE_EXIT_1);
        }
        else if (eventType==301) {
          Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"未探索野外，敬请期待！",Color.red,false));
        }
    }
	
	/// <summary>
	/// Walking starts only when the wild's migrateData entry has the current serverSceneID;
	/// otherwise a red tip appears and the player does not move. On success, the manager's
	/// parameterless CloseGUI runs before DoWaypoint is given the stored entrance position. The
	/// method is static, so other code can start the same walk without an instance.
	/// </summary>
	public static void TrackWildEntrance(WILDS wild){
		if(wild == WILDS.longhushan){    //The Dragon and Tiger Mountain
          if(Control.sceneManager.migrateData[SceneManager.WILD_1].sceneID != SceneManager.serverSceneID){
			Control.guiManager.OpenGUI(new TipsInfoGUI(1,3,"请回到义军军营！",Color.red,false));
		  }
		  else{
			Control.guiManager.CloseGUI();
			PlayerManager.playerState.DoWaypoint(WILD_ENTER_POSITIONS[(int)WILDS.longhushan-1],null);
		  }
		}
		else if(wild == WILDS.anyuzoulang){    //安远走廊
          if(Control.sceneManager.migrateData[SceneManager.WILD_2].sceneID != SceneManager.serverSceneID){
			Control.guiManager.OpenGUI(new TipsInfoGUI(1,3,"请回到汜水镇！",Color.red,false));
		  }
		  else{
			Control.guiManager.CloseGUI();
			PlayerManager.playerState.DoWaypoint(WILD_ENTER_POSITIONS[(int)WILDS.anyuzoulang-1],null);
		  }
		}
	}

    public void SetFoucs(bool ok) {
        if (ok) this.gdata.isFocus = true;
        else this.gdata.isFocus = false;
    }
}
