/*
 * Draws a windowed minimap of the current scene using Unity's immediate-mode GUI. A map picture
 * sits inside a display area and scrolls so that the player stays near its centre, with icons for
 * safe zones, portals, NPCs, collectables, towers, scene events, monsters, fishing rods, team
 * members and group members, plus a rotated player arrow on top. Init must run before Open or
 * Draw, because it builds the window state and loads the layout rects and images that drawing
 * indexes. Each Window pass first runs CalcDrawPos, which sets the player's map position px/py and
 * the scroll offset ox/oy that every marker adds to its own map position.
 */
using System;
using UnityEngine;

public class MinimapGUI : IGUI
{

    GuiData       gdata;
    GUIResource   guiRes;
    MiniMap       minimap;

    private      int       displayWidth  ;
    private      int       displayHeight ;
    /// <summary>
    /// Scene extents in world units and picture size in pixels, copied from the MiniMap in the
    /// constructor; GetImageXY uses their ratios to turn world x/z into picture pixels.
    /// </summary>
    private      float     sceneWidth  ;
    private      float     sceneHeight ;
    private      float     mapPicWidth  ;
    private      float     mapPicHeight ;

    /// <summary>
    /// ox/oy is the map picture's offset inside the display group, and cx/cy holds the values
    /// CalcDrawPos works out before copying them across. They are zero or negative when the map is
    /// larger than the display, and positive when a smaller map is centred.
    /// </summary>
    float ox = 0f;
    float oy = 0f;
    float cx = 0f;
    float cy = 0f;

    /// <summary>
    /// Player position on the map picture in pixels, without the scroll offset; it keeps its last
    /// value (initially zero) whenever the player transform is null.
    /// </summary>
    private float px;
    private float py;

    private NPCState[] NPCList;

    private string[] NPCNames;

    private Vector2   lastPos;
    private Vector2   mousePos;
    private Rect      mouseRect;
    private Rect      showPlayerPosRect;
    private Rect      showMousePosRect;

    // 展示界面偏移坐标。
    private float offsetX = 0f;
    private float offsetY = 0f;

    /// <summary>
    /// Pixel sizes scaled by the horizontal UI scale, used for label boxes and the vertical gap
    /// between a marker and its name.
    /// </summary>
    float X100 = 100 * Utils.scaleX;
    float X20 = 20 * Utils.scaleX;
    float X28 = 28 * Utils.scaleX;


    public MinimapGUI(MiniMap minimap)
    {
        this.minimap = minimap;

        this.sceneWidth = minimap.sceneWidth;
        this.sceneHeight = minimap.sceneHeight;
        this.mapPicWidth = minimap.mapPicWidth;
        this.mapPicHeight = minimap.mapPicHeight;
    }

    /// <summary>
    /// The window starts hidden and takes its position and size from the layout resource; layout
    /// rect 6 is the visible map area, whose size CalcDrawPos scrolls against.
    /// </summary>
    public void Init()
    {
        this.gdata = new GuiData();

        gdata.id = GUIDef.GUI_MinimapGUI;
        gdata.isShow = false;

        //读取GUI资源文件.
        this.guiRes = new GUIResource("MinimapGUI", true);

        gdata.x = (int)(guiRes.ox);
        gdata.y = (int)(guiRes.oy);
        gdata.width  = guiRes.width;
        gdata.height = guiRes.height;
        displayWidth = (int)guiRes.rects[6].width;
        displayHeight = (int)guiRes.rects[6].height;

        // Takes a snapshot of every NPC state and name the NPC manager holds at this moment, in
        // its dictionary's value order, so NPCs added later are not in these arrays.
        this.NPCList   = new NPCState[Control.npcManager.allNS.Count];
        this.NPCNames  = new String[Control.npcManager.allNS.Count];

        int i = 0;
        foreach (NPCState state in Control.npcManager.allNS.Values)
        {
            NPCList[i] = state;
            NPCNames[i++] = state.npc.name;
        }

        // 转换为游戏分辨率.
        this.mouseRect          = new Rect(gdata.x         , gdata.y, gdata.width, gdata.height);
        showPlayerPosRect                                   = new Rect(580 * Utils.scaleX, 15 * Utils.scaleY, 150 * Utils.scaleX, 18 * Utils.scaleY);
        showMousePosRect                                    = new Rect(580 * Utils.scaleX, 40 * Utils.scaleY, 150 * Utils.scaleX, 18 * Utils.scaleY);


    }

