using UnityEngine;

public class TreeCheckDist : MonoBehaviour {

	GameObject player;

	

	// Use this for initialization
	void Awake()
	{
		// Looks up the tagged player once; a player spawned later is never found.
		player = GameObject.FindGameObjectWithTag ("player");
	}

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		if (player != null) {
						float dist = Vector3.Distance (this.transform.position, player.transform.position);

						// Any distance of one unit or more hides this object's renderer; only a
						// player within one unit shows it.
						if (dist >= 1f) {
								this.gameObject.renderer.enabled = false;
						} else {
								this.gameObject.renderer.enabled = true;
						}
	
				}

	}
}
