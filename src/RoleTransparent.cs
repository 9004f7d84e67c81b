/*
 * Fades a character's renderers between shown and hidden by driving the alpha of each material's
 * colour property, or by switching renderers off outright. Init scans the child renderers and
 * records, per renderer, its original shader, colour property name and colour, and whether it is a
 * particle renderer, in parallel arrays that share the renderer index. Hide and Emerge store a
 * target alpha in fValue and either apply it at once through ChangeState, or set state 3 (fade
 * out) or 4 (fade in). Update then steps a fade each frame until ChangeState settles it into state
 * 1 (hidden) or 2 (shown). Until Init runs, state stays 0, and Hide, Emerge and Update do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleTransparent : MonoBehaviour {

	/// <summary>
	/// 所有的图像渲染组件
	/// </summary>
	private Renderer[] allRenderers = null;

	/// <summary>
	/// 渲染组件oldShaders
	/// </summary>
	private Shader[] oldShaders = null;

	/// <summary>
	/// 渲染组件oldColors
	/// </summary>
	private Color[] oldColors = null;

	/// <summary>
	/// 粒子颜色属性
	/// </summary>
	private readonly static string[] COLOR_PROPERTY = new string[] { "_Color", "_Tint Color", "_TintColor" };

	/// <summary>
	/// 渲染组件colorProperty
	/// </summary>
	private string[] colorProperty = null;

	/// <summary>
	/// 渲染组件reder是否为粒子渲染组件
	/// </summary>
	private bool[] isParticleRenderer = null;

	/// <summary>
	/// 渲染组件hasColorProperty
	/// </summary>
	private bool[] hasColorProperty = null;

	/// <summary>
	/// 渲染组件needChangeShader
	/// </summary>
	private bool[] needChangeShader = null;

	/// <summary>
	/// 是否停止透明显示
	/// </summary>
	private bool isStop = false;

	/// <summary>
	/// 隐藏后是否删除物件
	/// </summary>
	private bool isDestroyAfterHide = false;

	/// <summary>
	/// Write-only. When set, reaching the hidden state destroys the game object, and ChangeState
	/// first releases the model through the downloader if Init was given a model name.
	/// </summary>
	public bool DestroyAfterHide {
		set {
			isDestroyAfterHide = value;
		}
	}

	/// <summary>
	/// 状态0,未初始化，1,显示状态，2，隐藏状态，3，消失状态，删除物件  4  出现状态
	/// </summary>
	private int state = 0;

	/// <summary>
	/// The f value.
	/// </summary>
	private float fValue = 0f;

	/// <summary>
	/// Model name passed to Init. Later Init calls with a null model keep it. It is handed to
	/// Control.downloader.DelMonster before the object is destroyed.
	/// </summary>
	private string strModel = null;

	//调试时是否需要去掉一直隐藏阴影
	private bool isHideBlobShadow = true;

	/// <summary>
	/// 隐藏渲染组件,value=0,模型完全隐藏，value=其他值模型半透明
	/// </summary>
	/// <param name="value">Value.</param>
	public void Hide(bool isNeedFade, float value = 0f, bool hideBlobShadow = true) {
		// Stored for ChangeState and Update, which skip renderers named "BlobShadow" when this is
		// false, so the shadow stays visible.
		isHideBlobShadow = hideBlobShadow;

		switch (state) {

		// State 1 is hidden, and isNeedFade is ignored here. A higher target fades in and a lower
		// one fades out, starting from oldColors as ChangeState left them. For example, hidden at
		// 0.3, Hide(false, 0.6f) enters state 4 and rises from 0.3 to 0.6 in about 0.2 s.
		case 1:

			if (value > fValue) {
				fValue = value;
				state = 4;
			} else if (value < fValue) {
				fValue = value;
				state = 3;
			} else if (isDestroyAfterHide) {
				Destroy(gameObject);
			} 
			break;
		
		// State 3 is already fading out. A fade only retargets it; otherwise the hide is applied
		// at once.
		case 3:

			fValue = value;

			if (isNeedFade) {
				return;
			}else {
				ChangeState(true);
			}
			break;

		// From shown, a fade needs the transparent shader in place and the current colours
		// captured as the starting alpha before Update starts lowering it.
		case 2:

			fValue = value;

			if (isNeedFade) {

				for (int i=0; i<allRenderers.Length; i++) {

                    if (allRenderers[i] == null)
                        continue;

                    if (isParticleRenderer[i])
                        continue;

                    if (!hasColorProperty[i])
                        continue;

                    // Kept blob shadows are left untouched, matching the skip in Update's
                    // fade-out.
                    if (!isHideBlobShadow && allRenderers[i].name == "BlobShadow")
                        continue;

                    if (needChangeShader[i])
                    {
                        allRenderers[i].material.shader = Shader.Find("Transparent/Diffuse");                       
                    }
				
					oldColors[i] = allRenderers[i].material.GetColor(colorProperty[i]);
					
				}

				state = 3;
			}else {
				ChangeState(true);
			}

			break;

		// Reverses a fade-in midway; oldColors keeps the alpha reached so far, so the fade-out
		// continues from there.
		case 4:

			fValue = value;

			if (isNeedFade) {
				state = 3;
			}else {
				ChangeState(true);
			}

			break;

		default:

			break;
		
		}

	}

	/// <summary>
	/// 显示
	/// </summary>
	/// <param name="value">Value.</param>
	public void Emerge(bool isNeedFade, float value = 1f) {

		// Mirrors Hide; the default target of 1 is fully opaque.
		switch (state) {

		// From hidden, renderers are re-enabled and each colour-capable renderer starts at alpha
		// 0. Emerge(true) then rises from 0 to 1 in about 0.67 s at Update's rate of 1.5 per
		// second.
		case 1:

			fValue = value;

			if (isNeedFade) {

				for (int i=0; i<allRenderers.Length; i++) {
					
					if (allRenderers[i] == null)
						continue;

                    allRenderers[i].enabled = true;

					if (isParticleRenderer[i])
						continue;
					
					if (!hasColorProperty[i])
						continue;
					
					if (needChangeShader[i])
					{
						allRenderers[i].material.shader = Shader.Find("Transparent/Diffuse");
					}
					
					oldColors[i] = allRenderers[i].material.GetColor(colorProperty[i]);
					oldColors[i].a = 0f;
					
				}
				
				state = 4;
			}else {
				ChangeState(false);
			}

			break;

		case 3:

			fValue = value;

			if (isNeedFade) {
				state = 4;
			}else {
				ChangeState(false);
			}

			break;

		// When shown, only a target higher than the current one does anything.
		case 2:

			if (fValue < value) {
				
				fValue = value;

				if (isNeedFade) {

					for (int i=0; i<allRenderers.Length; i++) {
						
						if (allRenderers[i] == null)
							continue;

                        allRenderers[i].enabled = true;

						if (isParticleRenderer[i])
							continue;
						
						if (!hasColorProperty[i])
							continue;
						
						if (needChangeShader[i])
						{
							allRenderers[i].material.shader = Shader.Find("Transparent/Diffuse");
						}
						
						oldColors[i] = allRenderers[i].material.GetColor(colorProperty[i]);
						oldColors[i].a = 0f;
						
					}
					
					state = 4;
				}else {
					ChangeState(false);
				}
			
			}
			break;

		// Already fading in: a fade only retargets; otherwise the object jumps straight to the
		// shown state.
		case 4:

			fValue = value;

			if (isNeedFade) {
				return;
			}else {
				ChangeState(false);
			}
			
			break;

		default:
			
			break;
		
		}

	}

	/// <summary>
	/// 重置
	/// </summary>
	public void Reset() {

		// Re-scans the child renderers, reusing recorded data for renderer names seen before.
		// Because reset is true, state is left as it was.
		Init(null, true);

		// A hidden object gets its hidden look reapplied, so newly found renderers are also
		// disabled or made transparent.
		if (state == 1) {
			ChangeState(true);
		}

	}

	/// <summary>
	/// 改变状态
	/// </summary>
	/// <param name="isHide">If set to <c>true</c> is hide.</param>
	private void ChangeState(bool isHide) {

		// Applies the final look for the current fValue and records the settled state: 1 after
		// hiding, 2 after showing.
		if (isHide) {
			state = 1;
			
			// Exactly 0 disables renderers, particle ones included. Any other value keeps them
			// drawn, with alpha set to fValue.
			if (fValue == 0) {

				foreach (Renderer render in allRenderers) {
					if (render != null)
					{
                        if (!isHideBlobShadow && render.name == "BlobShadow")
                            continue;

						render.enabled = false;
					}
						
				}

			}else {
				for (int i=0; i<allRenderers.Length; i++) {

					if (allRenderers[i] == null)
						continue;

					if (isParticleRenderer[i])
						continue;
					
					if (!hasColorProperty[i])
						continue;

                    if (!isHideBlobShadow && allRenderers[i].name == "BlobShadow")
                        continue;

                    if (needChangeShader[i])
                    {
                        allRenderers[i].material.shader = Shader.Find("Transparent/Diffuse");                
                    }
					
					// Re-reads the live colour so that only the alpha changes and the material's
					// RGB is kept.
					oldColors[i] = allRenderers[i].material.GetColor(colorProperty[i]);
					oldColors[i].a = fValue;
					allRenderers[i].material.SetColor(colorProperty[i], oldColors[i]);

				}
			}

			// Destruction follows the final look; Unity's Destroy takes effect at the end of the
			// frame.
			if (isDestroyAfterHide) {

				if (strModel != null) {
					Control.downloader.DelMonster(strModel);
				}
                Destroy(gameObject);
			}

		}else {
			state = 2;

			// Only a fully opaque target restores each original shader, after writing alpha 1. A
			// partial target keeps the transparent shader so the alpha stays visible.
			if (fValue == 1) {

				for (int i=0; i<allRenderers.Length; i++) {

					if (allRenderers[i] == null)
						continue;

					allRenderers[i].enabled = true;
					
					if (isParticleRenderer[i])
						continue;
					
					if (!hasColorProperty[i])
						continue;
				
					oldColors[i].a = fValue;
					allRenderers[i].material.SetColor(colorProperty[i], oldColors[i]);
	
					if (needChangeShader[i])
					{
						allRenderers[i].material.shader = oldShaders[i];
					}

				}

			}else {
				for (int i=0; i<allRenderers.Length; i++) {
					
					if (allRenderers[i] == null)
						continue;

					allRenderers[i].enabled = true;
					
					if (isParticleRenderer[i])
						continue;
					
					if (!hasColorProperty[i])
						continue;

					oldColors[i].a = fValue;
					allRenderers[i].material.SetColor(colorProperty[i], oldColors[i]);

				}
			}
		}

	}

	/// <summary>
	/// 初始化
	/// </summary>
	public void Init(string model = null, bool reset = false) {

		// A null model keeps the previously stored name.
		if (model != null) {
			strModel = model;
		}

		// Reset path. Current per-renderer data is first snapshotted, keyed by renderer name. For
		// duplicate names only the first index is kept, so later renderers with that name are
		// rebuilt from the first one's data.
		if (reset && allRenderers != null) {

			Dictionary<string, int> dicIndex = new Dictionary<string, int>();

			Color[] tempOldColors = new Color[allRenderers.Length];
			bool[] tempIsParticleRenderer = new bool[allRenderers.Length];
			bool[] tempHasColorProperty = new bool[allRenderers.Length];
			bool[] tempNeedChangeShader = new bool[allRenderers.Length];
			string[] tempColorProperty = new string[allRenderers.Length];
			Shader[] tempOldShaders = new Shader[allRenderers.Length];

			for (int i=0; i<allRenderers.Length; i++) {

				if (allRenderers[i] == null || dicIndex.ContainsKey(allRenderers[i].name))
					continue;
				dicIndex.Add(allRenderers[i].name, i);

				tempOldColors[i] = oldColors[i];
				tempIsParticleRenderer[i] = isParticleRenderer[i];
				tempHasColorProperty[i] = hasColorProperty[i];
				tempNeedChangeShader[i] = needChangeShader[i];
				tempColorProperty[i] = colorProperty[i];
				tempOldShaders[i] = oldShaders[i];
			}

			// Without includeInactive, renderers on inactive child objects are not returned.
			allRenderers = transform.GetComponentsInChildren<Renderer>();

			if (allRenderers == null || allRenderers.Length <= 0) {
				// Removes only this component, and only at frame end, so the rest of Init still
				// runs, on empty arrays.
				Destroy(this);
			}

			oldShaders = new Shader[allRenderers.Length];
			oldColors = new Color[allRenderers.Length];
			isParticleRenderer = new bool[allRenderers.Length];
			hasColorProperty = new bool[allRenderers.Length];
			needChangeShader = new bool[allRenderers.Length];
			colorProperty = new string[allRenderers.Length];

			for (int i=0; i<allRenderers.Length; i++) {

				// Renderers matched by name reuse the shader recorded at the first scan, so an
				// original shader survives a reset even after the Transparent/Diffuse swap.
				if (dicIndex.ContainsKey(allRenderers[i].name)) {
					
					int index = dicIndex[allRenderers[i].name];
					
					oldColors[i] = tempOldColors[index];
					isParticleRenderer[i] = tempIsParticleRenderer[index];
					hasColorProperty[i] = tempHasColorProperty[index];
					needChangeShader[i] = tempNeedChangeShader[index];
					colorProperty[i] = tempColorProperty[index];
					oldShaders[i] = tempOldShaders[index];
				
				}else {
					needChangeShader[i] = true;
					
					if (allRenderers[i] is ParticleSystemRenderer)
					{
						isParticleRenderer[i] = true;
					}else {
						isParticleRenderer[i] = false;
					}
					
					oldShaders[i] = allRenderers[i].material.shader;
					
					for (int j=0; j<COLOR_PROPERTY.Length; j++) {
						
						if (allRenderers[i].material.HasProperty(COLOR_PROPERTY[j])) {
							
							hasColorProperty[i] = true;
							colorProperty[i] = COLOR_PROPERTY[j];
							
							oldColors[i] = allRenderers[i].material.GetColor(COLOR_PROPERTY[j]);
							
							if (j >= 1) {
								needChangeShader[i] = false;
							}
							
							break;
						}
						
					}
					
					if (!hasColorProperty[i] &&
					    allRenderers[i] is SkinnedMeshRenderer)
					{
						hasColorProperty[i] = true;
						oldColors[i] = Color.white;
						colorProperty[i] = "_Color";
					}
				}

			}

			dicIndex.Clear();
			tempOldColors = null;
			tempIsParticleRenderer = null;
			tempHasColorProperty = null;
			tempNeedChangeShader = null;
			tempColorProperty = null;
			tempOldShaders = null;

		}else {

			allRenderers = transform.GetComponentsInChildren<Renderer>();
			
			if (allRenderers == null || allRenderers.Length <= 0) {
				Destroy(this);
			}
			
			oldShaders = new Shader[allRenderers.Length];
			oldColors = new Color[allRenderers.Length];
			isParticleRenderer = new bool[allRenderers.Length];
			hasColorProperty = new bool[allRenderers.Length];
			needChangeShader = new bool[allRenderers.Length];
			colorProperty = new string[allRenderers.Length];
			
			for (int i=0; i<oldShaders.Length; i++) {
				
				// Assumes by default a material that needs Transparent/Diffuse to show alpha; this
				// is cleared below when a tint colour property is found instead.
				needChangeShader[i] = true;
				
				if (allRenderers[i] is ParticleSystemRenderer)
				{
					isParticleRenderer[i] = true;
				}else {
					isParticleRenderer[i] = false; 
				}
				
				oldShaders[i] = allRenderers[i].material.shader;
				
				// The first match in COLOR_PROPERTY order wins, so a material with both "_Color"
				// and "_TintColor" is driven through "_Color" and gets the shader swap.
				for (int j=0; j<COLOR_PROPERTY.Length; j++) {
					
					if (allRenderers[i].material.HasProperty(COLOR_PROPERTY[j])) {
						
						hasColorProperty[i] = true;
						colorProperty[i] = COLOR_PROPERTY[j];
						
						oldColors[i] = allRenderers[i].material.GetColor(COLOR_PROPERTY[j]);
						
						// A j of 1 or 2 means a tint colour name, and such materials keep their
						// own shader.
						if (j >= 1) {
							needChangeShader[i] = false;
						}
						
						break;
					}
					
				}
				
				// A skinned mesh with no known colour property is still faded through "_Color",
				// with its shader swapped and starting from white.
				if (!hasColorProperty[i] &&
				    allRenderers[i] is SkinnedMeshRenderer)
				{
					hasColorProperty[i] = true;
					oldColors[i] = Color.white;
					colorProperty[i] = "_Color";
				}
				
			}

		}
		
		// Only a first-time Init marks the object shown (state 2); a reset keeps the current
		// state.
		if (!reset) {
			state = 2;
		}
		
	}

	/// <summary>
	/// 渐变
	/// </summary>
	private void Update () {
	
		// Stays true only if no renderer is still short of the target, so a fade ends in the frame
		// where every fading colour has passed fValue.
		bool isFinish = true;

		switch (state) {

		case 4:
			
			for (int i=0; i<allRenderers.Length; i++) {

				if (!isParticleRenderer[i] && hasColorProperty[i]) {

                    if (allRenderers[i] == null)
                        continue;

					// Rises 1.5 alpha per second; at 60 fps each frame adds about 0.025.
					oldColors[i].a += Time.deltaTime * 1.5f;
					// The step that passes the target is not written; ChangeState(false) then
					// writes exactly fValue instead of overshooting.
					if (oldColors[i].a <= fValue) {
		              	isFinish = false;
						allRenderers[i].material.SetColor(colorProperty[i], oldColors[i]);
		            }
		        }
		    }

		    if (isFinish) {
		        ChangeState(false);
		    }

			break;

		case 3:

			for (int i=0; i<allRenderers.Length; i++) {

                // Checked before the colour test so that kept blob shadows never fade.
                if (!isHideBlobShadow && allRenderers[i] != null && allRenderers[i].name == "BlobShadow")
                    continue;

				if (!isParticleRenderer[i] && hasColorProperty[i]) {

                    if (allRenderers[i] == null)
                        continue;

					oldColors[i].a -= Time.deltaTime * 1.5f;
					// The overshooting step is dropped here too. ChangeState(true) then writes the
					// exact target, or disables the renderers when it is 0.
					if (oldColors[i].a >= fValue) {
		              	isFinish = false;
						allRenderers[i].material.SetColor(colorProperty[i], oldColors[i]);
		            }
	            }
	        }

		    if (isFinish) {
		        ChangeState(true);
		    }

		    break;

		default:

			break;
		
		}
	}
}
