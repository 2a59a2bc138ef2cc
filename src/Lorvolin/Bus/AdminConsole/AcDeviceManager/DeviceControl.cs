/*
 * Pings each listed device in turn with one Ping object, a one-second wait each, and stores the
 * outcome in the device's Result as an AcDeviceManager result code. IsSuccess reads those codes
 * back.
 */
using System;
using System.Net.NetworkInformation;
using Lorvolin.Bus.AdminConsole.AcCommon;

namespace Lorvolin.Bus.AdminConsole.AcDeviceManager
{
    /// <summary>
    /// Reaches devices on the network.
    /// </summary>
    public class DeviceControl
    {
        #region Const
        private const int TIMEOUT_PING = 1000;
        #endregion

        #region Method
        /// <summary>
        /// Pings every device and sets its Result to success or ErrPing.
        /// </summary>
        public void PingDevices(TargetDeviceInfo[] devices)
        {
            using (Ping ping = new Ping())
            {
                foreach (TargetDeviceInfo dev in devices)
                {
                    bool bReplied;
                    try
                    {
                        // A device that does not answer in time, or a send that throws (for
                        // example for a bad address), both count as no reply, so one device cannot
                        // stop the loop.
                        bReplied = IPStatus.Success == ping.Send(dev.IpAddress, TIMEOUT_PING).Status;
                    }
                    catch (Exception)
                    {
                        bReplied = false;
                    }
                    // A reply gives (5000 << 16) | 7000 = 327687000; no reply gives (7001 << 16) |
                    // (7000 + 2) = 458824538. The low part ends in 0 for success and 2 for error.
                    dev.Result = bReplied ? ReturnValue.Success(ModuleTypes.AcDeviceManager, eErrDetails.None)
                                          : ReturnValue.Error(ModuleTypes.AcDeviceManager, eErrDetails.ErrPing);
                }
            }
        }

        public static bool IsSuccess(int code)
        {
            // Only the low 16 bits are read. 327687000 leaves 7000, which is nonzero and ends in
            // 0, so it is a success; 458824538 leaves 7002, so it is not.
            return ReturnValue.IsSuccess(code);
        }
        #endregion
    }
}
