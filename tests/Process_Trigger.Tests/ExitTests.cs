using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ACS_Parking.Commons;
using ACS_Parking.Commons.VideoRecognition;
using ACS_Parking.Model;
using PakingVideo_ParkingCharge;
using Rennemex.Parking.Process_Trigger;
using Xunit;

namespace Process_Trigger.Tests
{
    /// <summary>
    /// 出场：匹配场内记录、按规则算费、放行分支
    /// </summary>
    public class ExitTests
    {
        /// <summary>
        /// 入口识别入场，再把进场时间改为 minutesAgo 分钟前
        /// </summary>
        public static void EnterBefore(string carCode, int minutesAgo)
        {
            // Recognition runs asynchronously, so the helper waits for the in-park row before
            // backdating it. Updating too early would change nothing.
            CameraHelp.Recognize("127.0.0.11", carCode);
            Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_usercrdtm_in where CarCode='" + carCode + "'") == 1));
            TestDb.Scalar("update tc_usercrdtm_in set Crdtm=Crdtm - interval " + minutesAgo + " minute where CarCode='" + carCode + "'");
            // The trigger history row is backdated as well, so both tables carry the same earlier
            // entry time.
            TestDb.Scalar("update tc_usercrdtm set Crdtm=Crdtm - interval " + minutesAgo + " minute where CarCode='" + carCode + "'");
        }

        /// <summary>
        /// 出口识别，等待出场信息事件
        /// </summary>
        public static OutUserinfo Exit(string carCode)
        {
            OutUserinfo shown = null;
            Process_Camera.BaseOutUserinfodelegate show = o => shown = o;
            Process_Camera.ShowOutUserinfoEvent += show;
            CameraHelp.Recognize("127.0.0.12", carCode);
            // The Wait result is ignored, so if the event never arrives the method returns null.
            // Callers that care assert NotNull themselves.
            TestDb.Wait(() => shown != null);
            // The handler is removed before returning, so later exits do not overwrite the
            // returned object.
            Process_Camera.ShowOutUserinfoEvent -= show;
            return shown;
        }

        [Fact]
        public void 临时车入场后出场_按收费规则算费并显示_未缴费不开闸()
        {
            TestDb.Reset();
            EnterBefore("京B40004", 130);
            long mark = TestDb.LogMark();

            OutUserinfo shown = Exit("京B40004");

            Assert.NotNull(shown);
            // 130 minutes under rule 1 gives 15. This is the same amount the charge and payment
            // tests expect for their 130-minute stays.
            Assert.Equal(15m, shown.ReceivableAmount);
            Assert.True((DateTime.Now - shown.InTime).TotalMinutes >= 129);
            Assert.False(string.IsNullOrEmpty(shown.StopTime));
            // Singleline lets the regex span log lines. It requires the plate screen, shown
            // without its first character, to come before the amount screen. The 60000 ms limit
            // allows for slow LED output.
            Assert.True(TestDb.Wait(() => Regex.IsMatch(TestDb.LogSince(mark), "LED 127.0.0.22:5005 显示: B40004（.*LED 127.0.0.22:5005 显示:  15.00元（", RegexOptions.Singleline), 60000));
            // No payment was made, so the exit gate must stay shut.
            Assert.DoesNotContain("道闸命令：开闸，相机：2", TestDb.LogSince(mark));
        }

        [Fact]
        public void 收费规则边界_免费分钟_不足一小时_每日封顶_已缴金额()
        {
            TestDb.Reset();
            ParkingChargeClass pc = new ParkingChargeClass();
            DateTime now = DateTime.Now;
            tc_usercrdtm_in rec = new tc_usercrdtm_in { CarCode = "京B50005", Crdtm = now.AddMinutes(-15), ChargeRuleID = 1, ChannelID = 1, ParkingLotID = 1 };
            // The asserted points for rule 1 are: 15 minutes is free, 16 minutes costs 5, 61
            // minutes costs 10, 10 hours costs 40 and 26 hours costs 50. Moving any of them shows
            // a change in the rule's free minutes, hourly steps or day handling.
            Assert.Equal(0m, pc.GetReceivableAmount(rec, now, 0));
            rec.Crdtm = now.AddMinutes(-16);
            Assert.Equal(5m, pc.GetReceivableAmount(rec, now, 0));
            rec.Crdtm = now.AddMinutes(-61);
            Assert.Equal(10m, pc.GetReceivableAmount(rec, now, 0));
            rec.Crdtm = now.AddHours(-10);
            Assert.Equal(40m, pc.GetReceivableAmount(rec, now, 0));
            rec.Crdtm = now.AddHours(-26);
            Assert.Equal(50m, pc.GetReceivableAmount(rec, now, 0));

            rec.Crdtm = now.AddMinutes(-130);
            // A payment of 5 against a receivable of 15 is saved ten minutes before now, so the
            // next calculation has to subtract what was already received.
            pc.Save_BusinessByCarCode(0, 5m, 0m, "", now.AddMinutes(-10), rec.CarCode, 1, 1, 2, 1, rec.Crdtm, 1, "", "", 15m, 0m, 0m, new ChargeClassModelEx(), "");
            decimal total = 0, received = 0, reduction = 0, notCharge = 0, web = 0, cur = 0, used = 0;
            int alertType = 0; string alert = ""; List<DateTime> times = null;
            // The ref overload reports the breakdown. With total 15 and received 5, the amount
            // still due is 15 - 5 = 10.
            decimal due = pc.GetReceivableAmount(rec, now, ref total, ref received, ref reduction, ref notCharge, ref alertType, ref alert, ref times, ref web, ref cur, ref used);
            Assert.Equal(15m, total);
            Assert.Equal(5m, received);
            Assert.Equal(10m, due);
        }

