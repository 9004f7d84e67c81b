// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    // Got only through WWW.assetBundle. The bundle file's first line may name the engine type of its
    // main asset (for example "AudioClip"); otherwise the main asset is a prefab (GameObject).
    public sealed class AssetBundle : Object
    {
        internal Object m_MainAsset;
        public Object mainAsset { get { return m_MainAsset; } }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) Object.DestroyImmediate(m_MainAsset);
            m_MainAsset = null;
        }
    }
}
