/// <summary>
/// Event codes of RecommendGUI.GUIEvent.
/// </summary>
public enum IGUIEnumIndex
{
    /// <summary>
    /// Only the first member is set to 0. Each later member is one more than the one before it, so
    /// inserting a member renumbers every member below it.
    /// </summary>
    recommendGUI_btn_recommend = 0,
    recommendGUI_call_npc,
    recommendGUI_close,
    recommendGUI_expend_fence,
    recommendGUI_general,
    recommendGUI_hide,
    recommendGUI_pick_props,
    recommendGUI_quick_recommend,
    recommendGUI_recommend,
    recommendGUI_select_props,
    recommendGUI_sell_props,
    recommendGUI_stop_talk,
    recommendGUI_talk,
    recommendGUI_talk_open,
}
