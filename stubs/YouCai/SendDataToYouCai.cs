// 替身（stand-in）：优财停车记录平台的上传报文（Parking_UploadDataToYouCaiService）
using System;

namespace Parking_UploadDataToYouCaiService
{
    /// <summary>
    /// 上传优财平台的停车数据
    /// </summary>
    public class SendDataToYouCai
    {
        /// <summary>功能号</summary>
        public string FunctionNo { get; set; }
        /// <summary>流水号</summary>
        public string AcountNo { get; set; }
        /// <summary>车牌号</summary>
        public string CarCode { get; set; }
        /// <summary>进场时间</summary>
        public DateTime InTime { get; set; }
        /// <summary>出场时间</summary>
        public DateTime OutTime { get; set; }
        /// <summary>支付（减免）类型</summary>
        public string PayType { get; set; }
        /// <summary>实收金额（分）</summary>
        public int Amount { get; set; }
        /// <summary>图片路径</summary>
        public string ImagePath { get; set; }
        /// <summary>是否长期车</summary>
        public bool IsLongUser { get; set; }
    }
}
