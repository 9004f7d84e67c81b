/*
 * Drives the settings windows through simulated clicks and typing, then checks that each choice
 * reaches the saved config, the audio volumes, the camera, or the login server. All tests share
 * one live game through the "game" collection, so each puts back what it changes: the
 * field-of-view key and camera angle, the auto-fight threshold and auto-sell flag, the
 * remember-password flag, and the pick-up mask, which the third save returns to PICK_ALL.
 * Login-window tests run against an HttpLoginServer that captures each posted request for checking
 * before a scripted reply is sent. They then call LoginFlow.Relogin to return the game to play.
 */
using System;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// Being in the xUnit "game" collection keeps these tests from running in parallel with others in
/// it, which matters because they all drive the same running game.
/// </summary>
[Collection("game")]
public class SettingsTests
{
    /// <summary>
    /// Clicks the window's close texture, then lets two frames pass; the assertion fails the test
    /// at once if no such control was drawn.
    /// </summary>
    static void Close()
    {
        Assert.True(GameFixture.Click("UI3/sys1_guanbi_up"));
        GameFixture.Frames(2, () => false);
    }

    [Fact]
    public void TheSystemSettingsAreSavedAndTakeEffect()
    {
        // Read before any change so the finally block can put the camera back even when an
        // assertion fails partway through.
        float fieldOfView = Control.sceneManager.mainCamera.fieldOfView;
        try
        {
            LoginFlow.OpenSettings();
            // ClickControlAfter presses the toggle drawn after the caption. Music off is checked
            // both in PlayerPrefs and in the live volume, since the choice must be saved and also
            // applied.
            LoginFlow.ClickControlAfter("音乐");
            // Each click is followed by two frames with a condition that never holds, giving the
            // GUI time to handle the click before the config is read.
            GameFixture.Frames(2, () => false);
            Assert.Equal(0, PlayerPrefs.GetInt("music"));
            Assert.Equal(0f, Control.audioManager.musicVolume);
            LoginFlow.ClickControlAfter("音效");
            GameFixture.Frames(2, () => false);
            Assert.False(Config.GetIsSoundEffect());
            Assert.Equal(0f, Control.audioManager.soundVolume);
            LoginFlow.ClickControlAfter("名字");
            GameFixture.Frames(2, () => false);
            Assert.False(Config.GetIsShowNames());
            // Both permission buttons are clicked before waiting. Afterwards both flags are off
            // and the fight button's caption switches to its forbidding form.
            Assert.True(GameFixture.Click("允许切磋"));
            Assert.True(GameFixture.Click("允许组队"));
            GameFixture.Frames(2, () => false);
            Assert.False(Config.IsEnableFight);
            Assert.False(Config.IsEnableTeam);
            Assert.True(GameFixture.Shows("禁止切磋"));

            // The view range widens in steps of 5 within 30..45; at 45 the button greys out.
            for (int i = 0; i < 4; i++) Assert.True(GameFixture.Click("UI3/sys1_+_up"));
            // All four clicks land only if the value starts unset: 0 becomes 30, then 35, 40 and
            // 45. A saved start of 30 or more would reach the greyed button early and fail an
            // assertion.
            GameFixture.Frames(2, () => false);
            Assert.Equal(45, Config.GetFieldOfView());
            Assert.Equal(45f, Control.sceneManager.mainCamera.fieldOfView);
            // At the top of the range a fifth click is refused.
            Assert.False(GameFixture.Click("UI3/sys1_+_up"));

            // A new window reads the saved settings back.
            Close();
            LoginFlow.OpenSettings();
            // The reopened window must draw these two textures for the saved music and
            // sound-effect states, and the team button must show its forbidding caption.
            Assert.Contains(GUIRecord.Entries, e => e.TextureName == "UI3/sys1_system_yinyuedingzhi");
            Assert.Contains(GUIRecord.Entries, e => e.TextureName == "UI3/sys1_system_yinxiaodingzhi");
            Assert.True(GameFixture.Shows("禁止组队"));
            // Toggling all three again and clicking both forbid captions turns every setting back
            // on, so the test leaves the config as the run started with it.
            foreach (string caption in new[] { "音乐", "音效", "名字" }) LoginFlow.ClickControlAfter(caption);
            Assert.True(GameFixture.Click("禁止切磋"));
            Assert.True(GameFixture.Click("禁止组队"));
            GameFixture.Frames(2, () => false);
            Assert.Equal(1f, Control.audioManager.musicVolume);
            Assert.True(Config.GetIsSoundEffect() && Config.GetIsShowNames() && Config.IsEnableFight && Config.IsEnableTeam);
            Close();
        }
        finally
        {
            // Deleting the key rather than writing back an old value leaves the field of view
            // unset, which is the state the view-range tests start from.
            PlayerPrefs.DeleteKey("FieldOfView");
            Control.sceneManager.mainCamera.fieldOfView = fieldOfView;
        }
        // Checked once the settings window is closed and the camera is restored; the caption must
        // appear within ten frames.
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("新手引导")));
    }

    [Fact]
    public void ChangingThePasswordInTheLoginSettingsPostsItAndLeavesThePasswordToBeTyped()
    {
        // The using block disposes the scripted login server once the password exchanges are done,
        // before Relogin runs.
        using (HttpLoginServer http = new HttpLoginServer())
        {
            LoginFlow.ToLoginWindow();
            Assert.True(GameFixture.Click("UI3/sys1_shezhi_up"));
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("更改密码")));
            // Sound effect is toggled twice, off then on. This shows the login window writes the
            // same config as the in-game window and leaves the setting as found.
            LoginFlow.ClickControlAfter("音效");
            GameFixture.Frames(2, () => false);
            Assert.False(Config.GetIsSoundEffect());
            LoginFlow.ClickControlAfter("音效");
            GameFixture.Frames(2, () => false);
            Assert.True(Config.GetIsSoundEffect());

            Assert.True(GameFixture.Click("更改密码"));
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("确定更改")));
            // Each pair is a field's placeholder caption and the text to type. Clicking the
            // placeholder first is what lets GUIRecord.Type fill that field.
            foreach (string[] field in new[] { new[] { "请输入账号.", LoginFlow.Account }, new[] { "请输入原密码.", LoginFlow.Password },
                new[] { "请输入6-12位英文和数字.", "654321" }, new[] { "请再次输入新密码.", "654321" } })
            {
                Assert.True(GameFixture.Click(field[0]));
                GUIRecord.Type(field[1]);
                GameFixture.Frames(2, () => false);
            }
            Assert.True(GameFixture.Click("确定更改"));
            // Expect returns the posted request as JSON. In the params, both passwords appear only
            // as Utils.SimpleEncrypt output, between a leading "0" and the trailing constants.
            JsonElement request = http.Expect();
            Assert.Equal("modify_password", request.GetProperty("method").GetString());
            Assert.Equal(new[] { "0", LoginFlow.Account, Utils.SimpleEncrypt(LoginFlow.Password), Utils.SimpleEncrypt("654321"), "1.0.0", "0", "0" },
                HttpLoginServer.Params(request));

            // A result of -1 must produce the wrong-account-or-password message while the modify
            // window stays open, so the same typed fields can be sent again.
            http.Reply(HttpLoginServer.ResultJson("modify_password", -1));
            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("原始账号或密码不正确！")));
            Assert.NotNull(Control.guiManager.FindGUI(GUIDef.GUI_ModifyPasswordGUI));

            Assert.True(GameFixture.Click("确定更改"));
            // Resending posts a second request, which is taken but not checked before the success
            // reply of 0.
            http.Expect();
            http.Reply(HttpLoginServer.ResultJson("modify_password", 0));
            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("恭喜您，密码更改成功！")));
            Assert.True(GameFixture.Click("确定"));
            Assert.True(GameFixture.Frames(10, () => Control.guiManager.FindGUI(GUIDef.GUI_ModifyPasswordGUI) == null));
            GameFixture.Frames(2, () => false);
            // After success, the login window shows the account but its password field reverts to
            // the input prompt, and the remember-password flag is cleared.
            Assert.True(GameFixture.Shows(LoginFlow.Account));
            Assert.True(GameFixture.Shows("点击输入密码."));
            Assert.Equal(LoginFlow.Account, Config.GetUsernameString());
            Assert.False(Config.GetRememberPwdFlag());
            // Turned back on before leaving, because the success path cleared it.
            Config.SetRememberPwdFlag(true);
        }
        // Runs outside the using block, after the scripted server is gone.
        LoginFlow.Relogin();
    }

    [Fact]
    public void TheLoginSettingsWidenTheCamerasViewRange()
    {
        // Deleted first so the value starts unset, whatever an earlier test saved.
        PlayerPrefs.DeleteKey("FieldOfView");
        LoginFlow.ToLoginWindow();
        Assert.True(GameFixture.Click("UI3/sys1_shezhi_up"));
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("视野范围")));
        // Unset (0) the first + gives the least, 30; the second 35, which the camera takes.
        Assert.True(GameFixture.Click("UI3/sys1_+_up"));
        Assert.True(GameFixture.Click("UI3/sys1_+_up"));
        Assert.Equal(35, Config.GetFieldOfView());
        Assert.Equal(35f, Control.sceneManager.mainCamera.fieldOfView);
        // Deleted again so later tests also start from the unset value.
        PlayerPrefs.DeleteKey("FieldOfView");
        LoginFlow.Relogin();
    }

    [Fact]
    public void AForgottenPasswordIsAskedForByMailFromTheLoginSettings()
    {
        using (HttpLoginServer http = new HttpLoginServer())
        {
            LoginFlow.ToLoginWindow();
            Assert.True(GameFixture.Click("UI3/sys1_shezhi_up"));
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("忘记密码")));
            Assert.True(GameFixture.Click("忘记密码"));
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("邮箱找回")));
            Assert.True(GameFixture.Click("邮箱找回"));
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("请输入绑定的邮箱.")));
            // The account and the mailbox are typed into the fields found by their placeholder
            // captions.
            Assert.True(GameFixture.Click("请输入账号."));
            GUIRecord.Type(LoginFlow.Account);
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Click("请输入绑定的邮箱."));
            GUIRecord.Type("tester@example.com");
            GameFixture.Frames(2, () => false);
            Assert.True(GameFixture.Click("确定"));
            JsonElement request = http.Expect();
            Assert.Equal("find_password", request.GetProperty("method").GetString());
            // find_password carries the account and mailbox as typed, between the same leading "0"
            // and trailing constants that modify_password uses.
            Assert.Equal(new[] { "0", LoginFlow.Account, "tester@example.com", "1.0.0", "0", "0" }, HttpLoginServer.Params(request));

            // A result of -4 shows the wrong-mailbox message and keeps the typed mailbox on screen
            // so it can be corrected.
            http.Reply(HttpLoginServer.ResultJson("find_password", -4));
            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("绑定邮箱不正确或邮箱格式错误！")));
            Assert.True(GameFixture.Shows("tester@example.com"));

            Assert.True(GameFixture.Click("确定"));
            http.Expect();
            // On success (0) the form is cleared, so both placeholder captions show again.
            http.Reply(HttpLoginServer.ResultJson("find_password", 0));
            Assert.True(GameFixture.Frames(100, () => GameFixture.Shows("新密码已发至您的绑定邮箱，请注意查收！")));
            Assert.True(GameFixture.Shows("请输入绑定的邮箱."));
            Assert.True(GameFixture.Shows("请输入账号."));
        }
        LoginFlow.Relogin();
    }

    [Fact]
    public void TheAutoFightSettingsSetTheThresholdAndStartAndStopTheFight()
    {
        // Both values are saved so the finally block restores them whether or not an assertion
        // fails.
        int hp = Config.AUTOFIGHT_PLAYER_HP;
        bool refine = PackageManager.isAutoSellPackageEquip;
        try
        {
            Control.guiManager.OpenGUI(new AutoFightSetGUI());
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("自动战斗设置")));
            // The first control captioned with the current threshold opens the number pad for the
            // hit-point percentage.
            LoginFlow.ClickNth(hp.ToString(), 0);
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("请输入主角血量百分比")));
            // Two backspaces clear a two-digit threshold before 3 and 0 are entered. For example,
            // 80 becomes 8, then empty, then 30. A three-digit start such as 100 would leave a
            // digit behind and the check for 30 would fail.
            Assert.True(GameFixture.Click("退格"));
            Assert.True(GameFixture.Click("退格"));
            Assert.True(GameFixture.Click("3"));
            Assert.True(GameFixture.Click("0"));
            Assert.True(GameFixture.Click("确定"));
            GameFixture.Frames(2, () => false);
            Assert.Equal(30, Config.AUTOFIGHT_PLAYER_HP);
            Assert.True(GameFixture.Shows("30"));

            // The box after this note toggles auto-selling of bag equipment, so the flag must flip
            // from its saved value.
            LoginFlow.ClickControlAfter("（角色重新登录时自动关闭该设置）");
            Assert.Equal(!refine, PackageManager.isAutoSellPackageEquip);

            Assert.True(GameFixture.Click("开始战斗"));
            GameFixture.Frames(2, () => false);
            // Starting must set AutoAttack and leave no GUI with id 1352 found. Stopping, below,
            // must clear AutoAttack under the same check.
            Assert.True(PlayerManager.playerState.AutoAttack);
            Assert.Null(Control.guiManager.FindGUI(1352));

            // Reopened while fighting, the window offers the stop button instead of start.
            Control.guiManager.OpenGUI(new AutoFightSetGUI());
            Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("停止战斗")));
            Assert.True(GameFixture.Click("停止战斗"));
            GameFixture.Frames(2, () => false);
            Assert.False(PlayerManager.playerState.AutoAttack);
            Assert.Null(Control.guiManager.FindGUI(1352));
        }
        finally
        {
            Config.AUTOFIGHT_PLAYER_HP = hp;
            PackageManager.isAutoSellPackageEquip = refine;
        }
    }

    [Fact]
    public void PickUpSettingsTakeEffectOnlyWhenSaved()
    {
        // The test expects the mask to start at PICK_ALL and relies on its last save to put it
        // back there.
        Assert.Equal(PetManager.PICK_ALL, PetManager.iPickUp);
        Control.guiManager.OpenGUI(PickUpSettingGUI.Instance());
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("保存配置")));
        // Everything is ticked, so the first box after the note is the grey quality's.
        LoginFlow.ClickControlAfter("说明：背包满时将无法自动拾取。");
        Assert.True(GameFixture.Click("保存配置"));
        GameFixture.Frames(2, () => false);
        // Unticking grey removes its part from the mask, so the saved value is PICK_ALL minus
        // PICK_GREY.
        Assert.Equal(PetManager.PICK_ALL - PetManager.PICK_GREY, PetManager.iPickUp);

        // 全部选中, then closed without saving: nothing changes.
        Control.guiManager.OpenGUI(PickUpSettingGUI.Instance());
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("保存配置")));
        LoginFlow.ClickControlAfter("说明：背包满时将无法自动拾取。");
        Close();
        // Close drops the window without saving, so the mask keeps the value from the first save.
        Assert.Null(Control.guiManager.FindGUI(GUIDef.GUI_PickUpSettingGUI));
        Assert.Equal(PetManager.PICK_ALL - PetManager.PICK_GREY, PetManager.iPickUp);

        Control.guiManager.OpenGUI(PickUpSettingGUI.Instance());
        Assert.True(GameFixture.Frames(10, () => GameFixture.Shows("保存配置")));
        // This time the same first box is clicked and saved, ticking everything again and
        // returning the mask to PICK_ALL.
        LoginFlow.ClickControlAfter("说明：背包满时将无法自动拾取。");
        Assert.True(GameFixture.Click("保存配置"));
        GameFixture.Frames(2, () => false);
        Assert.Equal(PetManager.PICK_ALL, PetManager.iPickUp);
    }
}
