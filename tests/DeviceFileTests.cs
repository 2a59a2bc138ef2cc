/*
 * Drives the main form's device-list file handling by calling its private click handlers, with
 * DialogScript queuing an answer for each dialog the handler opens. One test saves a list, changes
 * it and opens the file again. One loads a property file, one loads a damaged file, and one covers
 * choosing firmware files in choice mode. In choice mode, picking a SYSTEM file ticks the older
 * rows of its model, and a refused file leaves the chosen file as it was.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Lorvolin.Bus.AdminConsole.AcCommon;
using Lorvolin.Bus.AdminConsole.AcFileIO;
using Lorvolin.Bus.AdminConsole.AcForms;
using Lorvolin.Bus.AdminConsole.FirmVerUp;
using NUnit.Framework;

namespace FirmVerUp.Tests
{
    /// <summary>
    /// Saving and opening the device list, and choosing firmware files one by one (issues 5 and 6).
    /// </summary>
    [TestFixture, RequiresSTA]
    public class DeviceFileTests : MainFormFixture
    {
        [Test]
        public void SavedListOpensAgainWithTheSameRows()
        {
            string path = Path.Combine(m_dir, "devices.csv");
            // The range adds three rows. The password holds a comma, so saving and reopening must
            // keep it as one field, which the check on the third row reads back.
            using (new DialogScript(DialogScript.FillDevice("127.0.0.11", "127.0.0.13", 8080, "admin", "p,w")))
            {
                TestSupport.Call(m_Form, "btnAdd_Click", m_Form, EventArgs.Empty);
            }
            using (DialogScript save = new DialogScript(DialogScript.ChooseFile(path)))
            {
                TestSupport.Call(m_Form, "btnSaveDeviceInfoFile_Click", m_Form, EventArgs.Empty);
            }
            Assert.IsFalse(m_Form.SettingModifyFlag, "saving clears the unsaved flag");

            // Deleting a row after the save makes the list differ from the file and sets the
            // unsaved flag, so the open that follows asks before replacing it.
            m_List.Items[0].Selected = true;
            using (new DialogScript(DialogScript.Reply(DialogResult.Yes)))
            {
                TestSupport.Call(m_Form, "btnDel_Click", m_Form, EventArgs.Empty);
            }
            // Three rows are expected after the open. Yes answers the unsaved-list question, and
            // that question is read back as the first message.
            DialogScript open = Open(3, DialogScript.Reply(DialogResult.Yes), SelectFile(SelectTargetDeviceInformationFileForm.FileTypes.Csv, path));
            Assert.AreEqual(CmnForm.GetWord(40000015), open.Messages[0], "an unsaved list asks first");
            // Rows come back in file order and are numbered from 1.
            Assert.AreEqual(new string[] { "1", "2", "3" }, Column(0));
            Assert.AreEqual(new string[] { "127.0.0.11", "127.0.0.12", "127.0.0.13" }, Column(1));
            Assert.AreEqual("p,w", ((DeviceInfoBasic)m_List.Items[2].Tag).Password);
            // SubItems[7] holds the HTTP port given to the add dialog.
            Assert.AreEqual("8080", m_List.Items[2].SubItems[7].Text);
        }

        [Test]
        public void PropertyFileLoadsTheKnownModelsAndShadesBBCameras()
        {
            string path = Path.Combine(m_dir, "property.csv");
            // The header line names the columns. The row with an unknown model is expected to be
            // dropped, which leaves two rows.
            File.WriteAllLines(path, new string[] {
                "IPAddress,ModelName,HttpPort,UserName,Password",
                "127.0.0.21,MAX400M,80,admin,pw",
                "127.0.0.22,UNKNOWN9,80,admin,pw",
                "127.0.0.23,BB10,80,admin,pw" });
            Open(2, SelectFile(SelectTargetDeviceInformationFileForm.FileTypes.DeviceProperty, path));
            Assert.AreEqual(new string[] { "127.0.0.21", "127.0.0.23" }, Column(1));
            Assert.AreEqual(new string[] { "MAX400M", "BB10" }, Column(2));
            // The known recorder row comes in ticked, in contrast to the BB camera row.
            Assert.IsTrue(m_List.Items[0].Checked);
            Assert.IsFalse(m_List.Items[1].Checked, "a BB camera comes in unchecked");
        }

        [Test]
        public void DamagedFileShowsTheLoadError()
        {
            TestSupport.AddDevice(m_Form, "127.0.0.11", 80, "admin", "pw");
            // Clearing the flag stops the open from asking about an unsaved list, so the only
            // dialogs are the file choice and the error box.
            m_Form.SettingModifyFlag = false;
            string path = Path.Combine(m_dir, "damaged.csv");
            // The first line is a full device line and the second is not, so the whole load fails
            // rather than keeping the good line.
            File.WriteAllText(path, "127.0.0.31,80,21,admin,pw,MAX400M,,1.10,S1\nnot a device line\n");
            // The single earlier row is expected to stay. The error is the second message, after
            // the file choice.
            DialogScript open = Open(1, SelectFile(SelectTargetDeviceInformationFileForm.FileTypes.Csv, path), DialogScript.Reply(DialogResult.OK));
            Assert.AreEqual(CmnForm.GetWord(40000009), open.Messages[1]);
            Assert.AreEqual(new string[] { "127.0.0.11" }, Column(1), "the list stays as it was");
        }

        [Test]
        public void ChoiceModeTicksTheOlderDevicesOfTheFilesModelAndRefusesBadFiles()
        {
            string list = Path.Combine(m_dir, "devices.csv");
            // Two MAX400M rows at 1.10 and 1.40, then one CM100 row and one QT317 row.
            File.WriteAllLines(list, new string[] {
                "127.0.0.11,80,21,admin,pw,MAX400M,,1.10,S1",
                "127.0.0.12,80,21,admin,pw,MAX400M,,1.40,S2",
                "127.0.0.13,80,21,admin,pw,CM100,,2.00,S3",
                "127.0.0.14,80,21,admin,pw,QT317,,2.00,S4" });
            Open(4, SelectFile(SelectTargetDeviceInformationFileForm.FileTypes.Csv, list));
            TestSupport.Field<RadioButton>(m_Form, "rbChoice").Checked = true;

            // A MAX400M 1.30 file should tick only the first row, since the 1.40 row is newer and
            // the other two rows are other models.
            string system = FirmwareFileTests.WriteImg(m_dir, "MAX400M_1.30.img", "MAX400M 1.30");
            using (new DialogScript(DialogScript.ChooseFile(system)))
            {
                TestSupport.Call(m_Form, "btnBrowseFileNameSystem_Click", m_Form, EventArgs.Empty);
            }
            Assert.AreEqual("1.30", TestSupport.Field<Label>(m_Form, "lblFileVerSystem").Text);
            Assert.AreEqual(new bool[] { true, false, false, false }, Array.ConvertAll(new ListViewItem[] { m_List.Items[0], m_List.Items[1], m_List.Items[2], m_List.Items[3] }, delegate(ListViewItem i) { return i.Checked; }));
            // After the SYSTEM file is chosen, one row of four is ticked.
            Assert.AreEqual(string.Format(CmnForm.GetWord(10300009), 1, 4), TestSupport.Field<Label>(m_Form, "lblSelDeviceCnt").Text, "the count follows the new checks");

            // A wrong extension and an unknown model, each paired by index with the word number of
            // the error expected for it.
            string[] bad = { FirmwareFileTests.WriteImg(m_dir, "notes.txt", "MAX400M 1.50"), FirmwareFileTests.WriteImg(m_dir, "ZZ9_1.00.img", "ZZ9 1.00") };
            int[] expected = { 40000005, 40000008 };
            for (int i = 0; i < bad.Length; i++)
            {
                using (DialogScript script = new DialogScript(DialogScript.ChooseFile(bad[i]), DialogScript.Reply(DialogResult.OK)))
                {
                    TestSupport.Call(m_Form, "btnBrowseFileNameSystem_Click", m_Form, EventArgs.Empty);
                    script.WaitDone(5000);
                    // The file choice is the first dialog, so the refusal is the second message.
                    Assert.AreEqual(CmnForm.GetWord(expected[i]), script.Messages[1]);
                }
            }
            Assert.AreEqual(system, TestSupport.Field<Label>(m_Form, "lblFileNameSystem").Text, "a refused file changes nothing");

            // An extension unit file that needs a newer SYSTEM than the chosen one is refused.
            string qtSystem = FirmwareFileTests.WriteImg(m_dir, "QT317_2.05.img", "QT317 2.05");
            // The third header field, 2.10, is the SYSTEM version the unit needs, which is above
            // the 2.05 of the QT317 file chosen just before.
            string unit = FirmwareFileTests.WriteImg(m_dir, "XU9_1.05.img", "XU9 1.05 2.10");
            using (DialogScript script = new DialogScript(DialogScript.ChooseFile(qtSystem), DialogScript.ChooseFile(unit), DialogScript.Reply(DialogResult.OK)))
            {
                TestSupport.Call(m_Form, "btnBrowseFileNameSystem_Click", m_Form, EventArgs.Empty);
                Assert.IsTrue(m_List.Items[3].Checked, "the QT317 row is older than its file");
                TestSupport.Call(m_Form, "btnBrowseFileNameExtend_Click", m_Form, EventArgs.Empty);
                script.WaitDone(5000);
                // The refusal comes after two file choices, so it is the third message.
                Assert.AreEqual(CmnForm.GetWord(305210), script.Messages[2]);
            }

            using (DialogScript script = new DialogScript(DialogScript.Reply(DialogResult.Yes)))
            {
                // Yes confirms clearing the list, which also resets the chosen file label to "--".
                TestSupport.Call(m_Form, "btnClear_Click", m_Form, EventArgs.Empty);
            }
            Assert.AreEqual(0, m_List.Items.Count);
            Assert.AreEqual("--", TestSupport.Field<Label>(m_Form, "lblFileNameSystem").Text);
        }
    }
}
