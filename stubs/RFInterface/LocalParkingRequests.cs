// 替身（stand-in）：停车场平台本地接口的请求报文（识别触发、进场前/后、出场前/后）
namespace RFInterfaceModel.LocalParkingData
{
    /// <summary>
    /// 识别触发
    /// </summary>
    public class TriggerRequest
    {
        /// <summary>车牌号</summary>
        public string carCode { get; set; }
        /// <summary>通道编号</summary>
        public string channelID { get; set; }
        /// <summary>通道名称</summary>
        public string channelName { get; set; }
        /// <summary>0 进，1 出</summary>
        public string inOrOut { get; set; }
        /// <summary>通过时间</summary>
        public string passTime { get; set; }
        /// <summary>图片路径</summary>
        public string imagePath { get; set; }
    }

    /// <summary>
    /// 进场前判断
    /// </summary>
    public class BeforeInRequest
    {
        /// <summary>车牌号</summary>
        public string carCode { get; set; }
        /// <summary>进场通道编号</summary>
        public string inChannelId { get; set; }
        /// <summary>0 进，1 出</summary>
        public string inOrOut { get; set; }
        /// <summary>进场时间</summary>
        public string inTime { get; set; }
        /// <summary>通过时间</summary>
        public string passTime { get; set; }
        /// <summary>进场记录GUID</summary>
        public string GUID { get; set; }
        /// <summary>图片路径</summary>
        public string imagePath { get; set; }
    }

    /// <summary>
    /// 进场后上传
    /// </summary>
    public class AfterInRequest : BeforeInRequest
    {
    }

    /// <summary>
    /// 出场前判断
    /// </summary>
    public class BeforeOutRequest
    {
        /// <summary>车牌号</summary>
        public string carCode { get; set; }
        /// <summary>出场通道编号</summary>
        public string outChannelId { get; set; }
        /// <summary>0 进，1 出</summary>
        public string inOrOut { get; set; }
        /// <summary>进场时间</summary>
        public string inTime { get; set; }
        /// <summary>通过时间</summary>
        public string passTime { get; set; }
        /// <summary>进场记录GUID</summary>
        public string GUID { get; set; }
        /// <summary>应收金额（分）</summary>
        public string chargeMoney { get; set; }
        /// <summary>实收金额（分）</summary>
        public string paidMoney { get; set; }
    }

    /// <summary>
    /// 出场后上传
    /// </summary>
    public class AfterOutRequest : BeforeOutRequest
    {
        /// <summary>出场图片路径</summary>
        public string imagePath { get; set; }
        /// <summary>收费类型</summary>
        public string chargeType { get; set; }
        /// <summary>收费来源</summary>
        public string chargeSourse { get; set; }
    }
}
