// 替身（stand-in）：发给手机平台/服务端的车场余位报文
namespace ACS_SocketLib
{
    /// <summary>
    /// 车场余位信息
    /// </summary>
    public class ParkingNumberInfo
    {
        /// <summary>
        /// 空余车位数
        /// </summary>
        public int emptyNum { get; set; }
    }
}
