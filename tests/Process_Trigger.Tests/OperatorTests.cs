/*
 * Tests commands an operator sends through Process_Camera: remote gate opening, including refusal
 * during an emergency close and for an unknown channel, and pushing text to a channel's LED.
 */
using System;
using ACS_Parking.Commons;
using ACS_Parking.Commons.CommonData;
using ACS_Parking.Commons.VideoRecognition;
using Rennemex.Parking.Process_Trigger;
using Xunit;

namespace Process_Trigger.Tests
{
    /// <summary>
    /// 操作员：远程开关闸、条屏显示
    /// </summary>
    public class OperatorTests
    {
        [Fact]
        public void 远程开闸_命令触发记录与紧急状态()
        {
            Process_Camera core = TestDb.Reset();
            long mark = TestDb.LogMark();
            OperateGateData open = new OperateGateData { channelID = 1, openType = OpenGateType.Remote, operatorID = 1, reason = "访客" };
            Assert.True(core.OperateGate(open));
            // Checked without Wait, so the gate command is logged before OperateGate returns.
            Assert.Contains("道闸命令：开闸，相机：1(127.0.0.11)，通道：1", TestDb.LogSince(mark));
            // A remote opening also leaves a record for channel 1 with InOrOut 0.
            Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_usercrdtm where ChannelID=1 and InOrOut=0") == 1));

            // The entry "2" in the static UrgentState dictionary marks the gate as in
            // emergency-close state. The finally block clears the whole dictionary so no other
            // test sees it.
            AbstractCamera.UrgentState["2"] = 3;
            try
            {
                OperateGateData urgent = new OperateGateData { channelID = 2, openType = OpenGateType.Remote, operatorID = 1, reason = "" };
                Assert.False(core.OperateGate(urgent));
                // The refusal reason comes back in error_message on the same data object.
                Assert.Equal("道闸处于紧急关闸状态请先解除紧急", urgent.error_message);
            }
            finally { AbstractCamera.UrgentState.Clear(); }

            // Channel 99 is not in the seeded data, so the call returns false.
            Assert.False(core.OperateGate(new OperateGateData { channelID = 99, openType = OpenGateType.Remote, operatorID = 1, reason = "" }));
        }

        [Fact]
        public void 条屏显示_车牌金额送到通道屏()
        {
            Process_Camera core = TestDb.Reset();
            long mark = TestDb.LogMark();
            core.ShowLed(new LedInfoData { channelID = 1, carCode = "京B12121", chargeMoney = 8m, inTime = DateTime.Now, currentTime = DateTime.Now, stopTime = "1小时" });
            // Only the plate and amount lines are checked. The 8m charge is shown as 8元 with no
            // decimals.
            Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("LED 127.0.0.21:5005 显示: 第1行:京B12121 第2行:请缴费8元"), 15000));
        }
    }
}
