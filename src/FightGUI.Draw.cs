/*
 * Draws the in-game HUD with Unity's immediate-mode GUI, choosing a field layout when
 * PlayerManager.isInScene is true and an instance layout otherwise, and adding chat, boss ranking
 * and fly strings after either one. Most buttons are an invisible GUI.Button plus a texture drawn
 * over the same rect, and clicks go through GUIEvent with a numeric code; many handlers set
 * SceneManager.isTouchGUIButton first. Blinks, bobbing and rotation read Time.time or
 * Utils.GetSystemMillisecond on each call, so they animate only when Draw runs every frame.
 * Rotations change GUI.matrix and are undone by resetting it to identity. ModifyBattleNumber,
 * IsDeathWarning and SpectatorInfoReset set the state that Draw reads.
 */
using UnityEngine;
using System;

public partial class FightGUI : MonoBehaviour
{
    /// <summary>
    /// Paints the whole HUD for one GUI pass; the order of calls decides what is painted over what,
    /// so moving a block changes which element covers another.
    /// </summary>
    public void Draw()
    {
        // The null check on PlayerManager.player guards every later read of the player's fields
        // such as iTiLi, iLevel and id.
        if (!gdata.isShow || PlayerManager.player == null)
            return;

        // isHideAll suppresses everything below as well, including chat and the fly strings at the
        // end.
        if (isHideAll)
            return;

        // HP/MP bars always draw; the mount, wing and pet controls each depend on the matching
        // SceneLimit flag for the current scene.
        DrawPlayerHPMP();
        if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.SummonMount))
        {
            DrawMountBtn();
        }
        if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.WingEnable))
        {
            DrawWingBtn();
        }
        if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.TakePet))
            DrawPetHPMP();


        // Time.time % 2 splits a two-second cycle into quarters: 0–0.5 s gives one dot, 0.5–1 two,
        // 1–1.5 three and 1.5–2 none; for example Time.time 7.3 gives 1.3, so three dots.
        if (PlayerManager.playerState.isDoingWaypoint)
        {
            if (Time.time % 2f < 0.5)
            {
                // Each state draws the same text into two rects with styles 11 and 10; the second
                // call paints over the first.
                GUI.Label(rectAutoRun1, "自动寻路中.", CommonText.str22middleStyles[11]);
                GUI.Label(rectAutoRun2, "自动寻路中.", CommonText.str22middleStyles[10]);
            }
            else if (Time.time % 2f >= 0.5 && Time.time % 2f < 1.0)
            {
                GUI.Label(rectAutoRun1, "自动寻路中..", CommonText.str22middleStyles[11]);
                GUI.Label(rectAutoRun2, "自动寻路中..", CommonText.str22middleStyles[10]);
            }
            else if (Time.time % 2f >= 1.0 && Time.time % 2f < 1.5)
            {
                GUI.Label(rectAutoRun1, "自动寻路中...", CommonText.str22middleStyles[11]);
                GUI.Label(rectAutoRun2, "自动寻路中...", CommonText.str22middleStyles[10]);
            }
            else
            {
                GUI.Label(rectAutoRun1, "自动寻路中", CommonText.str22middleStyles[11]);
                GUI.Label(rectAutoRun2, "自动寻路中", CommonText.str22middleStyles[10]);
            }
        }

        // The add button shows only while isShowAnxinwan is set and no pet is summoned, and sends
        // event 110.
        if (isShowAnxinwan && !PetManager.isSummoned)
            if (GUI.Button(anxinwanBtnRect, string.Empty, addBtnStyle))
                GUIEvent(110);

        // GetSystemMillisecond % 500 < 250 sets offsety to 10 for the first half of every 500 ms,
        // so the guide jumps 10 pixels twice a second; DrawAutoFightGuide reads offsety, so it
        // must be set before the call.
        if (Control.tipsGuildManager.IsShowAutoFightGuide())
        {
            if (Utils.GetSystemMillisecond() % 500 < 250)
                offsety = 10;
            else
                offsety = 0;
            DrawAutoFightGuide();
        }

        if (PlayerManager.isInScene)
        {
            // The stamina add button appears only while current iTiLi is below iBaseTiLi.
            if (PlayerManager.player.iTiLi < PlayerManager.player.iBaseTiLi)
            {
                if (GUI.Button(zengjiaTiliBtnRect, string.Empty, addBtnStyle))
                {
                    GUIEvent(108);
                }
            }

            // The festival icon needs icon_name to be non-null, non-empty and not "~"; "~" is
            // handled like no icon. Drawing order is highlight, invisible button, then the icon on
            // top.
            if (null != Control.festEventsManger.icon_name &&
                Control.festEventsManger.icon_name != string.Empty && 
                Control.festEventsManger.icon_name != "~")
            {
                DrawTwinklyBG(festBtnRect);
                if (GUI.Button(festBtnRect, string.Empty, menuStyle))
                {
                    SceneManager.isTouchGUIButton = true;
                    GUIEvent(206);
                }
                GUI.DrawTexture(festBtnRect, Control.festEventsManger.icon);
            }

            // Three funcs in topRightArea have their own visibility rule: xiaozhushou needs
            // ChatSystemGUI.ShowHideButton, tianjiecifu needs aSevenDayRewards to be loaded, and
            // shouchong shows only while iRechargedIngot is 0. All other funcs are always drawn.
            foreach (BtnItem bi in topRightArea)
            {
                if (bi.func == Func.xiaozhushou)
                {
                    if (ChatSystemGUI.ShowHideButton)
                    {
                        // A button gets the rotating highlight when its multiTwinklers count is
                        // above zero or its singleTwinklers flag is set; both are looked up by the
                        // button's func.
                        if (multiTwinklers[bi.func] > 0 || singleTwinklers[bi.func])
                        {
                            DrawTwinklyBG(bi);
                        }
                        if (GUI.Button(bi.rect, string.Empty, menuStyle))
                        {
                            GUIEvent((int)bi.func);
                        }
                        GUI.DrawTexture(bi.rect, bi.texture);
                    }
                }
                else if (bi.func == Func.tianjiecifu)
                {
                    if (DailyLoginManager.aSevenDayRewards != null)
                    {
                        if (multiTwinklers[bi.func] > 0 || singleTwinklers[bi.func])
                        {
                            DrawTwinklyBG(bi);
                        }
                        if (GUI.Button(bi.rect, string.Empty, menuStyle))
                        {
                            GUIEvent((int)bi.func);
                        }
                        GUI.DrawTexture(bi.rect, bi.texture);
                    }
                }
                else if (bi.func == Func.shouchong)
                {
                    // Shown only before any recharge, and always highlighted rather than following
                    // the twinkler tables.
                    if (VIPManager.iRechargedIngot == 0)
                    {
                        DrawTwinklyBG(bi);
                        if (GUI.Button(bi.rect, string.Empty, menuStyle))
                        {
                            GUIEvent((int)bi.func);
                        }
                        GUI.DrawTexture(bi.rect, bi.texture);
                    }
                }
                else
                {
                    if (multiTwinklers[bi.func] > 0 || singleTwinklers[bi.func])
                    {
                        DrawTwinklyBG(bi);
                    }
                    if (GUI.Button(bi.rect, string.Empty, menuStyle))
                    {
                        GUIEvent((int)bi.func);
                    }
                    GUI.DrawTexture(bi.rect, bi.texture);
                }
            }

            // The expandable menu draws only while both isMenuShow and updateBtnsFlag are set.
            // Each area uses two nested groups, so button rects are relative to the group origin
            // and anything outside the group size is clipped; every BeginGroup must be matched by
            // an EndGroup before the next area.
            if (isMenuShow && updateBtnsFlag)
            {
                // The right area grows upward from initRectRight: with y 600 and rightHeight 200
                // the group spans y 400–600, and buttons with rect.y from 0 to 200 fall inside it.
                GUI.BeginGroup(new Rect(initRectRight.x, initRectRight.y - rightHeight, initRectRight.width, rightHeight));
                GUI.BeginGroup(new Rect(0f, 0f, initRectRight.width, rightHeight));
                foreach (BtnItem bi in rightArea)
                {
                    if (multiTwinklers[bi.func] > 0 || singleTwinklers[bi.func])
                    {
                        DrawTwinklyBG(bi);
                    }
                    if (GUI.Button(bi.rect, string.Empty, menuStyle))
                    {
                        GUIEvent((int)bi.func);
                    }
                    GUI.DrawTexture(bi.rect, bi.texture);
                }
                GUI.EndGroup();
                GUI.EndGroup();

                // The bottom rows grow leftward instead: the group starts at initRectBottom_1.x
                // minus bottomWidth_1 and keeps the anchor rect's height.
                GUI.BeginGroup(new Rect(initRectBottom_1.x - bottomWidth_1, initRectBottom_1.y, bottomWidth_1, initRectBottom_1.height));
                GUI.BeginGroup(new Rect(0f, 0f, bottomWidth_1, initRectBottom_1.height));
                foreach (BtnItem bi in bottomArea_1)
                {
                    if (multiTwinklers[bi.func] > 0 || singleTwinklers[bi.func])
                    {
                        DrawTwinklyBG(bi);
                    }
                    if (GUI.Button(bi.rect, string.Empty, menuStyle))
                    {
                        GUIEvent((int)bi.func);
                    }
                    GUI.DrawTexture(bi.rect, bi.texture);
                }
                GUI.EndGroup();
                GUI.EndGroup();

                GUI.BeginGroup(new Rect(initRectBottom_2.x - bottomWidth_2, initRectBottom_2.y, bottomWidth_2, initRectBottom_2.height));
                GUI.BeginGroup(new Rect(0f, 0f, bottomWidth_2, initRectBottom_2.height));
                foreach (BtnItem bi in bottomArea_2)
                {
                    if (multiTwinklers[bi.func] > 0 || singleTwinklers[bi.func])
                    {
                        DrawTwinklyBG(bi);
                    }
                    if (GUI.Button(bi.rect, string.Empty, menuStyle))
                    {
                        GUIEvent((int)bi.func);
                    }
                    GUI.DrawTexture(bi.rect, bi.texture);
                }
                GUI.EndGroup();
                GUI.EndGroup();
            }

            // The task tracking button is painted as background, invisible button (event 104),
            // then the task texture when one is loaded.
            GUI.DrawTexture(taskTrackRect, taskTrackBG);
            if (GUI.Button(taskTrackRect, string.Empty, menuStyle))
            {
                GUIEvent(104);
            }
            if (taskTexture != null)
                GUI.DrawTexture(taskTrackRect, taskTexture);

            // The task name is drawn at offsets (-1,-1) and (+1,+1) with style 11, then centred
            // with style 13, so the offset copies show around the edges of the top copy.
            GUI.Label(new Rect(taskNameRect.x - 1, taskNameRect.y - 1, taskNameRect.width, taskNameRect.height), autoSelectedName, CommonText.str18middleStyles[11]);
            GUI.Label(new Rect(taskNameRect.x + 1, taskNameRect.y + 1, taskNameRect.width, taskNameRect.height), autoSelectedName, CommonText.str18middleStyles[11]);
            GUI.Label(taskNameRect, autoSelectedName, CommonText.str18middleStyles[13]);

            // The twinkle overlay needs both isNeedDrawMenuTwinkle and the blinking twinklyFlag.
            GUI.DrawTexture(menuBtnRect, menuBtnBG);
            if (isNeedDrawMenuTwinkle && twinklyFlag)
            {
                GUI.DrawTexture(menuBtnRect, menuBtnTwinkle);
            }
            // RotateAroundPivot changes GUI.matrix so that crossBtn spins by rotateAngle around
            // the centre of menuBtnRect.
            GUIUtility.RotateAroundPivot(rotateAngle, new Vector2(menuBtnRect.x + menuBtnRect.width / 2, menuBtnRect.y + menuBtnRect.height / 2));
            GUI.DrawTexture(menuBtnRect, crossBtn);
            // The matrix goes back to identity rather than to the matrix in place before Draw, so
            // Draw assumes an identity matrix on entry; the button below is hit-tested unrotated.
            GUI.matrix = Matrix4x4.identity;

            if (GUI.Button(menuBtnRect, string.Empty, GUIStyle.none))
            {
                GUIEvent(105);
            }


            // shejiaoBtn.rect is overwritten with shejiaoBtnDisRect before the highlight, because
            // DrawTwinklyBG(BtnItem) reads the rect from the item.
            if (Control.mailManager.NewMailCount > 0)
            {
                shejiaoBtn.rect = shejiaoBtnDisRect;
                DrawTwinklyBG(shejiaoBtn);
            }
            if (GUI.Button(shejiaoBtnDisRect, string.Empty, menuStyle))
            {
                GUIEvent(10);
            }
            GUI.DrawTexture(shejiaoBtnDisRect, shejiaoBtnTex);
            // The channel button sits one button height above the social button and exists only
            // while channelBtnTex is loaded; event 109.
            if (channelBtnTex != null)
            {
                if (GUI.Button(new Rect(shejiaoBtnDisRect.x, shejiaoBtnDisRect.y - shejiaoBtnDisRect.height, shejiaoBtnDisRect.width, shejiaoBtnDisRect.height), string.Empty, menuStyle))
                {
                    GUIEvent(109);
                }
                GUI.DrawTexture(new Rect(shejiaoBtnDisRect.x, shejiaoBtnDisRect.y - shejiaoBtnDisRect.height, shejiaoBtnDisRect.width, shejiaoBtnDisRect.height), channelBtnTex);
            }

            // The NPC (5), word (120) and photo (121) buttons follow the same pattern: invisible
            // button first, then its texture.
            if (GUI.Button(npcBtnDisRect, string.Empty, menuStyle))
            {
                GUIEvent(5);
            }
            GUI.DrawTexture(npcBtnDisRect, npcBtnTex);

            if (GUI.Button(wordBtnDisRect, string.Empty, menuStyle))
            {
                GUIEvent(120);
            }
            GUI.DrawTexture(wordBtnDisRect, wordBtnTex);

            if (GUI.Button(photoBtnDisRect, string.Empty, menuStyle))
            {
                GUIEvent(121);
            }
            GUI.DrawTexture(photoBtnDisRect, photoBtnTex);

            // Guide tips and open-system tips come after every field button, so they paint over
            // them.
            Control.tipsGuildManager.Draw();
            DrawOpenSystemTips();

            // The hint shows for levels at or below iMissionGuildLevel. offsetx flips between 10
            // and 0 every 250 ms, which shakes the bubble sideways.
            if (PlayerManager.player.iLevel <= TipsGuildManager.iMissionGuildLevel)
            {
                if (Utils.GetSystemMillisecond() % 500 < 250)
                    offsetx = 10;
                else
                    offsetx = 0;
                // The bubble is hidden while a guide runs, while pathfinding, or while any other
                // GUI is open.
                if (!Control.guideManager.GetState() &&
                    !PlayerManager.playerState.isDoingWaypoint &&
                    !Control.guiManager.IsHaveOpenGUI())
                {
                    GUI.DrawTexture(new Rect(zhishiX + offsetx, zhishiY, zhishiW, zhishiH), texDiKuang);
                    GUI.Label(new Rect(zhishiX + offsetx, zhishiY, zhishiW, zhishiH), "点击", CommonText.str18middleStyles[11]);
                    // The arrow sits to the right of the bubble and is centred vertically: with
                    // zhishiH 40 and zhishiH1 20 it is placed 10 pixels below the bubble's top.
                    GUI.DrawTexture(new Rect(zhishiX + zhishiW + offsetx, zhishiY + (zhishiH - zhishiH1) / 2, zhishiW1, zhishiH1), texJianTouRight);
                }
            }



        }
        else//副本中
        {
            // Homeland buttons appear only in scene type 20 and only when iMaster equals the
            // player id cast to int.
            if (Control.sceneManager.bigType == 20 && Control.homelandManager.iMaster == (int)PlayerManager.player.id)
            {
                foreach (BtnItem bi in homeland_button)
                {
                    if (multiTwinklers[bi.func] > 0 || singleTwinklers[bi.func])
                    {
                        DrawTwinklyBG(bi);
                    }
                    if (GUI.Button(bi.rect, string.Empty, menuStyle))
                    {
                        GUIEvent((int)bi.func);
                    }
                    GUI.DrawTexture(bi.rect, bi.texture);
                }
            }
            // Scene type 12 gets the arena button, event 119.
            if (Control.sceneManager.bigType == 12)
            {
                if (GUI.Button(leitaiRect, string.Empty, menuStyle))
                {
                    SceneManager.isTouchGUIButton = true;
                    GUIEvent(119);
                }
                GUI.DrawTexture(leitaiRect, leitaiTex);
            }

            // The exit button is tied to the ShowHelper limit, not to a separate exit limit; event
            // 106.
            if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.ShowHelper))
            {
                if (GUI.Button(fubenExitRect, string.Empty, menuStyle))
                {
                    SceneManager.isTouchGUIButton = true;
                    GUIEvent(106);
                }
                GUI.DrawTexture(fubenExitRect, fubenExitBtn);
            }

            // In scene types 2 and 14 with at least one tracked instance task, every fubenBtnArea
            // button is highlighted and each sends the same event 124.
            if (Control.sceneManager.bigType == 2 || Control.sceneManager.bigType == 14)
            {
                if (Control.taskManager.fuBenTaskTrackList.Count > 0)
                {
                    foreach (BtnItem bi in fubenBtnArea)
                    {
                        DrawTwinklyBG(bi);
                        if (GUI.Button(bi.rect, string.Empty, menuStyle))
                        {
                            SceneManager.isTouchGUIButton = true;
                            GUIEvent(124);
                        }
                        GUI.DrawTexture(bi.rect, bi.texture);
                    }
                }
            }

            // While not spectating, the combat controls draw: skills, medicine under UseHPMP, and
            // auto-attack under AutoFight.
            if (!isInSpectatorMode)
            {
                DrawSkillAndOperateButton();
                if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.UseHPMP))
                {
                    DrawMedicineBtn();
                }
                if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.AutoFight))
                {
                    // The event reflects the current state: 115 while AutoAttack is on and 116
                    // while it is off. The texture is drawn first here, and the button uses
                    // GUIStyle.none so it adds nothing visible.
                    if (PlayerManager.playerState.AutoAttack)
                    {
                        GUI.DrawTexture(autoAttackBtnRect, autoAttackBtn2);
                        if (GUI.Button(autoAttackBtnRect, string.Empty, GUIStyle.none))
                        {
                            SceneManager.isTouchGUIButton = true;
                            GUIEvent(115);
                        }
                    }
                    else
                    {
                        GUI.DrawTexture(autoAttackBtnRect, autoAttackBtn);
                        if (GUI.Button(autoAttackBtnRect, string.Empty, GUIStyle.none))
                        {
                            SceneManager.isTouchGUIButton = true;
                            GUIEvent(116);
                        }
                    }
                }

                // When spectating is allowed, a tip and a button offer avatar spectating through
                // IntoSpectatorMode(true, false).
                if (isCanIntoSpectatorMode)
                {
                    GUI.Label(spectatorModeTipsRect, "可点击战友跟随观战或点击下边按钮分身观战", countDownStyle);
                    if (GUI.Button(exitShiftPersRect, "分身观战", CommonStyle.buttonStyle2))
                    {
                        SceneManager.isTouchGUIButton = true;
                        PlayerManager.playerState.IntoSpectatorMode(true, false);
                    }

                }
            }
            else if (isCanIntoSpectatorMode)
            {
                // In avatar spectating the exit button calls IntoSpectatorMode(false, false); its
                // rect uses exitShiftPersRect.width for both sides, which makes it square.
                if (isAvatarBody == true)
                {
                    GUI.Label(spectatorModeTipsRect, "当前分身观战模式,可点击下面按钮退出", countDownStyle);
                    if (GUI.Button(new Rect(exitShiftPersRect.x, exitShiftPersRect.y, exitShiftPersRect.width, exitShiftPersRect.width), "", shiftPersStyle))
                    {
                        SceneManager.isTouchGUIButton = true;
                        PlayerManager.playerState.IntoSpectatorMode(false, false);
                    }
                }
                else
                {
                    // In follow-view spectating the joystick is switched off on every pass while
                    // it is active, and the exit button only clears ShiftPerspective.
                    if (isShiftPerspective == true)
                    {
                        GUI.Label(spectatorModeTipsRect, "当前视角跟随观战模式,可点击下面按钮退出", countDownStyle);
                        if (InputManager.joySticks != null && InputManager.joySticks.activeSelf)
                        {
                            InputManager.joySticks.SetActive(false);
                        }

                        if (GUI.Button(new Rect(exitShiftPersRect.x, exitShiftPersRect.y, exitShiftPersRect.width, exitShiftPersRect.width), "", shiftPersStyle))
                        {
                            SceneManager.isTouchGUIButton = true;
                            ShiftPerspective = false;
                        }

                    }
                }
            }


            // The mini map paints itself, and an invisible button over miniMapRect sends event
            // 114.
            if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.ShowMap))
            {
                Control.sceneManager.miniMap.Draw();
                if (GUI.Button(miniMapRect, string.Empty, GUIStyle.none))
                {
                    SceneManager.isTouchGUIButton = true;
                    GUIEvent(114);
                }
            }

            // Team members draw whenever the player is in a team; the athletics layout adds both
            // teams and the duel prompt.
            if (GroupManager.isInATeam)
                DrawMyTeamMemeber(Control.groupManager.Members);
            if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.Athletics))
            {
                DrawAthleticsMember(Control.athleticsManager.MyTeam, Control.athleticsManager.OtherTeam);
                PvpPromptGUI.DrawDuel();
            }
            // The challenge opponent uses slot 2 of the member rect arrays. Each bar is a group
            // whose width is the full width times cur/max, clipping a full-size texture: iCurHP
            // 300 of iMaxHP 1200 shows a quarter of the bar.
            if (ChallengeManager.ops != null)
            {
                GUI.DrawTexture(memberBgRects[2], texPlayerBG);
                float mpwidth = (float)ChallengeManager.ops.militaryData.iCurMP / (float)ChallengeManager.ops.militaryData.iMaxMP;
                GUI.BeginGroup(new Rect(memberMpRects[2].x, memberMpRects[2].y, memberMpRects[2].width * mpwidth, memberMpRects[2].height));
                GUI.DrawTexture(new Rect(0, 0, memberMpRects[2].width, memberMpRects[2].height), texMP);
                GUI.EndGroup();
                float hpwidth = (float)ChallengeManager.ops.militaryData.iCurHP / (float)ChallengeManager.ops.militaryData.iMaxHP;
                GUI.BeginGroup(new Rect(memberHpRects[2].x, memberHpRects[2].y, memberHpRects[2].width * hpwidth, memberHpRects[2].height));
                GUI.DrawTexture(new Rect(0, 0, memberHpRects[2].width, memberHpRects[2].height), texHP);
                GUI.EndGroup();
                // The head icon comes from ChallengeDefenders at challengeIndex and is skipped
                // while that icon is null.
                if (ChallengeManager.ChallengeDefenders[ChallengeManager.challengeIndex].PlayerIcon != null)
                    GUI.DrawTexture(memberHeadRects[2], ChallengeManager.ChallengeDefenders[ChallengeManager.challengeIndex].PlayerIcon);
                GUI.DrawTexture(memberLevelBgRects[2], texLevelBG);
                GUI.Label(memberLevelRects[2], "" + ChallengeManager.ops.militaryData.iLevel, CommonText.str14middleStyles[2]);
                GUI.Label(memberNameRects[2], ChallengeManager.ops.militaryData.strName, CommonText.str14middleStyles[2]);


            }
            DrawMyGuildTeam();
            DrawOtherGuildTeam();
            //添加领地战倒计时
            DrawDemesneWarInfo();
            // The leave countdown shows while fFubenCountDownTime is zero or more, truncated to
            // whole seconds: 4.8 shows as 4. The colour tags rely on rich text in the label style.
            if (fFubenCountDownTime >= 0)
            {
                GUI.DrawTexture(countDownBgRect, countDownBg);
                GUI.Label(countDownBgRect, string.Format("<color=green>你将在</color><color=yellow>{0}</color><color=green>秒后离开副本</color>", (int)Mathf.Abs(fFubenCountDownTime)), CommonText.str18middleStyles[2]);
            }

            // Only the first queued notification is reachable: a click shows it and removes it, so
            // each click takes one item in queue order.
            if (notifications.Count > 0)
            {
                Color oriColor = GUI.color;
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, GUI.color.a);
                // Alpha is (sin(t·10)+1)/4 + 0.5, which pulses between 0.5 and 1.0 about every
                // 0.63 s; the original GUI.color is restored after the button.
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, (Mathf.Sin(Time.time * 10f) + 1f) / 4f + 0.5f);
                if (CommonTexture2.NotificationMark != null)
                {
                    GUI.DrawTexture(notificationRect, CommonTexture2.NotificationMark);
                }
                if (GUI.Button(notificationRect, string.Empty, GUIStyle.none))
                {
                    SceneManager.isTouchGUIButton = true;
                    ShowNotification((Notification)notifications[0]);
                    notifications.RemoveAt(0);
                }
                GUI.color = oriColor;
            }

            // The death warning covers the screen for the first 300 ms of every second.
            // GuideStepStart is called on every pass while the condition holds, not only once.
            if (isCloseToDeath && deathWarning != null)
            {
                if (Utils.GetSystemMillisecond() % 1000 < 300)
                {
                    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), deathWarning);
                }
                Control.guideSceneManager.GuideStepStart(GuideSceneManager.EnumStep.NPCTalk);
            }

            // Time-limited scenes show either a single centred label at the top, with x =
            // (Screen.width − width) / 2, or a panel with logo and scene name; negative fLimitTime
            // is shown as 0.
            if (!PlayerManager.isInScene && Control.sceneManager.isLimitTime)
            {
                if (Control.sceneManager.isShowLimitOnTop)
                {
                    GUI.Label(new Rect((Screen.width - limitTimeRect.width) * 0.5f, 0, limitTimeRect.width, limitTimeRect.height), Control.sceneManager.timeLimitTitle + " : " + Utils.GetTimeFormat(Control.sceneManager.fLimitTime > 0 ? Control.sceneManager.fLimitTime : 0), limitStyle);
                }
                else
                {
                    GUI.DrawTexture(limitBgRect, limitBg);
                    GUI.DrawTexture(limitLogoRect, limitLogo);
                    GUI.Label(limitNameRect, Control.sceneManager.sceneName, limitStyle);
                    GUI.Label(limitTimeRect, Control.sceneManager.timeLimitTitle + " : " + Utils.GetTimeFormat(Control.sceneManager.fLimitTime > 0 ? Control.sceneManager.fLimitTime : 0), limitStyle);
                }
            }

            // The relive button, event 122, appears only while drawReliveButton is set;
            // battleNumber draws once ModifyBattleNumber has created it.
            if (drawReliveButton)
            {
                if (GUI.Button(reliveRect, string.Empty, menuStyle))
                {
                    GUIEvent(122);
                }
                GUI.DrawTexture(reliveRect, reliveBtn);
            }
            if (battleNumber != null)
                battleNumber.Draw();
        }

        // Chat draws after both layouts. ChatMainUI returns 1 or 2 for its two actions, which map
        // to events 23 and 24 and are ignored while a guide is running.
        if (ChatSystemGUI.Inited)
        {
            ChatSystemGUI.Draw();
            int nbut = ChatSystemGUI.ChatMainUI();
            if (nbut == 1 && !Control.guideManager.GetState())
            {
                GUIEvent(23);
            }
            else if (nbut == 2 && !Control.guideManager.GetState())
            {
                GUIEvent(24);
            }
        }

        // The boss ranking draws only when it has entries; the fly strings are skipped whenever
        // another GUI is open.
        if (FieldBossRank.rank_list.Count > 0)
            FieldBossRank.DrawRank();
        FightReadyGUI.DrawOnFightGUI();
        DrawPlayerZhanLiChange();

        if (!Control.guiManager.IsHaveOpenGUI())
        {
            Graphics.DrawFlyString();
        }
    }

    /// <summary>
    /// The up arrow is centred over the bubble: with zhishiW 100 and autoFightW1 40 it starts 30
    /// pixels in. The bubble sits directly below the arrow, and all three parts move together by
    /// offsety.
    /// </summary>
    void DrawAutoFightGuide()
    {
        GUI.DrawTexture(new Rect(autoFightX + (zhishiW - autoFightW1) / 2, autoFightY + offsety, autoFightW1, autoFightH1), texJianTouUp);
        GUI.DrawTexture(new Rect(autoFightX, autoFightY + autoFightH1 + offsety, zhishiW, zhishiH), texDiKuang);
        GUI.Label(new Rect(autoFightX, autoFightY + autoFightH1 + offsety, zhishiW, zhishiH), "点击", CommonText.str18middleStyles[11]);
    }

    /// <summary>
    /// A null currMountState means not mounted, so the button mounts (202) with the up texture;
    /// otherwise it dismounts (203). The texture is drawn after the button, so it covers the
    /// button's style.
    /// </summary>
    void DrawMountBtn()
    {
        if (PlayerManager.mountManager.currMountState == null)
        {
            if (GUI.Button(mountRect, string.Empty, CommonStyle.circleEmptyButtonStyle))
            {
                SceneManager.isTouchGUIButton = true;
                GUIEvent(202);
            }
            GUI.DrawTexture(mountRect, mountUpTex);
        }
        else
        {
            if (GUI.Button(mountRect, string.Empty, CommonStyle.circleEmptyButtonStyle))
            {
                SceneManager.isTouchGUIButton = true;
                GUIEvent(203);
            }
            GUI.DrawTexture(mountRect, mountDownTex);
        }
    }

    /// <summary>
    /// iSummonWing below zero means no wing is summoned, so the button summons (204); otherwise it
    /// dismisses (205). Here the texture is drawn before the button.
    /// </summary>
    void DrawWingBtn()
    {
        if (PlayerManager.wingManager.iSummonWing < 0)
        {
            GUI.DrawTexture(wingRect, wingUpTex);
            if (GUI.Button(wingRect, string.Empty, CommonStyle.circleEmptyButtonStyle))
            {
                SceneManager.isTouchGUIButton = true;
                GUIEvent(204);
            }
        }
        else
        {
            GUI.DrawTexture(wingRect, wingDownTex);
            if (GUI.Button(wingRect, string.Empty, CommonStyle.circleEmptyButtonStyle))
            {
                SceneManager.isTouchGUIButton = true;
                GUIEvent(205);
            }
        }
    }

    /// <summary>
    /// When a pet is summoned, draws its icon with HP and EXP fills, its level and the AI-action
    /// picker; otherwise draws a summon button.
    /// </summary>
    void DrawPetHPMP()
    {
        if (PetManager.isSummoned)
        {
            GUI.DrawTexture(petIconRect, petBGTex);
            if (PetManager.currRealAttr != null)
            {
                // Bars fill upward from the icon's bottom. With an icon height of 80 and HP
                // 50/100, the weight is 40 and the position 40: the group covers the lower half,
                // and the texture is drawn at y −40 so only its lower half shows.
                float petHPWeight = (float)petIconRect.height * ((float)PetManager.currRealAttr.iCurHP / (float)PetManager.currRealAttr.iMaxHP);
                float petHPPos = (float)petIconRect.height - petHPWeight;
                GUI.BeginGroup(new Rect(petIconRect.x, petIconRect.y + petHPPos, petIconRect.width, petHPWeight));
                GUI.DrawTexture(new Rect(0f, -petHPPos, petIconRect.width, petIconRect.height), petHP);
                GUI.EndGroup();
                // The EXP fill uses the same method with iCurrExp/iUpdateExp and is drawn after
                // HP, so it covers the HP fill where they overlap.
                float petEXPWeight = (float)petIconRect.height * ((float)PetManager.currRealAttr.iCurrExp / (float)PetManager.currRealAttr.iUpdateExp);
                float petEXPPos = (float)petIconRect.height - petEXPWeight;
                GUI.BeginGroup(new Rect(petIconRect.x, petIconRect.y + petEXPPos, petIconRect.width, petEXPWeight));
                GUI.DrawTexture(new Rect(0f, -petEXPPos, petIconRect.width, petIconRect.height), petEXP);
                GUI.EndGroup();
            }
            // The icon goes over both fills, and the level label only appears once currRealAttr
            // exists.
            GUI.DrawTexture(petIconRect, petIcon);

            if (PetManager.currRealAttr != null)
            {
                GUI.DrawTexture(petLevel, petLevelTex);
                GUI.Label(petLevel, PetManager.currRealAttr.iLevel.ToString(), CommonText.str14middleStyles[2]);
            }

            if (GUI.Button(petIconRect, "", CommonStyle.circleEmptyButtonStyle))
            {
                SceneManager.isTouchGUIButton = true;
                GUIEvent(118);
            }

            // names and events are parallel arrays indexed by the same action; instances switch to
            // the fuben pair.
            string[] names = normalActionName;
            int[] events = normalActionEvent;
            if (!PlayerManager.isInScene)
            {
                names = fubenActionName;
                events = fubenActionEvent;
            }

            // The range check covers both iSelectedAction and iCurrAction, which is used to read the label.
            if (iSelectedAction > -1 && iSelectedAction < names.Length &&
                iCurrAction > -1 && iCurrAction < names.Length)
            {
                // The current action's button toggles the drop-down list.
                if (GUI.Button(petAiRect[0], names[iCurrAction], petAiStyle))
                {
                    SceneManager.isTouchGUIButton = true;
                    isShowAllPetAction = !isShowAllPetAction;
                }
                if (isShowAllPetAction)
                {
                    // The other actions fill petAiRect from index 1, skipping the current one, so
                    // petAiRect needs names.Length entries. With 3 names and iCurrAction 1, action
                    // 0 goes to rect 1 and action 2 to rect 2.
                    int btnIndex = 1;
                    for (int i = 0; i < names.Length; i++)
                    {
                        if (i == iCurrAction)
                            continue;
                        if (GUI.Button(petAiRect[btnIndex], names[i], petAiStyle))
                        {
                            SceneManager.isTouchGUIButton = true;
                            // Picking an action only records iSelectedAction and iSelectedEvent,
                            // closes the list and sends event 201; iCurrAction is not changed
                            // here.
                            iSelectedAction = i;
                            iSelectedEvent = events[i];
                            isShowAllPetAction = false;
                            GUIEvent(201);
                        }
                        btnIndex++;
                    }
                }
            }
        }
        else
        {
            GUI.DrawTexture(petIconRect, petBGTex);
            // GUI.enabled is turned off only for the icon and back on before the summon button, so
            // that button stays clickable.
            GUI.enabled = false;
            GUI.DrawTexture(petIconRect, petIcon);
            GUI.enabled = true;
            string petTitle = "召唤";
            // The label is drawn once offset by one pixel in style 11, then in place in style 2,
            // so the first copy shows at its edge.
            GUI.Label(new Rect(petLevel.x + 1, petLevel.y + 1, petLevel.width, petLevel.height), petTitle, CommonText.str14middleStyles[11]);
            GUI.Label(petLevel, petTitle, CommonText.str14middleStyles[2]);
            if (GUI.Button(petIconRect, "", CommonStyle.circleEmptyButtonStyle))
            {
                SceneManager.isTouchGUIButton = true;
                GUIEvent(117);
            }
        }
    }

    /// <summary>
    /// A null item draws nothing, so callers do not need their own null check.
    /// </summary>
    void DrawTwinklyBG(BtnItem bi)
    {
        if (bi == null)
            return;
        DrawTwinklyBG(bi.rect);
    }

    /// <summary>
    /// Draws twinklyTexture around the rect, enlarged by offset on each side and spun at 200
    /// degrees per second. offset is 3·scaleX truncated: scaleX 1.5 gives 4.5, so 4 pixels.
    /// GUI.matrix is reset so later drawing is not rotated.
    /// </summary>
    void DrawTwinklyBG(Rect rect)
    {
        float temp = Time.time * 200f;
        int offset = (int)(3f * Utils.scaleX);
        Rect bigRect = new Rect(rect.x - offset, rect.y - offset, rect.width + 2 * offset, rect.height + 2 * offset);
        GUIUtility.RotateAroundPivot(temp, new Vector2(bigRect.x + bigRect.width / 2, bigRect.y + bigRect.height / 2));
        GUI.DrawTexture(bigRect, twinklyTexture);
        GUI.matrix = Matrix4x4.identity;
    }


    /// <summary>
    /// Creates the BattleNumberMsg on the first call and forwards later values to ModifyValue; Draw
    /// paints it in the instance layout.
    /// </summary>
    public void ModifyBattleNumber(int value)
    {
        if (battleNumber == null)
        {
            battleNumber = new BattleNumberMsg(value);
        }
        else
        {
            battleNumber.ModifyValue(value);
        }
    }

    /// <summary>
    /// Reads and writes isCloseToDeath, which Draw uses to flash deathWarning and start the NPCTalk
    /// guide step.
    /// </summary>
    public bool IsDeathWarning
    {
        get { return isCloseToDeath; }
        set { isCloseToDeath = value; }
    }

    /// <summary>
    /// Clears all four spectator flags. ShiftPerspective is set through its property rather than a
    /// field, like the exit button in Draw.
    /// </summary>
    public void SpectatorInfoReset()
    {
        isInSpectatorMode = false;
        isCanIntoSpectatorMode = false;
        ShiftPerspective = false;
        isAvatarBody = false;
    }
}
