/*
 * 描述： 推荐设施中扩展栅栏的Event类
 */

public class ExpandFenceQuestion : IGUIEvent
{
	public ExpandFenceQuestion()
	{
	}
	
	public void ProcessOK()
	{
		Control.guiManager.CloseGUI();
		// The fence is read from the static RecommendManager.curSelectFence when OK is pressed.
		Control.recommendManager.ExtendRecommendFence(true,RecommendManager.curSelectFence);
	}
	
	public void ProcessCancel()
	{
		Control.guiManager.CloseGUI();
	}
}
