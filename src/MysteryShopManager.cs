/*
 * Keeps the client side of a mystery shop through three request and reply pairs, for opening the
 * shop, refreshing its stock and buying an item. Each method sends a request when isReq is true
 * and otherwise parses the server's reply from msg. Init's reply fills the static counters and
 * costs. Refresh's reply replaces the two item lists, restarts the countdown timer and deducts the
 * spent currency locally. BuyItem's reply marks an entry in buyItemList, a list that only a
 * Refresh reply fills, and Reset removes the timer and drops both lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class MysteryShopManager
{
    /// <summary>
    /// Static state set by Init replies, and leftRefreshTime and curRefreshCount also by Refresh
    /// replies; it is shared by every instance and Reset does not touch it.
    /// </summary>
    public static int leftRefreshTime = 0;
    public static int curRefreshCount = 0;
    public static int refreshCount = 0;
    public static byte costType = 0;
    public static int costCount = 0;
    public static int discountCount = 0;
    public static byte discountCostType = 0;
    public static int discountCostCount = 0;
    public static string desc = null;

    /// <summary>
    /// Entries whose showFlag was 1 in the last Refresh reply; null until then and after Reset.
    /// </summary>
    public List<ShopItem> showItemList;
    /// <summary>
    /// Entries with any other showFlag from the same reply; BuyItem searches only this list.
    /// </summary>
    public List<ShopItem> buyItemList;
    /// <summary>
    /// Timer registered with Control.eventTimerManager by Refresh; Reset removes it from the
    /// manager but leaves this reference set.
    /// </summary>
    public MysteryShopTimer msTimer = null;

    public void Reset()
    {
        // Unregisters the timer, then drops both lists; the static values stay until the next Init
        // reply overwrites them.
        if (msTimer != null)
        {
            Control.eventTimerManager.Del(msTimer);
        }

        if (showItemList != null)
        {
            showItemList.Clear();
            showItemList = null;
        }

        if (buyItemList != null)
        {
            buyItemList.Clear();
            buyItemList = null;
        }
    }

    //初始化商品列表
    public void Init(bool isReq, Message msg)
    {
        // The request is an empty message 6400, with sending status 16400 enabled through
        // MessageHandler; the reply comes back later as a separate call with isReq false.
        if (isReq)
        {
            Message reqMsg = new Message((short)6400);
            reqMsg.Send();
            MessageHandler.EnableSendingStatus(16400);
        }
        else
        {
            // The reply starts with a short result code; a code outside 0 to -3 matches no case,
            // so nothing changes and no tip is shown.
            short result = msg.GetShort();
            switch (result)
            {
                case 0: //成功
                    {
                        // Fields are read in the exact order the reply carries them, so reordering
                        // these reads would shift every later value; this reply neither starts the
                        // timer nor fills the item lists.
                        leftRefreshTime = msg.GetInt();
                        curRefreshCount = msg.GetInt();
                        refreshCount = msg.GetInt();
                        costType = msg.GetByte();
                        costCount = msg.GetInt();
                        discountCount = msg.GetInt();
                        discountCostType = msg.GetByte();
                        discountCostCount = msg.GetInt();
                        desc = msg.GetString();
                    }
                    break;
                case -1: //失败
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求失败。", Color.red));
                    }
                    break;
                case -2: //服务器错误
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误。", Color.red));
                    }
                    break;
                case -3: //活动没有开启
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "活动已过期。", Color.red));
                    }
                    break;
            }
        }
    }

    //刷新
    public void Refresh(bool isReq, int refreshType, Message msg)
    {
        if (isReq)
        {
            Message reqMsg = new Message((short)6401);
            // refreshType is the only payload of request 6401.
            reqMsg.PutInt(refreshType);
            reqMsg.Send();
            MessageHandler.EnableSendingStatus(16401);
        }
        else
        {
            short result = msg.GetShort();
            switch (result)
            {
                case 0: //成功
                    {
                        leftRefreshTime = msg.GetInt();
                        // The previous timer is removed before the new one is added, so this
                        // manager keeps only one countdown registered with the event timer
                        // manager.
                        if (msTimer != null)
                        {
                            Control.eventTimerManager.Del(msTimer);
                        }
                        msTimer = new MysteryShopTimer(leftRefreshTime, true);
                        Control.eventTimerManager.Add(msTimer);

                        curRefreshCount = msg.GetInt();

                        //减少代币
                        byte type = msg.GetByte();
                        int value = msg.GetInt();
                        // The spent amount is deducted locally only when it is positive; type is
                        // cast straight to PlayerManager.EnumPlayerValue, so the server's byte has
                        // to match that enum.
                        if (value > 0)
                        {
                            Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)type, -value, 0);
                        }
                        //可以购买的
                        int showCount = msg.GetShort();
                        List<ShopItem> listShowItem = new List<ShopItem>();
                        //已经购买过的
                        List<ShopItem> listBuyItem = new List<ShopItem>();
                        for (int i = 0; i < showCount; i++)
                        {
                            ShopItem item = new ShopItem();
                            item.id = msg.GetInt();
                            item.itemId = msg.GetInt();
                            item.count = msg.GetShort();
                            item.strName = msg.GetString();
                            item.icon = msg.GetString();
                            item.quality = msg.GetByte();
                            item.showFlag = msg.GetByte();
                            item.buyFlag = msg.GetByte();
                            item.costType = msg.GetByte();
                            item.costCount = msg.GetInt();
                            // The icon texture is loaded at 60 by 60 while parsing, once per
                            // entry.
                            item.propsTexture = Resource.GetIcon(item.icon, 60, 60);

                            // Split by showFlag. For example, three entries with flags 1, 0 and 1
                            // give two shown items and one entry in buyItemList.
                            if (item.showFlag == 1)
                            {
                                listShowItem.Add(item);
                            }
                            else
                            {
                                listBuyItem.Add(item);
                            }
                        }

                        // Both lists are replaced wholesale rather than merged, so entries from an
                        // earlier refresh disappear.
                        showItemList = null;
                        showItemList = listShowItem;
                        buyItemList = null;
                        buyItemList = listBuyItem;

                        // Only an open PayActivityMainGUI is told to update its slider; if it
                        // isn't open, nothing is redrawn here.
                        PayActivityMainGUI pGUI = (PayActivityMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_PayActivityMainGUI); //当前打开的Gui
                        if (pGUI != null)
                        {
                            pGUI.mysteryShopGUI.UpdateSliderControl();
                        }
                    }
                    break;
                case -1: //失败
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求失败。", Color.red));
                    }
                    break;
                case -2: //服务器错误
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误。", Color.red));
                    }
                    break;
                case -3: //没有足够的金币
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "代币不足。", Color.red));
                    }
                    break;
                case -4: //没有到时间
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "离刷新时间少于一分钟，不能刷新。", Color.red));
                    }
                    break;
                case -5: //刷新次数达到上限
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "刷新次数已经用完。", Color.red));
                    }
                    break;
            }
        }
    }

    //购买物品
    public void BuyItem(bool isReq, int buyItemId, Message msg = null)
    {
        // msg defaults to null because only the reply path reads it; a reply call has to pass the
        // message.
        if (isReq)
        {
            Message reqMsg = new Message((short)6402);
            // Request 6402 carries only buyItemId; the success reply returns an id that is matched
            // against ShopItem.id.
            reqMsg.PutInt(buyItemId);
            reqMsg.Send();
            MessageHandler.EnableSendingStatus(16402);
        }
        else
        {
            short result = msg.GetShort();
            switch (result)
            {
                case 0: //成功
                    {
                        int id = msg.GetInt();
                        //减少消耗的货币
                        byte type = msg.GetByte();
                        int value = msg.GetInt();
                        if (value > 0)
                        {
                            Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)type, -value, 0);
                        }

                        //操作可以买的列表
                        foreach (ShopItem item in buyItemList)
                        {
                            if (item.id == id)
                            {
                                item.buyFlag = 1;
                                break;
                            }
                        }

                        // The success tip is shown even when no entry matched.
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "购买成功", false));
                    }
                    break;
                case -1: //失败
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求失败。", Color.red));
                    }
                    break;
                case -2: //服务器错误
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误。", Color.red));
                    }
                    break;
                case -3: //没有足够的金币
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "代币不足。", Color.red));
                    }
                    break;
                case -4: //背包已满
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "背包已满。", Color.red));
                    }
                    break;
                case -5: //物品已过期
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "物品已过期。", Color.red));
                    }
                    break;
            }
        }
    }
}

/// <summary>
/// One shop entry parsed by Refresh; showFlag decides which list it joins, and BuyItem sets buyFlag
/// to 1 when the entry is bought.
/// </summary>
public class ShopItem
{
    public int id;
    public int itemId;
    public short count;
    public string strName;
    public string icon;
    /// <summary>
    /// Texture loaded from icon at 60 by 60 during parsing.
    /// </summary>
    public Texture2D propsTexture;
    public byte quality;
    public byte showFlag;
    public byte buyFlag;
    public byte costType;
    public int costCount;
}
