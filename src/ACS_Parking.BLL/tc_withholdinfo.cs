/*
 * Reads and clears withholding account rows in tc_withholdinfo, keyed by plate. The lookup takes
 * the row with the highest ID, and the check counts rows that qualify for password-free payment.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 代扣（无感支付）账户信息业务类
    /// </summary>
    public class tc_withholdinfo
    {
        /// <summary>
        /// 根据车牌获取代扣账户
        /// </summary>
        public ACS_Parking.Model.tc_withholdinfo GetModelByCarCode(string CarCode)
        {
            return DbHelperMySQL.GetModel<ACS_Parking.Model.tc_withholdinfo>("select * from tc_withholdinfo where CarCode=@CarCode order by ID desc limit 1",
                BllHelper.Param("@CarCode", CarCode));
        }

        /// <summary>
        /// 车辆是否为默认免密支付车（账户开启、默认免密且进场时仍在有效期）
        /// </summary>
        public bool IsNonSecretPay(string CarCode, DateTime InTime)
        {
            // All three conditions must hold on one row: IsNonSecretPay 1, act '1', and EndTime
            // not before the entry time. An account ending at 09:00 fails for an entry at 10:00.
            return Convert.ToInt32(DbHelperMySQL.GetSingle(
                "select count(*) from tc_withholdinfo where CarCode=@CarCode and IsNonSecretPay=1 and act='1' and EndTime>=@InTime",
                BllHelper.Param("@CarCode", CarCode), BllHelper.Param("@InTime", InTime))) > 0;
        }

        /// <summary>
        /// 车辆出场后删除其代扣信息
        /// </summary>
        public bool Delete(string CarCode)
        {
            // Removes every row of the plate.
            return DbHelperMySQL.ExecuteSql("delete from tc_withholdinfo where CarCode=@CarCode", BllHelper.Param("@CarCode", CarCode)) > 0;
        }
    }
}
