// 替身（stand-in）：服务端推送给客户端的优财后付费提示消息
namespace ACS_SocketLib
{
    /// <summary>
    /// 优财后付费提示
    /// </summary>
    public class YouCaiPayAfterMessageToClient
    {
        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarCode { get; set; }

        /// <summary>
        /// 通道编号
        /// </summary>
        public int ChannelId { get; set; }

        /// <summary>
        /// 提示内容
        /// </summary>
        public string Message { get; set; }
    }
}
