/// <summary>
/// Runs one pet action after confirmation. If the constructor's canDo flag is false, OK only opens
/// a missing-item tip. Otherwise it switches on the action type: the guid is sent as a pet id to a
/// pet request, used as an NPC id to track, or the material shop is opened.
/// </summary>
public class PetActionQuestion : IGUIEvent {
    private int currGuid;
    private PetAction actionType;
    private bool isCanDo;
    public PetActionQuestion(int guid,PetAction type, bool canDo) {
        currGuid = guid;
        actionType = type;
        isCanDo = canDo;
    }
    public void ProcessOK() {
        if (!isCanDo) {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "没有所需道具@!",false));
        }else {
            switch (actionType) {
                case PetAction.EBackZero:
                    // Pet requests take a short id, so the int guid is narrowed here and in the
                    // next three cases.
                    PlayerManager.petManager.HandleBackZero(true, (short)currGuid, null);
                    break;
                case PetAction.EImprLoyaltyGoods:
                    PlayerManager.petManager.HandleImproveLoyalty(true, (short)currGuid, null);
                    break;
                case PetAction.EResetAttribute:
                    PlayerManager.petManager.HandleResetAptitude(true, (short)currGuid, null);
                    break;
                case PetAction.ERelease:
                    PlayerManager.petManager.HandleRealesePet(true, (short)currGuid, null);
                    break;
                // In this case the guid is an NPC id, not a pet id.
                case PetAction.EGotoNpc:
                    Control.guiManager.CloseGUI(GUIDef.GUI_PetGUI);//npc所属gui
                    Control.npcManager.TrackNPC(currGuid);
                    break;
                case PetAction.EGotoShop:
                    Control.guiManager.CloseGUI();//商业 
                    Control.guiManager.OpenGUI(new StoreBusinessGUI(BusinessManager.EnumStoreSellList.NormalList, BusinessManager.EnumStorePropsType.CaiLiao));
                    break;
                default:
                    break;

            }
        }
        // Runs after every branch, including the missing-item tip, so EGotoShop calls CloseGUI
        // twice: once before opening the store and once here.
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel() {
        Control.guiManager.CloseGUI();
    }
}
