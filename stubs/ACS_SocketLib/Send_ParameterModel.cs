// 替身（stand-in）：服务端推送给客户端的消息参数
namespace ACS_SocketLib
{
    /// <summary>
    /// 消息参数
    /// </summary>
    public class Send_ParameterModel
    {
        /// <summary>
        /// 参数对象
        /// </summary>
        public object Parameter { get; set; }

        /// <summary>
        /// 参数类型名
        /// </summary>
        public string ParameterType { get; set; }
    }
}
