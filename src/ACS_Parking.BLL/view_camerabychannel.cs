/*
 * Lists rows of the camera-by-channel view: the caller's filter goes to BllHelper.SelectSql, and
 * DbHelperMySQL maps each row to a view_camerabychannel model.
 */
using System;
using System.Collections.Generic;
using ACS_Parking.DAL;

namespace ACS_Parking.BLL
{
    /// <summary>
    /// 相机通道视图业务类
    /// </summary>
    public class view_camerabychannel
    {
        /// <summary>
        /// 按条件获取相机通道视图列表
        /// </summary>
        public List<ACS_Parking.Model.view_camerabychannel> GetModelList(string strWhere)
        {
            return DbHelperMySQL.GetList<ACS_Parking.Model.view_camerabychannel>(BllHelper.SelectSql("view_camerabychannel", strWhere));
        }
    }
}
