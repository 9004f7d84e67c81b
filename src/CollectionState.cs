/*
 * Each frame Update decides whether the local player is in range and works out the point's GUI
 * position, and OnGUI then uses those two values: it draws a progress bar while a gathering runs,
 * or else a clickable animated hand. StartCollection switches between the two states and sets the
 * timing the bar is measured against. The hand's frame counter advances in every OnGUI call, even
 * when nothing is drawn.
 */
using UnityEngine;

/// <summary>
/// A gather point in the scene. While the local player stands within Config.COLLECTION_DISTANCE a
/// hand button is drawn over it; clicking asks the server to start gathering, and once the server
/// agrees a progress bar runs for the gather time. The server ends the gathering.
/// </summary>
public class CollectionState : MonoBehaviour, IMonoBehaviour
{
    public Collection collection = null;

    //是否可以被采集（采集完成后不可再采集）
    public bool isCanBeCollected = true;

    bool isCollecting = false;
    float fCollectTime = 0f;
    float fStartTime = 0f;

    /// <summary>
    /// Update clears isInRange at its start, so the button disappears in the same frame the player
    /// walks out of range or the point stops being gatherable.
    /// </summary>
    bool isInRange = false;
    Vector3 clickPosition = Vector3.zero;

    /// <summary>
    /// BTN_X is half of BTN_WIDTH, so the button is centred on the point and sits just above it;
    /// with scaleX 1 it spans x-40 to x+40 and y-80 to y.
    /// </summary>
    float BTN_WIDTH = 80 * Utils.scaleX;
    float BTN_X = 40 * Utils.scaleX;
    int nowFrame = 0;
    float fpsTime = 0f;

    /// <summary>
    /// The model is downloaded at the origin, so it is moved to the point's position here.
    /// </summary>
    public void InitData(Collection data)
    {
        collection = data;
        transform.position = new Vector3(data.pos_x, data.pos_y, data.pos_z);
    }

    /// <summary>
    /// 开始(start为true)或结束采集进度, time为采集所需时间
    /// </summary>
    public void StartCollection(bool start, float time)
    {
        isCollecting = start;
        fCollectTime = time;
        // The start time is reset on both start and stop; the bar's percentage is measured from
        // it.
        fStartTime = Time.time;
    }

    /// <summary>
    /// 显示或隐藏采集点的粒子特效
    /// </summary>
    public void SetParticle(bool show)
    {
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in particles)
        {
            ps.enableEmission = show;
        }
    }

    void Update()
    {
        isInRange = false;
        if (collection == null || !isCanBeCollected || PlayerManager.playerPos == null)
        {
            return;
        }
        isInRange = Vector3.Distance(transform.position, PlayerManager.playerPos.position) <= Config.COLLECTION_DISTANCE;
        if (isInRange && Camera.main)
        {
            clickPosition = Camera.main.WorldToScreenPoint(transform.position);
            // WorldToScreenPoint counts y from the bottom, while GUI counts from the top; at a
            // screen height of 720, a point 100 from the bottom becomes 620.
            clickPosition.y = Screen.height - clickPosition.y;
        }
    }

    void OnGUI()
    {
        // The hand icon animates like the mechanism one, at Config.fps.
        fpsTime += Time.deltaTime;
        if (fpsTime >= 1.0f / Config.fps)
        {
            // Wrapping at frameCount-1 keeps nowFrame between 0 and frameCount-1. Resetting
            // fpsTime to 0 drops any leftover time rather than carrying it over.
            if (nowFrame >= Config.frameCount - 1)
            {
                nowFrame = 0;
            }
            else
            {
                nowFrame++;
            }
            fpsTime = 0;
        }

        if (!isInRange || !isCanBeCollected)
        {
            return;
        }
        // The edges are exclusive, so a point exactly on the screen border draws nothing.
        if (clickPosition.x <= 0 || clickPosition.x >= Screen.width || clickPosition.y <= 0 || clickPosition.y >= Screen.height)
        {
            return;
        }

        if (isCollecting)
        {
            float percent = 1f;
            // A gather time of zero or less shows a full bar. With a time of 4, one second in
            // gives 0.25, shown as "25.0%".
            if (fCollectTime > 0)
            {
                percent = Mathf.Clamp01((Time.time - fStartTime) / fCollectTime);
            }
            float SMALL_WIDTH = 110 * Utils.scaleX;
            float SMALL_HEIGHT = 11 * Utils.scaleX;
            float X = 55 * Utils.scaleX;
            float Y = 55 * Utils.scaleX;
            GUI.DrawTexture(new Rect(clickPosition.x - X, clickPosition.y - Y, SMALL_WIDTH, SMALL_HEIGHT), MechanismManager.processBarBG);
            // The group clips the full-width bar to the percent width, so the texture is cut
            // rather than squashed.
            GUI.BeginGroup(new Rect(clickPosition.x - X, clickPosition.y - Y, percent * SMALL_WIDTH, SMALL_HEIGHT));
            GUI.DrawTexture(new Rect(0f, 0f, SMALL_WIDTH, SMALL_HEIGHT), MechanismManager.processBar);
            GUI.EndGroup();
            GUI.Label(new Rect(clickPosition.x - X, clickPosition.y - Y, SMALL_WIDTH, SMALL_HEIGHT), ("" + (percent * 100f).ToString("F1") + "%"), CommonText.HpTextStyle);
        }
        else if (!CollectionManager.STATE_COLLECTING)
        {
            if (GUI.Button(new Rect(clickPosition.x - BTN_X, clickPosition.y - BTN_WIDTH, BTN_WIDTH, BTN_WIDTH), Resource.handTexture[nowFrame], MechanismManager.clickButtonStyle))
            {
                CollectionManager.selectCollecetion = collection;
                Control.collectionManager.StartCollection(true, (int)SceneManager.sceneID, collection.xuhao, null);
                PlayerManager.playerState.FaceToNPC(transform);
                SceneManager.isTouchGUIButton = true;
            }
        }
    }

    #region IMonoBehaviour
    public void MessageControl(SyncState ss)
    {
    }

    public BaseObject GetData()
    {
        return new BaseObject() { id = collection.guid };
    }

    public void SetSelected(bool select)
    {
    }

    public void HandlerEvent(int event_type, IMonoBehaviour sender)
    {
    }
    #endregion
}
