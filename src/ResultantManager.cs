/*
 * Spawns and removes effect objects on actors: skill results, timed or persistent visuals,
 * strengthening and fashion attachments, drops and one-off effects. Prefabs are fetched by name
 * from Control.downloader. A null, empty or "-1" name means there is no asset. The public
 * CreateVisual and CreateSkillResultant resolve names and hand off to private builders, which
 * instantiate the prefab or an empty GameObject. Each builder then applies SetLayer and
 * ZoomGameObject and either attaches a controller component or places the object on a bone found
 * by GetParent. Strengthening visuals are chosen from band tables held in static arrays, and
 * callers keep the returned GameObjects to pass back on the next change.
 */
using UnityEngine;

public class ResultantManager
{
    public static void LoadCommonVisual()
    {
        // Loads the three asset names that DisplayAddHpEffect, DisplayAddMpEffect and
        // DisplayReliveEffect later fetch.
        Control.skillManager.LoadVisual("ztx_jiaxue");
        Control.skillManager.LoadVisual("ztx_jialan");
        Control.skillManager.LoadVisual("ztx_fuhuo");
    }

    private static void CreateResultant(Resultant resultant, Object prefab)
    {
		// A prefab-less object is built when the effect is hidden, or when the prefab is missing
		// and strPelt is exactly "stx_null"; any other missing prefab returns with nothing
		// created.
		bool isEmptyResultant = false;
		if (!resultant.isShowSkillEffect)
		{
			isEmptyResultant = true;
		}
		else if (prefab == null)
		{
            if (resultant.strPelt != "stx_null")
			{
				return;
			}
			isEmptyResultant = true;
		}

        if (isEmptyResultant)
        {
            // The empty object still gets the name, scale and ResultantControl, so it is handled
            // like a visible effect; SetLayer changes nothing here because it only touches objects
            // that have a Renderer.
            GameObject empty = new GameObject();
			SetLayer(empty.transform, Config.LAYER_RESULTANT);
			empty.name = resultant.strPelt;
			ZoomGameObject(empty.transform, resultant.fVisualScale);

            // A brand-new GameObject has no ResultantControl, so this branch always adds one.
            ResultantControl emptyctrl = empty.GetComponent<ResultantControl>() != null ? empty.GetComponent<ResultantControl>() : empty.AddComponent<ResultantControl>();
            emptyctrl.SetResultantAtt(resultant);
			return;
        }

		GameObject effect = (GameObject)UnityEngine.Object.Instantiate(prefab);
		SetLayer(effect.transform, Config.LAYER_RESULTANT);
		effect.name = resultant.strPelt;
		ZoomGameObject(effect.transform, resultant.fVisualScale);

		// The prefab may already carry a ResultantControl; reusing it keeps a single controller on
		// the instance.
		ResultantControl ctrl = effect.GetComponent<ResultantControl>() != null ? effect.GetComponent<ResultantControl>() : effect.AddComponent<ResultantControl>();
		ctrl.SetResultantAtt(resultant);
	}

    private static GameObject CreateVisual(Object prefab, GameObject parent, float duration, Vector3 bornpos, float size = 1, byte pos = 5)
    {
        // Convenience overload for short effects: placement is fixed to EBlindFollowPos, so the
        // effect is parented to the bone and sits at bornpos relative to it; pos defaults to
        // attachment code 5 cast to EPosition.
        if (prefab == null)
        {
            return null;
        }
        Visual data = new Visual { parent = parent, pos = pos, fDuration = duration, fSize = size, bornPos = bornpos, iBlndType = EBlindType.EBlindFollowPos };
        return CreateVisual(data, prefab);
    }

