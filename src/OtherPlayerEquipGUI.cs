/*
 * Shows a read-only panel with another player's equipment, two fashion slots, up to eight
 * secondary generals and a large portrait, all read from the static fields on PlayerManager. Init
 * builds the layout and loads shared textures, and Open makes the panel visible. Each frame,
 * Action moves a highlight shader and Draw lays out every slot, loading icons lazily into the item
 * objects themselves. A click records the slot index and goes to GUIEvent, which opens a detail or
 * sub-window. Close runs Free, which releases the icons and clears the shared PlayerManager data,
 * so that data must be loaded again before the panel is next shown.
 */
using System;
using UnityEngine;

public class OtherPlayerEquipGUI : IGUI {
   private GUIResource guiRes = null;
   private GuiData gdata = null;

   private int startX = 0;
   private int startY = 0;
   /// <summary>
   /// Slot indexes recorded by the click handlers in ShowWindow just before they call GUIEvent,
   /// which reads them straight away to pick the item.
   /// </summary>
   private int iSelectPosition = 0;
   private int iSelectGeneral = 0;
   private int iSelectFashionIndex = 0;
   private Texture2D RoleBigPicture = null;
   /// <summary>
   /// Indexed by equipment slot, the same index as PlayerManager.otherPlayerEquip; Init fills it
   /// from layout entries that are not in slot order.
   /// </summary>
   private Rect[] PositionRects = null;
   private Rect[] FashionRects = null;
   private Rect[] GeneralRects = null;
   private Rect[] GeneralLevelsRects = null;

   /// <summary>
   /// Only stores the window origin; Init must run before Open, Draw or SetFoucs, because gdata and
   /// guiRes are created there.
   /// </summary>
   public OtherPlayerEquipGUI(int x, int y) {
      this.startX = x;
      this.startY = y;
   }

   public void Open() {
      this.gdata.isShow = true;
   }



   /// <summary>
   /// Free also clears PlayerManager's other-player data, so a new Init and fresh data are needed
   /// before the panel can be shown again.
   /// </summary>
   public void Close() {
      this.Free();
   }

   public void Init() {
      gdata = new GuiData();
      gdata.isShow = false;
      gdata.id = GUIDef.GUI_OtherPlayerEquipGUI;
      guiRes = new GUIResource("OtherPlayerEquipGUI", true, startX, startY);
      gdata.x = (int)guiRes.ox;
      gdata.y = (int)guiRes.oy;
      gdata.width = guiRes.width;
      gdata.height = guiRes.height;

      // Slot i of otherPlayerEquip is drawn at PositionRects[i], so that array may hold at most
      // eight entries. For example, slot 0 uses layout rect 16 and slot 1 uses rect 22.
      PositionRects = new Rect[8];
      PositionRects[0] = guiRes.rects[16];
      PositionRects[1] = guiRes.rects[22];
      PositionRects[2] = guiRes.rects[15];
      PositionRects[3] = guiRes.rects[20];
      PositionRects[4] = guiRes.rects[17];
      PositionRects[5] = guiRes.rects[21];
      PositionRects[6] = guiRes.rects[18];
      PositionRects[7] = guiRes.rects[19];

      FashionRects = new Rect[2];
      FashionRects[0] = guiRes.rects[37];
      FashionRects[1] = guiRes.rects[38];

      // Lays out a grid of N columns and M/N rows, stepped by the size of rect 12. For i = 5 the
      // column is 5 % 4 = 1 and the row is (5 - 1) / 4 = 1, so rect 1 and rect 36 each shift one
      // cell right and one cell down.
      int M = 8;
      int N = 4;
      GeneralRects = new Rect[M];
      GeneralLevelsRects = new Rect[M];
      for (int i = 0; i < M; i ++) {
         float X = (i % N) * guiRes.rects[12].width;
         float Y = ((i - (i % N)) / N) * guiRes.rects[12].height;
         GeneralRects[i] = new Rect(guiRes.rects[1].x + X, guiRes.rects[1].y + Y, guiRes.rects[1].width, guiRes.rects[1].height);
         GeneralLevelsRects[i] = new Rect(guiRes.rects[36].x + X, guiRes.rects[36].y + Y, guiRes.rects[36].width, guiRes.rects[36].height);
      }

      // These loads are matched by the same three calls with false in Free.
      CommonTexture2.LoadPropsColorBGSquare(true);
      CommonTexture2.LoadPropsBGLockSquare(true);
      CommonTexture2.LoadPropsBGSquare(true);

      // The portrait is fetched only if otherPlayerAttr is already set when Init runs; Free
      // releases it under the same icon name.
      if (PlayerManager.otherPlayerAttr != null && RoleBigPicture == null) {
         RoleBigPicture = Resource.GetIcon(PlayerManager.otherPlayerAttr.strIcon + "_big");
      }
   }

