/*
 * A Unity immediate-mode window that lists grab bags, lets the player buy bundles from them, and
 * then shows the items received in an animated grid. The constructor picks bags from
 * GrabBagManager.GrabBagTable, Init builds the layout and one vertical Slide per bag, and
 * DrawWindow renders either the shop view (prop_to_show null) or the result view. Every button
 * routes through GUIEvent, which sends purchase requests to GrabBagManager or closes, clears or
 * opens item info. ShowProps switches to the result view and creates one tinted material per item,
 * which Action pulses each frame; Clear releases them and returns to the shop view.
 */
using UnityEngine;
using System.Collections.Generic;

public class GrabBagGUI : IGUI
{
    private GUIResource guiRes;
    private GuiData guiData;
    /// <summary>
    /// Holds bags in constructor argument order, keeping only ids found in the table.
    /// </summary>
    private List<GrabBag> bags = new List<GrabBag>();
    /// <summary>
    /// One slide per bag, indexed like bags; built in Init, so Action throws if it runs before
    /// Init.
    /// </summary>
    private Slide[] bundle_slide;
    /// <summary>
    /// Time.time when ShowProps ran; the base for each item's staggered pop-in.
    /// </summary>
    private float start_time;
    /// <summary>
    /// Parallel to prop_to_show: materials[j] is the backdrop drawn behind prop_to_show[j]. They
    /// are created in ShowProps and destroyed in Clear.
    /// </summary>
    private List<Material> materials = new List<Material>();
    /// <summary>
    /// Non-null switches DrawWindow to the result view.
    /// </summary>
    private List<WeaponMaterial> prop_to_show;
    private int col;
    private int row;
    /// <summary>
    /// Bag and bundle of the last purchase; "buy again" in the result view reuses them.
    /// </summary>
    private GrabBag select_bag;
    private GrabBag.Bundle select_bundle;
    /// <summary>
    /// -1 means no item clicked; Clear does not reset it.
    /// </summary>
    private int select_prop_id = -1;

    /// <summary>
    /// Unknown type ids are skipped silently; a repeated id adds the same bag twice.
    /// </summary>
    public GrabBagGUI(params int[] bags_type)
    {
        for (int i = 0; i < bags_type.Length; i++)
        {
            if (GrabBagManager.GrabBagTable.ContainsKey(bags_type[i]))
            {
                bags.Add(GrabBagManager.GrabBagTable[bags_type[i]]);
            }
        }
    }

    public void Init()
    {
        guiRes = new GUIResource("GrabBagGUI", true, -1, -1);
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_GrabBagGUI;
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        Vector2 offset = Vector2.zero;
        // rects[20] is one bag column's bundle list in window coordinates; each slide is shifted
        // by rects[69].width, the same column spacing DrawWindow uses.
        Rect scroll_rect = new Rect(guiData.x + guiRes.rects[20].x, guiData.y + guiRes.rects[20].y, guiRes.rects[20].width, guiRes.rects[20].height);
        bundle_slide = new Slide[bags.Count];
        for (int i = 0; i < bundle_slide.Length; i++)
        {
            // The slide step is rects[21].height, one bundle row.
            bundle_slide[i] = new Slide(OffsetRect(scroll_rect, offset), Control.inputManager, guiRes.rects[21].height,SlideType.UpDown,1000);
            offset.x += guiRes.rects[69].width;
        }
    }

    public void Open()
    {
        guiData.isShow = true;
    }

    public void Close()
    {
        guiData.isShow = false;
        Clear();
    }

    public void Action()
    {
       
        for (int i = 0; i < bundle_slide.Length; i++)
        {
            bundle_slide[i].Update();
        }
        for (int i = 0; i < materials.Count;i++ )
        {
            Material m = materials[i];
            Color color = m.GetColor("_TintColor");
            // The sine term spans -1..1, so alpha runs from 0.6 to 1.4. For example, Time.time + i
            // = 0.5 gives about 1.4, and 1.5 gives about 0.6. Adding i offsets each item's phase
            // so the items do not pulse together.
            color.a = (Mathf.Sin((Time.time + i) * 3.14f) + 1) * 0.4f + 0.6f;
            m.SetColor("_TintColor", color);
        }
    }