    private static GameObject CreateVisual(Visual vis, Object prefab)
    {
        GameObject vsl = null;
        // With no prefab, a placeholder object is made so callers still get a non-null GameObject
        // to position, parent and later remove by name.
        if (prefab == null)
        {
            vsl = new GameObject();
            if (vis.strModel != null && vis.strModel != string.Empty)
            {
                vsl.name = vis.strModel;
            }
        }
        else
        {
            vsl = (GameObject)UnityEngine.Object.Instantiate(prefab);
            // Naming the object after strModel is what lets RemoveVisual and DestroyChild find it
            // later.
            vsl.name = vis.strModel;
        }
        SetLayer(vsl.transform, Config.LAYER_RESULTANT);
        ZoomGameObject(vsl.transform, vis.fSize);
        // A duration of -1 marks a persistent visual; any other value, including 0, adds
        // AutoDestroy with that duration.
        if (vis.fDuration != -1)
        {
            AutoDestroy autodestroy = vsl.GetComponent<AutoDestroy>() != null ? vsl.GetComponent<AutoDestroy>() : vsl.AddComponent<AutoDestroy>();
            autodestroy.SetDuration(vis.fDuration);
        }
        if (vis.parent != null)
        {
            Transform parent = GetParent(vis.parent, (EPosition)vis.pos);
            if (parent != null)
            {
                // EBlindFollowParent puts the effect at the bone's world position plus bornPos but
                // parents it to the actor root, so it follows the actor without tracking the bone;
                // EBlindFollowPos parents it to the bone with bornPos as a local offset;
                // EBlindNotFollow copies world position and rotation once and leaves the object
                // unparented.
                switch (vis.iBlndType)
                {
                    case EBlindType.EBlindFollowParent:
                        vsl.transform.position = parent.position + vis.bornPos;
                        vsl.transform.parent = vis.parent.transform;
                        vsl.transform.localRotation = Quaternion.identity;
                        break;
                    case EBlindType.EBlindFollowPos:
                        vsl.transform.parent = parent;
                        vsl.transform.localPosition = vis.bornPos;
                        vsl.transform.localRotation = Quaternion.identity;
                        break;
                    case EBlindType.EBlindNotFollow:
                        vsl.transform.position = parent.position + vis.bornPos;
                        vsl.transform.rotation = parent.rotation;
                        break;
                }
            }
        }
        else
        {
            // Without a parent, bornPos is used as a world position.
            vsl.transform.position = vis.bornPos;
        }
        return vsl;
    }

    public static GameObject CreateVisual(Visual vis)
    {
        Object prefab = null;
        // "-1" is treated like an empty name, so a placeholder is built instead of looking up an
        // asset.
        if (vis.strModel != null && vis.strModel != string.Empty && vis.strModel != "-1")
        {
            prefab = Control.downloader.GetObjectFromAssetBundle(vis.strModel);
        }
        return CreateVisual(vis, prefab);
    }

    public static void CreateSkillResultant(Resultant resultant)
    {
        if (resultant == null)
        {
            return;
        }

		// Any of these names means the resultant has no effect, so nothing is loaded or created.
		if (resultant.strPelt == null || resultant.strPelt == string.Empty || resultant.strPelt == "-1")
		{
			return;
		}

		Object prefab = Control.downloader.GetObjectFromAssetBundle(resultant.strPelt);

        // The product prefab is stored on the resultant before CreateResultant runs, so it is
        // already set when SetResultantAtt receives the resultant.
        if (resultant.strProduct != null && resultant.strProduct != string.Empty && resultant.strProduct != "-1")
        {
            resultant.product = Control.downloader.GetObjectFromAssetBundle(resultant.strProduct);
        }
        CreateResultant(resultant, prefab);
    }

    public static void RemoveVisual(string prefab, long roleId)
    {
        // This overload also rejects "-1", which the GameObject overload does not.
        if (prefab == null || prefab == string.Empty || prefab == "-1")
        {
            return;
        }
        GameObject actor = Control.actorManager.FindActor(roleId);
        RemoveVisual(prefab, actor);
    }

    public static void RemoveVisual(string prefab, GameObject parent)
    {
        if(prefab == null || prefab == string.Empty)
        {
            return;
        }
        // Only the single object returned by the lookup is destroyed per call.
        GameObject gb = Utils.GetChildrenGameObject(parent, prefab);
        if (gb != null)
        {
            UnityEngine.Object.Destroy(gb);
        }
    }

    public static Transform GetParent(GameObject role, EPosition pos)
    {
        // Maps an attachment point to a named bone via Utils.GetBodyBone. Every case falls back to
        // the actor's root transform when the bone is missing, so the result is null only for a
        // null role. EFeet and unlisted values use the root directly, and ECenter and EChest share
        // the Spine bone.
        if (role == null)
        {
            return null;
        }
        GameObject bone = null;
        switch (pos)
        {
            case EPosition.EHead:
                bone = Utils.GetBodyBone(role, "Head");
                if (bone != null)
                {
                    return bone.transform;
                }
                return role.transform;
            case EPosition.ECenter:
            case EPosition.EChest:
                bone = Utils.GetBodyBone(role, "Spine");
                if (bone != null)
                {
                    return bone.transform;
                }
                return role.transform;
            case EPosition.ERightHand:
                bone = Utils.GetBodyBone(role, "R Hand");
                if (bone != null)
                {
                    return bone.transform;
                }
                return role.transform;
            case EPosition.ELeftHand:
                bone = Utils.GetBodyBone(role, "L Hand");
                if (bone != null)
                {
                    return bone.transform;
                }
                return role.transform;
            case EPosition.EFeet:
                return role.transform;
            case EPosition.ENameCube:
                bone = Utils.GetBodyBone(role, "HeadCube");
                if (bone != null)
                {
                    return bone.transform;
                }
                return role.transform;
            case EPosition.ENeck:
                bone = Utils.GetBodyBone(role, "Neck");
                if (bone != null)
                {
                    return bone.transform;
                }
                return role.transform;
            case EPosition.ERightFeet:
                bone = Utils.GetBodyBone(role, "R Toe0");
                if (bone != null)
                {
                    return bone.transform;
                }
                return role.transform;
            case EPosition.ELeftFeet:
                bone = Utils.GetBodyBone(role, "L Toe0");
                if (bone != null)
                {
                    return bone.transform;
                }
                return role.transform;
            case EPosition.EHeadNub:
                bone = Utils.GetBodyBone(role, "HeadNub");
                if (bone != null)
                {
                    return bone.transform;
                }
                return role.transform;
            default:
                return role.transform;
        }
    }

