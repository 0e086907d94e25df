/*
 * Checks whether a Youcai charge row exists for a plate and entry time, parsing the entry time
 * text first.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 优财平台收费信息业务类
    /// </summary>
    public class tc_youcaichargeinfo
    {
        /// <summary>
        /// 本次停车是否有优财平台收费信息
        /// </summary>
        /// <param name="CarCode">车牌</param>
        /// <param name="InTime">进场时间（当前区域格式的时间字符串）</param>
        public bool IsExisByCarCodeInTime(string CarCode, string InTime)
        {
            DateTime inTime;
            // Unparseable or null text returns false without querying. Parsing follows the current
            // culture's date formats.
            if (!DateTime.TryParse(InTime, out inTime))
                return false;
            return Convert.ToInt32(DbHelperMySQL.GetSingle("select count(*) from tc_youcaichargeinfo where CarCode=@CarCode and InTime=@InTime",
                BllHelper.Param("@CarCode", CarCode), BllHelper.TimeParam("@InTime", inTime))) > 0;
        }
    }
}
