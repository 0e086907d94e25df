using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 识别相机信息
    /// </summary>
    [Serializable]
    public class tc_recognitioncamera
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
        /// 相机类型：1无人值守，其他有人值守
        /// </summary>
        public int CameraType { get; set; }

        /// <summary>
        /// 所属通道编号
        /// </summary>
        public int ChannelID { get; set; }

        /// <summary>
        /// 辅助相机：1、2为辅助相机，0不是
        /// </summary>
        public int IsAuxiliaryCameras { get; set; }

        /// <summary>
        /// 是否启用辅助相机：1启用
        /// </summary>
        public int IsUseAuxiliaryCameras { get; set; }
    }
}
