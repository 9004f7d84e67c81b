using System.Collections.Generic;

/*
 * 描述： 前往宠物管理员处购买安心丸问题Event类
 */
public class BuyAnxinwanQuestion : IGUIEvent
{
    public BuyAnxinwanQuestion()
    {
    }

    /// <summary>
    /// Finds the pet manager NPC by its display name, as the pet window does, and walks to it.
    /// </summary>
    public void ProcessOK()
    {
        Control.guiManager.CloseGUI();
        if (Control.npcManager.allNS != null)
        {
            foreach (KeyValuePair<long, NPCState> pair in Control.npcManager.allNS)
            {
                NPCState ns = pair.Value;
                if (ns != null && ns.npc != null && ns.npc.name.Contains("宠物管理员"))
                {
                    Control.npcManager.TrackNPC((int)ns.npc.id);
                    break;
                }
            }
        }
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}