    /// <summary>
    /// The null check on the layout resource lets a second call skip releasing it again.
    /// </summary>
    private void Free()
    {
        this.gdata = null;

        this.NPCList = null;
        this.NPCNames = null;

        if(this.guiRes != null) 
        {
            this.guiRes.Free();
            this.guiRes = null;
        }
    }

    public void Open()
    {
        this.gdata.isShow = true;
    }

    /// <summary>
    /// Close frees the window state and resources, so Init must run again before this instance is
    /// opened or drawn.
    /// </summary>
    public void Close()
    {
        this.Free();
    }

    public void Action()
    {
    }

    public void Draw()
    {
        // Nothing is drawn while hidden; OnStatus runs on each frame the window is shown, before
        // the window callback is queued.
        if (gdata.isShow)
        {
            gdata.OnStatus();

            GUI.Window(
                gdata.id,
                new Rect(gdata.x, gdata.y, gdata.width, gdata.height),
                this.Window, string.Empty, string.Empty);
        }
    }
    /// <summary>
    /// Draw order sets layering: backgrounds and the close button first, then the map clipped to
    /// rect 6, then the world-map button when the player is in a scene. Returning right after the
    /// close event skips the rest of this pass.
    /// </summary>
    void Window(int windowID)
    {
        this.CalcDrawPos();

        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);

        GUI.DrawTexture(guiRes.rects[7], guiRes.images[7]);
        
