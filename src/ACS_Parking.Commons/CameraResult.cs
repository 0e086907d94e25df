using System;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 相机识别结果（相机SDK识别完成、手控盒开闸抓拍、二次触发等生成）
    /// </summary>
    public class CameraResult
    {
        public CameraResult()
        {
            EventDt = DateTime.Now;
        }

        /// <summary>
        /// 相机编号
        /// </summary>
        public string cameraID { get; set; } = string.Empty;

        /// <summary>
        /// 相机IP
        /// </summary>
        public string cameraip { get; set; } = string.Empty;

        /// <summary>
        /// 通道编号
        /// </summary>
        public int channelid { get; set; }

        /// <summary>
        /// 进出场状态 0：进场；1：出场
        /// </summary>
        public int Direction { get; set; }

        /// <summary>
        /// 车牌号码（无牌车为“无车牌”）
        /// </summary>
        public string pateno { get; set; } = string.Empty;

        /// <summary>
        /// 第二车牌（双相机或二次识别的车牌）
        /// </summary>
        public string secondCarCode { get; set; } = string.Empty;

        /// <summary>
        /// 识别图片全路径
        /// </summary>
        public string imagePath { get; set; } = string.Empty;

        /// <summary>
        /// 图片所在目录
        /// </summary>
        public string FilePath { get; set; } = string.Empty;

        /// <summary>
        /// 图片文件名
        /// </summary>
        public string imgName { get; set; } = string.Empty;

        /// <summary>
        /// 识车时间
        /// </summary>
        public DateTime EventDt { get; set; }

        /// <summary>
        /// 相机厂商 D：大华；B：新识别；E：E系列
        /// </summary>
        public char CameraBrand { get; set; } = 'D';

        /// <summary>
        /// 停车场（区域）ID
        /// </summary>
        public int ParkingLotID { get; set; }

        /// <summary>
        /// 车辆品牌名称
        /// </summary>
        public string CarBrand { get; set; } = string.Empty;

        /// <summary>
        /// 车辆特征码（品牌编码）
        /// </summary>
        public string FeaturesCode { get; set; } = string.Empty;

        /// <summary>
        /// 车牌颜色
        /// </summary>
        public string Plate_Color { get; set; } = string.Empty;

        /// <summary>
        /// 车身颜色
        /// </summary>
        public string CarColor { get; set; } = string.Empty;

        /// <summary>
        /// 车辆类型
        /// </summary>
        public int CarType { get; set; }

        /// <summary>
        /// 识别可信度
        /// </summary>
        public string Reliability { get; set; } = string.Empty;

        /// <summary>
        /// 是否待放行表中的车辆（手动放行的等待车辆不再判断车位和重复识别）
        /// </summary>
        public bool IsExistsTempCarWait { get; set; }
    }
}
