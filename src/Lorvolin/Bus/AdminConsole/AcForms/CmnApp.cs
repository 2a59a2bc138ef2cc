using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Lorvolin.Bus.AdminConsole.AcCommon;

namespace Lorvolin.Bus.AdminConsole.AcForms
{
    /// <summary>
    /// Base of the AdminConsole tools' application classes.
    /// </summary>
    public class CmnApp
    {
        #region Const
        /// <summary>The process name of the main console that starts the tools.</summary>
        private const string MAIN_CONSOLE_PROCESS = "AdminConsole";
        private const string WORK_DIRECTORY = "Work";
        #endregion

        #region Property
        /// <summary>
        /// The loaded wording. Before the tool has loaded its word files, words_Common.csv and the
        /// tool's own words_&lt;program&gt;.csv are read in SharedInstance.Language, so that the
        /// start's error messages have their texts.
        /// </summary>
        public static WordingCtrl WordCtrl
        {
            get
            {
                if (null == SharedInstance.WordingCtrl)
                {
                    WordingCtrl wordCtrl = new WordingCtrl();
                    Assembly entry = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                    wordCtrl.LoadFile((int)SharedInstance.Language, new string[] {
                        Path.Combine(SharedInstance.DataPath, "words_Common.csv"),
                        Path.Combine(SharedInstance.DataPath, "words_" + entry.GetName().Name + ".csv") });
                    SharedInstance.WordingCtrl = wordCtrl;
                }
                return SharedInstance.WordingCtrl;
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Checks the files the tool needs; a negative value stops the start.
        /// </summary>
        protected virtual int CheckSystemRequire()
        {
            return 0;
        }

        /// <summary>
        /// True while the main console runs.
        /// </summary>
        public static bool IsAliveMainConsole()
        {
            return 0 < Process.GetProcessesByName(MAIN_CONSOLE_PROCESS).Length;
        }

        /// <summary>
        /// Makes the Work folder under the Data folder; false when it cannot be made.
        /// </summary>
        public bool CreateWorkDirectory()
        {
            try
            {
                Directory.CreateDirectory(Path.Combine(SharedInstance.DataPath, WORK_DIRECTORY));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
    }
}
