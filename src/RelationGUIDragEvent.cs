/// <summary>
/// Passes a dragged item to the window it was dropped on. HandleRelationGUIDragEvent picks the
/// receiver by guiID. Most receivers are panels held inside the full-screen container and are
/// reached with GetGUIByID; the general system, auction, general skill, Alphard system and wing
/// windows are found directly with FindGUI. When ReceiveDragProps returns true, SetPropsDrag(id,
/// false) is called for the item. A false result or a missing receiver leaves it uncalled, and a
/// guiID outside the cases changes nothing.
/// </summary>
public class RelationGUIDragEvent {
    public RelationGUIDragEvent() {
    }
    /// <summary>
    /// guiID selects the drop target, and mouseposition is handed unchanged to that target's
    /// ReceiveDragProps.
    /// </summary>
    public void HandleRelationGUIDragEvent(int guiID, Props moveProps, UnityEngine.Vector2 mouseposition) {
        Props _moveProps = moveProps;
        // With no item there is nothing to pass on, so no window lookup or drag-flag change
        // happens.
        if (_moveProps == null)
            return;

        // Fetched once for every guiID, though only the container cases use it. The explicit cast
        // yields null when no such window is open, and it throws InvalidCastException if the
        // window under that id is of another type.
        FullScreenGUI fsgui = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);

