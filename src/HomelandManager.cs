using System.Collections;
using System.Text;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// As a MonoBehaviour it is ticked by Unity through Start, Update, FixedUpdate and OnGUI, while the
/// public Handle methods take isReq true to send a request and false together with the server
/// Message to parse the answer.
/// </summary>
public class HomelandManager : MonoBehaviour
{
   //下面这个值,小于0表示是固定模型的模版id,大于0表示是家园物品id,pos和dir是从服务器上得到的
    int iCurrCommonFacility;
    /// <summary>
    /// Spawn point read from the enter-homeland reply as three floats.
    /// </summary>
    public Vector3 defaultPos;
    /// <summary>
    /// Filled by StringToVector3 from the enter-homeland reply; slot i holds the position of
    /// cropland index i+1, and every reader checks the 1-based index against Length before using
    /// it.
    /// </summary>
    public Vector3[] croplandPos;
    /// <summary>
    /// Cropland facing directions, parallel to croplandPos and indexed the same way.
    /// </summary>
    public Vector3[] croplandDir;
    /// <summary>
    /// Facility limit read from the enter-homeland reply.
    /// </summary>
    public int iMaxFacilityCount;
    public int iCurrFacilityCount;
    /// <summary>
    /// Role id of the homeland owner; compared with the local player id to decide who sees the
    /// extend marker, whether the steal and fishing counters drop, and whether HandleModify applies
    /// a change.
    /// </summary>
    public int iMaster;
    /// <summary>
    /// Id of the homeland currently entered; most replies compare their first int with it and drop
    /// the rest of the message when it differs, and requests send it as the target.
    /// </summary>
    public int iCurrHomeland;
    /// <summary>
    /// Raised to the largest cropland level seen in each crop-info reply and not lowered anywhere
    /// here, so it keeps the highest level ever received.
    /// </summary>
    public int iMaxLandLevel;

    /// <summary>
    /// Current fishpond level, set by the fishpond-info and fishpond-upgrade replies and sent with
    /// culture and harvest requests from the one-key loops.
    /// </summary>
    public int iCurrFishpondLevel;
    /// <summary>
    /// Largest fishpond level seen in the fishpond-info reply; like iMaxLandLevel it only grows.
    /// </summary>
    public int iMaxFishpondLevel;

    /// <summary>
    /// Byte flag from the enter-homeland reply, true when the byte is 1.
    /// </summary>
    public bool isFriendAndMaster;

    /// <summary>
    /// Remaining steal count from the crop-info reply; a successful steal in another player's
    /// homeland lowers it by one, clamped at zero.
    /// </summary>
    public static int iSurStealTime;
    /// <summary>
    /// True from a successful begin-steal reply until EndSteal, the finish-steal reply or an
    /// interrupt; it drives the progress bar in Update and OnGUI.
    /// </summary>
    bool isStealing;
    /// <summary>
    /// Length in seconds of the current steal or fishing bar, read from the begin reply; the bar is
    /// full when Time.time minus startStealTime reaches it.
    /// </summary>
    float fProgressTime;
    /// <summary>
    /// Land index, level and crop guid remembered at steal start so the finish request can be sent
    /// later without the caller repeating them.
    /// </summary>
    byte iSelectedLandIndex;
    byte iSelectedLandLevel;
    int iSelectedCropGuid;
    /// <summary>
    /// Time.time when the current steal or fishing started; stealing and fishing share it because
    /// only one bar is drawn.
    /// </summary>
    float startStealTime;
    Rect progressRect;
    /// <summary>
    /// Bar fill fraction computed each frame; OnGUI clamps it to 1 when the bar completes and the
    /// End methods reset it to 0.
    /// </summary>
    float per;



    /// <summary>
    /// Remaining fishing count from the fishpond-info reply, lowered on a successful catch by a
    /// visitor in scene type 20, clamped at zero.
    /// </summary>
    public static int iSurFishingTime;
    /// <summary>
    /// Set when the player enters a drift trigger and cleared on leaving; OnGUI draws the fishing
    /// buttons only while it is set.
    /// </summary>
    bool isShowFishingButton;
    bool isFishing;
    /// <summary>
    /// Event id supplied with the trigger and sent back with begin and finish fishing requests.
    /// </summary>
    int iFishingID;
    /// <summary>
    /// Key of the rod whose drift the player stands at, matching the rod's iTemplate in
    /// allFacilityScript; 0 means none.
    /// </summary>
    int iFishDrift;
    /// <summary>
    /// Seconds after the fishing start at which the hook window opens, and the window length in
    /// seconds, both from the begin-fishing reply.
    /// </summary>
    int iHookTime;
    int iHookDuration;

    /// <summary>
    /// Rod component found in allFacilityScript when the trigger is entered; it receives the hook
    /// and fishing animation states.
    /// </summary>
    FishrodState currFishrodState;

    /// <summary>
    /// Cooldown marks for the two fishing buttons; coldBeginMark supplies the material for the
    /// begin button while fishing, and coldFinishMark's isColdDown decides whether the finish
    /// button is clickable.
    /// </summary>
    FightGUI.SkillMark coldBeginMark;
    FightGUI.SkillMark coldFinishMark;
    GUIStyle fishStyle;
    BtnItem beginFishingBtn;
    BtnItem finishFishingBtn;
    Texture2D twinklyTexture;
    /// <summary>
    /// Screen rectangle, texture and current rotation of one fishing button.
    /// </summary>
    class BtnItem
    {
        public Rect rect;
        public Texture2D texture;
        public float rotateAngle;
    }



    /// <summary>
    /// State for the one-key planting loop: whether it runs, the slot where the next scan starts,
    /// and the crop being planted.
    /// </summary>
    bool isOnekeyPlantCrop;
    int iOnekeyPlantCropIndex;
    CropInfo onekeyCrop;

    /// <summary>
    /// State for the one-key fry culturing loop, laid out like the planting loop.
    /// </summary>
    bool isOnekeyCultureFish;
    int iOnekeyCultureFishIndex;
    Fry onekeyFry;

    /// <summary>
    /// State for the one-key crop and fish harvesting loops: run flags and the slot where each scan
    /// resumes.
    /// </summary>
    bool isOnekeyHarvestCrop;
    int iOnekeyHarvestCropIndex;
    bool isOnekeyHarvestFish;
    int iOnekeyHarvestFishIndex;

    /// <summary>
    /// Shared harvest mode for crop and fish requests, 0 to harvest and 1 to accelerate, stored
    /// when a harvest request is sent so the one-key loops reuse it.
    /// </summary>
    byte iHarvestType;

    /// <summary>
    /// Two rectangles one pixel apart on which the one-key label is drawn twice with different
    /// styles.
    /// </summary>
    Rect rectAutoRun1;
    Rect rectAutoRun2;
    string strCurrOnekey;

    /// <summary>
    /// Distinct crop types in the order they first appear in the crop-info reply.
    /// </summary>
    public ECropType[] currCropTypes;

    /// <summary>
    /// Set true at the end of a successful enter-homeland reply; while true FixedUpdate spawns
    /// nothing from the queue.
    /// </summary>
    public static bool isWaitForLoadingScene;


    /// <summary>
    /// Allocates every collection, including the static catalogs, so a new manager starts from
    /// empty data; the 9 and 10 slot arrays fix the index ranges that later bound checks rely on.
    /// </summary>
    void Start()
    {
        crops = new Dictionary<ECropType, List<CropInfo>>();
        facilityBornQueue = new Queue();
        hadLoadAllFacility = true;
        allFacilityScript = new Dictionary<int, FacilityState>();
        facilityInShop = new List<Facility>();
        facilityInWarehouse = new List<Facility>();
        mySelfHomelands = new List<Homeland>();

        currLandDatas = new LandData[9];
        currFishpondDatas = new FishLandData[10];
        allFry = new List<Fry>();

        // First negative rod key; see iCurrCommonFacility.
        iCurrCommonFacility = -1001;

        // Layout values are given for a reference screen and multiplied by Utils.scaleX and
        // scaleY; the auto-run label strips span the full screen width.
        progressRect = new Rect(284f * Utils.scaleX, 355f * Utils.scaleY, 233 * Utils.scaleX, 11 * Utils.scaleY);
        rectAutoRun1 = new Rect(1, 1, Screen.width, 185 * Utils.scaleY);
        rectAutoRun2 = new Rect(0, 0, Screen.width, 185 * Utils.scaleY);
    }
    /// <summary>
    /// Advances both cooldown marks and recomputes the bar fraction every frame; per may pass 1
    /// here because clamping and completion happen in OnGUI.
    /// </summary>
    void Update()
    {
        if (coldBeginMark != null)
            coldBeginMark.Update();
        if (coldFinishMark != null)
            coldFinishMark.Update();
        if (isStealing || isFishing)
        {
            // Example: fProgressTime 5, started at 10 s, now 12.5 s gives per = 2.5 / 5 = 0.5.
            per = (Time.time - startStealTime) / fProgressTime;

            //实现鱼儿的晃动
            if (isFishing && currFishrodState != null)
            {
                // Hook state 2 is sent only while the elapsed time lies in [iHookTime, iHookTime +
                // iHookDuration]; with hook 3 and duration 2, elapsed 3.0 to 5.0 gives 2 and any
                // other time gives 1, every frame.
                float duration = Time.time - startStealTime;
                if (duration >= iHookTime && duration - iHookTime <= iHookDuration)
                {
                    currFishrodState.TriggerHook(2);
                }
                else
                {
                    currFishrodState.TriggerHook(1);
                }
            }
        }
    }
    /// <summary>
    /// Draws the fishing buttons, the steal or fishing progress bar and the one-key label, and
    /// completes a bar when it fills.
    /// </summary>
    void OnGUI()
    {
        // TriggetFishing creates both cooldown marks in the same call that sets
        // isShowFishingButton, so coldFinishMark exists when it is used below.
        if (isShowFishingButton && !Control.playerManager.IsLocalPlayerDeath())
        {
            // Before fishing the begin button is clickable under a rotating glow, and the finish
            // button is only drawn with the finish mark's material.
            if (!isFishing)
            {
                DrawTwinklyBG(beginFishingBtn);
                GUI.DrawTexture(beginFishingBtn.rect, beginFishingBtn.texture);
                if (GUI.Button(beginFishingBtn.rect, string.Empty, fishStyle))
                {
                    SceneManager.isTouchGUIButton = true;
                    // The bait chooser opens only if no other GUI window is open.
                    if (!Control.guiManager.IsHaveOpenGUI())
                    {
                        Control.guiManager.OpenGUI(ChooseBaitGUI.Instance());
                    }
                }

                Graphics.DrawTexture(finishFishingBtn.rect,finishFishingBtn.texture,coldFinishMark.markMaterial);
            }
            else
            {
                Graphics.DrawTexture(beginFishingBtn.rect, beginFishingBtn.texture, coldBeginMark.markMaterial);
                if (coldFinishMark != null && coldFinishMark.isColdDown)
                {
                    Graphics.DrawTexture(finishFishingBtn.rect, finishFishingBtn.texture, coldFinishMark.markMaterial);
                }
                else
                {
                    GUI.DrawTexture(finishFishingBtn.rect, finishFishingBtn.texture);
                    if (GUI.Button(finishFishingBtn.rect, string.Empty, fishStyle))
                    {
                        SceneManager.isTouchGUIButton = true;
                        if (!Control.guiManager.IsHaveOpenGUI())
                        {
                            // Sends the finish request; its reply runs EndFishing and shows the
                            // catch result.
                            HandleFinishFishing(true, null);
                        }
                        //点击完成钓鱼的5秒内不允许点击重新钓鱼
                        ColdFishingTime(2, 5f);
                    }
                }
            }
        }

        if (isStealing || isFishing)
        {
            // Completion is detected during drawing: per is clamped, the steal or fishing is ended
            // locally, and the bar is still drawn this frame at 0 because the End methods reset
            // per.
            if (per >= 1)
            {
                per = 1;
                if (isStealing)
                {
                    //为了保证客户端在最后一秒能够提交摘取,故在客户端每次摘取完成之后发送一次摘取,用于补救服务器由于延时未能及时摘取作物的情况
                    StealCrop(1, 1, 1, 1);

                    EndSteal();
                }
                else
                {
                    // Ending fishing locally only resets the bar and buttons; no finish request is
                    // sent on timeout here.
                    EndFishing();
                }
            }
            GUI.DrawTexture(progressRect, MechanismManager.processBarBG);
            // The group clips a full-width bar texture to per times the width, so the fill grows
            // left to right; per 0.5 shows half of the 233 scaled pixels.
            GUI.BeginGroup(new Rect(progressRect.x, progressRect.y, per * progressRect.width, progressRect.height));
            GUI.DrawTexture(new Rect(0, 0, progressRect.width, progressRect.height), MechanismManager.processBar);
            GUI.EndGroup();

            // One decimal place: per 0.4567 is shown as 45.7%.
            GUI.Label(progressRect, "" + (per * 100).ToString(("F1")) + "%", CommonText.HpTextStyle);
        }

        // Dots cycle every 2 seconds: one dot below 0.5, two below 1, three below 1.5, none after;
        // at Time.time 7.3 the remainder is 1.3, giving three dots. Only one-key planting shows
        // this label.
        if (isOnekeyPlantCrop)
        {
            if (Time.time % 2 < 0.5)
            {
                GUI.Label(rectAutoRun1, strCurrOnekey + ".", CommonText.str22middleStyles[11]);
                GUI.Label(rectAutoRun2, strCurrOnekey + ".", CommonText.str22middleStyles[10]);
            }
            else if (Time.time % 2 >= 0.5 && Time.time % 2 < 1)
            {
                GUI.Label(rectAutoRun1, strCurrOnekey + "..", CommonText.str22middleStyles[11]);
                GUI.Label(rectAutoRun2, strCurrOnekey + "..", CommonText.str22middleStyles[10]);
            }
            else if (Time.time % 2 >= 1 && Time.time % 2 < 1.5)
            {
                GUI.Label(rectAutoRun1, strCurrOnekey + "...", CommonText.str22middleStyles[11]);
                GUI.Label(rectAutoRun2, strCurrOnekey + "...", CommonText.str22middleStyles[10]);
            }
            else
            {
                GUI.Label(rectAutoRun1, strCurrOnekey + "", CommonText.str22middleStyles[11]);
                GUI.Label(rectAutoRun2, strCurrOnekey + "", CommonText.str22middleStyles[10]);
            }
        }
    }
    /// <summary>
    /// Type 1 addresses coldBeginMark and type 2 coldFinishMark; each mark is created on first use
    /// and reset afterwards, and any other type does nothing.
    /// </summary>
    void ColdFishingTime(int type, float duration)
    {
        if (type == 1)
        {
            if (coldBeginMark == null)
            {
                coldBeginMark = new FightGUI.SkillMark(duration);
            }
            else
            {
                coldBeginMark.SetColdTime(duration);
            }
        }
        else if (type == 2)
        {
            if (coldFinishMark == null)
            {
                coldFinishMark = new FightGUI.SkillMark(duration);
            }
            else
            {
                coldFinishMark.SetColdTime(duration);
            }
        }
    }
    /// <summary>
    /// Draws twinklyTexture rotated about the button centre at 200 degrees per second, enlarged by
    /// 3 scaled pixels on each side; at Time.time 1.5 the angle is 300.
    /// </summary>
    void DrawTwinklyBG(BtnItem bi)
    {
        if (bi == null)
            return;

        bi.rotateAngle = Time.time * 200;
        // The border is truncated to whole pixels, so scaleX 1.5 gives 4 pixels.
        int expand = (int)(3 * Utils.scaleX);
        Rect twinklyRect = new Rect(bi.rect.x - expand, bi.rect.y - expand, bi.rect.width + 2 * expand, bi.rect.height + 2 * expand);
        GUIUtility.RotateAroundPivot(bi.rotateAngle, new Vector2(twinklyRect.x + twinklyRect.width / 2, twinklyRect.y + twinklyRect.height / 2));
        GUI.DrawTexture(twinklyRect, twinklyTexture);
        // Resetting GUI.matrix to identity stops the rotation applying to the button drawn next,
        // and also drops any matrix set before this call.
        GUI.matrix = Matrix4x4.identity;
    }
    /// <summary>
    /// Loads button textures and the glow style once; the null test on beginFishingBtn makes later
    /// calls no-ops.
    /// </summary>
    void InitFishingButton()
    {
        if (beginFishingBtn == null)
        {
            beginFishingBtn = new BtnItem();
            // Height is scaled by scaleX like the width, so the 61-pixel buttons stay square on
            // any aspect ratio; the finish button sits 64 reference pixels lower.
            beginFishingBtn.rect = new Rect(496 * Utils.scaleX, 92 * Utils.scaleY, 61 * Utils.scaleX, 61 * Utils.scaleX);
            beginFishingBtn.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_diaoyu", typeof(Texture2D));

            finishFishingBtn = new BtnItem();
            finishFishingBtn.rect = new Rect(496 * Utils.scaleX, 156 * Utils.scaleY, 61 * Utils.scaleX, 61 * Utils.scaleX);
            finishFishingBtn.texture = (Texture2D)Resources.Load("UI3/sys1_zjm_shougan", typeof(Texture2D));

            fishStyle = new GUIStyle();
            // The same glow texture serves as the pressed background of the invisible button style
            // and as the rotating background.
            fishStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_zjm_guangxiao", typeof(Texture2D));

            twinklyTexture = (Texture2D)Resources.Load("UI3/sys1_zjm_guangxiao", typeof(Texture2D));
        }
    }
    /// <summary>
    /// Finds the shortest remaining growth time among open lands that hold a crop and stores it,
    /// with the current match time, on the entered homeland's entry in mySelfHomelands.
    /// </summary>
    void ComputeCropTime()
    {
        float minTime = Mathf.Infinity;
        bool isExistCrop = false;
        foreach (LandData ld in currLandDatas)
        {
            if (ld == null || !ld.isOpen)
                continue;
            if (ld.iCropGuid > 0)
            {
                isExistCrop = true;
                // Remaining seconds are fSurTime minus the match-time difference divided by 1000;
                // fSurTime 600 recorded 120000 units ago gives 480.
                float sur = ld.fSurTime - (Utils.GetMatchTime() - ld.recordTime) / 1000;
                if (minTime > sur)
                {
                    minTime = sur;
                }
                // Any overdue crop pulls the minimum below zero, and the clamp turns that into 0.
                if (minTime < 0)
                    minTime = 0;
            }
        }
        // -1 marks a homeland with no growing crop, as opposed to 0 for a crop ready now.
        if (!isExistCrop)
            minTime = -1;
        if (mySelfHomelands != null)
        {
            foreach (Homeland hs in mySelfHomelands)
            {
                if (hs != null && hs.iHomeland == iCurrHomeland)
                {
                    hs.fCropSurTime = minTime;
                    hs.cropRecordTime = Utils.GetMatchTime();
                }
            }
        }
    }
    /// <summary>
    /// Same calculation as ComputeCropTime for fishponds, using each occupied slot's iFishTime and
    /// writing fFishSurTime; slots are not filtered by isOpen.
    /// </summary>
    void ComputeFishTime()
    {
        float minTime = Mathf.Infinity;
        bool isExistFish = false;
        foreach (FishLandData fd in currFishpondDatas)
        {
            if (fd == null)
                continue;
            if (fd.iFryId > 0)
            {
                isExistFish = true;
                float sur = fd.iFishTime - (Utils.GetMatchTime() - fd.recordTime) / 1000;
                if (minTime > sur)
                {
                    minTime = sur;
                }
                if (minTime < 0)
                    minTime = 0;
            }
        }
        if (!isExistFish)
            minTime = -1;
        if (mySelfHomelands != null)
        {
            foreach (Homeland hs in mySelfHomelands)
            {
                if (hs != null && hs.iHomeland == iCurrHomeland)
                {
                    hs.fFishSurTime = minTime;
                    hs.fishRecordTime = Utils.GetMatchTime();
                }
            }
        }
    }



