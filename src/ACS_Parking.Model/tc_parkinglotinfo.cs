using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 停车场区域信息（车位数、余位数）
    /// </summary>
    [Serializable]
    public class tc_parkinglotinfo
    {
        /// <summary>
        /// 区域编号
        /// </summary>
        public int RecordId { get; set; }

        /// <summary>
        /// 区域名称
        /// </summary>
        public string ParkingLotName { get; set; }

        /// <summary>
        /// 区域描述（如“地面”）
        /// </summary>
        public string ParkingLotDesc { get; set; }

        /// <summary>
        /// 上级区域编号，0为主场
        /// </summary>
        public int ParentId { get; set; }

        /// <summary>
        /// 总车位数
        /// </summary>
        public int CountCw { get; set; }

        /// <summary>
        /// 已停车位数
        /// </summary>
        public int StopCw { get; set; }

        /// <summary>
        /// 余位数
        /// </summary>
        public int PrepCw { get; set; }

        /// <summary>
        /// 区域编号（同RecordId）
        /// </summary>
        public int ID { get { return RecordId; } }

        /// <summary>
        /// 区域编号（同RecordId）
        /// </summary>
        public int ParkingLotID { get { return RecordId; } }
    }
}
