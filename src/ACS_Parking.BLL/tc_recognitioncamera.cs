/*
 * Reads recognition camera rows: GetModelList hands the caller's filter to BllHelper.SelectSql for
 * the tc_recognitioncamera table, and DbHelperMySQL maps each returned row to a model.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 识别相机信息业务类
    /// </summary>
    public class tc_recognitioncamera
    {
        /// <summary>
        /// 按条件获取识别相机信息列表
        /// </summary>
        public List<ACS_Parking.Model.tc_recognitioncamera> GetModelList(string strWhere)
        {
            return DbHelperMySQL.GetList<ACS_Parking.Model.tc_recognitioncamera>(BllHelper.SelectSql("tc_recognitioncamera", strWhere));
        }
    }
}
