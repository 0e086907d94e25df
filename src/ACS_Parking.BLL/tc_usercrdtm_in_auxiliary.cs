using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 内场（辅通道）场内记录业务类
    /// </summary>
    public class tc_usercrdtm_in_auxiliary
    {
        /// <summary>
        /// 按条件获取内场场内记录列表
        /// </summary>
        public List<ACS_Parking.Model.tc_usercrdtm_in_auxiliary> GetModelList(string strWhere)
        {
            return DbHelperMySQL.GetList<ACS_Parking.Model.tc_usercrdtm_in_auxiliary>(BllHelper.SelectSql("tc_usercrdtm_in_auxiliary", strWhere));
        }

        /// <summary>
        /// 新增内场场内记录，返回编号
        /// </summary>
        public int Add(ACS_Parking.Model.tc_usercrdtm_in_auxiliary model)
        {
            return DbHelperMySQL.Add(model, "tc_usercrdtm_in_auxiliary", "RrecordID");
        }

        /// <summary>
        /// 根据车牌获取最近一条内场场内记录
        /// </summary>
        public ACS_Parking.Model.tc_usercrdtm_in_auxiliary GetModelByCarCode(string CarCode)
        {
            return DbHelperMySQL.GetModel<ACS_Parking.Model.tc_usercrdtm_in_auxiliary>(
                "select * from tc_usercrdtm_in_auxiliary where CarCode=@CarCode order by Crdtm desc, RrecordID desc limit 1", BllHelper.Param("@CarCode", CarCode));
        }

        /// <summary>
        /// 删除内场场内记录
        /// </summary>
        public bool Delete(int RrecordID)
        {
            return DbHelperMySQL.ExecuteSql("delete from tc_usercrdtm_in_auxiliary where RrecordID=@RrecordID", BllHelper.Param("@RrecordID", RrecordID)) > 0;
        }

        /// <summary>
        /// 删除车牌的全部内场场内记录
        /// </summary>
        public bool DeleteByCarCode(string CarCode)
        {
            return DbHelperMySQL.ExecuteSql("delete from tc_usercrdtm_in_auxiliary where CarCode=@CarCode", BllHelper.Param("@CarCode", CarCode)) > 0;
        }
    }
}
