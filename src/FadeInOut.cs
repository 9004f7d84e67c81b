/*
 * Draws a full-screen texture tinted by a shared static color, moving its alpha toward a target.
 * FadeIn clears an opaque screen and FadeOut darkens a clear one. DrawAlpha reuses the same
 * texture and color for partial overlays.
 */
using UnityEngine;

public class FadeInOut : MonoBehaviour {
    public static Texture2D fadeOutTexture;  

    private float alpha = 0f;
    private float target = 0f;
    private float fadeSpeed = 0.3f;
    private int drawDepth = -1000;
    private float fadeDir = -1f;
	public static Color color = new Color(0,0,0,0);
    void Awake()
	{
       SetTexture();
	}

    void OnGUI()
    {
        if (alpha != target && Event.current.type == EventType.Repaint)
        {
            // Steps only on Repaint events. At fadeSpeed 0.3 a full fade takes about 3.3 seconds,
            // and Clamp01 lets alpha land exactly on 0 or 1 so the stepping stops.
            alpha += fadeDir * fadeSpeed * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);
        }
		color.a = alpha;
		GUI.color = color;
        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
    }

    public void FadeIn()
    {
        alpha = 1f;
        target = 0f;
        fadeDir = -1f;
    }

    public void FadeOut()
    {
        alpha = 0f;
        target = 1f;
        fadeDir = 1f;   
    }

    public void SetTexture()
    {
        fadeOutTexture = (Texture2D)Resources.Load("UI3/sys1_fade",typeof(Texture2D));
    }

	/// <summary>
	/// 画透明度
	/// </summary>
    public  static void DrawAlpha(Rect rect ,float a = -1f)
    {
		// Passing -1 selects the default alpha of 0.7; the previous GUI.color is restored
		// afterwards.
		if (a == -1)
			a = 0.7f;
		color.a = a;
		Color old = GUI.color;
		GUI.color = color;
		GUI.DrawTexture(rect,fadeOutTexture);
		GUI.color = old;
    }
}