    /// <summary>
    /// Non-generic queue of Facility descriptions waiting to become scene objects; FixedUpdate
    /// works only on its head, so objects appear in enqueue order.
    /// </summary>
    Queue facilityBornQueue;
    /// <summary>
    /// False while descriptions queued with isFirst are pending; RemoveFacilityBornQueue sets it
    /// back to true when the queue empties and notifies the actor manager.
    /// </summary>
    public bool hadLoadAllFacility;

    /// <summary>
    /// Scene scripts by key: placed facilities by guid, croplands by land index 1 to 9, rods by
    /// their negative template key; crop models are attached to their land's script instead of
    /// being stored here.
    /// </summary>
    Dictionary<int, FacilityState> allFacilityScript; 
    /// <summary>
    /// Adding keeps the first script registered for a guid and ignores duplicates; removing an
    /// absent guid does nothing.
    /// </summary>
    public void AddFacilityScript(int guid, FacilityState state, bool isAdd = true)
    {
        if (isAdd)
        {
            if (!allFacilityScript.ContainsKey(guid))
                allFacilityScript.Add(guid, state);
        }
        else
        {
            if (allFacilityScript.ContainsKey(guid))
                allFacilityScript.Remove(guid);
        }
    }

    List<Facility> facilityInWarehouse;
    public List<Facility> FacilityInShop
    {
        get { return facilityInShop; }
    }
    public List<Facility> FacilityInWarehouse
    {
        get { return facilityInWarehouse; }
    }

    static bool hadGetHomelandInfo;
    static List<Homeland> mySelfHomelands;
    /// <summary>
    /// Returns the live static list, which HandleGetHomelandInfo clears and refills for the local
    /// player.
    /// </summary>
    public List<Homeland> Homelands
    {
        get { return mySelfHomelands; }
    }
    /// <summary>
    /// 获取商店和仓库中装饰品的数量
    /// </summary>
    /// <param name="inshop">是否是商店</param>
    /// <returns>装饰品的数量</returns>
    public int GetFacilityCount(bool inshop)
    {
        if (inshop)
        {
            return facilityInShop.Count;
        }
        else
        {
            return facilityInWarehouse.Count;
        }
    }


