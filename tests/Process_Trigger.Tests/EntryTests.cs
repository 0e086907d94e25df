using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ACS_Parking.Commons;
using ACS_Parking.Commons.VideoRecognition;
using Rennemex.Parking.Process_Trigger;
using Xunit;

namespace Process_Trigger.Tests
{
    /// <summary>
    /// 入场：临时车放行、长期车有效/过期、黑名单、车位已满
    /// </summary>
    public class EntryTests
    {
        /// <summary>
        /// Counts a plate's in-park rows. The plate is concatenated into the SQL, so test plates
        /// must not contain quotes.
        /// </summary>
        static int InCount(string carCode)
        {
            return TestDb.Count("select count(*) from tc_usercrdtm_in where CarCode='" + carCode + "'");
        }

        [Fact]
        public void 临时车入场_场内记录开闸屏显与事件()
        {
            Process_Camera core = TestDb.Reset();
            List<string> events = new List<string>();
            // Both handlers write into one list, so a single Wait can check that the bind and
            // car-in events each fired for the plate.
            Process_Camera.Bind_InOutListdelegate bind = (c, t, io, ch, r) => events.Add("bind " + c);
            Action<ACS_Parking.Commons.CommonData.TriggerCarCodeInData> carIn = d => events.Add("in " + d.carCode);
            Process_Camera.Bind_InOutListEvent += bind;
            Process_Camera.CarInEvent += carIn;
            long mark = TestDb.LogMark();

            CameraHelp.Recognize("127.0.0.11", "京B20001");

            Assert.True(TestDb.Wait(() => InCount("京B20001") == 1));
            // The row must carry channel 1, lot 1, rule 1 and a non-empty GUID, which are the
            // values tied to the entry channel in the seeded data.
            Assert.Equal(1, TestDb.Count("select count(*) from tc_usercrdtm_in where CarCode='京B20001' and ChannelID=1 and ParkingLotID=1 and ChargeRuleID=1 and GUID<>''"));
            Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("道闸命令：开闸，相机：1(127.0.0.11)，通道：1，车牌：京B20001")));
            Assert.True(TestDb.Wait(() => Regex.IsMatch(TestDb.LogSince(mark), "LED 127.0.0.21:5005 显示: 第1行:京B20001 .*第3行:临时车"), 15000));
            Assert.True(TestDb.Wait(() => events.Contains("bind 京B20001") && events.Contains("in 京B20001")));
            Process_Camera.Bind_InOutListEvent -= bind;
            Process_Camera.CarInEvent -= carIn;
        }

        [Fact]
        public void 长期车有效期_有效放行与过期拦截()
        {
            // EndDate is in the past, so 京A00002 counts as an expired long-term user and must be
            // refused.
            TestDb.Reset("INSERT INTO tc_userinfo (Serial, UserName, CarCode, ChargeRuleID, StartDate, EndDate) VALUES ('00000002', '李四', '京A00002', 3001, '2020-01-01', '2021-01-01')");
            long mark = TestDb.LogMark();
            CameraHelp.Recognize("127.0.0.11", "京A00002");
            Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("超过有效期，不允许进场")));
            // The configured expiry alert text is checked as well as the fixed refusal message.
            Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains(ConfigInfo.LongUserExpiredAlter)));
            Assert.Equal(0, InCount("京A00002"));

            // A second plate on the same camera shows that entry still works after a refusal.
            CameraHelp.Recognize("127.0.0.11", "京A12345");
            Assert.True(TestDb.Wait(() => InCount("京A12345") == 1));
        }

        [Fact]
        public void 黑名单车辆_拦截并记录()
        {
            // The seeded remark, 逃费, should be carried into the alert text.
            TestDb.Reset("INSERT INTO tc_usercarcodeblackinfo (CarCode, Remark, isDelete) VALUES ('京B66666', '逃费', 0)");
            List<string> alerts = new List<string>();
            Process_Camera.AlertIndelegate alert = (s, m) => alerts.Add(m);
            Process_Camera.AlertInEvent += alert;

            CameraHelp.Recognize("127.0.0.11", "京B66666");

            Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_usercarcodeblackrecords where CarCode='京B66666' and ChannelID=1") == 1));
            // The alert is the configured blacklist text with the record's remark appended after a
            // comma.
            Assert.Contains(ConfigInfo.BlackCarcodeAlter + ",逃费", alerts);
            Assert.Equal(0, InCount("京B66666"));
            Process_Camera.AlertInEvent -= alert;
        }

        [Fact]
        public void 车位已满_临时车进入待放行列表()
        {
            // With StopCw at 100 and PrepCw at 0 the lot has no free space, so a temporary car has
            // to be held instead of entering.
            TestDb.Reset("UPDATE tc_parkinglotinfo SET StopCw=100, PrepCw=0");
            int waiting = -1;
            Process_Camera.BindDridControlTempWaitInRecorddelegate wait = l => waiting = l.Count;
            Process_Camera.BindDridControlTempWaitInRecordEvent += wait;
            long mark = TestDb.LogMark();

            CameraHelp.Recognize("127.0.0.11", "京B30003");

            Assert.True(TestDb.Wait(() => waiting == 1));
            // The held entry keeps the plate and the captured image, so it can be released later
            // without a new recognition.
            InData held = Process_Camera.List_tempCarWaitInfo[0];
            Assert.Equal("京B30003", held.NewCarCode);
            Assert.NotEmpty(held.imgStream);
            Assert.True(TestDb.Wait(() => Regex.IsMatch(TestDb.LogSince(mark), "LED 127.0.0.21:5005 显示: 第1行:京B30003 .*第3行:车位已满"), 15000));
            Assert.Equal(0, InCount("京B30003"));
            Process_Camera.BindDridControlTempWaitInRecordEvent -= wait;
        }

        [Fact]
        public void 一位多车转临时车_RV150只播一次语音()
        {
            // Long-term user 京A54321 has rule 3001, and an in-park row already exists for 京A12345
            // under the same rule 3001. This sets up the one-space-multiple-cars case named by the
            // test, in which the new car is treated as temporary.
            TestDb.Reset("INSERT INTO tc_userinfo (Serial, UserName, CarCode, ChargeRuleID, StartDate, EndDate) VALUES ('00000001', '张三', '京A54321', 3001, '2026-01-01', '2027-12-31');\n" +
                "INSERT INTO tc_usercrdtm_in (CarCode, Crdtm, ChannelID, ParkingLotID, ChargeRuleID, GUID) VALUES ('京A12345', now() - interval 1 hour, 1, 1, 3001, 'x')");
            ConfigInfo.IsRV150PlayVoideType = true;
            try
            {
                long mark = TestDb.LogMark();
                CameraHelp.Recognize("127.0.0.11", "京A54321");
                // The two voice files are expected in one play command on the voice port 5006.
                Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("127.0.0.21:5006 播放: 17.mp3，25.mp3")));
                // The pause gives any duplicate play command time to reach the log before Single
                // checks there is exactly one.
                System.Threading.Thread.Sleep(500);
                Assert.Single(Regex.Matches(TestDb.LogSince(mark), "127.0.0.21:5006 播放:"));
            }
            finally { ConfigInfo.IsRV150PlayVoideType = false; }
        }
    }
}
