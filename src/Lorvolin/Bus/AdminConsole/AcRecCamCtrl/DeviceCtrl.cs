using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Lorvolin.Bus.AdminConsole.AcCommon;
using Lorvolin.Bus.AdminConsole.AcFileIO;

namespace Lorvolin.Bus.AdminConsole.AcRecCamCtrl
{
    /// <summary>
    /// Talks to recorders, cameras and encoders over HTTP. GET /getinfo answers lines
    /// "name=", "ver=", "serial=" and "mac="; POST /update?type=system|os|ex&amp;name=FILE takes
    /// a firmware file as its body. Both use basic authentication.
    /// </summary>
    public static class DeviceCtrl
    {
        /// <summary>
        /// What a device reports about itself.
        /// </summary>
        public class StGetInfo
        {
            public string name = string.Empty;
            public string ver = string.Empty;
            public string serialNo = string.Empty;
            public string mac = string.Empty;
        }

        public delegate void DelegateCallbackChangedExecuteState(TargetDeviceInfo devInf);

        #region Const
        private const int TIMEOUT_GET_INFO = 5000;
        #endregion

        #region Field
        private static int s_nExecutiveParallelCount = 8;
        private static int s_nTimeoutSendVersionUpFile = 600;
        #endregion

        #region Property
        /// <summary>The number of devices updated at once.</summary>
        public static int ExecutiveParallelCount
        {
            get { return s_nExecutiveParallelCount; }
            set { s_nExecutiveParallelCount = value; }
        }

        /// <summary>Seconds allowed for sending one firmware file.</summary>
        public static int TimeoutSendVersionUpFile
        {
            get { return s_nTimeoutSendVersionUpFile; }
            set { s_nTimeoutSendVersionUpFile = value; }
        }
        #endregion

        #region Result code
        public static bool IsSuccess(int code)
        {
            return ReturnValue.IsSuccess(code);
        }

        public static int GetDllErrClass(int code)
        {
            return ReturnValue.GetErrClass(code);
        }

        public static int GetDllErrDetail(int code)
        {
            return ReturnValue.GetErrDetail(code);
        }
        #endregion

        #region Model
        /// <summary>
        /// True when a file of fileModelNo suits a device of another model, deviceModelNo: the
        /// EX950TA takes the files of the MAX400M.
        /// </summary>
        public static bool IsFriendFirmwareType(SystemAdmin.eSaDeviceKinds kind, int fileModelNo, int deviceModelNo)
        {
            return SystemAdmin.eSaDeviceKinds.Recorder == kind
                && (int)SystemAdmin.ModelRecorder.MAX400M == fileModelNo
                && (int)SystemAdmin.ModelRecorder.EX950TA == deviceModelNo;
        }

        /// <summary>
        /// Major and minor numbers of a version such as "1.20"; letters before the numbers are
        /// skipped and a part that is not a number gives 0.
        /// </summary>
        public static void SplitVersion(string version, ref int major, ref int minor)
        {
            string[] parts = version.TrimStart('V', 'v', 'e', 'r', ' ').Split('.');
            if (!int.TryParse(parts[0], out major)) major = 0;
            if (2 > parts.Length || !int.TryParse(parts[1], out minor)) minor = 0;
        }
        #endregion

        #region Device
        /// <summary>
        /// Asks a device for its model, version, serial number and MAC address.
        /// </summary>
        public static int GetInfo(int ipAddr, int httpPort, string user, string password, ref StGetInfo info)
        {
            HttpWebRequest req = CreateRequest(ipAddr, httpPort, "getinfo", user, password);
            req.Timeout = TIMEOUT_GET_INFO;
            string body = null;
            int nRet = Send(req, null, ref body);
            if (!IsSuccess(nRet))
            {
                return nRet;
            }
            info = new StGetInfo();
            foreach (string line in body.Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (0 > eq) continue;
                string value = line.Substring(eq + 1).Trim();
                switch (line.Substring(0, eq).Trim())
                {
                    case "name": info.name = value; break;
                    case "ver": info.ver = value; break;
                    case "serial": info.serialNo = value; break;
                    case "mac": info.mac = value; break;
                }
            }
            return nRet;
        }

