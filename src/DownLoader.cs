/*
 * Loads asset bundles by key, caches them in shared dictionaries with a reference count per key,
 * and instantiates each bundle's main asset as a GameObject. In the polled path, NewDownload
 * starts a request and Update moves workStep from 0 (waiting on the request) to 1 (Processing
 * builds the instance), then to 2, then to 3 once an instance exists. Callers poll IsDownloading
 * or IsDone and read the result with GetGameObject. NewDownload2 and NewDownloadVisualKit are
 * coroutines that fill the same caches. Counts go up on loads and GrabPrefab and down through
 * DelMonster and DropPrefab, while DropPrefab, DelLastMonsterAsset, Clear and
 * DelCommonVisualObject unload bundles and drop their keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Downloader : MonoBehaviour
{
    WWW www;
    GameObject instGameObject = null;
    bool isDownloading = false;
    bool hasLoadedAssetbundle = false;
    /// <summary>
    /// Poll state: 0 waits for the request, 1 means Processing must run, 2 waits for an instance,
    /// and 3 is finished, which is what IsDone checks. Clear also sets 3.
    /// </summary>
    int workStep = 0;
    string strName;
    int type;
    Vector3 bornPos;
    /// <summary>
    /// Generation number for monster loads. Processing stamps monster keys with it, and
    /// DelLastMonsterAsset raises it after pruning keys stamped with an older value.
    /// </summary>
    int iCount;
    bool isLoadMonster = false;
    /// <summary>
    /// A null value marks a key whose download gave no bundle, so users of that key get an empty
    /// GameObject.
    /// </summary>
    public Dictionary<string, AssetBundle> loadedGameObject = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Reference count per key; at 0 or below, DropPrefab or DelLastMonsterAsset may unload the
    /// bundle.
    /// </summary>
    public Dictionary<string, int> loadedGameObjectCount = new Dictionary<string, int>();
    /// <summary>
    /// Monster key mapped to the iCount generation it was last loaded in.
    /// </summary>
    public Dictionary<string, int> loadedMonsterObjectCount = new Dictionary<string, int>();
    /// <summary>
    /// Keys that Clear keeps; only DelCommonVisualObject releases them as a group.
    /// </summary>
    public List<string> commonVisualKit = new List<string>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (www != null)
        {
            // Only step 0 waits on the request. Because the checks run in sequence, Processing
            // runs in the same frame the request finishes.
            if (workStep < 1)
            {
                if (www.isDone)
                {
                    workStep = 1;
                }
            }
        }

        if (workStep == 1)
        {
            Processing();
        }

        if (workStep == 2)
        {
            // Step 3 is only reached once an instance exists.
            if (instGameObject != null)
            {
                workStep = 3;
                isDownloading = false;
            }
        }
    }

    public void SetData(string dir)
    {
    }

    /// <summary>
    /// Returns false for a null, empty or "-1" key, or when creating the request throws. State is
    /// reset first so an earlier instance is never returned. A cached key jumps straight to step 1,
    /// so the next Update instantiates from the cache with no network request.
    /// </summary>
    public bool NewDownload(string url,Vector3 pos = default(Vector3), bool isMonster = false)
    {
        if (url == null || url == string.Empty || url == "-1")
        {
            return false;
        }
        strName = url;
        hasLoadedAssetbundle = false;
        isDownloading = true;
        workStep = 0;
        instGameObject = null;
        bornPos = pos;

        isLoadMonster = isMonster;

        if (loadedGameObject.ContainsKey(url))
        {
            hasLoadedAssetbundle = true;
            workStep = 1;
            return true;
        }
        try
        {
            // The URL is the resource directory plus "/a/" plus the key, and the key itself
            // becomes the cache key.
            www = new WWW(Resource.R_DIR + "/a/" + url);
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Coroutine variant that leaves workStep alone, so its instance appears in instGameObject but
    /// IsDone does not report it. It also ignores the key "-1.0". A cached key is instantiated only
    /// when asked, adding one reference.
    /// </summary>
    public IEnumerator NewDownload2(string prefab,bool instantiate)
    {
        if (prefab == null || prefab == string.Empty || prefab == "-1" || prefab == "-1.0")
        {

        }
        else
        {
            if (loadedGameObject.ContainsKey(prefab))
            {
                if (instantiate)
                {
                    if (loadedGameObject[prefab])
                        instGameObject = GameObject.Instantiate(loadedGameObject[prefab].mainAsset) as GameObject;
                    else instGameObject = new GameObject();
                    loadedGameObjectCount[prefab] += 1;
                }
            }
            else
            {
                WWW www = new WWW(Resource.R_DIR + "/a/" + prefab);
                yield return www;
                AssetBundle ab = www.assetBundle;

                // The count starts at 0, so a bundle loaded without instantiating holds no
                // references.
                loadedGameObjectCount.Add(prefab, 0);
                if (instantiate)
                {
                    if (ab) instGameObject = GameObject.Instantiate(ab.mainAsset) as GameObject;
                    else instGameObject = new GameObject();
                    loadedGameObjectCount[prefab] += 1;
                }
                loadedGameObject.Add(prefab, ab);
                www.Dispose();
                www = null;
            }
        }

    }

    /// <summary>
    /// Here directory is the full URL rather than a path under the resource directory. A cache hit
    /// adds a reference but instantiates nothing, and a new bundle starts at count 0.
    /// </summary>
    public IEnumerator NewDownloadVisualKit(string prefab,string directory, bool isCommon)
    {
        if (prefab == null || prefab == string.Empty || prefab == "-1")
        {

        }
        else
        {
            if (loadedGameObject.ContainsKey(prefab))
            {
                loadedGameObjectCount[prefab] += 1;
            }
            else
            {
                WWW www = new WWW(directory);
                yield return www;
                // On an error or a null bundle nothing is cached, so a later call for the key
                // downloads again.
                if (www.error == null)
                {
                    AssetBundle ab = www.assetBundle;
                    if (ab)
                    {
                        if (isCommon)
                        {
                            commonVisualKit.Add(prefab);
                        }
                        loadedGameObject.Add(prefab, ab);
                        loadedGameObjectCount.Add(prefab, 0);
                    }
                    www.Dispose();
                    www = null;
                }
            }
        }
    }

    /// <summary>
    /// Runs at step 1 and always ends at step 2 once the request is done. A new bundle is cached
    /// with count 1 and instantiated at bornPos. A cached key instantiates again and adds one
    /// reference, and it restamps the monster generation only if the key is already tracked.
    /// </summary>
    void Processing()
    {
        if (!hasLoadedAssetbundle)
        {
            if (www != null)
            {
                

                if (www.error == null && www.assetBundle != null)
                {
                    AssetBundle ab = www.assetBundle;
                    if (ab != null)
                    {
                        loadedGameObject.Add(strName, ab);
                        
                        if (isLoadMonster)
                        {
                            loadedMonsterObjectCount.Add(strName, iCount);
                        }

                        instGameObject = GameObject.Instantiate(ab.mainAsset, bornPos,
                            Quaternion.identity) as GameObject;
                        loadedGameObjectCount.Add(strName, 1);
                        workStep = 2;
                    }
                }
                else
                {
                    // A failed download, or one that yields no bundle, is cached as a null bundle
                    // so later requests for the same key yield an empty GameObject instead of
                    // retrying the download.
                    loadedGameObject.Add(strName, null);
                    loadedGameObjectCount.Add(strName, 1);
                    instGameObject = new GameObject();
                    workStep = 2;
                }
            }
        }
        else
        {
            if (loadedGameObject[strName] != null)
            {
                instGameObject = GameObject.Instantiate(loadedGameObject[strName].mainAsset, bornPos,
                    Quaternion.identity) as GameObject;
            }
            else instGameObject = new GameObject();

            loadedGameObjectCount[strName] = loadedGameObjectCount[strName] + 1;

            if (isLoadMonster && loadedMonsterObjectCount.ContainsKey(strName))
            {
                loadedMonsterObjectCount[strName] = iCount;
            }
            workStep = 2;
        }
    }

    /// <summary>
    /// Unloads monster bundles stamped with an older generation whose count is 0 or below, then
    /// raises iCount. For example, with iCount 3, a key stamped 2 with count 0 is removed, while a
    /// key stamped 3 stays. Keys are gathered first because a Dictionary cannot change while it is
    /// being enumerated.
    /// </summary>
    public void DelLastMonsterAsset()
    {
        List<string> delList = new List<string>();
        foreach (string key in loadedMonsterObjectCount.Keys)
        {
            if (loadedMonsterObjectCount[key] != iCount)
            {
                if (loadedGameObjectCount[key] <= 0)
                {
                    delList.Add(key);
                }
            }
        }
        if (delList.Count > 0)
        {
            foreach (string del in delList)
            {
                if (loadedGameObject[del] != null)
                {
                    loadedGameObject[del].Unload(true);
                }
                loadedGameObject.Remove(del);
                loadedGameObjectCount.Remove(del);
                loadedMonsterObjectCount.Remove(del);
            }
            delList = null;
        }

        iCount++;
    }


    void SaveData()
    {

    }

	public bool IsDownloading()
	{
		return isDownloading;
	}

	/// <summary>
	/// True only at step 3; the first such call also disposes the finished request.
	/// </summary>
	public bool IsDone()
	{
	    bool bRet = false;
		if (workStep == 3)
		{
			bRet = true;
		    if (www != null)
		    {
		        www.Dispose();
		        www = null;
		    }
		}
		return bRet;
	}

	public GameObject GetGameObject()
	{
		return instGameObject;
	}

	/// <summary>
	/// Makes a new instance at the default position without touching counts; returns null for an
	/// unknown key.
	/// </summary>
	public GameObject CopyGameObject(string name)
	{
		if (loadedGameObject.ContainsKey(name))
		{
			AssetBundle ab = loadedGameObject[name];

			if (ab) return GameObject.Instantiate(ab.mainAsset) as GameObject;
			else  return new GameObject();
		}
		return null;
	}

    /// <summary>
    /// Adds no count entry, and Dictionary.Add throws if the key is already cached.
    /// </summary>
    public void AddAssetBundle(string name,AssetBundle ab)
    {
        loadedGameObject.Add(name,ab);
    }

    public UnityEngine.Object GetObjectFromAssetBundle(string prefab)
    {
        if (loadedGameObject.ContainsKey(prefab))
        {
            if (loadedGameObject[prefab] != null)
            {
                return loadedGameObject[prefab].mainAsset;
            }
        }
        return null;
    }

    /// <summary>
    /// Percent from 0 to 100, truncated; progress 0.456 gives 45. With no request it reports 100.
    /// </summary>
    public int GetDownloadCount()
    {
        if (www == null) return 100;
        return (int) (www.progress*100);
    }

    /// <summary>
    /// Unloads and removes every non-common bundle whatever its count, forgets all monster stamps,
    /// and sets step 3 so IsDone returns true.
    /// </summary>
    public void Clear()
    {
        ArrayList arrayList = new ArrayList();
        foreach (string key in loadedGameObject.Keys)
        {
            // if common visual kit, maintain the bundle
            if (commonVisualKit.Contains(key))
                continue;

            if (loadedGameObject[key] != null)
            {
                loadedGameObject[key].Unload(true);
            }
            arrayList.Add(key);
        }
        for (int i = 0; i < arrayList.Count; ++i)
        {
            loadedGameObject.Remove((string)arrayList[i]);
            loadedGameObjectCount.Remove((string)arrayList[i]);
        }

        loadedMonsterObjectCount.Clear();
        isLoadMonster = false;

        arrayList = null;

        workStep = 3;
        isDownloading = false;
        www = null;
        
    }

    /// <summary>
    /// Lowers the count without unloading; unknown keys are ignored.
    /// </summary>
    public void DelMonster(string prefab)
    {
        if (prefab == null || prefab == string.Empty) { return; }
        if (!loadedGameObjectCount.ContainsKey(prefab)) { return; }
        loadedGameObjectCount[prefab] -= 1;
    }

    /// <summary>
    /// Adds any amount, negative included, to an existing count; unknown keys are ignored.
    /// </summary>
    public void GrabPrefab(string prefab, int add )
    {
        if (prefab == null || prefab == string.Empty) return;
        if (!loadedGameObjectCount.ContainsKey(prefab)) return;
        loadedGameObjectCount[prefab] += add;
    }

    /// <summary>
    /// Releases one reference. For example, a count of 1 falls to 0, and the bundle is then
    /// unloaded and its key removed from all three dictionaries.
    /// </summary>
    public void DropPrefab(string prefab)
    {
        if (prefab == null || prefab == string.Empty) return;
        if (!loadedGameObjectCount.ContainsKey(prefab)) return;
        loadedGameObjectCount[prefab] -= 1;

        if (loadedGameObjectCount[prefab] <= 0 && loadedGameObject.ContainsKey(prefab))
        {
            if (loadedGameObject[prefab]) loadedGameObject[prefab].Unload(true);
            GameObject.DestroyImmediate(loadedGameObject[prefab]);
            loadedGameObject.Remove(prefab);
            loadedGameObjectCount.Remove(prefab);


            if (loadedMonsterObjectCount.ContainsKey(prefab))
            {
                loadedMonsterObjectCount.Remove(prefab);
            }
        }
    }

    /// <summary>
    /// Releases every common key whatever its count, then empties the list so Clear no longer
    /// protects them.
    /// </summary>
    public void DelCommonVisualObject()
    {
        foreach (string key in commonVisualKit)
        {
            if (loadedGameObject.ContainsKey(key))
            {
                AssetBundle ab = loadedGameObject[key];
                if (ab != null)
                {
                    ab.Unload(true);
                }
                loadedGameObject.Remove(key);
                loadedGameObjectCount.Remove(key);
            }
        }
        commonVisualKit.Clear();
    }
}
