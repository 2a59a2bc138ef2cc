/*
 * Saves and loads the tool's device list as UTF-8 CSV text, one device per line, using CsvLine for
 * quoting and splitting. Load turns each line back into a DeviceInfoBasic, looks up the model
 * name's kind and number in the model table, and hands back the list only when every line could be
 * read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Lorvolin.Bus.AdminConsole.AcCommon;

namespace Lorvolin.Bus.AdminConsole.AcFileIO
{
    /// <summary>
    /// The tool's own device list file: one device a line of IP, HTTP port, FTP port, user,
    /// password, model, MAC, version and serial.
    /// </summary>
    public class DeviceInfoBasicCsv
    {
        #region Const
        private const int FIELD_COUNT = 9;
        #endregion

        #region Method
        public int Save(string fileName, DeviceInfoBasic[] devInfos)
        {
            StringBuilder sb = new StringBuilder();
            foreach (DeviceInfoBasic dev in devInfos)
            {
                // CsvLine.Join quotes any field holding a comma or quote, so such passwords or
                // names survive. A null MacAddr is written as an empty field, which Load reads
                // back as null.
                sb.AppendLine(CsvLine.Join(dev.IpAddress.ToString(), dev.HttpPort.ToString(), dev.FtpPort.ToString(),
                                           dev.UserName, dev.Password, dev.ModelName,
                                           ConvertMAC.ToString(dev.MacAddr, "-"), dev.Version, dev.SerialNo));
            }
            try
            {
                File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
            }
            catch (Exception)
            {
                // The file is written in one call and replaced if it exists. Any failure is
                // reported as ErrFileCouldNotOpen.
                return FileCtrl.Error(eErrDetails.ErrFileCouldNotOpen);
            }
            return FileCtrl.Success();
        }

        /// <summary>
        /// Reads what Save wrote; a line it cannot read fails the whole load.
        /// </summary>
        public int Load(string fileName, ref DeviceInfoBasic[] devInfos)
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
            List<DeviceInfoBasic> list = new List<DeviceInfoBasic>();
            foreach (string line in lines)
            {
                // Blank lines are skipped, so the final line break left by AppendLine does not
                // count as a device.
                if (0 == line.Trim().Length)
                {
                    continue;
                }
                string[] f = CsvLine.Split(line);
                DeviceInfoBasic dev = new DeviceInfoBasic();
                IPAddress ip;
                int nHttp, nFtp;
                // Only the field count, the IP and whether both ports parse as integers are
                // checked. Port ranges are not checked.
                if (FIELD_COUNT != f.Length || !IPAddress.TryParse(f[0], out ip)
                    || !int.TryParse(f[1], out nHttp) || !int.TryParse(f[2], out nFtp))
                {
                    // Returns before devInfos is assigned, so the caller's array is left unchanged
                    // and the lines already read are dropped.
                    return FileCtrl.Error(eErrDetails.ErrInvalidFileFormat);
                }
                dev.IpAddress = ip;
                dev.HttpPort = nHttp;
                dev.FtpPort = nFtp;
                dev.UserName = f[3];
                dev.Password = f[4];
                dev.ModelName = f[5];
                int nDevType = -1, nModelNo = -1;
                // The model table stays empty until SADeviceProperty.CreateStaticVariableData has
                // run. An unknown name leaves DevType and ModelNo at -1 while ModelName keeps the
                // text.
                if (DeviceInfoBasic.ChangeModelNo(f[5], ref nDevType, ref nModelNo))
                {
                    dev.DevType = nDevType;
                    dev.ModelNo = nModelNo;
                }
                // An unreadable MAC gives null here instead of failing the load.
                dev.MacAddr = ConvertMAC.ToByteArry(f[6]);
                dev.Version = f[7];
                dev.SerialNo = f[8];
                list.Add(dev);
            }
            devInfos = list.ToArray();
            return FileCtrl.Success();
        }

        public bool IsSuccess(int code)
        {
            return FileCtrl.IsSuccess(code);
        }
        #endregion
    }
}
