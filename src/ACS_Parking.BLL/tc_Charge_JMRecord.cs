/*
 * Inserts a reduction record; true when the insert returns a positive value.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 减免记录业务类
    /// </summary>
    public class tc_Charge_JMRecord
    {
        /// <summary>
        /// 新增减免记录
        /// </summary>
        public bool Add(ACS_Parking.Model.tc_Charge_JMRecord model)
        {
            return DbHelperMySQL.Add(model, "tc_Charge_JMRecord", "ID") > 0;
        }
    }
}
