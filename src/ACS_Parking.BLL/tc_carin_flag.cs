/*
 * Checks the arrears flag of a plate in tc_carin_flag and clears that flag once arrears are
 * collected, keeping rows that still mark a controlled car.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 车辆标识（欠费追缴、管制车辆）业务类
    /// </summary>
    public class tc_carin_flag
    {
        /// <summary>
        /// 车牌是否标识为欠费车辆
        /// </summary>
        public bool IsArrearsCar(string CarCode)
        {
            return Convert.ToInt32(DbHelperMySQL.GetSingle("select count(*) from tc_carin_flag where CarCode=@CarCode and IsArrearsCar=1",
                BllHelper.Param("@CarCode", CarCode))) > 0;
        }

        /// <summary>
        /// 追缴后清除车辆的欠费标识（无其他标识的记录删除）
        /// </summary>
        public bool DeleteArrearsByCarCode(string CarCode)
        {
            // Deletes first the rows that carry only the arrears flag. The update then clears the
            // flag on the remaining rows, which are also control rows. True if either statement
            // touched a row.
            int count = DbHelperMySQL.ExecuteSql("delete from tc_carin_flag where CarCode=@CarCode and IsArrearsCar=1 and IsControlCar=0", BllHelper.Param("@CarCode", CarCode));
            count += DbHelperMySQL.ExecuteSql("update tc_carin_flag set IsArrearsCar=0 where CarCode=@CarCode and IsArrearsCar=1", BllHelper.Param("@CarCode", CarCode));
            return count > 0;
        }
    }
}
