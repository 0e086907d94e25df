using System;

namespace ACS_Parking.Model
{
    /// <summary>
    /// 显示屏扩展信息（tc_ledinfo.ExtendJson 的JSON对象），未设置时均为启用
    /// </summary>
    [Serializable]
    public class tc_ledinfo_ObjectExtend
    {
        /// <summary>
        /// 是否作为车牌屏使用：1是
        /// </summary>
        public int UseCarCodeLed { get; set; } = 1;

        /// <summary>
        /// 是否作为余位屏使用：1是
        /// </summary>
        public int UseYuWeiLed { get; set; } = 1;
    }
}
