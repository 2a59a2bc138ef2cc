using System.Net;

namespace Lorvolin.Bus.AdminConsole.AcCommon
{
    /// <summary>
    /// Which devices of the list a job works on.
    /// </summary>
    public enum TargetDevice
    {
        /// <summary>Every row in list order, for the version check.</summary>
        ChkList,
        /// <summary>Every row in list order, for the software folder comparison.</summary>
        ChkFolder,
        /// <summary>The checked rows.</summary>
        Checked,
        /// <summary>The rows whose last run ended in error.</summary>
        ErrorTerminated,
    }

    /// <summary>
    /// Registration and reported data of one device.
    /// </summary>
    public class DeviceInfoBasic
    {
        #region Field
        private int m_nDevType = -1;
        private int m_nModelNo = -1;
        private string m_strModelName = string.Empty;
        private IPAddress m_IpAddress = IPAddress.Any;
        private int m_nHttpPort = 80;
        private int m_nFtpPort = 21;
        private string m_strUserName = string.Empty;
        private string m_strPassword = string.Empty;
        private byte[] m_MacAddr = null;
        private string m_strVersion = string.Empty;
        private string m_strSerialNo = string.Empty;
        private int m_nResult = 0;
        #endregion

        #region Constructor
        public DeviceInfoBasic()
        {
        }

        public DeviceInfoBasic(DeviceInfoBasic src)
        {
            m_nDevType = src.m_nDevType;
            m_nModelNo = src.m_nModelNo;
            m_strModelName = src.m_strModelName;
            m_IpAddress = src.m_IpAddress;
            m_nHttpPort = src.m_nHttpPort;
            m_nFtpPort = src.m_nFtpPort;
            m_strUserName = src.m_strUserName;
            m_strPassword = src.m_strPassword;
            m_MacAddr = src.m_MacAddr;
            m_strVersion = src.m_strVersion;
            m_strSerialNo = src.m_strSerialNo;
            m_nResult = src.m_nResult;
        }
        #endregion

        #region Property
        public int DevType { get { return m_nDevType; } set { m_nDevType = value; } }
        public int ModelNo { get { return m_nModelNo; } set { m_nModelNo = value; } }
        public string ModelName { get { return m_strModelName; } set { m_strModelName = value; } }
        public IPAddress IpAddress { get { return m_IpAddress; } set { m_IpAddress = value; } }
        public int HttpPort { get { return m_nHttpPort; } set { m_nHttpPort = value; } }
        public int FtpPort { get { return m_nFtpPort; } set { m_nFtpPort = value; } }
        public string UserName { get { return m_strUserName; } set { m_strUserName = value; } }
        public string Password { get { return m_strPassword; } set { m_strPassword = value; } }
        public byte[] MacAddr { get { return m_MacAddr; } set { m_MacAddr = value; } }
        public string Version { get { return m_strVersion; } set { m_strVersion = value; } }
        public string SerialNo { get { return m_strSerialNo; } set { m_strSerialNo = value; } }
        /// <summary>Result code of the last job; 0 before any job.</summary>
        public int Result { get { return m_nResult; } set { m_nResult = value; } }
        #endregion

        #region Method
        /// <summary>
        /// Kind and model number of a model name from the model table; false for an unknown
        /// name, leaving both values as they were.
        /// </summary>
        public static bool ChangeModelNo(string modelName, ref int devType, ref int modelNo)
        {
            return SADeviceProperty.FindModel(modelName, ref devType, ref modelNo);
        }

        /// <summary>
        /// True for the BB cameras, which this tool leaves alone.
        /// </summary>
        public static bool IsModelCameraBB(SystemAdmin.ModelCamera model)
        {
            return SystemAdmin.ModelCamera.BB10 == model || SystemAdmin.ModelCamera.BB20 == model;
        }
        #endregion
    }

    /// <summary>
    /// A device that a job works on, with its state in the job.
    /// </summary>
    public class TargetDeviceInfo : DeviceInfoBasic
    {
        private SystemAdmin.eProgressDeviceStates m_DeviceState = SystemAdmin.eProgressDeviceStates.Waiting;

        public TargetDeviceInfo()
        {
        }

        public TargetDeviceInfo(DeviceInfoBasic src)
            : base(src)
        {
            TargetDeviceInfo target = src as TargetDeviceInfo;
            if (null != target)
            {
                m_DeviceState = target.m_DeviceState;
            }
        }

        public SystemAdmin.eProgressDeviceStates DeviceState
        {
            get { return m_DeviceState; }
            set { m_DeviceState = value; }
        }
    }

    /// <summary>
    /// A device of a firmware update; PreVersion is the version it reports at the end.
    /// </summary>
    public class TargetDeviceInfoVersionUp : TargetDeviceInfo
    {
        private string m_strPreVersion = string.Empty;

        public TargetDeviceInfoVersionUp()
        {
        }

        public TargetDeviceInfoVersionUp(DeviceInfoBasic src)
            : base(src)
        {
            TargetDeviceInfoVersionUp target = src as TargetDeviceInfoVersionUp;
            m_strPreVersion = (null != target) ? target.m_strPreVersion : src.Version;
        }

        public string PreVersion
        {
            get { return m_strPreVersion; }
            set { m_strPreVersion = value; }
        }
    }

    /// <summary>
    /// Address and ports of a device whose state changed.
    /// </summary>
    public class InfoIpAddr
    {
        public int IpAddr;
        public int HttpPortNo;
        public byte[] MacAddr;
    }
}
