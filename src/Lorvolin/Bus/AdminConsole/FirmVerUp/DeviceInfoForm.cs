/*
 * Adapts the shared device-information dialog for this tool. Each constructor runs
 * InitializeComponent, which sets the inherited controls to 8-point Arial, moves them and hides
 * the model and FTP-port fields. It then sets the window icon from the embedded resources.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Lorvolin.Bus.AdminConsole.FirmVerUp
{
    public class DeviceInfoForm : Lorvolin.Bus.AdminConsole.AcForms.CmnDeviceInfoForm
    {
        public DeviceInfoForm()
        {
            InitializeComponent();
            this.Icon = global::FirmVerUp.Properties.Resources.Main;
        }

        public DeviceInfoForm(Lorvolin.Bus.AdminConsole.AcForms.CmnDeviceInfoForm.DeviceTypes supportDevType,
                              Lorvolin.Bus.AdminConsole.AcForms.CmnDeviceInfoForm.ShowStyle showStyle)
            : base(supportDevType, showStyle)
        {
            InitializeComponent();
            this.Icon = global::FirmVerUp.Properties.Resources.Main;
        }

        /// <summary>
        /// With only a device type given, the dialog opens in SearchMode.
        /// </summary>
        public DeviceInfoForm(Lorvolin.Bus.AdminConsole.AcForms.CmnDeviceInfoForm.DeviceTypes supportDevType)
            : base(supportDevType, Lorvolin.Bus.AdminConsole.AcForms.CmnDeviceInfoForm.ShowStyle.SearchMode)
        {
            InitializeComponent();
            this.Icon = global::FirmVerUp.Properties.Resources.Main;
        }

        /// <summary>
        /// SuspendLayout holds layout while controls are changed, and PerformLayout applies them
        /// together at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            lblSeqNo.Font = new Font("Arial", 8f);

            lblModel.Font = new Font("Arial", 8f);
            lblModel.Location = new Point(385, 18);
            lblModel.Size = new Size(47, 29);
            lblModel.Visible = false;

            cmbModel.Font = new Font("Arial", 8f);
            cmbModel.Location = new Point(399, 49);
            cmbModel.Size = new Size(33, 22);
            cmbModel.Visible = false;

            lblIPv4From.Font = new Font("Arial", 8f);
            lblIPv4From.Location = new Point(11, 9);

            txtIPv4From.Font = new Font("Arial", 8f);
            txtIPv4From.Location = new Point(16, 46);

            txtHttpPortNo.Font = new Font("Arial", 8f);
            txtHttpPortNo.Location = new Point(309, 122);

            lblHttpPort.Font = new Font("Arial", 8f);
            lblHttpPort.Location = new Point(304, 85);

            txtUserName.Font = new Font("Arial", 8f);
            txtUserName.Location = new Point(15, 122);

            lblUserName.Font = new Font("Arial", 8f);
            lblUserName.Location = new Point(10, 85);

            txtPassword.Font = new Font("Arial", 8f);
            txtPassword.Location = new Point(162, 122);

            lblPassword.Font = new Font("Arial", 8f);
            lblPassword.Location = new Point(157, 85);

            btnCancel.Font = new Font("Arial", 8f);
            btnCancel.Location = new Point(369, 158);

            btnSave.Font = new Font("Arial", 8f);
            btnSave.Location = new Point(283, 158);

            txtFtpPortNo.Font = new Font("Arial", 8f);
            txtFtpPortNo.Location = new Point(349, 50);
            txtFtpPortNo.Size = new System.Drawing.Size(31, 20);
            txtFtpPortNo.Visible = false;

            lblFtpPort.Font = new Font("Arial", 8f);
            lblFtpPort.Location = new System.Drawing.Point(335, 18);
            lblFtpPort.Size = new System.Drawing.Size(47, 29);
            lblFtpPort.Visible = false;

            txtIPv4To.Font = new Font("Arial", 8f);
            txtIPv4To.Location = new Point(185, 46);

            lblIPv4To.Font = new Font("Arial", 8f);
            lblIPv4To.Location = new Point(180, 9);

            lblRange.Font = new Font("Arial", 8f);
            lblRange.Location = new Point(160, 48);

            lblBackModel.Font = new Font("Arial", 8f);
            lblBackModel.Location = new System.Drawing.Point(385, 47);
            lblBackModel.Size = new System.Drawing.Size(47, 25);
            lblBackModel.Visible = false;

            lblBackIPv4AddrTo.Font = new Font("Arial", 8f);
            lblBackIPv4AddrTo.Location = new Point(180, 39);

            lblBackIPv4AddrFrom.Font = new Font("Arial", 8f);
            lblBackIPv4AddrFrom.Location = new Point(11, 39);

            lblBackHttpPortNo.Font = new Font("Arial", 8f);
            lblBackHttpPortNo.Location = new Point(304, 115);

            lblBackFtpPortNo.Font = new Font("Arial", 8f);
            lblBackFtpPortNo.Location = new Point(335, 48);
            lblBackFtpPortNo.Size = new System.Drawing.Size(47, 24);
            lblBackFtpPortNo.Visible = false;

            lblBackUserName.Font = new Font("Arial", 8f);
            lblBackUserName.Location = new Point(10, 115);

            lblBackPassword.Font = new Font("Arial", 8f);
            lblBackPassword.Location = new Point(157, 115);

            this.ClientSize = new System.Drawing.Size(458, 190);
            this.Name = "DeviceInfoForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
