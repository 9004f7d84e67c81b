/*
 * Declares contracts only, with no logic: GUI windows with an init, open, draw and close cycle;
 * menu, dialog, number-pad and text-input callbacks; scene objects driven by sync state;
 * behaviour-tree function dispatch; mail operations; and one listener for network, login and
 * server-selection events. Concrete classes elsewhere implement these interfaces and are called
 * through them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Both members take the same int type, so one implementer can produce and consume several kinds of
/// Message by switching on it.
/// </summary>
public interface IGUIMessage
{
	Message SendMessage(int type);
	void ReadMessage(int type, Message msg);
}


public interface IMenuItem
{
	void Call(int type);
}

public interface IGUI
{
	void Init();
	void Open();
	void Close();
	void Action();
    void Draw();

    int CurrentClickButton();
    void DrawHintBox(Rect targetposition, bool showme, HintType type);
    GuiData GetGUIData();
    void GUIEvent(int eventType);

    //设置是否获取屏幕点击事件，当控件被点操作时候弹出提示窗口等
    void SetFoucs(bool ok);

    // The window id NetworkReqGUI draws its overlay with.
    enum EnumGUIType
    {
        GUINetworkReq = 999999,
    }
}


public interface IMonoBehaviour
{
	void MessageControl(SyncState ss);
	BaseObject GetData();
	void SetSelected(bool select);

    void HandlerEvent(int event_type, IMonoBehaviour sender);
}

public interface IBTCallFunction
{
	/// <summary>
	/// The implementer picks the work to run on obj from type and the calling node, then returns
	/// its outcome as a bool.
	/// </summary>
	bool CallFunction(MilitaryState obj, int type, BTNode node);
}

public interface IEventBehaviour
{
    void InitData(BornSync born);

    void ChangeState(byte state);
}

public interface IMailManager
{
    int LoadingMailPage { get; }
    List<Mail> RecvMailList { get; }
    Dictionary<long, Mail> MailCache { get; }
    int NewMailCount { get; }
    int RecvMailCount { get; }
    int MailCountPerPage { get; }

    void Reset();
    void ClearCache();
    /// <summary>
    /// Each mail operation takes an isReq flag, and reMsg defaults to null, so a call with only the
    /// flag and its arguments is valid.
    /// </summary>
    void PostMail(bool isReq, Mail mail, Message reMsg = null);
    void GetMailCount(bool isReq, Message reMsg = null);
    void GetMailList(bool isReq, short page, Message reMsg = null);
    void GetMailContent(bool isReq, long mailID, Message reMsg = null);
    void PickAttachMent(bool isReq, long mailID, Message reMsg = null);
    void DelMail(bool isReq, long[] mailIDs, Message reMsg = null);
    void CheckMailAttach(Mail mail);

	void SendFeedback(bool isReq, short feedback_type, string content, Message reMsg = null);
}

public interface IProgressEvent
{
	void Complete();
}

public interface INumPadEvent
{
    /// <summary>
    /// These two methods return the range that ProcessOK's inputNum is expected to fall within.
    /// </summary>
    int CalculationMax();

    int CalculationMin();

    void ProcessOK(int inputNum);

    void ProcessCancel();
}

public interface IGUIEvent
{
	void ProcessOK();

	void ProcessCancel();
}

public interface IGUIInputEvent
{
    void ProcessInput(string str);
}

public interface IMessageEvent
{
    void OnMessage(int type, Message msg);

    //网络事件
    void OnConnected(bool ok);       //网络连接是否成功
    void OnDisconnected();           //逻辑网络被断开
    void OnSocketError(int type);    //网络断开错误通知
    /// <summary>
    /// Unlike the other network callbacks, this one and OnLoginActive return a bool to their
    /// caller.
    /// </summary>
    bool OnNetworkError();           //网络连接错误
    void OnReconnect(bool ok);       //网络是否重连成功

    //登录事件处理
    void OnRegister(Message msg);    //账号注册返回
    void OnLogin(int state);         //登录状态改变回调
    void OnLoginOut(int result);     //注销返回
    bool OnLoginActive(int state);   //登录延时响应
    void OnFindPassword(Message msg);//找回密码结果
    void OnModifyPassword(Message msg);//修改密码结果

    //竞服事件处理
    void OnSelectServer(Message msg);//选服返回
    void OnServerList(ServerInfo[] serverInfo, int lastServer, string phone, string email);  //网站服务器
    void OnChannelServer(string id); //渠道ID
	void OnSendFirstMsg(string ip, int port);
}

//游戏显示的时候，武器的加载问题，需要特殊指导
public interface IWeaponEvent
{
    bool OnSetWeapon(GameObject weapon, BornSync born);
}