   private void Free() {
      this.gdata = null;
      if (this.guiRes != null) {
         this.guiRes.Free();
         this.guiRes = null;
      }
      CommonTexture2.LoadPropsColorBGSquare(false);
      CommonTexture2.LoadPropsBGLockSquare(false);
      CommonTexture2.LoadPropsBGSquare(false);

      PositionRects = null;
      GeneralRects = null;
      GeneralLevelsRects = null;

      // The highlight material is created lazily in Action, so it exists only if Action ran at
      // least once.
      if (null != material) {
         MonoBehaviour.DestroyImmediate(material);
      }

      // Icons loaded lazily by ShowWindow are released by the name each item carries, and the
      // cached texture is cleared before the array is dropped.
      if (PlayerManager.otherPlayerEquip != null) {
         for (int i = 0; i < PlayerManager.otherPlayerEquip.Length; i ++) {
            if (PlayerManager.otherPlayerEquip[i] != null && PlayerManager.otherPlayerEquip[i].texPicture != null) {
               Resource.FreeIcon(PlayerManager.otherPlayerEquip[i].strPictureName);
               PlayerManager.otherPlayerEquip[i].texPicture = null;
            }
         }
         PlayerManager.otherPlayerEquip = null;
      }

      if (PlayerManager.otherPlayerFashionDress != null) {
         for (int i = 0; i < PlayerManager.otherPlayerFashionDress.Length; i ++) {
            if (PlayerManager.otherPlayerFashionDress[i] != null && PlayerManager.otherPlayerFashionDress[i].texPicture != null) {
               Resource.FreeIcon(PlayerManager.otherPlayerFashionDress[i].strPictureName);
               PlayerManager.otherPlayerFashionDress[i].texPicture = null;
            }
         }
      }

      // otherPlayerAttr is nulled only after its icon name has been used.
      if (PlayerManager.otherPlayerAttr != null) {
         Resource.FreeIcon(PlayerManager.otherPlayerAttr.strIcon + "_big");
      }
      RoleBigPicture = null;
      PlayerManager.otherPlayerAttr = null;

      if (PlayerManager.otherPlayerSecondGeneral != null) {
         for (int i = 0; i < PlayerManager.otherPlayerSecondGeneral.Length; i ++) {
            if (PlayerManager.otherPlayerSecondGeneral[i] != null && PlayerManager.otherPlayerSecondGeneral[i].texPicture != null) {
               Resource.FreeIcon(PlayerManager.otherPlayerSecondGeneral[i].strPictureName);
               PlayerManager.otherPlayerSecondGeneral[i].texPicture = null;
            }            
         }
         PlayerManager.otherPlayerSecondGeneral = null;
      }
   }

   private Material material;
   /// <summary>
   /// The first call only builds the highlight material, and each later call moves _LightPos with
   /// Time.time. The sweep therefore advances half a unit per second, for example 5.0 at 10
   /// seconds.
   /// </summary>
   public void Action() {
      if (material == null) {
         material = new Material(Shader.Find("TalraLia/UI Effect/HighLight"));
         material.SetFloat("_LightWidth", 0.1f);
         material.SetFloat("_LightPower", 1.5f);
         material.SetFloat("_LightAngel", 0.785f);
      } else{
         material.SetFloat("_LightPos", Time.time * 0.5f);
      }
   }

   public void Draw() {
      // gdata is null after Close, so this check keeps a closed panel from drawing.
      if (this.gdata != null && this.gdata.isShow) {
         this.ShowWindow();
      }
   }

   private void ShowWindow() {
      //background
      GUI.DrawTexture(new Rect(this.gdata.x, this.gdata.y, this.gdata.width, this.gdata.height), Resource.uibgTexture[(int)labBGTexture.mainborder]);
      //基本信息背景
      GUI.DrawTexture(guiRes.rects[48], Resource.uibgTexture[(int)labBGTexture.infoborder]);
      //close
      GUI.DrawTexture(guiRes.rects[14], guiRes.images[14]);         
      //role
      GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
      GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
      GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
      GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
      GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
      GUI.DrawTexture(guiRes.rects[41], guiRes.images[14]);
      GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
      GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);

