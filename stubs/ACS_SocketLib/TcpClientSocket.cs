// 替身（stand-in）：服务端的客户端连接表（服务器版向客户端推送消息），替身中没有客户端连接
using System;
using System.Net.Sockets;
using Util;

namespace ACS_SocketLib
{
    /// <summary>
    /// 客户端连接（替身）
    /// </summary>
    public static class TcpClientSocket
    {
        /// <summary>
        /// 已连接的客户端
        /// </summary>
        public static readonly ClientSocketList ClientSize = new ClientSocketList();
    }

    /// <summary>
    /// 已连接的客户端列表（替身：无客户端）
    /// </summary>
    public class ClientSocketList
    {
        /// <summary>
        /// 找到第一个处于指定状态且满足条件的客户端并对其执行操作
        /// </summary>
        /// <param name="state">客户端状态（SocketState）</param>
        /// <param name="match">条件</param>
        /// <param name="action">操作</param>
        /// <returns>是否找到客户端</returns>
        public bool FindFirstReceiveSocketByItem(int state, Func<ClientSocketItem, int, bool> match, Action<ClientSocketItem> action)
        {
            LogFile.WriteLogMessage("【服务端】没有处于状态" + state + "的客户端连接，消息未推送");
            return false;
        }
    }

    /// <summary>
    /// 一个客户端连接
    /// </summary>
    public class ClientSocketItem
    {
        /// <summary>
        /// 客户端Socket
        /// </summary>
        public Socket Client { get; set; }

        /// <summary>
        /// 客户端状态
        /// </summary>
        public int State { get; set; }
    }
}
