/*
 * Lays out a fixed dialog from top to bottom by style: the grid style (SeparateActionNum) puts a
 * device grid above the message and the bar, and a count line, a message line, a log line and a
 * disabled [Close] button below them; the other styles show only the message and the bar. Grid
 * rows are keyed by their address text, and the count line counts the rows whose icon is Normal or
 * Error. Closing by the user is gated in FormClosing by the notice flag, the button's state and
 * the DelegateClosing callback; ForceClose bypasses all three. The grid, row and count methods
 * need the grid style.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorvolin.Bus.AdminConsole.AcForms
{
    /// <summary>
    /// Shows the progress of a long job. Its methods run on the UI thread;
    /// CmnMainFormWithDeviceList marshals the calls of worker threads.
    /// </summary>
    public class ProgressForm : CmnForm
    {
        /// <summary>
        /// State of a device row; the value is its icon's index in CreateStateImageList.
        /// </summary>
        public enum DeviceStates
        {
            /// <summary>
            /// These values are image indices 0 to 2, so their order must match the colours in
            /// CreateStateImageList.
            /// </summary>
            Normal,
            Progress,
            Error,
        }

        /// <summary>
        /// Asked when the user closes the form; false keeps it open.
        /// </summary>
        public delegate bool DelegateClosing(DialogResult res);

        #region WordId
        private enum WordId
        {
            ButtonClose = 10300007,
            DeviceCount = 10300015,
        }
        #endregion

        #region Field
        private ListView m_lvGrid;
        private ProgressBar m_Bar;
        private Label m_lblMsg;
        private Label m_lblMessage;
        private Label m_lblLog;
        private Label m_lblCount;
        private Button m_btnClose;
        private DelegateClosing m_Closing;
        /// <summary>
        /// While false, every close by the user is refused.
        /// </summary>
        private bool m_bNoticeClosing = true;
        private bool m_bForceClose = false;
        /// <summary>
        /// OK only between a click on [Close] and the FormClosing it causes; otherwise Cancel, as
        /// for a close from the title bar.
        /// </summary>
        private DialogResult m_CloseResult = DialogResult.Cancel;
        /// <summary>
        /// Denominator of the count line.
        /// </summary>
        private int m_nMaxDeviceCount = 0;
        #endregion

        #region Constructor
        public ProgressForm(CmnDefine.ProgressFormStyle style, string title, string msg, DelegateClosing closing)
        {
            m_Closing = closing;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            bool bGrid = CmnDefine.ProgressFormStyle.SeparateActionNum == style;
            // nTop is the running y position: with the grid style it goes 10, 260 after the grid,
            // then 284, 312, 336, 360, 384 and 418, giving a client area of 760 by 418; the other
            // styles end at 420 by 62.
            int nTop = 10;
            int nWidth = bGrid ? 760 : 420;
            if (bGrid)
            {
                m_lvGrid = new ListView();
                m_lvGrid.View = View.Details;
                m_lvGrid.FullRowSelect = true;
                m_lvGrid.SmallImageList = CreateStateImageList();
                m_lvGrid.SetBounds(10, nTop, nWidth - 20, 240);
                Controls.Add(m_lvGrid);
                nTop += 250;
            }
            m_lblMsg = AddLabel(msg, ref nTop, nWidth);
            m_Bar = new ProgressBar();
            m_Bar.SetBounds(10, nTop, nWidth - 20, 20);
            // The Animation style gets a moving marquee bar; the other styles get a bar that fills
            // up.
            m_Bar.Style = (CmnDefine.ProgressFormStyle.Animation == style) ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
            Controls.Add(m_Bar);
            nTop += 28;
            if (bGrid)
            {
                m_lblCount = AddLabel(string.Empty, ref nTop, nWidth);
                m_lblMessage = AddLabel(string.Empty, ref nTop, nWidth);
                m_lblLog = AddLabel(string.Empty, ref nTop, nWidth);
                m_btnClose = new Button();
                m_btnClose.Text = GetWord((int)WordId.ButtonClose);
                m_btnClose.SetBounds(nWidth - 110, nTop, 100, 26);
                // Stays disabled until EnableClose(true); while it is disabled, FormClosing
                // refuses the user's close.
                m_btnClose.Enabled = false;
                // Sets OK before Close so that FormClosing passes OK to the callback.
                m_btnClose.Click += delegate { m_CloseResult = DialogResult.OK; Close(); };
                Controls.Add(m_btnClose);
                nTop += 34;
            }
            ClientSize = new Size(nWidth, nTop);
            FormClosing += new FormClosingEventHandler(ProgressForm_FormClosing);
        }
        #endregion

        #region Method
        /// <summary>
        /// Icons of the DeviceStates: green, yellow and red marks.
        /// </summary>
        public static ImageList CreateStateImageList()
        {
            ImageList images = new ImageList();
            images.ColorDepth = ColorDepth.Depth32Bit;
            images.ImageSize = new Size(16, 16);
            // The colours follow DeviceStates: SeaGreen for Normal, Gold for Progress and Red for
            // Error.
            foreach (Color color in new Color[] { Color.SeaGreen, Color.Gold, Color.Red })
            {
                Bitmap bmp = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bmp))
                using (Brush brush = new SolidBrush(color))
                {
                    // A 12-pixel disc centred in the 16-pixel image.
                    g.FillEllipse(brush, 2, 2, 12, 12);
                }
                images.Images.Add(bmp);
            }
            return images;
        }

        /// <summary>
        /// Places a label at nTop and moves nTop down by 24 for the next control.
        /// </summary>
        private Label AddLabel(string text, ref int nTop, int nWidth)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoEllipsis = true;
            label.SetBounds(10, nTop, nWidth - 20, 20);
            Controls.Add(label);
            nTop += 24;
            return label;
        }

        public void SetBarRange(int min, int max)
        {
            m_Bar.Minimum = min;
            m_Bar.Maximum = max;
        }

        public void SetBarPos(int pos)
        {
            // Clamps into the current range: with a range of 0 to 100, a position of 130 sets 100.
            m_Bar.Value = Math.Max(m_Bar.Minimum, Math.Min(m_Bar.Maximum, pos));
        }

        public void IncrementBar(int step)
        {
            // With the value at 95, a step of 10 ends at 100, not 105.
            SetBarPos(m_Bar.Value + step);
        }

        public void SetMsgText(string text)
        {
            m_lblMsg.Text = text;
        }

        /// <summary>
        /// The text of the Message or Log line.
        /// </summary>
        public void SetControlText(CmnDefine.eControls control, string text)
        {
            // Any control other than Log selects the message line; without the grid style both
            // labels are null and the text is dropped.
            Label label = (CmnDefine.eControls.Log == control) ? m_lblLog : m_lblMessage;
            if (null != label) label.Text = text;
        }

        public void SetGridColumn(int column, string header, int width)
        {
            // Pads the grid with empty 120-wide columns up to the wanted one: setting column 3 on
            // an empty grid first adds 4 columns.
            while (m_lvGrid.Columns.Count <= column)
            {
                m_lvGrid.Columns.Add(string.Empty, 120);
            }
            m_lvGrid.Columns[column].Text = header;
            m_lvGrid.Columns[column].Width = width;
        }

        public void SetMaxDeviceCount(int count)
        {
            m_nMaxDeviceCount = count;
            ShowDeviceCount();
        }

        /// <summary>
        /// Adds a row for a device: its address, then its model.
        /// </summary>
        public void AddDevice(string ipAddress, string modelName)
        {
            // Six cells: the address, the model and four empty ones, which SetDeviceState fills as
            // cells 1 to 5.
            ListViewItem item = new ListViewItem(new string[] { ipAddress, modelName, string.Empty, string.Empty, string.Empty, string.Empty });
            // Items.Find below matches this Name, so the address text is the row's key.
            item.Name = ipAddress;
            m_lvGrid.Items.Add(item);
        }

        /// <summary>
        /// Sets the icon and texts of a device's row; a null text leaves its column as it is.
        /// </summary>
        public void SetDeviceState(string ipAddress, DeviceStates state, params string[] texts)
        {
            // An unknown address is ignored; if addresses repeat, only the first row is changed.
            ListViewItem[] found = m_lvGrid.Items.Find(ipAddress, false);
            if (0 == found.Length)
            {
                return;
            }
            found[0].ImageIndex = (int)state;
            // texts[i] goes to cell i + 1; texts beyond cell 5 are dropped. With texts of model,
            // MAC, null, serial, error, the version cell is left unchanged.
            for (int i = 0; i < texts.Length && i + 1 < found[0].SubItems.Count; i++)
            {
                if (null != texts[i]) found[0].SubItems[i + 1].Text = texts[i];
            }
            ShowDeviceCount();
        }

        private void ShowDeviceCount()
        {
            int nDone = 0;
            foreach (ListViewItem item in m_lvGrid.Items)
            {
                // Progress rows and new rows, whose ImageIndex is still -1, do not count as done.
                if ((int)DeviceStates.Normal == item.ImageIndex || (int)DeviceStates.Error == item.ImageIndex) nDone++;
            }
            // Needs the grid style, because only that style creates the count label.
            m_lblCount.Text = string.Format(GetWord((int)WordId.DeviceCount), nDone, m_nMaxDeviceCount);
        }

        public void PlayAnimation(bool play)
        {
            // Switches between a moving indicator and a bar that fills up, whatever the style was
            // at construction.
            m_Bar.Style = play ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
        }

        /// <summary>
        /// Enables the [Close] button.
        /// </summary>
        public void EnableClose(bool enable)
        {
            if (null != m_btnClose) m_btnClose.Enabled = enable;
        }

        /// <summary>
        /// Whether the user may close the form at all.
        /// </summary>
        public void EnableNoticeClosing(bool enable)
        {
            // ForceClose still closes the form when this is false.
            m_bNoticeClosing = enable;
        }

        /// <summary>
        /// Whether ForceClose was called, even before the form was shown.
        /// </summary>
        public bool IsForceClosed
        {
            get { return m_bForceClose; }
        }

        /// <summary>
        /// Closes the form without asking.
        /// </summary>
        public void ForceClose()
        {
            // Set before Close so that FormClosing lets the close through; ShowProgressForm also
            // reads it to skip showing a form that was closed before it was shown.
            m_bForceClose = true;
            Close();
        }

        /// <summary>
        /// Closes the form at the end of its job: the closing callback hears of it with Cancel,
        /// but cannot keep the form open.
        /// </summary>
        public void CloseAtJobEnd()
        {
            if (null != m_Closing)
            {
                // The callback's answer is ignored; the form closes in any case.
                m_Closing(DialogResult.Cancel);
            }
            ForceClose();
        }

        private void ProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_bForceClose)
            {
                return;
            }
            // The [Close] button's state counts only in the grid style; the other styles check
            // just the notice flag.
            bool bCanClose = m_bNoticeClosing && (null == m_btnClose || m_btnClose.Enabled);
            // The callback is asked only when the form may close at all, and it receives OK after
            // a [Close] click and Cancel otherwise.
            e.Cancel = !bCanClose || (null != m_Closing && !m_Closing(m_CloseResult));
            // Reset so that a later close from the title bar is not reported as OK.
            m_CloseResult = DialogResult.Cancel;
        }
        #endregion
    }
}