      if (RoleBigPicture != null) {
         GUI.DrawTexture(guiRes.rects[47], RoleBigPicture);
      }
      GUI.DrawTexture(guiRes.rects[25], guiRes.images[25]);
      // The name is read without a null check, so otherPlayerAttr has to be set for as long as the
      // panel is shown.
      GUI.Label(guiRes.rects[27], "" + PlayerManager.otherPlayerAttr.strName, CommonText.str18middleStyles[(int)Quality.white]);
      if (PlayerManager.otherPlayerAttr.strGuildName != null && PlayerManager.otherPlayerAttr.strGuildName.Length > 0) {
         GUI.DrawTexture(guiRes.rects[44], guiRes.images[44]);
         GUI.Label(guiRes.rects[49], "" + PlayerManager.otherPlayerAttr.strGuildName, CommonText.str18middleStyles[(int)Quality.white]);
      }

      GUI.DrawTexture(guiRes.rects[15], guiRes.images[15]);
      GUI.DrawTexture(guiRes.rects[16], guiRes.images[16]);
      GUI.DrawTexture(guiRes.rects[17], guiRes.images[17]);
      GUI.DrawTexture(guiRes.rects[18], guiRes.images[18]);
      GUI.DrawTexture(guiRes.rects[19], guiRes.images[19]);
      GUI.DrawTexture(guiRes.rects[20], guiRes.images[20]);
      GUI.DrawTexture(guiRes.rects[22], guiRes.images[22]);
      GUI.DrawTexture(guiRes.rects[21], guiRes.images[21]);

      // Entries that are null, or whose id is 0 or below, leave the slot showing only its layout
      // background.
      if (PlayerManager.otherPlayerEquip != null) {
         for (int i = 0; i < PlayerManager.otherPlayerEquip.Length; i ++) {
            if (PlayerManager.otherPlayerEquip[i] == null) {
               continue;
            }

            if (PlayerManager.otherPlayerEquip[i].id > 0) {
               GUI.DrawTexture(PositionRects[i], CommonTexture2.PropsBGSquare);//道具底
               int iQuality = PlayerManager.otherPlayerEquip[i].iQuality;
               // Qualities 1 to 4 draw a static colour frame, and qualities 5 up to
               // Quality.popular draw a flashing one. Quality 0, or anything above popular, gets
               // no frame.
               if (iQuality > 0 && iQuality <= (int)Quality.popular) {
                  if (iQuality < 5) {
                     GUI.DrawTexture(PositionRects[i], CommonTexture2.PropsColorBGSquare[iQuality]);   
                  } else {
                     Graphics.DrawFlashTexture(PositionRects[i], CommonTexture2.PropsColorBGSquare[iQuality]);
                  }
               }
               // On the frame that first sees a null texture, the icon is only requested and is
               // drawn on the next frame, once it is cached on the item.
               if (PlayerManager.otherPlayerEquip[i].texPicture == null) {
                  PlayerManager.otherPlayerEquip[i].texPicture = Resource.GetIcon(PlayerManager.otherPlayerEquip[i].strPictureName);                  
               } else {
                  GUI.DrawTexture(PositionRects[i], PlayerManager.otherPlayerEquip[i].texPicture);  
                  // The moving highlight is added only for the top quality, and only after Action
                  // has created the material.
                  if (material != null && iQuality == (int)Quality.popular) {
                     UnityEngine.Graphics.DrawTexture(PositionRects[i], PlayerManager.otherPlayerEquip[i].texPicture, material);
                  }
               }
               // An invisible button over the slot; the index is saved before GUIEvent so the
               // handler reads the clicked slot.
               if (GUI.Button(PositionRects[i], "", CommonStyle.rectEmptyButtonStyle)) {
                  iSelectPosition = i;
                  GUIEvent(1);
               }
            }
         }
      }

      //时装
      GUI.DrawTexture(guiRes.rects[37], guiRes.images[1]);//fashion
      GUI.Label(guiRes.rects[42], "时装", CommonText.str18middleStyles[1]);

