using System.Text.RegularExpressions;
using ACS_Parking.Commons.VideoRecognition;
using Rennemex.Parking.Process_Trigger;
using Xunit;

namespace Process_Trigger.Tests
{
    public class StartTests
    {
        [Fact]
        public void 启动后加载相机_识别交给核心存储触发记录()
        {
            TestDb.Reset();
            Assert.Equal(2, Process_Camera.DicDoubleCamera.Count);
            // The mark is taken after Reset, so only this recognition's log lines are matched.
            long mark = TestDb.LogMark();

            CameraHelp.Recognize("127.0.0.11", "京B10001");

            Assert.True(TestDb.Wait(() => Regex.IsMatch(TestDb.LogSince(mark), "存储触发记录，编号：\\d+，相机：1，通道：1，车牌：京B10001")));
        }
    }
}
