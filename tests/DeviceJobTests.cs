/*
 * Runs version checks and firmware updates against the devices registered by Devices, driving the
 * main form's private handlers and its start-menu callback with a queued DialogScript.
 * CloseProgress queues an action that copies the progress form's title and rows into fields before
 * closing it, so assertions can read them after the form is gone. The tests then check list cells,
 * the result log under SharedInstance.DataPath, the saved result file, and the rows
 * GetTargetDeviceInfoCollection gives back for retry. The folder-scan test also checks which
 * firmware file each row is given.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Lorvolin.Bus.AdminConsole.AcCommon;
using Lorvolin.Bus.AdminConsole.AcForms;
using Lorvolin.Bus.AdminConsole.FirmVerUp;
using NUnit.Framework;

namespace FirmVerUp.Tests
{
    /// <summary>
    /// Version check and firmware update on stand-in devices, with the progress form and the
    /// result logs (issues 4, 6 and 7).
    /// </summary>
    [TestFixture, RequiresSTA]
    public class DeviceJobTests : MainFormFixture
    {
        /// <summary>
        /// Title of the last progress form handled by CloseProgress.
        /// </summary>
        private string m_ProgressTitle;
        /// <summary>
        /// The progress grid's rows as they were just before the form closed.
        /// </summary>
        private ListViewItem[] m_ProgressRows;

        /// <summary>
        /// Notes the progress form's title and rows, then presses its [Close] or closes it
        /// without asking.
        /// </summary>
        private object CloseProgress(bool pressClose)
        {
            // The delegate receives the progress form. Its rows are copied into an array so the
            // tests can read them once the form has been closed.
            return DialogScript.Idle(delegate(ProgressForm form)
            {
                m_ProgressTitle = form.Text;
                ListView grid = TestSupport.Field<ListView>(form, "m_lvGrid");
                m_ProgressRows = new ListViewItem[grid.Items.Count];
                grid.Items.CopyTo(m_ProgressRows, 0);
                // The true path uses the form's own [Close]; the tests that take it answer a
                // save-log question next. The false path disposes the form directly.
                if (pressClose) TestSupport.Field<Button>(form, "m_btnClose").PerformClick();
                else m_Form.DisposeProgressForm();
            });
        }

        private void VersionCheck(params object[] answers)
        {
            using (DialogScript script = new DialogScript(answers))
            {
                TestSupport.Call(m_Form, "btnVersionCheck_Click", m_Form, EventArgs.Empty);
                // Waits up to 60000 ms for the queued answers to be used.
                script.WaitDone(60000);
            }
        }

        /// <summary>
        /// Runs the update on the devices the start menu's choice selects.
        /// </summary>
        private DialogScript Update(TargetDevice target, params object[] answers)
        {
            DialogScript script = new DialogScript(answers);
            // The start callback is read from a private field and called directly with the device
            // choice the start menu would pass.
            TestSupport.Field<CmnMainFormWithDeviceList.CallbackPopupMenuOnStart>(m_Form, "callBackPopupMenuOnStartDeviceApproach")(target);
            script.WaitDone(60000);
            // The script is returned after Dispose so callers can still read its Messages.
            script.Dispose();
            return script;
        }

        [Test]
        public void VersionCheckShowsTheDevicesAndTheUnreachableOnesError()
        {
            // Two devices answer. The range added below also covers a third address where nothing
            // answers.
            using (new Devices("127.0.0.31:18080,MAX400M,1.10,S31,00-80-45-00-00-31,admin,pass",
                               "127.0.0.32:18080,CM100,2.00,S32,00-80-45-00-00-32,admin,pass"))
            {
                using (new DialogScript(DialogScript.FillDevice("127.0.0.31", "127.0.0.33", 18080, "admin", "pass")))
                {
                    TestSupport.Call(m_Form, "btnAdd_Click", m_Form, EventArgs.Empty);
                }
                // Answers are used in queue order: OK on the error box for the unreachable row,
                // then the progress form is closed.
                VersionCheck(DialogScript.Reply(DialogResult.OK), CloseProgress(false));
            }
            // Columns 2 to 5 take the model and the values the device reported. Column 10 holds
            // the result, which is empty on success.
            Assert.AreEqual(new string[] { "MAX400M", "00-80-45-00-00-31", "1.10", "S31" }, new string[] { Cell(0, 2), Cell(0, 3), Cell(0, 4), Cell(0, 5) });
            Assert.AreEqual("CM100", Cell(1, 2));
            Assert.AreEqual(string.Empty, Cell(0, 10));
            Assert.AreEqual(CmnForm.GetWord(305214), Cell(2, 10), "ErrGetInfoNG");

            // ImageIndex 0 marks a normal row and 2 an error row.
            Assert.AreEqual(new int[] { 0, 0, 2 }, Array.ConvertAll(m_ProgressRows, delegate(ListViewItem i) { return i.ImageIndex; }), "Normal, Normal, Error");
            Assert.AreEqual("1.10", m_ProgressRows[0].SubItems[3].Text);
            Assert.AreEqual(CmnForm.GetWord(116021), m_ProgressTitle);

            // The log name is built from a word and the form's private transfer start time, so the
            // test reads that time back to find the file.
            string log = Path.Combine(SharedInstance.DataPath, AppLogFileCtrl.CreateLogFileName(CmnForm.GetWord(116013), TestSupport.Field<DateTime>(m_Form, "m_dtTranStart")));
            StringAssert.Contains("127.0.0.33,,,,," + CmnForm.GetWord(305214), File.ReadAllText(log), "a failed check writes its result log into Data");
        }

        [Test]
        public void ChoiceUpdateGivesEachDeviceItsResultAndOffersTheFailedForRetry()
        {
            string file = FirmwareFileTests.WriteImg(m_dir, "MAX400M_1.30.img", "MAX400M 1.30");
            string saved = Path.Combine(m_dir, "result.log");
            DialogScript update;
            // The third device expects a different password from the one added for it, and the
            // fourth added address has no device.
            using (new Devices("127.0.0.41:18080,MAX400M,1.10,S41,00-80-45-00-00-41,admin,pass",
                               "127.0.0.42:18080,MAX400M,1.30,S42,00-80-45-00-00-42,admin,pass",
                               "127.0.0.43:18080,EX950TA,1.10,S43,00-80-45-00-00-43,admin,secret"))
            {
                TestSupport.AddDevice(m_Form, "127.0.0.41", 18080, "admin", "pass");
                TestSupport.AddDevice(m_Form, "127.0.0.42", 18080, "admin", "pass");
                TestSupport.AddDevice(m_Form, "127.0.0.43", 18080, "admin", "wrong");
                TestSupport.AddDevice(m_Form, "127.0.0.44", 18080, "admin", "pass");
                TestSupport.Field<RadioButton>(m_Form, "rbChoice").Checked = true;
                using (DialogScript browse = new DialogScript(DialogScript.ChooseFile(file)))
                {
                    TestSupport.Call(m_Form, "btnBrowseFileNameSystem_Click", m_Form, EventArgs.Empty);
                }
                // Queue: OK on the failure popup, [Close] on the progress form, Yes to saving the
                // result, and then the path to save it to.
                update = Update(TargetDevice.Checked, DialogScript.Reply(DialogResult.OK),
                                CloseProgress(true), DialogScript.Reply(DialogResult.Yes), DialogScript.ChooseFile(saved));
            }
            Assert.AreEqual(CmnForm.GetWord(305208), update.Messages[0], "a failed update ends with ErrPopupMsgUpdateFirmware");
            // The first row starts at 1.10, so the 1.30 file updates it and leaves its result cell
            // empty.
            Assert.AreEqual(new string[] { "1.30", string.Empty }, new string[] { Cell(0, 4), Cell(0, 10) }, "the older recorder is updated");
            Assert.AreEqual(CmnForm.GetWord(40000108), Cell(1, 10), "the current recorder keeps its version");
            Assert.AreEqual(CmnForm.GetWord(40000109), Cell(2, 10), "a wrong password is refused");
            // Only the first ten characters of the word are compared, so the cell may carry more
            // text after them.
            StringAssert.StartsWith(CmnForm.GetWord(40000106).Substring(0, 10), Cell(3, 10), "nothing answers at the fourth address");
            Assert.IsTrue(File.Exists(Path.Combine(SharedInstance.DataPath, AppLogFileCtrl.CreateLogFileName(CmnForm.GetWord(116013), TestSupport.Field<DateTime>(m_Form, "m_dtTranStart")))));

            // ErrorTerminated is expected to give back the wrong-password and unreachable rows,
            // but not the row that kept its version.
            TargetDeviceInfo[] retry = (TargetDeviceInfo[])TestSupport.Call(m_Form, "GetTargetDeviceInfoCollection", TargetDevice.ErrorTerminated);
            Assert.AreEqual(new string[] { "127.0.0.43", "127.0.0.44" }, Array.ConvertAll(retry, delegate(TargetDeviceInfo t) { return t.IpAddress.ToString(); }));

            Assert.AreEqual(CmnForm.GetWord(116016), m_ProgressTitle);
            // Closing the progress form offered to save the result log beside a copy of the action log.
            Assert.AreEqual(CmnForm.GetWord(40000021), update.Messages[1]);
            string[] lines = File.ReadAllLines(saved);
            // Each saved line holds the number, the address, two empty fields, the version, the
            // serial and the result.
            CollectionAssert.Contains(lines, "1,127.0.0.41,,,1.30,S41,");
            CollectionAssert.Contains(lines, "2,127.0.0.42,,,1.30,S42," + CmnForm.GetWord(40000108));
            Assert.IsTrue(File.Exists(Path.Combine(m_dir, "VersionUpAction.log")));
        }

        [Test]
        public void FolderScanMarksTheRowsAndBatchUpdateSendsTheNewestFiles()
        {
            string folder = Path.Combine(m_dir, "sw");
            // V1.40 is a version folder, and EN/old nests a folder two levels down.
            Directory.CreateDirectory(Path.Combine(folder, "V1.40"));
            Directory.CreateDirectory(Path.Combine(folder, "EN/old"));
            FirmwareFileTests.WriteImg(folder, "MAX400M_1.25.img", "MAX400M 1.25");
            // This file has no version of its own: its folder's name gives it.
            FirmwareFileTests.WriteImg(Path.Combine(folder, "V1.40"), "MAX400M_1.40.img", "MAX400M");
            FirmwareFileTests.WriteImg(folder, "CM100_2.10.img", "CM100 2.10");
            // The folder is read from the top down: a newer minor version comes next, then a
            // file whose version is unknown.
            FirmwareFileTests.WriteImg(folder, "EN100_1.10.img", "EN100 1.10");
            FirmwareFileTests.WriteImg(Path.Combine(folder, "EN"), "EN100_1.20.img", "EN100 1.20");
            // This file has no version anywhere, so the scan is expected to pass it over in favour
            // of the EN 1.20 file.
            FirmwareFileTests.WriteImg(Path.Combine(folder, "EN/old"), "EN100_0.img", "EN100");

            // A scan with no device listed closes its progress form.
            TestSupport.Field<Label>(m_Form, "lblSWFolder").Text = folder;
            // The folder check is called directly with the ChkFolder collection of an empty list.
            TestSupport.Call(m_Form, "ThreadFirmwareFolder", TestSupport.Call(m_Form, "GetTargetDeviceInfoCollection", TargetDevice.ChkFolder));
            Assert.IsNull(TestSupport.Field<ProgressForm>(m_Form, "m_ProgressForm"));

            // Nothing answers the Ping at the loopback broadcast address, nor anything at .56.
            string list = Path.Combine(m_dir, "devices.csv");
            // Six rows whose model and version are blank until the version check fills them. The
            // fifth is the broadcast address and the sixth has no device.
            File.WriteAllText(list, "127.0.0.51,18080,21,admin,pass,,,,\n127.0.0.52,18080,21,admin,pass,,,,\n127.0.0.53,18080,21,admin,pass,,,,\n"
                                  + "127.0.0.54,18080,21,admin,pass,,,,\n127.255.255.255,18080,21,admin,pass,,,,\n127.0.0.56,18080,21,admin,pass,,,,\n");
            using (new Devices("127.0.0.51:18080,MAX400M,1.10,S51,00-80-45-00-00-51,admin,pass",
                               "127.0.0.52:18080,EX950TA,1.40,S52,00-80-45-00-00-52,admin,pass",
                               "127.0.0.53:18080,CM100,2.00,S53,00-80-45-00-00-53,admin,pass",
                               "127.0.0.54:18080,EN100,1.00,S54,00-80-45-00-00-54,admin,pass"))
            {
                Open(6, SelectFile(SelectTargetDeviceInformationFileForm.FileTypes.Csv, list));
                VersionCheck(DialogScript.Reply(DialogResult.OK), CloseProgress(false));

                // Scans again, now that models and versions are known.
                TestSupport.Call(m_Form, "ThreadFirmwareFolder", TestSupport.Call(m_Form, "GetTargetDeviceInfoCollection", TargetDevice.ChkFolder));
                // The MAX400M row takes the V1.40 file over the top-level 1.25 file. The EX950TA
                // row gets the same file as a friend model, and the EN100 row takes EN's 1.20 over
                // 1.10.
                Assert.AreEqual(new string[] { Path.Combine(folder, "V1.40/MAX400M_1.40.img"), Path.Combine(folder, "V1.40/MAX400M_1.40.img"), Path.Combine(folder, "CM100_2.10.img"), Path.Combine(folder, "EN/EN100_1.20.img") },
                                new string[] { Cell(0, 9), Cell(1, 9), Cell(2, 9), Cell(3, 9) });
                // The EX950TA row is already at 1.40, so it is given a file but left unticked.
                Assert.AreEqual(new bool[] { true, false, true, true }, new bool[] { m_List.Items[0].Checked, m_List.Items[1].Checked, m_List.Items[2].Checked, m_List.Items[3].Checked });

                // The last two rows are unticked so the update runs only on the four devices that
                // answer.
                m_List.Items[4].Checked = m_List.Items[5].Checked = false;
                DialogScript update = Update(TargetDevice.Checked, DialogScript.Reply(DialogResult.OK), CloseProgress(true), DialogScript.Reply(DialogResult.No));
                Assert.AreEqual(CmnForm.GetWord(40000021), update.Messages[1], "after a folder scan the update still offers to save its log");
            }
            Assert.AreEqual(new string[] { "1.40", "1.40", "2.10", "1.20" }, new string[] { Cell(0, 4), Cell(1, 4), Cell(2, 4), Cell(3, 4) });
            Assert.AreEqual(new string[] { string.Empty, string.Empty, string.Empty }, new string[] { Cell(0, 10), Cell(2, 10), Cell(3, 10) });

            // With the devices gone every row fails; the one that failed the Ping does not shift
            // the rows after it.
            TestSupport.Field<CheckBox>(m_Form, "chkBxSelAll").Checked = true;
            Update(TargetDevice.Checked, DialogScript.Reply(DialogResult.OK), CloseProgress(true), DialogScript.Reply(DialogResult.No));
            // The sixth row shows its own error, which shows that the row failing the Ping before
            // it did not shift the results by one.
            Assert.AreEqual(CmnForm.GetWord(305213), Cell(5, 10));
        }
    }
}
