using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using Lorvolin.Bus.AdminConsole.AcCommon;
using Lorvolin.Bus.AdminConsole.AcRecCamCtrl;

namespace Lorvolin.Bus.AdminConsole.AcFileIO
{
    /// <summary>
    /// Result of the check of a firmware file.
    /// </summary>
    public class ResultCheckFirmwareFileName
    {
        public SystemAdmin.eSaDeviceKinds DeviceType = (SystemAdmin.eSaDeviceKinds)(-1);
        public int ModelNo = -1;
        public string Version = string.Empty;
    }

    /// <summary>
    /// Result of the check of a firmware folder name.
    /// </summary>
    public class ResultCheckFirmwareFolderName
    {
        public string Version = string.Empty;
    }

    /// <summary>
    /// A firmware file found in a software folder.
    /// </summary>
    public class FirmVerUpInfo
    {
        public string m_fullPath = string.Empty;
        public string m_fileName = string.Empty;
        public string m_Version = string.Empty;
        public string m_update = string.Empty;
    }

    /// <summary>
    /// A firmware file. An .img file is an image whose first line is "MODEL VERSION", with the
    /// lowest SYSTEM version it needs as a third field in an extension unit file. A .tgz file is
    /// a gzip tar archive whose text entries "model" and "version" hold its model and version.
    /// A file without a version leaves it to the name of its folder.
    /// </summary>
    public class VersionUpFile
    {
        public enum VersionUpFileType
        {
            System,
            OS,
            EX,
        }

        #region Const
        private const string ENTRY_MODEL = "model";
        private const string ENTRY_VERSION = "version";
        private const int TAR_BLOCK = 512;
        /// <summary>Folder of one version, such as "V1.20" or "Ver1.20".</summary>
        private static readonly Regex FOLDER_SINGLE = new Regex(@"^V(?:er)?(\d+\.\d+)$", RegexOptions.IgnoreCase);
        /// <summary>Folder of several models, such as "MAX400M_EX950TA_1.20", version last.</summary>
        private static readonly Regex FOLDER_MULTI = new Regex(@"^(?:[^_]+_)+V?(\d+\.\d+)$", RegexOptions.IgnoreCase);
        /// <summary>Recorder models that take no extension unit.</summary>
        private static readonly SystemAdmin.ModelRecorder[] NO_EXTEND_UNIT =
            { SystemAdmin.ModelRecorder.MAX400, SystemAdmin.ModelRecorder.MAX400M, SystemAdmin.ModelRecorder.EX904M, SystemAdmin.ModelRecorder.EX950TA };
        #endregion

        #region Field
        private readonly string m_strPath;
        #endregion

        #region Constructor
        public VersionUpFile(string path)
        {
            m_strPath = path;
        }
        #endregion

        #region Method
        /// <summary>
        /// Checks the file's extension, name and header and returns its model and version. An
        /// unknown model gives ErrNotSupportModel with the version still filled in.
        /// </summary>
        public int CheckValidFormatVersionUpFile(VersionUpFileType type, ref ResultCheckFirmwareFileName result)
        {
            string ext = Path.GetExtension(m_strPath).ToLowerInvariant();
            if (".img" != ext && ".tgz" != ext)
            {
                return FileCtrl.Error(eErrDetails.ErrPopupMsgInvalidFileExt);
            }
            if (Regex.IsMatch(Path.GetFileName(m_strPath), @"[\u3400-\u4DBF\u4E00-\u9FFF\uF900-\uFAFF]"))
            {
                return FileCtrl.Error(eErrDetails.ErrFirmFileContainKanji);
            }
            string[] header = null;
            int nRet = ReadHeader(ref header);
            if (!FileCtrl.IsSuccess(nRet))
            {
                return nRet;
            }
            result = new ResultCheckFirmwareFileName();
            result.Version = header[1];
            int nDevType = -1, nModelNo = -1;
            if (!DeviceInfoBasic.ChangeModelNo(header[0], ref nDevType, ref nModelNo))
            {
                return FileCtrl.Error(eErrDetails.ErrNotSupportModel);
            }
            result.DeviceType = (SystemAdmin.eSaDeviceKinds)nDevType;
            result.ModelNo = nModelNo;
            return FileCtrl.Success();
        }

        /// <summary>
        /// The version held in the file.
        /// </summary>
        public int GetVersion(VersionUpFileType type, SystemAdmin.ModelRecorder model, ref string version)
        {
            string[] header = null;
            int nRet = ReadHeader(ref header);
            if (FileCtrl.IsSuccess(nRet))
            {
                version = header[1];
            }
            return nRet;
        }

        /// <summary>
        /// Whether an extension unit of this file can be updated on the recorder model with the
        /// given SYSTEM version.
        /// </summary>
        public int CanVersionUpExtendUnit(SystemAdmin.eSaDeviceKinds kind, int modelNo, string systemVersion)
        {
            if (SystemAdmin.eSaDeviceKinds.Recorder != kind || 0 <= Array.IndexOf(NO_EXTEND_UNIT, (SystemAdmin.ModelRecorder)modelNo))
            {
                return FileCtrl.Error(eErrDetails.ErrNotSupportVersionUpExtendUnit);
            }
            string[] header = null;
            int nRet = ReadHeader(ref header);
            if (!FileCtrl.IsSuccess(nRet))
            {
                return nRet;
            }
            if (0 < header[2].Length && 0 > CompareVersion(systemVersion, header[2]))
            {
                return FileCtrl.Error(eErrDetails.ErrNotSupportVersionUpExtendUnitNotEnoughSystemVersion);
            }
            return FileCtrl.Success();
        }

