namespace ACS_Parking.Commons
{
    /// <summary>
    /// 运行参数（相机、双相机、抓拍、等待时间等）
    /// </summary>
    public static class ModelInfo
    {
        /// <summary>
        /// 同一相机两次识别的最小间隔（秒），间隔内的识别不处理
        /// </summary>
        public static int CameraResultTimeInterval = 2;

        /// <summary>
        /// 双相机：等待同一车辆另一相机识别结果的超时时间（毫秒）
        /// </summary>
        public static int DoubleCamera_SameCarTimeOut = 1000;

        /// <summary>
        /// 双相机：已处理车辆后，另一相机相同车牌（或无车牌）的识别在此时间（毫秒）内视为同一辆车
        /// </summary>
        public static int DoubleCamera_DiffCarTime = 3000;

        /// <summary>
        /// 是否启用自动抓拍
        /// </summary>
        public static bool AutoSnapShot = false;

        /// <summary>
        /// 自动抓拍间隔（毫秒）
        /// </summary>
        public static int AutoSnapShotTime = 5000;

        /// <summary>
        /// 自动抓拍的入口相机IP
        /// </summary>
        public static string InCaremaIp = "";

        /// <summary>
        /// 自动抓拍的出口相机IP
        /// </summary>
        public static string OutCaremaIp = "";

        /// <summary>
        /// 车牌屏未缴费金额显示时间（秒）
        /// </summary>
        public static int CarCodeLedShowTime = 10;

        /// <summary>
        /// 等待无感支付结果的时间（毫秒）
        /// </summary>
        public static int WaitNonSecretPayInterval = 5000;

        /// <summary>
        /// 长期车有效期剩余天数提醒阈值（天），与ConfigInfo.LongUserValidReminder为同一参数
        /// </summary>
        public static int LongUserValidReminder
        {
            get { return ConfigInfo.LongUserValidReminder; }
            set { ConfigInfo.LongUserValidReminder = value; }
        }
    }
}
