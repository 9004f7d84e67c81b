/*
 * Shows a preview window in which a copy of the player's current model wears a given fashion item.
 * Init clones the model and keeps only the skinned renderers whose material names match the part
 * names reported by the clone. It gives those renderers their own materials, applies the fashion
 * model to them, and hands the clone to a ModelView that renders it into rects[47]. Action
 * advances the view while the window is focused, and ShowWindow draws its render target together
 * with the frame and the item name. The close button leads to Free, which releases the view and
 * destroys the clone.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 试穿时装界面
/// </summary>
public class TryDressFashionGUI : IGUI 
{
	private GUIResource guiRes;
	private GuiData gdata;

	private ModelView modelView;		// 模型渲染视图
	private GameObject player;			// 玩家对象

    private int iFashionType;			// 时装类型
    private string strModel;			// 模型名称
    private int iQuality;				// 品质
    private string strName;				// 时装名称

    /// <summary>
    /// Only stores the item; nothing is loaded until Init. iQuality later picks the name style, so
    /// it must be a valid index into CommonText.str18middleStyles.
    /// </summary>
    public TryDressFashionGUI(int iFashionType, string strModel, int iQuality, string strName) 
    {
        this.iFashionType = iFashionType;
        this.strModel = strModel;
        this.iQuality = iQuality;
        this.strName = strName;
    }
    /// <summary>
    /// 开启
    /// </summary>
    public void Open() 
    {
		gdata.isShow = true;
	}	
	
    /// <summary>
    /// 关闭
    /// </summary>
	public void Close() 
    {
		Free();
	}

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init() 
    {
        gdata = new GuiData();
        gdata.isShow = false;
		gdata.id = GUIDef.GUI_TryDressFashionGUI;

		guiRes = new GUIResource("TryDressFashionGUI");
		gdata.width  = guiRes.width;
		gdata.height = guiRes.height;
		gdata.x = (Screen.width  - gdata.width ) / 2;
		gdata.y = (Screen.height - gdata.height) / 2;

        List<string> list = new List<string>();

        // The call fills list with part names, which are used below to choose which renderers
        // receive the fashion.
        player = PlayerManager.playerState.CloneCurrModel(ref list);

        // Passes the ratio of the live player's real scale to the clone's own x scale, for example
        // 1.2 / 0.6 = 2, so the clone is sized relative to the player.
        ResultantManager.ZoomGameObject(player.transform, PlayerManager.player.fRealScale / player.transform.localScale.x);

        SkinnedMeshRenderer[] renderers = player.GetComponentsInChildren<SkinnedMeshRenderer>();
        if (renderers != null && renderers.Length > 0)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                // Null renderers or renderers without a material are skipped and left in the array
                // as they are.
                if (renderers[i] == null || renderers[i].material == null)
                {
                    continue;
                }

                string strMatName = renderers[i].material.name;
                bool isMatch = false;
                foreach (string strPart in list)
                {
                    // Matching is a substring test, so a part name found anywhere in the material
                    // name counts.
                    if (strMatName.Contains(strPart))
                    {
                        isMatch = true;
                        break;
                    }
                }

                if (!isMatch)
                {
                    // Unmatched entries become null in the array, so only matched renderers remain
                    // for ModifyFashionVisual below.
                    renderers[i] = null;
                }
                else
                {
                    // Gives the renderer its own Material instance, so changes made for the
                    // preview stay on the clone's renderer.
                    Material material = new Material(renderers[i].material);
                    renderers[i].material = material;
                }
            }
        }

        // Removed from the cloned object only; the live player's object is not touched.
        Object.Destroy(player.GetComponent<MilitaryState>());

        AnimationControl ac = player.GetComponent<AnimationControl>();
        // The clone's animation is set up with the player's current wing flight state and left in
        // idle.
        ac.InitAnimationData(true);
        ac.SetCurrWingAnimation(PlayerManager.playerState.IsCurrFlyWing());
        ac.DisplayIdle(false, 1);

		// rects[47] is relative to the window, so the window origin is added to get screen
		// coordinates for the ModelView.
		float x = guiRes.rects[47].x + gdata.x;
		float y = guiRes.rects[47].y + gdata.y;

        ResultantManager.ModifyFashionVisual((ExtraVisual)iFashionType, string.Empty, strModel, player, 1f, null, renderers);
        // Enlarges the clone after the fashion is applied, on top of the earlier scaling to the
        // player's size.
        ResultantManager.ZoomGameObject(player.transform, 1.5f);
		modelView = new ModelView(new Rect(x, y, guiRes.rects[47].width, guiRes.rects[47].height), player, 1.3f, ViewMode.RenderBufferMode, 0.7f);
	}
	
    /// <summary>
    /// 释放
    /// </summary>
	private void Free() 
    {
        gdata = null;
        if (guiRes != null) 
        {
            guiRes.Free();
            guiRes = null;
        }

		// The clone is destroyed only here, and only when a ModelView was created.
		if (modelView != null)
        {
            modelView.Free();
            Object.Destroy(player);
        }
	}

    /// <summary>
    /// 每帧处理
    /// </summary>
	public void Action() 
    {
        // Only a focused window updates the model view; an unfocused one keeps its last state.
        if (gdata != null  && gdata.isFocus && modelView != null) 
        {
            modelView.Update();
		}
	}
	
	/// <summary>
	/// 绘制
	/// </summary>
	public void Draw() 
    {	
        // The null check keeps Draw harmless after Free has cleared gdata.
        if (gdata != null && gdata.isShow) 
		{
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ShowWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
		}
	}

    void ShowWindow(int id) 
    {
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
        GUI.DrawTexture(guiRes.rects[43], guiRes.images[43]);
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);

        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
        GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]);

        GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
        GUI.Label(guiRes.rects[100], "时装效果", CommonText.str22middleStyles[0]);

        if (modelView != null) {
            // Show is called before the render target is drawn into the same rects[47] area that
            // placed the view.
            modelView.Show();
            if (modelView.RenderTarget) {
                GUI.DrawTexture(guiRes.rects[47], modelView.RenderTarget);
            }
        }

        GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);

        // iQuality selects the label style from the array, so an out-of-range quality would fail
        // here.
        GUI.Label(guiRes.rects[2], strName, CommonText.str18middleStyles[iQuality]);

        GUI.DrawTexture(guiRes.rects[111], guiRes.images[111]);
        GUI.DrawTexture(guiRes.rects[112], guiRes.images[112]);
        GUI.DrawTexture(guiRes.rects[113], guiRes.images[113]);
        GUI.DrawTexture(guiRes.rects[114], guiRes.images[114]);
        GUI.DrawTexture(guiRes.rects[115], guiRes.images[115]);

        GUI.DrawTexture(guiRes.rects[62], guiRes.images[62]);

        GUI.DrawTexture(guiRes.rects[117], guiRes.images[117]);
        GUI.DrawTexture(guiRes.rects[118], guiRes.images[118]);

        if (GUI.Button(guiRes.rects[13], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
		}
	}

    /// <summary>
    /// 获取当前点击的按钮
    /// </summary>
    /// <returns></returns>
    public int CurrentClickButton() 
    {
        return 0;
	}
	
	public void DrawHintBox(Rect targetposition, bool showme, HintType type) 
	{
	}

    /// <summary>
	/// 根据事件类型做出相应的处理
	/// </summary>
	/// <param name="eventType"></param>
	public void GUIEvent(int eventType) 
	{
        Control.guiManager.currentGUIStatusType = eventType;

        // 没有开启,或者没有获得焦点
        if (!gdata.isFocus || !Control.inputManager.GetState()) 
        {
            return;
        }
        Control.audioManager.PlayUISound("ui/sg_yx_dianji");

        switch (eventType)
        {
            case 0: // 关闭界面
                // Closes this window by its own id.
                Control.guiManager.CloseGUI(gdata.id);
                break;
        }
	}

    /// <summary>
    /// 获取界面数据
    /// </summary>
    /// <returns></returns>
    public GuiData GetGUIData() {
		return gdata;
	}

    /// <summary>
    /// 设置界面焦点
    /// </summary>
    /// <param name="ok"></param>
	public void SetFoucs(bool ok) {
		gdata.isFocus = ok;
	}
}
