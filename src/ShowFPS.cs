/*
 * Measures frames per second over one-second real-time windows. It writes the result, with the
 * clock time and an optional latency label, into an on-screen GUIText. IsShowFPS creates or
 * destroys that GUIText, MoidyNetwork picks the latency label, and IsShowNetwork clears it when
 * turned off.
 */
using System;
using UnityEngine;

public class ShowFps : MonoBehaviour
{
    private float X5 = 5f * Utils.scaleX;
    private float Y14 = 14f * Utils.scaleY;

    private GUIText gui;

    private float updateInterval = 1f;

    private float lastInterval;
    private float frames = 0;
    private int fps;

    private bool isShowFps = false;

    private string dispString;

    private string networkString;
    private bool isShowNetwork = false;

    void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }



    void OnDisable()
    {
        if (gui)
        {
            GameObject.Destroy(gui.gameObject);
        }
    }


    void Update()
    {
        ++frames;
        // Real time is used so that pausing or scaling game time does not distort the count.
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {
            // Frames divided by the actual elapsed time, then truncated: 58 frames over 1.02
            // seconds give 56.
            fps = (int)(frames / (timeNow - lastInterval));

            dispString = networkString != null ? "<color=yellow>" + fps + " fps </color><color=cyan>" + System.DateTime.Now.ToString("HH:mm:ss") + "</color>" + networkString :
                                                 "<color=yellow>" + fps + "fps </color><color=cyan>" + System.DateTime.Now.ToString("HH:mm:ss") + "</color>" ;
            // The string is built even when there is no display, and is pushed to the GUIText only
            // when one exists.
            if (gui)
            {
                gui.text = dispString;
            }


            frames = 0;
            lastInterval = timeNow;
        }
    }

    public float FPS
    {
        get { return fps; }
    }

    // 是否需要打开或关闭显示
    public bool IsShowFPS
    {
        get { return isShowFps; }

        set
        {
            isShowFps = value;

            if (isShowFps)
            {
                if (!gui)
                {
                    GameObject go = new GameObject("FPS Display");
                    // HideAndDontSave keeps the object out of the hierarchy view and out of saved
                    // scenes.
                    go.hideFlags = HideFlags.HideAndDontSave;
                    go.transform.position = new Vector3(0, 0, 0);
                    gui = go.AddComponent<GUIText>();
                    gui.font = CommonFont.commonFont;
                    gui.pixelOffset = new Vector2(X5, Y14);
                    gui.fontSize = (int)Y14;
                    gui.material.color = CommonText.textColors[2];
                }
            }
            else
            {
                if (gui)
                {
                    GameObject.Destroy(gui.gameObject);
                    gui = null;
                }
            }
        }
    }

    // 是否需要打开或关闭显示
    public bool IsShowNetwork
    {
        get { return isShowNetwork; }

        set
        {
            isShowNetwork = value;

            // Turning this on adds no label by itself; the label appears once MoidyNetwork sets
            // it.
            if (!isShowNetwork)
            {
                networkString = null;
            }
        }
    }


    /// <summary>
    /// Picks the label from ChooseFubenGUI.lCurrNetwork in milliseconds. Up to 200 gives the first
    /// label, up to 350 the middle one, and anything above that the red one; 280, for example,
    /// gives the &lt;350ms label.
    /// </summary>
    public void MoidyNetwork()
    {
        // 当前:网络优 <100ms
        if (ChooseFubenGUI.lCurrNetwork <= 100)
        {
            networkString = "<color=#a0ff00> 优 <100ms</color>";
        }
        else if (ChooseFubenGUI.lCurrNetwork <= 200)
        {
            networkString = "<color=#a0ff00> 优 <100ms</color>";
        }
        else if (ChooseFubenGUI.lCurrNetwork <= 350)
        {
            networkString = "<color=#9fa5c7> 中 <350ms</color>";
        }
        else
        {
            networkString = "<color=red> 差 >350ms</color>";
        }
    }
}
