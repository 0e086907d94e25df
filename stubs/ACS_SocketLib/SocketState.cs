// 替身（stand-in）：服务端与客户端Socket消息的状态（消息类型）
namespace ACS_SocketLib
{
    /// <summary>
    /// Socket消息状态
    /// </summary>
    public enum SocketState
    {
        /// <summary>
        /// 中途后处理应答（优财后付费提示等推送给客户端）
        /// </summary>
        HalfWayThroughPostProcessingResponse = 30
    }
}
