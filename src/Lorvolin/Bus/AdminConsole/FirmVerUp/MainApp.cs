/*
 * Starts the version-up tool. Main opens the action log and loads the XML setup file, then reads
 * the command-line switches and resolves the display language. It then loads the word tables,
 * takes a named mutex, checks IsAliveMainConsole and reads the two required XML values before
 * running MainForm. Each failed step throws AdminConsoleException carrying an eRET code, and the
 * catch block turns that code into a message box. Static properties share the main form, device
 * control, error info and setup document with the rest of the program.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Reflection;
using System.IO;
using Lorvolin.Bus.AdminConsole.AcCommon;
using Lorvolin.Bus.AdminConsole.AcFileIO;
using Lorvolin.Bus.AdminConsole.AcDocument;
using Lorvolin.Bus.AdminConsole.AcRecCamCtrl;
using Lorvolin.Bus.AdminConsole.AcDeviceManager;

using System.Threading;

namespace Lorvolin.Bus.AdminConsole.FirmVerUp
{
    class MainApp : Lorvolin.Bus.AdminConsole.AcForms.CmnApp
    {
        #region Const
        private const string XML_PATH_LANGUAGE = "Language";
        #endregion

        #region Constructor
        #endregion

        #region Field
        /// <summary>
        /// Null until Main creates the form just before Application.Run.
        /// </summary>
        private static MainForm s_Mainform;
        private static DeviceControl s_DevCtrl;
        /// <summary>
        /// Both paths are built when a MainApp is constructed, from SharedInstance.DataPath. The
        /// word file is loaded after words_Common.csv.
        /// </summary>
        protected string STR_WORD_FILE = Path.Combine(SharedInstance.DataPath, "words_FirmVerUp.csv");
        protected string SetupFileName = Path.Combine(SharedInstance.DataPath, "AdminConsoleConfig.xml");
        private static ErrorInfoCtrl s_ErrInfo = new ErrorInfoCtrl();
        private static string m_sExePath = Application.StartupPath;
        private static XmlDoc s_xmlDoc = new XmlDoc();
        #endregion

        #region Property
        public static MainForm MainForm
        {
            get { return s_Mainform; }
        }

        public static DeviceControl DevCtrl
        {
            get { return s_DevCtrl; }
            set { s_DevCtrl = value; }
        }

        public static string ExePath
        {
            // Reads Application.StartupPath on each call.
            get { return Application.StartupPath; }
        }

        public static ErrorInfoCtrl ErrorInfo
        {
            get { return s_ErrInfo; }
        }

        public static XmlDoc SetupFile
        {
            get { return s_xmlDoc; }
        }
        #endregion

        #region Method

        [STAThread]
        static void Main(string[] args)
        {
            // The log is created first so the version line and any later step can write to it.
            SharedInstance.AppLog = new AppLogCtrl( Path.Combine(SharedInstance.DataPath, "VersionUpAction.log") );

            // Created without ownership. Ownership is tried later with a zero timeout, after the
            // word table is loaded, so the duplicate-run message can be shown in the chosen
            // language.
            Mutex mutex = new Mutex(false, "LORVOLIN_DEVICE_VER_UP_MAIN_V45");
            MainApp ma = new MainApp();
            try
            {
                SharedInstance.AppLog.Write( "FirmVerUp Ver." + Assembly.GetExecutingAssembly().GetName().Version.ToString() );

                //Check XmlFile
                if (s_xmlDoc.Load(ma.SetupFileName) == false)
                {
                    // The setup document must load before anything reads it. Failure ends start-up
                    // with ErrXmlOpen.
                    throw new AdminConsoleException((int)eRET.ErrXmlOpen);
                }

                //CommandLineArgs
                if (0 < args.Length)
                {
                    // The first argument is compared with "True" ignoring case, so "true" or
                    // "TRUE" enables logging and any other text disables it. With no arguments,
                    // EnableLog is left unchanged.
                    if (String.Compare(bool.TrueString, args[(int)eCmdLineArgs.EnableLog], true, CultureInfo.CurrentCulture) == 0)
                    {
                        SharedInstance.EnableLog = true;
                    }
                    else
                    {
                        SharedInstance.EnableLog = false;
                    }
                }

                if (0 > ma.CheckSystemRequire())
                {
                    throw new AdminConsoleException((int)eRET.ErrNotEnoughSystemFile);
                }

                //Language
                if (1 < args.Length)
                {
                    // The second argument is compared with the enum name "JAPANESE" ignoring case.
                    // Any other text selects English.
                    if (String.Compare(WordingCtrl.LanguageType.JAPANESE.ToString(), args[(int)eCmdLineArgs.Language], true, CultureInfo.CurrentCulture) == 0)
                    {
                        SharedInstance.Language = WordingCtrl.LanguageType.JAPANESE;
                    }
                    else
                    {
                        SharedInstance.Language = WordingCtrl.LanguageType.ENGLISH;
                    }
                }

                int nLanguage = 0;
                string str = string.Empty;
                if (SetupFile.GetText(XML_PATH_LANGUAGE, ref str))
                {
                    // Non-numeric text throws FormatException. That is caught by the general
                    // handler, which shows "Error!! :" with its message.
                    nLanguage = (int)Convert.ToInt32(str,null);
                }
                else
                {
                    // With no stored value, LCID 1041 selects Japanese and any other culture
                    // selects English. The choice is written back into the setup document.
                    if (CultureInfo.CurrentCulture.LCID == 1041)
                    {
                        nLanguage = ((int)WordingCtrl.LanguageType.JAPANESE);
                    }
                    else
                    {
                        nLanguage = (int)(WordingCtrl.LanguageType.ENGLISH);
                    }
                    SetupFile.SetText(XML_PATH_LANGUAGE, Convert.ToString(nLanguage,null));
                }

                // The value resolved from the setup document decides which language the word
                // tables below are loaded in.
                SharedInstance.Language = (WordingCtrl.LanguageType)nLanguage;

                //Setup word environment
                if (ma.SetupWordEnvironment((int)SharedInstance.Language, ma.STR_WORD_FILE) != 0)
                {
                    throw new AdminConsoleException((int)eRET.ErrReadWordFile);
                }

                // WaitOne(0, false) returns at once. False means another process already owns the
                // named mutex.
                if (!mutex.WaitOne(0, false))
                {
                    throw new AdminConsoleException((int)eRET.ErrRunDuplicated);
                }

                if (!IsAliveMainConsole())
                {
                    throw new AdminConsoleException((int)eRET.ErrIsNotParentProcess);
                }

                // Both calls must come before any form is created;
                // SetCompatibleTextRenderingDefault throws once a window exists.
                System.Windows.Forms.Application.EnableVisualStyles();
                System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

                if (!ma.CreateWorkDirectory())
                {
                    throw new AdminConsoleException((int)eRET.ErrSystem);
                }

                // Builds static device-property data from the word table, so it must follow
                // SetupWordEnvironment.
                SADeviceProperty.CreateStaticVariableData(SharedInstance.WordingCtrl);
                int nThreadsNum = 0;
                // Both the parallel count and the send timeout are required. A missing value
                // throws ErrXmlFileContents before any form is shown.
                if (!SetupFile.GetValue("ExecutiveParallelCount/UpdateFirmware", ref nThreadsNum))
                {
                    throw new AdminConsoleException((int)eRET.ErrXmlFileContents);
                }
                DeviceCtrl.ExecutiveParallelCount = nThreadsNum;

                int nTimeoutSendVersionUpFile = 0;
                if (!SetupFile.GetValue("VersionUpSoftware/TimeoutSendVersionUpFile", ref nTimeoutSendVersionUpFile))
                {
                    throw new AdminConsoleException((int)eRET.ErrXmlFileContents);
                }
                DeviceCtrl.TimeoutSendVersionUpFile = nTimeoutSendVersionUpFile;

                s_Mainform = new MainForm();

                // Blocks until the main form closes; the finally block then runs.
                Application.Run(s_Mainform);
            }
            catch (AdminConsoleException ace)
            {
                // Each eRET code maps to its own message. ErrReadWordFile uses fixed English text
                // because the word table failed to load.
                if((int)eRET.ErrNotEnoughSystemFile == ace.ErrorCode)
                {
                    MessageBox.Show("Please reinstall the product. The environment to make it boot up a system is not constructed.");
                }
                else if((int)eRET.ErrReadWordFile == ace.ErrorCode)
                {
                    MessageBox.Show("Could not open the word file.");
                }
                else if ((int)eRET.ErrRunDuplicated == ace.ErrorCode)
                {
                    MessageBox.Show(WordCtrl.GetWord((int)WordId.ErrBootText), WordCtrl.GetWord((int)WordId.ErrBootTitle),
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else if ((int)eRET.ErrIsNotParentProcess == ace.ErrorCode)
                {
                    MessageBox.Show(WordCtrl.GetWord((int)WordId.ErrBootMain), WordCtrl.GetWord((int)WordId.ErrBootTitle),
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else if((int)eRET.ErrXmlOpen == ace.ErrorCode)
                {
                    MessageBox.Show(WordCtrl.GetWord((int)WordId.ErrXmlOpen), WordCtrl.GetWord((int)WordId.ErrBootTitle),
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else if ((int)eRET.ErrSystem == ace.ErrorCode)
                {
                    MessageBox.Show(WordCtrl.GetWord((int)WordId.ErrSystem), WordCtrl.GetWord((int)WordId.ErrBootTitle),
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else if ((int)eRET.ErrXmlFileContents == ace.ErrorCode)
                {
                    MessageBox.Show(WordCtrl.GetWord((int)WordId.ErrSystem), WordCtrl.GetWord((int)WordId.ErrXmlFileContents),
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    MessageBox.Show("Error!! : " + ace.ErrorCode.ToString());
                }
            }
            catch(Exception e)
            {
                // Catches any other failure, such as a non-numeric stored language value.
                MessageBox.Show("Error!! : " + e.Message);
                return;
            }
            finally
            {
                // Runs on every path, including the early return, and closes the mutex handle.
                mutex.Close();
            }
        }

        /// <summary>
        /// Members after ErrUnknown count up from -1000: ErrIsNotParentProcess is -999,
        /// ErrReadWordFile is -996 and ErrXmlFileContents is -993. The -996 returned by
        /// SetupWordEnvironment on a load failure matches ErrReadWordFile.
        /// </summary>
        public enum eRET
        {
            OK = 0,
            ErrUnknown = -1000,
            ErrIsNotParentProcess,
            ErrRunDuplicated,
            ErrNotEnoughSystemFile,
            ErrReadWordFile,
            ErrXmlOpen,
            ErrSystem,
            ErrXmlFileContents,
        };

        /// <summary>
        /// Positions in args. Max is the number of recognised arguments.
        /// </summary>
        private enum eCmdLineArgs
        {
            EnableLog = 0,
            Language = 1,
            Max = 2,
        };

        protected override int CheckSystemRequire()
        {
            int nRc = 0;

            return nRc;
        }

        /// <summary>
        /// Replaces the shared WordingCtrl. It then loads words_Common.csv followed by the tool's
        /// own file for the given language. A non-zero load result returns -996 before any font
        /// word is read.
        /// </summary>
        private int SetupWordEnvironment(int language, String wordFileName)
        {
            SharedInstance.WordingCtrl = new WordingCtrl();
            string[] Files = {Path.Combine(SharedInstance.DataPath , "words_Common.csv"), wordFileName};

            if (SharedInstance.WordingCtrl.LoadFile(language, Files) != 0)
            {
                return (-996);
            }
            SharedInstance.StdFontFaceName = SharedInstance.WordingCtrl.GetWord((int)WordId.FontFaceName);
            try
            {
                // The null provider means the current culture parses the size. Non-numeric text
                // throws FormatException, which the second handler catches, so both handlers fall
                // back to 13.
                SharedInstance.StdFontSize = Convert.ToSingle(WordCtrl.GetWord((int)WordId.FontSize), null);
            }
            catch (System.InvalidCastException)
            {
                //フォントサイズ取得時に対象外の文字が入っていた場合はデフォルトサイズを求める
                SharedInstance.StdFontSize = 13f;//規定の値
            }
            catch (Exception)
            {
                SharedInstance.StdFontSize = 13f;//規定の値
            }
            return 0;
        }
        #endregion

        #region WordId
        /// <summary>
        /// Ids looked up in the loaded word table for font settings and start-up error messages.
        /// </summary>
        private enum WordId
        {
            FontFaceName = 10000000,
            FontSize = 10000001,
            ErrBootTitle = 40000210,
            ErrBootText = 40000211,
            ErrBootMain = 40000212,
            ErrXmlOpen = 10212001,
            ErrSystem = 40000213,
            ErrXmlFileContents = 40000214,
        };
        #endregion
    }
}
