using ACS_Parking.Model;

namespace ACS_Parking.Commons.CommonData
{
    /// <summary>
    /// 出场触发数据：无配置相机的出口（或缴费后）按场内记录触发出场
    /// </summary>
    public class TriggerCarCodeOutData
    {
        /// <summary>
        /// 出场触发后的发送方式
        /// </summary>
        public enum TriggerCarCodeOutMode
        {
            /// <summary>
            /// 正常触发，出场信息发送给客户端（机器人）
            /// </summary>
            normalTrigger = 0,
            /// <summary>
            /// 单独触发，不发送给客户端（机器人）
            /// </summary>
            aloneTrigger = 1,
            /// <summary>
            /// 触发并更换车牌（按场内车牌出场），发送换牌后的出场信息
            /// </summary>
            triggerChangeCarCode = 2
        }

        /// <summary>
        /// 要出场的场内记录
        /// </summary>
        public tc_usercrdtm_in modeltc_usercrdtm_in { get; set; }

        /// <summary>
        /// 出口触发记录上的车牌（须与通道最新触发记录一致）
        /// </summary>
        public string triggerCarCode { get; set; }

        /// <summary>
        /// 出口通道编号
        /// </summary>
        public int channelID { get; set; }

        /// <summary>
        /// 发送方式
        /// </summary>
        public TriggerCarCodeOutMode triggerCarCodeOutMode { get; set; }

        /// <summary>
        /// 处理结果：是否需要开闸
        /// </summary>
        public bool isNeedOpenGate { get; set; }
    }
}
