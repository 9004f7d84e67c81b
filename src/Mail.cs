/*
 * Describes one mail message and its attachments. Reset puts every listed field back to a default
 * (-1 for ids, empty strings, zeros, null attachments). The constructor runs Reset, so a new Mail
 * starts in the same state as a reset one.
 */
using UnityEngine;

public class Attachment
{
	/// <summary>
	/// -1 marks an attachment slot with no item.
	/// </summary>
	public int id = -1;
	public string name = string.Empty;
	public int quality = 1;
	public string picName = string.Empty;
	public Texture picture;
	
	public int num;
	
	//新加的
	public long guid = -1;
	public byte pos;
}

public class Mail
{
	public long 			MailID;			// 邮件全局ID,唯一标志，邮件排重
	public int 				ReceiverID; 	// 邮件接受者RoleID，取RoleID[25]==RaceID
	public string 			ReceiverName; 	// 接受者名字	
	public int 				SenderID; 		// 发送者：RoleID	人物（国家）
	public string 			SenderName; 	// 发送着名字
	public byte 			MailType;		// 类型：系统/人物
	public byte 			ReadStatus;		// 0未读，1已读未报酬，2已读已报酬
	public byte 			IsWithAttach;	// 0无附件，1含附件
	public string 			MailTopic; 		// 邮件主题：[20],btMailTopic
	public string 			MailContent; 	// 邮件内容：[256],btMailContent
	public int 				MailPay; 		// 邮件要求的报酬，没有装备道具或材料卡，则为零
	public byte 			IsNeedPay; 		// 0免费，1收费
	public Attachment[] 	Attachments; 	// 附件列表：装备/道具/材料/卡=特定值，钱=0
	public int 				AttachMoney; 	// 附带金钱
	public int 				AttachJinYuanBao;// 附带金币	//有意义的附件写在前面
	public int 				AttachYinYuanBao;// 附带银币
	public byte 			RemainTime; 	// 将被删除时间，用60进制
	public int 				SendTime;		// 邮件发送时间
	
	/// <summary>
	/// Reset does not touch this flag, so a reused Mail keeps whatever value it had before.
	/// </summary>
	public bool				checkToDel;		// 看邮件的时候报酬为空就删除
	
	public Mail()
	{
		Reset();
	}
	
	public void Reset()
	{
		MailID   		= -1;
		ReceiverID   	= -1;
		ReceiverName    = string.Empty;
		SenderID  		= -1;
		SenderName 		= string.Empty;
		MailType 		= 0;
		ReadStatus 		= 0;
		IsWithAttach 	= 0;
		MailTopic 		= string.Empty;
		MailContent     = string.Empty;
		MailPay 		= 0;
		IsNeedPay 		= 0;
		// Null rather than an empty array, so readers must check for null before iterating.
		Attachments     = null;
		AttachMoney 	= 0;
		AttachJinYuanBao= 0;
		AttachYinYuanBao= 0;
		RemainTime 		= 0;
		SendTime  		= 0;	
	}
}
