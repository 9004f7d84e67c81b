/*
 * Passes game analytics events to the TalkingData SDK (TalkingDataGA and the TDGA classes). A
 * static isEnable flag makes most calls do nothing once OnEnable(false) has been called. OnStart
 * starts the SDK with an app ID chosen by payment channel; SetAccount stores an account that
 * SetLevel uses later.
 */
using UnityEngine;
using System.Collections.Generic;

public class Statistics
{
	private static TDGAAccount account;

	//敲定平台统计接口的开启，既可以关闭DisableStatistics
	private static bool	isEnable = true;
	/// <summary>
	/// Affects only later calls; an account stored earlier stays usable by SetLevel.
	/// </summary>
	public static void OnEnable(bool ok){
		isEnable=ok;
	}
	public static void OnStart()
	{
		if (!isEnable){
			return;
		}
		// Config.CHANNEL_PAY picks one of five app IDs, and Config.CHANNEL is passed as the
		// channel in every case; an unmatched channel gets the last ID.
		if (Config.CHANNEL_PAY==Config.CHANNEL_KUNLUN) {
			TalkingDataGA.OnStart ("TALKINGDATA_APP_ID_1", Config.CHANNEL);
		} else if (Config.CHANNEL_PAY==Config.CHANNEL_KUNLUN_KOREA) {
			TalkingDataGA.OnStart ("TALKINGDATA_APP_ID_2", Config.CHANNEL);
		} else if (Config.CHANNEL_PAY==Config.CHANNEL_QQ) {
			TalkingDataGA.OnStart ("TALKINGDATA_APP_ID_3", Config.CHANNEL);
		} else if (Config.CHANNEL_PAY==Config.CHANNEL_QUWAN) {
			TalkingDataGA.OnStart ("TALKINGDATA_APP_ID_4", Config.CHANNEL);
		} else {
			TalkingDataGA.OnStart ("TALKINGDATA_APP_ID_5", Config.CHANNEL);
		}
	}

	public static void OnEnd()
	{
		if (!isEnable){
			return;
		}
		TalkingDataGA.OnEnd();
		TalkingDataGA.OnKill();

	}

	public static void OnEvent(string id, Dictionary<string, object> eventData)
	{
		if (!isEnable){
			return;
		}
		TalkingDataGA.OnEvent(id, eventData);
	}
	
	public static void SetAccount(string id, string server, string name){
		if (!isEnable){
			return;
		}
		// The account is stored only when enabled; without it SetLevel does nothing.
		account = TDGAAccount.SetAccount(id);
		if (account!=null){
			account.SetGameServer(server);
			account.SetAccountType(AccountType.REGISTERED);
			account.SetAccountName(name);
		}
	}
	
	public static void SetLevel(int level){
		// Checks the stored account, not isEnable.
		if (account!=null){
			account.SetLevel(level);
		}
	}
	
	public static void OnPay(bool status, string orderid, string name = null, int amount1 = 0, int amount2 = 0, string paytype = null){
		if (!isEnable){
			return;
		}
		// false records a charge request in CNY using both amounts; true marks the same orderid as
		// paid, so the request is expected first.
		if (!status){
			TDGAVirtualCurrency.OnChargeRequest(orderid, name, amount1, "CNY", amount2, paytype);
		}else{
			TDGAVirtualCurrency.OnChargeSuccess(orderid);
		}
	}
	
	public static void OnReward(double amount, string info){
		if (!isEnable){
			return;
		}
		TDGAVirtualCurrency.OnReward(amount, info);
	}


	public static void UseCoins(string name, int number, string coinname, double amount) {

		if (!isEnable){
			return;
		}
		// e.g. ("Sword", 1, "Gold", 50) is recorded as item "Sword(Gold)".
		TDGAItem.OnPurchase(name + "(" + coinname + ")", number, amount);
	}

	public static void UseItem(string name, int number) {

		if (!isEnable){
			return;
		}
		TDGAItem.OnUse(name, number);
	}
	
	public static void OnMission(int type, string name, string info){
		if (!isEnable){
			return;
		}
		// 1 begins and 2 completes a mission; any other value records a failure with info as the
		// reason.
		if (type==1){
			TDGAMission.OnBegin(name);
		}else if (type==2){
			TDGAMission.OnCompleted(name);
		}else{
			TDGAMission.OnFailed(name, info);
		}
	}
}