    //修改材质
    private static void ChangeSkinTexture(GameObject target, Texture2D tex, SkinnedMeshRenderer[] skins = null)
    {
        // When no array is given, every SkinnedMeshRenderer under target is updated.
        if (skins == null)
        {
            skins = target.GetComponentsInChildren<SkinnedMeshRenderer>();
        }
        if (skins != null)
        {
            foreach (var skin in skins)
            {
                if (skin != null)
                {
                    if (skin.material != null)
                    {
                        // Reading material rather than sharedMaterial gives each renderer its own
                        // material instance, so other objects using the same material keep their
                        // texture.
                        skin.material.mainTexture = tex;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 对一个游戏对象修改特效，将所有新的内容都显示出来， 将不变的去除， 将变化的先去除再创建
    /// </summary>
    public static GameObject ModifyActorExtraVisual(ExtraVisual type, GameObject target, int oldValue, int newValue, float size, GameObject oldGb = null)
    {
        // Returns the object that now represents the visual: oldGb unchanged when nothing changes,
        // null when the new value has no model, otherwise the new GameObject to pass back as oldGb
        // next time.
        if (target == null || oldValue == newValue)
        {
            return oldGb;
        }

        string oldmodel = string.Empty;
        string newmodel = string.Empty;
        // Example with the strengthen table: old 50 and new 70 give oldmodel "str_shan_bai" and
        // newmodel "str_shan_lv"; old 50 and new 60 fall in the same band, so the result is -1.
        int result = GetModelName(type, oldValue, newValue, ref oldmodel, ref newmodel);
        if(result < 0)
        {
            return oldGb;
        } //一样不用变化
        if (oldGb == null)
        {
            // Without a handle, the old visual is looked up by name among target's children,
            // matching the name CreateVisual gave it.
            DestroyChild(target, oldmodel);
        }
        else
        {
            GameObject.Destroy(oldGb);
        }
        // New values below the first band leave newmodel empty, so the old visual is removed and
        // nothing replaces it.
        if (newmodel == string.Empty)
        {
            return null;
        }
        // fDuration -1 keeps the visual until it is replaced; pos 5 is passed through as the
        // attachment code.
        Visual vis = new Visual
        {
            fDuration = -1,
            strModel = newmodel,
            parent = target,
            pos = 5,
            fSize = size
        };
        return CreateVisual(vis);
    }


    /// <summary>
    /// 修改时装
    /// </summary>
    public static GameObject ModifyFashionVisual(ExtraVisual pos, string oldRes, string newRes, GameObject target, float size = 1, GameObject oldGb = null, SkinnedMeshRenderer[] skins = null)
    {
        // An unusable new resource changes nothing, including the old visual, and returns null.
        if(target == null || newRes == null || newRes == string.Empty || newRes == "-1")
        {
            return null;
        }
        switch (pos)
        {
            case ExtraVisual.EChothes:
                // EChothes swaps the skin texture instead of spawning an object: the new texture
                // is requested at 60x60 and the old one is freed afterwards, so no GameObject is
                // returned.
                Texture2D UiIcon = Resource.GetIcon(newRes, 60, 60, true, true);
                ChangeSkinTexture(target, UiIcon, skins);
                if (oldRes != null && oldRes != string.Empty)
                {
                    Resource.FreeIcon(oldRes);
                }
                break;
            case ExtraVisual.EShoes:
                // EShoes follows the same destroy-then-create path as ModifyActorExtraVisual,
                // finding the old object by the oldRes name when no handle is given.
                if(oldGb == null)
                {
                    DestroyChild(target, oldRes);
                }
                else
                {
                    GameObject.Destroy(oldGb);
                }
                Visual vis = new Visual
                {
                    fDuration = -1,
                    strModel = newRes,
                    parent = target,
                    pos = 5,
                    fSize = size
                };
                return CreateVisual(vis);
        }
        // Any other ExtraVisual value does nothing.
        return null;
    }


    private static void DestroyChild(GameObject parent, string child)
    {
        // Does nothing for a null parent or an empty name, which lets callers pass an empty old
        // model name without checking it.
        if(parent == null)
        {
            return;
        }
        if(child == null || child == string.Empty)
        {
            return;
        }
        Transform obj = parent.transform.FindChild(child);
        if (obj != null)
        {
            GameObject.Destroy(obj.gameObject);
        }
    }

    //根据强化值获取模型的名字,如果强化值的取值一样则不用修改模型
    private static int GetModelName(ExtraVisual type, int oldValue, int newValue, ref string oldmodel, ref string newmolel)
    {
        // Bands are half-open: a value v falls in band i when lower[i] <= v < camps[i], and the
        // string at the same index is its model. Values under the first lower bound, or at 1000
        // and above, match no band. Types other than ESpirit and EGoldenGeneral use the strengthen
        // tables.
        int[] lower = strengthenLower;
        int[] camps = strengthenCamps;
        string[] visuals = strengthenVisuals;
        switch (type)
        {
            case ExtraVisual.EGoldenGeneral:
                // EGoldenGeneral returns 0 with both names left empty, so the caller removes only
                // a passed-in oldGb and returns null.
                return 0;
            case ExtraVisual.ESpirit:
                lower = spiritLower;
                camps = spiritCamps;
                visuals = spiritVisuals;
                break;
            default:
                break;
        }
        for (int i = 0; i < lower.Length; i++)
        {
            if (newValue >= lower[i] && newValue < camps[i])
            {
                if (oldValue >= lower[i] && oldValue < camps[i])
                { //都处于同一个级别，那么就没有改变
                    // Returning -1 as soon as both values share a band tells the caller to keep
                    // the existing visual; oldmodel may still be unset at this point, and the
                    // caller does not read it on this result.
                    return -1;
                }
                else
                {
                    newmolel = visuals[i];
                }
            }

            //旧级别也要注意
            if (oldValue >= lower[i] && oldValue < camps[i])
            {
                // Old and new values are checked independently in the same pass, so each name is
                // set from whichever band holds its value.
                oldmodel = visuals[i];
            }
        }
        return 0;
    }

    //奇珍异宝的强化等级
    public static int[] goldenGeneralLower = new int[] { 3, 5, 8 };
    /// <summary>
    /// The three arrays of each table are parallel: band i runs from Lower[i] up to but not
    /// including Camps[i], with Visuals[i] as its model.
    /// </summary>
    public static int[] goldenGeneralCamps = new int[] { 5, 8, 1000 };
    public static string[] goldenGeneralVisuals = new string[] { "stx_chibang_blue", "stx_chibang_red", "stx_chibang_gold" };
    //装备强化的等级
    public static int[] strengthenLower = new int[] { 48, 64, 88, 120, 152, 192 };
    /// <summary>
    /// Example: value 100 lies in band 2 (88 &lt;= 100 &lt; 120), so its model is "str_shan_lan".
    /// </summary>
    public static int[] strengthenCamps = new int[] { 64, 88, 120, 152, 192, 1000 };
    public static string[] strengthenVisuals = new string[] { "str_shan_bai", "str_shan_lv", "str_shan_lan", "str_shan_zhi", "str_shan_cheng", "str_shan_jin" };
    //精魄的强化等级
    public static int[] spiritLower = new int[] { 24, 32, 40, 48, 56 };
    /// <summary>
    /// The spirit bands are 8 wide from 24 up to 56, and the last band stays open until 1000.
    /// </summary>
    public static int[] spiritCamps = new int[] { 32, 40, 48, 56, 1000 };
    public static string[] spiritVisuals = new string[] { "stx_qiu_lv", "stx_qiu_lan", "stx_qiu_zhi", "stx_qiu_cheng", "stx_qiu_jin" };

    //================== show level up effect
    public static void DisplayLevelUpEffect(long role)
    {
        // Shown on the actor's default attachment point with a duration of 5; if the actor lookup
        // yields null, the effect is placed at the world origin instead.
        Object prefab = Control.downloader.GetObjectFromAssetBundle(Resource.EFFECT_ROLE_LEVEL_UP);
        CreateVisual(prefab, Control.actorManager.FindActor(role), 5, Vector3.zero);
    }

    //================== show relive effect
    public static void DisplayReliveEffect(GameObject role)
    {
        Object prefab = Control.downloader.GetObjectFromAssetBundle("ztx_fuhuo");
        CreateVisual(prefab, role, 5, Vector3.zero);
    }

    //================ show add Hp ================
    public static void DisplayAddHpEffect(long role)
    {
        Object prefab = Control.downloader.GetObjectFromAssetBundle("ztx_jiaxue");
        CreateVisual(prefab, Control.actorManager.FindActor(role), 5, Vector3.zero);
    }

    public static void DisplayAddMpEffect(long role)
    {
        Object prefab = Control.downloader.GetObjectFromAssetBundle("ztx_jialan");
        CreateVisual(prefab, Control.actorManager.FindActor(role), 5, Vector3.zero);
    }

    public static void DisplayDropEffect(DropData dropData)
    {
        // A null model means there is no drop; an empty one is replaced on the drop data itself
        // with the fallback name.
        if (dropData == null || dropData.strModel == null)
        {
            return;
        }
        if (dropData.strModel == string.Empty)
        {
            dropData.strModel = "default_drop";
        }
        // When the prefab is missing, no object is created and the drop is not registered in
        // allDrops.
        Object prefab = Control.downloader.GetObjectFromAssetBundle(dropData.strModel);
        if (prefab != null)
        {
            GameObject GB = (GameObject)UnityEngine.Object.Instantiate(prefab);
            GB.transform.position = dropData.bornPos;
            Object effect = Control.downloader.GetObjectFromAssetBundle(dropData.strEffect);

            // The "Drop" tag and the DropState component are set up before the object is
            // registered under lDropId in actorManager.allDrops.
            GB.tag = "Drop";
            GB.AddComponent<DropState>().InitData(dropData, effect);
            Control.actorManager.allDrops.Add(dropData.lDropId, GB);
        }
    }

    public static void DisplayDropGOLD(Vector3 pos)
    {
        Object prefab = Control.downloader.GetObjectFromAssetBundle("gx_sanbojinbi");
        if (prefab == null)
        {
            return;
        }
        GameObject gb = (GameObject)UnityEngine.Object.Instantiate(prefab);
        if (gb != null)
        {
            gb.transform.position = pos;
            // The coin burst is not layered or scaled and removes itself after a duration of 1.
            AutoDestroy autodestroy = gb.GetComponent<AutoDestroy>() ? gb.GetComponent<AutoDestroy>() : gb.AddComponent<AutoDestroy>();
            autodestroy.SetDuration(1f);
        }
    }

    /// <summary>
    /// 换装效果 替换模型
    /// </summary>
    public static void Transfiguration(string model, long role, bool isForever = true)
    {
        if (model == null || model == string.Empty)
        {
            return;
        }
        // No GameObject is touched directly: a BornSync with bigType 6, carrying the model name
        // and role id, is handed to actorManager, and isForever sets isForeverChange.
        BornSync newModelExtraData = new BornSync();
        newModelExtraData.bigType = 6;
        newModelExtraData.modelName = model;
        newModelExtraData.lBrushCast = role;
        newModelExtraData.isForeverChange = isForever;
        Control.actorManager.SetActorBornSyncState(newModelExtraData);
    }

    //设置游戏对象的缩放倍数
    public static void ZoomGameObject(Transform trans, float scale)
    {
        // Scaling multiplies the current scale, so it compounds: scaling by 2 twice gives four
        // times the original. Zero or negative scales are ignored.
        if (trans != null && scale > 0)
        {
            trans.localScale *= scale;

            ParticleSystem[] particleSystems = trans.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in particleSystems)
            {
                // Start speed and size are multiplied so that particles emitted later match the
                // new scale.
                ps.startSpeed *= scale;
                ps.startSize *= scale;
                if (ps.isPlaying)
                {
                    // Particles already alive are read back and rescaled as well; the 100-slot
                    // buffer means GetParticles returns at most 100 of them.
                    ParticleSystem.Particle[] par = new ParticleSystem.Particle[100];
                    int particleCount = ps.GetParticles(par);
                    for (int i = 0; i < particleCount; i++)
                    {
                        par[i].size *= scale;
                        par[i].velocity *= scale;
                    }
                    ps.SetParticles(par, particleCount);
                }
            }
        }
    }

    public static void SetLayer(Transform trans, int layer)
    {
        if(trans == null)
        {
            return;
        }
        // Only GameObjects that carry a Renderer change layer; the root and any children without a
        // renderer keep their layer.
        Renderer[] renderers = trans.gameObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].gameObject.layer = layer;
        }
    }
}
