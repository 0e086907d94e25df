/*
 * Exercises exit settlement through electronic payment channels: app payment, ETC box,
 * stored-value balance, withholding, password-free payment and the YouCai post-pay platform. Most
 * tests seed a 130-minute stay from InTwoHours, which is worth 15 under rule 1, and then switch on
 * one ConfigInfo flag. Stubs such as BoxClient.NextResult, Send_YouCaiServerMseeage.NextPaid and
 * the WaitDialog interface are static. Every test resets them in finally, and any new test must do
 * the same.
 */
using System;
using System.Collections.Generic;
using ACS_SocketLib;
using ACS_Parking.Commons;
using ACS_Parking.Commons.VideoRecognition;
using Rennemex.Parking.Process_Trigger;
using SuTongETCLib.Box;
using SuTongETCLib.Box.DTO.Response;
using Xunit;

namespace Process_Trigger.Tests
{
    /// <summary>
    /// 电子支付：手机、ETC、储值、代扣、无感支付、优财
    /// </summary>
    public class PaymentTests
    {
        /// <summary>
        /// Format template for a 130-minute in-park row. {0} is the plate, used both as CarCode and
        /// inside the GUID so each seeded row's GUID is different.
        /// </summary>
        const string InTwoHours = "INSERT INTO tc_usercrdtm_in (CarCode, Crdtm, ChannelID, ParkingLotID, ChargeRuleID, GUID) VALUES ('{0}', now() - interval 130 minute, 1, 1, 1, 'e-{0}')";