        switch (guiID) {
            // -1 has no receiver: it only resets the package manager's StackSWeiZhi and
            // StackTWeiZhi to 0.
            case -1:
                Control.packageManager.StackSWeiZhi = 0;
                Control.packageManager.StackTWeiZhi = 0;
                break;
            case GUIDef.GUI_PlayerEquipGUI:
                // Container panels can only be reached through the full-screen GUI, so without it
                // the method returns; since nothing follows the switch, this ends handling just as
                // break would.
                if (fsgui == null)
                    return;
                PlayerEquipGUI gui = (PlayerEquipGUI)fsgui.GetGUIByID(GUIDef.GUI_PlayerEquipGUI);
                // && stops at a null panel, so ReceiveDragProps runs only on a panel that was
                // found, and SetPropsDrag with false runs only when that panel reports it took the
                // item.
                if (gui != null && gui.ReceiveDragProps(_moveProps, mouseposition)) {
                    Control.packageManager.SetPropsDrag(_moveProps.id, false);
                }

                break;
            case GUIDef.GUI_GeneralSystemGUI:
                // This top-level window is found with FindGUI. Its ReceiveDragProps result is
                // ignored, so SetPropsDrag is never called for drops here.
                GeneralSystemGUI generalGUI = (GeneralSystemGUI)Control.guiManager.FindGUI(GUIDef.GUI_GeneralSystemGUI);
                if (generalGUI != null) {
                    generalGUI.ReceiveDragProps(_moveProps, mouseposition);
                }
                break;
            // This case and the following container cases up to the player business panel repeat
            // the equipment pattern: they require the container, then clear the drag flag only
            // when the panel accepts the item.
            case GUIDef.GUI_PropsComposeGUI:
                if (fsgui == null)
                    return;
                PropsComposeGUI propsComposeGUI = (PropsComposeGUI)fsgui.GetGUIByID(GUIDef.GUI_PropsComposeGUI);
                if (propsComposeGUI != null && propsComposeGUI.ReceiveDragProps(_moveProps, mouseposition)) {
                    Control.packageManager.SetPropsDrag(_moveProps.id, false);
                }
                break;
            case GUIDef.GUI_EquipStrengthenGUI:
                if (fsgui == null)
                    return;
                EquipStrengthenGUI strengthenGUI = (EquipStrengthenGUI)fsgui.GetGUIByID(GUIDef.GUI_EquipStrengthenGUI);
                if (strengthenGUI != null && strengthenGUI.ReceiveDragProps(_moveProps, mouseposition)) {
                    Control.packageManager.SetPropsDrag(_moveProps.id, false);
                }
                break;
            case GUIDef.GUI_EquipInsertStonesGUI:
                if (fsgui == null)
                    return;
                EquipInsertStonesGUI insertStonesGUI = (EquipInsertStonesGUI)fsgui.GetGUIByID(GUIDef.GUI_EquipInsertStonesGUI);
                if (insertStonesGUI != null && insertStonesGUI.ReceiveDragProps(_moveProps, mouseposition)) {
                    Control.packageManager.SetPropsDrag(_moveProps.id, false);
                }
                break;
            case GUIDef.GUI_EquipRemoveStonesGUI:
                if (fsgui == null)
                    return;
                EquipRemoveStonesGUI removeStonesGUI = (EquipRemoveStonesGUI)fsgui.GetGUIByID(GUIDef.GUI_EquipRemoveStonesGUI);
                if (removeStonesGUI != null && removeStonesGUI.ReceiveDragProps(_moveProps, mouseposition)) {
                    Control.packageManager.SetPropsDrag(_moveProps.id, false);
                }
                break;
            case GUIDef.GUI_EquipAttrConvertGUI:
                if (fsgui == null)
                    return;
                EquipAttrConvertGUI attrConvertGUI = (EquipAttrConvertGUI)fsgui.GetGUIByID(GUIDef.GUI_EquipAttrConvertGUI);
                if (attrConvertGUI != null && attrConvertGUI.ReceiveDragProps(_moveProps, mouseposition)) {
                    Control.packageManager.SetPropsDrag(_moveProps.id, false);
                }
                break;
            case GUIDef.GUI_EquipAttrResetGUI:
                if (fsgui == null)
                    return;
                EquipAttrResetGUI attrResetGUI = (EquipAttrResetGUI)fsgui.GetGUIByID(GUIDef.GUI_EquipAttrResetGUI);
                if (attrResetGUI != null && attrResetGUI.ReceiveDragProps(_moveProps, mouseposition)) {
                    Control.packageManager.SetPropsDrag(_moveProps.id, false);
                }
                break;
            case GUIDef.GUI_EquipBreakGUI:
                if (fsgui == null)
                    return;
                EquipBreakGUI breakGUI = (EquipBreakGUI)fsgui.GetGUIByID(GUIDef.GUI_EquipBreakGUI);
                if (breakGUI != null && breakGUI.ReceiveDragProps(_moveProps, mouseposition)) {
                    Control.packageManager.SetPropsDrag(_moveProps.id, false);
                }
                break;
            case GUIDef.GUI_PlayerBusinessGUI:
                if (fsgui == null)
                    return;
                PlayerBusinessGUI businessGUI = (PlayerBusinessGUI)fsgui.GetGUIByID(GUIDef.GUI_PlayerBusinessGUI);
                if (businessGUI != null && businessGUI.ReceiveDragProps(_moveProps, mouseposition)) {
                    Control.packageManager.SetPropsDrag(_moveProps.id, false);
                }
                break;
            //此处为拍卖所
            case GUIDef.GUI_AuctionMainGUI:
                // The auction, general skill and wing windows are found directly with FindGUI, so
                // drops on them work with or without the full-screen container; they still clear
                // the flag only when the item is accepted.
                AuctionMainGUI auctionMainGUI = (AuctionMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_AuctionMainGUI);
                if (auctionMainGUI != null && auctionMainGUI.ReceiveDragProps(_moveProps, mouseposition)) {
                    Control.packageManager.SetPropsDrag(_moveProps.id, false);
                }
                break;
            case GUIDef.GUI_GeneralSkillGUI:
                GeneralSkillGUI generalSkillGUI = (GeneralSkillGUI)Control.guiManager.FindGUI(GUIDef.GUI_GeneralSkillGUI);
                if (generalSkillGUI != null && generalSkillGUI.ReceiveDragProps(_moveProps, mouseposition)) {
                    Control.packageManager.SetPropsDrag(_moveProps.id, false);
                }
                break;
            case GUIDef.GUI_AlphardSystemGUI:
                // As with GeneralSystemGUI, the return value is not checked and SetPropsDrag is
                // not called.
                AlphardSystemGUI alphardSystemGUI = (AlphardSystemGUI)Control.guiManager.FindGUI(GUIDef.GUI_AlphardSystemGUI);
                if (alphardSystemGUI != null) {
                    alphardSystemGUI.ReceiveDragProps(_moveProps, mouseposition);
                }
                break;
            // The crystal compose, fashion compose and gold-plating panels live in the container
            // again and follow the equipment pattern.
            case GUIDef.GUI_CrystalComposeGUI:
                if (fsgui == null)
                    return;
                CrystalComposeGUI crystalComposeGUI = (CrystalComposeGUI)fsgui.GetGUIByID(GUIDef.GUI_CrystalComposeGUI);
                if (crystalComposeGUI != null && crystalComposeGUI.ReceiveDragProps(_moveProps, mouseposition)) {
                    Control.packageManager.SetPropsDrag(_moveProps.id, false);
                }
                break;
            case GUIDef.GUI_FashionComposeGUI:
                if (fsgui == null)
                    return;
                FashionComposeGUI fashionComposeGUI = (FashionComposeGUI)fsgui.GetGUIByID(GUIDef.GUI_FashionComposeGUI);
                if (fashionComposeGUI != null && fashionComposeGUI.ReceiveDragProps(_moveProps, mouseposition)) {
                    Control.packageManager.SetPropsDrag(_moveProps.id, false);
                }
                break;
            case GUIDef.GUI_WingGUI:
                WingMainGUI wingMainGUI = (WingMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_WingGUI);
                if (wingMainGUI != null && wingMainGUI.ReceiveDragProps(_moveProps, mouseposition)) {
                    Control.packageManager.SetPropsDrag(_moveProps.id, false);
                }
                break;
            case GUIDef.GUI_EquipGoldPlatedGUI:
                if (fsgui == null)
                    return;
                EquipGoldPlatedGUI equipGoldPlatedGUI = (EquipGoldPlatedGUI)fsgui.GetGUIByID(GUIDef.GUI_EquipGoldPlatedGUI);
                if (equipGoldPlatedGUI != null && equipGoldPlatedGUI.ReceiveDragProps(_moveProps, mouseposition)) {
                    Control.packageManager.SetPropsDrag(_moveProps.id, false);
                }
                break;
        }
    }
}
