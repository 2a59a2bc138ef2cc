/*
 * Checks which windows the program opens by starting it as a separate process and reading window
 * titles from the X display with xwininfo. Titles come from word numbers through CmnForm.GetWord
 * and are matched inside double quotes. RunUntilWindow waits up to 30 seconds for one title,
 * returns the window listing, and then ends the processes. The tests then check that this listing
 * lacks another title. The last test builds the error information form in-process and reads its
 * list through reflection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Lorvolin.Bus.AdminConsole.AcCommon;
using Lorvolin.Bus.AdminConsole.AcForms;
using Lorvolin.Bus.AdminConsole.FirmVerUp;
using NUnit.Framework;

namespace FirmVerUp.Tests
{
    /// <summary>
    /// The program's start, as a user starts it (issue 2), and the error information form.
    /// </summary>
    [TestFixture, RequiresSTA]
    public class StartTests
    {
        /// <summary>
        /// The names of the windows on the display.
        /// </summary>
        private static string WindowNames()
        {
            // With -root -tree, xwininfo lists every window on the display with its name in double
            // quotes, so callers search for quoted titles.
            ProcessStartInfo info = new ProcessStartInfo("xwininfo", "-root -tree");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process p = Process.Start(info))
            {
                // Reading all output before WaitForExit keeps a full pipe from blocking the child
                // while the test waits for it to exit.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// Starts a program, waits for a window with the given title, and ends the program.
        /// </summary>
        private static string RunUntilWindow(string fileName, string arguments, string title)
        {
            ProcessStartInfo info = new ProcessStartInfo(fileName, arguments);
            info.UseShellExecute = false;
            using (Process p = Process.Start(info))
            {
                try
                {
                    // Matching the title with its quotes keeps a longer title that merely contains
                    // it from counting.
                    TestSupport.WaitUntil(delegate { return WindowNames().Contains("\"" + title + "\""); }, 30000, "a window " + title);
                    // A fresh listing is returned, so callers check the windows open once the
                    // title appeared.
                    return WindowNames();
                }
                finally
                {
                    if (!p.HasExited) p.Kill();
                    // Kill ends only the started process; pkill also ends any process whose
                    // command line holds FirmVerUp.exe, so none remains for the next test.
                    Process.Start("pkill", "-f FirmVerUp.exe").WaitForExit();
                }
            }
        }

        [Test]
        public void StartThroughTheMainConsoleShowsTheMainWindowInEnglish()
        {
            string windows = RunUntilWindow(Path.Combine(TestSupport.BinPath, "AdminConsole"), string.Empty, CmnForm.GetWord(10000055));
            Assert.IsFalse(windows.Contains("\"" + CmnForm.GetWord(40000210) + "\""), "no error at the start");
        }

        [Test]
        public void StartWithoutTheMainConsoleShowsErrBootMain()
        {
            // FirmVerUp.exe runs directly under mono here, without AdminConsole.
            string windows = RunUntilWindow("mono", "\"" + Path.Combine(TestSupport.BinPath, "FirmVerUp.exe") + "\"", CmnForm.GetWord(40000210));
            Assert.IsFalse(windows.Contains("\"" + CmnForm.GetWord(10000055) + "\""), "the main window does not open");
        }

        [Test]
        public void StartWithoutTheSetupFileShowsErrXmlOpen()
        {
            string dir = TestSupport.TempDir();
            // The fresh folder gets only the two programs and the word files, so Data holds no
            // other file.
            Directory.CreateDirectory(Path.Combine(dir, "Data"));
            File.Copy(Path.Combine(TestSupport.BinPath, "FirmVerUp.exe"), Path.Combine(dir, "FirmVerUp.exe"));
            File.Copy(Path.Combine(TestSupport.BinPath, "AdminConsole"), Path.Combine(dir, "AdminConsole"));
            foreach (string words in Directory.GetFiles(SharedInstance.DataPath, "words_*.csv"))
            {
                File.Copy(words, Path.Combine(dir, "Data", Path.GetFileName(words)));
            }
            string windows = RunUntilWindow(Path.Combine(dir, "AdminConsole"), string.Empty, CmnForm.GetWord(40000210));
            Assert.IsFalse(windows.Contains("\"" + CmnForm.GetWord(10000055) + "\""), "the main window does not open");
            Directory.Delete(dir, true);
        }

        [Test]
        public void ErrorInformationFormListsEachErrorWithItsText()
        {
            ErrorInfoCtrl errors = new ErrorInfoCtrl();
            errors.Add(1, "127.0.0.61", 328930186);
            using (Form owner = new Form())
            using (ErrInfoForm form = new ErrInfoForm(errors, CmnDefine.ErrorInformationFormStyle.NetworkInformationTransfer, owner))
            {
                ListView list = TestSupport.Field<ListView>(form, "lstVwErrors");
                Assert.AreEqual(1, list.Items.Count);
                // The third column holds the text of word 40000106 formatted with the number
                // passed to Add.
                Assert.AreEqual(string.Format(CmnForm.GetWord(40000106), 328930186), list.Items[0].SubItems[2].Text);
            }
        }
    }
}
