using ACS_Parking.BLL;
using ACS_Parking.Commons;
using ACS_Parking.Commons.CommonClass;
using ACS_Parking.Commons.CommonData;
using ACS_Parking.Commons.CommonInterface;
using ACS_Parking.Commons.SerialPortCommon;
using ACS_Parking.Commons.ShiTone;
using ACS_Parking.Commons.VideoRecognition;
using ACS_Parking.Commons.WebSocker;
using ACS_Parking.DAL;
using ACS_Parking.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Timers;
namespace Rennemex.Parking.Process_Trigger
{
    public partial class Process_Camera : ICoreControl
    {
        private bool isInstancedByClient;
        public int IsHavePic = 0;
        public string Out_FeaturesCode = "";
        public int CameraBrandType = 1;
        public ConcurrentDictionary<string, CameraResult> DicResultInfo;
        public static List<view_camerabychannel> LstCamera;
        public static IProcess_CameraInterface Process_CameraInterface;
        private ACS_Parking.BLL.view_deptuser bllview_deptuser = new ACS_Parking.BLL.view_deptuser();
        private ACS_Parking.BLL.pb_similarcarcode BLL_similarcarcode = new ACS_Parking.BLL.pb_similarcarcode();
        public static event Process_Camera.BaseOutUserinfodelegate ChargedAlterEvent;
        public static event Process_Camera.Bind_InNoCarCodeListdelegate Bind_InNoCarCodeListEvent;
        public static event Process_Camera.CancelCortoldelegate CancelCortolEvent;
        public static event Process_Camera.Bind_InOutListdelegate Bind_InOutListEvent;
        public static event Process_Camera.AlertIndelegate AlertInEvent;
        public static event Process_Camera.AlertIndelegate AlertOutEvent;
        public static event Process_Camera.AlertIndelegate AlertWarnEvent;
        public static event Process_Camera.BindDridControlTempWaitInRecorddelegate BindDridControlTempWaitInRecordEvent;
        public static event Process_Camera.BindtxtCheckCarCodedelegate BindtxtCheckCarCodeEvent;
        public static event Process_Camera.BaseOutUserinfodelegate ShowOutUserinfoEvent;
        public static event Process_Camera.ShowInRecordListdelegate ShowInRecordListEvent;
        public static event Process_Camera.BaseOutUserinfodelegate InnerChargedAlerEvent;
        public static event Process_Camera.BaseOutUserinfodelegate ChargeReleaseAlerEvent;
        public static event Process_Camera.ShowMoneyByTicketdelegate ShowMoneyByTicketEvent;
        public static event Process_Camera.BaseOutUserinfodelegate NullCarCodeAlerEvent;
        public static event Process_Camera.BaseOutUserinfodelegate AlterNoInRecordEvent;
        public static event Process_Camera.BaseOutUserinfodelegate LongUserIsExpiredEvent;
        public static event Action<TriggerCarCodeInData> CarInEvent;
        public static event Action<CarChargeData> CarChargeEvent;
        public static event Process_Camera.ShowParkingNumberdelegate ShowParkingNumberEvent;
        public static event Process_Camera.BaseOutUserinfodelegate ShowCrdtmInImageEvent;
        public static event Action<Action<object>, object> BeginActionEvent;
        public Process_Camera(bool isInstancedByClient)
        {
            this.isInstancedByClient = isInstancedByClient;
            System.Timers.Timer timer = new System.Timers.Timer();
            timer.Interval = 3000.0;
            timer.Elapsed += new ElapsedEventHandler(this.timer_Elapsed);
            timer.Start();
        }
    }
}
