/*
 * Runs a fixed tutorial sequence only in scenes whose big type is 19, using a cursor over two
 * parallel lists built by InitGuideData: the step order and whether finishing each step starts the
 * next one. GuideStepStart acts only when the requested step is the one at the cursor and no step
 * is open; it plays an NPC story, opens a guide GUI, or ends a TriggerMechanism step at once.
 * GuideStepEnd closes the current step, moves the cursor and may chain into the next start.
 * RevertPlayerRrealData restores skill data and clears the lists so the sequence restarts from the
 * beginning.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuideSceneManager
{
    public enum EnumStep
    {
        /// <summary>
        /// UseHPMedicine = 6 skips value 5, so FoundMonster is 7 and RotateCamera is 8.
        /// </summary>
        NPCTalk, MoveJoysticks, TriggerMechanism, NormalAttack, SkillAttack, UseHPMedicine = 6, FoundMonster, RotateCamera,
    }

    private Control control;
    public Control Control
    {
        get { return control; }
        set { control = value; }
    }

    /// <summary>
    /// Shared index into listEnumSteps and listStartNextStep.
    /// </summary>
    private int iCurGuideStepIndex = 0;
    /// <summary>
    /// Talk number passed to CheckPlayStory. It rises by one after each finished NPCTalk, so the
    /// NPCTalk at list index 3 is the second one and plays talk 2.
    /// </summary>
    private int iCurNPCTallkNumber = 1;
    /// <summary>
    /// Blocks GuideStepStart from reopening a step until GuideStepEnd clears it.
    /// </summary>
    private bool isProcessingOneStep = false;

    public GuideSceneManager(Control control)
    {
        this.control = control;
    }

    /// <summary>
    /// Leaves control null, so Control must be set before any other method is called, because each
    /// of them dereferences it.
    /// </summary>
    public GuideSceneManager()
    {
    }

    public EnumStep curGuideStep;
    private List<EnumStep> listEnumSteps;
    private List<bool> listStartNextStep;
    public void RevertPlayerRrealData()
    {
        // The flag is cleared first, so the restore runs once per flag set. Nulling the lists
        // makes the next start or end call rebuild them.
        if (PlayerManager.isNeedRevertPlayerData)
        {
            PlayerManager.isNeedRevertPlayerData = false;
            Control.playerManager.FreeInitiativeSkillIcons();
            Control.playerManager.RecoverSkillData();
            Control.playerManager.LoadInitiativeSkillIcons(true);
            iCurGuideStepIndex = 0;
            iCurNPCTallkNumber = 1;
            listEnumSteps = null;
            listStartNextStep = null;
            isProcessingOneStep = false;
        }
    }

    #region Guide Data
    public void GuideStepStart(EnumStep startStep)
    {
        if (Control.sceneManager.bigType != 19)
            return;

        // Lists are built lazily on the first start or end call.
        if (listEnumSteps == null || listEnumSteps.Count <= 0)
            InitGuideData();

        if (iCurGuideStepIndex < 0 || iCurGuideStepIndex >= listEnumSteps.Count)
            return;

        // A request for any other step, or one made while a step is open, is dropped.
        if (listEnumSteps[iCurGuideStepIndex] == startStep && !isProcessingOneStep)
        {
            curGuideStep = startStep;
            isProcessingOneStep = true;
            switch (startStep)
            {
                case EnumStep.NPCTalk:
                    Control.gameStoryManager.CheckPlayStory(SceneManager.serverSceneID, iCurNPCTallkNumber);
                    break;
                case EnumStep.MoveJoysticks:
                    Control.guiManager.OpenGUI(new GuideSceneGUI(EnumStep.MoveJoysticks));
                    break;
                case EnumStep.TriggerMechanism:
                    // TriggerMechanism has no UI. Ending it here advances the cursor, and every
                    // TriggerMechanism entry has a true flag, so the following step starts
                    // recursively.
                    Control.guideSceneManager.GuideStepEnd(startStep);
                    break;
                case EnumStep.NormalAttack:
                    Control.guiManager.OpenGUI(new GuideSceneGUI(EnumStep.NormalAttack));
                    break;
                case EnumStep.SkillAttack:
                    Control.guiManager.OpenGUI(new GuideSceneGUI(EnumStep.SkillAttack));
                    break;
                case EnumStep.UseHPMedicine:
                    Control.guiManager.OpenGUI(new GuideSceneGUI(EnumStep.UseHPMedicine));
                    break;
                case EnumStep.FoundMonster:
                    Control.guiManager.OpenGUI(new GuideSceneGUI(EnumStep.FoundMonster));
                    // The player is slowed to 1.5 for the monster step.
                    BaseObject player = PlayerManager.playerState.GetData();
                    if ((player is Military))
                    {
                        ((Military) player).fMoveSpeed = 1.5f;
                    }
                    break;
                case EnumStep.RotateCamera:
                    Control.guiManager.OpenGUI(new GuideSceneGUI(EnumStep.RotateCamera));
                    break;
            }
        }
    }

    public void GuideStepEnd(EnumStep endStep)
    {
        if (Control.sceneManager.bigType != 19)
            return;

        if (listEnumSteps == null || listEnumSteps.Count <= 0)
            InitGuideData();

        // With 20 entries, Count - 2 is 18, an NPCTalk. The check runs before the step match, so
        // any end call while the cursor is there restores speed 5.
        if (iCurGuideStepIndex == listEnumSteps.Count - 2)
        {
            BaseObject player = PlayerManager.playerState.GetData();
            if ((player is Military))
            {
                ((Military) player).fMoveSpeed = 5f;
            }
        }

        // After the last step the cursor equals Count, so later calls stop here.
        if (iCurGuideStepIndex < 0 || iCurGuideStepIndex >= listEnumSteps.Count)
            return;

        if (listEnumSteps[iCurGuideStepIndex] == endStep)
        {
            isProcessingOneStep = false;
            // Read before the increment, because the flag belongs to the step just finished.
            bool startNextStep = listStartNextStep[iCurGuideStepIndex];
            iCurGuideStepIndex++;
            if (endStep == EnumStep.NPCTalk)
                iCurNPCTallkNumber++;

            // Steps flagged false wait for an outside GuideStepStart call.
            if (startNextStep && iCurGuideStepIndex < listEnumSteps.Count)
                GuideStepStart(listEnumSteps[iCurGuideStepIndex]);
            
            // Runs after any chained start, hiding the joysticks once the monster step ends.
            if (endStep == EnumStep.FoundMonster && InputManager.joySticks != null)
            {
                InputManager.joySticks.SetActive(false);
            }
        }
    }

    public void InitGuideData()
    {
        // Each step added below is paired with its flag at the same index. Keep both lists in step
        // when editing.
        listEnumSteps = new List<EnumStep>();
        listStartNextStep = new List<bool>();

        iCurGuideStepIndex = 0;
        iCurNPCTallkNumber = 1;

        // 加载引导模块数据
        listEnumSteps.Add(EnumStep.NPCTalk);
        listStartNextStep.Add(true);
        listEnumSteps.Add(EnumStep.MoveJoysticks);
        listStartNextStep.Add(false);
        listEnumSteps.Add(EnumStep.TriggerMechanism);
        listStartNextStep.Add(true);
        listEnumSteps.Add(EnumStep.NPCTalk);
        listStartNextStep.Add(true);
        listEnumSteps.Add(EnumStep.NormalAttack);
        listStartNextStep.Add(true);
        listEnumSteps.Add(EnumStep.SkillAttack);
        listStartNextStep.Add(false);
        listEnumSteps.Add(EnumStep.NPCTalk);
        listStartNextStep.Add(true);
        listEnumSteps.Add(EnumStep.UseHPMedicine);
        listStartNextStep.Add(true);
        listEnumSteps.Add(EnumStep.NPCTalk);
        listStartNextStep.Add(false);
        listEnumSteps.Add(EnumStep.TriggerMechanism);
        listStartNextStep.Add(true);
        listEnumSteps.Add(EnumStep.NPCTalk);
        listStartNextStep.Add(true);
        listEnumSteps.Add(EnumStep.RotateCamera);
        listStartNextStep.Add(false);
        listEnumSteps.Add(EnumStep.TriggerMechanism);
        listStartNextStep.Add(true);
        listEnumSteps.Add(EnumStep.NPCTalk);
        listStartNextStep.Add(true);
        listEnumSteps.Add(EnumStep.FoundMonster);
        listStartNextStep.Add(false);
        listEnumSteps.Add(EnumStep.TriggerMechanism);
        listStartNextStep.Add(true);
        listEnumSteps.Add(EnumStep.NPCTalk);
        listStartNextStep.Add(false);
        listEnumSteps.Add(EnumStep.TriggerMechanism);
        listStartNextStep.Add(true);
        listEnumSteps.Add(EnumStep.NPCTalk);
        listStartNextStep.Add(true);
        listEnumSteps.Add(EnumStep.MoveJoysticks);
        listStartNextStep.Add(false);
    }
    #endregion
}
