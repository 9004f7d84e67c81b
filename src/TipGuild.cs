/*
 * Plain data record for one tip: its type, text, ids, button label, props and whether it closes.
 */
using UnityEngine;

public class TipGuild
{
	public int id;
	public TipsGuildManager.TipsType tipsType;
	public string strTips;
	public int eventId;
	public int sysId;
	public string strBtn;
	public Props props;
	public TipsGuildManager.PropsType propsType;
	public bool isCanClose;
}
