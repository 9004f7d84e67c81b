/*
 * A Unity component that holds a SceneEvent reference and an activation flag, which SetActive
 * raises and Start clears.
 */
using System;
using UnityEngine;

public class EventState : MonoBehaviour
{
	bool isActived = false;
	public SceneEvent events;
	void Awake(){
	}
	void Start(){
		// If SetActive runs before Start, this reset clears the flag again.
		isActived = false;
	}
	
	void Update(){
		if (events != null && isActived) {
		}
	}
	public void SetData(int id,string name,GameObject go) {

	}

	public void SetActive ()
	{
		isActived = true;
		try {
		} catch (Exception) {
			// On any exception, an info window reports this game object's name with the error
			// text.
			Control.guiManager.OpenGUI (new ShowInfoGUI (null, this.gameObject.name + "脚本错误或者不存在！",string.Empty,null));
		}
	}

}
