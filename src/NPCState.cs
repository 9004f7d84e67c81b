/*
 * Presents a static NPC in the scene. It owns an NPC data object, spawns a task flag, head anchor,
 * blob shadow and select halo, and alternates between up to two idle clips. Update refreshes the
 * squared distance to the player every tenth frame. It uses that distance to show or hide the
 * model within 20 units and to restore the NPC's facing once the player is beyond 3 units after
 * FaceToPlayer. Within 10 units, OnGUI draws the name and a clickable area that tracks the NPC.
 * Above the head it draws broadcast talk for ten seconds, or else the task flag, or else a
 * function icon. SetHeadStatus chooses the flag texture.
 */
using UnityEngine;

public class NPCState : MonoBehaviour, IMonoBehaviour
{
    /// <summary>
    /// Label height in pixels, scaled by screen width. It is also multiplied by text length to get
    /// the label width.
    /// </summary>
    private float size = 22 * Utils.scaleX;

    private CharacterController character;

    private Vector3 oldDir;

    public Transform tf;
    private Transform cameraTF;
    public GameObject taskFlag;
    private GameObject headCube;
    public GameObject selectHalo;
    private GameObject shadow;
    private Texture2D headTexture;
    private bool isFaceToPlayer;
    private SkinnedMeshRenderer[] skinRenderer;
    private Shader oldShader;
    private GUIStyle talkBg;

    /// <summary>
    /// Counter used to update the distance only every tenth frame. It is wrapped back to 0 after
    /// passing 10000.
    /// </summary>
    private int frameCount = 0;

    /// <summary>
    /// Real time when the idle clip last switched.
    /// </summary>
    private float animationTime;
    private int currentAnimation;
    /// <summary>
    /// Up to two idle clip names found in the animation component. Unused slots stay null.
    /// </summary>
    private string[] animationName;

    public NPC npc;

    /// <summary>
    /// Size of the invisible click area under the name.
    /// </summary>
    private float X_60 = 60 * Utils.scaleX;
    private float Y_60 = 60 * Utils.scaleY;
    /// <summary>
    /// Icon offsets and size, set in Start from the chosen icon texture.
    /// </summary>
    float headTextureX = 0;
    float headTextureY = 0;
    float headTextureWidth = 0;
    float headTextureHeight = 0;
    /// <summary>
    /// Pixel width of the name label.
    /// </summary>
    float len = 0;

    /// <summary>
    /// Set by SetHeadStatus. When true, OnGUI shows the task flag instead of the function icon.
    /// </summary>
    bool isShowTaskFlag = false;

    void Awake()
    {
        npc = new NPC(this);
    }

    void Start()
    {
        talkBg = new GUIStyle();
        talkBg.normal.background = (Texture2D)Resources.Load("UI3/sys1_tips_box", typeof(Texture2D));
        talkBg.padding = new RectOffset(4, 4, 4, 4);
        talkBg.normal.textColor = Color.white;

        talkBg.wordWrap = true;
        talkBg.alignment = TextAnchor.UpperLeft;
        talkBg.font = CommonFont.commonFont;
        talkBg.fontSize = CommonFont.normalSize;
        talkBg.fixedWidth = 138 * Utils.scaleX;

        this.tf = this.transform;
        this.character = this.gameObject.GetComponent<CharacterController>();
        this.skinRenderer = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        // InitHeadInfo must run after character is assigned, because the flag and head anchor are
        // placed at its height.
        this.InitHeadInfo();
        this.InitAnimation();

        // The first distance is computed here, so early frames use a real value until Update
        // refreshes it on every tenth frame.
        if (PlayerManager.playerPos != null)
        {
            npc.sqr_dist = (PlayerManager.playerPos.position - tf.position).sqrMagnitude;
        }

        // 用于点击摄象机射线检测
        this.gameObject.layer = Config.LAYER_NPC;

        // Only the first function id chooses the icon, by its absolute value. Ids not listed leave
        // no icon.
        if (npc.functionUIID != null)
        {
            switch (System.Math.Abs(npc.functionUIID[0]))
            {
                case 302: headTexture = (Texture2D)Resources.Load("UI3/sys1_icon_chuansong", typeof(Texture2D)); break;
                case 201: headTexture = (Texture2D)Resources.Load("UI3/sys1_icon_shangren", typeof(Texture2D)); break;
                case 124: headTexture = (Texture2D)Resources.Load("UI3/sys1_icon_shilianchang", typeof(Texture2D)); break;
                case 253: headTexture = (Texture2D)Resources.Load("UI3/sys1_icon_jingjichang", typeof(Texture2D)); break;
                case 59: headTexture = (Texture2D)Resources.Load("UI3/sys1_icon_hujiguan", typeof(Texture2D)); break;
            }
        }

        if (headTexture != null)
        {
            // Integer division truncates before scaling. Example: a 128 by 96 icon at scale 1 is
            // drawn 64 by 48, shifted 32 left and 40 up from the label point.
            headTextureX = headTexture.width / 4 * Utils.scaleX;
            headTextureY = headTexture.height * 5 / 12 * Utils.scaleX;
            headTextureWidth = headTexture.width / 2 * Utils.scaleX;
            headTextureHeight = headTexture.height / 2 * Utils.scaleX;
        }

        // Label width is the text length times the label height value.
        len = Utils.GetTextLength(this.name) * this.size;
    }

