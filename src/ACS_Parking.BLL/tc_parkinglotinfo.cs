/*
 * Reads parking areas by filter or by RecordId and writes an area back, including its total and
 * free space counts.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 停车场区域信息（车位数、余位数）业务类
    /// </summary>
    public class tc_parkinglotinfo
    {
        /// <summary>
        /// 按条件获取区域列表
        /// </summary>
        public List<ACS_Parking.Model.tc_parkinglotinfo> GetModelList(string strWhere)
        {
            return DbHelperMySQL.GetList<ACS_Parking.Model.tc_parkinglotinfo>(BllHelper.SelectSql("tc_parkinglotinfo", strWhere));
        }

        /// <summary>
        /// 根据区域编号获取区域
        /// </summary>
        public ACS_Parking.Model.tc_parkinglotinfo GetModel(int RecordId)
        {
            return DbHelperMySQL.GetModel<ACS_Parking.Model.tc_parkinglotinfo>("select * from tc_parkinglotinfo where RecordId=@RecordId", BllHelper.Param("@RecordId", RecordId));
        }

        /// <summary>
        /// 修改区域（车位数、余位数）
        /// </summary>
        public bool Update(ACS_Parking.Model.tc_parkinglotinfo model)
        {
            // Updates the row whose RecordId matches the model's RecordId.
            return DbHelperMySQL.Update(model, "tc_parkinglotinfo", "RecordId");
        }
    }
}
