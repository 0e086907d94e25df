/*
 * Inserts an ETC payment record; true when the insert returns a positive value.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// ETC支付记录业务类
    /// </summary>
    public class tc_etcpay
    {
        /// <summary>
        /// 新增ETC支付记录
        /// </summary>
        public bool Add(ACS_Parking.Model.tc_etcpay model)
        {
            return DbHelperMySQL.Add(model, "tc_etcpay", "ID") > 0;
        }
    }
}
