using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 票箱（岗亭设备）信息
    /// </summary>
    [Serializable]
    public class pb_station
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 票箱编号
        /// </summary>
        public string StationNo { get; set; }

        /// <summary>
        /// 票箱类型：D/B/E票箱，Y为ETC盒子
        /// </summary>
        public string StationType { get; set; }

        /// <summary>
        /// 票箱IP
        /// </summary>
        public string StationIp { get; set; }

        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// 票箱服务IP
        /// </summary>
        public string ServerIp { get; set; }

        /// <summary>
        /// 所属通道
        /// </summary>
        public int ChannelID { get; set; }
    }
}
