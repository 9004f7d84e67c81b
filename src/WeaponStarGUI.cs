/*
 * Shows a window that lists the material props found in the package and lets the player feed them
 * to one weapon to raise its star level. Init builds the layout and the scroll Slide, and Open
 * fills the material list through ModifyPackage. Draw renders the window through DrawWindow. Grid
 * buttons store the clicked entry in select_material and pass an event id to GUIEvent, which opens
 * a number pad, a confirmation dialog or an info window. The nested event classes then call
 * WeaponForgeManager.UpgradeWeaponStar. Close frees the materials and the resources, so Init must
 * run again before the next Open.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WeaponStarGUI : IGUI
{

    /// <summary>
    /// Callback for the number pad that feeds part of a stack. The pad is bounded from 1 up to the
    /// count the player holds of this material.
    /// </summary>
    private class NumEvent : INumPadEvent {
        private WeaponState weapon_state;
        private WeaponMaterial material;
        public NumEvent(WeaponMaterial material,WeaponState weapon_state){
            this.material=material;
            this.weapon_state=weapon_state;
        }
        public int CalculationMax(){
            return material.curr_num;
        }
        public int CalculationMin(){
            return 1;
        }
        
        /// <summary>
        /// inputNum is cast to short before it is sent, and the final argument passed is null.
        /// </summary>
        public void ProcessOK(int inputNum){
                //发送升级消息  inputNum为数量
            WeaponForgeManager.UpgradeWeaponStar(true,
                weapon_state.weapon_data.weapon_id,
                material.guid,
                (short)inputNum,
                null);
        }
        /// <summary>
        /// Cancelling the pad sends nothing.
        /// </summary>
        public void ProcessCancel(){}
    }
    /// <summary>
    /// Callback for the "feed all" confirmation. OK sends the material's whole curr_num and closes
    /// the question window, and cancel only closes it.
    /// </summary>
    private class FeedAllQuestionEvent : IGUIEvent {
        private WeaponState weapon_state;
        private WeaponMaterial material;
        public FeedAllQuestionEvent(WeaponMaterial material,WeaponState weapon_state){
            this.material=material;
            this.weapon_state=weapon_state;
        }
        public void ProcessOK(){
            WeaponForgeManager.UpgradeWeaponStar(true,
                weapon_state.weapon_data.weapon_id,
                material.guid,
                (short)material.curr_num,
                null);
            Control.guiManager.CloseGUI(GUIDef.GUI_QuestionGUI); 
        }
        public void ProcessCancel(){
            Control.guiManager.CloseGUI(GUIDef.GUI_QuestionGUI);
        }
    }
    GUIResource guiRes;
    GuiData guiData;

    WeaponState weapon_state;
    /// <summary>
    /// Owned by this window: every entry is freed in Clear before the list is replaced or the
    /// window closes.
    /// </summary>
    List<WeaponMaterial> materials=new List<WeaponMaterial>();
    /// <summary>
    /// Set by whichever grid button was clicked last in DrawWindow and read by GUIEvent right
    /// after.
    /// </summary>
    WeaponMaterial select_material;
    /// <summary>
    /// Scrolls the material grid vertically. Its MaxLength is recomputed in ModifyPackage whenever
    /// the list changes.
    /// </summary>
    Slide slide;
    public WeaponStarGUI(WeaponState weapon){
        weapon_state=weapon;
    }

    public void Init(){
        guiRes = new GUIResource("WeaponStarGUI");
        guiData = new GuiData();
        guiData.isShow=false;
        guiData.id=GUIDef.GUI_WeaponStarGUI;
        guiData.x = (int)guiRes.ox;
        guiData.y = (int)guiRes.oy;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        // The slide area is rects[77] shifted by the window origin, which puts it in screen space.
        // DrawWindow uses the same rect unshifted, because it draws in window space.
        slide=new Slide(new Rect(guiData.x+guiRes.rects[77].x,guiData.y+guiRes.rects[77].y,guiRes.rects[77].width,guiRes.rects[77].height),Control.inputManager,-1,SlideType.UpDown);
        // Loads the quality border textures that DrawWindow indexes by prop_quality. Close
        // releases them with false.
        CommonTexture2.LoadPropsColorBGSquare(true);
    }
    public void Open(){
        ModifyPackage();
        guiData.isShow=true;
    }
    /// <summary>
    /// After this, guiData and guiRes are null. Draw tolerates that, but Open and GUIEvent would
    /// not, so Init has to be called before reuse.
    /// </summary>
    public void Close(){
        guiData.isShow=false;
        CommonTexture2.LoadPropsColorBGSquare(false);
        Clear();
        guiData=null;
        guiRes.Free();
        guiRes=null;
    }
    public void Action(){
        slide.Update();
    }
    public void Draw(){
        if (guiData!=null&&guiData.isShow){
            bool preState = GUI.enabled;
            // An unfocused window still draws but with its controls disabled. The previous
            // GUI.enabled is restored so other windows are unaffected.
            GUI.enabled = guiData.isFocus;
            GUI.Window(guiData.id,new Rect(guiData.x,guiData.y,guiData.width,guiData.height),DrawWindow,string.Empty,GUIStyle.none);
            GUI.enabled = preState;
            GUI.BringWindowToFront(guiData.id);
        }
    }
    private void DrawWindow(int id){
        GUI.DrawTexture(guiRes.rects[31],guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[32],guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33],guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34],guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35],guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36],guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37],guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38],guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39],guiRes.images[39]);

        GUI.DrawTexture(guiRes.rects[6],guiRes.images[6]);
        GUI.DrawTexture(guiRes.rects[11],guiRes.images[11]);
        GUI.DrawTexture(guiRes.rects[12],guiRes.images[12]);
        GUI.DrawTexture(guiRes.rects[13],guiRes.images[13]);
        GUI.DrawTexture(guiRes.rects[14],guiRes.images[14]);
        GUI.DrawTexture(guiRes.rects[15],guiRes.images[15]);
        GUI.DrawTexture(guiRes.rects[16],guiRes.images[16]);
        GUI.DrawTexture(guiRes.rects[17],guiRes.images[17]);
        GUI.DrawTexture(guiRes.rects[18],guiRes.images[18]);

        if (weapon_state!=null){
            GUI.Label(guiRes.rects[100],"神兵升星",CommonText.str18middleStyles[0]);
            //////////drawstarlevel////////////
            Rect r=new Rect(guiRes.rects[76]);
            
            // Centers the star row on the cell rects[81]. For example, a cell width of 30 with
            // max_star_level 5 gives (30-150)*0.5 = -60, so the 150-wide row starts 60 px left of
            // that cell and overhangs both sides equally.
            r.x=guiRes.rects[81].xMin+(guiRes.rects[81].width-(weapon_state.weapon_data.max_star_level*guiRes.rects[81].width))*0.5f;
            for (int i=0;i<weapon_state.weapon_data.max_star_level;i++){
                // Stars with an index below curr_stars use image 76, and the rest use image 79.
                // For example, 2 of 5 stars gives 2 of image 76 and 3 of image 79.
                if (weapon_state.curr_stars>i){
                    GUI.DrawTexture(r,guiRes.images[76]);
                }else{
                    GUI.DrawTexture(r,guiRes.images[79]);
                }
                r.x+=guiRes.rects[81].width;
            }
            /////////drawexpslide//////////
            GUI.DrawTexture(guiRes.rects[2],guiRes.images[2]);
            // The fill width is the bar width times curr/next exp. For example, 40/100 on a
            // 200-wide bar draws 80 px.
            GUI.DrawTexture(new Rect(guiRes.rects[1].x,guiRes.rects[1].y,guiRes.rects[1].width*((float)weapon_state.curr_star_exp/(float)weapon_state.next_star_exp),guiRes.rects[1].height),guiRes.images[1]);
            GUI.Label(guiRes.rects[19],string.Format("{0}/{1}",weapon_state.curr_star_exp,weapon_state.next_star_exp),CommonText.str18middleStyles[2]);
            ////////draw materials/////////
            if (materials.Count>0){
                GUI.BeginGroup(guiRes.rects[77]);
                // Cell rects are in window coordinates, but inside BeginGroup the origin is the
                // group corner. Subtracting rects[77] cancels that difference, and adding the
                // slide position scrolls the grid.
                Vector2 curr_offset=new Vector2(-guiRes.rects[77].x,slide.CurrSlidePos-guiRes.rects[77].y);
                Vector2 current=Vector2.zero;
                for (int i=0;i<materials.Count;i++){
                    // Five cells per row. For example, index 7 lands in column 2, row 1.
                    current.x=(i%5)*guiRes.rects[64].width;
                    current.y=(i/5)*guiRes.rects[64].height;
                    Vector2 offset=curr_offset+current;
                    //icon bgicon
                    GUI.DrawTexture(OffsetRect(guiRes.rects[63],offset),guiRes.images[63]);
                    GUI.DrawTexture(OffsetRect(guiRes.rects[63],offset),materials[i].Icon);
                    // Qualities 1 to 4 get a static border and 5 to 7 a flashing one. Quality 0 or
                    // above 7 gets no border.
                    if (materials[i].prop_quality>0&&materials[i].prop_quality<=7){
                        if (materials[i].prop_quality<5){
                            GUI.DrawTexture(OffsetRect(guiRes.rects[63],offset),CommonTexture2.PropsColorBGSquare[materials[i].prop_quality]);
                        }else{
                            Graphics.DrawFlashTexture(OffsetRect(guiRes.rects[63],offset),CommonTexture2.PropsColorBGSquare[materials[i].prop_quality]);
                        }
                    }
                    // Clicks count only when slide.IsClick holds, so a button does not fire unless
                    // the Slide reports a click.
                    if (GUI.Button(OffsetRect(guiRes.rects[63],offset),string.Empty,CommonStyle.rectEmptyButtonStyle)&&slide.IsClick){
                        select_material=materials[i];
                        GUIEvent(GUIEventType.UPGRADESTAR_ROLEINFO);
                    }
                    //num
                    GUI.Label(OffsetRect(guiRes.rects[78],offset),materials[i].curr_num.ToString(),CommonText.str16rightStyles[3]);
                    //name bg
                    GUI.DrawTexture(OffsetRect(guiRes.rects[126],offset),guiRes.images[126]);
                    // prop_quality indexes the style array directly, so it must stay within that
                    // array's range.
                    GUI.Label(OffsetRect(guiRes.rects[4],offset),materials[i].prop_name,CommonText.str14middleStyles[materials[i].prop_quality]);
                    if (GUI.Button(OffsetRect(guiRes.rects[50],offset),"喂养",CommonStyle.buttonStyle2)&&slide.IsClick){
                        select_material=materials[i];
                        GUIEvent(GUIEventType.UPGRADESTAR_ONE);
                    }
                    if (GUI.Button(OffsetRect(guiRes.rects[5],offset),"全部喂养",CommonStyle.buttonStyle2)&&slide.IsClick){
                        select_material=materials[i];
                        GUIEvent(GUIEventType.UPGRADESTAR_ALL);
                    }
                }
                GUI.EndGroup();
            }else{
                GUI.Label(guiRes.rects[77],"没有可用于升星的材料",CommonText.str18middleStyles[14]);
            }
        }
        if (GUI.Button(guiRes.rects[42],string.Empty,CommonStyle.closeButtonStyle2)){
            GUIEvent(GUIEventType.CLOSEGUI);
        }
    }
    private Rect OffsetRect(Rect rect,Vector2 pos){
        return new Rect(rect.x+pos.x,rect.y+pos.y,rect.width,rect.height);
    }
    /// <summary>
    /// No button is reported as clicked through this method.
    /// </summary>
    public int CurrentClickButton(){
        return -1;
    }

    private void Clear(){
        for (int i=0;i<materials.Count;i++){
            materials[i].Free();
        }
        materials.Clear();
    }
    /// <summary>
    /// The new list is built and sorted by prop_id before the old one is freed, so materials is
    /// never left half-filled. MaxLength is the row count times the cell height. For example, 11
    /// materials gives CeilToInt(11/5)=3 rows.
    /// </summary>
    public void ModifyPackage(){
        List<WeaponMaterial> tmp_materials=new List<WeaponMaterial>();
        List<Props> tmps=Control.packageManager.GetPropsWithType(PackageManager.iEnumBigType[3],PackageManager.iEnumDebris[14],0);
        // A null or empty query result leaves an empty list, and DrawWindow then shows its "no
        // materials" label.
        if (tmps!=null&&tmps.Count>0){
            for(int i=0;i<tmps.Count;i++){
                WeaponMaterial material=new WeaponMaterial();
                material.guid=tmps[i].id;
                material.prop_id=tmps[i].iPropsId;
                material.curr_num=tmps[i].iCurStack;
                material.prop_icon=tmps[i].strPictureName;
                material.prop_name=tmps[i].strName;
                material.prop_quality=(byte)tmps[i].iQuality;
                material.LoadIcon();
                tmp_materials.Add(material);
            }
        }
        tmp_materials.Sort(delegate(WeaponMaterial item1, WeaponMaterial item2) {
            return item1.prop_id.CompareTo(item2.prop_id);
        });
        Clear();
        materials=tmp_materials;
        // With no materials, MaxLength becomes 0.
        slide.MaxLength=Mathf.CeilToInt((float)materials.Count/5)*guiRes.rects[64].height;
    }
    public void DrawHintBox(Rect targetposition,bool showme,HintType type){
    }
    public GuiData GetGUIData(){
        return guiData;
    }
    public void GUIEvent(int eventType){
        // Events are dropped while the window is unfocused or the input manager's state is false.
        // Closing the window is gated the same way.
        if (!guiData.isFocus||!Control.inputManager.GetState()){
            return;
        }
        // Set on every accepted event, before the switch.
        SceneManager.isTouchGUIButton=true;
        switch (eventType){
            case GUIEventType.CLOSEGUI:{
                Control.guiManager.CloseGUI(this);
                break;
            }
            case GUIEventType.UPGRADESTAR_ONE:{
                // The pad receives the current select_material and weapon_state, so it keeps
                // working on them even if the selection changes afterwards.
                Control.guiManager.OpenGUI(new NumberPadGUI(new NumEvent(select_material,weapon_state),"输入喂养数量"));
                break;
            }
            case GUIEventType.UPGRADESTAR_ALL:{
                if (select_material!=null&&weapon_state!=null){
                    // The material name is wrapped in a rich-text color tag taken from textColors
                    // at the material's quality, then placed into the question with the stack
                    // count.
                    string color_str=string.Format("<color={0}>"+select_material.prop_name+"</color>",
                                                   Utils.ColorToHex(CommonText.textColors[select_material.prop_quality]));
                    string question_str=string.Format("确定消耗{0}个[{1}]来喂养神兵?",
                                                      select_material.curr_num,color_str); 
                    Control.guiManager.OpenGUI(new QuestionGUI(question_str,new FeedAllQuestionEvent(select_material,weapon_state)));
                }
                break;
            }
            case GUIEventType.UPGRADESTAR_ROLEINFO:{
                if (select_material!=null){
                    // Opens the props info window for the selected material's guid.
                    Control.guiManager.OpenGUI(new PropsInfoGUI(select_material.guid,-1,false));
                }
                break;
            }
        }
    }
    public void SetFoucs(bool ok){
        // The assignment chain gives the Slide and the window the same focus state, so scrolling
        // stops while another window has focus.
        slide.Enable=guiData.isFocus=ok;
    }
}