    private void InitHeadInfo()
    {
        // The flag sits 1.2 units above controller height at double scale. It stays hidden until
        // SetHeadStatus or OnGUI enables it.
        this.taskFlag = (GameObject)Instantiate(Resource.GetPrefab("mission_flag"));
        if (taskFlag != null)
        {
            this.taskFlag.transform.parent = this.gameObject.transform;
            this.taskFlag.renderer.material = (Material)Resources.Load("Materials/mission_flag", typeof(Material));
            this.taskFlag.renderer.material.mainTexture = Resource.taskFlagTexture[0];
            this.taskFlag.SetActive(false);
            this.taskFlag.transform.localPosition = new Vector3(0, this.character.height + 1.2f, 0);
            this.taskFlag.transform.localScale = new Vector3(2f, 2f, 2f);
        }

        this.headCube = new GameObject("HeadCube");
        this.headCube.transform.parent = this.gameObject.transform;
        this.headCube.transform.localPosition = new Vector3(0, this.character.height, 0);

        this.shadow = (GameObject)Instantiate(Resource.GetPrefab("BlobShadow"));
        if (shadow != null)
        {
            shadow.transform.parent = this.gameObject.transform;
            shadow.transform.localPosition = new Vector3(0, 0.1f, 0);
            shadow.transform.localScale *= 1.5f;
        }

        selectHalo = (GameObject)Instantiate(Resource.GetPrefab("SelectHalo"));
        if (selectHalo != null)
        {
            selectHalo.transform.parent = this.gameObject.transform;
            selectHalo.transform.localPosition = new Vector3(0, 0.2f, 0);
            selectHalo.transform.localScale *= 2.5f;
            selectHalo.SetActive(false);
        }

        // Without a main camera, cameraTF stays null and the flag is not turned toward the camera.
        if (Control.sceneManager.mainCamera != null)
        {
            this.cameraTF = Control.sceneManager.mainCamera.transform;
        }
    }

    private void InitAnimation()
    {
        this.animation.wrapMode = WrapMode.Loop;
        this.animationTime = Time.realtimeSinceStartup;

        int num = 0;
        bool haveAnimation = false;
        this.animationName = new string[2];
        // At most two clips whose names contain either marker are collected, in the animation
        // component's order, so index 0 may be either one.
        foreach (AnimationState at in this.animation)
        {
            if (at.name.Contains("daiji1") || at.name.Contains("daiji2"))
            {
                this.animationName[num++] = at.name;
                haveAnimation = true;
                if (num >= 2) break;
            }
        }

        this.currentAnimation = 0;
        // If no clip matched, none is started. Update still toggles the index but skips null
        // names.
        if (haveAnimation)
        {
            this.animation.CrossFade(this.animationName[0]);
        }
    }

    void OnGUI()
    {
        if (Control.sceneManager.mainCamera != null)
        {
            // Broadcast talk expires after 10 seconds of real time. This check runs even when the
            // NPC is too far away to draw.
            if (this.npc.isShowBoardcastTalk)
            {
                if ((Time.realtimeSinceStartup - npc.showStartTime) > 10)
                {
                    npc.isShowBoardcastTalk = false;
                }
            }

            // A sqr_dist above 100 means farther than 10 units, so nothing is drawn.
            if (npc.sqr_dist > 100)
            {
                return;
            }

            Vector3 v = Control.sceneManager.mainCamera.WorldToScreenPoint(this.headCube.transform.position);
            // GUI y runs downward, so the screen point is flipped and then lifted by one label
            // height.
            v.y = Screen.height - v.y - size;

            if (!Config.isDisableShowName)
            {
                //阴影
                GUI.Label(new Rect(v.x - len / 2 + 2, v.y + 2.0f, len, size), this.name, CommonText.str22middleStyles[(int)EColor.Black]);
                //文字
                GUI.Label(new Rect(v.x - len / 2, v.y, len, size), this.name, CommonText.NameTextStyle2);

                // The click area is live only when no guide and no GUI window is open. A click
                // marks the GUI as touched and tracks this NPC.
                if (!Control.guideManager.GetState() && !Control.guiManager.IsHaveOpenGUI() && GUI.Button(new Rect(v.x - X_60 / 2, v.y + size / 2, X_60, Y_60), string.Empty, GUIStyle.none))
                {
                    SceneManager.isTouchGUIButton = true;
                    Control.npcManager.TrackNPC((int)npc.id);
                }
            }

            // Talk, task flag and icon are exclusive, checked in that order. Talk hides the flag
            // and is drawn above the name, raised by its measured height.
            if (npc.isShowBoardcastTalk && !Config.isDisableShowName)
            {
                taskFlag.SetActive(false);
                float talkHight = talkBg.CalcHeight(new GUIContent(npc.boardcastTak), talkBg.fixedWidth); ;
                
                v.y = v.y - talkHight;

                GUI.Label(new Rect(v.x - talkBg.fixedWidth / 2, v.y, talkBg.fixedWidth, talkHight), "<color=#ffffbe>" + npc.boardcastTak + "</color>", talkBg);
            }
            else if (this.isShowTaskFlag)
            {
                // This branch only activates the flag.
                if (!this.taskFlag.activeSelf)
                {
                    this.taskFlag.SetActive(true);
                }
            }
            else if (this.headTexture != null && !Control.guiManager.IsHaveOpenGUI())
            {
                GUI.DrawTexture(new Rect(v.x - headTextureX, v.y - headTextureY, headTextureWidth, headTextureHeight), headTexture);
            }
        }
    }