        /// <summary>
        /// The version in a folder name of one version, such as "V1.20".
        /// </summary>
        public int CheckValidFormatVersionUpFolder(ref ResultCheckFirmwareFolderName result)
        {
            return MatchFolder(FOLDER_SINGLE, ref result);
        }

        /// <summary>
        /// The version in a folder name of several models, such as "MAX400M_EX950TA_1.20".
        /// </summary>
        public int CheckValidFormatVersionUpFolder_Multi(ref ResultCheckFirmwareFolderName result)
        {
            return MatchFolder(FOLDER_MULTI, ref result);
        }

        private int MatchFolder(Regex pattern, ref ResultCheckFirmwareFolderName result)
        {
            Match m = pattern.Match(Path.GetFileName(m_strPath));
            if (!m.Success)
            {
                return FileCtrl.Error(eErrDetails.ErrInvalidFileFormat);
            }
            result = new ResultCheckFirmwareFolderName();
            result.Version = m.Groups[1].Value;
            return FileCtrl.Success();
        }

        public bool IsSuccess(int code)
        {
            return FileCtrl.IsSuccess(code);
        }

        public int GetDllErrDetail(int code)
        {
            return FileCtrl.GetDllErrDetail(code);
        }

        /// <summary>
        /// Compares two versions "major.minor" as numbers.
        /// </summary>
        private static int CompareVersion(string a, string b)
        {
            int aMajor = 0, aMinor = 0, bMajor = 0, bMinor = 0;
            DeviceCtrl.SplitVersion(a, ref aMajor, ref aMinor);
            DeviceCtrl.SplitVersion(b, ref bMajor, ref bMinor);
            return (aMajor != bMajor) ? aMajor.CompareTo(bMajor) : aMinor.CompareTo(bMinor);
        }

        /// <summary>
        /// Model, version and lowest SYSTEM version of the file; empty where the file has none.
        /// </summary>
        private int ReadHeader(ref string[] header)
        {
            try
            {
                if (".tgz" == Path.GetExtension(m_strPath).ToLowerInvariant())
                {
                    Dictionary<string, string> entries = ReadTgzEntries(m_strPath);
                    string model, version;
                    if (!entries.TryGetValue(ENTRY_MODEL, out model) || !entries.TryGetValue(ENTRY_VERSION, out version))
                    {
                        return FileCtrl.Error(eErrDetails.ErrInvalidFileFormat);
                    }
                    header = new string[] { model.Trim(), version.Trim(), string.Empty };
                    return FileCtrl.Success();
                }
                string firstLine;
                using (StreamReader reader = new StreamReader(m_strPath, Encoding.ASCII))
                {
                    firstLine = reader.ReadLine();
                }
                List<string> fields = new List<string>((firstLine ?? string.Empty).Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
                if (0 == fields.Count)
                {
                    return FileCtrl.Error(eErrDetails.ErrInvalidFileFormat);
                }
                while (fields.Count < 3) fields.Add(string.Empty);
                header = fields.ToArray();
            }
            catch (Exception)
            {
                return FileCtrl.Error(eErrDetails.ErrFileCouldNotOpen);
            }
            return FileCtrl.Success();
        }

        /// <summary>
        /// The regular files of a gzip tar archive as text, by name without a leading "./".
        /// </summary>
        private static Dictionary<string, string> ReadTgzEntries(string path)
        {
            Dictionary<string, string> entries = new Dictionary<string, string>();
            using (GZipStream gz = new GZipStream(File.OpenRead(path), CompressionMode.Decompress))
            {
                byte[] block = new byte[TAR_BLOCK];
                while (TAR_BLOCK == ReadFull(gz, block, TAR_BLOCK) && 0 != block[0])
                {
                    string name = Encoding.ASCII.GetString(block, 0, 100).TrimEnd('\0');
                    int size = Convert.ToInt32(Encoding.ASCII.GetString(block, 124, 12).Trim('\0', ' '), 8);
                    byte[] data = new byte[(size + TAR_BLOCK - 1) / TAR_BLOCK * TAR_BLOCK];
                    ReadFull(gz, data, data.Length);
                    if ('0' == block[156] || 0 == block[156])
                    {
                        entries[name.StartsWith("./") ? name.Substring(2) : name] = Encoding.UTF8.GetString(data, 0, size);
                    }
                }
            }
            return entries;
        }

        private static int ReadFull(Stream stream, byte[] buffer, int count)
        {
            int nRead = 0;
            int n;
            while (nRead < count && 0 < (n = stream.Read(buffer, nRead, count - nRead)))
            {
                nRead += n;
            }
            return nRead;
        }
        #endregion
    }
}
