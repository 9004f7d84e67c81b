/*
 * Plays an actor's death in two timed phases while sliding it from its position toward a point
 * behind it. Enter starts the hit animation, or skips it for a critical death of type 2. When that
 * ends, Execute starts the death display, which may move the slide goal. When the display ends,
 * the local player gets the relive or spectator choice and loses auto attack, and a monster is
 * destroyed. The slide continues each frame until MoveToGoal reports arrival or both phases are
 * over.
 */
using UnityEngine;

public class DieStatus : BaseStatus
{
    private Vector3 goal;            //目标点
    private Vector3 start;           //当前点
    private bool isFinish;             //是否完成
    private float fActionTime;        //动作时间
    /// <summary>
    /// Phase marker: -1 before the death display starts, 0 while it plays.
    /// </summary>
    private int iType;
	private long killer;
    private int iCritDeathType;      //暴击死亡类型
    private EDieType dieType;

    private bool isFinishMove;

    public DieStatus(MilitaryState obj, EDieType dietype, long kill, int deathType)
        : base(obj)
    {
        type = EStatus.EDie;
        dieType = dietype;

		iType = -1;
		killer = kill;

		start = obj.GetPosition();
        iCritDeathType = deathType;
        // The default slide goal is 0.2 units straight behind the actor's facing.
        goal = start + obj.transform.forward * -1.0f * 0.2f;
        isFinishMove = false;
    }

    public override void Enter()
    {
        base.Enter();

        obj.ChangeState(ACTION_DIE, false);

        // A critical death of type 2 skips both the hit animation and the slide. Its zero action
        // time makes the next Execute start the death display at once.
        if (2 == iCritDeathType && dieType == EDieType.Critical)
        {
            isFinishMove = true;
            fActionTime = 0.0f;
        }
        else
        {
            fActionTime = obj.DisplayAction("shouji", WrapMode.Once);
        }
    }

    public override void Execute()
    {
        // -1 marks the finished sequence. After that nothing more runs, including the slide.
        if (fActionTime != -1)
        {
            fActionTime -= Time.deltaTime;

            if (fActionTime <= 0.0f)
            {
                if (iType == -1)
                {
                    iType = 0;

                    Vector3 oldGoal = goal;
                    fActionTime = obj.DisplayDie(dieType, killer, ref goal);

                    // DisplayDie may supply its own slide goal. If it moved the goal by more than
                    // about 0.32 units (squared distance above 0.1), the slide is turned back on.
                    if ((oldGoal - goal).sqrMagnitude > 0.1f)
                    {
                        isFinishMove = false;
                    }
                }
                else if (iType == 0)
                {
                    fActionTime = -1;
				
				    if(obj.GetData().id == PlayerManager.player.id)
                    {
                        // The relive window opens only in scenes that allow reliving, when death
                        // doesn't exit the scene, and when no dungeon result, tower result or
                        // relive window is already open. Other windows are closed first.
                        if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.Relive))
                        {
                            if (!Control.sceneManager.isDeathToExit && Control.guiManager.FindGUI(GUIDef.GUI_CompleteFubenGUI) == null && Control.guiManager.FindGUI(GUIDef.GUI_CompleteLimitTowerGUI) == null && Control.guiManager.FindGUI(GUIDef.GUI_ReliveGUI) == null)
                            {
                                Control.guiManager.CloseAllGUI();

                                ReliveGUI gui = new ReliveGUI();
                                Control.guiManager.OpenGUI(gui);
                            }
                        }
                        else if (Control.playerManager.CanIntoSpectatorMode())
                        {
                            Control.fightGUI.SetCanIntoSpectatorMode(true);
                        }

					    if(PlayerManager.playerState != null && PlayerManager.playerState.AutoAttack)
                        {
						    PlayerManager.playerState.AutoAttack = false;
                        }
                    }
                    else if (obj.IsMonster)
                    {
                        obj.DestroySelf(dieType == EDieType.Critical);
                    }
                }
            }

            if (!isFinishMove)
            {
                if (obj.MoveToGoal(start, goal, 0.0f, false))
                {
                    isFinishMove = true;
                }
            }
        }
    }

    public override void Exit()
    {

    }
}
