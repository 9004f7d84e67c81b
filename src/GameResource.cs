/*
 * Reference-counts one loaded texture or prefab. Construction starts the count at 1 and Process
 * raises or lowers it, releasing the object once the count drops below 1.
 */
using UnityEngine;

public class GameResource
{
	public GameResource(Object obj, int type, bool resload = false)
	{
		this.type = type;

		if (type == GameResource.RES_TEXTURE)
			tex = (Texture2D)obj;
		else if (type == GameResource.RES_PREFAB)
			go = (GameObject)obj;

		count = 1;

		isResLoad = resload;
	}

	public static short RES_TEXTURE = 1;
	public static short RES_PREFAB = 2;

	public Texture2D tex;
	public GameObject go;
	public int count;

	private int type;
	private bool isResLoad;

	/// <summary>
	/// Returns true only when the object was released. Textures loaded through Resources are
	/// unloaded, other textures are destroyed, and prefabs are destroyed.
	/// </summary>
	public bool Process(bool load)
	{
		if (load)
			count++;
		else
			count--;

		if (count < 1)
		{
			if (type == GameResource.RES_TEXTURE)
			{
				if (isResLoad)
				{
					Resources.UnloadAsset(tex);
				}
				else
				{
					Object.Destroy(tex);
				}
				
				tex = null;
			}
			else if (type == GameResource.RES_PREFAB)
			{
				Object.Destroy(go);
				go = null;
			}

			return true;
		}

		return false;				
	}

}
