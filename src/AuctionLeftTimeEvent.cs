/*
 * Removes an expired auction item when its timer fires. The id set by SetGuid is removed from the
 * open auction GUI 203, from every list in AuctionDicList and from MyAuctionList; if SetGuid was
 * never called, lguid is 0.
 */
using UnityEngine;

public class AuctionLeftTimeEvent : EventTimer
{
	private long lguid;

	public AuctionLeftTimeEvent (int endTime, bool isRemove)
		: base (endTime, isRemove)
	{
	}
	
	public override void OnTimeUp ()
	{
		AuctionMainGUI mainGUI = (AuctionMainGUI)Control.guiManager.FindGUI (203);
		if (mainGUI != null) {
			mainGUI.RemoveFromList (lguid);
		}

		if (BusinessManager.AuctionDicList != null && BusinessManager.AuctionDicList.Count > 0) {
			foreach (System.Collections.Generic.List<Props> propList in BusinessManager.AuctionDicList.Values) {
				if(propList != null && propList.Count > 0){
					for(int i = 0; i < propList.Count; i++){
						// The break removes only the first match in each list and stops the scan
						// before RemoveAt shifts later indexes.
						if(propList[i].id == lguid){
							propList.RemoveAt(i);
							break;
						}
					}
				}
			}
		}
		
		if (BusinessManager.MyAuctionList != null && BusinessManager.MyAuctionList.Count > 0) {
			for(int i = 0; i < BusinessManager.MyAuctionList.Count; i++){
				if(BusinessManager.MyAuctionList[i].id == lguid){
					BusinessManager.MyAuctionList.RemoveAt(i);
					break;
				}
			}
		}
	}
	
	public void SetGuid (long guid)
	{
		lguid = guid;
	}
}