    LandData[] currLandDatas;
    FishLandData[] currFishpondDatas;
    /// <summary>
    /// Returns the live array; slots for lands the server did not send are null.
    /// </summary>
    public LandData[] GetCurrLandInfo()
    {
        return currLandDatas;
    }
    public FishLandData[] GetCurrFishpondInfo()
    {
        return currFishpondDatas;
    }
    /// <summary>
    /// 获取某一个装饰品
    /// </summary>
    /// <param name="index">index</param>
    /// <param name="inshop">如果为真,为本家园的装饰品</param>
    /// <returns></returns>
    public Facility GetFacility(int index, bool inshop)
    {
        if (inshop)
        {
            if (facilityInShop == null || facilityInShop.Count <= 0 || facilityInShop.Count <= index)
            {
                return null;
            }
            return facilityInShop[index];
        }
        else
        {
            if (facilityInWarehouse == null || facilityInWarehouse.Count <= 0 || facilityInWarehouse.Count <= index)
            {
                return null;
            }
            return facilityInWarehouse[index];
        }
    }
    /// <summary>
    /// Scene marker showing where the next cropland can be unlocked; HandleAddCropland moves it to
    /// the next slot and destroys it past the last one.
    /// </summary>
    FacilityState extendFlag;
    //1:农田 2:鱼塘
    public CroplandLevelInfo GetLevelInfo(int curlevel, int index, int type)
    {
        if (type == 1)
        {
            if (croplandLevels == null)
                return null;
            if (curlevel <= 0)
            {
                //为0时候开放农田
                foreach (CroplandLevelInfo ci in croplandLevels)
                {
                    if (ci.iLevel == 1)
                    {
                        CroplandLevelInfo realInfo = new CroplandLevelInfo();
                        realInfo.iNextAddition = ci.iCurrAddition;
                        realInfo.iCurrAddition = 0;
                        foreach (FacilityNeed need in unLockNeed)
                        {
                            if (need.iIndex == index)
                            {
                                // Cloning keeps the caller's copy separate from the unlock need
                                // that DeductCroplandLevelupConsume deducts later.
                                realInfo.levelUpNeed = FacilityNeed.Clone(need);
                                return realInfo;
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (CroplandLevelInfo ci in croplandLevels)
                {
                    if (ci.iLevel == curlevel)
                    {
                        return ci;
                    }
                }
            }
        }
        else if (type == 2)
        {
            if (fishpondLevels == null)
                return null;
            foreach (CroplandLevelInfo ci in fishpondLevels)
            {
                if (ci.iLevel == curlevel)
                {
                    return ci;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the live static fry catalog filled by the fishpond-info reply.
    /// </summary>
    public List<Fry> GetAllFry()
    {
        return allFry;
    }


    /// <summary>
    /// Static crop catalog grouped by type, rebuilt by each successful crop-info reply.
    /// </summary>
    static Dictionary<ECropType, List<CropInfo>> crops;
    /// <summary>
    /// 获取在此次家园活动中可种植的某种类型的作物列表
    /// </summary>
    /// <param name="type">作物类型</param>
    /// <returns>作物列表,如果此类型作物不存在返回null</returns>
    public List<CropInfo> GetCropList(ECropType type)
    {
        if (crops.ContainsKey(type))
        {
            return crops[type];
        }
        return null;
    }

    static bool hadGetCropAndLandData;
    static CroplandLevelInfo[] croplandLevels;
    static bool hadGetFacilityInShop;
    static List<Facility> facilityInShop;
    static bool hadGetFacilityInWarehouse;

    /// <summary>
    /// One unlock cost per lockable cropland, looked up by its iIndex when a land is unlocked.
    /// </summary>
    static FacilityNeed[] unLockNeed;

    public bool HadGetCropAndLadnData
    {
        get { return hadGetCropAndLandData; }
    }
    public bool HadGetFacilityInShop
    {
        get { return hadGetFacilityInShop; }
    }
    public bool HadGetFacilityInWarehouse
    {
        get { return hadGetFacilityInWarehouse; }
    }
    public bool HadGetAllHomelandInfo
    {
        get { return hadGetHomelandInfo; }
    }

    static bool hadGetFishpondData;
    static CroplandLevelInfo[] fishpondLevels;
    static List<Fry> allFry;
    public bool HadGetFishpondInfo
    {
        get { return hadGetFishpondData; }
    }

    /// <summary>
    /// enter true starts tracking the drift the player reached, false stops tracking when the
    /// player leaves that same drift.
    /// </summary>
    public void TriggetFishing(int drift, int fishId, bool enter)
    {
        if (enter)
        {
            // A new drift is accepted only when no drift is tracked and the new one is nonzero;
            // with iFishDrift 0 and drift -1001 tracking starts.
            if (isFishing)
                return;
            if (iFishDrift != 0 || iFishDrift == drift)
                return;
            iFishDrift = drift;
            iFishingID = fishId;
            isShowFishingButton = true;

            InitFishingButton();
            // Puts both marks into the same values EndFishing uses, so the buttons start in their
            // not-fishing state.
            ColdFishingTime(1, 0);
            ColdFishingTime(2, -1000);
            // The rod is looked up by the drift key; if it has not spawned yet currFishrodState
            // keeps its previous value.
            if (allFacilityScript.ContainsKey(iFishDrift))
            {
                currFishrodState = (FishrodState)allFacilityScript[iFishDrift];
            }
        }
        else
        {
            // Leaving clears tracking only for the drift being tracked, hides the buttons and
            // closes the fishpond GUI; isFishing is left as it is.
            if (drift == iFishDrift)
            {
                iFishDrift = 0;
                iFishingID = 0;
                isShowFishingButton = false;
                currFishrodState = null;
                Control.guiManager.CloseGUI(GUIDef.GUI_FishpondGUI);
            }
        }
    }
    /// <summary>
    /// 成功钓起鱼的时候调用
    /// </summary>
    /// <param name="drift">鱼漂的UID值</param>
    /// <param name="eventid">服务器返回的钓到的鱼的eventid值</param>
    public void FinishFishing(int drift, int eventid)
    {
        if (!isFishing)
            return;
        if (iFishDrift != drift || eventid != iFishingID)
            return;
    }

    /// <summary>
    /// State 0 starts a steal, ignored while one runs, by remembering the selection and sending the
    /// begin request; state 1 sends the finish request for the remembered selection; other states
    /// do nothing.
    /// </summary>
    public void StealCrop(byte index, byte level, int guid, byte state = 0)
    {
        if (state == 0)
        {
            if (isStealing)
                return;


            iSelectedLandIndex = index;
            iSelectedLandLevel = level;
            iSelectedCropGuid = guid;
            HandleBeginStealCrop(true, iSelectedLandIndex, iSelectedLandLevel, iSelectedCropGuid, null);

        }
        else if (state == 1)
        {
            HandleFinishStealCrop(true, iSelectedLandIndex, iSelectedLandLevel, iSelectedCropGuid, null);
        }
    }

    /// <summary>
    /// Sends a cancel message for whichever of stealing and fishing is active and ends it locally
    /// at once, without waiting for a reply; both run if both flags are set.
    /// </summary>
    public void InteruptStealOrFishing()
    {
        if (isStealing)
        {
            Message info = new Message(MessageID.StealCmd);
            info.Send();
            info = null;


            EndSteal();
        }
        if (isFishing)
        {
            //向服务器发送钓鱼取消
            Message info = new Message(MessageID.InteruptFishingCmd);
            info.Send();
            info = null;

            EndFishing();
        }
    }

    /// <summary>
    /// Local reset only; nothing is sent to the server.
    /// </summary>
    void EndSteal()
    {
        isStealing = false;
        fProgressTime = 0f;
        per = 0;
    }
    /// <summary>
    /// Also restores the idle cooldown pair and tells the rod to play state 2; the rod test uses
    /// Unity's object truth check, which is false for null or destroyed components.
    /// </summary>
    void EndFishing()
    {
        isFishing = false;
        fProgressTime = 0f;
        per = 0;
        ColdFishingTime(2, -1000);
        ColdFishingTime(1, 0);
        if (currFishrodState)
            currFishrodState.TriggerFishing(2);
    }



    /// <summary>
    /// Spawns at most one queued facility per physics tick, and only once the scene has loaded, the
    /// downloader is idle and no enter-homeland wait is pending.
    /// </summary>
    void FixedUpdate()
    {
        if (Control.sceneManager == null || Control.sceneManager.isLoadingScene())
            return;
        if (isWaitForLoadingScene)
            return;
        if (Control.sceneManager.isLoadingSceneCompleted && !Control.downloader.IsDownloading() && facilityBornQueue.Count > 0)
        {
            // Peek rather than dequeue: the same description comes back on later ticks until
            // CreateFacility removes it after the download completes or fails to start.
            Facility loading = (Facility)facilityBornQueue.Peek();
            CreateFacility(loading);
        }
    }
    /// <summary>
    /// isFirst marks part of the initial homeland load and clears hadLoadAllFacility; later single
    /// spawns pass false and leave the flag alone.
    /// </summary>
    public void SetFacilityBornQueue(Facility fa, bool isFirst)
    {
        facilityBornQueue.Enqueue(fa);
        if (facilityBornQueue.Count > 0 && isFirst)
        {
            hadLoadAllFacility = false;
        }
    }
    /// <summary>
    /// Called only by CreateFacility; the first-born notification fires once per initial load, when
    /// the queue empties while hadLoadAllFacility is still false.
    /// </summary>
    void RemoveFacilityBornQueue()
    {
        facilityBornQueue.Dequeue();
        if (facilityBornQueue.Count <= 0 && !hadLoadAllFacility)
        {
            hadLoadAllFacility = true;
            Control.actorManager.CheckIfFinishFirstBorn();
        }
    }

    /// <summary>
    /// Attaches a downloaded preview model to the shop or warehouse entry at index, the list
    /// position LoadFacilityModels stored in the Facility id, then refreshes whichever of the two
    /// GUIs is open.
    /// </summary>
    void SetModel(GameObject gb, int index, bool inshop)
    {
        // Negative or out-of-range indexes return before anything is attached or refreshed.
        if (index < 0)
            return;
        if (inshop)
        {
            if (facilityInShop == null || facilityInShop.Count <= 0 || facilityInShop.Count <= index)
            {
                return;
            }
            facilityInShop[index].modelShow = gb;
        }
        else
        {
            if (facilityInWarehouse == null || facilityInWarehouse.Count <= 0 || facilityInWarehouse.Count <= index)
            {
                return;
            }
            facilityInWarehouse[index].modelShow = gb;
        }
        FacilityShopGUI fsgui = (FacilityShopGUI)Control.guiManager.FindGUI(GUIDef.GUI_FacilityShopGUI);
        if (fsgui != null)
        {
            fsgui.SetCurrFacility();
        }
        FacilityWarehouseGUI fwgui = (FacilityWarehouseGUI)Control.guiManager.FindGUI(GUIDef.GUI_FacilityWarehouseGUI);
        if (fwgui != null)
        {
            fwgui.SetCurrFacility();
        }
    }

    /// <summary>
    /// level is the level being left: 0 with type 1 deducts the unlock need of that land index, a
    /// higher level deducts that cropland row's levelUpNeed, and type 2 deducts the fishpond row,
    /// ignoring index. Going from level 2 to 3 passes 2. The first match only is deducted.
    /// </summary>
    void DeductCroplandLevelupConsume(int level, int index, int type)
    {
        if (type == 1)
        {
            if (level == 0)
            {
                foreach (FacilityNeed need in unLockNeed)
                {
                    if (need == null)
                        continue;
                    if (index == need.iIndex)
                    {
                        need.DeductConsume();
                        break;
                    }
                }
            }
            else
            {
                foreach (CroplandLevelInfo cli in croplandLevels)
                {
                    if (cli == null || cli.levelUpNeed == null)
                        continue;
                    if (cli.iLevel == level)
                    {
                        cli.levelUpNeed.DeductConsume();
                        break;
                    }
                }
            }
        }
        else if (type == 2)
        {
            foreach (CroplandLevelInfo cli in fishpondLevels)
            {
                if (cli == null || cli.levelUpNeed == null)
                    continue;
                if (cli.iLevel == level)
                {
                    cli.levelUpNeed.DeductConsume();
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Writes the skin icon and model of the given cropland level into tex and model; a negative
    /// level, missing table or no matching row leaves the caller's values untouched.
    /// </summary>
    void GetCropLandResources(int level, ref string tex, ref string model)
    {
        if (level < 0 || croplandLevels == null)
            return;
        foreach (CroplandLevelInfo cli in croplandLevels)
        {
            if (cli.iLevel == level)
            {
                tex = cli.strSkinIcon;
                model = cli.strModel;
                break;
            }
        }
    }
    /// <summary>
    /// Applies a facility upgrade to the warehouse entry with the same guid when the facility is
    /// not placed in the scene: old preview and icon are freed, the paid cost is deducted, the new
    /// fields are copied, and the new model is shown in the warehouse GUI or destroyed if that GUI
    /// is closed.
    /// </summary>
    void LevelUpFacilityInWarehouse(GameObject ob, Facility facility)
    {
        if (ob == null || facility == null)
            return;
        
        foreach (Facility warehouse in facilityInWarehouse)
        {
            if (warehouse.iGuid == facility.iGuid)
            {
                if (warehouse.modelShow != null)
                    GameObject.Destroy(warehouse.modelShow);
                if (warehouse.tex != null)
                {
                    Resource.FreeIcon(warehouse.strIcon);
                    warehouse.tex = null;
                }
                // The cost is deducted before the fields are overwritten because afterwards
                // levelUpNeed describes the next upgrade.
                if (warehouse.levelUpNeed != null)
                {
                    warehouse.levelUpNeed.DeductConsume();
                }
                warehouse.strName = facility.strName;
                warehouse.strIcon = facility.strIcon;
                warehouse.strModel = facility.strModel;
                warehouse.strSkinTex = facility.strSkinTex;
                warehouse.canChangePos = facility.canChangePos;
                warehouse.canLevelUp = facility.canLevelUp;
                warehouse.strNewModel = facility.strNewModel;
                // The need and its props are rebuilt field by field, so the entry shares no
                // HouseProp objects with the incoming description.
                if (facility.levelUpNeed != null)
                {
                    warehouse.levelUpNeed = new FacilityNeed("设施升级");
                    warehouse.levelUpNeed.iMoney = facility.levelUpNeed.iMoney;
                    warehouse.levelUpNeed.SetIngotConsume(facility.levelUpNeed.IsGoldenIngot, facility.levelUpNeed.Ingot);
                    if (facility.levelUpNeed.props != null)
                    {
                        warehouse.levelUpNeed.props = new HouseProp[facility.levelUpNeed.props.Length];
                        for (int i = 0; i < facility.levelUpNeed.props.Length; i++)
                        {
                            warehouse.levelUpNeed.props[i] = new HouseProp();
                            warehouse.levelUpNeed.props[i].iProp = facility.levelUpNeed.props[i].iProp;
                            warehouse.levelUpNeed.props[i].strName = facility.levelUpNeed.props[i].strName;
                            warehouse.levelUpNeed.props[i].strIcon = facility.levelUpNeed.props[i].strIcon;
                            warehouse.levelUpNeed.props[i].iNeedCount = facility.levelUpNeed.props[i].iNeedCount;
                        }
                    }
                }
                warehouse.length = facility.length;
                warehouse.width = facility.width;
                warehouse.strFuction = facility.strFuction;
                warehouse.strDes = facility.strDes;

                // Icon and preview are loaded only while the warehouse GUI is open; otherwise
                // LoadFacilityIcons and LoadFacilityModels load them when paging.
                FacilityWarehouseGUI fwgui = (FacilityWarehouseGUI)Control.guiManager.FindGUI(GUIDef.GUI_FacilityWarehouseGUI);
                if (fwgui != null)
                {
                    warehouse.tex = Resource.GetIcon(warehouse.strIcon);
                    warehouse.modelShow = ob;
                    fwgui.SetCurrFacility();
                }
                else
                {
                    GameObject.Destroy(ob);
                }
                break;
            }
        }
    }

    /// <summary>
    /// 创建设施
    /// </summary>
    void CreateFacility(Facility _syncState)
    {
        if (_syncState.isload)
        {
            _syncState.isload = false;
            // If the download cannot start the description is dequeued and dropped, so the queue
            // keeps moving.
            if (!Control.downloader.NewDownload(_syncState.strModel, _syncState.position, false))
            {
                RemoveFacilityBornQueue();
            }
        }
        else
        {
            // While the download is unfinished nothing happens and FixedUpdate retries the same
            // description on the next tick.
            if (Control.downloader.IsDone())
            {
                RemoveFacilityBornQueue();
                GameObject tempGb = Control.downloader.GetGameObject();
                tempGb.name = _syncState.strName;

                tempGb.tag = "Facility";
                //成长型
                switch (_syncState.iType)
                {
                    // Upgrade of a facility: a placed one has its registered script swap models,
                    // an unplaced one updates the warehouse entry, and a registered null script
                    // discards the new model.
                    case EFacilityType.EModifyUpModel:
                        if (allFacilityScript.ContainsKey(_syncState.iGuid))
                        {
                            FacilityState fs = allFacilityScript[_syncState.iGuid];
                            if (fs != null)
                            {
                                fs.HandleLevelUp(tempGb.transform, _syncState);
                            }
                            else
                            {
                                GameObject.Destroy(tempGb);
                            }
                        }
                        else
                        {
                            LevelUpFacilityInWarehouse(tempGb, _syncState);
                        }
                        break;
                    //展示型
                    case EFacilityType.EShop:
                    case EFacilityType.EWarehouse:
                        //如果是商店或者仓库中的装饰品,在这里设置
                        SetModel(tempGb, (int)_syncState.id, _syncState.iType == EFacilityType.EShop);
                        break;

                    //特殊
                    case EFacilityType.ELevelUp:
                        FacilityLevelUpGUI GUI = (FacilityLevelUpGUI)Control.guiManager.FindGUI(GUIDef.GUI_FacilityLevelUpGUI);
                        if (GUI != null)
                        {
                            GUI.SetModel(tempGb);
                        }
                        else
                        {
                            GameObject.Destroy(tempGb);
                        }
                        break;
                    //多对一
                    case EFacilityType.ECrop:
                        if (allFacilityScript.ContainsKey(_syncState.iIndex))//对应的农田一定存在,否则服务器会报错
                        {
                            ResultantManager.ZoomGameObject(tempGb.transform, _syncState.fSize);
                            FacilityState fs = tempGb.GetComponent<FacilityState>();
                            if (fs == null)
                            {
                                fs = tempGb.AddComponent<FacilityState>();
                            }
                            _syncState.iLevel = allFacilityScript[_syncState.iIndex].Level;
                            fs.InitData(_syncState);
                            allFacilityScript[_syncState.iIndex].AddExtraFacility(fs);
                        }
                        else
                        {
                            GameObject.Destroy(tempGb);
                        }
                        break;
                    //钓鱼浮标
                    case EFacilityType.EFishDrift:
                        if (allFacilityScript.ContainsKey(_syncState.iTemplate))//对应的鱼竿需要一定存在,否则服务器报错
                        {
                            ResultantManager.ZoomGameObject(tempGb.transform, _syncState.fSize);
                            Quaternion qua = Quaternion.identity;
                            qua.eulerAngles = new Vector3(_syncState.dir.x, _syncState.dir.y, _syncState.dir.z);
                            tempGb.transform.rotation = qua;
                            FacilityState fs = allFacilityScript[_syncState.iTemplate];
                            if (fs != null && fs is FishrodState)
                            {
                                ((FishrodState)fs).AddDriftModel(tempGb, _syncState);
                            }
                        }
                        else
                        {
                            GameObject.Destroy(tempGb);
                        }
                        break;
                    // A rod whose key is already registered is destroyed, so spawning the same rod
                    // twice keeps the first.
                    case EFacilityType.EFishRod:
                        if (allFacilityScript.ContainsKey(_syncState.iTemplate))
                        {
                            GameObject.Destroy(tempGb);
                            break;
                        }
                        ResultantManager.ZoomGameObject(tempGb.transform, _syncState.fSize);
                        FishrodState sc = tempGb.GetComponent<FishrodState>();
                        if (sc == null)
                        {
                            sc = tempGb.AddComponent<FishrodState>();
                        }
                        ///用iTemplate作为key
                        sc.InitData(_syncState);
                        allFacilityScript.Add(_syncState.iTemplate, sc);
                        Control.sceneManager.miniMap.AddFishord(sc);

                        break;
                    // Croplands, placed facilities and extend markers: keyed by id, with
                    // duplicates destroyed; extend markers get a script but are not registered.
                    default:
                        if (allFacilityScript.ContainsKey((int)_syncState.id))
                        {
                            GameObject.Destroy(tempGb);
                        }
                        else
                        {
                            ResultantManager.ZoomGameObject(tempGb.transform, _syncState.fSize);
                            FacilityState fsc = tempGb.GetComponent<FacilityState>();
                            if (fsc == null)
                            {
                                fsc = tempGb.AddComponent<FacilityState>();
                            }
                            fsc.InitData(_syncState);
                            if (_syncState.iType != EFacilityType.EAddCropland)
                            {
                                allFacilityScript.Add((int)_syncState.id, fsc);
                            }
                        }
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Parses "x,y,z|x,y,z" into target: segments with fewer than three numbers are skipped, extra
    /// components ignored, and a number that fails to parse aborts with target unchanged.
    /// "1,2,3|4,5|6,7,8" yields two vectors; null leaves target unchanged; an empty string yields
    /// an empty array.
    /// </summary>
    void StringToVector3(string value,ref Vector3[] target)
    {
        if (value == null)
            return;
        string[] temp = value.Split('|');
        if (temp != null && temp.Length > 0)
        {
            Vector3[] tempArray = new Vector3[temp.Length];
            int count = 0;
            for (int i = 0; i < temp.Length; i++)
            {
                try
                {
                    string[] local = temp[i].Split(',');
                    if (local != null && local.Length > 2)
                    {
                        tempArray[count] = new Vector3(float.Parse(local[0]), float.Parse(local[1]), float.Parse(local[2]));
                        count++;
                    }
                }
                catch (Exception)
                {
                    return;
                }
            }
            // target is replaced even when nothing valid was found, giving a zero-length array.
            target = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                target[i] = tempArray[i];
            }
        }
    }

    #region interface for other
    /// <summary>
    /// 清空对应角色的家园数据
    /// </summary>
    public void FreeRoleSelfData()
    {
        hadGetHomelandInfo = false;
        mySelfHomelands.Clear();
        hadGetFacilityInWarehouse = false;
        facilityInWarehouse.Clear();
        hadGetFacilityInShop = false;
        facilityInShop.Clear();
        hadGetFishpondData = false;
        allFry.Clear();
        hadLoadAllFacility = true;
        currFishpondDatas = new FishLandData[10];
    }
    /// <summary>
    /// Leaving a homeland: the script registry is emptied without destroying objects, the steal
    /// selection is reset, the fishing trigger is released, the rod key counter restarts and all
    /// one-key loops stop.
    /// </summary>
    public void QuitHomelane()
    {
        allFacilityScript.Clear();
        extendFlag = null;

        isStealing = false;
        iSelectedCropGuid = -1;
        iSelectedLandIndex = 0;
        iSelectedLandLevel = 0;
        isStealing = false;
        // Passing the tracked drift makes the leave branch match, hiding the fishing buttons and
        // closing the fishpond GUI.
        TriggetFishing(iFishDrift, iFishingID, false);

        iCurrCommonFacility = -1001;

        isOnekeyCultureFish = false;
        isOnekeyHarvestCrop = false;
        isOnekeyHarvestFish = false;
        isOnekeyPlantCrop = false;
    }
    /// <summary>
    /// 每次加载场景的时候从游戏场景中得到
    /// </summary>
    /// <param name="state"></param>
    public void SetExtendFlag(FacilityState state)
    {
        extendFlag = state;
    }

    /// <summary>
    /// Loads the icon of every catalog crop together with its planting need and output icons;
    /// FreeCropsIcon reverses it.
    /// </summary>
    public void LoadCropsIcon()
    {
        if (crops == null || crops.Count <= 0)
        {
            return;
        }
        foreach (List<CropInfo> clist in crops.Values)
        {
            if (clist == null || clist.Count <= 0)
            {
                continue;
            }
            foreach (CropInfo ci in clist)
            {
                if (ci == null)
                {
                    continue;
                }
                ci.icon = Resource.GetIcon(ci.strIcon);
                FacilityNeed.LoadIcon(ref ci.plantNeed, false);
                LoadOutputIcon(ref ci.outPut);
            }
        }
    }
    /// <summary>
    /// isLoad true loads every output icon; false frees only icons that are loaded and clears them.
    /// </summary>
    void LoadOutputIcon(ref CropInfo.Output[] output, bool isLoad = true)
    {
        if (output == null)
            return;
        if (isLoad)
        {
            foreach (CropInfo.Output o in output)
            {
                o.icon = Resource.GetIcon(o.strIcon);
            }
        }
        else
        {
            foreach (CropInfo.Output o in output)
            {
                if (o.icon == null)
                    continue;
                Resource.FreeIcon(o.strIcon);
                o.icon = null;
            }
        }
    }
    /// <summary>
    /// Spawns one rod, and a drift when drift parses to at least two vectors (position then
    /// direction), from a scene event; the rod carries eventid in iBlindEvent. Any exception is
    /// caught and ignored.
    /// </summary>
    public void SceneEventToFishing(Vector3 rodPos,Vector3 rodDir,string drift,int eventid)
    {
        try
        {
            Facility rod = new Facility();
            rod.iType = EFacilityType.EFishRod;
            ////用负数区分
            rod.iTemplate = iCurrCommonFacility;
            rod.strModel = FISHING_ROD_MODEL;
            rod.position = rodPos;
            rod.dir = rodDir;
            rod.iBlindEvent = eventid;
            SetFacilityBornQueue(rod, false);


            Vector3[] tempDrift = new Vector3[0];

            StringToVector3(drift, ref tempDrift);
            if (tempDrift.Length >= 2)
            {
                Facility dr = new Facility();
                dr.iTemplate = iCurrCommonFacility;
                dr.iType = EFacilityType.EFishDrift;
                dr.strModel = FISHING_DRIFT_MODEL;
                dr.position = tempDrift[0];
                dr.dir = tempDrift[1];

                SetFacilityBornQueue(dr, false);
            }
            // Decremented whether or not a drift was queued, so the next rod gets a fresh key.
            iCurrCommonFacility--;
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Builds rods and drifts from four parallel lists: rod i pairs with drift i under one key,
    /// missing directions leave dir at its default, and rods beyond the drift count get no drift.
    /// Nothing spawns unless at least one rod and one drift parse.
    /// </summary>
    void InitFishingRodAndDrift(string rodPos, string rodDir, string driftPos, string driftDir)
    {
        Vector3[] rods = new Vector3[0];
        Vector3[] rodDirs = new Vector3[0];
        Vector3[] drifts = new Vector3[0];
        Vector3[] driftDirs = new Vector3[0];

        StringToVector3(rodPos, ref rods);
        StringToVector3(rodDir, ref rodDirs);
        StringToVector3(driftPos, ref drifts);
        StringToVector3(driftDir, ref driftDirs);

        if (rods == null || rods.Length <= 0)
            return;
        if (drifts == null || drifts.Length <= 0)
            return;

        for (int i = 0; i < rods.Length; i++)
        {
            Facility rod = new Facility();
            rod.iType = EFacilityType.EFishRod;
            ////用负数区分
            rod.iTemplate = iCurrCommonFacility;
            rod.strModel = FISHING_ROD_MODEL;
            rod.position = rods[i];
            if (rodDirs.Length > i)
            {
                rod.dir = rodDirs[i];
            }
            SetFacilityBornQueue(rod, false);

            if (drifts.Length > i)
            {
                Facility dr = new Facility();
                dr.iTemplate = iCurrCommonFacility;
                dr.iType = EFacilityType.EFishDrift;
                dr.strModel = FISHING_DRIFT_MODEL;
                dr.position = drifts[i];
                if (driftDirs.Length > i)
                {
                    dr.dir = driftDirs[i];
                }

                SetFacilityBornQueue(dr, false);
            }
            iCurrCommonFacility--;
        }
    }

    /// <summary>
    /// Default model names, replaced by the three strings in the enter-homeland reply before any
    /// rod, drift or extend marker is queued.
    /// </summary>
    string CROPLAND_ADD_MODEL = "jy_ty_kuojian_0";
    string FISHING_ROD_MODEL = "jy_ty_yugan_0";
    string FISHING_DRIFT_MODEL = "jy_ty_yupiao_0";


    /// <summary>
    /// Frees crop icons and, only for crops whose icon was loaded, their planting need and output
    /// icons.
    /// </summary>
    public void FreeCropsIcon()
    {
        if (crops == null || crops.Count <= 0)
        {
            return;
        }
        foreach (List<CropInfo> clist in crops.Values)
        {
            if (clist == null || clist.Count <= 0)
            {
                continue;
            }
            foreach (CropInfo ci in clist)
            {
                if (ci == null || ci.icon == null)
                {
                    continue;
                }
                Resource.FreeIcon(ci.strIcon);
                ci.icon = null;
                FacilityNeed.LoadIcon(ref ci.plantNeed, true);
                LoadOutputIcon(ref ci.outPut, false);
            }
        }
    }
    /// <summary>
    /// Keeps icons for the page [start, start+max) of the shop or warehouse list and frees all
    /// others; with 20 entries, start 8 and max 6, entries 8 to 13 are loaded and 0 to 7 and 14 to
    /// 19 freed.
    /// </summary>
    public void LoadFacilityIcons(int start, int max, bool inShop)
    {
        List<Facility> temp = facilityInShop;
        if (!inShop)
        {
            temp = facilityInWarehouse;
        }
        if (temp == null || temp.Count <= 0)
        {
            return;
        }
        int count = start;
        for (int i = start; i < temp.Count; i++)
        {
            if (i >= start + max)
            {
                break;
            }
            // count ends at min(start+max, Count), including null entries, so the last loop frees
            // exactly what follows the page.
            count++;
            if (temp[i] == null)
            {
                continue;
            }
            if(temp[i].strIcon != null && temp[i].strIcon != string.Empty)
                temp[i].tex = Resource.GetIcon(temp[i].strIcon);
            FacilityNeed.LoadIcon(ref temp[i].buyNeed, false);
            FacilityNeed.LoadIcon(ref temp[i].levelUpNeed, false);
        }
        for (int i = 0; i < start; i++)
        {
            if (temp[i] == null)
            {
                continue;
            }
            if (temp[i].tex != null)
            {
                Resource.FreeIcon(temp[i].strIcon);
                temp[i].tex = null;
            }
            FacilityNeed.LoadIcon(ref temp[i].buyNeed, true);
            FacilityNeed.LoadIcon(ref temp[i].levelUpNeed, true);
        }
        for (int i = count; i < temp.Count; i++)
        {
            if (temp[i] == null)
            {
                continue;
            }
            if (temp[i].tex != null)
            {
                Resource.FreeIcon(temp[i].strIcon);
                temp[i].tex = null;
            }
            FacilityNeed.LoadIcon(ref temp[i].buyNeed, true);
            FacilityNeed.LoadIcon(ref temp[i].levelUpNeed, true);
        }
    }
    /// <summary>
    /// Queues preview spawns for the page [start, start+max), tagging each with its list index in
    /// id so SetModel can attach it, and destroys existing previews before start and from start to
    /// the end of the list.
    /// </summary>
    public void LoadFacilityModels(int start, int max, bool inShop)
    {
        List<Facility> temp = facilityInShop;
        if (!inShop)
        {
            temp = facilityInWarehouse;
        }
        if (temp == null || temp.Count <= 0)
        {
            return;
        }
        int count = start;
        for (int i = start; i < temp.Count; i++)
        {
            if (i >= start + max)
            {
                break;
            }
            if (temp[i] == null)
            {
                continue;
            }
            Facility fa = new Facility();
            fa.id = i;
            fa.iType = inShop ? EFacilityType.EShop : EFacilityType.EWarehouse;
            // Names combine the entry name and list index, so entry "X" at index 3 becomes "X_3".
            fa.strName = string.Format("{0}_{1}",temp[i].strName,i);
            fa.strModel = temp[i].strModel;
            fa.strSkinTex = temp[i].strSkinTex;
            SetFacilityBornQueue(fa, false);
        }
        for (int i = 0; i < start; i++)
        {
            if (temp[i] == null)
            {
                continue;
            }
            if (temp[i].modelShow != null)
            {
                GameObject.Destroy(temp[i].modelShow);
                temp[i].modelShow = null;
            }
        }
        for (int i = count; i < temp.Count; i++)
        {
            if (temp[i] == null)
            {
                continue;
            }
            if (temp[i].modelShow != null)
            {
                GameObject.Destroy(temp[i].modelShow);
                temp[i].modelShow = null;
            }
        }
    }
    /// <summary>
    /// Destroys every preview model of the chosen list and frees icons, plus need icons, only where
    /// an icon is loaded.
    /// </summary>
    public void FreeAllFacilityResources(bool inShop)
    {
        List<Facility> temp = facilityInShop;
        if (!inShop)
        {
            temp = facilityInWarehouse;
        }
        if (temp == null || temp.Count <= 0)
        {
            return;
        }
        foreach (Facility fa in temp)
        {
            if (fa.modelShow != null)
            {
                GameObject.Destroy(fa.modelShow);
                fa.modelShow = null;
            }
            if (fa.tex != null)
            {
                Resource.FreeIcon(fa.strIcon);
                fa.tex = null;
                FacilityNeed.LoadIcon(ref fa.buyNeed, true);
                FacilityNeed.LoadIcon(ref fa.levelUpNeed, true);
            }
        }
    }

    /// <summary>
    /// Request sends a role id; the reply holds the owner id, a friend flag and the homeland
    /// records. The local player's own records refill the static list; another player's go only to
    /// the chooser GUI. Each record is: int id, name, icon, open byte, int crop time, short pond
    /// level, int fish time, description, an ignored short, int money, byte gold flag, int ingot,
    /// short prop count, then props of int id, name, icon, int count.
    /// </summary>
    public void HandleGetHomelandInfo(bool isReq,int role,Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.GetAllHomeland);
            msg.PutInt(role);
            msg.Send();
            msg = null;
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    int pId = reMsg.GetInt();
                    bool isFriend =reMsg.GetByte() == 1;
                    int count = reMsg.GetShort();
                    if (pId == PlayerManager.player.id)
                    {
                        mySelfHomelands.Clear();
                        for (int i = 0; i < count; i++)
                        {
                            Homeland temp = new Homeland();
                            temp.iHomeland = reMsg.GetInt();
                            temp.strName = reMsg.GetString();
                            temp.strIcon = reMsg.GetString();
                            temp.isOpen = reMsg.GetByte() == 1;
                            temp.fCropSurTime = reMsg.GetInt();
                            temp.iFishpondLevel = reMsg.GetShort();
                            temp.fFishSurTime =  reMsg.GetInt();
                            temp.strDes = reMsg.GetString();
                            // Record times are stamped at receipt so the remaining times count
                            // down from now.
                            temp.fishRecordTime = Utils.GetMatchTime();
                            temp.cropRecordTime = Utils.GetMatchTime();
                            ///短整形,为开启系统所需的等级值,目前为灭用处
                            reMsg.GetShort();
                            temp.buyNeed = new FacilityNeed("开启家园");
                            temp.buyNeed.iMoney = reMsg.GetInt();
                            // C# evaluates arguments left to right, so the gold-flag byte is read
                            // before the ingot int, matching the record order.
                            temp.buyNeed.SetIngotConsume(reMsg.GetByte() == 1, reMsg.GetInt());
                            int propCount = reMsg.GetShort();
                            if (propCount > 0)
                            {
                                temp.buyNeed.props = new HouseProp[propCount];
                                for (int j = 0; j < propCount; j++)
                                {
                                    temp.buyNeed.props[j] = new HouseProp();
                                    temp.buyNeed.props[j].iProp = reMsg.GetInt();
                                    temp.buyNeed.props[j].strName = reMsg.GetString();
                                    temp.buyNeed.props[j].strIcon = reMsg.GetString();
                                    temp.buyNeed.props[j].iNeedCount = reMsg.GetInt();
                                }
                            }
                            mySelfHomelands.Add(temp);
                        }
                        // The loaded flag is set only for the local player's own list.
                        hadGetHomelandInfo = true;
                        ChooseHomelandGUI ui = (ChooseHomelandGUI)Control.guiManager.FindGUI(GUIDef.GUI_ChooseHomelandGUI);
                        if (ui != null)
                        {
                            ui.SetHomelandInfo(mySelfHomelands, true, true);
                        }
                    }
                    else
                    {
                        List<Homeland> temp = new List<Homeland>();
                        for (int i = 0; i < count; i++)
                        {
                            Homeland data = new Homeland();
                            data.iHomeland = reMsg.GetInt();
                            data.strName = reMsg.GetString();
                            data.strIcon = reMsg.GetString();
                            data.isOpen = reMsg.GetByte() == 1;
                            data.fCropSurTime = reMsg.GetInt();
                            data.iFishpondLevel = reMsg.GetShort();
                            data.fFishSurTime = reMsg.GetInt();
                            data.strDes = reMsg.GetString();
                            ///短整形,为开启系统所需的等级值,目前为灭用处
                            reMsg.GetShort();
                            data.buyNeed = new FacilityNeed("开启家园");
                            data.buyNeed.iMoney = reMsg.GetInt();
                            data.buyNeed.SetIngotConsume(reMsg.GetByte() == 1, reMsg.GetInt());
                            int propCount = reMsg.GetShort();
                            if (propCount > 0)
                            {
                                data.buyNeed.props = new HouseProp[propCount];
                                for (int j = 0; j < propCount; j++)
                                {
                                    data.buyNeed.props[j] = new HouseProp();
                                    data.buyNeed.props[j].iProp = reMsg.GetInt();
                                    data.buyNeed.props[j].strName = reMsg.GetString();
                                    data.buyNeed.props[j].strIcon = reMsg.GetString();
                                    data.buyNeed.props[j].iNeedCount = reMsg.GetInt();
                                }
                            }
                            temp.Add(data);
                        }
                        ChooseHomelandGUI ui = (ChooseHomelandGUI)Control.guiManager.FindGUI(GUIDef.GUI_ChooseHomelandGUI);
                        if (ui != null)
                        {
                            ui.SetHomelandInfo(temp, isFriend, false);
                        }
                    }
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -3:
                    Control.guiManager.CloseGUI(GUIDef.GUI_ChooseHomelandGUI);
                    // -3 closes the chooser and shows an information dialog instead of a tip.
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "该角色尚未开启任何家园", "提示", null));
                    break;
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
            }
        }
    }
    /// <summary>
    /// On success the reply names the homeland to mark open; its buy cost is deducted and the tip
    /// names it. If the id is not in the local list no tip is shown.
    /// </summary>
    public void HandleCreateHomeland(bool isReq, int guid, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.CreateHomeland);
            msg.PutInt(guid);
            msg.Send();
            msg = null;
            // Like the other EnableSendingStatus calls in this class, it passes the request id
            // plus 10000.
            MessageHandler.EnableSendingStatus((short)(MessageID.CreateHomeland + 10000));
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    guid = reMsg.GetInt();
                    foreach (Homeland hs in mySelfHomelands)
                    {
                        if (hs != null)
                        {
                            if (hs.iHomeland == guid)
                            {
                                hs.isOpen = true;
                                if (hs.buyNeed != null)
                                {
                                    hs.buyNeed.DeductConsume();
                                }
                                tip = string.Format("您成功开启{0}", hs.strName);
                                break;
                            }
                        }
                    }
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -3:
                    tip = "等级不足";
                    break;
                case -4:
                    tip = "黄金不足";
                    break;
                case -5:
                    tip = "元宝不足";
                    break;
                case -6:
                    tip = "道具不足";
                    break;
                case -7:
                    tip = "此家园已创建";
                    break;
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
            }
        }
    }
    /// <summary>
    /// Enters a homeland. The reply carries ids, model names, spawn and slot positions, rod and
    /// drift strings, the facility limit, placed facilities and croplands with crops; everything
    /// except rods is queued with isFirst so hadLoadAllFacility tracks the initial spawn, and
    /// isWaitForLoadingScene holds the queue at the end.
    /// </summary>
    public void HandleEnterHomeland(bool isReq, int ower, int guid, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.EnterHomeland);
            msg.PutInt(ower);
            msg.PutInt(guid);
            msg.Send();
            msg = null;
            MessageHandler.EnableSendingStatus((short)(MessageID.EnterHomeland + 10000));
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    iCurrHomeland = reMsg.GetInt();
                    iMaster = reMsg.GetInt();
                    isFriendAndMaster = reMsg.GetByte() == 1;
                    // Model names are read first because the rod, drift and extend-marker
                    // descriptions queued below take them.
                    CROPLAND_ADD_MODEL = reMsg.GetString();
                    FISHING_ROD_MODEL = reMsg.GetString();
                    FISHING_DRIFT_MODEL = reMsg.GetString();
                    defaultPos = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());

                    // Slot positions must be parsed before the land loop looks them up by index.
                    StringToVector3(reMsg.GetString(), ref croplandPos);
                    StringToVector3(reMsg.GetString(), ref croplandDir);

                    InitFishingRodAndDrift(reMsg.GetString(), reMsg.GetString(), reMsg.GetString(), reMsg.GetString());

                    iMaxFacilityCount = reMsg.GetInt();
                    int count = reMsg.GetShort();
                    for (int i = 0; i < count; i++)
                    {
                        Facility data = new Facility();
                        // The EHouse value is replaced by the type byte read further down.
                        data.iType = EFacilityType.EHouse;
                        data.isOpen = true;

                        data.iGuid = reMsg.GetInt();
                        // id equals guid so CreateFacility's default branch registers placed
                        // facilities by guid.
                        data.id = data.iGuid;
                        data.iTemplate = reMsg.GetInt();
                        data.strName = reMsg.GetString();
                        data.strIcon= reMsg.GetString();
                        data.strModel = reMsg.GetString();
                        data.strSkinTex = reMsg.GetString();
                        data.iType = (EFacilityType)reMsg.GetByte();
                        data.canChangePos = reMsg.GetByte() == 1;
                        data.strFuction = reMsg.GetString();
                        data.canLevelUp = reMsg.GetByte() == 1;
                        data.strNewModel = reMsg.GetString();
                        data.levelUpNeed = new FacilityNeed("设施升级");
                        data.levelUpNeed.iMoney = reMsg.GetInt();
                        data.levelUpNeed.SetIngotConsume(reMsg.GetByte()==1,reMsg.GetInt());
                        int propCount = reMsg.GetShort();
                        if (propCount > 0)
                        {
                            data.levelUpNeed.props = new HouseProp[propCount];
                            for (int j = 0; j < propCount; j++)
                            {
                                data.levelUpNeed.props[j] = new HouseProp();
                                data.levelUpNeed.props[j].iProp = reMsg.GetInt();
                                data.levelUpNeed.props[j].strName = reMsg.GetString();
                                data.levelUpNeed.props[j].strIcon = reMsg.GetString();
                                data.levelUpNeed.props[j].iNeedCount = reMsg.GetInt();
                            }
                        }
                        data.length = reMsg.GetFloat();
                        data.width = reMsg.GetFloat();
                        data.position = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
                        data.dir = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
                        SetFacilityBornQueue(data, true);
                    }

                    // A fresh 9-slot array; lands missing from the reply stay null and every loop
                    // over the slots skips them.
                    currLandDatas = new LandData[9];

                    int landCount = reMsg.GetShort();
                    bool isExistNext = false;
                    for (int i = 0; i < landCount; i++)
                    {
                        Facility cra = new Facility();
                        cra.iType = EFacilityType.ECropland;
                        cra.iIndex = reMsg.GetByte();
                        cra.id = cra.iIndex;
                        cra.strModel = reMsg.GetString();
                        cra.strSkinTex = reMsg.GetString();
                        cra.isOpen = reMsg.GetByte() == 1;
                        cra.iLevel = reMsg.GetShort();

                        Facility cro = new Facility();

                        cro.iIndex = cra.iIndex;
                        cro.iLevel = cra.iLevel;
                        cro.iType = EFacilityType.ECrop;
                        cro.iGuid = reMsg.GetInt();
                        cro.strName = reMsg.GetString();
                        cro.iQuality = reMsg.GetByte();
                        cro.strIcon = reMsg.GetString();
                        cro.strModel = reMsg.GetString();
                        cro.strSkinTex = reMsg.GetString();
                        cro.isGoldenIngot = reMsg.GetByte() == 1;
                        cro.iAccIngot = reMsg.GetInt();
                        cro.iPlantTime = reMsg.GetInt();
                        cro.iSumTime = reMsg.GetInt();
                        cro.fLastTime = reMsg.GetInt();
                        // Index 0 or one past the parsed list leaves both positions at their
                        // default.
                        if (cra.iIndex >= 1 && cra.iIndex <= croplandPos.Length)
                        {
                            cra.position = croplandPos[cra.iIndex - 1];
                            cro.position = croplandPos[cra.iIndex - 1];
                        }
                        if (cra.iIndex >= 1 && cra.iIndex <= croplandDir.Length)
                        {
                            cra.dir = croplandDir[cra.iIndex - 1];
                            cro.dir = croplandDir[cra.iIndex - 1];
                        }
                        bool isNext = false;
                        // The first closed land in reply order is the next one that can be
                        // unlocked; lands 1 to 3 open and 4 closed give land 4 canOpen, and the
                        // owner also gets the extend marker there.
                        if (!cra.isOpen && !isExistNext)
                        {
                            isExistNext = true;
                            isNext = true;
                            if (iMaster == PlayerManager.player.id)
                            {
                                Facility add = new Facility();

                                add.iIndex = cra.iIndex;
                                add.iType = EFacilityType.EAddCropland;
                                add.strModel = CROPLAND_ADD_MODEL;
                                add.position = cra.position;
                                add.dir = cra.dir;
                                add.iLevel = cra.iLevel;
                                SetFacilityBornQueue(add, true);
                            }
                        }

                        LandData ld = new LandData();
                        ld.iIndex = cra.iIndex;
                        ld.isOpen = cra.isOpen;
                        ld.iLevel = cra.iLevel;
                        ld.canOpen = isNext;
                        // Crop fields are copied only for guid above 0; quality is clamped to
                        // 1..7.
                        if (cro.iGuid > 0)
                        {
                            ld.iCropGuid = cro.iGuid;
                            ld.strCropName = cro.strName;
                            ld.iAccIngot = cro.iAccIngot;
                            ld.isGoldenIngot = cro.isGoldenIngot;
                            ld.iPlantTime = cro.iPlantTime;
                            ld.iSumTime = cro.iSumTime;
                            ld.fLastTime = cro.fLastTime;
                            ld.iQuality = cro.iQuality;
                            ld.recordTime = Utils.GetMatchTime();
                            ld.iQuality = Mathf.Clamp(ld.iQuality, 1, 7);
                            ld.strCropIcon = cro.strIcon;
                        }
                        if (ld.iIndex >= 1 && ld.iIndex <= 9)
                        {
                            currLandDatas[ld.iIndex - 1] = ld;
                        }
                        // The land is queued before its crop, so the land's script is registered
                        // by the time the crop's ECrop branch looks it up by index.
                        SetFacilityBornQueue(cra, true);
                        SetFacilityBornQueue(cro ,true);
                    }
                    isWaitForLoadingScene = true;             
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -3:
                    tip = "角色没有此家园";
                    break;
                case -4:
                    tip = "角色等级不足";
                    break;
                case -5:
                    tip = "进入人数已达上限";
                    break;
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
            }
        }
    }
    /// <summary>
    /// Loads the steal count, unlock costs, cropland level table and crop catalog; the first int is
    /// read and discarded, so this reply is not filtered by homeland id.
    /// </summary>
    public void HandleGetCropInfo(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.GetAllCroplandInfo);
            msg.PutInt(iCurrHomeland);
            msg.Send();
            msg = null;
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    reMsg.GetInt();

                    iSurStealTime = reMsg.GetByte();

                    int allneedcount = reMsg.GetShort();
                    // With no unlock entries in the reply the previous unLockNeed array is kept.
                    if (allneedcount > 0)
                    {
                        unLockNeed = new FacilityNeed[allneedcount];
                        for (int i = 0; i < allneedcount; i++)
                        {
                            unLockNeed[i] = new FacilityNeed("开启农田");
                            unLockNeed[i].iIndex = reMsg.GetByte();
                            unLockNeed[i].iLevel = reMsg.GetShort();
                            unLockNeed[i].iMoney = reMsg.GetInt();
                            unLockNeed[i].SetIngotConsume(reMsg.GetByte() == 1, reMsg.GetInt());
                            int propCount = reMsg.GetShort();
                            if (propCount > 0)
                            {
                                unLockNeed[i].props = new HouseProp[propCount];
                                for (int j = 0; j < propCount; j++)
                                {
                                    unLockNeed[i].props[j] = new HouseProp();
                                    unLockNeed[i].props[j].iProp = reMsg.GetInt();
                                    unLockNeed[i].props[j].strName = reMsg.GetString();
                                    unLockNeed[i].props[j].strIcon = reMsg.GetString();
                                    unLockNeed[i].props[j].iNeedCount = reMsg.GetInt();
                                }
                            }
                        }
                    }
                    int countOflevel = reMsg.GetShort();
                    croplandLevels = new CroplandLevelInfo[countOflevel];
                    for (int i = 0; i < countOflevel; i++)
                    {
                        croplandLevels[i] = new CroplandLevelInfo();
                        croplandLevels[i].iLevel = reMsg.GetInt();
                        croplandLevels[i].strModel = reMsg.GetString();
                        croplandLevels[i].strSkinIcon = reMsg.GetString();
                        croplandLevels[i].iCurrAddition = reMsg.GetInt();
                        croplandLevels[i].iNextAddition = reMsg.GetInt();
                        croplandLevels[i].levelUpNeed = new FacilityNeed("农田升级");
                        croplandLevels[i].levelUpNeed.iLevel = reMsg.GetShort();
                        croplandLevels[i].levelUpNeed.iMoney = reMsg.GetInt();
                        croplandLevels[i].levelUpNeed.SetIngotConsume(reMsg.GetByte() == 1, reMsg.GetInt());
                        int propCount = reMsg.GetShort();
                        if (propCount > 0)
                        {
                            croplandLevels[i].levelUpNeed.props = new HouseProp[propCount];
                            for (int j = 0; j < propCount; j++)
                            {
                                croplandLevels[i].levelUpNeed.props[j] = new HouseProp();
                                croplandLevels[i].levelUpNeed.props[j].iProp = reMsg.GetInt();
                                croplandLevels[i].levelUpNeed.props[j].strName = reMsg.GetString();
                                croplandLevels[i].levelUpNeed.props[j].strIcon = reMsg.GetString();
                                croplandLevels[i].levelUpNeed.props[j].iNeedCount = reMsg.GetInt();
                            }
                        }
                        if (iMaxLandLevel <= croplandLevels[i].iLevel)
                        {
                            iMaxLandLevel = croplandLevels[i].iLevel;
                        }
                    }

                    crops.Clear();
                    int count = reMsg.GetShort();

                    List<ECropType> tempTypes = new List<ECropType>();
                    for (int i = 0; i < count; i++)
                    {
                        CropInfo data = new CropInfo();
                        data.iId = reMsg.GetInt();
                        data.strName = reMsg.GetString();
                        data.strIcon = reMsg.GetString();
                        data.strModel = reMsg.GetString();
                        data.type = (ECropType)reMsg.GetByte();
                        
                        data.iQuality = reMsg.GetByte();
                        // Quality is clamped into 1..textColors.Length before it is used to colour
                        // names.
                        data.iQuality = Mathf.Clamp(data.iQuality, 1, CommonText.textColors.Length);
                        data.plantNeed = new FacilityNeed("作物种植");
                        data.plantNeed.iLevel = reMsg.GetShort();
                        // The acceleration cost sits between the need level and the planting money
                        // in the record, so these reads cannot be reordered.
                        data.isGoldenIngot = reMsg.GetByte() == 1;
                        data.iAccelerateIngot = reMsg.GetInt();

                        data.plantNeed.iMoney = reMsg.GetInt();
                        data.plantNeed.SetIngotConsume(reMsg.GetByte() == 1, reMsg.GetInt());

                        int needCount = reMsg.GetShort();
                        if (needCount > 0)
                        {
                            data.plantNeed.props = new HouseProp[needCount];
                            for (int j = 0; j < needCount; j++)
                            {
                                data.plantNeed.props[j] = new HouseProp();
                                data.plantNeed.props[j].iProp = reMsg.GetInt();
                                data.plantNeed.props[j].strName = reMsg.GetString();
                                data.plantNeed.props[j].strIcon = reMsg.GetString();
                                data.plantNeed.props[j].iNeedCount = reMsg.GetInt();
                            }
                        }

                        int outputCount = reMsg.GetShort();
                        if (outputCount > 0)
                        {
                            data.outPut = new CropInfo.Output[outputCount];
                            for (int j = 0; j < outputCount; j++)
                            {
                                data.outPut[j] = new CropInfo.Output();
                                data.outPut[j].iTemplate = reMsg.GetInt();
                                data.outPut[j].strName = reMsg.GetString();
                                data.outPut[j].strIcon = reMsg.GetString();
                                data.outPut[j].iCount = reMsg.GetInt();
                            }
                        }
                        data.fSumTime = reMsg.GetFloat();
                        // Crops are grouped by type, keeping reply order within each group, and
                        // currCropTypes records each type once in first-seen order.
                        if (crops.ContainsKey(data.type))
                        {
                            if (crops[data.type] == null)
                            {
                                crops[data.type] = new List<CropInfo>();
                            }
                            crops[data.type].Add(data);
                        }
                        else
                        {
                            List<CropInfo> temp = new List<CropInfo>();
                            temp.Add(data);
                            crops.Add(data.type, temp);
                        }
                        if (!tempTypes.Contains(data.type))
                        {
                            tempTypes.Add(data.type);
                        }
                    }
                    currCropTypes = tempTypes.ToArray();
                    tempTypes.Clear();
                    tempTypes = null;

                    hadGetCropAndLandData = true;

                    PlantCropGUI gui = (PlantCropGUI)Control.guiManager.FindGUI(GUIDef.GUI_PlantCropGUI);
                    if (gui != null)
                    {
                        gui.SetBaseData();
                    }
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -2:
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
            }
        }
    }
    /// <summary>
    /// Unlocking a cropland. The reply's index is opened at level 1, its unlock cost deducted and
    /// its scene land upgraded; the following land becomes unlockable and the extend marker moves
    /// there. Unlocking land 4 opens 4, makes 5 unlockable and moves the marker to slot 5's
    /// position.
    /// </summary>
    public void HandleAddCropland(bool isReq, byte index, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.UnlockCroplandNeed);
            msg.PutInt(iCurrHomeland);
            msg.PutByte(index);
            msg.Send();
            msg = null;
            MessageHandler.EnableSendingStatus((short)(MessageID.UnlockCroplandNeed + 10000));
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    if (reMsg.GetInt() != iCurrHomeland)
                        break;
                    index = reMsg.GetByte();
                    if (index > 0 && index <= currLandDatas.Length)
                    {
                        if (currLandDatas[index - 1] != null)
                        {
                            currLandDatas[index - 1].isOpen = true;
                            currLandDatas[index - 1].iLevel = 1;
                            currLandDatas[index - 1].canOpen = false;
                        }
                    }
                    DeductCroplandLevelupConsume(0, index, 1);
                    string tex = string.Empty;
                    string model = string.Empty;
                    // The land's scene model is upgraded only when the level table has a first
                    // row; GetCropLandResources takes the level-1 row.
                    if (croplandLevels.Length > 0 && croplandLevels[0] != null)
                    {
                        GetCropLandResources(1, ref tex, ref model);
                        if (allFacilityScript.ContainsKey((int)index))
                        {
                            FacilityState fScript = allFacilityScript[(int)index];
                            if (fScript != null)
                            {
                                fScript.LevelUpLand(1, tex, model);
                            }
                        }
                    }
                    // index is raised by one to address the next land and lowered again below so
                    // the GUI receives the unlocked index.
                    index++;
                    if (index > 0 && index <= currLandDatas.Length)
                    {
                        if (currLandDatas[index - 1] != null)
                        {
                            currLandDatas[index - 1].canOpen = true;
                        }
                    }
                    if (extendFlag != null)
                    {
                        extendFlag.SetIndex(index);
                        //增加扩建标识
                        if (index >= 1 && index <= croplandPos.Length)
                        {
                            Vector3 pos = croplandPos[index - 1];
                            Vector3 dir = Vector3.zero;
                            if (index >= 1 && index <= croplandDir.Length)
                            {
                                dir = croplandDir[index - 1];
                            }
                            extendFlag.SetPos(pos, dir);
                        }
                        //最大了,直接销毁标识
                        else if (index > croplandDir.Length)
                        {
                            GameObject.Destroy(extendFlag.gameObject);
                            extendFlag = null;
                        }
                    }
                    index--;

                    PlantCropGUI gui = (PlantCropGUI)Control.guiManager.FindGUI(GUIDef.GUI_PlantCropGUI);
                    if (gui != null)
                    {
                        gui.LandLevelUp(index, 1);
                    }
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -3:
                    tip = "黄金不足";
                    break;
                case -4:
                    tip = "元宝不足";
                    break;
                case -5:
                    tip = "道具不足";
                    break;
                case -6:
                    tip = "等级不足";
                    break;
                case -7:
                    tip = "该农田已经开启了";
                    break;
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
            }
        }
    }
    /// <summary>
    /// Upgrading a cropland: the reply's level is stored on the land, the cost of the level just
    /// left is deducted, and the land's scene model and the plant GUI are updated; a reply level of
    /// 3 deducts row 2's need.
    /// </summary>
    public void HandleUpCropland(bool isReq, byte index, byte level, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.LevelupCroplandNeed);
            msg.PutInt(iCurrHomeland);
            msg.PutByte(index);
            msg.PutByte(level);
            msg.Send();
            msg = null;
            MessageHandler.EnableSendingStatus((short)(MessageID.LevelupCroplandNeed + 10000));
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    if (reMsg.GetInt() != iCurrHomeland)
                        break;
                    index = reMsg.GetByte();
                    level = (byte)reMsg.GetShort();
                    if (index > 0 && index <= currLandDatas.Length)
                    {
                        if (currLandDatas[index - 1] != null)
                        {
                            currLandDatas[index - 1].iLevel = level;
                        }
                    }
                    string tex = string.Empty;
                    string model = string.Empty;
                    // Level is a byte, so this stops only for 0, before anything is deducted.
                    if (level <= 0)
                        break;
                    DeductCroplandLevelupConsume(level - 1, index, 1);
                    GetCropLandResources(level, ref tex, ref model);
                    if (allFacilityScript.ContainsKey((int)index))
                    {
                        FacilityState fScript = allFacilityScript[(int)index];
                        if (fScript != null)
                        {
                            fScript.LevelUpLand(level, tex, model);
                        }
                    }
                    PlantCropGUI gui = (PlantCropGUI)Control.guiManager.FindGUI(GUIDef.GUI_PlantCropGUI);
                    if (gui != null)
                    {
                        gui.LandLevelUp(index, level);
                    }
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -3:
                    tip = "角色等级不足";
                    break;
                case -4:
                    tip = "已满级";
                    break;
                case -5:
                    tip = "黄金不足";
                    break;
                case -6:
                    tip = "元宝不足";
                    break;
                case -7:
                    tip = "道具不足";
                    break;
                case -8:
                    tip = "已经种植了作物的农田无法升级";
                    break;
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
            }
        }
    }
    /// <summary>
    /// Planting a crop. A one-key request also looks up the crop by template across all types,
    /// restarts the scan at slot 0 and sets the label. The reply queues the crop model, deducts the
    /// planting cost, updates the land and timers, then calls KeepOnOnekeyPlantCrop to plant the
    /// next land.
    /// </summary>
    public void HandlePlantCrop(bool isReq, byte index, int template, byte level, Message reMsg, bool onekey = false)
    {
        if (isReq)
        {
            isOnekeyPlantCrop = onekey;
            if (onekey)
            {
                foreach (List<CropInfo> cropList in crops.Values)
                {
                    if (cropList == null)
                        continue;
                    bool isBreak = false;
                    foreach (CropInfo tmpCrop in cropList)
                    {
                        if (tmpCrop == null)
                            continue;
                        if (tmpCrop.iId == template)
                        {
                            onekeyCrop = tmpCrop;
                            isBreak = true;
                            break;
                        }
                    }
                    if (isBreak)
                        break;
                }
                iOnekeyPlantCropIndex = 0;
                strCurrOnekey = "一键种植中";
            }
            Message msg = new Message(MessageID.PlantCropNeed);
            msg.PutInt(iCurrHomeland);
            msg.PutByte(index);
            msg.PutByte(level);
            msg.PutInt(template);
            msg.Send();
            msg = null;
            MessageHandler.EnableSendingStatus((short)(MessageID.PlantCropNeed + 10000));
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    if (reMsg.GetInt() != iCurrHomeland)
                        break;

                    index = reMsg.GetByte();
                    int temp = reMsg.GetInt();
                    if (crops != null)
                    {
                        foreach (List<CropInfo> list in crops.Values)
                        {
                            if (list == null)
                                continue;
                            foreach (CropInfo ci in list)
                            {
                                if (ci != null && ci.iId == temp)
                                {
                                    
                                    Facility temp2 = new Facility();

                                    temp2.iType = EFacilityType.ECrop;
                                    temp2.strIcon = ci.strIcon;
                                    temp2.strName = ci.strName;
                                    temp2.iQuality = ci.iQuality;
                                    temp2.strModel = ci.strModel;
                                    temp2.strSkinTex = ci.strSkinIcon;
                                    temp2.iAccIngot = ci.iAccelerateIngot;
                                    temp2.isGoldenIngot = ci.isGoldenIngot;
                                    temp2.iIndex = index;
                                    // The growth time is read only when a matching crop exists; it
                                    // becomes both iSumTime and the full remaining time fSurTime.
                                    temp2.iSumTime = (int)(reMsg.GetInt());
                                    // The land's crop guid is set to the crop's template id, which
                                    // is positive, so the one-key scan treats the land as
                                    // occupied.
                                    temp2.iGuid = ci.iId;
                                    temp2.iAccIngot = ci.iAccelerateIngot;
                                    temp2.isGoldenIngot = ci.isGoldenIngot;
                                    if (index >= 1 && index <= croplandPos.Length)
                                    {
                                        temp2.position = croplandPos[index - 1];
                                        if (index >= 1 && index <= croplandDir.Length)
                                        {
                                            temp2.dir = croplandDir[index - 1];
                                        }
                                    }
                                    if (ci.plantNeed != null)
                                    {
                                        ci.plantNeed.DeductConsume();
                                    }
                                    SetFacilityBornQueue(temp2, false);
                                    Control.guiManager.CloseGUI(GUIDef.GUI_PlantCropGUI);
                                    
                                    if (index > 0 && index <= currLandDatas.Length)
                                    {   
                                        if (currLandDatas[index - 1] != null)
                                        {
                                            currLandDatas[index - 1].strCropName = temp2.strName;
                                            currLandDatas[index - 1].iCropGuid = temp2.iGuid;
                                            currLandDatas[index - 1].iSumTime = temp2.iSumTime;
                                            currLandDatas[index - 1].fLastTime = temp2.fLastTime;
                                            currLandDatas[index - 1].iQuality = temp2.iQuality;
                                            currLandDatas[index - 1].iQuality = Mathf.Clamp(currLandDatas[index - 1].iQuality, 1, 7);
                                            currLandDatas[index - 1].recordTime = Utils.GetMatchTime();
                                            currLandDatas[index - 1].iAccIngot = temp2.iAccIngot;
                                            currLandDatas[index - 1].isGoldenIngot = temp2.isGoldenIngot;
                                            currLandDatas[index - 1].strCropIcon = temp2.strIcon;
                                            currLandDatas[index - 1].fSurTime = temp2.iSumTime;
                                        }
                                    }

                                    // Quality indexes the shared colour table for the coloured
                                    // crop name in the tip.
                                    string colString = Utils.ColorToHex(CommonText.textColors[temp2.iQuality]);
                                    tip = string.Format("成功种植了<color={0}>{1}</color>", colString, temp2.strName);

                                    ComputeCropTime();

                                    break;
                                }
                            }
                        }
                    }
                    KeepOnOnekeyPlantCrop();
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -3:
                    tip = "农田等级不足";
                    break;
                case -4:
                    tip = "黄金不足";
                    break;
                case -5:
                    tip = "元宝不足";
                    break;
                case -6:
                    tip = "道具不足";
                    break;
                case -7:
                    tip = "该农田已种植其它作物";
                    break;
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
                // Any failure code stops one-key planting, so the chain ends at the first refused
                // land.
                if (code != 0)
                {
                    isOnekeyPlantCrop = false;
                }
            }
        }
    }
    /// <summary>
    /// Sends the next one-key planting request. It first checks locally that the player can afford
    /// the crop, then sends for the first open, empty land from iOnekeyPlantCropIndex whose level
    /// reaches the need level. The request bypasses HandlePlantCrop, so the one-key flags stay
    /// unchanged.
    /// </summary>
    void KeepOnOnekeyPlantCrop()
    {
        if (!isOnekeyPlantCrop)
            return;
        if (onekeyCrop == null)
        {
            isOnekeyPlantCrop = false;
            return;
        }
        int level = 0;
        if (onekeyCrop.plantNeed != null)
        {
            level = onekeyCrop.plantNeed.iLevel;

            bool isOK = true;
            string tip = string.Empty;
            // Each failing check overwrites tip, so the last failure's text is shown; props are
            // checked only when the money checks passed.
            if(onekeyCrop.plantNeed.iMoney > PlayerManager.player.iGold)
            {
                isOK = false;
                tip = "需求的黄金不足";
            }
            // A gold-ingot cost must be met from iIngot alone; otherwise iIngot and iYinPiao
            // together must cover it.
            if (onekeyCrop.plantNeed.IsGoldenIngot)
            {
                if (PlayerManager.player.iIngot < onekeyCrop.plantNeed.Ingot)
                {
                    isOK = false;
                    tip = "需求的元宝不足";
                }
            }
            else if (PlayerManager.player.iIngot + PlayerManager.player.iYinPiao < onekeyCrop.plantNeed.Ingot)
            {
                isOK = false;
                tip = "需求的元宝不足";
            }
            if (isOK && onekeyCrop.plantNeed.props != null)
            {
                foreach (HouseProp hp in onekeyCrop.plantNeed.props)
                {
                    if (hp == null)
                        continue;
                    if (Control.packageManager.GetPropsNumByID(hp.iProp, 1) < hp.iNeedCount)
                    {
                        isOK = false;
                        tip = "需求的物品不足";
                        break;
                    }
                }
            }
            if (!isOK)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
                isOnekeyPlantCrop = false;
                return;
            }
        }

        // The scan starts at the slot just sent, which the reply has marked occupied; with lands 1
        // to 5 open and land 1 planted, it sends for land 2 and stores slot 1.
        for (int i = iOnekeyPlantCropIndex; i < currLandDatas.Length; i++)
        {
            if (currLandDatas[i] == null || !currLandDatas[i].isOpen)
            {
                if (i == currLandDatas.Length - 1)
                {
                    isOnekeyPlantCrop = false;
                    break;
                }
                continue;
            }
            if (currLandDatas[i].iCropGuid <= 0 && currLandDatas[i].iLevel >= level)
            {
                Message msg = new Message(MessageID.PlantCropNeed);
                msg.PutInt(iCurrHomeland);
                msg.PutByte((byte)(i + 1));
                msg.PutByte((byte)currLandDatas[i].iLevel);
                msg.PutInt(onekeyCrop.iId);
                msg.Send();
                msg = null;
                iOnekeyPlantCropIndex = i;
                // Sending for the last slot ends the loop at once, so its reply does not scan
                // again.
                if (i == currLandDatas.Length - 1)
                {
                    isOnekeyPlantCrop = false;
                }
                break;
            }
            if (i == currLandDatas.Length - 1)
            {
                isOnekeyPlantCrop = false;
            }
        }
    }
    /// <summary>
    /// Harvests (type 0) or accelerates (type 1) a crop; the reply charges any returned ingots,
    /// empties the land, removes the crop model and continues a one-key harvest.
    /// </summary>
    public void HandleHarvestCrop(bool isReq, byte index, byte type, byte level, int guid, Message reMsg = null, bool onekey = false)//加速或者收获
    {
        if (isReq)
        {
            isOnekeyHarvestCrop = onekey;
            Message msg = new Message(MessageID.GatherCropNeed);
            msg.PutInt(iCurrHomeland);
            msg.PutByte(index);
            msg.PutByte(level);
            msg.PutInt(guid);
            msg.PutByte(type);
            msg.Send();
            msg = null;
            MessageHandler.EnableSendingStatus((short)(MessageID.GatherCropNeed + 10000));
            // The scan start is reset on every manual request, whether or not it is one-key.
            iOnekeyHarvestCropIndex = 0;

            iHarvestType = type;

            if (isOnekeyHarvestCrop)
            {
                CropLandGUI gui = (CropLandGUI)Control.guiManager.FindGUI(GUIDef.GUI_CropLandGUI);
                if (gui != null)
                {
                    gui.SetOnekeyInfo(isOnekeyHarvestCrop, iHarvestType);
                }
            }
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    if (reMsg.GetInt() != iCurrHomeland)
                        break;

                    index = reMsg.GetByte();
                    // Crop replies list silver before gold ingots; fish replies use the opposite
                    // order.
                    int reyb = (int)reMsg.GetInt();
                    if (reyb > 0)
                    {
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao, -reyb, 1);
                        Statistics.UseCoins("加速收获作物", 1, "银元宝", reyb);
                    }
                    int reJyb = (int)reMsg.GetInt();
                    if (reJyb > 0)
                    {
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -reJyb, 1);
                        Statistics.UseCoins("加速收获作物", 1, "金元宝", reJyb);
                    }
                    if (index > 0 && index <= currLandDatas.Length)
                    {
                        if (currLandDatas[index - 1] != null)
                        {
                            currLandDatas[index - 1].strCropName = string.Empty;
                            currLandDatas[index - 1].iCropGuid = -1;
                            currLandDatas[index - 1].iSumTime = 0;
                            currLandDatas[index - 1].fLastTime = 0;
                            currLandDatas[index - 1].iQuality = 1;
                            currLandDatas[index - 1].recordTime = Utils.GetMatchTime();
                            currLandDatas[index - 1].iAccIngot = 0;
                            currLandDatas[index - 1].fSurTime = 0;

                            //种植作为会删除模型,这里要销毁贴图
                            if (Control.guiManager.FindGUI(GUIDef.GUI_CropLandGUI) !=null && currLandDatas[index - 1].cropIcon != null)
                            {
                                Resource.FreeIcon(currLandDatas[index - 1].strCropIcon);
                                currLandDatas[index - 1].cropIcon = null;
                                currLandDatas[index - 1].strCropIcon = string.Empty;
                            }
                        }
                    }
                    // Timers are recomputed after the land is emptied, so a homeland with no crop
                    // left gets -1.
                    ComputeCropTime();
                    if (allFacilityScript.ContainsKey((int)index))
                    {
                        FacilityState fScript = allFacilityScript[(int)index];
                        if (fScript != null)
                        {
                            fScript.RemoveExtraFacility();
                        }
                    }
                    
                    // The next one-key request goes out before the success tip is set, and the tip
                    // is shown once for this reply.
                    KeepOnOnekeyHarvestCrop();

                    tip = "收获成功";
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -3:
                    tip = "元宝不足";
                    break;
                case -4:
                    tip = "背包空间不足";
                    break;
                case -5:
                    tip = "作物未成熟";
                    break;
                case -6:
                    tip = "当前正在被摘取中";
                    break;
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
                // A failure ends one-key harvesting and tells the crop-land GUI.
                if (code != 0 && isOnekeyHarvestCrop)
                {
                    isOnekeyHarvestCrop = false;
                    CropLandGUI gui = (CropLandGUI)Control.guiManager.FindGUI(GUIDef.GUI_CropLandGUI);
                    if (gui != null)
                    {
                        gui.SetOnekeyInfo(isOnekeyHarvestCrop, iHarvestType);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Sends the next one-key crop harvest from iOnekeyHarvestCropIndex for the first open land
    /// holding a crop, skipping immature ones in harvest mode; reaching the last slot ends the loop
    /// and updates the GUI.
    /// </summary>
    void KeepOnOnekeyHarvestCrop()
    {
        if (isOnekeyHarvestCrop)
        {
            bool isFinish = false;
            for (int i = iOnekeyHarvestCropIndex; i < currLandDatas.Length; i++)
            {
                if (currLandDatas[i] == null || !currLandDatas[i].isOpen)
                {
                    if (i == currLandDatas.Length - 1)
                    {
                        isFinish = true;
                        break;
                    }
                    continue;
                }
                if (currLandDatas[i].iCropGuid > 0)
                {
                    // Remaining time is iSumTime minus elapsed seconds minus fLastTime; 3600 with
                    // 600000 units elapsed and fLastTime 0 leaves 3000, so the land is skipped
                    // when harvesting and sent when accelerating.
                    if ((currLandDatas[i].iSumTime - (Utils.GetMatchTime() - currLandDatas[i].recordTime) / 1000 - currLandDatas[i].fLastTime) > 0 && iHarvestType == 0)
                        continue;

                    Message msg = new Message(MessageID.GatherCropNeed);
                    msg.PutInt(iCurrHomeland);
                    msg.PutByte((byte)(i + 1));
                    msg.PutByte((byte)currLandDatas[i].iLevel);
                    msg.PutInt(currLandDatas[i].iCropGuid);
                    msg.PutByte(iHarvestType);
                    msg.Send();
                    msg = null;
                    iOnekeyHarvestCropIndex = i;
                    if (i == currLandDatas.Length - 1)
                    {
                        isFinish = true;
                    }
                    break;
                }
                else
                {
                    if (i == currLandDatas.Length - 1)
                    {
                        isFinish = true;
                        break;
                    }
                }
            }
            if (isFinish)
            {
                isOnekeyHarvestCrop = false;
                CropLandGUI gui = (CropLandGUI)Control.guiManager.FindGUI(GUIDef.GUI_CropLandGUI);
                if (gui != null)
                {
                    gui.SetOnekeyInfo(isOnekeyHarvestCrop, iHarvestType);
                }
            }
        }
    }
    /// <summary>
    /// Replaces the warehouse list with the reply's records, which carry no position, then marks it
    /// loaded and initialises an open warehouse GUI.
    /// </summary>
    public void HandleInitWarehouse(bool isReq, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.InitWarehouse);
            msg.PutInt(iCurrHomeland);
            msg.Send();
            msg = null;
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    if (reMsg.GetInt() != iCurrHomeland)
                        break;
                    facilityInWarehouse.Clear();
                    int count = reMsg.GetShort();
                    for (int i = 0; i < count; i++)
                    {
                        Facility data = new Facility();
                        data.iType = EFacilityType.EHouse;
                        data.iGuid = reMsg.GetInt();
                        data.iTemplate = reMsg.GetInt();
                        data.strName = reMsg.GetString();
                        data.strIcon = reMsg.GetString();
                        data.strModel = reMsg.GetString();
                        data.strSkinTex = reMsg.GetString();
                        data.canChangePos = reMsg.GetByte() == 1;
                        data.canLevelUp = reMsg.GetByte() == 1;
                        data.strNewModel = reMsg.GetString();
                        data.levelUpNeed = new FacilityNeed("设施升级");
                        data.levelUpNeed.iMoney = reMsg.GetInt();
                        data.levelUpNeed.SetIngotConsume(reMsg.GetByte() == 1, reMsg.GetInt());
                        int propCount = reMsg.GetShort();
                        if (propCount > 0)
                        {
                            data.levelUpNeed.props = new HouseProp[propCount];
                            for (int j = 0; j < propCount; j++)
                            {
                                data.levelUpNeed.props[j] = new HouseProp();
                                data.levelUpNeed.props[j].iProp = reMsg.GetInt();
                                data.levelUpNeed.props[j].strName = reMsg.GetString();
                                data.levelUpNeed.props[j].strIcon = reMsg.GetString();
                                data.levelUpNeed.props[j].iNeedCount = reMsg.GetInt();
                            }
                        }
                        data.length = reMsg.GetFloat();
                        data.width = reMsg.GetFloat();
                        data.strFuction = reMsg.GetString();
                        data.strDes = reMsg.GetString();

                        facilityInWarehouse.Add(data);
                    }
                    hadGetFacilityInWarehouse = true;
                    FacilityWarehouseGUI gui = (FacilityWarehouseGUI)Control.guiManager.FindGUI(GUIDef.GUI_FacilityWarehouseGUI);
                    if (gui != null)
                    {
                        gui.InitFaciltiyWarehouse();
                    }
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -2:
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
            }
        }
    }
    /// <summary>
    /// Appends the shop records to the static shop list; the first int and each record's level byte
    /// are read and discarded. An empty shop closes the shop GUI and shows a notice.
    /// </summary>
    public void HandleInitShop(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.InitShop);
            msg.PutInt(iCurrHomeland);
            msg.Send();
            msg = null;
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    int count = reMsg.GetInt();
                    int count2 = reMsg.GetShort();
                    for (int i = 0; i < count2; i++)
                    {
                        Facility data = new Facility();
                        data.iType = EFacilityType.EHouse;
                        data.iTemplate = reMsg.GetInt();
                        data.strName = reMsg.GetString();
                        data.strIcon = reMsg.GetString();
                        data.strModel = reMsg.GetString();
                        data.strSkinTex = reMsg.GetString();
                        data.iMaxCount = reMsg.GetByte();
                        data.HadCount = reMsg.GetByte();
                        byte level = reMsg.GetByte();
                        data.buyNeed = new FacilityNeed("购买设施");
                        data.buyNeed.iMoney = reMsg.GetInt();
                        data.buyNeed.SetIngotConsume(reMsg.GetByte() == 1, reMsg.GetInt());
                        int propCount = reMsg.GetShort();
                        if (propCount > 0)
                        {
                            data.buyNeed.props = new HouseProp[propCount];
                            for (int j = 0; j < propCount; j++)
                            {
                                data.buyNeed.props[j] = new HouseProp();
                                data.buyNeed.props[j].iProp = reMsg.GetInt();
                                data.buyNeed.props[j].strName = reMsg.GetString();
                                data.buyNeed.props[j].strIcon = reMsg.GetString();
                                data.buyNeed.props[j].iNeedCount = reMsg.GetInt();
                            }
                        }
                        data.strFuction = reMsg.GetString();
                        data.strDes = reMsg.GetString();

                        facilityInShop.Add(data);
                    }
                    hadGetFacilityInShop = true;
                    if (count2 == 0)
                    {
                        Control.guiManager.CloseGUI(GUIDef.GUI_FacilityShopGUI);
                        Control.guiManager.OpenGUI(new ShowInfoGUI(false, "暂未开放,敬请期待!", "提示", null));
                        // Returning here skips the tip check; hadGetFacilityInShop is already set.
                        return;
                    }
                    FacilityShopGUI gui = (FacilityShopGUI)Control.guiManager.FindGUI(GUIDef.GUI_FacilityShopGUI);
                    if (gui != null)
                    {
                        gui.InitFaciltiyShop();
                    }
                    break;

                case -1:
                    tip = "失败";
                    break;
                case -2:
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
            }
        }
    }
    /// <summary>
    /// A purchase increments the owned count of the shop entry with the reply's template, builds a
    /// warehouse-style copy of it and deducts the buy cost.
    /// </summary>
    public void HandleBuyFacility(bool isReq, int guid, Message reMsg = null)//设施ID,是添加到本地缓存
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.BuySingleFacility);
            msg.PutInt(iCurrHomeland);
            msg.PutInt(guid);
            msg.Send();
            msg = null;
            MessageHandler.EnableSendingStatus((short)(MessageID.BuySingleFacility + 10000));
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    if (reMsg.GetInt() != iCurrHomeland)
                        break;
                    Facility data = new Facility();
                    data.iType = EFacilityType.EHouse;
                    data.iGuid = reMsg.GetInt();
                    data.iTemplate = reMsg.GetInt();
                    if (facilityInShop != null)
                    {
                        foreach (Facility fa in facilityInShop)
                        {
                            if (fa.iTemplate == data.iTemplate)
                            {
                                fa.HadCount++;

                                data.strName = fa.strName;
                                data.strIcon = fa.strIcon;
                                data.strModel = fa.strModel;
                                data.strSkinTex = fa.strSkinTex;
                                data.canChangePos = fa.canChangePos;
                                data.canLevelUp = fa.canLevelUp;
                                data.strNewModel = fa.strNewModel;
                                if (fa.levelUpNeed != null)
                                {
                                    data.levelUpNeed = new FacilityNeed("设施升级");
                                    data.levelUpNeed.iMoney = fa.levelUpNeed.iMoney;
                                    data.levelUpNeed.SetIngotConsume(fa.levelUpNeed.IsGoldenIngot, fa.levelUpNeed.Ingot);
                                    if (fa.levelUpNeed.props != null)
                                    {
                                        data.levelUpNeed.props = new HouseProp[fa.levelUpNeed.props.Length];
                                        for (int i = 0; i < fa.levelUpNeed.props.Length; i++)
                                        {
                                            data.levelUpNeed.props[i] = new HouseProp();
                                            data.levelUpNeed.props[i].iProp = fa.levelUpNeed.props[i].iProp;
                                            data.levelUpNeed.props[i].strName = fa.levelUpNeed.props[i].strName;
                                            data.levelUpNeed.props[i].strIcon = fa.levelUpNeed.props[i].strIcon;
                                            data.levelUpNeed.props[i].iNeedCount = fa.levelUpNeed.props[i].iNeedCount;
                                        }
                                    }
                                }
                                data.length = fa.length;
                                data.width = fa.width;
                                data.strFuction = fa.strFuction;
                                data.strDes = fa.strDes;

                                if (fa.buyNeed != null)
                                {
                                    fa.buyNeed.DeductConsume();
                                }
                                tip = string.Format("购买成功,获得{0}", data.strName);
                                break;
                            }
                        }
                    }
                    // The warehouse is marked stale so it is requested again with the new item.
                    hadGetFacilityInWarehouse = false;
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -6:
                    tip = "该设施总数已达上限";
                    break;
                case -7:
                    tip = "家园设施数量已达上限";
                    break;
                case -3:
                    tip = "黄金不足";
                    break;
                case -4:
                    tip = "元宝不足";
                    break;
                case -5:
                    tip = "道具不足";
                    break;
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
            }
        }
    }
    /// <summary>
    /// type 0 recycles a placed facility into the warehouse and type 1 places or moves one; the
    /// reply acts only when the guid has a registered script.
    /// </summary>
    public void HandleSetFacilityPos(bool isReq, int guid, byte type, Vector3 pos, Vector3 dir, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.SetFacilitysPos);
            msg.PutInt(iCurrHomeland);
            msg.PutInt(guid);
            msg.PutByte(type);
            msg.PutFloat(pos.x);
            msg.PutFloat(pos.y);
            msg.PutFloat(pos.z);
            msg.PutFloat(dir.x);
            msg.PutFloat(dir.y);
            msg.PutFloat(dir.z);
            msg.Send();
            msg = null;
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    if (reMsg.GetInt() != iCurrHomeland)
                        break;
                    guid = reMsg.GetInt();
                    type = reMsg.GetByte();
                    pos = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
                    dir = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
                    if (allFacilityScript.ContainsKey(guid) && allFacilityScript[guid] != null)
                    {
                        if (type == 0)
                        {
                            // Recycling destroys the scene object, unregisters it and marks the
                            // warehouse stale.
                            hadGetFacilityInWarehouse = false;

                            allFacilityScript[guid].DestroySelf();
                            allFacilityScript.Remove(guid);

                            tip = "成功回收";

                            Control.guiManager.CloseGUI(GUIDef.GUI_FacilityMoveGUI);
                        }
                        else if (type == 1)
                        {
                            allFacilityScript[guid].SetPos(pos, dir);
                            // Removing inside the foreach is followed by break, so the enumerator
                            // is not used after the list changes.
                            foreach (Facility fac in facilityInWarehouse)
                            {
                                if (fac.iGuid == guid)
                                {
                                    facilityInWarehouse.Remove(fac);
                                    break;
                                }
                            }
                            tip = "保存成功";
                            FacilityMoveGUI fmgui = (FacilityMoveGUI)Control.guiManager.FindGUI(GUIDef.GUI_FacilityMoveGUI);
                            if (fmgui != null)
                            {
                                fmgui.FinishSavePos(guid, pos, dir);
                            }
                        }
                    }
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -3:
                    tip = "设施已回收";
                    break;
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
            }
        }
    }
    /// <summary>
    /// The reply describes the upgraded facility as an EModifyUpModel entry keyed by guid; queueing
    /// it lets CreateFacility download the new model and upgrade either the placed script or the
    /// warehouse entry.
    /// </summary>
    public void HandleLevelUpFacility(bool isReq, int guid, int template, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.FacilityLevelUpNeed);
            msg.PutInt(iCurrHomeland);
            msg.PutInt(template);
            msg.PutInt(guid);
            msg.Send();
            msg = null;
            MessageHandler.EnableSendingStatus((short)(MessageID.FacilityLevelUpNeed + 10000));
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    if (reMsg.GetInt() != iCurrHomeland)
                        break;
                    guid = reMsg.GetInt();
                    Facility data = new Facility();
                    data.iType = EFacilityType.EModifyUpModel;
                    data.id = guid;
                    data.iGuid = guid;
                    data.iTemplate = reMsg.GetInt();
                    data.strName = reMsg.GetString();
                    data.strIcon = reMsg.GetString();
                    data.strModel = reMsg.GetString();
                    data.strSkinTex = reMsg.GetString();
                    data.canChangePos = reMsg.GetByte() == 1;
                    data.canLevelUp = reMsg.GetByte() == 1;
                    data.strNewModel = reMsg.GetString();
                    data.levelUpNeed = new FacilityNeed();
                    data.levelUpNeed.iMoney = reMsg.GetInt();
                    data.levelUpNeed.SetIngotConsume(reMsg.GetByte() == 1, reMsg.GetInt());
                    int propCount = reMsg.GetShort();
                    if (propCount > 0)
                    {
                        data.levelUpNeed.props = new HouseProp[propCount];
                        for (int i = 0; i < propCount; i++)
                        {
                            data.levelUpNeed.props[i] = new HouseProp();
                            data.levelUpNeed.props[i].iProp = reMsg.GetInt();
                            data.levelUpNeed.props[i].strName = reMsg.GetString();
                            data.levelUpNeed.props[i].strIcon = reMsg.GetString();
                            data.levelUpNeed.props[i].iNeedCount = reMsg.GetInt();
                        }
                    }
                    data.length = reMsg.GetFloat();
                    data.width = reMsg.GetFloat();
                    data.strFuction = reMsg.GetString();
                    data.strDes = reMsg.GetString();
                    SetFacilityBornQueue(data, false);

                    Control.guiManager.CloseGUI(GUIDef.GUI_FacilityLevelUpGUI);

                    tip = "升级成功";
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -3:
                    tip = "该设施不可升级";
                    break;
                case -4:
                    tip = "黄金不足";
                    break;
                case -5:
                    tip = "元宝不足";
                    break;
                case -6:
                    tip = "道具不足";
                    break;
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
            }
        }
    }

    /// <summary>
    /// Change pushed by the server: applied only for a visitor of the affected homeland, and the
    /// early returns skip the tip. Facility records delete, restyle and move known scripts or queue
    /// unknown ones; land records restyle lands and add or remove their crop models.
    /// </summary>
    public void HandleModify(Message reMsg)
    {
        int code = reMsg.GetShort();
        string tip = string.Empty;

        switch (code)
        {
            case 0:
                if (reMsg.GetInt() != iCurrHomeland)
                    return;
                if (reMsg.GetInt() != iMaster)
                    return;
                if (PlayerManager.player.id == iMaster)
                    return;
                int count = reMsg.GetShort();
                for (int i = 0; i < count; i++)
                {
                    Facility fa = new Facility();
                    fa.iType = EFacilityType.EHouse;
                    fa.isOpen = true;

                    fa.iGuid = reMsg.GetInt();
                    fa.id = fa.iGuid;
                    fa.iTemplate = reMsg.GetInt();
                    // A state byte of 0 marks the facility as deleted.
                    bool isDelete = reMsg.GetByte() == 0;
                    fa.strName = reMsg.GetString();
                    fa.strIcon = reMsg.GetString();
                    fa.strModel = reMsg.GetString();
                    fa.strSkinTex = reMsg.GetString();
                    fa.position = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
                    fa.dir = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
                    if (allFacilityScript.ContainsKey(fa.iGuid)) 
                    {
                        if (allFacilityScript[fa.iGuid] != null)
                        {
                            FacilityState temp = allFacilityScript[fa.iGuid];
                            if (temp != null)
                            {
                                if (isDelete)
                                {
                                    allFacilityScript[fa.iGuid].DestroySelf();
                                    allFacilityScript.Remove(fa.iGuid);
                                }
                                else
                                {
                                    allFacilityScript[fa.iGuid].ModifyAppearance(fa.strSkinTex, fa.strModel);
                                    allFacilityScript[fa.iGuid].SetPos(fa.position, fa.dir);

                                }
                            }
                        }
                    }
                    else
                    {
                        SetFacilityBornQueue(fa, false);
                    }
                }
                int count2 = reMsg.GetShort();
                for (int i = 0; i < count2; i++)
                {
                    Facility land = new Facility();
                    land.iType = EFacilityType.ECropland;
                    land.iIndex = reMsg.GetByte();
                    land.id = land.iIndex;
                    land.strModel = reMsg.GetString();
                    land.strSkinTex = reMsg.GetString();

                    Facility crop = new Facility();
                    crop.id = land.iIndex;
                    crop.iIndex = land.iIndex;
                    crop.iLevel = land.iLevel;
                    crop.iType = EFacilityType.ECrop;
                    crop.iGuid = reMsg.GetInt();
                    crop.strModel = reMsg.GetString();
                    crop.strSkinTex = reMsg.GetString();
                    crop.iPlantTime = reMsg.GetInt();
                    crop.iSumTime = reMsg.GetInt();
                    crop.fLastTime = reMsg.GetInt();

                    if (allFacilityScript.ContainsKey((int)land.id))
                    {
                        FacilityState fScript = allFacilityScript[(int)land.id];
                        if (fScript != null)
                        {
                            fScript.ModifyAppearance(land.strSkinTex, land.strModel);
                            if (crop.iGuid > 0)
                            {
                                // The crop is spawned at the land object's current position rather
                                // than the slot tables.
                                if (fScript.gameObject != null)
                                {
                                    crop.position = fScript.gameObject.transform.position;
                                    SetFacilityBornQueue(crop, false);
                                }
                            }
                            else
                            {
                                //删除果实
                                fScript.RemoveExtraFacility();
                            }
                        }
                    }
                }
                break;
            case -1:
                tip = "失败";
                break;
            case -2:
            default:
                tip = "服务器错误";
                break;
        }
        if (tip != string.Empty)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
        }
    }

    /// <summary>
    /// Begin-steal request names the owner and homeland; success starts the progress bar with the
    /// server duration and plays a looping action on the local player for the same time.
    /// </summary>
    public void HandleBeginStealCrop(bool isReq, byte index, byte level, int guid, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.BeginStealCmd);
            msg.PutInt(iMaster);
            msg.PutInt(iCurrHomeland);
            msg.PutByte(index);
            msg.PutByte(level);
            msg.PutInt(guid);
            msg.Send();
            msg = null;
            MessageHandler.EnableSendingStatus((short)(MessageID.BeginStealCmd + 10000));
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    isStealing = true;
                    startStealTime = Time.time;
                    fProgressTime = reMsg.GetInt();
                    PlayerManager.playerState.DisplayAction("yinchang",
                        WrapMode.Loop, fProgressTime);
                    
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -3:
                    tip = "没有种植作物";
                    break;
                case -4:
                    tip = "不能重复摘取";
                    break;
                case -5:
                    tip = "该作物被摘取总次数已达上限";
                    break;
                case -6:
                    tip = "作物还没有成熟";
                    break;
                case -7:
                    tip = "摘取CD时间未到";
                    break;
                case -8:
                    tip = "当天在他人家园摘取作物次数已达上限了";
                    break;
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
            }
        }
    }
    /// <summary>
    /// Any finish reply stops stealing and hands an interrupt sync for the local player to the
    /// actor manager; success in another player's homeland lowers iSurStealTime, clamped at zero.
    /// </summary>
    public void HandleFinishStealCrop(bool isReq, byte index, byte level, int guid, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.FinishStealCmd);
            msg.PutInt(iMaster);
            msg.PutInt(iCurrHomeland);
            msg.PutByte(index);
            msg.PutByte(level);
            msg.PutInt(guid);
            msg.Send();
            msg = null;
        }
        else
        {
            int code = reMsg.GetShort();
            isStealing = false;
            InterruptSync sync = new InterruptSync();
            sync.lRoleId = PlayerManager.player.id;
            Control.actorManager.SetInterruptSync(sync);
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    if (iMaster != PlayerManager.player.id)
                    {
                        iSurStealTime--;
                        if (iSurStealTime < 0)
                            iSurStealTime = 0;
                    }
                    tip = "摘取成功";
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -3:
                    tip = "没有种植作物";
                    break;
                case -4:
                    tip = "背包空间不足";
                    break;
                case -5:
                    tip = "该作物被摘取总次数已达上限";
                    break;
                case -6:
                    tip = "作物还没有成熟";
                    break;
                case -7:
                    tip = "摘取CD时间未到";
                    break;
                case -8:
                    tip = "当天在他人家园摘取作物次数已达上限了";
                    break;
                case -9:
                    tip = "不能重复摘取";
                    break;
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
            }
        }
    }
    /// <summary>
    /// Loads fishing count, pond level, pond level table, fry catalog and pond slots. A reply for
    /// another homeland returns without a tip. Fry farm counts are reset and recounted from
    /// occupied slots.
    /// </summary>
    public void HandleGetFishpondInfo(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.GetAllFishpondInfo);
            msg.PutInt(iCurrHomeland);
            msg.Send();
            msg = null;
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    if (reMsg.GetInt() != iCurrHomeland)
                        return;
                    iSurFishingTime = reMsg.GetByte();
                    iCurrFishpondLevel = reMsg.GetShort();

                    int countOflevel = reMsg.GetShort();
                    fishpondLevels = new CroplandLevelInfo[countOflevel];
                    for (int i = 0; i < countOflevel; i++)
                    {
                        fishpondLevels[i] = new CroplandLevelInfo();
                        fishpondLevels[i].iLevel = reMsg.GetInt();
                        fishpondLevels[i].iCurrAddition = reMsg.GetInt();
                        fishpondLevels[i].iNextAddition = reMsg.GetInt();
                        fishpondLevels[i].levelUpNeed = new FacilityNeed("鱼塘升级");
                        fishpondLevels[i].levelUpNeed.iLevel = reMsg.GetShort();
                        fishpondLevels[i].levelUpNeed.iMoney = reMsg.GetInt();
                        fishpondLevels[i].levelUpNeed.SetIngotConsume(reMsg.GetByte() == 1, reMsg.GetInt());
                        int propCount = reMsg.GetShort();
                        if (propCount > 0)
                        {
                            fishpondLevels[i].levelUpNeed.props = new HouseProp[propCount];
                            for (int j = 0; j < propCount; j++)
                            {
                                fishpondLevels[i].levelUpNeed.props[j] = new HouseProp();
                                fishpondLevels[i].levelUpNeed.props[j].iProp = reMsg.GetInt();
                                fishpondLevels[i].levelUpNeed.props[j].strName = reMsg.GetString();
                                fishpondLevels[i].levelUpNeed.props[j].strIcon = reMsg.GetString();
                                fishpondLevels[i].levelUpNeed.props[j].iNeedCount = reMsg.GetInt();
                            }
                        }
                        if (iMaxFishpondLevel <= fishpondLevels[i].iLevel)
                        {
                            iMaxFishpondLevel = fishpondLevels[i].iLevel;
                        }
                    }

                    allFry.Clear();
                    int count = reMsg.GetShort();
                    for (int i = 0; i < count; i++)
                    {
                        Fry fy = new Fry();
                        fy.iTemplate = reMsg.GetInt();
                        fy.strName = reMsg.GetString();
                        fy.strIcon = reMsg.GetString();
                        fy.iQuality = reMsg.GetByte();
                        fy.iQuality = Mathf.Clamp(fy.iQuality, 1, 7);
                        fy.iMaxFramCount = reMsg.GetInt();
                        fy.CurrFramCount = 0;
                        
                        fy.iMaxWeight = reMsg.GetInt();
                        fy.iMinWeight = reMsg.GetInt();
                        fy.iSellMoney = reMsg.GetInt();
                        fy.iGetExp = reMsg.GetInt();

                        fy.plantNeed = new FacilityNeed("鱼苗养殖");
                        fy.plantNeed.iLevel = reMsg.GetShort();
                        // The fry's own acceleration cost is read as ingot int then gold byte, the
                        // reverse of the FacilityNeed layout on the next lines.
                        fy.SetIngotConsume(reMsg.GetInt(), reMsg.GetByte() == 1);
                        fy.plantNeed.iMoney = reMsg.GetInt();
                        fy.plantNeed.SetIngotConsume(reMsg.GetByte() == 1, reMsg.GetInt());
                        int needCount = reMsg.GetShort();
                        if (needCount > 0)
                        {
                            fy.plantNeed.props = new HouseProp[needCount];
                            for (int j = 0; j < needCount; j++)
                            {
                                fy.plantNeed.props[j] = new HouseProp();
                                fy.plantNeed.props[j].iProp = reMsg.GetInt();
                                fy.plantNeed.props[j].strName = reMsg.GetString();
                                fy.plantNeed.props[j].strIcon = reMsg.GetString();
                                fy.plantNeed.props[j].iNeedCount = reMsg.GetInt();
                            }
                        }
                        fy.iMatureTime = reMsg.GetInt();
                        fy.iFishTime = reMsg.GetInt();

                        allFry.Add(fy);
                    }
                    // All 10 slots first become closed and empty; only slots in the reply are
                    // replaced and opened.
                    for (int i = 0; i < 10; i++)
                    {
                        currFishpondDatas[i] = new FishLandData();
                        currFishpondDatas[i].iIndex = (byte)(i + 1);
                        currFishpondDatas[i].isOpen = false;
                        currFishpondDatas[i].iFryId = -1;
                        currFishpondDatas[i].iQuality = 1;
                        currFishpondDatas[i].iMaxWeight = 0;
                        currFishpondDatas[i].iMinWeight = 0;
                        currFishpondDatas[i].iSellMoney = 0;
                        currFishpondDatas[i].iGetExp = 0;
                    }
                    int count2 = reMsg.GetShort();
                    for (int i = 0; i < count2; i++)
                    {
                        FishLandData fld = new FishLandData();
                        fld.iIndex = reMsg.GetByte();
                        fld.iFryId = reMsg.GetInt();
                        fld.fSurMatureTime = reMsg.GetInt();
                        fld.fSurFishTime = reMsg.GetInt();
                        fld.recordTime = Utils.GetMatchTime();
                        fld.isOpen = true;
                        
                        if (fld.iFryId > 0)
                        {
                            foreach (Fry fr in allFry)
                            {
                                if (fld.iFryId == fr.iTemplate)
                                {
                                    fld.strFryIcon = fr.strIcon;
                                    fld.iMatureTime = fr.iMatureTime;
                                    fld.iFishTime = fr.iFishTime;
                                    fld.strFryName = fr.strName;
                                    fld.iQuality = fr.iQuality;
                                    fld.iMaxWeight = fr.iMaxWeight;
                                    fld.iMinWeight = fr.iMinWeight;
                                    fld.iSellMoney = fr.iSellMoney;
                                    fld.iGetExp = fr.iGetExp;
                                    // fLastTime is the growth already done: mature time 1200 with
                                    // 900 remaining gives 300.
                                    fld.fLastTime = fld.iMatureTime - fld.fSurMatureTime;
                                    fld.isGoldenIngot = fr.isGoldenIngot;
                                    fld.iAccIngot = fr.iAccIngot;
                                    fr.CurrFramCount++;
                                    break;
                                }
                            }
                        }

                        if (fld.iIndex >= 1 && fld.iIndex <= currFishpondDatas.Length)
                        {
                            currFishpondDatas[fld.iIndex - 1] = fld;
                        }
                    }

                    hadGetFishpondData = true;

                    FishpondGUI fgui = (FishpondGUI)Control.guiManager.FindGUI(GUIDef.GUI_FishpondGUI);
                    if (fgui != null)
                    {
                        fgui.SetBaseData();
                    }
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -2:
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
            }
        }

    }
    /// <summary>
    /// Upgrading the fishpond: the cost of the level left is deducted, the new level's
    /// iCurrAddition first slots are opened, and the homeland entry and fishpond GUI are updated.
    /// Level 2 with addition 6 opens slots 0 to 5.
    /// </summary>
    public void HandleUpFishpond(bool isReq, byte level, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.BuyFishpondNeed);
            msg.PutInt(iCurrHomeland);
            msg.PutByte(level);
            msg.Send();
            msg = null;
            MessageHandler.EnableSendingStatus((short)(MessageID.BuyFishpondNeed + 10000));
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    int tempHomeland = reMsg.GetInt();
                    if (tempHomeland != iCurrHomeland)
                        break;
                    // The short is truncated to a byte, so levels stay within 0..255.
                    iCurrFishpondLevel = (byte)reMsg.GetShort();
                    if (iCurrFishpondLevel <= 0)
                        break;
                    DeductCroplandLevelupConsume(iCurrFishpondLevel - 1, 1, 2);
                    foreach (CroplandLevelInfo cri in fishpondLevels)
                    {
                        if (cri == null)
                            continue;
                        if (cri.iLevel == iCurrFishpondLevel)
                        {
                            int addCount = cri.iCurrAddition;
                            // Slots are opened only if the array holds at least addCount entries.
                            if (currFishpondDatas != null && currFishpondDatas.Length >= addCount)
                            {
                                for (int i = 0; i < addCount; i++)
                                {
                                    if (currFishpondDatas[i] != null && !currFishpondDatas[i].isOpen)
                                    {
                                        currFishpondDatas[i].isOpen = true;
                                    }
                                }
                            }
                            break;
                        }
                    }
                    if (mySelfHomelands != null)
                    {
                        foreach (Homeland home in mySelfHomelands)
                        {
                            if (home.iHomeland == tempHomeland)
                            {
                                home.iFishpondLevel = iCurrFishpondLevel;
                                break;
                            }
                        }
                    }
                    FishpondGUI fgui = (FishpondGUI)Control.guiManager.FindGUI(GUIDef.GUI_FishpondGUI);
                    if (fgui != null)
                    {
                        fgui.LandLevelUp(iCurrFishpondLevel);
                    }

                    tip = string.Format("鱼塘成功升到{0}级", iCurrFishpondLevel);
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -3:
                    tip = "角色等级不足";
                    break;
                case -4:
                    tip = "已满级";
                    break;
                case -5:
                    tip = "黄金不足";
                    break;
                case -6:
                    tip = "元宝不足";
                    break;
                case -7:
                    tip = "道具不足";
                    break;
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
            }
        }
    }
    /// <summary>
    /// Culturing fry in a pond slot, mirroring HandlePlantCrop: a one-key request picks the fry by
    /// template and restarts the scan; the reply deducts the cost, counts the fry, fills the slot
    /// with full timers and continues the one-key chain.
    /// </summary>
    public void HandleFishCulture(bool isReq, int template, byte index, byte level, Message reMsg = null, bool onekey = false)
    {
        if (isReq)
        {
            isOnekeyCultureFish = onekey;
            if (onekey)
            {
                iOnekeyCultureFishIndex = 0;
                foreach (Fry fry in allFry)
                {
                    if (fry == null)
                        continue;
                    if (fry.iTemplate == template)
                    {
                        onekeyFry = fry;
                        break;
                    }
                }
                strCurrOnekey = "一键养殖中";
                FishpondGUI gui = (FishpondGUI)Control.guiManager.FindGUI(GUIDef.GUI_FishpondGUI);
                if (gui != null)
                {
                    gui.SetOnekeyCultureInfo(isOnekeyCultureFish, iHarvestType);
                }
            }
            Message msg = new Message(MessageID.PlantFry);
            msg.PutInt(iCurrHomeland);
            msg.PutByte(index);
            msg.PutByte(level);
            msg.PutInt(template);
            msg.Send();
            msg = null;
            MessageHandler.EnableSendingStatus((short)(MessageID.PlantFry + 10000));
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    if (reMsg.GetInt() != iCurrHomeland)
                        break;

                    index = reMsg.GetByte();
                    int temp = reMsg.GetInt();
                    if (allFry != null)
                    {
                        foreach (Fry data in allFry)
                        {
                            if (data != null)
                            {
                                if (data.iTemplate == temp)
                                {
                                    if (data.plantNeed != null)
                                    {
                                        data.plantNeed.DeductConsume();
                                    }
                                    data.CurrFramCount++;

                                    if (index > 0 && index <= currFishpondDatas.Length)
                                    {
                                        if (currFishpondDatas[index - 1] != null)
                                        {
                                            currFishpondDatas[index - 1].strFryName = data.strName;
                                            currFishpondDatas[index - 1].iFryId = data.iTemplate;

                                            currFishpondDatas[index - 1].iMatureTime = data.iMatureTime;
                                            currFishpondDatas[index - 1].iFishTime = data.iFishTime;
                                            currFishpondDatas[index - 1].fSurMatureTime = data.iMatureTime;
                                            currFishpondDatas[index - 1].fSurFishTime = data.iFishTime;
                                            currFishpondDatas[index - 1].iMaxWeight = data.iMaxWeight;
                                            currFishpondDatas[index - 1].iMinWeight = data.iMinWeight;
                                            currFishpondDatas[index - 1].iQuality = data.iQuality;
                                            currFishpondDatas[index - 1].iQuality = Mathf.Clamp(currFishpondDatas[index - 1].iQuality, 1, 7);
                                            currFishpondDatas[index - 1].recordTime = Utils.GetMatchTime();
                                            currFishpondDatas[index - 1].iAccIngot = data.iAccIngot;
                                            currFishpondDatas[index - 1].isGoldenIngot = data.isGoldenIngot;
                                            currFishpondDatas[index - 1].iSellMoney = data.iSellMoney;
                                            currFishpondDatas[index - 1].iGetExp = data.iGetExp;
                                            currFishpondDatas[index - 1].fLastTime = 0f;
                                            FishpondGUI fmgui = (FishpondGUI)Control.guiManager.FindGUI(GUIDef.GUI_FishpondGUI);
                                            if (fmgui != null)
                                            {
                                                // The fry icon is swapped only while the fishpond
                                                // GUI is open.
                                                if (currFishpondDatas[index - 1].fryIcon != null)
                                                {
                                                    Resource.FreeIcon(currFishpondDatas[index - 1].strFryIcon);
                                                    currFishpondDatas[index - 1].fryIcon = null;
                                                }
                                                currFishpondDatas[index - 1].strFryIcon = data.strIcon;
                                                currFishpondDatas[index - 1].fryIcon = Resource.GetIcon(currFishpondDatas[index - 1].strFryIcon);
                                                fmgui.FinishPlant();
                                            }
                                            
                                        }
                                    }

                                    string colString = Utils.ColorToHex(CommonText.textColors[data.iQuality]);
                                    tip = string.Format("成功养殖了<color={0}>{1}</color>", colString, data.strName);
                                    ComputeFishTime();
                                    break;
                                }
                            }
                        }
                    }
                    KeepOnOnekeyCultureFish();
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -3:
                    tip = "鱼塘等级不足";
                    break;
                case -4:
                    tip = "黄金不足";
                    break;
                case -5:
                    tip = "元宝不足";
                    break;
                case -6:
                    tip = "道具不足";
                    break;
                case -7:
                    tip = "该位置已养殖其它鱼苗";
                    break;
                case -8:
                    tip = "此鱼苗已达到最大养殖上限";
                    break;
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
                if (code != 0 && isOnekeyCultureFish)
                {
                    isOnekeyCultureFish = false;
                    FishpondGUI gui = (FishpondGUI)Control.guiManager.FindGUI(GUIDef.GUI_FishpondGUI);
                    if (gui != null)
                    {
                        gui.SetOnekeyCultureInfo(isOnekeyCultureFish, iHarvestType);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Sends the next one-key culture request after checking that the fry is known, below its farm
    /// limit and affordable, using the same rules as planting, then picks the first open empty slot
    /// from iOnekeyCultureFishIndex at the current pond level.
    /// </summary>
    void KeepOnOnekeyCultureFish()
    {
        if (!isOnekeyCultureFish)
            return;
        if (onekeyFry == null)
        {
            isOnekeyCultureFish = false;
            FishpondGUI gui = (FishpondGUI)Control.guiManager.FindGUI(GUIDef.GUI_FishpondGUI);
            if (gui != null)
            {
                gui.SetOnekeyCultureInfo(isOnekeyCultureFish, iHarvestType);
            }
            return;
        }
        if (onekeyFry.isFullFramCount)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "此鱼苗已达到最大养殖上限", false));
            isOnekeyCultureFish = false;
            FishpondGUI gui = (FishpondGUI)Control.guiManager.FindGUI(GUIDef.GUI_FishpondGUI);
            if (gui != null)
            {
                
                gui.SetOnekeyCultureInfo(isOnekeyCultureFish, iHarvestType);
                
            }
            return;
        }
        if (onekeyFry.plantNeed != null)
        {
            bool isOK = true;
            string tip = string.Empty;
            if (onekeyFry.plantNeed.iMoney > PlayerManager.player.iGold)
            {
                isOK = false;
                tip = "需求的黄金不足";
            }
            if (onekeyFry.plantNeed.IsGoldenIngot)
            {
                if (PlayerManager.player.iIngot < onekeyFry.plantNeed.Ingot)
                {
                    isOK = false;
                    tip = "需求的元宝不足";
                }
            }
            else if (PlayerManager.player.iIngot + PlayerManager.player.iYinPiao < onekeyFry.plantNeed.Ingot)
            {
                isOK = false;
                tip = "需求的元宝不足";
            }
            if (isOK && onekeyFry.plantNeed.props != null)
            {
                foreach (HouseProp hp in onekeyFry.plantNeed.props)
                {
                    if (hp == null)
                        continue;
                    if (Control.packageManager.GetPropsNumByID(hp.iProp, 1) < hp.iNeedCount)
                    {
                        isOK = false;
                        tip = "需求的物品不足";
                        break;
                    }
                }
            }
            if (!isOK)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
                isOnekeyCultureFish = false;
                FishpondGUI gui = (FishpondGUI)Control.guiManager.FindGUI(GUIDef.GUI_FishpondGUI);
                if (gui != null)
                {
                    gui.SetOnekeyCultureInfo(isOnekeyCultureFish, iHarvestType);
                }
                return;
            }
        }

        for (int i = iOnekeyCultureFishIndex; i < currFishpondDatas.Length; i++)
        {
            if (currFishpondDatas[i] == null || !currFishpondDatas[i].isOpen)
            {
                if (i == currFishpondDatas.Length - 1)
                {
                    isOnekeyCultureFish = false;
                    FishpondGUI gui = (FishpondGUI)Control.guiManager.FindGUI(GUIDef.GUI_FishpondGUI);
                    if (gui != null)
                    {
                        gui.SetOnekeyCultureInfo(isOnekeyCultureFish, iHarvestType);
                    }
                    break;
                }
                continue;
            }
            if (currFishpondDatas[i].iFryId <= 0)
            {
                Message msg = new Message(MessageID.PlantFry);
                msg.PutInt(iCurrHomeland);
                msg.PutByte((byte)(i + 1));
                msg.PutByte((byte)iCurrFishpondLevel);
                msg.PutInt(onekeyFry.iTemplate);
                msg.Send();
                msg = null;
                iOnekeyCultureFishIndex = i;
                if (i == currFishpondDatas.Length - 1)
                {
                    isOnekeyCultureFish = false;
                    FishpondGUI gui = (FishpondGUI)Control.guiManager.FindGUI(GUIDef.GUI_FishpondGUI);
                    if (gui != null)
                    {
                        gui.SetOnekeyCultureInfo(isOnekeyCultureFish, iHarvestType);
                    }
                }
                break;
            }
            if (i == currFishpondDatas.Length - 1)
            {
                isOnekeyCultureFish = false;
                FishpondGUI gui = (FishpondGUI)Control.guiManager.FindGUI(GUIDef.GUI_FishpondGUI);
                if (gui != null)
                {
                    gui.SetOnekeyCultureInfo(isOnekeyCultureFish, iHarvestType);
                }
            }
        }
    }
    /// <summary>
    /// The reply charges returned gold then silver ingots, adds experience when its flag byte is 0,
    /// releases the fry's farm count and empties the slot while keeping it open.
    /// </summary>
    public void HandleHarvestFish(bool isReq, byte index, byte type, byte level, int guid, Message reMsg = null, bool onekey = false)//type为0表示收获，1表示加速
    {
        if (isReq)
        {
            isOnekeyHarvestFish = onekey;
            iOnekeyHarvestFishIndex = 0;

            iHarvestType = type;

            Message msg = new Message(MessageID.GatherFish);
            msg.PutInt(iCurrHomeland);
            msg.PutByte(index);
            msg.PutByte(level);
            msg.PutInt(guid);
            msg.PutByte(type);
            msg.Send();
            msg = null;
            MessageHandler.EnableSendingStatus((short)(MessageID.GatherFish + 10000));

            if (isOnekeyHarvestFish)
            {
                FishpondGUI fmgui = (FishpondGUI)Control.guiManager.FindGUI(GUIDef.GUI_FishpondGUI);
                if (fmgui != null)
                {
                    fmgui.SetOnekeyHarvestInfo(isOnekeyHarvestFish, iHarvestType);
                }
            }
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    if (reMsg.GetInt() != iCurrHomeland)
                        break;


                    index = reMsg.GetByte();
                    int reJyb = (int)reMsg.GetInt();
                    if (reJyb > 0)
                    {
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -reJyb, 1);
                        Statistics.UseCoins("加速收获鱼塘", 1, "金元宝", reJyb);
                    }

                    int reyb = (int)reMsg.GetInt();
                    if (reyb > 0)
                    {
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao, -reyb, 1);
                        Statistics.UseCoins("加速收获鱼塘", 1, "银元宝", reyb);
                    }
                    // The experience int is read only when the flag byte is 0; nothing follows it
                    // in the message.
                    if (reMsg.GetByte() == 0)
                    {
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JingYan, reMsg.GetInt(), 1);
                    }

                    if (index > 0 && index <= currFishpondDatas.Length)
                    {
                        if (currFishpondDatas[index - 1] != null)
                        {
                            if (allFry != null)
                            {
                                foreach (Fry fry in allFry)
                                {
                                    if (fry != null)
                                    {
                                        if (fry.iTemplate == currFishpondDatas[index - 1].iFryId)
                                        {
                                            fry.CurrFramCount--;
                                            break;
                                        }
                                    }
                                }
                            }
                            currFishpondDatas[index - 1].strFryName = string.Empty;
                            currFishpondDatas[index - 1].iFryId = -1;
                            currFishpondDatas[index - 1].iMatureTime = 0;
                            currFishpondDatas[index - 1].iQuality = 1;
                            currFishpondDatas[index - 1].recordTime = Utils.GetMatchTime();
                            currFishpondDatas[index - 1].iAccIngot = 0;
                            currFishpondDatas[index - 1].iSellMoney = 0;
                            currFishpondDatas[index - 1].iMaxWeight = 0;
                            currFishpondDatas[index - 1].iGetExp = 0;
                            FishpondGUI fmgui = (FishpondGUI)Control.guiManager.FindGUI(GUIDef.GUI_FishpondGUI);
                            if (fmgui != null)
                            {
                                if (currFishpondDatas[index - 1].fryIcon != null)
                                {
                                    Resource.FreeIcon(currFishpondDatas[index - 1].strFryIcon);
                                    currFishpondDatas[index - 1].fryIcon = null;
                                }
                            }
                        }
                    }
                    ComputeFishTime();
                    tip = "收获成功";
                    KeepOnOnekeyHarvestFish();
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -3:
                    tip = "元宝不足";
                    break;
                case -4:
                    tip = "背包空间不足";
                    break;
                case -5:
                    tip = "作物未成熟";
                    break;
                case -6:
                    tip = "有人正在该位置上钓鱼";
                    break;
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
                if (code != 0 && isOnekeyHarvestFish)
                {
                    isOnekeyHarvestFish = false;
                    FishpondGUI fmgui = (FishpondGUI)Control.guiManager.FindGUI(GUIDef.GUI_FishpondGUI);
                    if (fmgui != null)
                    {
                        fmgui.SetOnekeyHarvestInfo(isOnekeyHarvestFish, iHarvestType);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Crop-harvest loop applied to pond slots: remaining time is iMatureTime minus elapsed seconds
    /// minus fLastTime; 1200 with 60000 units elapsed and fLastTime 300 leaves 840, so the slot is
    /// skipped when harvesting.
    /// </summary>
    void KeepOnOnekeyHarvestFish()
    {
        if (isOnekeyHarvestFish)
        {
            bool isFinish = false;
            for (int i = iOnekeyHarvestFishIndex; i < currFishpondDatas.Length; i++)
            {
                if (currFishpondDatas[i] == null || !currFishpondDatas[i].isOpen)
                {
                    if (i == currFishpondDatas.Length - 1)
                    {
                        isFinish = true;
                        break;
                    }
                    continue;
                }
                if (currFishpondDatas[i].iFryId > 0)
                {
                    if (currFishpondDatas[i].iMatureTime - (Utils.GetMatchTime() - currFishpondDatas[i].recordTime) / 1000 - currFishpondDatas[i].fLastTime > 0 && iHarvestType == 0)
                        continue;

                    Message msg = new Message(MessageID.GatherFish);
                    msg.PutInt(iCurrHomeland);
                    msg.PutByte((byte)(i + 1));
                    msg.PutByte((byte)iCurrFishpondLevel);
                    msg.PutInt(currFishpondDatas[i].iFryId);
                    msg.PutByte(iHarvestType);
                    msg.Send();
                    msg = null;
                    iOnekeyHarvestFishIndex = i;
                    if (i == currFishpondDatas.Length - 1)
                    {
                        isFinish = true;
                    }
                    break;
                }
                else
                {
                    if (i == currFishpondDatas.Length - 1)
                    {
                        isFinish = true;
                        break;
                    }
                }
            }
            if (isFinish)
            {
                isOnekeyHarvestFish = false;
                FishpondGUI fmgui = (FishpondGUI)Control.guiManager.FindGUI(GUIDef.GUI_FishpondGUI);
                if (fmgui != null)
                {
                    fmgui.SetOnekeyHarvestInfo(isOnekeyHarvestFish, iHarvestType);
                }
            }
        }
    }
    /// <summary>
    /// Begin-fishing request sends the rod number derived from the drift key with bait and event
    /// id; success starts the bar and hook window, swaps the cooldown marks, closes the fishpond
    /// GUI and sets the rod to state 1.
    /// </summary>
    public void HandleBeginFishing(bool isReq, int bait, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.BeginFishCmd);
            msg.PutInt(iMaster);
            msg.PutInt(iCurrHomeland);

            // Rod keys count down from -1001, so Abs minus 1000 turns -1001 into 1 and -1002 into
            // 2.
            int temp = Mathf.Abs(iFishDrift);
            temp -= 1000;
            msg.PutInt(temp);
            msg.PutInt(bait);
            msg.PutInt(iFishingID);
            msg.Send();
            msg = null;
            MessageHandler.EnableSendingStatus((short)(MessageID.BeginFishCmd + 10000));
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    isFishing = true;
                    startStealTime = Time.time;
                    fProgressTime = reMsg.GetInt();
                    iHookTime = reMsg.GetInt();
                    iHookDuration = reMsg.GetByte();

                    ColdFishingTime(1, -1000);
                    ColdFishingTime(2, 0);

                    Control.guiManager.CloseGUI(GUIDef.GUI_FishpondGUI);
                   
                    if (currFishrodState != null)
                    {
                        currFishrodState.TriggerFishing(1);
                    }
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -3:
                    tip = "鱼饵不足";
                    break;
                case -4:
                    tip = "当前鱼塘没有养殖鱼苗";
                    break;
                case -5:
                    tip = "该鱼竿正在被使用中";
                    break;
                case -6:
                    tip = "该鱼塘的鱼苗还未成长到可钓的时候";
                    break;
                case -7:
                    tip = "鱼被钓光了";
                    break;
                case -8:
                    tip = "当天在他人家园的钓鱼次数已达上限了";
                    break;
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
            }
        }
    }
    /// <summary>
    /// Any finish reply ends fishing locally before the result is reported; a catch by a visitor in
    /// scene type 20 lowers iSurFishingTime, clamped at zero.
    /// </summary>
    public void HandleFinishFishing(bool isReq,Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.FinishFishCmd);
            msg.PutInt(iMaster);
            msg.PutInt(iCurrHomeland);
            msg.PutInt(iFishingID);
            msg.Send();
            msg = null;
            MessageHandler.EnableSendingStatus((short)(MessageID.FinishFishCmd + 10000));
        }
        else
        {
            int code = reMsg.GetShort();
           
            EndFishing();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    if (iMaster != PlayerManager.player.id)
                    {
                        if(Control.sceneManager.bigType == 20)
                        {
                            iSurFishingTime--;
                            if (iSurFishingTime < 0)
                                iSurFishingTime = 0;
                        }
                    }
                    tip = "鱼儿上钩";
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -3:
                    tip = "空杆,什么都没钓到!";
                    break;
                case -4:
                    tip = "背包空间不足";
                    break;
                case -5:
                    tip = "此处没有任何鱼苗";
                    break;
                case -6:
                    tip = "提竿太早啦,鱼儿还没有上钩";
                    break;
                case -7:
                    tip = "提竿太晚啦,鱼儿已经跑了";
                    break;
                case -8:
                    tip = "当天在家园中的钓鱼次数已达上限了";
                    break;
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
            }
        }
    }
    /// <summary>
    /// The bait reply's payload is parsed by ChooseBaitGUI.InitBaitData from the rest of the
    /// message.
    /// </summary>
    public void HandleGetBaitInfo(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.GetAllBaitCmd);
            msg.Send();
            msg = null;
        }
        else
        {
            int code = reMsg.GetShort();
            string tip = string.Empty;
            switch (code)
            {
                case 0:
                    ChooseBaitGUI.InitBaitData(reMsg);
                    break;
                case -1:
                    tip = "失败";
                    break;
                case -2:
                default:
                    tip = "服务器错误";
                    break;
            }
            if (tip != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, tip));
            }
        }
    }
    #endregion
}
