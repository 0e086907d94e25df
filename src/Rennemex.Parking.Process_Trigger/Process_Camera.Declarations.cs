/*
 * Holds the shared state of a camera-processing class that implements ICoreControl. The state
 * includes business-logic and data objects, camera helpers, a static camera list and static events
 * through which results are reported to listeners. Most fields and every event are static, so all
 * instances share them. Each instance keeps only a few per-camera values and starts its own
 * repeating three-second timer. Two helpers are defined here: one decides whether a car's unpaid
 * fees should be pursued, the other logs a sound-wave prompt type.
 */
using ACS_Parking.BLL;
using ACS_Parking.Commons;
using ACS_Parking.Commons.CommonData;
using ACS_Parking.Commons.CommonInterface;
using ACS_Parking.Commons.VideoRecognition;
using ACS_Parking.DAL;
using ACS_Parking.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Timers;
using CommonData = ACS_Parking.Commons.CommonData;
using tc_usercrdtm = ACS_Parking.Model.tc_usercrdtm;
using tc_usercrdtm_in = ACS_Parking.Model.tc_usercrdtm_in;
using view_camerabychannel = ACS_Parking.Model.view_camerabychannel;
namespace Rennemex.Parking.Process_Trigger
{
    public partial class Process_Camera : ICoreControl
    {
        /// <summary>
        /// Set once from the constructor argument and not changed in this code.
        /// </summary>
        private bool isInstancedByClient;
        public int IsHavePic = 0;
        public string Out_FeaturesCode = "";
        public int CameraBrandType = 1;
        /// <summary>
        /// The constructor does not create this dictionary, so it stays null until something
        /// assigns it.
        /// </summary>
        public ConcurrentDictionary<string, CameraResult> DicResultInfo;
        /// <summary>
        /// Static, so every Process_Camera instance reads and writes the same camera list.
        /// </summary>
        public static List<view_camerabychannel> LstCamera;
        public static IProcess_CameraInterface Process_CameraInterface;
        private ACS_Parking.BLL.view_deptuser bllview_deptuser = new ACS_Parking.BLL.view_deptuser();
        private ACS_Parking.BLL.pb_similarcarcode BLL_similarcarcode = new ACS_Parking.BLL.pb_similarcarcode();
        /// <summary>
        /// This and the following static helpers are created once, when the type is first used, and
        /// are then shared by all instances and all timer callbacks.
        /// </summary>
        private static ValidationGateClass GateClass = new ValidationGateClass();
        private static ACS_Parking.BLL.tc_cartriggerrecords bll_Trigger = new ACS_Parking.BLL.tc_cartriggerrecords();
        private static ACS_Parking.BLL.tc_youcaichargeinfo bll_YouCaiCharge = new ACS_Parking.BLL.tc_youcaichargeinfo();
        private static ACS_Parking.BLL.tc_usercrdtm_in_auxiliary bll_auxiliary_in = new ACS_Parking.BLL.tc_usercrdtm_in_auxiliary();
        private static ACS_Parking.BLL.tc_channel bll_channel = new ACS_Parking.BLL.tc_channel();
        private static ACS_Parking.BLL.tc_usercrdtm_in bll_crdtmIn = new ACS_Parking.BLL.tc_usercrdtm_in();
        private static ACS_Parking.BLL.tc_usercrdtm_out bll_crdtmout = new ACS_Parking.BLL.tc_usercrdtm_out();
        private static ACS_Parking.BLL.tc_tempcarwaitinfo bll_tempcarwaitinfo = new ACS_Parking.BLL.tc_tempcarwaitinfo();
        private static ACS_Parking.BLL.tc_userinfo bll_user = new ACS_Parking.BLL.tc_userinfo();
        private static ACS_Parking.BLL.tc_usercrdtm bll_userCrdtm = new ACS_Parking.BLL.tc_usercrdtm();
        private static ACS_Parking.BLL.tc_withholdinfo bll_withhold = new ACS_Parking.BLL.tc_withholdinfo();
        private static ACS_Parking.BLL.tc_appointment bllappointment = new ACS_Parking.BLL.tc_appointment();
        private static ACS_Parking.BLL.tc_carin_flag blltc_carin_flag = new ACS_Parking.BLL.tc_carin_flag();
        private static ACS_Parking.BLL.tc_channelcontrol channelControlBll = new ACS_Parking.BLL.tc_channelcontrol();
        private static ACS_Parking.BLL.tc_chargerecordinfo chargeRecordInfoBll = new ACS_Parking.BLL.tc_chargerecordinfo();
        private static PakingVideo_ParkingCharge.ParkingChargeClass chargeClass = new PakingVideo_ParkingCharge.ParkingChargeClass();
        private static ACS_SocketLib.Send_ServiceMessage send = new ACS_SocketLib.Send_ServiceMessage();
        private static ACS_SocketLib.Send_TicketBoxTcpService send_TicketBoxTcpService = new ACS_SocketLib.Send_TicketBoxTcpService();
        private static Dahua_Camera camera_dahua = new Dahua_Camera();
        private static NewIdentify_Camera new_Camera = new NewIdentify_Camera();
        private static CameraE cameraE = new CameraE();
        /// <summary>
        /// A plain static Dictionary keyed by an int and shared by all instances.
        /// </summary>
        public static Dictionary<int, DoubleCamera> DicDoubleCamera = new Dictionary<int, DoubleCamera>();
        /// <summary>
        /// Static list with the same element type as the one passed to
        /// BindDridControlTempWaitInRecordEvent.
        /// </summary>
        public static List<InData> List_tempCarWaitInfo = new List<InData>();
        public delegate void BaseOutUserinfodelegate(OutUserinfo outUserinfo);
        /// <summary>
        /// Because of the out parameter, each handler must assign modelList. If several handlers
        /// are attached, the caller receives only the value set by the last one in the invocation
        /// list.
        /// </summary>
        public delegate void Bind_InNoCarCodeListdelegate(string CarCode, DateTime InTime, int ChannelID, out List<tc_usercrdtm> modelList);
        public delegate void CancelCortoldelegate(OutUserinfo outUserinfo);
        public delegate void Bind_InOutListdelegate(string CarCode, DateTime EventDt, int InOrOut, int ChannelID, CameraResult cameraResult);
        public delegate void AlertIndelegate(string system, string message);
        public delegate void BindDridControlTempWaitInRecorddelegate(List<InData> List_tempCarWaitInfo);
        public delegate void BindtxtCheckCarCodedelegate(string pateno);
        public delegate void ShowInRecordListdelegate(OutUserinfo outUserinfo, List<tc_usercrdtm_in> modelList);
        public delegate void ShowMoneyByTicketdelegate(OutUserinfo outUserinfo, SendLedDate ledNewDate);
        public delegate void ShowParkingNumberdelegate(int maxNum, int stopNum, int preNum);
        /// <summary>
        /// These events are static, so one subscription receives notifications from every instance.
        /// A raised event with no subscribers is null.
        /// </summary>
        public static event BaseOutUserinfodelegate ChargedAlterEvent;
        public static event Bind_InNoCarCodeListdelegate Bind_InNoCarCodeListEvent;
        public static event CancelCortoldelegate CancelCortolEvent;
        public static event Bind_InOutListdelegate Bind_InOutListEvent;
        public static event AlertIndelegate AlertInEvent;
        /// <summary>
        /// AlertIn, AlertOut and AlertWarn share one (system, message) signature and differ only in
        /// which event a listener attaches to.
        /// </summary>
        public static event AlertIndelegate AlertOutEvent;
        public static event AlertIndelegate AlertWarnEvent;
        public static event BindDridControlTempWaitInRecorddelegate BindDridControlTempWaitInRecordEvent;
        public static event BindtxtCheckCarCodedelegate BindtxtCheckCarCodeEvent;
        public static event BaseOutUserinfodelegate ShowOutUserinfoEvent;
        public static event ShowInRecordListdelegate ShowInRecordListEvent;
        public static event BaseOutUserinfodelegate InnerChargedAlerEvent;
        public static event BaseOutUserinfodelegate ChargeReleaseAlerEvent;
        public static event ShowMoneyByTicketdelegate ShowMoneyByTicketEvent;
        public static event BaseOutUserinfodelegate NullCarCodeAlerEvent;
        public static event BaseOutUserinfodelegate AlterNoInRecordEvent;
        public static event BaseOutUserinfodelegate LongUserIsExpiredEvent;
        public static event Action<TriggerCarCodeInData> CarInEvent;
        public static event Action<CarChargeData> CarChargeEvent;
        public static event ShowParkingNumberdelegate ShowParkingNumberEvent;
        public static event BaseOutUserinfodelegate ShowCrdtmInImageEvent;
        /// <summary>
        /// Carries an action together with the argument it should be called with.
        /// </summary>
        public static event Action<Action<object>, object> BeginActionEvent;
        public Process_Camera(bool isInstancedByClient)
        {
            this.isInstancedByClient = isInstancedByClient;
            // A new timer is created for every instance. AutoReset defaults to true, so
            // timer_Elapsed fires repeatedly every 3000 ms. With no SynchronizingObject set, it
            // runs on a thread-pool thread.
            System.Timers.Timer timer = new System.Timers.Timer();
            timer.Interval = 3000;
            // The handler is attached before Start so that the first tick is not missed.
            timer.Elapsed += new ElapsedEventHandler(this.timer_Elapsed);
            timer.Start();
        }

        /// <summary>
        /// 判断是否追缴：欠费车辆且追缴服务查询到欠费记录
        /// </summary>
        private static bool JudgePursue(string CarCode, DateTime InTime)
        {
            // The && style early return means the remote arrears query runs only for cars that are
            // already flagged locally. Unflagged cars return false without a network call.
            if (!blltc_carin_flag.IsArrearsCar(CarCode)) return false;
            // The query sends the plate with the fixed arguments 0 and 10. Pursuit applies only if
            // the service returns at least one arrears record.
            List<CommonData.ArrearData> arreardata = send.SendQueryArrearsCar(CarCode, 0, 10);
            // A null result and an empty list both count as nothing to pursue. For example, a
            // flagged car whose query returns an empty list yields false.
            return arreardata != null && arreardata.Count > 0;
        }

        /// <summary>
        /// 发送声波提示
        /// </summary>
        private void SendSoundWave(string type)
        {
            // The only effect is one log entry with the requested type appended to the message.
            Util.LogFile.WriteLogMessage("发送声波提示，类型：" + type);
        }
    }
}
