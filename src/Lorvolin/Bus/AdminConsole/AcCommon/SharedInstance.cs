using System;
using System.IO;

namespace Lorvolin.Bus.AdminConsole.AcCommon
{
    /// <summary>
    /// Values shared by every part of a tool.
    /// </summary>
    public static class SharedInstance
    {
        #region Field
        private static AppLogCtrl s_AppLog;
        private static bool s_EnableLog = true;
        private static WordingCtrl.LanguageType s_Language = WordingCtrl.LanguageType.ENGLISH;
        private static WordingCtrl s_WordingCtrl;
        private static string s_StdFontFaceName = "Arial";
        private static float s_StdFontSize = 9f;
        #endregion

        #region Property
        public static AppLogCtrl AppLog { get { return s_AppLog; } set { s_AppLog = value; } }

        /// <summary>
        /// The Data folder beside the program.
        /// </summary>
        public static string DataPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"); }
        }

        /// <summary>
        /// Whether AppLog writes; argument 0 of the tool sets it.
        /// </summary>
        public static bool EnableLog { get { return s_EnableLog; } set { s_EnableLog = value; } }
        public static WordingCtrl.LanguageType Language { get { return s_Language; } set { s_Language = value; } }
        public static WordingCtrl WordingCtrl { get { return s_WordingCtrl; } set { s_WordingCtrl = value; } }
        public static string StdFontFaceName { get { return s_StdFontFaceName; } set { s_StdFontFaceName = value; } }
        public static float StdFontSize { get { return s_StdFontSize; } set { s_StdFontSize = value; } }
        #endregion

        #region Method
        /// <summary>
        /// The name of a model from the model table; empty for an unknown model.
        /// </summary>
        public static string GetModelName(SystemAdmin.eSaDeviceKinds kind, int modelNo)
        {
            return SADeviceProperty.FindModelName(kind, modelNo);
        }
        #endregion
    }

    /// <summary>
    /// Error of the tool's start, with its code.
    /// </summary>
    public class AdminConsoleException : Exception
    {
        private int m_nErrorCode;

        public AdminConsoleException(int errorCode)
            : base("AdminConsole error " + errorCode)
        {
            m_nErrorCode = errorCode;
        }

        public int ErrorCode
        {
            get { return m_nErrorCode; }
        }
    }
}
