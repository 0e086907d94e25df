/*
 * Makes sure a vehicle seen by both cameras of a lane is handled once, while results from a
 * single-camera lane pass straight through. The constructor finds the channel and up to two
 * different cameras in TableDataCache, falling back to a database lookup and then to a bare
 * channel object. ProcessCameraResult is then called for each recognition. Under one lock, the
 * first result of a pair becomes waitingResult, and its calling thread blocks for up to
 * SameCarTimeOut ms. A result from the other camera that arrives meanwhile is handed over through
 * otherResult, wakes the waiter and returns false. The waiter stores the better result and its
 * time, which suppresses a matching result from the other camera for DiffCarTime ms.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using ACS_Parking.Model;
using Util;

namespace ACS_Parking.Commons
{
    /// <summary>
    /// 通道双相机处理：单相机通道识别结果直接处理；同一通道两台相机时，
    /// 先到的结果等待另一相机的结果（超时时间内），取较好的一个只处理一次
    /// </summary>
    public class DoubleCamera
    {
        /// <summary>
        /// One lock guards waitingResult, otherResult, lastResult and lastTime, and is also the
        /// monitor that the waiting call sleeps on and that the other camera's call pulses.
        /// </summary>
        private readonly object sync = new object();

        /// <summary>
        /// 等待中的结果（先到的相机）
        /// </summary>
        private CameraResult waitingResult;

        /// <summary>
        /// 等待期间另一相机送来的结果
        /// </summary>
        private CameraResult otherResult;

        /// <summary>
        /// 最近一次已处理的结果及处理时间
        /// </summary>
        private CameraResult lastResult;
        /// <summary>
        /// Set after each processed pair together with lastResult, and used to measure the
        /// DiffCarTime window.
        /// </summary>
        private DateTime lastTime = DateTime.MinValue;

        /// <summary>
        /// 通道
        /// </summary>
        public tc_channel channel { get; private set; }

        /// <summary>
        /// 通道第一台相机（主相机）
        /// </summary>
        public view_camerabychannel modelCamera1 { get; private set; }

        /// <summary>
        /// 通道第二台相机（无则为null）
        /// </summary>
        public view_camerabychannel modelCamera2 { get; private set; }

        /// <summary>
        /// 等待同一车辆另一相机结果的超时时间（毫秒）
        /// </summary>
        public int SameCarTimeOut { get; private set; }

        /// <summary>
        /// 已处理车辆后，另一相机相同车牌的结果视为同一辆车的时间（毫秒）
        /// </summary>
        public int DiffCarTime { get; private set; }

        /// <summary>
        /// 是否双相机通道
        /// </summary>
        public bool IsDoubleCamera
        {
            // Both slots are filled only when the constructor found two cameras with different
            // CameraIDs, so a lane that lists the same camera twice is treated as single-camera.
            get { return modelCamera1 != null && modelCamera2 != null; }
        }

        /// <summary>
        /// 构造：按通道编号从缓存取通道及其相机
        /// </summary>
        /// <param name="channelID">通道编号</param>
        /// <param name="sameCarTimeOut">等待另一相机结果的超时时间（毫秒）</param>
        /// <param name="diffCarTime">同一车辆判断时间（毫秒）</param>
        public DoubleCamera(int channelID, int sameCarTimeOut, int diffCarTime)
        {
            SameCarTimeOut = sameCarTimeOut;
            DiffCarTime = diffCarTime;

            // The cache is searched first, and the database only when the cache has no matching
            // channel.
            channel = TableDataCache.AllChannelList.Find(b => b.ChannelID == channelID);
            if (channel == null)
            {
                try
                {
                    // A query exception is logged and swallowed, so the code falls through to the
                    // placeholder channel below.
                    channel = new ACS_Parking.BLL.tc_channel().GetModel(channelID);
                }
                catch (Exception ex)
                {
                    LogFile.WriteErrorLogMessage("双相机初始化：查询通道信息异常，通道id" + channelID + "，" + ex.Message);
                }
            }
            if (channel == null)
            {
                LogFile.WriteLogMessage("双相机初始化：未找到通道信息，通道id" + channelID);
                // The placeholder carries only ChannelID, so channel is never null and later log
                // lines can read channel.ChannelID.
                channel = new tc_channel() { ChannelID = channelID };
            }

            // Cameras are taken in cache order. For entries with CameraIDs 5, 5, 7 the result is
            // camera1=5 and camera2=7, and any further entries are ignored.
            List<view_camerabychannel> cameras = TableDataCache.AllModelCameraList.FindAll(b => b.ChannelID == channelID);
            foreach (view_camerabychannel item in cameras)
            {
                if (modelCamera1 == null)
                    modelCamera1 = item;
                else if (modelCamera2 == null && item.CameraID != modelCamera1.CameraID)
                    modelCamera2 = item;
            }
            LogFile.WriteLogMessage(string.Format("通道{0}相机：{1}{2}", channelID,
                modelCamera1 == null ? "无" : modelCamera1.CameraIP,
                modelCamera2 == null ? "" : "，" + modelCamera2.CameraIP + "（双相机）"));
        }

        /// <summary>
        /// 该相机是否属于本通道
        /// </summary>
        public bool HasCameraByIp(string cameraIp)
        {
            // Both sides are trimmed and compared with exact, case-sensitive string equality.
            if (string.IsNullOrEmpty(cameraIp))
                return false;
            string ip = cameraIp.Trim();
            return (modelCamera1 != null && modelCamera1.CameraIP != null && modelCamera1.CameraIP.Trim() == ip)
                || (modelCamera2 != null && modelCamera2.CameraIP != null && modelCamera2.CameraIP.Trim() == ip);
        }

        /// <summary>
        /// 处理相机识别结果，返回是否继续处理该结果
        /// 单相机：直接返回true；
        /// 双相机：先到的结果等待另一相机的结果（SameCarTimeOut），收到后otherCameraResult为另一相机结果；
        /// 等待期间到达的另一相机结果交给等待方后返回false；
        /// 已处理车辆后DiffCarTime内另一相机相同车牌（或无车牌）的结果视为同一辆车，返回false
        /// </summary>
        /// <param name="result">本次识别结果</param>
        /// <param name="otherCameraResult">另一相机的识别结果（无则为null）</param>
        /// <param name="recognitioncameraList">识别相机列表（补全相机编号）</param>
        public bool ProcessCameraResult(ref CameraResult result, ref CameraResult otherCameraResult, List<tc_recognitioncamera> recognitioncameraList)
        {
            // Cleared first so that every early return reports no other-camera result.
            otherCameraResult = null;
            if (result == null)
                return false;

            // A missing cameraID is filled by an exact IP match against the given list, before the
            // single-camera return, so both paths get it. This changes the caller's object.
            if (string.IsNullOrEmpty(result.cameraID) && recognitioncameraList != null)
            {
                string ip = result.cameraip;
                tc_recognitioncamera camera = recognitioncameraList.Find(b => b.CameraIP == ip);
                if (camera != null)
                    result.cameraID = camera.CameraID.ToString();
            }

            // Single-camera lanes never touch the pairing state and never block.
            if (!IsDoubleCamera)
                return true;

            lock (sync)
            {
                // Captured once and used both for the DiffCarTime check and as the start of the
                // wait deadline.
                DateTime now = DateTime.Now;

                //另一相机已处理同一辆车
                if (lastResult != null && lastResult.cameraip != result.cameraip
                    && (now - lastTime).TotalMilliseconds <= DiffCarTime && IsSameCar(lastResult, result))
                {
                    // Only a different IP is suppressed here. With DiffCarTime=3000, if camera A's
                    // result was stored at t, camera B with the same plate at t+2s is dropped,
                    // while at t+4s it goes on to pairing.
                    LogFile.WriteLogMessage(string.Format("双相机：通道{0}相机{1}识别{2}，另一相机已处理同一车辆{3}，不处理",
                        channel.ChannelID, result.cameraip, result.pateno, lastResult.pateno));
                    return false;
                }

                // Another call is already waiting, so this call hands its result over or drops it,
                // and never waits itself.
                if (waitingResult != null)
                {
                    if (waitingResult.cameraip != result.cameraip)
                    {
                        //交给等待中的另一相机结果一起处理
                        otherResult = result;
                        // The waiter cannot resume until this call leaves the lock. A second
                        // result from another camera arriving before then overwrites otherResult.
                        Monitor.PulseAll(sync);
                        LogFile.WriteLogMessage(string.Format("双相机：通道{0}相机{1}识别{2}，交给等待中的相机{3}处理",
                            channel.ChannelID, result.cameraip, result.pateno, waitingResult.cameraip));
                    }
                    else
                    {
                        LogFile.WriteLogMessage(string.Format("双相机：通道{0}相机{1}等待中重复识别{2}，不处理",
                            channel.ChannelID, result.cameraip, result.pateno));
                    }
                    // Both branches return false, so only the waiting call returns true for the
                    // pair.
                    return false;
                }

                //先到的结果：等待另一相机
                waitingResult = result;
                // Clears any leftover result so the loop below waits only for a result delivered
                // during this wait.
                otherResult = null;
                DateTime deadline = now.AddMilliseconds(SameCarTimeOut);
                while (otherResult == null)
                {
                    // Recomputed on each pass so wake-ups without a result do not extend the total
                    // wait. With SameCarTimeOut=1000 and a wake-up at 300 ms, it waits about 700
                    // ms more. Monitor.Wait releases the lock while blocked, which lets other
                    // callers in.
                    int remaining = (int)(deadline - DateTime.Now).TotalMilliseconds;
                    if (remaining <= 0)
                        break;
                    Monitor.Wait(sync, remaining);
                }

                // Null here means the wait timed out.
                otherCameraResult = otherResult;
                // Reset so the next vehicle starts a new pair.
                waitingResult = null;
                otherResult = null;
                // The stored result is the better of the two, and lastTime is taken after the
                // wait, so the DiffCarTime window counts from the end of the wait. The caller's
                // result is not replaced.
                lastResult = GetRightResult(result, otherCameraResult);
                lastTime = DateTime.Now;
                LogFile.WriteLogMessage(string.Format("双相机：通道{0}相机{1}识别{2}，另一相机结果：{3}",
                    channel.ChannelID, result.cameraip, result.pateno,
                    otherCameraResult == null ? "超时未收到" : otherCameraResult.cameraip + "识别" + otherCameraResult.pateno));
                return true;
            }
        }

        /// <summary>
        /// 取较好的识别结果：有车牌优先于无车牌，其次可信度高的优先，相同时取先到的结果
        /// </summary>
        public CameraResult GetRightResult(CameraResult result, CameraResult otherCameraResult)
        {
            // If either result is null, the other one is returned.
            if (otherCameraResult == null)
                return result;
            if (result == null)
                return otherCameraResult;

            bool hasPlate = HasPlate(result);
            bool otherHasPlate = HasPlate(otherCameraResult);
            // A recognized plate wins over no plate, whatever the confidence.
            if (hasPlate != otherHasPlate)
                return hasPlate ? result : otherCameraResult;

            // Strictly greater is required, so a tie keeps the first argument. For "85%" against
            // "90", the values 85 and 90 make the second argument win.
            return GetReliability(otherCameraResult) > GetReliability(result) ? otherCameraResult : result;
        }

        /// <summary>
        /// 是否同一辆车：车牌相同，或其中一个未识别车牌
        /// </summary>
        private static bool IsSameCar(CameraResult a, CameraResult b)
        {
            // A missing plate on either side matches any plate.
            if (!HasPlate(a) || !HasPlate(b))
                return true;
            // Plates are trimmed and compared ordinally, ignoring case.
            return string.Equals(a.pateno.Trim(), b.pateno.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static bool HasPlate(CameraResult result)
        {
            // An empty plate or either of the two placeholder texts counts as no plate.
            return result != null && !string.IsNullOrEmpty(result.pateno) && result.pateno != "无车牌" && result.pateno != "未识别";
        }

        private static double GetReliability(CameraResult result)
        {
            double value;
            // Trailing percent signs are removed and the number is parsed in the invariant
            // culture, so " 92.5% " gives 92.5. Null, empty or unparseable text gives 0.
            if (result != null && !string.IsNullOrEmpty(result.Reliability)
                && double.TryParse(result.Reliability.Trim().TrimEnd('%'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return value;
            return 0;
        }
    }
}
