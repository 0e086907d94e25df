using System;
using ACS_Parking.Commons;
using ACS_Parking.Commons.VideoRecognition;
using Rennemex.Parking.Process_Trigger;
using Xunit;

namespace Process_Trigger.Tests
{
    public class StartTests
    {
        [Fact]
        public void 启动后识别交给相机替身_存储触发记录并入场()
        {
            Process_Camera core = TestDb.Reset();
            Assert.Equal(2, Process_Camera.DicDoubleCamera.Count);
            int parkingShown = -1;
            Process_Camera.ShowParkingNumberdelegate show = (m, s, p) => parkingShown = p;
            Process_Camera.ShowParkingNumberEvent += show;
            long mark = TestDb.LogMark();

            CameraHelp.Recognize("127.0.0.11", "京B10001");

            Assert.True(TestDb.Wait(() => Convert.ToInt32(TestDb.Scalar("select count(*) from tc_usercrdtm_in where CarCode='京B10001' and ChannelID=1")) == 1));
            Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("道闸命令：开闸，相机：1(127.0.0.11)")));
            Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("存储触发记录")));
            Assert.True(TestDb.Wait(() => parkingShown == 99, 8000));
            Process_Camera.ShowParkingNumberEvent -= show;
        }
    }
}
