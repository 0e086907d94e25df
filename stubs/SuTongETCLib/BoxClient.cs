// 替身（stand-in）：苏通ETC盒子（ETC扣费终端）客户端，扣费请求只记录日志；默认回答未支付，只有测试自己设置 NextResult 时才支付
using SuTongETCLib.Box.DTO.Request;
using SuTongETCLib.Box.DTO.Response;
using Util;

namespace SuTongETCLib.Box
{
    /// <summary>
    /// ETC盒子客户端（替身）
    /// </summary>
    public class BoxClient
    {
        /// <summary>
        /// 下一次扣费的应答（由测试设置，用一次后清空；未设置时回答未支付）
        /// </summary>
        public static PayResponse NextResult;

        private readonly string ip;
        private readonly int port;

        /// <summary>
        /// 创建ETC盒子客户端
        /// </summary>
        /// <param name="ip">ETC盒子IP</param>
        /// <param name="port">ETC盒子端口</param>
        public BoxClient(string ip, int port)
        {
            this.ip = ip;
            this.port = port;
        }

        /// <summary>
        /// 发送扣费请求
        /// </summary>
        /// <param name="request">扣费请求</param>
        /// <param name="timeOut">超时（毫秒）</param>
        /// <returns>扣费应答</returns>
        public PayResponse Execute(PayRequest request, int timeOut)
        {
            LogFile.WriteLogMessage("【ETC盒子】" + ip + ":" + port + " 扣费请求：" + JSONConvert.GetJson(request) + "，超时：" + timeOut + "毫秒");
            PayResponse response = System.Threading.Interlocked.Exchange(ref NextResult, null);
            if (response == null)
                response = new PayResponse { isSuccess = false, remark = "未支付" };
            LogFile.WriteLogMessage("【ETC盒子】" + ip + ":" + port + " 扣费应答：" + (response.isSuccess ? "支付成功" : "未支付") + "，" + JSONConvert.GetJson(response));
            return response;
        }
    }
}
