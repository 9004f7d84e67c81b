/*
 * Delivers an event code from a sender to a receiver actor, turning a receiver script into its
 * data id and then into the registered actor script.
 */
using UnityEngine;

/// <summary>
/// 事件通知管理器
/// </summary>
public class EventNoticeManager
{
	public EventNoticeManager()
	{}
	
	/// <summary>
	/// 事件通知,send receiver  继承自 IMonoBehaviour
	/// </summary>
	public void SendEventNotice(int event_type, IMonoBehaviour sender, IMonoBehaviour receiver)
	{
		BaseObject ins = receiver.GetData();
		if(ins != null){
			SendEventNotice(event_type, sender, ins.id);
		}
	}
	
	/// <summary>
	/// 事件通知,send receiver 玩家ID
	/// </summary>
	public void SendEventNotice(int event_type, IMonoBehaviour sender, long receiver)
	{
		// Unknown ids and null registry entries are skipped silently, so no handler runs.
		if(Control.actorManager.allActorScript.ContainsKey(receiver)){
			IMonoBehaviour receiverScript = Control.actorManager.allActorScript[receiver];
			if(receiverScript != null){
				receiverScript.HandlerEvent(event_type,sender);
			}
		}
	}
}
