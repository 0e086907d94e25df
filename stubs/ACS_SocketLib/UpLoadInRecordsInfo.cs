// 替身（stand-in）：上传手机平台的进出场记录报文
namespace ACS_SocketLib
{
    /// <summary>
    /// 上传手机平台的进出场记录
    /// </summary>
    public class UpLoadInRecordsInfo
    {
        /// <summary>
        /// 记录编号
        /// </summary>
        public string record_id { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        public string inTime { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string licensePlateNumber { get; set; }

        /// <summary>
        /// 图片
        /// </summary>
        public string imgName { get; set; }

        /// <summary>
        /// 0 进场，1 出场
        /// </summary>
        public string key { get; set; }
    }
}
