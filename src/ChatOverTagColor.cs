/// <summary>
/// 公告板文字颜色, 值即消息的公告板级别(ChatMessage.billBoardLevel)
/// </summary>
public enum ChatOverTagColor : byte
{
    WHITE = 1,      // <normal>
    YELLOW = 2,     // <service>
    RED = 3,        // <emergency>
}
