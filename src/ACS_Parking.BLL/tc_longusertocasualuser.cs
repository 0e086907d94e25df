/*
 * Adds, looks up, tests and deletes the records made when a long-term car is switched to a
 * temporary car. A record is keyed by plate and entry time, and the entry time is always trimmed
 * to whole seconds.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 一位多车长期车转临时车切换记录业务类
    /// </summary>
    public class tc_longusertocasualuser
    {
        /// <summary>
        /// 新增切换记录，返回编号
        /// </summary>
        public int Add(ACS_Parking.Model.tc_longusertocasualuser model)
        {
            // Returns whatever Add returns for the ID column.
            return DbHelperMySQL.Add(model, "tc_longusertocasualuser", "ID");
        }

        /// <summary>
        /// 根据场内车牌和进场时间获取最近的切换记录
        /// </summary>
        public ACS_Parking.Model.tc_longusertocasualuser GetModeByCarCodeInTime(string CarCode, DateTime InTime)
        {
            // When several records match, the newest by ID is returned.
            return DbHelperMySQL.GetModel<ACS_Parking.Model.tc_longusertocasualuser>(
                "select * from tc_longusertocasualuser where CarCode=@CarCode and InTime=@InTime order by ID desc limit 1",
                BllHelper.Param("@CarCode", CarCode), BllHelper.TimeParam("@InTime", InTime));
        }

        /// <summary>
        /// 场内车牌本次停车（进场时间）是否有切换记录
        /// </summary>
        public bool Is_ExistByCarCode(string CarCode, DateTime InTime)
        {
            // True when at least one record matches the plate and the entry time trimmed to whole
            // seconds.
            return Convert.ToInt32(DbHelperMySQL.GetSingle("select count(*) from tc_longusertocasualuser where CarCode=@CarCode and InTime=@InTime",
                BllHelper.Param("@CarCode", CarCode), BllHelper.TimeParam("@InTime", InTime))) > 0;
        }

        /// <summary>
        /// 删除场内车牌本次停车（进场时间）的切换记录
        /// </summary>
        public bool DeleteByCarCodeInTime(string CarCode, DateTime InTime)
        {
            return DbHelperMySQL.ExecuteSql("delete from tc_longusertocasualuser where CarCode=@CarCode and InTime=@InTime",
                BllHelper.Param("@CarCode", CarCode), BllHelper.TimeParam("@InTime", InTime)) > 0;
        }
    }
}
