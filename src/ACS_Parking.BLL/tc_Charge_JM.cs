/*
 * Reads one reduction rule by its reduction kind.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 减免规则业务类
    /// </summary>
    public class tc_Charge_JM
    {
        /// <summary>
        /// 根据减免种类获取减免规则（6白名单，7公检法）
        /// </summary>
        public ACS_Parking.Model.tc_Charge_JM GetModelByJMKind(int JMKind)
        {
            // When several rules share the kind, the lowest ID is returned.
            return DbHelperMySQL.GetModel<ACS_Parking.Model.tc_Charge_JM>("select * from tc_Charge_JM where JMKind=@JMKind order by ID limit 1",
                BllHelper.Param("@JMKind", JMKind));
        }
    }
}
