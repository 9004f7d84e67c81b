using System;
using UnityEngine;

/// <summary>
/// GM commands. Text beginning with "$" is a GM command and goes to the server instead of the
/// chat: the command name follows the "$", and its parameters are separated by '\u001f' (typed in
/// chat they are separated by spaces). A bare "$" typed in chat opens the GM window, whose command
/// list the server sends once per login. Replies in the 14000 band that no other handler takes come
/// here.
/// </summary>
public class GMSystemManager
{
    private const short C2S_GM_COMMAND = 4000;      //发送GM命令
    private const short C2S_GM_LIST = 4001;         //请求GM命令列表
    private const char PARAM_SEPARATOR = '\u001f';

    private GM gm;                                  //GM命令列表

    public GMSystemManager()
    {
    }

    /// <summary>
    /// Returns false for text that is not a GM command; otherwise the command is sent (or the GM
    /// window opened) and true returned, so the text is not sent as chat.
    /// </summary>
    public bool IsGMInfo(string info, bool isChat)
    {
        if (info == null || !info.StartsWith("$"))
        {
            return false;
        }
        string command = info;
        if (isChat)
        {
            command = string.Join(PARAM_SEPARATOR.ToString(), info.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            if (command == "$")
            {
                OpenGMGUI();
                return true;
            }
        }
        Message msg = new Message(C2S_GM_COMMAND);
        msg.PutString(command);
        msg.Send();
        msg = null;
        return true;
    }

    /// <summary>
    /// 清除GM命令列表（退出游戏时）
    /// </summary>
    public void ClearGM()
    {
        gm = null;
    }

    /// <summary>
    /// The command list is asked for only the first time; it then opens the window when it arrives.
    /// </summary>
    private void OpenGMGUI()
    {
        if (gm == null)
        {
            Message msg = new Message(C2S_GM_LIST);
            msg.Send();
            msg = null;
        }
        else
        {
            Control.guiManager.OpenGUI(new GMMainGUI(gm, this));
        }
    }

    /// <summary>
    /// GM的回复消息（命令执行结果、命令列表）
    /// </summary>
    public void ProcessMessage(int type, Message msg)
    {
        if (msg == null)
        {
            return;
        }
        if (type == C2S_GM_COMMAND + 10000)
        {
            int ret = msg.GetShort();
            string str = msg.GetString();
            if (str != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, ret == 0 ? 3 : 2, str, ret == 0 ? Color.green : Color.red, false));
            }
        }
        else if (type == C2S_GM_LIST + 10000)
        {
            int ret = msg.GetShort();
            if (ret != 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "没有GM权限", Color.red, false));
                return;
            }
            gm = new GM();
            int groupCount = msg.GetShort();
            for (int i = 0; i < groupCount; i++)
            {
                GMGroup group = new GMGroup();
                group.id = msg.GetInt();
                group.name = msg.GetString();
                int itemCount = msg.GetShort();
                for (int j = 0; j < itemCount; j++)
                {
                    GMItem item = new GMItem();
                    item.id = msg.GetInt();
                    item.name = msg.GetString();
                    item.name_desc = msg.GetString();
                    item.format = msg.GetString();
                    item.func = msg.GetString();
                    item.param = msg.GetString();
                    item.ret_desc = msg.GetString();
                    group.GMItemList.Add(item);
                }
                gm.GMGroupList.Add(group);
            }
            Control.guiManager.OpenGUI(new GMMainGUI(gm, this));
        }
    }

    /// <summary>
    /// The command of the given id in the list, or null.
    /// </summary>
    public GMItem GetGMItem(int id)
    {
        if (gm == null)
        {
            return null;
        }
        foreach (GMGroup group in gm.GMGroupList)
        {
            foreach (GMItem item in group.GMItemList)
            {
                if (item.id == id)
                {
                    return item;
                }
            }
        }
        return null;
    }
}
