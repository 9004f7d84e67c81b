/*
 * Draws a square minimap in the top-right corner of the screen with Unity's immediate-mode GUI,
 * scrolling the map picture so the player stays centred until an edge of the map is reached. Init
 * must run first: it creates the lists and styles, loads the icon textures and records their
 * scaled sizes. SetData switches to a scene's picture, which loads in a coroutine, and empties
 * most lists. The Add methods then register objects and positions. Each Draw call projects every
 * registered object's world x/z onto the picture, shifts it by the scroll offset and the viewport
 * origin, and draws its icon only if the result lies inside the viewport. The player arrow, scene
 * name and coordinates are drawn last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class MiniMap : MonoBehaviour
{
    /// <summary>
    /// Computed once, when the class is first used, from Utils.scaleX; with scaleX 1.5 this is 195
    /// pixels.
    /// </summary>
    public static int DISPLAY_WIDTH = (int)(130 * Utils.scaleX);
    //小地图显示的高度（在窗口中）
    public static int DISPLAY_HEIGHT = (int)(130 * Utils.scaleX);
    //--logo
    public Texture playerLogo;
    public Texture NpcLogo;
    public Texture MonsterLogo;

    public Texture TeamLogo;

    public Texture tpLogo;
    public Texture2D migrateLogo;
    public Texture2D bossLogo;
    public Texture2D collectLogo;
    public Texture2D direnLogo;
    public Texture2D towerLogo;
    public Texture2D fishrodLogo;
    public Texture[] taskLogo;

    public Texture2D safezoneLogo;

    public Texture2D PortalLogo;
    //--小地图贴图
    public Texture mapPicture;
    private string mapPicName;

		//x,z
		public Transform playerPos;

    //场景宽（世界坐标）
    public float sceneWidth;
    //场景高（世界坐标）
    public float sceneHeight;
    //图片宽
    public float mapPicWidth;
    //图片高
    public float mapPicHeight;
    //--缩小比例
    int ox;
    int oy;
    /// <summary>
    /// Scroll offset of the picture, zero or negative, recomputed by GetOffsetXY at the start of
    /// every Draw.
    /// </summary>
    float dx;
    float dy;
    //--玩家小地图大小
    float px;
    float py;
    /// <summary>
    /// The player's position in picture pixels; it keeps its last value while playerPos is null.
    /// </summary>
    float ix;
    float iy;
    //--npc 地图

    public List<NPCState> Npcs;
    public List<MonsterState> Monsters;
    public List<CollectionState> collectionStates;
    public List<MilitaryState> godTeams;
    public List<MilitaryState> evilTeams;
    public List<TowerState> Towers;

    public List<FishrodState> Fishrods;

    public List<Vector3> SafeZoneVect;

    /// <summary>
    /// PortalVect and PortalName are parallel lists that AddPortal keeps the same length.
    /// </summary>
    public List<Vector3> PortalVect;
    public List<string> PortalName;

    //是否显示小地图
    private bool isShow = true;

    /// <summary>
    /// Style for the scene name label; nameStyle2 uses the smaller font for the coordinate label.
    /// </summary>
    private GUIStyle nameStyle;
    /// <summary>
    /// nameHeight is the label height and stepHeight the top margin of the scene name.
    /// </summary>
    private int nameHeight = (int)(20 * Utils.scaleX);
    private int stepHeight = (int)(10 * Utils.scaleX);

    private GUIStyle nameStyle2;
    /// <summary>
    /// The coordinate label sits stepHeight2 below the top of the screen, under the scene name.
    /// </summary>
    private int nameHeight2 = (int)(15 * Utils.scaleX);
    private int stepHeight2 = (int)(30 * Utils.scaleX);

    //玩家坐标
    private float playerX;
    private float playerY;

    /// <summary>
    /// Icon sizes are each texture's pixel size times scaleX, written by CaclWidthHeight; these
    /// public values are overwritten whenever Init runs.
    /// </summary>
    public float playerLogoWidth;
    public float playerLogoHeight;
    public float NpcLogoWidth;
    public float NpcLogoHeight;
    public float MonsterLogoWidth;
    public float MonsterLogoHeight;

    public float TeamLogoWidth;
    public float TeamLogoHeight;

    public float tpLogoWidth;
    public float tpLogoHeight;

    public float migrateLogoWidth;
    public float migrateLogoHeight;

    public float bossLogoWidth;
    public float bossLogoHeight;
    public float collectLogoWidth;
    public float collectLogoHeight;
    public float direnLogoWidth;
    public float direnLogoHeight;
    public float towerLogoWidth;
    public float towerLogoHeight;

    /// <summary>
    /// Draw computes the NPC task icon size inline from the texture, not from these fields.
    /// </summary>
    public float taskLogoWidth_0;
    public float taskLogoWidth_1;
    public float taskLogoWidth_2;
    public float taskLogoHeight_0;
    public float taskLogoHeight_1;
    public float taskLogoHeight_2;

    public float safezoneLogoWidth;
    public float safezoneLogoHeight;

    public float PortalLogoWidth;
    public float PortalLogoHeight;
    /// <summary>
    /// Must run before every other method, because the lists are created here. LoadTexture(true)
    /// has to come before CaclWidthHeight, since that method reads the loaded textures' widths and
    /// heights.
    /// </summary>
    public void Init()
    {
        ox = Screen.width - DISPLAY_WIDTH;
        oy = 0;
        Npcs = new List<NPCState>();
        Monsters = new List<MonsterState>();
        collectionStates = new List<CollectionState>();
        godTeams = new List<MilitaryState>();
        evilTeams = new List<MilitaryState>();
        Towers = new List<TowerState>();
        Fishrods = new List<FishrodState>();
        SafeZoneVect = new List<Vector3>();
        PortalVect = new List<Vector3>();
        PortalName = new List<string>();
        LoadTexture(true);
        CaclWidthHeight();

        // Both styles use rich text, because Draw wraps the labels in colour tags.
        nameStyle = new GUIStyle();
        nameStyle.font = CommonFont.commonFont;
        nameStyle.fontSize = CommonFont.normalSize;
        nameStyle.alignment = TextAnchor.UpperCenter;
        nameStyle.wordWrap = true;
        nameStyle.richText = true;
        nameStyle.normal.textColor = Color.white;

        nameStyle2 = new GUIStyle();
        nameStyle2.font = CommonFont.commonFont;
        nameStyle2.fontSize = CommonFont.smallSize;
        nameStyle2.alignment = TextAnchor.UpperCenter;
        nameStyle2.wordWrap = true;
        nameStyle2.richText = true;
        nameStyle2.normal.textColor = Color.white;
    }
    //----------读取地图相关数据----------
    public void SetData(string name,int sceneWidth, int sceneHeight)
    {
        // Setting mapPicture to null makes Draw skip the map background until the coroutine
        // delivers the new picture. mapPicWidth and mapPicHeight keep the old scene's values until
        // then.
        mapPicName = null;
        mapPicName = name;
        this.sceneWidth = sceneWidth;
        this.sceneHeight = sceneHeight;
        mapPicture = null;
        StartCoroutine(LoadMinimapTex(mapPicName));

        // Towers and Fishrods are not emptied here, so their entries stay across a scene change.
        Npcs.Clear();
        Monsters.Clear();
        collectionStates.Clear();
        godTeams.Clear();
        evilTeams.Clear();
        // Until SetPlayer is called again, GetOffsetXY keeps scrolling from the last ix/iy.
        playerPos = null;
        SafeZoneVect.Clear();
        PortalVect.Clear();
        PortalName.Clear();
    }
    /// <summary>
    /// Builds the file path under Resource.R_DIR, waits for the WWW request, then stores the
    /// texture and its scaled size. For example, a 512-pixel-wide texture with scaleX 1.25 gives
    /// mapPicWidth 640.
    /// </summary>
    IEnumerator LoadMinimapTex(string s)
    {
        string name = Resource.R_DIR + "/sc/m/" + s + ".i";
        WWW www = new WWW(name);
        yield return www;
        mapPicture = www.texture;
        // These scaled sizes are what GetImageXY maps world coordinates onto.
        mapPicWidth = mapPicture.width * Utils.scaleX;
        mapPicHeight = mapPicture.height * Utils.scaleX;
        name = null;
        www = null;
    }
    //----------设置玩家的坐标----------
    public void SetPlayer(Transform t)
    {
        playerPos = t;
    }

    /// <summary>
    /// The Add methods append without checking for duplicates, so an object added twice is drawn
    /// twice at the same spot.
    /// </summary>
    public void AddMonster(MonsterState ms)
    {
        Monsters.Add(ms);
    }
    public void AddNPCState(NPCState ns)
    {
        Npcs.Add(ns);
    }
    public void AddCollectionState(CollectionState cs)
    {
        collectionStates.Add(cs);
    }
    /// <summary>
    /// 添加小地图精英人物标示
    /// </summary>
    /// <param name="ms"></param>
    public void AddGod(MilitaryState ms)
    {
        // Entries here are drawn with TeamLogo, the same icon used for group members.
        godTeams.Add(ms);
    }

    /// <summary>
    /// 添加小地图小兵标示
    /// </summary>
    /// <param name="ms"></param>
    public void AddEvil(MilitaryState ms)
    {
        // Entries here are drawn with direnLogo.
        evilTeams.Add(ms);
    }

    public void AddTower(TowerState ts)
    {
        // Drawn with towerLogo.
        Towers.Add(ts);
    }

    public void AddFishord(FishrodState ts)
    {
        // Drawn with fishrodLogo but at collectLogo's size.
        Fishrods.Add(ts);
    }
    /// <summary> 添加安全区域坐标 </summary>
    public void AddSafeZone(Vector3 vect)
    {
        // Only the x and z of the stored vector are used when drawing.
        SafeZoneVect.Add(vect);
    }
    /// <summary> 添加传送 </summary>
    public void AddPortal(Vector3 vect,string name)
    {
        // The name is stored at the same index as the position.
        PortalVect.Add(vect);
        PortalName.Add(name);
    }
    
    /// <summary>
    /// After this the lists are null, so any Add method would throw a NullReferenceException, while
    /// Draw's null checks skip those sections. Init must be called again before reuse. Fishrods is
    /// left as it is.
    /// </summary>
    public void Clear()
    {
        Npcs.Clear();
        Npcs = null;
        Monsters.Clear();
        Monsters = null;
        collectionStates.Clear();
        collectionStates = null;
        godTeams.Clear();
        godTeams = null;
        evilTeams.Clear();
        evilTeams = null;
        Towers.Clear();
        Towers = null;
        SafeZoneVect.Clear();
        SafeZoneVect = null;
        PortalVect.Clear();
        PortalVect = null;
        PortalName.Clear();
        PortalName = null;

        playerPos = null;
        mapPicName = null;
        // Unloads the icon textures and sets their fields to null.
        LoadTexture(false);
        nameStyle = null;
        nameStyle2 = null;
    }

    /// <summary>
    /// Resources.Load returns null for a path it cannot find. CaclWidthHeight would then throw when
    /// it reads that texture's width.
    /// </summary>
    public void LoadTexture(bool load)
    {
        if (load)
        {
            playerLogo = (Texture2D)Resources.Load("UI3/minimap/arraw", typeof(Texture2D));
            NpcLogo = (Texture2D)Resources.Load("UI3/minimap/npclogo", typeof(Texture2D));
            MonsterLogo = (Texture2D)Resources.Load("UI3/minimap/monsterlogo", typeof(Texture2D));
            TeamLogo = (Texture2D)Resources.Load("UI3/minimap/teamlogo", typeof(Texture2D));
            tpLogo = (Texture2D)Resources.Load("UI3/minimap/tplogo", typeof(Texture2D));
            migrateLogo = (Texture2D)Resources.Load("UI3/minimap/migrate", typeof(Texture2D));
            bossLogo = (Texture2D)Resources.Load("UI3/minimap/boss", typeof(Texture2D));
            collectLogo = (Texture2D)Resources.Load("UI3/minimap/sys_map_caiji", typeof(Texture2D));
            direnLogo = (Texture2D)Resources.Load("UI3/minimap/sys_map_diren", typeof(Texture2D));
            towerLogo = (Texture2D)Resources.Load("UI3/minimap/sys_map_tafang", typeof(Texture2D));
            fishrodLogo = (Texture2D)Resources.Load("UI3/minimap/sys_map_diaoyu", typeof(Texture2D));
            // Exactly three task icons; Draw indexes them with headTaskStatus - 1, so statuses 1
            // to 3 select them.
            taskLogo = new Texture2D[3];
            taskLogo[0] = (Texture2D)Resources.Load("UI3/minimap/jw", typeof(Texture2D));
            taskLogo[1] = (Texture2D)Resources.Load("UI3/minimap/jt", typeof(Texture2D));
            taskLogo[2] = (Texture2D)Resources.Load("UI3/minimap/hw", typeof(Texture2D));

            safezoneLogo = (Texture2D)Resources.Load("UI3/minimap/sys_map_anquan", typeof(Texture2D));

            PortalLogo = (Texture2D)Resources.Load("UI3/minimap/sys_map_chuansong", typeof(Texture2D));
        }
        else
        {
            Resources.UnloadAsset(playerLogo);
            playerLogo = null;
            Resources.UnloadAsset(NpcLogo);
            NpcLogo = null;
            Resources.UnloadAsset(MonsterLogo);
            MonsterLogo = null;
            Resources.UnloadAsset(TeamLogo);
            TeamLogo = null;
            Resources.UnloadAsset(tpLogo);
            tpLogo = null;
            Resources.UnloadAsset(migrateLogo);
            migrateLogo = null;
            Resources.UnloadAsset(bossLogo);
            bossLogo = null;
            Resources.UnloadAsset(collectLogo);
            collectLogo = null;
            Resources.UnloadAsset(direnLogo);
            direnLogo = null;
            Resources.UnloadAsset(towerLogo);
            towerLogo = null;
            Resources.UnloadAsset(taskLogo[0]);
            taskLogo[0] = null;
            Resources.UnloadAsset(taskLogo[1]);
            taskLogo[1] = null;
            Resources.UnloadAsset(taskLogo[2]);
            taskLogo[2] = null;
            taskLogo = null;

            Resources.UnloadAsset(safezoneLogo);
            safezoneLogo = null;

            Resources.UnloadAsset(PortalLogo);
            PortalLogo = null;
        }
    }
    //计算
    void CaclWidthHeight()
    {
        playerLogoWidth = playerLogo.width * Utils.scaleX;
        playerLogoHeight = playerLogo.height * Utils.scaleX;
        NpcLogoWidth = NpcLogo.width * Utils.scaleX;
        NpcLogoHeight = NpcLogo.height * Utils.scaleX;
        MonsterLogoWidth = MonsterLogo.width * Utils.scaleX;
        MonsterLogoHeight = MonsterLogo.height * Utils.scaleX;

        TeamLogoWidth = TeamLogo.width * Utils.scaleX;
        TeamLogoHeight = TeamLogo.height * Utils.scaleX;

        tpLogoWidth = tpLogo.width * Utils.scaleX;
        tpLogoHeight = tpLogo.height * Utils.scaleX;

        migrateLogoWidth = migrateLogo.width * Utils.scaleX;
        migrateLogoHeight = migrateLogo.height * Utils.scaleX;

        bossLogoWidth = bossLogo.width * Utils.scaleX;
        bossLogoHeight = bossLogo.height * Utils.scaleX;
        collectLogoWidth = collectLogo.width * Utils.scaleX;
        collectLogoHeight = collectLogo.height * Utils.scaleX;
        direnLogoWidth = direnLogo.width * Utils.scaleX;
        direnLogoHeight = direnLogo.height * Utils.scaleX;
        towerLogoWidth = towerLogo.width * Utils.scaleX;
        towerLogoHeight = towerLogo.height * Utils.scaleX;

        taskLogoWidth_0 = taskLogo[0].width * Utils.scaleX;
        taskLogoWidth_1 = taskLogo[1].width * Utils.scaleX;
        taskLogoWidth_2 = taskLogo[2].width * Utils.scaleX;

        taskLogoHeight_0 = taskLogo[0].height * Utils.scaleX;
        taskLogoHeight_1 = taskLogo[1].height * Utils.scaleX;
        taskLogoHeight_2 = taskLogo[2].height * Utils.scaleX;

        safezoneLogoWidth = safezoneLogo.width * Utils.scaleX;
        safezoneLogoHeight = safezoneLogo.height * Utils.scaleX;


        PortalLogoWidth = PortalLogo.width * Utils.scaleX;
        PortalLogoHeight = PortalLogo.height * Utils.scaleX;
    }
    public void Show(bool ok)
    {
        isShow = ok;
    }

    //----------判断小地图是否显示----------
    public bool GetShow()
    {
        return isShow;
    }
    //----------根据坐标的世界坐标求出小地图上的坐标----------
    private void GetImageXY(float x, float y, out float destX, out float destY)
    {
        float y2 = sceneHeight - y;
        destX = mapPicWidth / sceneWidth * x;
        destY = mapPicHeight / sceneHeight * y2;
    }
    //----------求的小地图要偏移的x和y的值----------
    private void GetOffsetXY()
    {
        if (playerPos != null)
        {
            GetImageXY(playerPos.position.x, playerPos.position.z, out ix, out iy);
        }
        if (ix <= DISPLAY_WIDTH / 2)
        {
            dx = 0;
        }
        else if (ix > DISPLAY_WIDTH / 2 && ix < mapPicWidth - DISPLAY_WIDTH / 2)
        {
            dx = -(ix - DISPLAY_WIDTH / 2);
        }
        else
        {
            dx = -(mapPicWidth - DISPLAY_WIDTH);
        }
        // The same clamping along the vertical axis.
        if (iy <= DISPLAY_HEIGHT / 2)
        {
            dy = 0;
        }
        else if (iy > DISPLAY_HEIGHT / 2 && iy < mapPicHeight - DISPLAY_HEIGHT / 2)
        {
            dy = -(iy - DISPLAY_HEIGHT / 2);
        }
        else
        {
            dy = -(mapPicHeight - DISPLAY_HEIGHT);
        }
    }
    //----------显示小地图----------
    public void Draw()
    {
        if (!isShow)
            return;
        // Saves the caller's depth so it can be restored at the end.
        int depth = GUI.depth;
        GUI.depth = 0;
        // The offsets must be ready before any icon is projected.
        GetOffsetXY();
        // False while the picture is still loading, so only the icons are drawn.
        if (mapPicture)
        {
            Graphics.DrawTexture(new Rect(ox, oy, DISPLAY_WIDTH, DISPLAY_HEIGHT), mapPicture, new Rect(dx, dy, mapPicWidth, mapPicHeight));
        }

        //--画安全区
        if (SafeZoneVect != null)
        {
            for (int i = 0; i < SafeZoneVect.Count; i++)
            {
                float x, y;
                GetImageXY(SafeZoneVect[i].x, SafeZoneVect[i].z, out x, out y);
                // Screen position is origin plus picture position plus scroll. Continuing the
                // GetOffsetXY example, ox 1150, x 200 and dx -135 give 1215, the viewport centre.
                x = ox + (x + dx);
                y = oy + (y + dy);
                // The comparisons are strict, so an icon exactly on the border is skipped. Icons
                // are centred on the point and may overhang the viewport edge.
                if (x > ox && y > oy && x < (ox + DISPLAY_WIDTH) && y < (oy + DISPLAY_HEIGHT))
                {
                    GUI.DrawTexture(new Rect(x - safezoneLogoWidth / 2, y - safezoneLogoHeight / 2, safezoneLogoWidth, safezoneLogoHeight), safezoneLogo);
                }
            }
        }

        //--画传送门
        if (PortalVect != null)
        {
            for (int i = 0; i < PortalVect.Count; i++)
            {
                float x, y;
                GetImageXY(PortalVect[i].x, PortalVect[i].z, out x, out y);
                x = ox + (x + dx);
                y = oy + (y + dy);
                if (x > ox && y > oy && x < (ox + DISPLAY_WIDTH) && y < (oy + DISPLAY_HEIGHT))
                {
                    GUI.DrawTexture(new Rect(x - PortalLogoWidth / 2, y - PortalLogoHeight / 2, PortalLogoWidth, PortalLogoHeight), PortalLogo);
                }
            }
        }

        //--画塔
        if (Towers != null)
        {
            for (int i = 0; i < Towers.Count; i++)
            {
                TowerState m = Towers[i];
                // Null entries are skipped before their gameObject is read.
                if (m == null) continue;
                GameObject mo = m.gameObject;
                if (mo != null)
                {
                    float x, y;
                    GetImageXY(mo.transform.position.x, mo.transform.position.z, out x, out y);
                    x = ox+x + dx;
                    y =oy+ y + dy;
                    if (x > ox && y > oy && x < (ox + DISPLAY_WIDTH) && y < (oy + DISPLAY_HEIGHT))
                    {
                        GUI.DrawTexture(new Rect(x - towerLogoWidth / 2, y - towerLogoHeight / 2, towerLogoWidth, towerLogoHeight), towerLogo);
                    }
                }
            }
        }
        //--画采集标记
        if (collectionStates != null)
        {
            for (int i = 0; i < collectionStates.Count; i++)
            {
                GameObject mo = collectionStates[i] != null ? collectionStates[i].gameObject : null;
                // Only objects whose isCanBeCollected flag is set get an icon.
                if (mo != null &&collectionStates[i].isCanBeCollected)
                {
                    float x, y;
                    GetImageXY(mo.transform.position.x, mo.transform.position.z, out x, out y);
                    x = ox + (x + dx);
                    y = oy + (y + dy);
                    if (x > ox && y > oy && x < (ox + DISPLAY_WIDTH) && y < (oy + DISPLAY_HEIGHT))
                    {
                        GUI.DrawTexture(new Rect(x - collectLogoWidth / 2, y - collectLogoHeight / 2, collectLogoWidth, collectLogoHeight), collectLogo);
                    }
                }
            }
        }
        //传送事件
        if (Control.sceneManager.allEvents.Count > 0)
        {
            // Events come from the scene manager, not from a local list, and are drawn with
            // tpLogo.
            for (int i = 0; i < Control.sceneManager.allEvents.Count; i++)
            {
                GameObject eventObj = Control.sceneManager.allEvents[i].obj;
                if (eventObj != null)
                {
                    float x, y;
                    GetImageXY(eventObj.transform.position.x, eventObj.transform.position.z, out x, out y);
                    x = ox + (x + dx);
                    y = oy + (y + dy);
                    if (x > ox && y > oy && x < (ox + DISPLAY_WIDTH) && y < (oy + DISPLAY_HEIGHT))
                    {
                        GUI.DrawTexture(new Rect(x - tpLogoWidth / 2, y - tpLogoHeight / 2, tpLogoWidth, tpLogoHeight), tpLogo);
                    }
                }
            }
        }

        //--npc
        if (Npcs != null)
        {
            for (int i = 0; i < Npcs.Count; i++)
            {
                GameObject npc = Npcs[i] != null ? Npcs[i].gameObject : null;
                if (npc != null)
                {
                    float x, y;
                    GetImageXY(npc.transform.position.x, npc.transform.position.z, out x, out y);
                    x = ox + (x + dx);
                    y = oy + (y + dy);
                    if (x > ox && y > oy && x < (ox + DISPLAY_WIDTH) && y < (oy + DISPLAY_HEIGHT))
                    {
                        // An NPC with a positive headTaskStatus, while PlayerManager.isInScene is
                        // set, shows a task icon instead of NpcLogo. Status 1 picks taskLogo[0],
                        // and so on.
                        if (Npcs[i].npc.headTaskStatus > 0 && PlayerManager.isInScene)
                        {
							int headTaskStatus = Npcs[i].npc.headTaskStatus - 1;
							GUI.DrawTexture(new Rect(x - (taskLogo[headTaskStatus].width * Utils.scaleX) / 2, y - (taskLogo[headTaskStatus].height * Utils.scaleX) / 2, (taskLogo[headTaskStatus].width * Utils.scaleX), (taskLogo[headTaskStatus].height * Utils.scaleX)), taskLogo[headTaskStatus]);
                        }
                        else
                        {
							GUI.DrawTexture(new Rect(x - NpcLogoWidth / 2, y - NpcLogoHeight / 2, NpcLogoWidth, NpcLogoHeight), NpcLogo);
                        }
                    }
                }
            }
        }
        //--怪物
        if (Monsters != null)
        {
            for (int i = 0; i < Monsters.Count; i++)
            {
                GameObject monsterObj = Monsters[i] != null ? Monsters[i].gameObject : null;
                if (monsterObj != null)
                {
                    float x, y;
                    GetImageXY(monsterObj.transform.position.x, monsterObj.transform.position.z, out x, out y);
                    x = ox + (x + dx);
                    y = oy + (y + dy);
                    if (x > ox && y > oy && x < (ox + DISPLAY_WIDTH) && y < (oy + DISPLAY_HEIGHT))
                    {
                        // Entries whose iSmallType is below 3 use MonsterLogo.
                        Military monsterData = (Military)Monsters[i].GetData();
                        if (monsterData.iSmallType >= 3)//--可以打的boss
                        {
                            GUI.DrawTexture(new Rect(x - bossLogoWidth / 2, y - bossLogoHeight / 2, bossLogoWidth, bossLogoHeight), bossLogo);
                        }
                        else
                        {
                            GUI.DrawTexture(new Rect(x - MonsterLogoWidth / 2, y - MonsterLogoHeight / 2, MonsterLogoWidth, MonsterLogoHeight), MonsterLogo);
                        }
                    }
                }
            }
        }
        //--画我方小队
        if (godTeams != null)
        {
            for (int i = 0; i < godTeams.Count; i++)
            {
                MilitaryState m = godTeams[i];
                if(m==null) continue;
                GameObject mo = m.gameObject;
                if (mo != null)
                {
                    float x, y;
                    GetImageXY(mo.transform.position.x, mo.transform.position.z, out x, out y);
                    x = ox+x + dx;
                    y =oy+ y + dy;
                    if (x > ox && y > oy && x < (ox + DISPLAY_WIDTH) && y < (oy + DISPLAY_HEIGHT))
                    {
                        GUI.DrawTexture(new Rect(x - TeamLogoWidth / 2, y - TeamLogoHeight / 2, TeamLogoWidth, TeamLogoHeight), TeamLogo);
                    }
                }
            }
        }
        //--画敌人小队
        if (evilTeams != null)
        {
            for (int i = 0; i < evilTeams.Count; i++)
            {
                MilitaryState m = evilTeams[i];
                if (m == null) continue;
                GameObject mo = m.gameObject;
                if (mo != null)
                {
                    float x, y;
                    GetImageXY(mo.transform.position.x, mo.transform.position.z, out x, out y);
                    x = ox + x + dx;
                    y = oy + y + dy;
                    if (x > ox && y > oy && x < (ox + DISPLAY_WIDTH) && y < (oy + DISPLAY_HEIGHT))
                    {
                        GUI.DrawTexture(new Rect(x - direnLogoWidth / 2, y - direnLogoHeight / 2, direnLogoWidth, direnLogoHeight), direnLogo);
                    }
                }
            }
        }
        //--画组队小队
        if (Control.groupManager.Members != null)
        {
            // Group members are read from Control.groupManager on every call; null slots and
            // members without a roleObject are skipped.
            int n = Control.groupManager.Members.Length;

            for (int i = 0; i < n; i++)
            {
                if (Control.groupManager.Members[i] != null)
                {
                    GameObject mo = Control.groupManager.Members[i].roleObject;
                    if (mo != null)
                    {
                        float x, y;
                        GetImageXY(mo.transform.position.x, mo.transform.position.z, out x, out y);
                        x = ox+(x + dx);
                        y = oy+(y + dy);
                        if (x > ox && y > oy && x < (ox + DISPLAY_WIDTH) && y < (oy + DISPLAY_HEIGHT))
                        {
                            GUI.DrawTexture(new Rect(x - TeamLogoWidth / 2, y - TeamLogoHeight / 2, TeamLogoWidth, TeamLogoHeight), TeamLogo);
                        }
                    }
                }
            }
        }

        //--画钓鱼信号
        if (Fishrods != null)
        {
            for (int i = 0; i < Fishrods.Count; i++)
            {
                GameObject ms = Fishrods[i] != null ? Fishrods[i].gameObject : null;
                if (ms != null)
                {
                    float x, y;
                    GetImageXY(ms.transform.position.x, ms.transform.position.z, out x, out y);
                    x = ox + (x + dx);
                    y = oy + (y + dy);
                    if (x > ox && y > oy && x < (ox + DISPLAY_WIDTH) && y < (oy + DISPLAY_HEIGHT))
                    {
                        // Uses fishrodLogo at collectLogo's dimensions.
                        GUI.DrawTexture(new Rect(x - collectLogoWidth / 2, y - collectLogoHeight / 2, collectLogoWidth, collectLogoHeight), fishrodLogo);
                    }
                }
            }
        }

        //----玩家位置-----
        if (playerPos != null)
        {
            // The arrow is drawn after the icons so it sits on top, and it is not tested against
            // the viewport bounds.
            float x = ox+(ix + dx);
            float y = oy+(iy + dy);
            //方向旋转
            GUIUtility.RotateAroundPivot(playerPos.eulerAngles.y, new Vector2(x, y));
            GUI.DrawTexture(new Rect(x- playerLogoWidth / 2, y - playerLogoHeight / 2, playerLogoWidth, playerLogoHeight), playerLogo);
            // Resetting to identity keeps the labels below unrotated, which also discards any
            // matrix the caller had set.
            GUI.matrix = Matrix4x4.identity;
        }
        if (Control.sceneManager.sceneName != null)
        {
            // Width estimate of 18 pixels per character; a 4-character name at scale 1 gives 72,
            // centred at x = (130 - 72) / 2 = 29.
            int len = (int)(Control.sceneManager.sceneName.Length * 18 * Utils.scaleX);

            int x = (DISPLAY_WIDTH - len) / 2;
            // The first label is offset one pixel right and down in a different colour, and the
            // second is drawn over it, giving a shadow.
            GUI.Label(new Rect(ox + x + 1, 1 + stepHeight, len, nameHeight), "<color=#dfbd5b>" + Control.sceneManager.sceneName + "</color>", nameStyle);
            GUI.Label(new Rect(ox + x, stepHeight, len, nameHeight), "<color=#976d3c>" + Control.sceneManager.sceneName + "</color>", nameStyle);

            //显示坐标为上传服务器坐标
            int len1 = (int)(108 * Utils.scaleX);
            int x1 = (DISPLAY_WIDTH - len1) / 2;
            if (playerPos != null)
            {
                // Only shown while a player is set; the converted values are truncated to whole
                // numbers for display.
                Utils.CoordinateConversion(playerPos.position.x, playerPos.position.z, out playerX, out playerY);
                GUI.Label(new Rect(ox + x1 + 1, 1 + stepHeight2, len1, nameHeight2), "<color=#a0ff00>(" + (int)playerX + "," + (int)playerY + ")</color>", nameStyle2);
            }
        }
        // Restores the depth saved at the start.
        GUI.depth = depth;
    }
}