    public void Draw()
    {
        if (guiData == null || !guiData.isShow)
            return;
        // Controls are disabled while the window lacks focus, and the previous GUI.enabled is
        // restored afterwards.
        bool state = GUI.enabled;
        GUI.enabled = guiData.isFocus;
        GUI.Window(guiData.id,new Rect(guiData.x,guiData.y,guiData.width,guiData.height),DrawWindow,string.Empty,GUIStyle.none);
        GUI.enabled = state;
        // Runs every frame, keeping this window above the others.
        GUI.BringWindowToFront(guiData.id);
    }

    void DrawWindow(int id)
    {
        // Frame pieces 31 to 39 are drawn in both views.
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        // Shop view: the title, the player's three balances, then one column per bag.
        if (prop_to_show == null)
        {
            GUI.DrawTexture(guiRes.rects[66], guiRes.images[66]);
            GUI.Label(guiRes.rects[26], "乾坤袋", CommonText.str22middleStyles[0]);
            GUI.DrawTexture(guiRes.rects[24], guiRes.images[9]);
            GUI.DrawTexture(guiRes.rects[25], guiRes.images[10]);
            GUI.Label(guiRes.rects[27], PlayerManager.player.iGold.ToString(), CommonText.str18rightStyles[2]);
            GUI.DrawTexture(guiRes.rects[28], guiRes.images[9]);
            GUI.DrawTexture(guiRes.rects[29], guiRes.images[23]);
            GUI.Label(guiRes.rects[30], PlayerManager.player.iIngot.ToString(), CommonText.str18rightStyles[2]);
            GUI.DrawTexture(guiRes.rects[40], guiRes.images[9]);
            GUI.DrawTexture(guiRes.rects[41], guiRes.images[3]);
            GUI.Label(guiRes.rects[43], PlayerManager.player.iYinPiao.ToString(), CommonText.str18rightStyles[2]);
            // Starts pos at minus the group origin, so rects laid out in window coordinates become
            // relative to the group. Each bag then moves pos.x one column to the right.
            Vector2 pos = new Vector2(-guiRes.rects[22].x, -guiRes.rects[22].y);
            GUI.BeginGroup(guiRes.rects[22]);
            for (int i = 0; i < bags.Count; i++)
            {
                GrabBag bag = bags[i];
                GUI.DrawTexture(OffsetRect(guiRes.rects[6],pos), guiRes.images[6]);
                GUI.Label(OffsetRect(guiRes.rects[1], pos), bag.name, CommonText.str18middleStyles[(int)bag.quality]);

                // This nested group clips the current column's bundle list to the rects[20] area.
                GUI.BeginGroup(OffsetRect(guiRes.rects[20], pos));
                Vector2 bundle_pos = new Vector2(-guiRes.rects[20].x, -guiRes.rects[20].y);
                foreach (GrabBag.Bundle bundle in bag.bundles)
                {
                    // The price is shown only when no free grab is usable now: none remain, or a
                    // cooldown is running.
                    if (bundle.free_grab_remain <= 0 || bundle.free_timer > 0)
                    {
                        GUI.DrawTexture(OffsetRect(guiRes.rects[9], bundle_pos), guiRes.images[9]);
                        switch (bundle.cost_type)
                        {
                            case (int)PlayerManager.EnumPlayerValue.Huangjin:
                                GUI.DrawTexture(OffsetRect(guiRes.rects[3],bundle_pos), guiRes.images[10]);
                                break;
                            case (int)PlayerManager.EnumPlayerValue.JinYuanBao:
                                GUI.DrawTexture(OffsetRect(guiRes.rects[3], bundle_pos),guiRes.images[3]);
                                break;
                            case (int)PlayerManager.EnumPlayerValue.YinYuanBao:
                                GUI.DrawTexture(OffsetRect(guiRes.rects[3], bundle_pos), guiRes.images[23]);
                                break;
                        }
                        if (bundle.discount < 1)
                        {
                            // discount is a fraction of the full price, shown times ten, so 0.8
                            // displays as 8.
                            GUI.Label(OffsetRect(guiRes.rects[4],bundle_pos), string.Format(bundle.cost_value.ToString()+ "<color=red>({0}折)</color>", bundle.discount*10), CommonText.str16rightStyles[2]);
                        }
                        else
                        {
                            GUI.Label(OffsetRect(guiRes.rects[4], bundle_pos), bundle.cost_value.ToString(), CommonText.str16rightStyles[2]);
                        }
                    }
                    string desc = bundle.desc;
                    // The description gains a line with either the countdown to the next free grab
                    // or a "free now" note, plus the remaining free count.
                    if (bundle.free_grab_remain > 0)
                    {
                        if (bundle.free_timer > 0)
                        {

                            desc += string.Format("\n<color=#ffff00ff>{0}后免费</color><color=#00ff00ff>(剩余{1}次)</color>", Utils.TimeFormate(bundle.free_timer, false), bundle.free_grab_remain);
                        }
                        else
                        {
                            desc += string.Format("\n<color=#ffff00ff>本次免费</color><color=#00ff00ff>(剩余{0}次)</color>", bundle.free_grab_remain);
                        }
                    }
                    GUI.Label(OffsetRect(guiRes.rects[5], bundle_pos), desc,CommonText.str16middleStyles[2]);
                    // The label shows bundle.count. A click records this bag and bundle, then
                    // requests the purchase through event 1.
                    if (GUI.Button(OffsetRect(guiRes.rects[8], bundle_pos), string.Format("买{0}个", bundle.count), CommonStyle.buttonGreenStyle2) && prop_to_show == null)
                    {
                        select_bag = bag;
                        select_bundle = bundle;
                        GUIEvent(1);
                    }
                    // Bundle rows stack at the same height as the slide step.
                    bundle_pos.y += guiRes.rects[21].height;
                }
                GUI.EndGroup();
                GUI.DrawTexture(OffsetRect(guiRes.rects[11], pos), guiRes.images[11]);
                GUI.DrawTexture(OffsetRect(guiRes.rects[12], pos), guiRes.images[12]);
                GUI.DrawTexture(OffsetRect(guiRes.rects[13], pos), guiRes.images[13]);
                GUI.DrawTexture(OffsetRect(guiRes.rects[14], pos), guiRes.images[14]);
                GUI.DrawTexture(OffsetRect(guiRes.rects[15], pos), guiRes.images[15]);
                GUI.DrawTexture(OffsetRect(guiRes.rects[16], pos), guiRes.images[16]);
                GUI.DrawTexture(OffsetRect(guiRes.rects[17], pos), guiRes.images[17]);
                GUI.DrawTexture(OffsetRect(guiRes.rects[18], pos), guiRes.images[18]);
                pos.x += guiRes.rects[69].width;
            }
            GUI.EndGroup();
        }
        else
        {
            // Result view: first a dim overlay at 0.8 alpha, then the color is restored so later
            // draws aren't tinted.
            Color old_color = GUI.color;
            GUI.color = new Color(1, 1, 1, 0.8f);
            GUI.DrawTexture(guiRes.rects[31], FadeInOut.fadeOutTexture);
            GUI.color = old_color;
            GUI.Label(guiRes.rects[44], string.Format("{0}成功,赠送:",select_bag.name), CommonText.str18middleStyles[2]);
            // Centers the rows vertically on rects[7]'s position. For row=2 and a height of 100,
            // the total is 200, so y starts at -50 and the next row sits at 50.
            float height = row * guiRes.rects[7].height;
            float y = -(height - guiRes.rects[7].height) * 0.5f;
            float width;
            float x;
            int j = 0;
            for (int i = 0; i < row; i++)
            {
                // The last row may be shorter. With 11 items, row=2 and col=6, so the rows hold 6
                // and 5 items.
                int size = Mathf.Min(col, prop_to_show.Count - j);
                width = size * guiRes.rects[7].width;
                // Each row is centered horizontally the same way, using its own size.
                x = -(width - guiRes.rects[7].width) * 0.5f;
                for (int k = 0; k < size;k++ )
                {
                    // Each item starts 0.3 s after the previous one; diff runs 0..1 into the
                    // bounce ease. At 1 the animation is done, and the name plate appears below.
                    float diff = Mathf.Clamp(Time.time - start_time - j * 0.3f, 0f, 1f);
                    float scale = Utils.TweenBounceEaseOut(diff);
                    Vector2 offset = new Vector2(x, y);
                    // Draws the pulsing backdrop with materials[j], which relies on materials and
                    // prop_to_show having the same length.
                    Graphics.DrawTexture(ScaleRect(OffsetRect(guiRes.rects[138],offset),scale),guiRes.images[138], materials[j]);
                    GUI.DrawTexture(ScaleRect(OffsetRect(guiRes.rects[56],offset),scale), prop_to_show[j].Icon);
                    // An invisible button over the icon opens item info through event 3.
                    if (GUI.Button(ScaleRect(OffsetRect(guiRes.rects[56], offset), scale), string.Empty, CommonStyle.rectEmptyButtonStyle))
                    {
                        select_prop_id = prop_to_show[j].prop_id;
                        GUIEvent(3);
                    }

                    if (diff == 1)
                    {
                        GUI.DrawTexture(OffsetRect(guiRes.rects[126], offset), guiRes.images[126]);
                        GUI.Label(OffsetRect(guiRes.rects[2], offset), prop_to_show[j].prop_name, CommonText.str16middleStyles[(int)prop_to_show[j].prop_quality]);
                    }
                    x += guiRes.rects[7].width;
                    j++;
                }
                y += guiRes.rects[7].height;
            }
            // Recomputes the remaining cooldown from the stored snapshot: free_timer_remain minus
            // seconds elapsed since get_data_time, floored at 0. For example, 60 remaining,
            // fetched 45 s ago, gives 15.
            int free_timer = Mathf.Max(0, select_bundle.free_timer_remain - (int)(Time.time - select_bundle.get_data_time));
            if (select_bundle.free_grab_remain <= 0 || free_timer>0)
            {
                GUI.DrawTexture(guiRes.rects[50], guiRes.images[9]);
                switch (select_bundle.cost_type)
                {
                    case (int)PlayerManager.EnumPlayerValue.Huangjin:
                        GUI.DrawTexture(guiRes.rects[51], guiRes.images[10]);
                        break;
                    case (int)PlayerManager.EnumPlayerValue.JinYuanBao:
                        GUI.DrawTexture(guiRes.rects[51], guiRes.images[3]);
                        break;
                    case (int)PlayerManager.EnumPlayerValue.YinYuanBao:
                        GUI.DrawTexture(guiRes.rects[51], guiRes.images[23]);
                        break;
                }
                if (select_bundle.discount < 1)
                {
                    GUI.Label(guiRes.rects[61], string.Format(select_bundle.cost_value.ToString() + "<color=red>({0}折)</color>", select_bundle.discount * 10), CommonText.str16rightStyles[2]);
                }
                else
                {
                    GUI.Label(guiRes.rects[61], select_bundle.cost_value.ToString(), CommonText.str16rightStyles[2]);
                }
            }
            else
            {
                GUI.Label(guiRes.rects[61], string.Format("本次免费<color=#00ff00ff>(剩余{0}次)</color>",select_bundle.free_grab_remain), CommonText.str16rightStyles[2]);
            }
            // Buys the same bundle again; the result view stays up until new items replace it.
            if (GUI.Button(guiRes.rects[62], string.Format("再买{0}个", select_bundle.count), CommonStyle.buttonGreenStyle2))
            {
                GUIEvent(1);
            }
            // Confirm clears the results through event 2 and returns to the shop view.
            if (GUI.Button(guiRes.rects[64], "确定", CommonStyle.buttonStyle2))
            {
                GUIEvent(2);
            }
        }

        // The close button exists in both views.
        if (GUI.Button(guiRes.rects[42], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
        }
    }

    /// <summary>
    /// A null list is ignored and leaves the current view as it is. Otherwise Clear first releases
    /// the previous materials and items, then lays out the grid and creates one material per item.
    /// </summary>
    public void ShowProps(List<WeaponMaterial> props,GrabBag bag,GrabBag.Bundle bundle)
    {
        if (props == null)
            return;
        Clear();
        // row = max((n+1)/5, 1) with integer division: 4 items give 1 row, 9 give 2, and 14 give
        // 3.
        row = Mathf.Max((props.Count + 1) / 5, 1);
        // col is at least ceil(n/row), so every item fits. With 9 items and 2 rows, both terms
        // give 5.
        col = Mathf.Max((props.Count + 1) / row, (props.Count + row - 1) / row);
        select_bag = bag;
        select_bundle = bundle;
        for (int i = 0; i < props.Count; i++)
        {
            Material m = new Material(Shader.Find("TalraLia/UI Effect/Alpha Blended"));
            m.mainTexture = props[i].Icon;
            // The tint comes from the item's quality; the index is clamped to 0..14 to stay inside
            // the colour table.
            m.SetColor("_TintColor", CommonText.textColors[Mathf.Clamp((int)props[i].prop_quality, 0, 14)]);
            materials.Add(m);
        }
        prop_to_show = props;
        // Resets the pop-in clock so the animation starts from the first item.
        start_time = Time.time;

        Control.audioManager.PlayUISound("ui/sg_yx_chenggong", false);
    }

    Rect OffsetRect(Rect rect,Vector2 pos)
    {
        return new Rect(rect.x+pos.x,rect.y+pos.y,rect.width,rect.height);
    }


    /// <summary>
    /// Scales about the rect's center: a 100-wide rect at x=0 scaled by 0.5 becomes 50 wide at
    /// x=25.
    /// </summary>
    Rect ScaleRect(Rect rect,float scale)
    {
        float width = rect.width * scale;
        float heigth = rect.height * scale;
        return new Rect(rect.x - (width - rect.width) * 0.5f, rect.y - (heigth - rect.height) * 0.5f, width, heigth);
    }

    /// <summary>
    /// Always returns -1.
    /// </summary>
    public int CurrentClickButton()
    {
        return -1;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
        
    }

    public GuiData GetGUIData()
    {
        return guiData;
    }

    /// <summary>
    /// Ignored unless the window has focus and the input manager reports true. Otherwise it sets
    /// SceneManager.isTouchGUIButton, then handles events 0 (close), 1 (buy), 2 (confirm) and 3
    /// (item info).
    /// </summary>
    public void GUIEvent(int eventType)
    {
        if (!guiData.isFocus || !Control.inputManager.GetState())
            return;
        SceneManager.isTouchGUIButton = true;
        switch (eventType)
        {
            case 0:
                Control.guiManager.CloseGUI(this);
                break;
            case 1:
                // With no selection it returns, with the touch flag already set.
                if (select_bundle == null || select_bag == null)
                    return;
                bool free = false;
                // A grab is free only when free grabs remain and the cooldown, recomputed as in
                // DrawWindow, has elapsed.
                if (select_bundle.free_grab_remain > 0)
                {
                    int free_timer = Mathf.Max(0, select_bundle.free_timer_remain - (int)(Time.time - select_bundle.get_data_time));
                    if (free_timer <= 0)
                    {
                        free = true;
                    }
                }
                // Only sends the request; this method does not change the view.
                GrabBagManager.GrabBag(true, select_bag.type, select_bundle.count,free, null);
                break;
            case 2:
                Clear();
                break;
            case 3:
                if (select_prop_id != -1)
                {
                    Control.guiManager.OpenGUI(new PropsInfoGUI(select_prop_id, false));
                }
                break;
        }
    }

    /// <summary>
    /// Resets the grid and selection, destroys every material, frees each shown item, and nulls
    /// prop_to_show so DrawWindow shows the shop again. It leaves select_prop_id and start_time
    /// unchanged.
    /// </summary>
    void Clear()
    {
        row = 0;
        col = 0;
        select_bag = null;
        select_bundle = null;
        foreach (var m in materials)
        {
            // These materials were created with new in ShowProps, so they are destroyed
            // explicitly.
            Object.DestroyImmediate(m);
        }
        materials.Clear();
        if (prop_to_show != null)
        {
            foreach (var prop in prop_to_show)
            {
                prop.Free();
            }
            prop_to_show = null;
        }
    }

    /// <summary>
    /// Sets the focus flag that Draw and GUIEvent both read.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
    }
}