        /// <summary>
        /// Batch mode: each device gets the newest file of its own kind and model from the tables
        /// indexed by model number.
        /// </summary>
        public static int UpdateFirmware(ArrayList camNewest, ArrayList recNewest, ArrayList decNewest, TargetDeviceInfo[] targets, DelegateCallbackChangedExecuteState callback)
        {
            return UpdateDevices(targets, callback, delegate(TargetDeviceInfo dev, List<KeyValuePair<string, string>> files)
            {
                ArrayList table = recNewest;
                if (SystemAdmin.eSaDeviceKinds.Camera == (SystemAdmin.eSaDeviceKinds)dev.DevType
                    || SystemAdmin.eSaDeviceKinds.BackCamera == (SystemAdmin.eSaDeviceKinds)dev.DevType)
                {
                    table = camNewest;
                }
                else if (SystemAdmin.eSaDeviceKinds.Encoder == (SystemAdmin.eSaDeviceKinds)dev.DevType)
                {
                    table = decNewest;
                }
                FirmVerUpInfo file = (0 <= dev.DevType && 0 <= dev.ModelNo && dev.ModelNo < table.Count) ? (FirmVerUpInfo)table[dev.ModelNo] : null;
                if (null == file)
                {
                    return false;
                }
                files.Add(new KeyValuePair<string, string>("system", file.m_fullPath));
                return true;
            });
        }

        /// <summary>
        /// Choice mode: the chosen files go to the devices of the file's kind and model, or of a
        /// model that accepts it; an empty path is not sent.
        /// </summary>
        public static int UpdateFirmware(SystemAdmin.eSaDeviceKinds kind, int modelNo, string systemPath, string osPath, string extendPath, TargetDeviceInfo[] targets, DelegateCallbackChangedExecuteState callback)
        {
            return UpdateDevices(targets, callback, delegate(TargetDeviceInfo dev, List<KeyValuePair<string, string>> files)
            {
                if ((int)kind != dev.DevType || (modelNo != dev.ModelNo && !IsFriendFirmwareType(kind, modelNo, dev.ModelNo)))
                {
                    return false;
                }
                string[] types = { "system", "os", "ex" };
                string[] paths = { systemPath, osPath, extendPath };
                for (int i = 0; i < paths.Length; i++)
                {
                    if (!string.IsNullOrEmpty(paths[i]))
                    {
                        files.Add(new KeyValuePair<string, string>(types[i], paths[i]));
                    }
                }
                return true;
            });
        }

        /// <summary>
        /// Picks the files for a device that has reported its model; false when none suits it.
        /// </summary>
        private delegate bool DelegateSelectFiles(TargetDeviceInfo dev, List<KeyValuePair<string, string>> files);

        /// <summary>
        /// Updates the devices on up to ExecutiveParallelCount threads; success only when every
        /// device succeeded.
        /// </summary>
        private static int UpdateDevices(TargetDeviceInfo[] targets, DelegateCallbackChangedExecuteState callback, DelegateSelectFiles selectFiles)
        {
            Queue<TargetDeviceInfo> queue = new Queue<TargetDeviceInfo>(targets);
            bool bAllSucceeded = true;
            List<Thread> threads = new List<Thread>();
            for (int i = 0; i < Math.Max(1, Math.Min(ExecutiveParallelCount, targets.Length)); i++)
            {
                Thread thread = new Thread(delegate()
                {
                    while (true)
                    {
                        TargetDeviceInfo dev;
                        lock (queue)
                        {
                            if (0 == queue.Count) return;
                            dev = queue.Dequeue();
                        }
                        UpdateDevice(dev, callback, selectFiles);
                        if (!IsSuccess(dev.Result))
                        {
                            bAllSucceeded = false;
                        }
                    }
                });
                thread.IsBackground = true;
                thread.Start();
                threads.Add(thread);
            }
            foreach (Thread thread in threads)
            {
                thread.Join();
            }
            return bAllSucceeded ? ReturnValue.Success(ModuleTypes.AcRecCamCtrl, eErrDetails.None)
                                 : ReturnValue.Error(ModuleTypes.AcRecCamCtrl, eErrDetails.ErrCommunication);
        }

