using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Lorvolin.Bus.AdminConsole.AcCommon;

namespace Lorvolin.Bus.AdminConsole.AcFileIO
{
    /// <summary>
    /// The device property file that the main console exports: a CSV whose header line names
    /// the columns ModelName, IPAddress, HttpPort, UserName and Password, then one device a line.
    /// </summary>
    public class FileDeviceProperty
    {
        public enum FileFormat
        {
            Csv,
        }

        public enum Status
        {
            Reading,
            Completed,
        }

        public delegate void DelegateProgress(Status stat, int progressPercent);

        #region Const
        private static readonly string[] COLUMNS = { "ModelName", "IPAddress", "HttpPort", "UserName", "Password" };
        #endregion

        #region Field
        private DelegateProgress m_Progress;
        #endregion

        #region Method
        public void SetProgressCallback(DelegateProgress progress)
        {
            m_Progress = progress;
        }

        /// <summary>
        /// Reads the devices after the header line headerLineNo (1-based). Devices of a known model
        /// come back with their kind and model number; every other line is left out and reported
        /// in errors. Success only when no line was left out.
        /// </summary>
        public int Load(FileFormat format, string fileName, ref DeviceInfoBasic[] devInfos, ref FileErrorInformation[] errors, int headerLineNo)
        {
            string[] lines;
            try
            {
                lines = File.ReadAllLines(fileName, Encoding.UTF8);
            }
            catch (Exception)
            {
                return FileCtrl.Error(eErrDetails.ErrFileCouldNotOpen);
            }
            if (lines.Length < headerLineNo)
            {
                return FileCtrl.Error(eErrDetails.ErrInvalidFileFormat);
            }
            List<string> header = new List<string>(CsvLine.Split(lines[headerLineNo - 1]));
            int[] col = new int[COLUMNS.Length];
            for (int i = 0; i < COLUMNS.Length; i++)
            {
                col[i] = header.FindIndex(delegate(string name) { return 0 == string.Compare(name.Trim(), COLUMNS[i], true); });
                if (0 > col[i])
                {
                    return FileCtrl.Error(eErrDetails.ErrInvalidFileFormat);
                }
            }

            List<DeviceInfoBasic> devices = new List<DeviceInfoBasic>();
            List<FileErrorInformation> errorList = new List<FileErrorInformation>();
            for (int n = headerLineNo; n < lines.Length; n++)
            {
                if (null != m_Progress)
                {
                    m_Progress(Status.Reading, 100 * n / lines.Length);
                }
                if (0 == lines[n].Trim().Length)
                {
                    continue;
                }
                string[] f = CsvLine.Split(lines[n]);
                DeviceInfoBasic dev = new DeviceInfoBasic();
                IPAddress ip;
                int nHttp, nDevType = -1, nModelNo = -1;
                if (f.Length < header.Count || !IPAddress.TryParse(f[col[1]], out ip) || !int.TryParse(f[col[2]], out nHttp))
                {
                    errorList.Add(new FileErrorInformation(n + 1, eErrDetails.ErrInvalidFileFormat));
                    continue;
                }
                if (!DeviceInfoBasic.ChangeModelNo(f[col[0]], ref nDevType, ref nModelNo))
                {
                    errorList.Add(new FileErrorInformation(n + 1, eErrDetails.ErrNotSupportModel));
                    continue;
                }
                dev.ModelName = f[col[0]].Trim();
                dev.DevType = nDevType;
                dev.ModelNo = nModelNo;
                dev.IpAddress = ip;
                dev.HttpPort = nHttp;
                dev.UserName = f[col[3]];
                dev.Password = f[col[4]];
                devices.Add(dev);
            }
            if (null != m_Progress)
            {
                m_Progress(Status.Completed, 100);
            }
            devInfos = devices.ToArray();
            errors = errorList.ToArray();
            return (0 == errorList.Count) ? FileCtrl.Success() : FileCtrl.Error(errorList[0].ErrorCode);
        }

        public bool IsSuccess(int code)
        {
            return FileCtrl.IsSuccess(code);
        }
        #endregion
    }
}
