/*
 * Runs the parking core from a console in place of the client program. It loads the cached tables,
 * builds one Process_Camera, installs auto-answering dialogs and attaches console handlers to the
 * core's static events. It then reads commands from standard input, one per line, and Run
 * dispatches each one. Several event handlers store the latest exit information in lastOut, which
 * the charge and etc commands read, so an exit event must have fired before those commands can
 * act. A failed command prints its message and the loop carries on. Every non-blank command is
 * followed by a 1.5 second pause.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using ACS_Parking.Commons;
using ACS_Parking.Commons.CommonData;
using ACS_Parking.Commons.VideoRecognition;
using ACS_Parking.Model;
using Rennemex.Parking.Process_Trigger;

namespace ParkingHost
{
    /// <summary>
    /// 示例宿主：代替客户端程序加载核心库，逐行读取命令并调用核心的公共入口；参数 service 时作为车道服务（无人值守车道）运行
    /// </summary>
    class Program
    {
        /// <summary>
        /// Latest exit information from the core. Four handlers in Subscribe assign it: exit info,
        /// multiple in-site records, no-plate exit and no in-site record. It stays null until one
        /// of them fires, and until then charge does nothing and etc prints False.
        /// </summary>
        static OutUserinfo lastOut;

        static void Main(string[] args)
        {
            // The culture is set as the default for new threads and for the current thread, so
            // dates and decimals are parsed and printed as zh-CN on the host thread and on threads
            // started later.
            CultureInfo zh = new CultureInfo("zh-CN");
            CultureInfo.DefaultThreadCurrentCulture = zh;
            Thread.CurrentThread.CurrentCulture = zh;

            // Service mode is chosen only when the first argument is exactly "service". The two
            // flags are set before the cache loads and before the core is built.
            bool service = args.Length > 0 && args[0] == "service";
            if (service)
            {
                ConfigInfo.IsServer = true;
                ConfigInfo.IsClient = false;
            }
            TableDataCache.LoadAll();
            // The constructor receives true when the host is not in service mode and false in
            // service mode.
            Process_Camera core = new Process_Camera(!service);
            // The dialog handler and all event subscriptions are in place before cameras are
            // loaded, so events raised during and after loading reach the console.
            Process_Camera.Process_CameraInterface = new HostDialogs();
            Subscribe();
            core.Load_UpSelectCamera(TableDataCache.AllModelCameraList);
            // An InOrOut value of 0 prints as an entrance, and any other value prints as an exit.
            foreach (view_camerabychannel c in TableDataCache.AllModelCameraList)
                Console.WriteLine("相机 " + c.CameraIP + " 通道" + c.ChannelID + " " + c.ChannelName + (c.InOrOut == 0 ? " 进口" : " 出口"));
            Console.WriteLine("就绪");

            string line;
            // The loop runs until ReadLine returns null, which happens when input ends.
            while ((line = Console.ReadLine()) != null)
            {
                // The line is split on single spaces and empty entries are dropped, so "in  3 ABC"
                // becomes ["in","3","ABC"]. A blank line gives no tokens and is skipped without
                // the pause.
                string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (a.Length == 0) continue;
                // Any exception from a command is caught here and its message printed, for example
                // a missing argument (index out of range) or a number that fails to parse.
                try
                {
                    Run(core, a);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("命令失败：" + ex.Message);
                }
                Thread.Sleep(1500);
            }
        }

        /// <summary>
        /// Runs one command. The first token names the command and the remaining tokens are
        /// positional arguments read by index, so a command with too few tokens throws and Main
        /// reports the failure.
        /// </summary>
        static void Run(Process_Camera core, string[] a)
        {
            switch (a[0])
            {
                case "cam": CameraHelp.Recognize(a[1], a[2]); break;
                case "hand": CameraHelp.HandControl(a[1]); break;
                // Confirms the charge on the last exit only. Without a stored exit the command is
                // silently ignored.
                case "charge": if (lastOut != null) core.Sure_Charge(lastOut); break;
                case "etc":
                    // Short-circuits: with no stored exit, ETC_Charge is not called and paid is
                    // false. Sure_Charge runs only when ETC_Charge returns true.
                    bool paid = lastOut != null && core.ETC_Charge(lastOut, 0);
                    Console.WriteLine("ETC_Charge => " + paid);
                    if (paid) core.Sure_Charge(lastOut);
                    break;
                case "gate":
                    // Only a third token of exactly "open" gives a remote open; any other word
                    // gives Close. The reason is optional, so "gate 2 close" yields channel 2,
                    // Close and an empty reason. error_message is printed after OperateGate
                    // returns.
                    OperateGateData gate = new OperateGateData { channelID = int.Parse(a[1]), openType = a[2] == "open" ? OpenGateType.Remote : OpenGateType.Close, reason = a.Length > 3 ? a[3] : "", operatorID = OperatorInfo.Model_operator.OperatorID };
                    Console.WriteLine("OperateGate => " + core.OperateGate(gate) + " " + gate.error_message);
                    break;
                case "led":
                    // Both the entry time and the current time are now, so the shown stay is zero.
                    // The fee is parsed as decimal under the zh-CN culture.
                    core.ShowLed(new LedInfoData { channelID = int.Parse(a[1]), carCode = a[2], chargeMoney = decimal.Parse(a[3]), inTime = DateTime.Now, currentTime = DateTime.Now, stopTime = "" });
                    break;
                case "in":
                    // Simulates an entry at the current time with an empty serial.
                    Console.WriteLine("TriggerCarCodeIn => " + core.TriggerCarCodeIn(new TriggerCarCodeInData { channelID = int.Parse(a[1]), carCode = a[2], inTime = DateTime.Now, serial = "" }));
                    break;
                case "out":
                    // The plate must have an in-site record, otherwise the command stops with a
                    // message. The channel's latest camera trigger (TriggerState 0) supplies the
                    // triggered plate. For example, "out 5 ABC" with a latest trigger of "ABD"
                    // sends ABC's record with trigger plate "ABD", and with no trigger it sends
                    // "ABC".
                    tc_usercrdtm_in rec = new ACS_Parking.BLL.tc_usercrdtm_in().GetModelByCarCode(a[2]);
                    if (rec == null) { Console.WriteLine("车牌 " + a[2] + " 无场内记录"); break; }
                    tc_cartriggerrecords trig = new ACS_Parking.BLL.tc_cartriggerrecords().GetModelByChannelID(int.Parse(a[1]), 0);
                    TriggerCarCodeOutData outData = new TriggerCarCodeOutData { channelID = int.Parse(a[1]), modeltc_usercrdtm_in = rec, triggerCarCode = trig == null ? a[2] : trig.CarCode };
                    Console.WriteLine("TriggerCarCodeOut => " + core.TriggerCarCodeOut(outData) + " 开闸:" + outData.isNeedOpenGate);
                    break;
                case "retrigger":
                    // Builds the JSON by concatenation. a[1] goes in unquoted, so it must be a
                    // number, and a[2] is quoted. "retrigger 12 ABC" gives
                    // {"triggerRecordID":12,"carCode":"ABC","allowHasPlateNoScanCodeIn":1}.
                    core.ProcessReTriggerCarCode("{\"triggerRecordID\":" + a[1] + ",\"carCode\":\"" + a[2] + "\",\"allowHasPlateNoScanCodeIn\":1}");
                    break;
                case "card":
                    // Needs five tokens. The second and third are parsed as int, and the fourth
                    // argument passed to the core is always empty.
                    Console.WriteLine("Process_CarCodeOrSerial => " + core.Process_CarCodeOrSerial(int.Parse(a[1]), int.Parse(a[2]), a[3], "", a[4]));
                    break;
                case "station":
                    // Needs seven tokens. The last one is parsed as int, and the sixth argument
                    // passed to the core is always empty.
                    Console.WriteLine("Process_CarCodeAndSerial => " + core.Process_CarCodeAndSerial(a[1], a[2], a[3], a[4], a[5], "", int.Parse(a[6])));
                    break;
                case "app":
                    // Times cannot contain spaces because tokens are split on spaces. They are
                    // therefore written with 'T' between date and time, and the 'T' is replaced by
                    // a space before parsing.
                    core.ProcessAppChargeSuccess(a[1], DateTime.Parse(a[2].Replace('T', ' ')), DateTime.Parse(a[3].Replace('T', ' ')));
                    break;
                case "spaces": Process_Camera.Get_ParkingNumber(); break;
                case "set":
                    // Looks up a public static field of ConfigInfo by exact name; properties are
                    // not found this way. An unknown name leaves field null, and the exception
                    // that follows is reported by Main. Convert.ChangeType turns the text into the
                    // field's type, so "true" works for a bool field.
                    System.Reflection.FieldInfo field = typeof(ConfigInfo).GetField(a[1]);
                    field.SetValue(null, Convert.ChangeType(a[2], field.FieldType));
                    Console.WriteLine("ConfigInfo." + a[1] + " = " + field.GetValue(null));
                    break;
                case "arrears":
                    // Replaces any existing arrears for the plate with one entry: in one day ago,
                    // out one hour after that, with the given amount.
                    ACS_SocketLib.Send_ServiceMessage.ArrearsCars[a[1]] = new List<ArrearData> { new ArrearData { carCode = a[1], inTime = DateTime.Now.AddDays(-1), outTime = DateTime.Now.AddDays(-1).AddHours(1), arrearsAmount = decimal.Parse(a[2]) } };
                    break;
                case "relief":
                    // Plate and relief amount are passed as parameters. The amount is parsed as
                    // decimal under the current culture.
                    ACS_Parking.DAL.DbHelperMySQL.ExecuteSql("insert into tc_hotelrecord (CarCode, ReliefMoney) values (@CarCode, @ReliefMoney)",
                        new MySqlConnector.MySqlParameter("@CarCode", a[1]), new MySqlConnector.MySqlParameter("@ReliefMoney", decimal.Parse(a[2])));
                    Console.WriteLine("线上减免登记 " + a[1] + " " + a[2] + "元");
                    break;
                default: Console.WriteLine("未知命令"); break;
            }
        }

        /// <summary>
        /// Attaches console handlers to the core's static events. Each handler prints a tagged
        /// line, and the exit-related ones also store their OutUserinfo in lastOut for the charge
        /// and etc commands. Calling this more than once would attach duplicate handlers.
        /// </summary>
        static void Subscribe()
        {
            Process_Camera.ShowOutUserinfoEvent += o => { lastOut = o; Console.WriteLine("[出场信息] " + o.NewCarCode + " 进场" + o.InTime + " 停车" + o.StopTime + " 应收" + o.ReceivableAmount + (o.IsNeedPursue ? " 追缴" + o.lstArrearData.Count + "笔" : "")); };
            Process_Camera.ChargedAlterEvent += o => Console.WriteLine("[已收费] " + o.NewCarCode + " 实收" + o.PaidAmount);
            Process_Camera.Bind_InOutListEvent += (c, t, io, ch, r) => Console.WriteLine("[进出记录] " + c + " " + t + (io == 0 ? " 进场" : " 出场") + " 通道" + ch);
            // The out list must be assigned before returning, and null is handed back.
            Process_Camera.Bind_InNoCarCodeListEvent += (string c, DateTime t, int ch, out List<tc_usercrdtm> l) => { l = null; Console.WriteLine("[无牌车进场] 通道" + ch); };
            Process_Camera.AlertInEvent += (s, m) => Console.WriteLine("[进场提示] " + m);
            Process_Camera.AlertOutEvent += (s, m) => Console.WriteLine("[出场提示] " + m);
            Process_Camera.AlertWarnEvent += (s, m) => Console.WriteLine("[警告] " + m);
            Process_Camera.BindDridControlTempWaitInRecordEvent += l => Console.WriteLine("[待放行] " + l.Count + "辆");
            Process_Camera.BindtxtCheckCarCodeEvent += p => Console.WriteLine("[出场车牌] " + p);
            Process_Camera.ShowInRecordListEvent += (o, l) => { lastOut = o; Console.WriteLine("[多条场内记录] " + o.NewCarCode + " " + l.Count + "条"); };
            Process_Camera.InnerChargedAlerEvent += o => Console.WriteLine("[内部优惠] " + o.NewCarCode);
            Process_Camera.ChargeReleaseAlerEvent += o => Console.WriteLine("[缴费放行] " + o.NewCarCode);
            Process_Camera.ShowMoneyByTicketEvent += (o, l) => Console.WriteLine("[票箱费用] " + o.NewCarCode);
            Process_Camera.NullCarCodeAlerEvent += o => { lastOut = o; Console.WriteLine("[无牌车出场] 通道" + o.ChannelID); };
            Process_Camera.AlterNoInRecordEvent += o => { lastOut = o; Console.WriteLine("[无场内记录] " + o.NewCarCode); };
            Process_Camera.LongUserIsExpiredEvent += o => Console.WriteLine("[长期车过期] " + o.NewCarCode);
            Process_Camera.CarInEvent += d => Console.WriteLine("[车辆进场] " + d.carCode + " 通道" + d.channelID);
            Process_Camera.CarChargeEvent += d => Console.WriteLine("[缴费数据] " + JsonOf(d));
            Process_Camera.ShowParkingNumberEvent += (m, s, p) => Console.WriteLine("[车位] 总" + m + " 已停" + s + " 余" + p);
            Process_Camera.ShowCrdtmInImageEvent += o => Console.WriteLine("[进场图片] " + o.NewCarCode);
            // Runs the action the core passes in right away on the raising thread, with a null
            // argument.
            Process_Camera.BeginActionEvent += (act, o) => act(null);
        }

        static string JsonOf(object o)
        {
            return Util.JSONConvert.GetJson(o);
        }
    }

    /// <summary>
    /// 客户端对话框：打印问题并回答“是”
    /// </summary>
    class HostDialogs : IProcess_CameraInterface
    {
        /// <summary>
        /// Every confirmation prints its question and answers true, so the core always proceeds as
        /// though an operator agreed.
        /// </summary>
        public bool ShowLongUserCrdtm_In(List<tc_usercrdtm_in> ListCrdtm_In) { Console.WriteLine("[确认] 长期用户多车在场，放行？是"); return true; }
        public bool ElectronicPayFailSure(OutUserinfo outUserinfo, string result) { Console.WriteLine("[确认] 电子支付失败：" + result + "？是"); return true; }
        public bool AutoOpenSure(OutUserinfo outUserinfo) { Console.WriteLine("[确认] 自动开闸 " + outUserinfo.NewCarCode + "？是"); return true; }
        /// <summary>
        /// Does nothing, so any reduction name is left as the core set it.
        /// </summary>
        public void GetReductionName(OutUserinfo outUserinfo) { }
        /// <summary>
        /// Only prints the requested wait time and returns immediately without waiting.
        /// </summary>
        public void WaitOneNonSecretResult(int flag, int milliseconds) { Console.WriteLine("[等待无感支付] " + milliseconds + "ms"); }
    }
}