        private static void UpdateDevice(TargetDeviceInfo dev, DelegateCallbackChangedExecuteState callback, DelegateSelectFiles selectFiles)
        {
            dev.DeviceState = SystemAdmin.eProgressDeviceStates.Progress;
            callback(dev);

            int ip = ConvertIp.ToInt(dev.IpAddress);
            TargetDeviceInfoVersionUp verUp = dev as TargetDeviceInfoVersionUp;
            StGetInfo info = null;
            int nRet = GetInfo(ip, dev.HttpPort, dev.UserName, dev.Password, ref info);
            if (IsSuccess(nRet))
            {
                int nDevType = dev.DevType, nModelNo = dev.ModelNo;
                DeviceInfoBasic.ChangeModelNo(info.name, ref nDevType, ref nModelNo);
                dev.DevType = nDevType;
                dev.ModelNo = nModelNo;
                dev.ModelName = info.name;
                dev.MacAddr = ConvertMAC.ToByteArry(info.mac);
                dev.SerialNo = info.serialNo;
                dev.Version = info.ver;
                if (null != verUp) verUp.PreVersion = info.ver;

                List<KeyValuePair<string, string>> files = new List<KeyValuePair<string, string>>();
                if (!selectFiles(dev, files))
                {
                    nRet = ReturnValue.Error(ModuleTypes.AcRecCamCtrl, eErrDetails.ErrNotSupportModel);
                }
                foreach (KeyValuePair<string, string> file in files)
                {
                    if (IsSuccess(nRet))
                    {
                        nRet = SendFile(ip, dev, file.Key, file.Value);
                    }
                }
                StGetInfo after = null;
                if (IsSuccess(nRet) && IsSuccess(nRet = GetInfo(ip, dev.HttpPort, dev.UserName, dev.Password, ref after)))
                {
                    if (null != verUp) verUp.PreVersion = after.ver;
                    bool bSystemSent = files.Exists(delegate(KeyValuePair<string, string> f) { return "system" == f.Key; });
                    nRet = ReturnValue.Success(ModuleTypes.AcRecCamCtrl,
                                               (bSystemSent && after.ver == info.ver) ? eErrDetails.SameVersionAfterUpdate : eErrDetails.None);
                }
            }
            dev.Result = nRet;
            dev.DeviceState = SystemAdmin.eProgressDeviceStates.Done;
            callback(dev);
        }

        private static int SendFile(int ip, TargetDeviceInfo dev, string type, string path)
        {
            byte[] data;
            try
            {
                data = File.ReadAllBytes(path);
            }
            catch (Exception)
            {
                return ReturnValue.Error(ModuleTypes.AcRecCamCtrl, eErrDetails.ErrFileCouldNotOpen);
            }
            HttpWebRequest req = CreateRequest(ip, dev.HttpPort, "update?type=" + type + "&name=" + Uri.EscapeDataString(Path.GetFileName(path)), dev.UserName, dev.Password);
            req.Method = "POST";
            req.Timeout = TimeoutSendVersionUpFile * 1000;
            req.ReadWriteTimeout = req.Timeout;
            string body = null;
            return Send(req, data, ref body);
        }

        private static HttpWebRequest CreateRequest(int ipAddr, int httpPort, string pathAndQuery, string user, string password)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create("http://" + ConvertIp.ToString(ipAddr) + ":" + httpPort + "/" + pathAndQuery);
            req.Proxy = null;
            req.KeepAlive = false;
            req.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
            return req;
        }

        /// <summary>
        /// Sends a request; a refused request gives its HTTP status as the detail (401 for the
        /// user or password, 5064 for software that the hardware refuses), no answer gives 5019.
        /// </summary>
        private static int Send(HttpWebRequest req, byte[] data, ref string body)
        {
            try
            {
                if (null != data)
                {
                    req.ContentLength = data.Length;
                    using (Stream stream = req.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                    }
                }
                using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
                using (StreamReader reader = new StreamReader(res.GetResponseStream(), Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                return ReturnValue.Success(ModuleTypes.AcRecCamCtrl, eErrDetails.None);
            }
            catch (WebException ex)
            {
                HttpWebResponse res = ex.Response as HttpWebResponse;
                if (null == res)
                {
                    return ReturnValue.Error(ModuleTypes.AcRecCamCtrl, eErrDetails.ErrCommunication);
                }
                int nStatus = (int)res.StatusCode;
                res.Close();
                return ReturnValue.Error(ModuleTypes.AcRecCamCtrl,
                                         (int)HttpStatusCode.UnsupportedMediaType == nStatus ? (int)eErrDetails.UnsupportHardware : nStatus);
            }
        }
        #endregion
    }
}
