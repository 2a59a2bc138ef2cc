/*
 * Keeps a main window's device list in step with its select-all box and its count label, turns a
 * start-menu choice into a callback to the derived window, and gives worker threads one set of
 * entry points for messages, the progress form and row results. Each entry point that touches
 * controls checks InvokeRequired and calls itself again through Invoke, so the worker blocks until
 * the UI thread has run it. Each row's Tag holds its DeviceInfoBasic, and results reach a row only
 * through m_IPv4ListItemHash. The progress form sits in m_ProgressForm from ShowProgressForm until
 * it closes, and the progress calls go through OnProgressForm, which drops a call when there is no
 * live form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Lorvolin.Bus.AdminConsole.AcCommon;
using Lorvolin.Bus.AdminConsole.AcRecCamCtrl;

namespace Lorvolin.Bus.AdminConsole.AcForms
{
    /// <summary>
    /// Base of the main windows that keep a list of devices: the list and its buttons, the
    /// start menu, messages, the progress form and result logs. The methods that worker threads
    /// call marshal themselves onto the UI thread.
    /// </summary>
    public class CmnMainFormWithDeviceList : CmnForm
    {
        /// <summary>
        /// Called with the devices chosen in the start menu.
        /// </summary>
        public delegate void CallbackPopupMenuOnStart(TargetDevice target);

        /// <summary>
        /// Re-enters ApplyResultToDeviceList(DeviceInfoBasic, string, DelegateIsSuccess) on the UI thread.
        /// </summary>
        protected delegate void DelegateApplyResultToDeviceList3(DeviceInfoBasic deviceInfo, string serialNo, SystemAdmin.DelegateIsSuccess isSuccess);

        #region WordId
        /// <summary>
        /// Ids passed to GetWord for the texts of the buttons and menu entries; SelectedCount,
        /// ErrResult, DateTimeStart and DateTimeFinish are used as string.Format patterns.
        /// </summary>
        private enum WordId
        {
            ButtonAdd = 10300001,
            ButtonEdit = 10300002,
            ButtonDelete = 10300003,
            ButtonOpen = 10300004,
            ButtonSave = 10300005,
            ButtonStart = 10300006,
            ButtonClose = 10300007,
            SelectAll = 10300008,
            SelectedCount = 10300009,
            ProcessNum = 10300010,
            MenuChecked = 10300011,
            MenuErrorTerminated = 10300012,
            ErrResult = 10300013,
            DateTimeStart = 30000200,
            DateTimeFinish = 30000201,
        }
        #endregion

        #region Const
        /// <summary>
        /// Upper bound of the parallel-count choices: the combo box holds the numbers 1 through 16.
        /// </summary>
        private const int MAX_PROCESS_NUM = 16;
        #endregion

        #region Field
        protected ListView lstVwDevices;
        protected CheckBox chkBxSelAll;
        protected Label lblSelDeviceCnt;
        protected Button btnAdd;
        protected Button btnEdt;
        protected Button btnDel;
        protected Button btnOpenDeviceInfoFile;
        protected Button btnSaveDeviceInfoFile;
        protected Button btnStart;
        protected Button btnClose;
        protected ComboBox cmbProcessNum;
        protected Label lblNum;
        protected ImageList m_DeviceImageList;
        protected ToolTip TipHelp;

        /// <summary>
        /// Maps ConvertIp.ToInt of a device's address to its row; both ApplyResultToDeviceList
        /// overloads ignore a device whose address is not a key. This class only reads the map and
        /// never adds entries.
        /// </summary>
        protected Dictionary<int, ListViewItem> m_IPv4ListItemHash = new Dictionary<int, ListViewItem>();
        /// <summary>
        /// Text colour of rows whose result counts as success; SetRowResult paints the other rows
        /// red.
        /// </summary>
        protected Color m_OkTextColor = SystemColors.WindowText;
        /// <summary>
        /// Kept as a field so that chkBxSelAll_CheckedChanged can detach and then reattach this
        /// same handler instance.
        /// </summary>
        protected ItemCheckedEventHandler eventListViewItemChecked;
        /// <summary>
        /// Called by StartDeviceApproach with the chosen start-menu entry; while it is null, the
        /// menu entries do nothing.
        /// </summary>
        protected CallbackPopupMenuOnStart callBackPopupMenuOnStartDeviceApproach;
        /// <summary>
        /// Decides which result codes count as success for IsSucceededDeviceResult, and so for the
        /// error-terminated checks; it starts as ReturnValue.IsSuccess.
        /// </summary>
        protected SystemAdmin.DelegateIsSuccess m_isSucceededDeviceResult = ReturnValue.IsSuccess;
        /// <summary>
        /// The current progress form, from ShowProgressForm until it closes or DisposeProgressForm
        /// or HideProgressForm releases it; null otherwise.
        /// </summary>
        protected ProgressForm m_ProgressForm;
        /// <summary>
        /// Start and finish times written at the top of the result log; nothing in this class sets
        /// them.
        /// </summary>
        protected DateTime m_dtTranStart;
        protected DateTime m_dtTranFinish;

        private bool m_bSettingModifyFlag = false;
        private bool m_bExistErrorTerminatedDevices = false;
        /// <summary>
        /// True while ShowSelectedDeviceCount sets the select-all box, so that its CheckedChanged
        /// handler does not check or uncheck every row.
        /// </summary>
        private bool m_bUpdatingSelAll = false;
        private int m_nProgressBarEachIncrementPercent = 0;
        /// <summary>
        /// Starts as an empty array, not null, so readers never see null before a job has set it.
        /// </summary>
        private TargetDeviceInfo[] m_TargetDeviceInfos = new TargetDeviceInfo[0];
        private ContextMenuStrip m_StartMenu;
        #endregion

        #region Constructor
        public CmnMainFormWithDeviceList()
        {
            lstVwDevices = new ListView();
            lstVwDevices.View = View.Details;
            lstVwDevices.CheckBoxes = true;
            lstVwDevices.FullRowSelect = true;
            lstVwDevices.HideSelection = false;
            lstVwDevices.SetBounds(6, 3, 992, 256);
            lstVwDevices.SelectedIndexChanged += delegate(object sender, EventArgs e) { lstVwDevices_SelectedIndexChanged(sender, e); };
            lstVwDevices.MouseDoubleClick += delegate(object sender, MouseEventArgs e) { lstVwDevices_MouseDoubleClick(sender, e); };
            // The handler lives in a field so the select-all handler can remove it while it
            // changes many checks at once.
            eventListViewItemChecked = new ItemCheckedEventHandler(lstVwDevices_ItemChecked);
            lstVwDevices.ItemChecked += eventListViewItemChecked;

            chkBxSelAll = new CheckBox();
            chkBxSelAll.Text = GetWord((int)WordId.SelectAll);
            chkBxSelAll.Enabled = false;
            chkBxSelAll.CheckedChanged += new EventHandler(chkBxSelAll_CheckedChanged);

            lblSelDeviceCnt = new Label();
            lblSelDeviceCnt.Size = new Size(150, 18);
            lblSelDeviceCnt.TextAlign = ContentAlignment.MiddleRight;

            btnAdd = CreateButton(WordId.ButtonAdd, 85, delegate(object sender, EventArgs e) { btnAdd_Click(sender, e); });
            btnEdt = CreateButton(WordId.ButtonEdit, 85, delegate(object sender, EventArgs e) { btnEdt_Click(sender, e); });
            btnDel = CreateButton(WordId.ButtonDelete, 85, delegate(object sender, EventArgs e) { btnDel_Click(sender, e); });
            btnOpenDeviceInfoFile = CreateButton(WordId.ButtonOpen, 85, delegate(object sender, EventArgs e) { btnOpenDeviceInfoFile_Click(sender, e); });
            btnSaveDeviceInfoFile = CreateButton(WordId.ButtonSave, 85, delegate(object sender, EventArgs e) { btnSaveDeviceInfoFile_Click(sender, e); });
            btnStart = CreateButton(WordId.ButtonStart, 105, new EventHandler(btnStart_Click));
            // Closing runs the window's normal Close path, including any FormClosing handlers.
            btnClose = CreateButton(WordId.ButtonClose, 80, delegate { Close(); });

            cmbProcessNum = new ComboBox();
            cmbProcessNum.DropDownStyle = ComboBoxStyle.DropDownList;
            for (int i = 1; i <= MAX_PROCESS_NUM; i++)
            {
                cmbProcessNum.Items.Add(i);
            }
            // Clamps the configured count into 1..16, so that it matches one of the boxed items: 0
            // selects 1 and 20 selects 16.
            cmbProcessNum.SelectedItem = Math.Max(1, Math.Min(MAX_PROCESS_NUM, DeviceCtrl.ExecutiveParallelCount));
            lblNum = new Label();
            lblNum.Text = GetWord((int)WordId.ProcessNum);

            m_DeviceImageList = new ImageList();
            TipHelp = new ToolTip();

            // Entry 0 starts the checked rows and entry 1 the error-terminated rows;
            // btnStart_Click enables entry 1 by its index, so the order of these two lines
            // matters.
            m_StartMenu = new ContextMenuStrip();
            m_StartMenu.Items.Add(GetWord((int)WordId.MenuChecked), null, delegate { StartDeviceApproach(TargetDevice.Checked); });
            m_StartMenu.Items.Add(GetWord((int)WordId.MenuErrorTerminated), null, delegate { StartDeviceApproach(TargetDevice.ErrorTerminated); });

            Controls.AddRange(new Control[] { lstVwDevices, chkBxSelAll, lblSelDeviceCnt, btnAdd, btnEdt, btnDel,
                                              btnOpenDeviceInfoFile, btnSaveDeviceInfoFile, btnStart, btnClose, cmbProcessNum, lblNum });
            Load += delegate(object sender, EventArgs e) { Form_Load(sender, e); };
        }

        /// <summary>
        /// Gives each button its word text, the given width, a height of 23 and its click handler;
        /// the caller places it.
        /// </summary>
        private Button CreateButton(WordId text, int width, EventHandler click)
        {
            Button button = new Button();
            button.Text = GetWord((int)text);
            button.Size = new Size(width, 23);
            button.Click += click;
            return button;
        }
        #endregion

        #region Property
        /// <summary>Whether the list has changes that are not saved.</summary>
        public bool SettingModifyFlag
        {
            get { return m_bSettingModifyFlag; }
            set { m_bSettingModifyFlag = value; }
        }

        /// <summary>The number of devices worked on at once.</summary>
        public int ProcessNum2
        {
            // Casts the boxed int item; this holds because the constructor always selects one of
            // the items 1..16.
            get { return (int)cmbProcessNum.SelectedItem; }
        }

        /// <summary>The devices of the running job.</summary>
        protected TargetDeviceInfo[] TargetDeviceInfos
        {
            get { return m_TargetDeviceInfos; }
            set { m_TargetDeviceInfos = value; }
        }

        /// <summary>Whether the start menu offers the devices whose last run ended in error.</summary>
        protected bool ExistErrorTerminatedDevices
        {
            // Read each time the start menu opens, to enable or disable its second entry.
            get { return m_bExistErrorTerminatedDevices; }
            set { m_bExistErrorTerminatedDevices = value; }
        }

        /// <summary>The bar step of one finished device.</summary>
        protected int ProgressBarEachIncrementPercent
        {
            get { return m_nProgressBarEachIncrementPercent; }
            set { m_nProgressBarEachIncrementPercent = value; }
        }
        #endregion

        #region Event handler
        /// <summary>
        /// Shows the count once the rows present at load time are known.
        /// </summary>
        protected virtual void Form_Load(object sender, EventArgs e)
        {
            ShowSelectedDeviceCount(lstVwDevices.Items.Count);
        }

        /// <summary>
        /// Adding rows changes both the unsaved state and the count, so both are updated.
        /// </summary>
        protected virtual void btnAdd_Click(object sender, EventArgs e)
        {
            SettingModifyFlag = true;
            ShowSelectedDeviceCount(lstVwDevices.Items.Count);
        }

        protected virtual void btnEdt_Click(object sender, EventArgs e)
        {
            SettingModifyFlag = true;
        }

        /// <summary>
        /// The list counts as changed only while rows remain: deleting down to 2 of 3 rows keeps
        /// the flag true, but deleting the last row clears it.
        /// </summary>
        protected virtual void btnDel_Click(object sender, EventArgs e)
        {
            SettingModifyFlag = 0 < lstVwDevices.Items.Count;
            ShowSelectedDeviceCount(lstVwDevices.Items.Count);
        }

        protected virtual void btnOpenDeviceInfoFile_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnSaveDeviceInfoFile_Click(object sender, EventArgs e)
        {
        }

        protected virtual void lstVwDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        protected virtual void lstVwDevices_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Each check or uncheck of a row recounts all checked rows.
        /// </summary>
        private void lstVwDevices_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            ShowSelectedDeviceCount(lstVwDevices.Items.Count);
        }

        private void chkBxSelAll_CheckedChanged(object sender, EventArgs e)
        {
            // Skips the change that ShowSelectedDeviceCount makes itself, which would otherwise
            // check or uncheck every row.
            if (m_bUpdatingSelAll)
            {
                return;
            }
            // Without detaching, the first row changed here would recount the rows and reset the
            // box mid-loop: with 0 of 5 rows checked, ticking the box checks row 1, the recount
            // unticks the box, and rows 2 to 5 then follow the unticked box.
            lstVwDevices.ItemChecked -= eventListViewItemChecked;
            foreach (ListViewItem item in lstVwDevices.Items)
            {
                item.Checked = chkBxSelAll.Checked;
            }
            lstVwDevices.ItemChecked += eventListViewItemChecked;
            ShowSelectedDeviceCount(lstVwDevices.Items.Count);
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            // Entry 1 is the error-terminated one; it is enabled only when
            // ExistErrorTerminatedDevices is true.
            m_StartMenu.Items[1].Enabled = ExistErrorTerminatedDevices;
            // Opens the menu just below the button's bottom edge.
            m_StartMenu.Show(btnStart, new Point(0, btnStart.Height));
        }

        private void StartDeviceApproach(TargetDevice target)
        {
            if (null != callBackPopupMenuOnStartDeviceApproach)
            {
                callBackPopupMenuOnStartDeviceApproach(target);
            }
        }
        #endregion

        #region Device list
        public void SetToolTip(Control control, string text)
        {
            TipHelp.SetToolTip(control, text);
        }

        /// <summary>
        /// The icons of the device states, indexed by ProgressForm.DeviceStates.
        /// </summary>
        protected ImageList CreateCommonImageList()
        {
            return ProgressForm.CreateStateImageList();
        }

        /// <summary>
        /// Shows how many of the deviceCount rows are checked, and sets the select-all box.
        /// </summary>
        public void ShowSelectedDeviceCount(int deviceCount)
        {
            // May be called from a worker thread; it runs again on the UI thread and returns only
            // after that.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate { ShowSelectedDeviceCount(deviceCount); });
                return;
            }
            int nChecked = lstVwDevices.CheckedItems.Count;
            lblSelDeviceCnt.Text = string.Format(GetWord((int)WordId.SelectedCount), nChecked, deviceCount);
            // Setting Checked below raises CheckedChanged; the guard makes that handler return at
            // once.
            m_bUpdatingSelAll = true;
            chkBxSelAll.Enabled = 0 < deviceCount;
            // The box is ticked only when every row is checked: 5 of 5 ticks it, 3 of 5 unticks
            // it, and an empty list disables and unticks it.
            chkBxSelAll.Checked = 0 < deviceCount && nChecked == deviceCount;
            m_bUpdatingSelAll = false;
        }

        /// <summary>
        /// A new target for each row that typ selects: every row in list order for the version
        /// check and the folder comparison, else the checked rows or those that ended in error.
        /// </summary>
        protected TargetDeviceInfo[] GetTargetDeviceInfoCollection(TargetDevice typ)
        {
            // A Checked typ skips unchecked rows, an ErrorTerminated typ skips rows that did not
            // end in error, and any other typ takes every row in list order.
            List<TargetDeviceInfo> targets = new List<TargetDeviceInfo>();
            foreach (ListViewItem item in lstVwDevices.Items)
            {
                DeviceInfoBasic dev = (DeviceInfoBasic)item.Tag;
                if ((TargetDevice.Checked == typ && !item.Checked)
                    || (TargetDevice.ErrorTerminated == typ && !IsErrorTerminated(dev)))
                {
                    continue;
                }
                // Each target is a new TargetDeviceInfoVersionUp, whatever typ is, built from the
                // row's DeviceInfoBasic.
                targets.Add(new TargetDeviceInfoVersionUp(dev));
            }
            return targets.ToArray();
        }

        private bool IsErrorTerminated(DeviceInfoBasic dev)
        {
            // A result of 0 never counts as an error here, whatever m_isSucceededDeviceResult says
            // about it; a nonzero code counts only when that delegate calls it a failure.
            return 0 != dev.Result && !IsSucceededDeviceResult(dev.Result);
        }

        /// <summary>
        /// Whether a row's last run ended in error.
        /// </summary>
        protected bool CheckErrorTerminatedDevices()
        {
            if (InvokeRequired)
            {
                // Invoke returns an object, which is cast back to the bool of the re-entered call.
                return (bool)Invoke(new Func<bool>(CheckErrorTerminatedDevices));
            }
            foreach (ListViewItem item in lstVwDevices.Items)
            {
                if (IsErrorTerminated((DeviceInfoBasic)item.Tag)) return true;
            }
            return false;
        }

        protected bool IsSucceededDeviceResult(int code)
        {
            // Asks the delegate held in m_isSucceededDeviceResult.
            return m_isSucceededDeviceResult(code);
        }

        /// <summary>
        /// Takes a device's data and result into its row: its result text goes into column.
        /// </summary>
        public void ApplyResultToDeviceList(DeviceInfoBasic deviceInfo, int column, SystemAdmin.DelegateIsSuccess isSuccess)
        {
            // Re-entered on the UI thread, because it changes the row's controls.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate { ApplyResultToDeviceList(deviceInfo, column, isSuccess); });
                return;
            }
            ListViewItem item;
            // A device whose address is not in the map is dropped without notice.
            if (!m_IPv4ListItemHash.TryGetValue(ConvertIp.ToInt(deviceInfo.IpAddress), out item))
            {
                return;
            }
            // Copies the fields into the row's own DeviceInfoBasic instead of replacing the Tag,
            // so the row keeps the same object; its IP address and check state stay as they are.
            DeviceInfoBasic dev = (DeviceInfoBasic)item.Tag;
            dev.DevType = deviceInfo.DevType;
            dev.ModelNo = deviceInfo.ModelNo;
            dev.ModelName = deviceInfo.ModelName;
            dev.MacAddr = deviceInfo.MacAddr;
            dev.Version = deviceInfo.Version;
            dev.SerialNo = deviceInfo.SerialNo;
            SetRowResult(item, deviceInfo.Result, isSuccess);
            // Only the caller's column gets the result text; the other cells are not refreshed
            // from the copied fields.
            item.SubItems[column].Text = ChangeErrorText(deviceInfo.Result);
        }

        /// <summary>
        /// Takes a device's result into its row: the result text in the last column, the serial
        /// number, the icon and the colour.
        /// </summary>
        protected virtual void ApplyResultToDeviceList(DeviceInfoBasic deviceInfo, string serialNo, SystemAdmin.DelegateIsSuccess isSuccess)
        {
            // Unlike the other overload, this one does not marshal itself; because it changes
            // controls, it must run on the UI thread, for example through
            // DelegateApplyResultToDeviceList3.
            ListViewItem item;
            if (!m_IPv4ListItemHash.TryGetValue(ConvertIp.ToInt(deviceInfo.IpAddress), out item))
            {
                return;
            }
            SetRowResult(item, deviceInfo.Result, isSuccess);
            // Sub-item 5 holds the serial number and the last sub-item holds the result text, so
            // the row needs at least six sub-items.
            item.SubItems[5].Text = serialNo;
            item.SubItems[item.SubItems.Count - 1].Text = ChangeErrorText(deviceInfo.Result);
        }

        private void SetRowResult(ListViewItem item, int result, SystemAdmin.DelegateIsSuccess isSuccess)
        {
            // Success is judged by the caller's delegate. The Tag's Result is updated here, so the
            // error-terminated checks see the new code.
            bool bSuccess = isSuccess(result);
            ((DeviceInfoBasic)item.Tag).Result = result;
            // The icon index is the DeviceStates value: Normal (0) on success, Error (2)
            // otherwise.
            item.ImageIndex = (int)(bSuccess ? ProgressForm.DeviceStates.Normal : ProgressForm.DeviceStates.Error);
            item.ForeColor = bSuccess ? m_OkTextColor : Color.Red;
        }

        /// <summary>
        /// The text of a result code: empty on success.
        /// </summary>
        public virtual string ChangeErrorText(int nErrorCode)
        {
            // Success here is judged by ReturnValue.IsSuccess itself. Any other code is filled
            // into the ErrResult pattern as argument {0}.
            return ReturnValue.IsSuccess(nErrorCode) ? string.Empty : string.Format(GetWord((int)WordId.ErrResult), nErrorCode);
        }
        #endregion

        #region Message
        /// <summary>
        /// Resolves both word ids and shows an error box with an OK button.
        /// </summary>
        public void ShowErrMsg(int msgWordId, int titleWordId)
        {
            ShowErrMsg(GetWord(msgWordId), GetWord(titleWordId));
        }

        public void ShowErrMsg(string text, string title)
        {
            ShowMsg(text, title, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        public void ShowMsg(string text, string title)
        {
            ShowMsg(text, title, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
        }

        public DialogResult ShowMsg(string text, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            // Re-entered on the UI thread; the worker receives the button the user chose.
            if (InvokeRequired)
            {
                return (DialogResult)Invoke(new Func<DialogResult>(delegate { return ShowMsg(text, title, buttons, icon, defaultButton); }));
            }
            // While the progress dialog is visible, it owns the box, so the box opens over the
            // modal dialog and not behind it.
            IWin32Window owner = (null != m_ProgressForm && m_ProgressForm.Visible) ? (IWin32Window)m_ProgressForm : this;
            return MessageBox.Show(owner, text, title, buttons, icon, defaultButton);
        }

        public DialogResult ShowConfirmMsg(int msgWordId, int titleWordId, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            return ShowMsg(GetWord(msgWordId), GetWord(titleWordId), buttons, MessageBoxIcon.Question, defaultButton);
        }

        /// <summary>
        /// Lets the user choose a file to open or save; pathFileName is where the dialog starts
        /// and the chosen path.
        /// </summary>
        public DialogResult ShowFileSelectDialog(bool saveFlag, int filterWordId, int defaultExtWordId, ref string pathFileName)
        {
            // The flag picks the dialog type; both share FileDialog's Filter, DefaultExt,
            // InitialDirectory and FileName.
            FileDialog dlg = saveFlag ? (FileDialog)new SaveFileDialog() : new OpenFileDialog();
            dlg.Filter = GetWord(filterWordId);
            dlg.DefaultExt = GetWord(defaultExtWordId);
            // Only a rooted path whose folder exists seeds the dialog: C:\logs\a.csv with C:\logs
            // present starts in C:\logs with the name a.csv, while a relative or null path leaves
            // the dialog's own start.
            if (Path.IsPathRooted(pathFileName ?? string.Empty) && Directory.Exists(Path.GetDirectoryName(pathFileName)))
            {
                dlg.InitialDirectory = Path.GetDirectoryName(pathFileName);
                dlg.FileName = Path.GetFileName(pathFileName);
            }
            return RunFileDialog(dlg, ref pathFileName);
        }

        /// <summary>
        /// Shows a file dialog and takes the chosen path.
        /// </summary>
        private DialogResult RunFileDialog(FileDialog dlg, ref string pathFileName)
        {
            // Disposes the dialog after use, including one that the caller created.
            using (dlg)
            {
                // Any result other than OK is reported as Cancel, and pathFileName keeps its old
                // value.
                if (DialogResult.OK != dlg.ShowDialog(this))
                {
                    return DialogResult.Cancel;
                }
                pathFileName = dlg.FileName;
                return DialogResult.OK;
            }
        }
        #endregion

        #region Progress form
        /// <summary>
        /// Shows a new progress form over the window without waiting for it; the device area
        /// stays disabled until the form closes.
        /// </summary>
        public void ShowProgressForm(CmnDefine.ProgressFormStyle style, int titleWordId, int msgWordId)
        {
            // Re-entered on the UI thread so that the form and its controls are created there.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate { ShowProgressForm(style, titleWordId, msgWordId); });
                return;
            }
            // Force-closes any earlier form first; that form's own queued delegate then disposes
            // it.
            DisposeProgressForm();
            ProgressForm form = new ProgressForm(style, GetWord(titleWordId), GetWord(msgWordId), ClosingProgressForm);
            form.Icon = Icon;
            m_ProgressForm = form;
            // The device area stays disabled until the queued delegate below has run to its end.
            EnableControl(CmnDefine.eControls.LocSetupDevGrid, false);
            // ShowDialog blocks until the form closes, so it is queued with BeginInvoke; this
            // call, and a worker waiting in Invoke, return at once.
            BeginInvoke((MethodInvoker)delegate
            {
                // If DisposeProgressForm or HideProgressForm ran before this delegate was reached,
                // the form is never shown.
                if (!form.IsForceClosed)
                {
                    form.ShowDialog(this);
                }
                form.Dispose();
                // A later ShowProgressForm may already have stored a newer form; only this form's
                // own reference is cleared.
                if (m_ProgressForm == form)
                {
                    m_ProgressForm = null;
                }
                EnableControl(CmnDefine.eControls.LocSetupDevGrid, true);
            });
        }

        /// <summary>
        /// Closes the progress form without asking.
        /// </summary>
        public void DisposeProgressForm()
        {
            // The field is cleared before ForceClose, so later progress calls are dropped and no
            // closing question is asked.
            OnProgressForm(delegate(ProgressForm form) { m_ProgressForm = null; form.ForceClose(); });
        }

        /// <summary>
        /// Closes the progress form at the end of its job, telling ClosingProgressForm with Cancel.
        /// </summary>
        public void HideProgressForm()
        {
            // CloseAtJobEnd reports Cancel to ClosingProgressForm and then closes whatever that
            // callback returns.
            OnProgressForm(delegate(ProgressForm form) { m_ProgressForm = null; form.CloseAtJobEnd(); });
        }

        /// <summary>
        /// Runs an action on the progress form on the UI thread, if there is one.
        /// </summary>
        private void OnProgressForm(Action<ProgressForm> action)
        {
            if (InvokeRequired)
            {
                // Re-enters with the same action on the UI thread and waits for it to finish.
                Invoke(new Action<Action<ProgressForm>>(OnProgressForm), action);
                return;
            }
            // Calls that arrive before ShowProgressForm or after the form has closed are dropped
            // silently.
            if (null != m_ProgressForm && !m_ProgressForm.IsDisposed)
            {
                action(m_ProgressForm);
            }
        }

        public void SetProgressBarRange(int min, int max)
        {
            OnProgressForm(delegate(ProgressForm form) { form.SetBarRange(min, max); });
        }

        public void SetProgressBarPos(int pos)
        {
            OnProgressForm(delegate(ProgressForm form) { form.SetBarPos(pos); });
        }

        /// <summary>
        /// The step is added to the bar's current value; ProgressForm.SetBarPos then clamps the
        /// result to the bar's range.
        /// </summary>
        public void ProgressIncrementPercent(int step)
        {
            OnProgressForm(delegate(ProgressForm form) { form.IncrementBar(step); });
        }

        /// <summary>
        /// Sets the denominator of the progress form's device count line.
        /// </summary>
        public void SetProgressMaxDeviceCount(int count)
        {
            OnProgressForm(delegate(ProgressForm form) { form.SetMaxDeviceCount(count); });
        }

        public void SetProgressTitle(string title)
        {
            OnProgressForm(delegate(ProgressForm form) { form.Text = title; });
        }

        public void SetProgressMsgText(string text)
        {
            OnProgressForm(delegate(ProgressForm form) { form.SetMsgText(text); });
        }

        /// <summary>
        /// The text of the Message or Log line.
        /// </summary>
        public void SetProgressControlText(CmnDefine.eControls control, string text)
        {
            OnProgressForm(delegate(ProgressForm form) { form.SetControlText(control, text); });
        }

        /// <summary>
        /// The header of a grid column.
        /// </summary>
        public void SetProgressControlText(CmnDefine.eControls control, int column, string header)
        {
            // Columns set through this overload get the default width of 120.
            SetProgressControlText(control, column, header, 120);
        }

        public void SetProgressControlText(CmnDefine.eControls control, int column, string header, int width)
        {
            // The control argument is ignored; this always sets a grid column of the progress
            // form.
            OnProgressForm(delegate(ProgressForm form) { form.SetGridColumn(column, header, width); });
        }

        public void AddDeviceOnProgressForm(SystemAdmin.eSaDeviceKinds kind, int modelNo, int ipAddr)
        {
            // The address text made by ConvertIp.ToString becomes the row's key, and
            // SetDeviceState finds the row by that same text.
            OnProgressForm(delegate(ProgressForm form) { form.AddDevice(ConvertIp.ToString(ipAddr), SharedInstance.GetModelName(kind, modelNo)); });
        }

        public void SetDeviceStateOnProgressForm(ProgressForm.DeviceStates state, TargetDeviceInfo devInf)
        {
            SetDeviceStateOnProgressForm(state, devInf, null);
        }

        /// <summary>
        /// Shows a device's state, model, MAC, version (the version at the end of an update),
        /// serial number and, unless null, its error text.
        /// </summary>
        public void SetDeviceStateOnProgressForm(ProgressForm.DeviceStates state, TargetDeviceInfo devInf, string errorText)
        {
            TargetDeviceInfoVersionUp verUp = devInf as TargetDeviceInfoVersionUp;
            // After an update, PreVersion is the version shown; when PreVersion is empty or the
            // target is not a TargetDeviceInfoVersionUp, Version is shown.
            string version = (null != verUp && 0 < verUp.PreVersion.Length) ? verUp.PreVersion : devInf.Version;
            // An empty ModelName falls back to the name looked up from the device kind and model
            // number.
            string model = (0 < devInf.ModelName.Length) ? devInf.ModelName : SharedInstance.GetModelName((SystemAdmin.eSaDeviceKinds)devInf.DevType, devInf.ModelNo);
            string mac = ConvertMAC.ToString(devInf.MacAddr, "-");
            string ip = devInf.IpAddress.ToString();
            // The texts follow the grid's columns after the address: model, MAC, version, serial
            // number and error text; a null error text leaves that cell as it is.
            OnProgressForm(delegate(ProgressForm form) { form.SetDeviceState(ip, state, model, mac, version, devInf.SerialNo, errorText); });
        }

        public void SetDeviceStateOnProgressForm(SystemAdmin.eSaDeviceKinds kind, int modelNo, int ipAddr, ProgressForm.DeviceStates state, string errorText)
        {
            // The null MAC, version and serial number leave those cells of the row unchanged.
            OnProgressForm(delegate(ProgressForm form) { form.SetDeviceState(ConvertIp.ToString(ipAddr), state, SharedInstance.GetModelName(kind, modelNo), null, null, null, errorText); });
        }

        /// <summary>
        /// Called when a device of the running job changes its state.
        /// </summary>
        protected virtual void CallbackChangedDeviceState(TargetDeviceInfo devInf)
        {
        }

        public void PlayProgressAnimation(bool play)
        {
            OnProgressForm(delegate(ProgressForm form) { form.PlayAnimation(play); });
        }

        /// <summary>
        /// Enables the progress form's [Close] button.
        /// </summary>
        public void EnableProgressFromClose(bool enable)
        {
            OnProgressForm(delegate(ProgressForm form) { form.EnableClose(enable); });
        }

        /// <summary>
        /// Whether the user may close the progress form at all.
        /// </summary>
        public void EnableNoticeClosingForm(bool enable)
        {
            OnProgressForm(delegate(ProgressForm form) { form.EnableNoticeClosing(enable); });
        }

        /// <summary>
        /// Enables or disables a part of the window; LocSetupDevGrid is the device area.
        /// </summary>
        public void EnableControl(CmnDefine.eControls control, bool enable)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate { EnableControl(control, enable); });
                return;
            }
            if (CmnDefine.eControls.LocSetupDevGrid == control)
            {
                // If the list sits directly on the form, only the list is disabled; otherwise its
                // whole parent container is.
                Control area = (this == lstVwDevices.Parent) ? lstVwDevices : lstVwDevices.Parent;
                area.Enabled = enable;
                // A job changes the checks with the count's handler detached.
                ShowSelectedDeviceCount(lstVwDevices.Items.Count);
            }
        }

        /// <summary>
        /// Asked when the user closes the progress form; false keeps it open.
        /// </summary>
        public virtual bool ClosingProgressForm(DialogResult res)
        {
            // The default lets the user close the form; overrides return false to keep it open.
            return true;
        }
        #endregion

        #region Result log
        /// <summary>
        /// Writes the job's start and finish time, then a line for each device of the list: No,
        /// IP, model, MAC, version, serial and result.
        /// </summary>
        public bool SaveResultLogFile(string fileName)
        {
            // Re-entered on the UI thread because it reads the list's columns and rows.
            if (InvokeRequired)
            {
                return (bool)Invoke(new Func<string, bool>(SaveResultLogFile), fileName);
            }
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format(GetWord((int)WordId.DateTimeStart), m_dtTranStart));
            sb.AppendLine(string.Format(GetWord((int)WordId.DateTimeFinish), m_dtTranFinish));
            // Writes only columns 0 to 5 and the last column: a 9-column list gives columns 0 to 5
            // and 8. The list needs at least six columns.
            int nLast = lstVwDevices.Columns.Count - 1;
            List<string> header = new List<string>();
            for (int i = 0; i <= 5; i++) header.Add(lstVwDevices.Columns[i].Text);
            header.Add(lstVwDevices.Columns[nLast].Text);
            sb.AppendLine(CsvLine.Join(header.ToArray()));
            foreach (ListViewItem item in lstVwDevices.Items)
            {
                List<string> fields = new List<string>();
                // The first six cells are trimmed; the result cell is written as it is.
                for (int i = 0; i <= 5; i++) fields.Add(item.SubItems[i].Text.Trim());
                fields.Add(item.SubItems[nLast].Text);
                sb.AppendLine(CsvLine.Join(fields.ToArray()));
            }
            try
            {
                // Replaces any existing file; any exception gives false, and the caller gets no
                // further detail.
                File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A save dialog for a result log that starts at the suggested name.
        /// </summary>
        protected DialogResult SelectSaveActionLogFilename(string filter, ref string fileName)
        {
            // Only the file name is set, with no initial folder.
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = filter;
            dlg.FileName = fileName;
            return RunFileDialog(dlg, ref fileName);
        }
        #endregion
    }
}
