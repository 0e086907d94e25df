// 替身（stand-in）：服务端推送给客户端的Socket消息，只记录推送内容
using System.Collections.Generic;
using System.Net.Sockets;
using Util;

namespace ACS_SocketLib
{
    /// <summary>
    /// 推送给客户端的消息（替身）
    /// </summary>
    public class Send_ClientMessage
    {
        /// <summary>
        /// 推送消息给客户端
        /// </summary>
        /// <param name="client">客户端Socket</param>
        /// <param name="state">消息状态（SocketState）</param>
        /// <param name="parameters">消息参数</param>
        /// <returns>true：已发送</returns>
        public bool SendMessage(Socket client, int state, List<Send_ParameterModel> parameters)
        {
            LogFile.WriteLogMessage("【客户端】推送消息，状态：" + state + "，内容：" + JSONConvert.GetJson(parameters));
            return true;
        }
    }
}
