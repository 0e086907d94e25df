// 替身（stand-in）：上海停车数据平台直传，只记录上传内容
using Util;

namespace ACS_SocketLib
{
    /// <summary>
    /// 上海数据平台直传（替身）
    /// </summary>
    public class ClientUpLoadSHData
    {
        private readonly int messageId;
        private readonly string userFlag;
        private readonly string inOrOut;
        private readonly string passTime;
        private readonly string stopSeconds;
        private readonly string receivableAmount;
        private readonly string paidAmount;
        private readonly string payType;

        /// <summary>
        /// 构造上传数据
        /// </summary>
        /// <param name="messageId">消息编号</param>
        /// <param name="userFlag">用户标识（0 免费，1 临时）</param>
        /// <param name="inOrOut">0 进场，1 出场</param>
        /// <param name="passTime">通过时间</param>
        /// <param name="stopSeconds">停车时长（秒）</param>
        /// <param name="receivableAmount">应收金额</param>
        /// <param name="paidAmount">实收金额</param>
        /// <param name="payType">支付方式</param>
        public ClientUpLoadSHData(int messageId, string userFlag, string inOrOut, string passTime, string stopSeconds, string receivableAmount, string paidAmount, string payType)
        {
            this.messageId = messageId;
            this.userFlag = userFlag;
            this.inOrOut = inOrOut;
            this.passTime = passTime;
            this.stopSeconds = stopSeconds;
            this.receivableAmount = receivableAmount;
            this.paidAmount = paidAmount;
            this.payType = payType;
        }

        /// <summary>
        /// 上传进出场记录
        /// </summary>
        /// <returns>true：已上传</returns>
        public bool UpLoadInOutRecord()
        {
            // Only logs the fields; any inOrOut other than "1" is logged as an entry.
            LogFile.WriteLogMessage("【上海数据平台】上传" + (inOrOut == "1" ? "出场" : "进场") + "记录，消息编号：" + messageId + "，用户标识：" + userFlag
                + "，时间：" + passTime + "，停车时长（秒）：" + stopSeconds + "，应收：" + receivableAmount + "，实收：" + paidAmount + "，支付方式：" + payType);
            // Fixed true: callers never see a failed upload.
            return true;
        }
    }
}
