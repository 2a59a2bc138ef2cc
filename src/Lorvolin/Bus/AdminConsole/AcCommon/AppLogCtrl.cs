using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Lorvolin.Bus.AdminConsole.AcCommon
{
    /// <summary>
    /// The tool's action log: one timestamped line per Write.
    /// </summary>
    public class AppLogCtrl
    {
        #region Field
        private readonly string m_strLogFileName;
        private readonly object m_lock = new object();
        #endregion

        #region Constructor
        public AppLogCtrl(string logFileName)
        {
            m_strLogFileName = logFileName;
        }
        #endregion

        #region Property
        public string LogFileName
        {
            get { return m_strLogFileName; }
        }
        #endregion

        #region Method
        /// <summary>
        /// Appends text with the time while SharedInstance.EnableLog is on.
        /// </summary>
        public void Write(string text)
        {
            if (!SharedInstance.EnableLog)
            {
                return;
            }
            lock (m_lock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_strLogFileName)));
                File.AppendAllText(m_strLogFileName,
                                   DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + text + Environment.NewLine,
                                   Encoding.UTF8);
            }
        }
        #endregion
    }

    /// <summary>
    /// Names of result log files.
    /// </summary>
    public static class AppLogFileCtrl
    {
        /// <summary>
        /// keyword_yyyyMMddHHmmss.log for the given time.
        /// </summary>
        public static string CreateLogFileName(string keyword, DateTime time)
        {
            return keyword + "_" + time.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + ".log";
        }
    }
}
