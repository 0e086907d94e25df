using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 相机通道视图（识别相机关联通道）
    /// </summary>
    [Serializable]
    public class view_camerabychannel
    {
        /// <summary>
        /// 相机编号
        /// </summary>
        public int CameraID { get; set; }

        /// <summary>
        /// 相机名称
        /// </summary>
        public string CameraName { get; set; }

        /// <summary>
        /// 相机IP
        /// </summary>
        public string CameraIP { get; set; }

        /// <summary>
        /// 相机厂商：1大华，2新识别，3E系列
        /// </summary>
        public int CameraBrandType { get; set; }

        /// <summary>
        /// 相机类型：1无人值守
        /// </summary>
        public int CameraType { get; set; }

        /// <summary>
        /// 辅助相机
        /// </summary>
        public int IsAuxiliaryCameras { get; set; }

        /// <summary>
        /// 是否启用辅助相机
        /// </summary>
        public int IsUseAuxiliaryCameras { get; set; }

        /// <summary>
        /// 通道编号
        /// </summary>
        public int ChannelID { get; set; }

        /// <summary>
        /// 通道名称
        /// </summary>
        public string ChannelName { get; set; }

        /// <summary>
        /// 通道类型
        /// </summary>
        public int ChannelType { get; set; }

        /// <summary>
        /// 进出口：0进口，1出口
        /// </summary>
        public int InOrOut { get; set; }

        /// <summary>
        /// 所属区域编号
        /// </summary>
        public int? ParkingLotID { get; set; }

        /// <summary>
        /// 通道临时车收费规则
        /// </summary>
        public int ChargeRuleID { get; set; }

        /// <summary>
        /// 是否禁止场内车辆重复进场
        /// </summary>
        public bool IsRepeatInOut { get; set; }

        /// <summary>
        /// 辅助通道进出：0辅助进口，1辅助出口，-1非辅助通道
        /// </summary>
        public int AuxiliaryChannelInOrOut { get; set; }
    }
}