      GUI.DrawTexture(guiRes.rects[38], guiRes.images[1]);//fashion
      GUI.Label(guiRes.rects[43], "时装", CommonText.str18middleStyles[1]);
      // The two fashion entries map to FashionRects 0 and 1, so at most two are expected. Unlike
      // equipment, a newly loaded icon is drawn on the same frame.
      if (PlayerManager.otherPlayerFashionDress != null) {
         for (int i = 0; i < PlayerManager.otherPlayerFashionDress.Length; i ++) {   
            if (PlayerManager.otherPlayerFashionDress[i] == null) {
               continue;
            }

            if (PlayerManager.otherPlayerFashionDress[i].id > 0) {
               GUI.DrawTexture(FashionRects[i], CommonTexture2.PropsBGSquare);//道具底
               if (PlayerManager.otherPlayerFashionDress[i].iQuality > 0 && PlayerManager.otherPlayerFashionDress[i].iQuality <= (int)Quality.popular) {                                         
                  if (PlayerManager.otherPlayerFashionDress[i].iQuality < 5) {
                     GUI.DrawTexture(FashionRects[i], CommonTexture2.PropsColorBGSquare[PlayerManager.otherPlayerFashionDress[i].iQuality]);   
                  } else {
                     Graphics.DrawFlashTexture(FashionRects[i], CommonTexture2.PropsColorBGSquare[PlayerManager.otherPlayerFashionDress[i].iQuality]);
                  }                     
               }
               if (PlayerManager.otherPlayerFashionDress[i].texPicture == null) {
                  PlayerManager.otherPlayerFashionDress[i].texPicture = Resource.GetIcon(PlayerManager.otherPlayerFashionDress[i].strPictureName);
               }
               if (PlayerManager.otherPlayerFashionDress[i].texPicture != null) {
                  GUI.DrawTexture(FashionRects[i], PlayerManager.otherPlayerFashionDress[i].texPicture);  
               }      

               // An iLimitTime of exactly 0 overlays the expired label; other values show nothing
               // extra.
               if (PlayerManager.otherPlayerFashionDress[i].iLimitTime == 0) {
                  GUI.Label(FashionRects[i], "已过期", CommonText.str18middleStyles[(int)Quality.red]);
               }

               if (GUI.Button(FashionRects[i], "", CommonStyle.rectEmptyButtonStyle)) {
                  iSelectFashionIndex = i;
                  GUIEvent(3);
               }            
            }
         }
      }

      if (PlayerManager.otherPlayerSecondGeneral != null) {
         for (int i = 0; i < PlayerManager.otherPlayerSecondGeneral.Length; i ++) {
            // The empty cell background is drawn before the null check, so null entries still show
            // an empty cell in the grid.
            GUI.DrawTexture(GeneralRects[i], guiRes.images[1]);

            if (PlayerManager.otherPlayerSecondGeneral[i] == null) {
               continue;
            }

            if (PlayerManager.otherPlayerSecondGeneral[i].id > 0) {
               int iQuality = PlayerManager.otherPlayerSecondGeneral[i].iQuality;
               if (iQuality > 0 && iQuality <= (int)Quality.popular) {
                  if (iQuality < 5) {
                     GUI.DrawTexture(GeneralRects[i], CommonTexture2.PropsColorBGSquare[iQuality]);
                  } else {
                     Graphics.DrawFlashTexture(GeneralRects[i], CommonTexture2.PropsColorBGSquare[iQuality]);
                  }                     
               }
               if (PlayerManager.otherPlayerSecondGeneral[i].texPicture == null) {
                  PlayerManager.otherPlayerSecondGeneral[i].texPicture = Resource.GetIcon(PlayerManager.otherPlayerSecondGeneral[i].strPictureName);
               } else {
                  GUI.DrawTexture(GeneralRects[i], PlayerManager.otherPlayerSecondGeneral[i].texPicture);
               }
               // The level label style is chosen by quality, so iQuality also indexes
               // str18rightStyles here.
               GUI.Label(GeneralLevelsRects[i], "Lv" + PlayerManager.otherPlayerSecondGeneral[i].iPropsLevel,  CommonText.str18rightStyles[iQuality]);
               if (GUI.Button(GeneralRects[i], "", CommonStyle.rectEmptyButtonStyle)) {
                  iSelectGeneral = i;
                  GUIEvent(2);
               }
            } else if (PlayerManager.otherPlayerSecondGeneral[i].id == -2) {
               GUI.DrawTexture(GeneralRects[i], CommonTexture2.PropsBGLockSquare);
            }
         }
      }

      // These three round buttons send events 4, 5 and 6, which open views of the same player that
      // come from other managers.
      GUI.DrawTexture(guiRes.rects[50], guiRes.images[50]);
      if (GUI.Button(guiRes.rects[50], "", CommonStyle.circleEmptyButtonStyle)) {
         GUIEvent(4);
      }

      GUI.DrawTexture(guiRes.rects[51], guiRes.images[51]);
      if (GUI.Button(guiRes.rects[51], "", CommonStyle.circleEmptyButtonStyle)) {
         GUIEvent(5);
      }

      GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
      if (GUI.Button(guiRes.rects[54], "", CommonStyle.circleEmptyButtonStyle)) {
         GUIEvent(6);
      }
   }

   /// <summary>
   /// This panel reports no current button and always returns 0.
   /// </summary>
   public int CurrentClickButton() {
      return 0;
   }

   /// <summary>
   /// This panel draws no hint box.
   /// </summary>
   public void DrawHintBox(Rect targetposition, bool showme, HintType type) {
   }

   public GuiData GetGUIData() {
      return this.gdata;
   }

   public void GUIEvent(int eventType) {
      // The status type is recorded before the focus and input checks, so it changes even when the
      // click is then ignored.
      Control.guiManager.currentGUIStatusType = eventType;
      if (this.gdata.isFocus == false || Control.inputManager.GetState() == false) {
         return;
      }
      Control.audioManager.PlayUISound("ui/sg_yx_dianji");
      if (eventType == 1) {//装备
         // An item marked isNeedUpdate is opened by id together with the other player's id;
         // otherwise the cached item object is passed on as it is.
         Control.packageManager.SelectProps = PlayerManager.otherPlayerEquip[iSelectPosition];
         if (PlayerManager.otherPlayerEquip[iSelectPosition].isNeedUpdate) {
            PropsInfoGUI infogui = new PropsInfoGUI(PlayerManager.otherPlayerEquip[iSelectPosition].id, (int)PlayerManager.otherPlayerAttr.id, false);
            Control.guiManager.OpenGUI(infogui);
         } else {
            PropsInfoGUI infogui = new PropsInfoGUI(PlayerManager.otherPlayerEquip[iSelectPosition], false);
            Control.guiManager.OpenGUI(infogui);
         }
      } else if (eventType == 2) {//武将
         Control.packageManager.SelectProps = PlayerManager.otherPlayerSecondGeneral[iSelectGeneral];
         if (PlayerManager.otherPlayerSecondGeneral[iSelectGeneral].isNeedUpdate) {
            PropsInfoGUI infogui = new PropsInfoGUI(PlayerManager.otherPlayerSecondGeneral[iSelectGeneral].id, (int)PlayerManager.otherPlayerAttr.id, false);
            Control.guiManager.OpenGUI(infogui);
         } else {
            PropsInfoGUI infogui = new PropsInfoGUI(PlayerManager.otherPlayerSecondGeneral[iSelectGeneral], false);
            Control.guiManager.OpenGUI(infogui);
         }
      } else if (eventType == 3) {//时装
         Control.packageManager.SelectProps = PlayerManager.otherPlayerFashionDress[iSelectFashionIndex];
         if (PlayerManager.otherPlayerFashionDress[iSelectFashionIndex].isNeedUpdate) {
            PropsInfoGUI infogui = new PropsInfoGUI(PlayerManager.otherPlayerFashionDress[iSelectFashionIndex].id, (int)PlayerManager.otherPlayerAttr.id, false);
            Control.guiManager.OpenGUI(infogui);
         } else {
            PropsInfoGUI infogui = new PropsInfoGUI(PlayerManager.otherPlayerFashionDress[iSelectFashionIndex], false);
            Control.guiManager.OpenGUI(infogui);
         }
      } else if (eventType == 4) {//天机
         // Only this branch checks otherPlayerAttr, and it shows an alert instead of sending the
         // request when the data is missing.
         if (PlayerManager.otherPlayerAttr != null) {
            Control.alphardSystemManager.RequestOtherPlayerAlphardData(true, PlayerManager.otherPlayerAttr.id, null);
         } else {
            Control.guiManager.OpenGUI(new TipsInfoGUI((int)TipsInfoGUI.GUIDENTIFIER.ALERT, (int)TipsInfoGUI.BUTTONTYPE.ONE_BUTTON, "未能正确获取目标玩家数据，请稍后再试！", false));
         }
      } else if (eventType == 5) {//灵刃
         // Events 5 and 6 read otherPlayerAttr.id directly, so they rely on the player data being
         // present.
         Control.spiritManager.GetOtherSpirits(true, PlayerManager.otherPlayerAttr.id);
      } else if (eventType == 6) {//武器
         Control.guiManager.OpenGUI(new OtherPlayerWeaponGUI(PlayerManager.otherPlayerAttr.id));
      }
   }

   /// <summary>
   /// Focus is stored on gdata, which is cleared by Close, so this is valid only between Init and
   /// Close.
   /// </summary>
   public void SetFoucs(bool ok) {
      gdata.isFocus = ok;
   }
}
