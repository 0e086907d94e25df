using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 辅通道进出记录业务类
    /// </summary>
    public class tc_auxiliarychannelinoutrecord
    {
        /// <summary>
        /// 新增辅通道进出记录，返回编号
        /// </summary>
        public int Add(ACS_Parking.Model.tc_auxiliarychannelinoutrecord model)
        {
            return DbHelperMySQL.Add(model, "tc_auxiliarychannelinoutrecord", "RecordID");
        }
    }
}
