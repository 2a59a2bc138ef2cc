using System.Collections.Generic;

namespace Lorvolin.Bus.AdminConsole.AcCommon
{
    /// <summary>
    /// Detailed errors of a job, listed by the error information form.
    /// </summary>
    public class ErrorInfoCtrl
    {
        /// <summary>
        /// One error: the task that failed, the device address and the result code.
        /// </summary>
        public class ErrorInfo
        {
            public int TaskCode;
            public string IpAddress;
            public int ErrorCode;
        }

        #region Field
        private readonly List<ErrorInfo> m_List = new List<ErrorInfo>();
        #endregion

        #region Method
        public void Clear()
        {
            lock (m_List) m_List.Clear();
        }

        public int GetCount()
        {
            lock (m_List) return m_List.Count;
        }

        public void Add(int taskCode, string ipAddress, int errorCode)
        {
            ErrorInfo info = new ErrorInfo();
            info.TaskCode = taskCode;
            info.IpAddress = ipAddress;
            info.ErrorCode = errorCode;
            lock (m_List) m_List.Add(info);
        }

        public ErrorInfo[] GetAll()
        {
            lock (m_List) return m_List.ToArray();
        }
        #endregion
    }
}