        [Fact]
        public void 放行分支_长期车与特殊车辆即时开闸_无记录多记录无牌车提示()
        {
            // 京B70007 gets two in-park rows, with GUIDs a and b, so its exit is ambiguous. 京C66666
            // exists as a user under rule 3999 but has no in-park row.
            TestDb.Reset("INSERT INTO tc_usercrdtm_in (CarCode, Crdtm, ChannelID, ParkingLotID, ChargeRuleID, GUID) VALUES ('京B70007', now() - interval 2 hour, 1, 1, 1, 'a'), ('京B70007', now() - interval 1 hour, 1, 1, 1, 'b');\n" +
                "INSERT INTO tc_userinfo (Serial, UserName, CarCode, ChargeRuleID, StartDate, EndDate) VALUES ('00000009', '李四', '京C66666', 3999, '2026-01-01', '2027-12-31')");
            // The 300-minute backdate would be billable for a temporary car. The gate must still
            // open right away for this plate and for 京B1234警, as the test name describes.
            EnterBefore("京A12345", 300);
            long mark = TestDb.LogMark();
            Exit("京A12345");
            Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("道闸命令：开闸，相机：2(127.0.0.12)，通道：2，车牌：京A12345")));
            Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_out_all where CarCode='京A12345'") == 1));

            EnterBefore("京B1234警", 300);
            mark = TestDb.LogMark();
            Exit("京B1234警");
            Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("道闸命令：开闸，相机：2(127.0.0.12)，通道：2，车牌：京B1234警")));

            List<string> seen = new List<string>();
            Process_Camera.BaseOutUserinfodelegate noIn = o => seen.Add("noin " + o.NewCarCode);
            Process_Camera.BaseOutUserinfodelegate nullCar = o => seen.Add("null");
            // Each handler logs a tag: no in-park record, plate unread, or several candidate
            // records with their count. This way one Wait can check all four exits.
            Process_Camera.ShowInRecordListdelegate many = (o, l) => seen.Add("many " + l.Count);
            Process_Camera.AlterNoInRecordEvent += noIn;
            Process_Camera.NullCarCodeAlerEvent += nullCar;
            Process_Camera.ShowInRecordListEvent += many;
            CameraHelp.Recognize("127.0.0.12", "京B80008");
            CameraHelp.Recognize("127.0.0.12", "京B70007");
            CameraHelp.Recognize("127.0.0.12", "无车牌");
            CameraHelp.Recognize("127.0.0.12", "京C66666");
            // 京C66666 is reported as having no in-park record even though a user row exists.
            Assert.True(TestDb.Wait(() => seen.Contains("noin 京B80008") && seen.Contains("many 2") && seen.Contains("null") && seen.Contains("noin 京C66666")));
            //多条场内记录等操作员选择，不记无入场记录的出场异常
            Assert.Equal(0, TestDb.Count("select count(*) from tc_usercrdtm_out where CarCode='京B70007'"));
            Process_Camera.AlterNoInRecordEvent -= noIn;
            Process_Camera.NullCarCodeAlerEvent -= nullCar;
            Process_Camera.ShowInRecordListEvent -= many;
        }

        [Fact]
        public void 计费查询失败_不按0元放行()
        {
            // Dropping tc_onedaycharge while IsOneDayCharge is on makes the fee lookup fail on
            // purpose for this exit.
            TestDb.Reset("INSERT INTO tc_usercrdtm_in (CarCode, Crdtm, ChannelID, ParkingLotID, ChargeRuleID, GUID) VALUES ('京B17171', now() - interval 130 minute, 1, 1, 1, 'f');\nDROP TABLE tc_onedaycharge");
            ConfigInfo.IsOneDayCharge = true;
            try
            {
                long mark = TestDb.LogMark();
                CameraHelp.Recognize("127.0.0.12", "京B17171");
                // The failure is logged, and the car must neither get an exit record nor be let
                // out at 0.
                Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("处理触发记录失败")));
                Assert.Equal(0, TestDb.Count("select count(*) from tc_out_all where CarCode='京B17171'"));
                Assert.DoesNotContain("道闸命令：开闸，相机：2", TestDb.LogSince(mark));
            }
            finally { ConfigInfo.IsOneDayCharge = false; }
        }
    }
}
