/*
 * Fades the first skinned mesh under this object in or out by switching its material to a
 * transparent shader and stepping the alpha each frame. When the fade is done it restores the
 * saved shader and colour and removes this component. Fade sets the direction and the starting
 * alpha, and Update advances it.
 */
using UnityEngine;

public class AutoTransparent2 : MonoBehaviour
{
    private SkinnedMeshRenderer smr;
    private Shader m_OldShaders;
    private Color m_OldColor;
    Color color;
    private float m_Transparency = 0.3f;
    private bool bFadein = true;
    void Awake()
    {
        smr = GetComponentInChildren<SkinnedMeshRenderer>();
    }
    public void Fade(bool bIn)
    {
        // Only the first call saves the original shader and colour, so later calls never capture
        // the transparent state.
        if (null == m_OldShaders)
        {
            m_OldShaders = smr.material.shader;
            smr.material.shader = Shader.Find("Transparent/Diffuse");
            color = smr.material.color;
            m_OldColor = smr.material.color;
        }
        if (bIn) m_Transparency = 0.1f;
        else m_Transparency = 0.9f;
        bFadein = bIn;
    }
    void Update()
    {
        if (bFadein)
        {
            smr.enabled = true;
            if (m_Transparency < 1.0f)
            {
                color.a = m_Transparency;
                smr.material.color = color;
            }
            else
            {
                smr.material.shader = m_OldShaders;
                smr.material.color = m_OldColor;
                GameObject.Destroy(this);
            }
            // The rate is 1.5 per second, so a fade-in from 0.1 reaches 1 in about 0.6 seconds.
            m_Transparency += 0.3f * Time.deltaTime / 0.2f;
        }
        else
        {
            if (m_Transparency > 0.0f)
            {
                color.a = m_Transparency;
                smr.material.color = color;
            }
            else
            {
                smr.material.shader = m_OldShaders;
                smr.material.color = m_OldColor;
                // A fade-out ends with the mesh hidden.
                smr.enabled = false;
                GameObject.Destroy(this);
            }
            m_Transparency -= 0.3f * Time.deltaTime / 0.2f;
        }
    }
}
