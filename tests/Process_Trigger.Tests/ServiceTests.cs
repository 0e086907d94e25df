/*
 * Verifies that recognition on a camera switched to CameraType=1 is not processed by this
 * in-process core but is handled by a child host process started with the service argument. The
 * in-process core logs a mode mismatch and stores no trigger record. The child receives commands
 * on standard input. It opens the gate for the 10-minute plate. For the 130-minute plate it only
 * shows 15.00 on the LED and keeps the car inside.
 */
using System;
using System.Diagnostics;
using System.IO;
using ACS_Parking.Commons.VideoRecognition;
using ACS_Parking.DAL;
using Xunit;

namespace Process_Trigger.Tests
{
    /// <summary>
    /// 车道服务：无人值守车道（相机 CameraType=1）的识别由服务模式的宿主处理，客户端模式不处理
    /// </summary>
    public class ServiceTests
    {
        [Fact]
        public void 无人值守车道_服务模式放行免费车并显示收费车_客户端模式不处理()
        {
            TestDb.Reset("UPDATE tc_recognitioncamera SET CameraType=1 WHERE CameraID=2;\n" +
                "INSERT INTO tc_usercrdtm_in (CarCode, Crdtm, ChannelID, ParkingLotID, ChargeRuleID, GUID) VALUES ('京B15151', now() - interval 10 minute, 1, 1, 1, 'f'), ('京B15152', now() - interval 130 minute, 1, 1, 1, 'g')");
            long mark = TestDb.LogMark();
            CameraHelp.Recognize("127.0.0.12", "京B15151");
            Assert.True(TestDb.Wait(() => TestDb.LogSince(mark).Contains("相机触发识别:相机模式不一致不处理")));
            Assert.Equal(0, TestDb.Count("select count(*) from tc_cartriggerrecords"));

            // A fresh temporary working directory gives the child its own Log folder, so reading
            // from offset 0 sees only the child's output.
            string dir = Directory.CreateTempSubdirectory().FullName;
            ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, WorkingDirectory = dir };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "ParkingHost.dll"));
            start.ArgumentList.Add("service");
            // The child connects to the same freshly reset test database as this process.
            start.Environment["ACS_PARKING_DB"] = DbHelperMySQL.ConnectionString;
            using (Process host = Process.Start(start))
            {
                host.StandardInput.WriteLine("cam 127.0.0.12 京B15151");
                Assert.True(TestDb.Wait(() => TestDb.Count("select count(*) from tc_out_all where CarCode='京B15151'") == 1, 20000));
                System.Threading.Thread.Sleep(2000);   //同一相机2秒内的识别不处理
                host.StandardInput.WriteLine("cam 127.0.0.12 京B15152");
                Assert.True(TestDb.Wait(() => TestDb.LogSince(0, dir).Contains("LED 127.0.0.22:5005 显示:  15.00元"), 20000));
                host.StandardInput.Close();
                host.WaitForExit(10000);
            }
            Assert.Contains("道闸命令：开闸，相机：2(127.0.0.12)，通道：2，车牌：京B15151", TestDb.LogSince(0, dir));
            // The charged plate was not released: no release line was logged and its entry record
            // is still present.
            Assert.DoesNotContain("车牌：京B15152，方式", TestDb.LogSince(0, dir));
            Assert.Equal(1, TestDb.Count("select count(*) from tc_usercrdtm_in where CarCode='京B15152'"));
        }
    }
}