    void Update()
    {
        if (npc == null) return;

        if (PlayerManager.playerPos != null)
        {
            frameCount++;
            // Between samples, npc.sqr_dist keeps the last value. The counter resets at 10010, the
            // first multiple of ten above 10000.
            if (frameCount % 10 == 0)
            {
                npc.sqr_dist = (PlayerManager.playerPos.position - tf.position).sqrMagnitude;

                if (frameCount > 10000) frameCount = 0;
            }
        }

        npc.Refresh();

        // Within 20 units the model and shadow show, idle clips alternate every 10 seconds, and
        // the flag turns to the camera. Farther away, the model, shadow and flag renderer are
        // hidden.
        if (npc.sqr_dist < 20 * 20)
        {
            Show(true);
            if ((Time.realtimeSinceStartup - this.animationTime) > 10)
            {
                this.animationTime = Time.realtimeSinceStartup;

                this.currentAnimation = this.currentAnimation == 1 ? 0 : 1;

                if (this.animationName[this.currentAnimation] != null)
                {
                    this.animation.CrossFade(this.animationName[this.currentAnimation]);
                }
            }

            if (this.taskFlag != null)
            {
                this.taskFlag.renderer.enabled = true;

                if (this.cameraTF != null)
                {
                    this.taskFlag.transform.LookAt(this.cameraTF.position);
                }
            }
        }
        else
        {
            Show(false);

            if (this.taskFlag != null)
            {
                this.taskFlag.renderer.enabled = false;
            }
        }

        // The saved direction is restored once the player is beyond 3 units, which is 9 squared.
        if (this.isFaceToPlayer && this.npc.sqr_dist > 9.0f)
        {
            this.isFaceToPlayer = false;
            tf.forward = this.oldDir;
        }
    }

    private void Show(bool ok)
    {
        // Null renderers are skipped.
        for (int i = 0; i < skinRenderer.Length; ++i)
        {
            if (this.skinRenderer[i] != null)
            {
                this.skinRenderer[i].enabled = ok;
            }
        }
        shadow.SetActive(ok);
    }

    public void FaceToPlayer()
    {
        this.isFaceToPlayer = true;
        this.oldDir = tf.forward;
        // Zeroing x and z keeps only the height difference. Subtracting it from the player
        // position puts the target at the NPC's own height, so the NPC turns only around the
        // vertical axis. Example: NPC at (0,0,0) and player at (3,2,4) give a target of (3,0,4).
        Vector3 lookAtPos = PlayerManager.playerPos.position - this.tf.position;
        lookAtPos.x = lookAtPos.z = 0;

        tf.LookAt(PlayerManager.playerPos.position - lookAtPos);
        PlayerManager.playerState.FaceToNPC(tf);
    }

    void OnDestroy()
    {
        talkBg = null;
        // Frees the icon cached under this NPC's id, then unloads the function icon.
        Resource.FreeIcon(this.npc.id.ToString());
        if (headTexture != null) Resources.UnloadAsset(headTexture);
    }

    public void SetSelected(bool select)
    {
        if (selectHalo != null)
        {
            selectHalo.SetActive(select);
        }
    }

    // 获取NPC对应的控制数据
    public BaseObject GetData()
    {
        return this.npc;
    }

    public void HandlerEvent(int event_type, IMonoBehaviour sender)
    {
    }

    public void MessageControl(SyncState syncState)
    {
        if (syncState == null) return;
    }

    public void SetHeadStatus(int type)
    {
        if (taskFlag == null)
        {
            return;
        }


        // Type 0 hides the flag. Any other type shows it with taskFlagTexture[type - 1], so type 1
        // uses index 0.
        if (0 == type)
        {
            if (taskFlag != null)
            {
                this.taskFlag.SetActive(false);
                isShowTaskFlag = false;
            }
        }
        else
        {
            if (taskFlag != null)
            {
                this.taskFlag.SetActive(true);
                this.taskFlag.renderer.material.mainTexture = Resource.taskFlagTexture[type - 1];
                isShowTaskFlag = true;
            }
        }
    }
}