        [Fact]
        public void 手机缴费成功_出场记录与开闸()
        {
            // Two trigger rows are seeded: the exit trigger for 京B88881 and a newer one on camera
            // 1 for another plate. The gate assertion then shows the exit camera 2 is the one
            // opened.
            Process_Camera core = TestDb.Reset(string.Format(InTwoHours, "京B88881") + ";\n" +
                "INSERT INTO tc_cartriggerrecords (CameraID, ChannelID, CarCode, CarImage, TriggerDate, TriggerState, IsLED) VALUES (2, 2, '京B88881', '', now(), 0, 0), (1, 1, '京B99999', '', now() + interval 1 second, 0, 0)");
            // The stored Crdtm is read back and reused, so the charge record and the success call
            // match the in-park row's exact time.
            DateTime inTime = Convert.ToDateTime(TestDb.Scalar("select Crdtm from tc_usercrdtm_in where CarCode='京B88881'"));
            // A paid charge record of 15 from the app source has to exist before the success
            // notice arrives.
            TestDb.Scalar("INSERT INTO tc_chargerecordinfo (NewCarCode, InTime, ChargeDate, ChargeRuleID, ChannelID, ParkingLotID, ReceivableAmount, PaidAmount, ChargeSource) VALUES ('京B88881', '" + inTime.ToString("yyyy-MM-dd HH:mm:ss") + "', now(), 1, 2, 1, 15, 15, '手机')");
            long mark = TestDb.LogMark();
            core.ProcessAppChargeSuccess("京B88881", inTime, DateTime.Now);
            Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_out_all where CarCode='京B88881'") == 1));
            Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("道闸命令：开闸，相机：2(127.0.0.12)，通道：2，车牌：京B88881")));
        }

        [Fact]
        public void ETC扣费_未支付留给操作员_支付成功记录并放行()
        {
            Process_Camera core = TestDb.Reset(string.Format(InTwoHours, "京B88882") + ";\n" +
                "INSERT INTO pb_station (StationNo, StationType, StationIp, Port, ChannelID) VALUES ('E1', 'Y', '127.0.0.32', 8000, 2)");
            ConfigInfo.EnableETCPay = true;
            try
            {
                OutUserinfo shown = ExitTests.Exit("京B88882");
                // With no box result stubbed the payment fails. The method returns false, leaving
                // the car for the operator, and writes no tc_etcpay row.
                Assert.False(core.ETC_Charge(shown, 0));
                Assert.Equal(0, TestDb.Count("select count(*) from tc_etcpay"));
                BoxClient.NextResult = new PayResponse { isSuccess = true, transAmount = 1500 };
                long mark = TestDb.LogMark();
                Assert.True(core.ETC_Charge(shown, 0));
                // The log carries the box response together with the plate.
                Assert.Contains("\"transAmount\":1500,\"vehplateNo\":\"京B88882\"", TestDb.LogSince(mark));
                Assert.Equal(1, TestDb.Count("select count(*) from tc_etcpay where vehplateNo='京B88882'"));
                // Sure_Charge is still what writes the exit record after a successful ETC payment.
                core.Sure_Charge(shown);
                Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_out_all where CarCode='京B88882'") == 1));
            }
            finally { ConfigInfo.EnableETCPay = false; BoxClient.NextResult = null; }
        }

        [Fact]
        public void ETC已扣费_支付记录保存失败仍按已支付放行()
        {
            Process_Camera core = TestDb.Reset(string.Format(InTwoHours, "京B88889") + ";\n" +
                "INSERT INTO pb_station (StationNo, StationType, StationIp, Port, ChannelID) VALUES ('E1', 'Y', '127.0.0.32', 8000, 2);\nDROP TABLE tc_etcpay");
            ConfigInfo.EnableETCPay = true;
            try
            {
                OutUserinfo shown = ExitTests.Exit("京B88889");
                BoxClient.NextResult = new PayResponse { isSuccess = true, transAmount = 1500 };
                // ETC_Charge still returns true and the exit goes ahead, so a car that has already
                // paid is not held up by a failed save.
                Assert.True(core.ETC_Charge(shown, 0));
                core.Sure_Charge(shown);
                Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_out_all where CarCode='京B88889'") == 1));
            }
            finally { ConfigInfo.EnableETCPay = false; BoxClient.NextResult = null; }
        }

        [Fact]
        public void 储值扣费_余额足够自动放行并扣减余额()
        {
            // The user holds a Balance of 20, which covers the 15 fee.
            TestDb.Reset("INSERT INTO tc_userinfo (Serial, UserName, CarCode, ChargeRuleID, StartDate, EndDate, Balance) VALUES ('00000006', '储值', '京B88883', 1, '2026-01-01', '2027-12-31', 20.00);\n" + string.Format(InTwoHours, "京B88883"));
            ConfigInfo.DeductMoneyByAccount = true;
            try
            {
                CameraHelp.Recognize("127.0.0.12", "京B88883");
                Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_out_all where CarCode='京B88883'") == 1));
                // The balance goes from 20 to 20 - 15 = 5 once the exit is recorded automatically.
                Assert.Equal(5.00m, Convert.ToDecimal(TestDb.Scalar("select Balance from tc_userinfo where CarCode='京B88883'")));
            }
            finally { ConfigInfo.DeductMoneyByAccount = false; }
        }

        [Fact]
        public void 储值余额足够_一体屏播报扣费后余额()
        {
            TestDb.Reset("INSERT INTO tc_ledinfo (LedName, LedIp, Port, LedNo, LedType, ChannelID, ParkingLotID) VALUES ('出口一体屏', '127.0.0.24', 5005, 1, 4, 2, 1);\n" +
                "INSERT INTO tc_userinfo (Serial, UserName, CarCode, ChargeRuleID, StartDate, EndDate, Balance) VALUES ('00000007', '储值', '京B88880', 1, '2026-01-01', '2027-12-31', 20.00);\n" + string.Format(InTwoHours, "京B88880"));
            long mark = TestDb.LogMark();
            Assert.NotNull(ExitTests.Exit("京B88880"));
            // The announcement gives the balance left after the charge, 20 - 15 = 5.
            Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("LED 127.0.0.24:5005 显示: 播报:余额5元")));
        }

        [Fact]
        public void 代扣车辆_余额足够自动放行_余额不足显示缴费()
        {
            // Both plates have active withhold rows. The test name treats 京B88884's balance as
            // enough for the fee and 京B88885's as not enough.
            TestDb.Reset("INSERT INTO tc_withholdinfo (CarCode, act, withhold_confirm, balance, EndTime) VALUES ('京B88884', '1', '0', '10000', now() + interval 1 day), ('京B88885', '1', '0', '100', now() + interval 1 day);\n" +
                string.Format(InTwoHours, "京B88884") + ";\n" + string.Format(InTwoHours, "京B88885"));
            ConfigInfo.EnableJudgeWithholdAmount = true;
            try
            {
                CameraHelp.Recognize("127.0.0.12", "京B88884");
                Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_out_all where CarCode='京B88884'") == 1));
                // The underfunded car still raises the exit info for the operator, but no exit
                // record is written.
                OutUserinfo shown = ExitTests.Exit("京B88885");
                Assert.NotNull(shown);
                Assert.Equal(0, TestDb.Count("select count(*) from tc_out_all where CarCode='京B88885'"));
            }
            finally { ConfigInfo.EnableJudgeWithholdAmount = false; }
        }

        [Fact]
        public void 无感支付_发送支付请求并等待结果_车辆留待缴费()
        {
            // The withhold row is marked for password-free payment with IsNonSecretPay 1.
            TestDb.Reset("INSERT INTO tc_withholdinfo (CarCode, act, withhold_confirm, balance, EndTime, IsNonSecretPay) VALUES ('京B88886', '1', '1', '0', now() + interval 1 day, 1);\n" + string.Format(InTwoHours, "京B88886"));
            ConfigInfo.EnableNonSecretPay = true;
            // The stub replaces the UI interface so the non-secret wait can be seen through
            // WaitDialog.Flag. The finally block sets it back to null.
            Process_Camera.Process_CameraInterface = new WaitDialog();
            try
            {
                long mark = TestDb.LogMark();
                OutUserinfo shown = ExitTests.Exit("京B88886");
                Assert.NotNull(shown);
                Assert.True(shown.IsNonSecretOrWithhold);
                // Flag 1 shows the wait was entered, and the log shows the payment request for the
                // 15.00 fee.
                Assert.True(TestDb.Wait(() => WaitDialog.Flag == 1 && TestDb.LogSince(mark).Contains("无感支付开始 车牌:京B88886 金额:15.00")));
                // Sending the request does not release the car; no exit record exists until a
                // result arrives.
                Assert.Equal(0, TestDb.Count("select count(*) from tc_out_all where CarCode='京B88886'"));
            }
            finally { ConfigInfo.EnableNonSecretPay = false; Process_Camera.Process_CameraInterface = null; }
        }

        [Fact]
        public void 优财后付费_未支付提示原因_支付后自动放行()
        {
            TestDb.Reset(string.Format(InTwoHours, "京B88887") + ";\n" +
                "INSERT INTO tc_youcaipayafter (CarCode, InTime) SELECT CarCode, Crdtm FROM tc_usercrdtm_in WHERE CarCode='京B88887'");
            ConfigInfo.IsYouCaiService = true;
            List<string> alerts = new List<string>();
            Process_Camera.AlertIndelegate alert = (s, m) => alerts.Add(m);
            Process_Camera.AlertOutEvent += alert;
            try
            {
                Assert.NotNull(ExitTests.Exit("京B88887"));
                // The first exit is held with an alert saying the platform has not confirmed
                // payment.
                Assert.Contains(alerts, m => m.Contains("优财平台未确认支付"));
                Assert.Equal(0, TestDb.Count("select count(*) from tc_out_all where CarCode='京B88887'"));

                // With the stub now reporting paid, a new read at the exit writes a ChargeType 101
                // charge record and releases the car.
                Send_YouCaiServerMseeage.NextPaid = true;
                CameraHelp.Recognize("127.0.0.12", "京B88887");
                Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_chargerecordinfo where NewCarCode='京B88887' and ChargeType=101") == 1));
                Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_out_all where CarCode='京B88887'") == 1));
            }
            finally { ConfigInfo.IsYouCaiService = false; Send_YouCaiServerMseeage.NextPaid = false; Process_Camera.AlertOutEvent -= alert; }
        }

        /// <summary>
        /// Stub for IProcess_CameraInterface. It answers true to every confirmation, so no dialog
        /// blocks the flow, and it records the flag passed to WaitOneNonSecretResult.
        /// </summary>
        class WaitDialog : IProcess_CameraInterface
        {
            /// <summary>
            /// Starts at -1, so a value of 1 can only come from a real WaitOneNonSecretResult call.
            /// </summary>
            public static int Flag = -1;
            public bool ShowLongUserCrdtm_In(System.Collections.Generic.List<ACS_Parking.Model.tc_usercrdtm_in> l) { return true; }
            public bool ElectronicPayFailSure(OutUserinfo o, string r) { return true; }
            public bool AutoOpenSure(OutUserinfo o) { return true; }
            public void GetReductionName(OutUserinfo o) { }
            public void WaitOneNonSecretResult(int flag, int ms) { Flag = flag; }
        }
    }
}
