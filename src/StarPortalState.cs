/*
 * A stage entrance that tries to enter stage iCrossing at most once every 10 seconds while the
 * player stands within 1.5 units. InitData records the player transform, scales the object and
 * takes a snapshot of the remaining entries, the completion state and the entry point from the
 * seven-star manager. Update checks those values, and whether the event is running, before calling
 * HandleLoginFuben.
 */
using UnityEngine;

public class StarPortalState : MonoBehaviour, IEventBehaviour
{
    int iCrossing;            // 小关卡 ID
    public float fDuration = 0.0f;            // 进入七星副本的检测间隔

    Transform localTrans = null;
    Transform trans = null;
    int iFrameCount = 0;
    float fDisWithLocalPlayer = 0.0f;

    bool canJoin = false;
    Vector3 enterPos;       // 指定的进入坐标
    bool hadEnterPos;
    bool hadCompleted;      // 是否已经通关了
    


    void Update()
    {
        if (localTrans == null)
        {
            return;
        }

        ++iFrameCount;
        if (iFrameCount > 5)
        {
            fDisWithLocalPlayer = Vector3.Distance(trans.position, localTrans.position);
            iFrameCount = 0;
        }

        // The timer always runs and is reset to 10 before the checks, so a failed check repeats
        // its tip at most every 10 seconds while the player stays close. With the default of 0,
        // the first attempt comes as soon as the player is near.
        fDuration -= Time.deltaTime;
        if (fDuration < 0.0f && fDisWithLocalPlayer <= 1.5f)
        {
            fDuration = 10f;

            // 检查次数
            if (!canJoin)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.AREA_MID, TipsInfoGUI.TYPE_ERROR, "可用进入次数不足,请明天再来",false));
                return;
            }

            // 检查时间
            if (!Control.sevenStarManager.IsSevenStarUnderway(SceneManager.serverSceneID, true))
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.AREA_MID, TipsInfoGUI.TYPE_ERROR, "当前非活动开启时间,请下次再来!", false));
                return;
            }

            // 检查已经通关
            if (hadCompleted)
            {
                // A cleared stage asks for confirmation instead of entering directly, and passes
                // the stage and the entry point to that question.
                QuestionGUI questionGUI = new QuestionGUI
                    ("该关卡已经通关过了,确定要再次挑战?", new LoginCompletedStarQuestion(iCrossing, enterPos));
                Control.guiManager.OpenGUI(questionGUI);
                return;
            }

            if (hadEnterPos)
            {
                Control.sceneManager.enterFubenPos = enterPos;
            }

            Control.sceneManager.HandleLoginFuben(true, iCrossing, null);
        }
        
    }


    // 初始化数据
    public void InitData(BornSync born)
    {
        localTrans = PlayerManager.playerPos;
        if (localTrans == null)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        trans = transform;
        ResultantManager.ZoomGameObject(trans, born.size * 0.5f);
        fDisWithLocalPlayer = Vector3.Distance(trans.position, localTrans.position);

        trans = transform;

        iCrossing = born.eventID;

        // 判断剩余次数
        canJoin = Control.sevenStarManager.GetSurplusTime(SceneManager.serverSceneID) > 0;


        // 判断有没有通关
        hadCompleted = Control.sevenStarManager.IsSevenStarCompleted(SceneManager.serverSceneID, iCrossing);
        // 获取进入坐标
        enterPos = Control.sevenStarManager.GetEnterPos(SceneManager.serverSceneID, iCrossing, ref hadEnterPos);
    }

    // 根据状态更改行为
    public void ChangeState(byte state)
    {
        if (state == ParamData.EVENT_OFF)
        {
            gameObject.SetActive(false);
        }
        else if (state == ParamData.EVENT_RUNNING)
        {
            gameObject.SetActive(true);
        }
    }
}
