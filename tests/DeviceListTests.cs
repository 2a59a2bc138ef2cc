/*
 * Exercises the device-list buttons of the main window by calling their private click handlers,
 * with DialogScript filling the device dialog or answering confirmations. The tests cover row
 * numbering, refusal of listed, malformed and empty addresses, editing a row, deleting with
 * renumbering, the select-all box and its counters, and the save question on close. Each script
 * lists its answers in the order the dialogs appear, so Titles[n] is the title of the nth dialog
 * shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Lorvolin.Bus.AdminConsole.AcForms;
using Lorvolin.Bus.AdminConsole.FirmVerUp;
using NUnit.Framework;

namespace FirmVerUp.Tests
{
    /// <summary>
    /// The device list of the main window: add, edit, delete, select and close (issue 3).
    /// </summary>
    [TestFixture, RequiresSTA]
    public class DeviceListTests : MainFormFixture
    {
        [Test]
        public void AddOneByOneAndARangeGivesNumberedRows()
        {
            TestSupport.AddDevice(m_Form, "127.0.0.11", 80, "admin", "pw");
            TestSupport.AddDevice(m_Form, "127.0.0.12", 80, "admin", "pw");
            // After two single adds, the range adds three rows numbered 3 to 5.
            using (new DialogScript(DialogScript.FillDevice("127.0.0.13", "127.0.0.15", 8080, "admin", "pw")))
            {
                TestSupport.Call(m_Form, "btnAdd_Click", m_Form, EventArgs.Empty);
            }
            Assert.AreEqual(new string[] { "1", "2", "3", "4", "5" }, Column(0));
            Assert.AreEqual(new string[] { "127.0.0.11", "127.0.0.12", "127.0.0.13", "127.0.0.14", "127.0.0.15" }, Column(1));
            Assert.AreEqual("8080", m_List.Items[4].SubItems[7].Text);
            // Adding rows sets the unsaved flag.
            Assert.IsTrue(m_Form.SettingModifyFlag);
        }

        [Test]
        public void AddRefusesListedAndMalformedAddressesAndReopens()
        {
            TestSupport.AddDevice(m_Form, "127.0.0.11", 80, "admin", "pw");
            // Each bad entry is followed by OK on its error box, after which the add dialog opens
            // again. The final Cancel ends the loop, so the even titles are the dialog and the odd
            // ones the errors.
            using (DialogScript script = new DialogScript(
                DialogScript.FillDevice("127.0.0.11", null, 80, "admin", "pw"), DialogScript.Reply(DialogResult.OK),
                DialogScript.FillDevice("127.0.0", null, 80, "admin", "pw"), DialogScript.Reply(DialogResult.OK),
                DialogScript.FillDevice("127.0.0.0", null, 80, "admin", "pw"), DialogScript.Reply(DialogResult.OK),
                DialogScript.Reply(DialogResult.Cancel)))
            {
                TestSupport.Call(m_Form, "btnAdd_Click", m_Form, EventArgs.Empty);
                Assert.AreEqual(CmnForm.GetWord(40000000), script.Titles[1], "a listed address shows ErrRepeatText");
                Assert.AreEqual(CmnForm.GetWord(10223041), script.Titles[3], "the dialog refuses a malformed address");
                // A host part of 0 adds no address.
                Assert.AreEqual(CmnForm.GetWord(10223041), script.Titles[5], "an address that adds nothing shows ErrMsgAddIpNothing");
                Assert.AreEqual(0, script.Remaining, "the dialog reopened after each refusal");
            }
            Assert.AreEqual(1, m_List.Items.Count);
        }

        [Test]
        public void EditChangesTheRowAndRefusesAListedAddress()
        {
            TestSupport.AddDevice(m_Form, "127.0.0.11", 80, "admin", "pw");
            TestSupport.AddDevice(m_Form, "127.0.0.12", 80, "admin", "pw");
            // Adding leaves the last row selected, so it is unselected to make the edit act on the
            // first row only.
            m_List.Items[1].Selected = false;
            m_List.Items[0].Selected = true;
            // A click on the middle of [Cancel] reaches the button, not the "No." label.
            Control hit = null;
            bool seqNoShown = false;
            using (new DialogScript(new Action<Form>(delegate(Form form)
            {
                Button cancel = TestSupport.Field<Button>(form, "btnCancel");
                seqNoShown = TestSupport.Field<Label>(form, "lblSeqNo").Visible;
                // Checks what sits at the centre of [Cancel]. If it is not the button, the dialog
                // is cancelled directly so the test still ends and the assertion below fails.
                hit = form.GetChildAtPoint(new Point(cancel.Left + cancel.Width / 2, cancel.Top + cancel.Height / 2));
                if (hit == cancel) cancel.PerformClick(); else form.DialogResult = DialogResult.Cancel;
            })))
            {
                TestSupport.Call(m_Form, "btnEdt_Click", m_Form, EventArgs.Empty);
            }
            Assert.IsInstanceOf<Button>(hit, "the click lands on [Cancel]");
            Assert.IsTrue(seqNoShown);
            Assert.AreEqual(new string[] { "127.0.0.11", "127.0.0.12" }, Column(1), "Cancel leaves the row as it was");
            // Changing the first row to the second row's address is refused. The dialog then opens
            // again, and the second fill is kept.
            using (DialogScript script = new DialogScript(
                DialogScript.FillDevice("127.0.0.12", null, 80, "admin", "pw"), DialogScript.Reply(DialogResult.OK),
                DialogScript.FillDevice("127.0.0.20", null, 8081, "operator", "pw2")))
            {
                TestSupport.Call(m_Form, "btnEdt_Click", m_Form, EventArgs.Empty);
                Assert.AreEqual(CmnForm.GetWord(40000000), script.Titles[1]);
            }
            Assert.AreEqual(new string[] { "127.0.0.20", "127.0.0.12" }, Column(1));
            // SubItems[6] holds the user name and SubItems[7] the port.
            Assert.AreEqual("operator", m_List.Items[0].SubItems[6].Text);
            Assert.AreEqual("8081", m_List.Items[0].SubItems[7].Text);
        }

        [Test]
        public void DeleteRemovesTheSelectedRowsAndRenumbers()
        {
            using (new DialogScript(DialogScript.FillDevice("127.0.0.11", "127.0.0.14", 80, "admin", "pw")))
            {
                TestSupport.Call(m_Form, "btnAdd_Click", m_Form, EventArgs.Empty);
            }
            // Deleting the first and third of four rows leaves .12 and .14, which are renumbered 1
            // and 2.
            m_List.Items[0].Selected = true;
            m_List.Items[2].Selected = true;
            using (DialogScript script = new DialogScript(DialogScript.Reply(DialogResult.Yes)))
            {
                TestSupport.Call(m_Form, "btnDel_Click", m_Form, EventArgs.Empty);
                Assert.AreEqual(CmnForm.GetWord(10211010), script.Titles[0], "PopupMsgConfirmDel is asked");
            }
            Assert.AreEqual(new string[] { "1", "2" }, Column(0));
            Assert.AreEqual(new string[] { "127.0.0.12", "127.0.0.14" }, Column(1));
        }

        [Test]
        public void SelectAllAndTheCountsFollowTheChecks()
        {
            using (new DialogScript(DialogScript.FillDevice("127.0.0.11", "127.0.0.13", 80, "admin", "pw")))
            {
                TestSupport.Call(m_Form, "btnAdd_Click", m_Form, EventArgs.Empty);
            }
            CheckBox selAll = TestSupport.Field<CheckBox>(m_Form, "chkBxSelAll");
            Label selected = TestSupport.Field<Label>(m_Form, "lblSelDeviceCnt");
            // The count label ends with the row count over 256.
            StringAssert.EndsWith("3/ 256", TestSupport.Field<Label>(m_Form, "lblDeviceCnt").Text);
            Assert.IsTrue(selAll.Checked);

            // Unticking one row clears the select-all box without unticking the others, and the
            // counter shows 2 of 3.
            m_List.Items[1].Checked = false;
            Assert.AreEqual(string.Format(CmnForm.GetWord(10300009), 2, 3), selected.Text);
            Assert.IsFalse(selAll.Checked);

            selAll.Checked = true;
            Assert.AreEqual(3, m_List.CheckedItems.Count);
            selAll.Checked = false;
            Assert.AreEqual(0, m_List.CheckedItems.Count);
            Assert.AreEqual(string.Format(CmnForm.GetWord(10300009), 0, 3), selected.Text);
        }

        [Test]
        public void ClosingAChangedListAsksToSave()
        {
            TestSupport.AddDevice(m_Form, "127.0.0.11", 80, "admin", "pw");
            // Cancel answers the close question, so the window stays open.
            using (DialogScript script = new DialogScript(DialogScript.Reply(DialogResult.Cancel)))
            {
                TestSupport.Field<Button>(m_Form, "btnClose").PerformClick();
                Assert.AreEqual(CmnForm.GetWord(10211010), script.Titles[0]);
            }
            Assert.IsTrue(m_Form.Visible, "Cancel keeps the window open");
        }
    }
}
