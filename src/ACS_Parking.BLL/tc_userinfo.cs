/*
 * Looks up long-term users in tc_userinfo by card serial or by plate. When several rows share a
 * serial or plate, the lowest RecordID is the one returned or read.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 长期用户信息业务类
    /// </summary>
    public class tc_userinfo
    {
        /// <summary>
        /// 根据卡号获取长期用户
        /// </summary>
        public ACS_Parking.Model.tc_userinfo GetModelBySerial(string Serial)
        {
            return DbHelperMySQL.GetModel<ACS_Parking.Model.tc_userinfo>("select * from tc_userinfo where Serial=@Serial order by RecordID limit 1", BllHelper.Param("@Serial", Serial));
        }

        /// <summary>
        /// 根据车牌获取长期用户
        /// </summary>
        public ACS_Parking.Model.tc_userinfo GetModelByCarCode(string CarCode)
        {
            return DbHelperMySQL.GetModel<ACS_Parking.Model.tc_userinfo>("select * from tc_userinfo where CarCode=@CarCode order by RecordID limit 1", BllHelper.Param("@CarCode", CarCode));
        }

        /// <summary>
        /// 车牌是否为长期用户
        /// </summary>
        public bool IsLongUserByCarCode(string CarCode)
        {
            // Counts rows instead of loading one, so any match, even several, gives true.
            return Convert.ToInt32(DbHelperMySQL.GetSingle("select count(*) from tc_userinfo where CarCode=@CarCode", BllHelper.Param("@CarCode", CarCode))) > 0;
        }

        /// <summary>
        /// 根据卡号获取卡片类型（1远距离卡），没有时返回0
        /// </summary>
        public int Get_CardType(string Serial)
        {
            object obj = DbHelperMySQL.GetSingle("select CardType from tc_userinfo where Serial=@Serial order by RecordID limit 1", BllHelper.Param("@Serial", Serial));
            // A serial with no row gives 0, which callers cannot tell apart from a stored CardType
            // of 0.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }
    }
}