        if (GUI.Button(guiRes.rects[47], string.Empty, CommonStyle.closeButtonStyle2))
        {
            this.GUIEvent(1);
            return;
        }
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);

        GUI.Label(guiRes.rects[22], Control.sceneManager.sceneName, CommonText.str22middleStyles[0]);

        // Inside the group, positions are relative to rect 6 and anything outside it is clipped,
        // so markers add only the scroll offset and not the window position.
        GUI.BeginGroup(guiRes.rects[6]);

        // The whole picture is drawn at the scroll offset; with a negative offset its left or top
        // part falls outside the group and is hidden.
        GUI.DrawTexture(new Rect(ox, oy, minimap.mapPicWidth, minimap.mapPicHeight), minimap.mapPicture);
        
        DrawObject();

        GUI.EndGroup();

        if (PlayerManager.isInScene)
        {
            GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);

            GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);

            GUI.Label(guiRes.rects[3],"世界地图", CommonText.str22middleStyles[13]);

            // The button reuses rect 2 with empty content and style, so the image drawn there
            // earlier is what the player clicks to reach the world map.
            if(GUI.Button(guiRes.rects[2], string.Empty, string.Empty))
            {
                this.GUIEvent(2);
            }
        }

    }
    
    public int CurrentClickButton()
    {
        return 1;
    }

    public void DrawHintBox(Rect targetposition, bool showme , HintType type)
    {
    }

    public GuiData GetGUIData()
    {
        return gdata;
    }

    public void GUIEvent(int eventType)
    {
        // An event passes when no filter is set (-1) or when it matches the filter. The status
        // type is recorded even without focus, but the click sound and window changes need focus.
        // Event 1 closes this window; any other event opens the world map and then closes the
        // current GUI.
        if (gdata.filterEvent != -1 &&
            gdata.filterEvent != eventType)
        {
            return;
        }

        Control.guiManager.currentGUIStatusType = eventType;

        if (!gdata.isFocus)
        {
            return;
        }

        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);

        if (eventType == 1)
        {
            Control.guiManager.CloseGUI();
        }
        else
        {
            Control.guiManager.OpenGUI(new WorldmapGUI());
            Control.guiManager.CloseGUI();
        }

    }

    public void SetFoucs(bool ok)
    {
        this.gdata.isFocus = ok;
    }

    //获取坐标在图片上的坐标。
    void GetImageXY(float x,float y, out float ox ,out float oy)
    {
        // World z grows upward but GUI y grows downward, so z is flipped against the scene height
        // before scaling. Example: a 200×200 scene and a 400×400 picture put world (50, 150) at
        // picture (100, 100).
        float ry = sceneHeight - y;

        ox = mapPicWidth / sceneWidth * x;
        oy = mapPicHeight / sceneHeight * ry;
    }

    private Vector2 GetScenePos(Vector2 touchPos)
    {
        Vector2 mousePos = new Vector2(touchPos.x - this.px - ox - this.guiRes.rects[6].x ,touchPos.y - this.py - oy - this.guiRes.rects[6].y);
        mousePos.x *= sceneWidth / this.mapPicWidth;
        mousePos.y *= sceneHeight / this.mapPicHeight;

        Vector2 newVec= new Vector2(minimap.playerPos.position.x + mousePos.x, minimap.playerPos.position.z - mousePos.y);

        return newVec;
    }
    /// <summary>
    /// 计算坐标摆放位置。
    /// </summary>
    private void CalcDrawPos()
    {
        // Without a player transform, the previous px/py are reused.
        if (minimap.playerPos != null)
            GetImageXY(minimap.playerPos.position.x, minimap.playerPos.position.z, out px, out py);


        // Each axis clamps the scroll. Near the start edge the map stays at 0; in the middle it
        // shifts so the player sits at the display centre; near the far edge it stops with the
        // map's edge flush. Example: display 300 and picture 1000 with the player at 600 give cx =
        // -(600 - 150) = -450, and at 900 give -(1000 - 300) = -700. displayWidth / 2 is integer
        // division, so an odd width rounds down.
        if (px <= displayWidth / 2)
        {
            cx = 0;
        }
        else if (px > displayWidth / 2 && px < mapPicWidth - displayWidth / 2)
        {
            cx = -(px - displayWidth / 2);
        }
        else
        {
            cx = -(mapPicWidth - displayWidth);
        }

        if (py <= displayHeight / 2)
        {
            cy = 0;
        }
        else if (py > displayHeight / 2 && (py < mapPicHeight - displayHeight / 2))
        {
            cy = -(py - displayHeight / 2);
        }
        else
        {
            cy = -(mapPicHeight - displayHeight);
        }

        // A map smaller than the display overrides the clamp and is centred instead; a 200-wide
        // picture in a 300-wide display gives cx = 50.
        if (displayWidth > mapPicWidth)
            cx = (displayWidth - mapPicWidth) / 2f;

        if (displayHeight > mapPicHeight)
            cy = (displayHeight - mapPicHeight) / 2f;

        // The offsets are copied only after both axes are final, so every marker in DrawObject
        // uses the same offset.
        ox = cx;
        oy = cy;
    }

    private void DrawObject()
    {
        // Each marker turns its world x/z into picture pixels, adds the scroll offset, and draws
        // its icon centred there; null lists and objects without a game object are skipped.
        // Layering follows this order, so later groups cover earlier ones and the player arrow
        // ends on top.
        if (minimap.SafeZoneVect != null)
        {
            for (int i = 0; i < minimap.SafeZoneVect.Count; i++)
            {
                float tbx, tby;
                GetImageXY(minimap.SafeZoneVect[i].x, minimap.SafeZoneVect[i].z, out tbx, out tby);
                tbx += ox;
                tby += oy;
                GUI.DrawTexture(new Rect(tbx-minimap.safezoneLogoWidth/2, tby- minimap.safezoneLogoHeight/2, minimap.safezoneLogoWidth, minimap.safezoneLogoHeight), minimap.safezoneLogo);
            }
        }

        if (minimap.PortalVect != null)
        {
            for (int i = 0; i < minimap.PortalVect.Count; i++)
            {
                float tbx, tby;
                GetImageXY(minimap.PortalVect[i].x, minimap.PortalVect[i].z, out tbx, out tby);
                tbx += ox;
                tby += oy;
                // The name's half-width is estimated at 14 pixels per character, and the label box
                // is that wide, starting that far left of the icon; a 4-character name gives
                // strlen 28.
                int strlen = minimap.PortalName[i].Length * 14 / 2;

                GUI.DrawTexture(new Rect(tbx - minimap.PortalLogoWidth / 2, tby - minimap.PortalLogoHeight / 2, minimap.PortalLogoWidth, minimap.PortalLogoHeight), minimap.PortalLogo);

                // Four copies shifted one pixel in each direction in style 13, then the main text
                // in style 11 drawn last, give the name an outline.
                GUI.Label(new Rect(tbx - strlen - 1, tby - X20        , strlen, X20), minimap.PortalName[i], CommonText.str14middleStyles[13]);
                GUI.Label(new Rect(tbx - strlen + 1, tby - X20        , strlen, X20), minimap.PortalName[i], CommonText.str14middleStyles[13]);
                GUI.Label(new Rect(tbx - strlen    , tby - X20 + 1    , strlen, X20), minimap.PortalName[i], CommonText.str14middleStyles[13]);
                GUI.Label(new Rect(tbx - strlen    , tby - X20 - 1    , strlen, X20), minimap.PortalName[i], CommonText.str14middleStyles[13]);
                GUI.Label(new Rect(tbx - strlen    , tby - X20        , strlen, X20), minimap.PortalName[i], CommonText.str14middleStyles[11]);


            }
        }

        if (minimap.Npcs != null)
        {
            for (int i = 0; i < minimap.Npcs.Count; i++)
            {
                NPCState tbhp = minimap.Npcs[i];

                GameObject role = tbhp.gameObject;

                if (role != null)
                {
                    float tbx, tby;
                    GetImageXY(role.transform.position.x, role.transform.position.z, out tbx, out tby);
                    tbx += ox;
                    tby += oy;
                    // Like the other markers, NPC icons are placed relative to the display group.
                    GUI.DrawTexture(new Rect(tbx - minimap.NpcLogoWidth / 2, tby - minimap.NpcLogoHeight / 2, minimap.NpcLogoWidth, minimap.NpcLogoHeight), minimap.NpcLogo);

                    // A headTaskStatus of 0 means no task icon; a value n above zero picks
                    // taskLogo[n - 1], scaled by the horizontal UI scale on both axes and centred
                    // on the NPC.
                    if (tbhp.npc.headTaskStatus > 0)
                    {
                        int tid = tbhp.npc.headTaskStatus - 1; //タスク状態にて、該当するイメージを変える.
                        GUI.DrawTexture(new Rect(tbx - minimap.taskLogo[tid].width * Utils.scaleX / 2, tby - minimap.taskLogo[tid].height * Utils.scaleX / 2, minimap.taskLogo[tid].width * Utils.scaleX, minimap.taskLogo[tid].height * Utils.scaleX), minimap.taskLogo[tid]);
                    }

                    // The name width is estimated at 18 pixels per character and centred on the
                    // icon through half that width; a 3-character name gives a 54-wide box
                    // starting 27 to the left.
                    int strlen = tbhp.npc.name.Length * 18;
                    int strlen1 = strlen / 2;

                    // The outline is made the same way as the portal names, shifted by one
                    // UI-scale step, with style 12 drawn last.
                    GUI.Label(new Rect(tbx - strlen1 + Utils.scaleX, tby - X28        , strlen, X20), tbhp.npc.name, CommonText.str18middleStyles[13]);
                    GUI.Label(new Rect(tbx - strlen1 - Utils.scaleX, tby - X28        , strlen, X20), tbhp.npc.name, CommonText.str18middleStyles[13]);
                    GUI.Label(new Rect(tbx - strlen1               , tby - X28 + Utils.scaleX, strlen, X20), tbhp.npc.name, CommonText.str18middleStyles[13]);
                    GUI.Label(new Rect(tbx - strlen1               , tby - X28 - Utils.scaleX, strlen, X20), tbhp.npc.name, CommonText.str18middleStyles[13]);
                    GUI.Label(new Rect(tbx - strlen1               , tby - X28        , strlen, X20), tbhp.npc.name, CommonText.str18middleStyles[12]);
                }
            }
        }

        if (minimap.collectionStates != null)
        {
            for (int i = 0; i < minimap.collectionStates.Count; i++)
            {
                CollectionState tbhp = minimap.collectionStates[i];

                if(tbhp == null)
                {
                    continue;
                }

                GameObject role = tbhp.gameObject;

                if (role != null)
                {
                    // Only collectables that can be collected right now get a marker.
                    if (minimap.collectionStates[i].isCanBeCollected)
                    {
                     
                        float tbx, tby;
                    
                        GetImageXY(role.transform.position.x, role.transform.position.z, out tbx, out tby);
                    
                        tbx += ox;
                        tby += oy;

                        GUI.DrawTexture(new Rect(tbx - minimap.collectLogoWidth / 2, tby - minimap.collectLogoHeight / 2, minimap.collectLogoWidth, minimap.collectLogoHeight), minimap.collectLogo);
                    }
                }
            }
        }

        if (minimap.Towers != null)
        {
            for (int i = 0; i < minimap.Towers.Count; i++)
            {
                TowerState tbhp = minimap.Towers[i];

                if(tbhp == null)
                {
                    continue;
                }

                GameObject role = tbhp.gameObject;

                if (role != null)
                {
                    float tbx, tby;

                    GetImageXY(role.transform.position.x, role.transform.position.z, out tbx, out tby);

                    tbx += ox;
                    tby += oy;

                    GUI.DrawTexture(new Rect(tbx - minimap.towerLogoWidth / 2, tby - minimap.towerLogoHeight / 2, minimap.towerLogoWidth, minimap.towerLogoHeight), minimap.towerLogo);
                }
            }
        }
        

        if (Control.sceneManager.allEvents.Count > 0)
        {
            for (int i = 0; i < Control.sceneManager.allEvents.Count; i++)
            {
                GameObject role = Control.sceneManager.allEvents[i].obj;

                if (role != null)
                {
                    // This position is worked out inline rather than through GetImageXY, giving
                    // the same result as the other markers.
                    float tbx = ox + role.transform.position.x / sceneWidth * mapPicWidth;
                    float tby = oy + (mapPicHeight - role.transform.position.z / sceneHeight * mapPicHeight);

                    GUI.DrawTexture(new Rect(tbx - minimap.tpLogoWidth / 2, tby - minimap.tpLogoHeight / 2, minimap.tpLogoWidth, minimap.tpLogoHeight), minimap.tpLogo);
                }
            }
        }


        if (minimap.Monsters != null)
        {
            for (int i = 0; i < minimap.Monsters.Count; i++)
            {
                MonsterState state = minimap.Monsters[i];

                if(state == null)
                {
                    continue;
                }

                GameObject role = state.gameObject;

                if (role != null)
                {
                    float tbx, tby;
                    GetImageXY(role.transform.position.x, role.transform.position.z, out tbx, out tby);
                    tbx += ox;
                    tby += oy;

                    // Monster data is cast to Military. An iSmallType of 3 or more draws the boss
                    // icon plus a name with a one-step shadow (style 13 under style 12); lower
                    // types get only the plain monster icon.
                    Military military = (Military)state.GetData();

                    if (military.iSmallType >= 3)
                    {
                        // Half the estimated name width at 18 pixels per character, so the fixed
                        // 100-wide label starts that far left of the icon.
                        int str1 = military.strName.Length * 18 / 2;

                        GUI.DrawTexture(new Rect(tbx - minimap.bossLogoWidth / 2, tby - minimap.bossLogoHeight / 2, minimap.bossLogoWidth, minimap.bossLogoHeight), minimap.bossLogo);

                        GUI.Label(new Rect(tbx - str1 + Utils.scaleX, tby - X20 + Utils.scaleX, X100, X20), military.strName, CommonText.str18middleStyles[13]);
                        GUI.Label(new Rect(tbx - str1               , tby - X20               , X100, X20), military.strName, CommonText.str18middleStyles[12]);
                    }
                    else
                        GUI.DrawTexture(new Rect(tbx - minimap.MonsterLogoWidth / 2, tby - minimap.MonsterLogoHeight / 2, minimap.MonsterLogoWidth, minimap.MonsterLogoHeight), minimap.MonsterLogo);
                }
            }
        }

        if (minimap.Fishrods != null)
        {
            for (int i = 0; i < minimap.Fishrods.Count; i++)
            {
                FishrodState state = minimap.Fishrods[i];

                if (state == null)
                {
                    continue;
                }

                GameObject role = state.gameObject;

                if (role != null)
                {
                    float tbx, tby;
                    GetImageXY(role.transform.position.x, role.transform.position.z, out tbx, out tby);
                    tbx += ox;
                    tby += oy;
                    // Fishing rods use the collectable icon's size with their own texture.
                    GUI.DrawTexture(new Rect(tbx - minimap.collectLogoWidth / 2, tby - minimap.collectLogoHeight / 2, minimap.collectLogoWidth, minimap.collectLogoHeight), minimap.fishrodLogo);

                }
            }
        }

        if (minimap.godTeams != null)
        {
            for (int i = 0; i < minimap.godTeams.Count; i++)
            {
                MilitaryState state = minimap.godTeams[i];

                if(state == null)
                {
                    continue;
                }

                GameObject role = state.gameObject;

                if (role != null)
                {
                    float tbx, tby;
                    GetImageXY(role.transform.position.x, role.transform.position.z, out tbx, out tby);
                    tbx += ox;
                    tby += oy;
                    GUI.DrawTexture(new Rect(tbx - minimap.TeamLogoWidth / 2, tby - minimap.TeamLogoHeight / 2, minimap.TeamLogoWidth, minimap.TeamLogoHeight), minimap.TeamLogo);
                }
            }
        }

        if (minimap.evilTeams != null)
        {
            for (int i = 0; i < minimap.evilTeams.Count; i++)
            {
                MilitaryState state = minimap.evilTeams[i];

                if (state == null)
                {
                    continue;
                }

                GameObject role = state.gameObject;

                if (role != null)
                {
                    float tbx, tby;
                    GetImageXY(role.transform.position.x, role.transform.position.z, out tbx, out tby);
                    tbx += ox;
                    tby += oy;
                    GUI.DrawTexture(new Rect(tbx - minimap.direnLogoWidth / 2, tby - minimap.direnLogoHeight / 2, minimap.direnLogoWidth, minimap.direnLogoHeight), minimap.direnLogo);
                }
            }
        }




        // Group members use the same team icon as the godTeams list; the array length is read once
        // before the loop.
        if (Control.groupManager.Members != null)
        {
            for (int i = 0, val = Control.groupManager.Members.Length; i < val; i++)
            {

                if (Control.groupManager.Members[i] != null)
                {
                    GameObject role = Control.groupManager.Members[i].roleObject;

                    if (role != null)
                    {
                        float tbx, tby;
                        GetImageXY(role.transform.position.x, role.transform.position.z, out tbx, out tby);
                        tbx += ox;
                        tby += oy;
                        GUI.DrawTexture(new Rect(tbx - minimap.TeamLogoWidth / 2, tby - minimap.TeamLogoHeight / 2, minimap.TeamLogoWidth, minimap.TeamLogoHeight), minimap.TeamLogo);
                    }
                }
            }
        }

        // rkx/rky is the player's spot inside the group. RotateAroundPivot turns GUI.matrix by the
        // player's yaw around that point so the arrow shows the heading, or by 0 when there is no
        // player transform.
        float rkx = px + ox;
        float rky = py + oy;
        GUIUtility.RotateAroundPivot(minimap.playerPos != null ? minimap.playerPos.eulerAngles.y : 0f, new Vector2(rkx, rky));

        GUI.DrawTexture(new Rect(rkx - minimap.playerLogoWidth / 2, rky - minimap.playerLogoHeight / 2, minimap.playerLogoWidth, minimap.playerLogoHeight), minimap.playerLogo);

        // Resetting the matrix stops the rotation from applying to anything drawn after the arrow.
        GUI.matrix = Matrix4x4.identity;        
    }
}
