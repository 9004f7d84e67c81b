/*
 * Shows a combat counter as a prompt: a background texture with a number that briefly grows.
 * Action steps a state machine from delay through draw to over, and ModifyValue restarts the draw
 * when the number changes. Draw renders only in the draw or over states and only for positive
 * values. Free releases the texture loaded in the constructor.
 */
using UnityEngine;

// 普通战斗字段
public class BattleNumberMsg : PromptMsg {
	private int iValue;
	private Rect numberRect;
	private Rect bgRect;
	private Texture2D tex;

	public BattleNumberMsg(int value) {
		fStartTime = Time.time;
		iValue = value;

		state = PromptMsg.STATE_DRAW;
		fDuration = 0.25f;
		msgType = EMsgType.ECombat;

		float scale = Utils.scaleX;
		float scaleY = Utils.scaleY;

		// Both rects are laid out at a reference resolution and scaled per axis by Utils.scaleX
		// and Utils.scaleY.
		numberRect = new Rect(560 * scale, 104 * scaleY, 20 * scale, 26 * scaleY);
		bgRect = new Rect(498 * scale, 102 * scaleY, 156 * scale, 56 * scaleY);

		tex = Resources.Load("UI3/sys1_lianji", typeof(Texture2D)) as Texture2D;
	}

	public void ModifyValue(int value) {
		if (iValue != value) {
			iValue = value;
			// A changed value goes to STATE_DELAY_END, so the next Action resets the start time
			// and replays the growth.
			state = PromptMsg.STATE_DELAY_END;
		}
	}

	public override int Action() {
		switch (state) {
			case PromptMsg.STATE_DELAY:
				fDelay -= Time.deltaTime;
				// The test is against deltaTime rather than zero, so the delay ends about one
				// frame early.
				if (fDelay <= Time.deltaTime) {
					state = PromptMsg.STATE_DELAY_END;
				}
				break;
			case PromptMsg.STATE_DELAY_END:
				fStartTime = Time.time;
				state = PromptMsg.STATE_DRAW;
				break;
			case PromptMsg.STATE_DRAW:
				float t = Time.time - fStartTime;

				if (t <= fDuration) {
					if (t < fDuration * 0.5f) {
						// t is divided by the fixed 0.25, so during the first half of fDuration
						// the scale only reaches 1.25; at t = 0.1, Lerp(1.0, 1.5, 0.4) gives 1.2.
						// After that, iScaleSize keeps its last value.
						iScaleSize = Mathf.Lerp(1.0f, 1.5f, t / 0.25f);
					}
				}
				else {
					state = PromptMsg.STATE_OVER;
				}
				break;
			default:
				break;
		}

		return state;
	}

	public override void Draw() {
		if (iValue <= 0) {
			return;
		}

		if (state != PromptMsg.STATE_DRAW && state != PromptMsg.STATE_OVER) {
			return;
		}

		GUI.DrawTexture(bgRect, tex);

		Graphics.DrawBattleNumber(iValue, iScaleSize, numberRect.x + numberRect.width, numberRect.y, numberRect.width, numberRect.height, Resource.bigWhiteNumberTexture);
	}

	public override Rect CalculatePos(Rect nameRect, float height = 0) {
		nameRect.y -= height;
		if (iValue >= 0) {
			string str = string.Empty + Mathf.Abs(iValue);
			float width = str.Length * Resource.battleNumberTexWidth;
			rPos.width = width;
			rPos.height = Resource.battleNumberTexHeight;
		}
		else {
			rPos.width = Resource.specialNumberTexWidth;
			rPos.height = Resource.specialNumberTexHeight;
		}

		// x居中
		rPos.x = nameRect.x + (nameRect.width - rPos.width) * 0.5f;
		
		rPos.y = nameRect.y - rPos.height;
		fStartY = rPos.y;
		if (rPos.y <= 0 || rPos.x <= 0 || rPos.width == 0 || rPos.height == 0) {
			state = PromptMsg.STATE_OVER;
		}

		return rPos;
	}

	public void Free() {
		if (tex != null) {
			Resources.UnloadAsset(tex);
		}
	}
}
