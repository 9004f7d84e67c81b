/*
 * Provides a positioned text or image block for laid-out lines and helpers that wrap text in color
 * markup. It also defines ChatHyperlink, a rectangle carrying up to five link values plus an
 * optional event that is notified whenever the values are set.
 */
using UnityEngine;

public class ViewBlock {
	public const string colorEnd = "</color>";
	public bool isImage = false;
	public Rect rect;
	public string content = string.Empty;

	public ViewBlock(float x, float y, float lineHeight) {
		// Width starts at 0, and height is set to the line height.
		rect = new Rect(x, y, 0, lineHeight);
	}

	public static string ColorCode(Color clr) {
		// Packs the channels as RRGGBBAA, scaling each 0 to 1 component by 255 and truncating, so
		// Color(1, 0.5, 0, 1) gives #ff7f00ff.
		uint intColor = ((uint) (byte) (clr.r * 255) << 24 | (uint) (byte) (clr.g * 255) << 16 | (uint) (byte) (clr.b * 255) << 8 | (uint) (byte) (clr.a * 255));
		return string.Format("#{0:x8}", intColor);
	}

	public static string ColorTextSE(string context, string clrCode) {
		return "<color=" + clrCode + ">" + context + colorEnd;
	}
	
	public static string ColorText(string context, Color clr) {
		return "<color=" + ColorCode(clr) + ">" + context + colorEnd;
	}
	
	/// <summary>
	/// The S variants open a color tag without closing it, so the caller must append colorEnd;
	/// ColorTextSE and ColorText add both.
	/// </summary>
	public static string ColorTextS(string context, string clrCode) {
		return "<color=" + clrCode + ">" + context;
	}
	
	public static string ColorTextS(string context, Color clr) {
		return "<color=" + ColorCode(clr) + ">" + context;
	}
}

public class ChatHyperlink {
	public long lFirst = -1;
	public string sSecond;
	public int iThird = -1;
	public int iFourth;
	public int iFive = -1;
	public ChatHyperlinkEvent chat_hyperlink_event; // 预留，可以进行动态设置各种属性，例如动态设置item道具的属性
	public Rect rect;

	public ChatHyperlink(float x, float y, float lineHeight, long lFirst = -1, string sSecond = "", int iThird = -1, int iFourth = 0, int iFive = -1, ChatHyperlinkEvent chat_tag_event = null) {
		rect = new Rect(x, y, 0, lineHeight);
		SetData(lFirst, sSecond, iThird, iFourth, iFive, chat_tag_event);
	}

	public void SetData(long lFirst = -1, string sSecond = "", int iThird = -1, int iFourth = 0, int iFive = -1) {
		this.lFirst = lFirst;
		this.sSecond = sSecond;
		this.iThird = iThird;
		this.iFourth = iFourth;
		this.iFive = iFive;
		// This overload keeps the existing event and notifies it after the values change.
		if (chat_hyperlink_event != null) {
			chat_hyperlink_event.OnSetData(this);
		}
	}

	public void SetData(long lFirst, string sSecond, int iThird, int iFourth, int iFive, ChatHyperlinkEvent chat_tag_event) {
		this.lFirst = lFirst;
		this.sSecond = sSecond;
		this.iThird = iThird;
		this.iFourth = iFourth;
		this.iFive = iFive;
		// The event is replaced before notifying, so a null argument clears it and no notification
		// follows.
		this.chat_hyperlink_event = chat_tag_event;
		if (chat_hyperlink_event != null) {
			chat_hyperlink_event.OnSetData(this);
		}
	}
}
