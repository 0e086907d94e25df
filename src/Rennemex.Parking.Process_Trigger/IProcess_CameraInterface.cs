/*
 * Declares the prompts a camera controller has to provide: confirming long-term user reservation
 * lists, reporting failed electronic payments, confirming automatic barrier opening, and looking
 * up third-party reduction type names for an exit record.
 */
using ACS_Parking.Model;
using System.Collections.Generic;

namespace Rennemex.Parking.Process_Trigger
{
    /// <summary>
    /// 由于摄像头控制后期准备直接传递字符串过来，所以原来某些类型入口是有区分的 所以这里定义摄像头控制器的接口
    /// </summary>
    public interface IProcess_CameraInterface
    {
        // 显示长期用户预约相关信息并且寻求确认
        bool ShowLongUserCrdtm_In(List<tc_usercrdtm_in> ListCrdtm_In);

        // 电子支付失败窗口
        bool ElectronicPayFailSure(OutUserinfo outUserinfo, string result);
        
        //自动开杆提示窗口
        bool AutoOpenSure(OutUserinfo outUserinfo);

        //获取第三方减免金额类型名称
        void GetReductionName(OutUserinfo outUserinfo);

        void WaitOneNonSecretResult(int flag,int  milliseconds);
    }
}
