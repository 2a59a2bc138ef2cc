namespace Lorvolin.Bus.AdminConsole.FirmVerUp
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.panel6 = new System.Windows.Forms.Panel();
            this.lblModel = new System.Windows.Forms.Label();
            this.slblModel = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.lblFileVerSystem = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnBrowseFileNameSystem = new System.Windows.Forms.Button();
            this.lblFileNameSystem = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.lblFileVerOS = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.btnBrowseFileNameOS = new System.Windows.Forms.Button();
            this.lblFileNameOS = new System.Windows.Forms.Label();
            this.lblDevice = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnVersionCheck = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.lblExplain = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblDeviceCnt = new System.Windows.Forms.Label();
            this.slblDeviceList = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.lblExpansionUnit = new System.Windows.Forms.Label();
            this.panel9 = new System.Windows.Forms.Panel();
            this.lblFileVerExtend = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.btnBrowseFileNameExtend = new System.Windows.Forms.Button();
            this.lblFileNameExtend = new System.Windows.Forms.Label();
            this.lblLogExplain = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.slblSWFolder = new System.Windows.Forms.Label();
            this.panel10 = new System.Windows.Forms.Panel();
            this.btnBrowseSWFolder = new System.Windows.Forms.Button();
            this.lblSWFolder = new System.Windows.Forms.Label();
            this.rbBatch = new System.Windows.Forms.RadioButton();
            this.rbChoice = new System.Windows.Forms.RadioButton();
            this.panelUpdateChoice = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel6.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panelUpdateChoice.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstVwDevices
            // 
            this.lstVwDevices.Size = new System.Drawing.Size(992, 256);
            //
            //chkBxSelAll
            //
            this.chkBxSelAll.Location = new System.Drawing.Point(9, 266);
            this.chkBxSelAll.Size = new System.Drawing.Size(567, 18);
            //
            //lblSelDeviceCnt
            //
            this.lblSelDeviceCnt.Location = new System.Drawing.Point(834, 257);
            //
            //btnAdd
            //
            this.btnAdd.Location = new System.Drawing.Point(999, 10);
            //
            //btnEdt
            //
            this.btnEdt.Location = new System.Drawing.Point(999, 47);
            //
            //btnDel
            //
            this.btnDel.Location = new System.Drawing.Point(999, 84);
            //
            //btnOpenDeviceInfoFile
            //
            this.btnOpenDeviceInfoFile.Location = new System.Drawing.Point(999, 198);
            //
            //btnSaveDeviceInfoFile
            //
            this.btnSaveDeviceInfoFile.Location = new System.Drawing.Point(999, 234);
            //
            //btnStart
            //
            this.btnStart.Location = new System.Drawing.Point(805, 27);
            //
            //btnClose
            //
            this.btnClose.Location = new System.Drawing.Point(1002, 27);
            this.btnClose.TabIndex = 2;
            //
            // cmbProcessNum
            //
            this.cmbProcessNum.Location = new System.Drawing.Point(573, 27);
            this.cmbProcessNum.Size = new System.Drawing.Size(50, 22);
            //
            // lblNum
            //
            this.lblNum.AutoEllipsis = true;
            this.lblNum.AutoSize = false;
            this.lblNum.Location = new System.Drawing.Point(525, 6);
            this.lblNum.Size = new System.Drawing.Size(156, 18);
            this.lblNum.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            //
            // m_DeviceImageList
            //
            this.m_DeviceImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_DeviceImageList.ImageStream")));
            this.m_DeviceImageList.Images.SetKeyName(0, "");
            this.m_DeviceImageList.Images.SetKeyName(1, "");
            this.m_DeviceImageList.Images.SetKeyName(2, "");
            this.m_DeviceImageList.Images.SetKeyName(3, "");
            this.m_DeviceImageList.Images.SetKeyName(4, "");
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(212)))), ((int)(((byte)(235)))));
            this.panel6.Controls.Add(this.lblModel);
            this.panel6.Controls.Add(this.slblModel);
            this.panel6.Location = new System.Drawing.Point(3, 103);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(1082, 32);
            this.panel6.TabIndex = 4;
            // 
            // lblModel
            // 
            this.lblModel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblModel.Location = new System.Drawing.Point(334, 0);
            this.lblModel.Name = "lblModel";
            this.lblModel.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblModel.Size = new System.Drawing.Size(748, 32);
            this.lblModel.TabIndex = 1;
            this.lblModel.Text = "HD300";
            this.lblModel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // slblModel
            // 
            this.slblModel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(68)))), ((int)(((byte)(98)))));
            this.slblModel.Dock = System.Windows.Forms.DockStyle.Left;
            this.slblModel.ForeColor = System.Drawing.Color.White;
            this.slblModel.Location = new System.Drawing.Point(0, 0);
            this.slblModel.Name = "slblModel";
            this.slblModel.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.slblModel.Size = new System.Drawing.Size(334, 32);
            this.slblModel.TabIndex = 0;
            this.slblModel.Text = "Model";
            this.slblModel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(83)))), ((int)(((byte)(120)))));
            this.panel4.Controls.Add(this.panel8);
            this.panel4.Controls.Add(this.panel5);
            this.panel4.Controls.Add(this.lblDevice);
            this.panel4.Location = new System.Drawing.Point(3, 3);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(1082, 64);
            this.panel4.TabIndex = 0;
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(212)))), ((int)(((byte)(235)))));
            this.panel8.Controls.Add(this.lblFileVerSystem);
            this.panel8.Controls.Add(this.label3);
            this.panel8.Controls.Add(this.btnBrowseFileNameSystem);
            this.panel8.Controls.Add(this.lblFileNameSystem);
            this.panel8.Location = new System.Drawing.Point(108, 0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(974, 32);
            this.panel8.TabIndex = 0;
            // 
            // lblFileVerSystem
            // 
            this.lblFileVerSystem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(68)))), ((int)(((byte)(98)))));
            this.lblFileVerSystem.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblFileVerSystem.ForeColor = System.Drawing.Color.White;
            this.lblFileVerSystem.Location = new System.Drawing.Point(118, 0);
            this.lblFileVerSystem.Name = "lblFileVerSystem";
            this.lblFileVerSystem.Padding = new System.Windows.Forms.Padding(10, 0, 5, 0);
            this.lblFileVerSystem.Size = new System.Drawing.Size(108, 32);
            this.lblFileVerSystem.TabIndex = 1;
            this.lblFileVerSystem.Text = "Ver. -.---";
            this.lblFileVerSystem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(68)))), ((int)(((byte)(98)))));
            this.label3.Dock = System.Windows.Forms.DockStyle.Left;
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label3.Size = new System.Drawing.Size(118, 32);
            this.label3.TabIndex = 0;
            this.label3.Text = "SYSTEM version";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnBrowseFileNameSystem
            // 
            this.btnBrowseFileNameSystem.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnBrowseFileNameSystem.Location = new System.Drawing.Point(888, 5);
            this.btnBrowseFileNameSystem.Name = "btnBrowseFileNameSystem";
            this.btnBrowseFileNameSystem.Size = new System.Drawing.Size(80, 23);
            this.btnBrowseFileNameSystem.TabIndex = 2;
            this.btnBrowseFileNameSystem.Text = "Browse...";
            this.btnBrowseFileNameSystem.UseVisualStyleBackColor = true;
            this.btnBrowseFileNameSystem.Click += new System.EventHandler(this.btnBrowseFileNameSystem_Click);
            // 
            // lblFileNameSystem
            // 
            this.lblFileNameSystem.AutoEllipsis = true;
            this.lblFileNameSystem.Location = new System.Drawing.Point(228, 3);
            this.lblFileNameSystem.Name = "lblFileNameSystem";
            this.lblFileNameSystem.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblFileNameSystem.Size = new System.Drawing.Size(649, 26);
            this.lblFileNameSystem.TabIndex = 2;
            this.lblFileNameSystem.Text = "c:\\HD300.tgz";
            this.lblFileNameSystem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(212)))), ((int)(((byte)(235)))));
            this.panel5.Controls.Add(this.lblFileVerOS);
            this.panel5.Controls.Add(this.label8);
            this.panel5.Controls.Add(this.btnBrowseFileNameOS);
            this.panel5.Controls.Add(this.lblFileNameOS);
            this.panel5.Location = new System.Drawing.Point(108, 34);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(974, 32);
            this.panel5.TabIndex = 1;
            // 
            // lblFileVerOS
            // 
            this.lblFileVerOS.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(68)))), ((int)(((byte)(98)))));
            this.lblFileVerOS.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblFileVerOS.ForeColor = System.Drawing.Color.White;
            this.lblFileVerOS.Location = new System.Drawing.Point(118, 0);
            this.lblFileVerOS.Name = "lblFileVerOS";
            this.lblFileVerOS.Padding = new System.Windows.Forms.Padding(10, 0, 5, 0);
            this.lblFileVerOS.Size = new System.Drawing.Size(108, 32);
            this.lblFileVerOS.TabIndex = 1;
            this.lblFileVerOS.Text = "Ver. -.---";
            this.lblFileVerOS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(68)))), ((int)(((byte)(98)))));
            this.label8.Dock = System.Windows.Forms.DockStyle.Left;
            this.label8.ForeColor = System.Drawing.Color.White;
            this.label8.Location = new System.Drawing.Point(0, 0);
            this.label8.Name = "label8";
            this.label8.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label8.Size = new System.Drawing.Size(118, 32);
            this.label8.TabIndex = 0;
            this.label8.Text = "OS version";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnBrowseFileNameOS
            // 
            this.btnBrowseFileNameOS.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnBrowseFileNameOS.Location = new System.Drawing.Point(888, 4);
            this.btnBrowseFileNameOS.Name = "btnBrowseFileNameOS";
            this.btnBrowseFileNameOS.Size = new System.Drawing.Size(80, 23);
            this.btnBrowseFileNameOS.TabIndex = 2;
            this.btnBrowseFileNameOS.Text = "Browse...";
            this.btnBrowseFileNameOS.UseVisualStyleBackColor = true;
            this.btnBrowseFileNameOS.Click += new System.EventHandler(this.btnBrowseFileNameOS_Click);
            // 
            // lblFileNameOS
            // 
            this.lblFileNameOS.AutoEllipsis = true;
            this.lblFileNameOS.Location = new System.Drawing.Point(228, 3);
            this.lblFileNameOS.Name = "lblFileNameOS";
            this.lblFileNameOS.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblFileNameOS.Size = new System.Drawing.Size(649, 26);
            this.lblFileNameOS.TabIndex = 1;
            this.lblFileNameOS.Text = "c:\\qnxtcore.tgz";
            this.lblFileNameOS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDevice
            // 
            this.lblDevice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(68)))), ((int)(((byte)(98)))));
            this.lblDevice.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblDevice.ForeColor = System.Drawing.Color.White;
            this.lblDevice.Location = new System.Drawing.Point(0, 0);
            this.lblDevice.Name = "lblDevice";
            this.lblDevice.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblDevice.Size = new System.Drawing.Size(107, 64);
            this.lblDevice.TabIndex = 0;
            this.lblDevice.Text = "Program";
            this.lblDevice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnVersionCheck);
            this.panel1.Controls.Add(this.btnStart);
            this.panel1.Controls.Add(this.btnClear);
            this.panel1.Controls.Add(this.btnClose);
            this.panel1.Controls.Add(this.lblNum);
            this.panel1.Controls.Add(this.cmbProcessNum);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 640);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1094, 55);
            this.panel1.TabIndex = 4;
            this.panel1.Controls.SetChildIndex(this.cmbProcessNum, 0);
            this.panel1.Controls.SetChildIndex(this.lblNum, 0);
            this.panel1.Controls.SetChildIndex(this.btnClose, 0);
            this.panel1.Controls.SetChildIndex(this.btnClear, 0);
            this.panel1.Controls.SetChildIndex(this.btnStart, 0);
            this.panel1.Controls.SetChildIndex(this.btnVersionCheck, 0);
            // 
            // btnVersionCheck
            // 
            this.btnVersionCheck.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnVersionCheck.Location = new System.Drawing.Point(640, 27);
            this.btnVersionCheck.Name = "btnVersionCheck";
            this.btnVersionCheck.Size = new System.Drawing.Size(160, 23);
            this.btnVersionCheck.TabIndex = 3;
            this.btnVersionCheck.Text = "VerCheck";
            this.btnVersionCheck.UseVisualStyleBackColor = true;
            this.btnVersionCheck.Click += new System.EventHandler(this.btnVersionCheck_Click);
            // 
            // btnClear
            // 
            this.btnClear.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnClear.Location = new System.Drawing.Point(915, 27);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(80, 23);
            this.btnClear.TabIndex = 1;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // lblExplain
            // 
            this.lblExplain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(83)))), ((int)(((byte)(120)))));
            this.lblExplain.ForeColor = System.Drawing.Color.White;
            this.lblExplain.Location = new System.Drawing.Point(12, 6);
            this.lblExplain.Name = "lblExplain";
            this.lblExplain.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblExplain.Size = new System.Drawing.Size(1034, 60);
            this.lblExplain.TabIndex = 0;
            this.lblExplain.Text = "explain text.";
            this.lblExplain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(212)))), ((int)(((byte)(235)))));
            this.panel2.Controls.Add(this.chkBxSelAll);
            this.panel2.Controls.Add(this.btnOpenDeviceInfoFile);
            this.panel2.Controls.Add(this.btnDel);
            this.panel2.Controls.Add(this.btnEdt);
            this.panel2.Controls.Add(this.btnAdd);
            this.panel2.Controls.Add(this.lstVwDevices);
            this.panel2.Controls.Add(this.lblSelDeviceCnt);
            this.panel2.Controls.Add(this.lblDeviceCnt);
            this.panel2.Controls.Add(this.btnSaveDeviceInfoFile);
            this.panel2.Location = new System.Drawing.Point(3, 344);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1085, 296);
            this.panel2.TabIndex = 3;
            this.panel2.Controls.SetChildIndex(this.btnSaveDeviceInfoFile, 0);
            this.panel2.Controls.SetChildIndex(this.lblDeviceCnt, 0);
            this.panel2.Controls.SetChildIndex(this.lblSelDeviceCnt, 0);
            this.panel2.Controls.SetChildIndex(this.lstVwDevices, 0);
            this.panel2.Controls.SetChildIndex(this.btnAdd, 0);
            this.panel2.Controls.SetChildIndex(this.btnEdt, 0);
            this.panel2.Controls.SetChildIndex(this.btnDel, 0);
            this.panel2.Controls.SetChildIndex(this.btnOpenDeviceInfoFile, 0);
            this.panel2.Controls.SetChildIndex(this.chkBxSelAll, 0);
            // 
            // lblDeviceCnt
            // 
            this.lblDeviceCnt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(214)))), ((int)(((byte)(238)))));
            this.lblDeviceCnt.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDeviceCnt.Location = new System.Drawing.Point(816, 274);
            this.lblDeviceCnt.Name = "lblDeviceCnt";
            this.lblDeviceCnt.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lblDeviceCnt.Size = new System.Drawing.Size(172, 18);
            this.lblDeviceCnt.TabIndex = 6;
            this.lblDeviceCnt.Text = "Number of device: 0 / 256";
            this.lblDeviceCnt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // slblDeviceList
            // 
            this.slblDeviceList.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(68)))), ((int)(((byte)(98)))));
            this.slblDeviceList.ForeColor = System.Drawing.Color.White;
            this.slblDeviceList.Location = new System.Drawing.Point(3, 314);
            this.slblDeviceList.Name = "slblDeviceList";
            this.slblDeviceList.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.slblDeviceList.Size = new System.Drawing.Size(1085, 29);
            this.slblDeviceList.TabIndex = 2;
            this.slblDeviceList.Text = "Device registration";
            this.slblDeviceList.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.lblExpansionUnit);
            this.panel7.Controls.Add(this.panel9);
            this.panel7.Controls.Add(this.panel4);
            this.panel7.Controls.Add(this.panel6);
            this.panel7.Location = new System.Drawing.Point(3, 172);
            this.panel7.Margin = new System.Windows.Forms.Padding(0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(1085, 137);
            this.panel7.TabIndex = 1;
            // 
            // lblExpansionUnit
            // 
            this.lblExpansionUnit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(68)))), ((int)(((byte)(98)))));
            this.lblExpansionUnit.ForeColor = System.Drawing.Color.White;
            this.lblExpansionUnit.Location = new System.Drawing.Point(3, 69);
            this.lblExpansionUnit.Name = "lblExpansionUnit";
            this.lblExpansionUnit.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblExpansionUnit.Size = new System.Drawing.Size(107, 32);
            this.lblExpansionUnit.TabIndex = 1;
            this.lblExpansionUnit.Text = "Extension Unit";
            this.lblExpansionUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel9
            // 
            this.panel9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(212)))), ((int)(((byte)(235)))));
            this.panel9.Controls.Add(this.lblFileVerExtend);
            this.panel9.Controls.Add(this.label6);
            this.panel9.Controls.Add(this.btnBrowseFileNameExtend);
            this.panel9.Controls.Add(this.lblFileNameExtend);
            this.panel9.Location = new System.Drawing.Point(111, 69);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(974, 32);
            this.panel9.TabIndex = 1;
            // 
            // lblFileVerExtend
            // 
            this.lblFileVerExtend.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(68)))), ((int)(((byte)(98)))));
            this.lblFileVerExtend.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblFileVerExtend.ForeColor = System.Drawing.Color.White;
            this.lblFileVerExtend.Location = new System.Drawing.Point(118, 0);
            this.lblFileVerExtend.Name = "lblFileVerExtend";
            this.lblFileVerExtend.Padding = new System.Windows.Forms.Padding(10, 0, 5, 0);
            this.lblFileVerExtend.Size = new System.Drawing.Size(108, 32);
            this.lblFileVerExtend.TabIndex = 1;
            this.lblFileVerExtend.Text = "Ver. -.---";
            this.lblFileVerExtend.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(68)))), ((int)(((byte)(98)))));
            this.label6.Dock = System.Windows.Forms.DockStyle.Left;
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Location = new System.Drawing.Point(0, 0);
            this.label6.Name = "label6";
            this.label6.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label6.Size = new System.Drawing.Size(118, 32);
            this.label6.TabIndex = 0;
            this.label6.Text = "Software version";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnBrowseFileNameExtend
            // 
            this.btnBrowseFileNameExtend.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnBrowseFileNameExtend.Location = new System.Drawing.Point(888, 6);
            this.btnBrowseFileNameExtend.Name = "btnBrowseFileNameExtend";
            this.btnBrowseFileNameExtend.Size = new System.Drawing.Size(80, 23);
            this.btnBrowseFileNameExtend.TabIndex = 2;
            this.btnBrowseFileNameExtend.Text = "Browse...";
            this.btnBrowseFileNameExtend.UseVisualStyleBackColor = true;
            this.btnBrowseFileNameExtend.Click += new System.EventHandler(this.btnBrowseFileNameExtend_Click);
            // 
            // lblFileNameExtend
            // 
            this.lblFileNameExtend.AutoEllipsis = true;
            this.lblFileNameExtend.Location = new System.Drawing.Point(228, 3);
            this.lblFileNameExtend.Name = "lblFileNameExtend";
            this.lblFileNameExtend.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblFileNameExtend.Size = new System.Drawing.Size(649, 26);
            this.lblFileNameExtend.TabIndex = 2;
            this.lblFileNameExtend.Text = "c:\\mdus105b.img";
            this.lblFileNameExtend.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLogExplain
            // 
            this.lblLogExplain.ForeColor = System.Drawing.Color.White;
            this.lblLogExplain.Location = new System.Drawing.Point(12, 541);
            this.lblLogExplain.Name = "lblLogExplain";
            this.lblLogExplain.Size = new System.Drawing.Size(476, 49);
            this.lblLogExplain.TabIndex = 5;
            this.lblLogExplain.Text = "label1";
            this.lblLogExplain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.slblSWFolder);
            this.panel3.Controls.Add(this.panel10);
            this.panel3.Location = new System.Drawing.Point(11, 108);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1074, 32);
            this.panel3.TabIndex = 6;
            // 
            // slblSWFolder
            // 
            this.slblSWFolder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(68)))), ((int)(((byte)(98)))));
            this.slblSWFolder.ForeColor = System.Drawing.Color.White;
            this.slblSWFolder.Location = new System.Drawing.Point(0, 2);
            this.slblSWFolder.Name = "slblSWFolder";
            this.slblSWFolder.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.slblSWFolder.Size = new System.Drawing.Size(329, 31);
            this.slblSWFolder.TabIndex = 1;
            this.slblSWFolder.Text = "Software Folder";
            this.slblSWFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel10
            // 
            this.panel10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(212)))), ((int)(((byte)(235)))));
            this.panel10.Controls.Add(this.btnBrowseSWFolder);
            this.panel10.Controls.Add(this.lblSWFolder);
            this.panel10.Location = new System.Drawing.Point(113, 2);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(964, 31);
            this.panel10.TabIndex = 1;
            // 
            // btnBrowseSWFolder
            // 
            this.btnBrowseSWFolder.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnBrowseSWFolder.Location = new System.Drawing.Point(878, 4);
            this.btnBrowseSWFolder.Name = "btnBrowseSWFolder";
            this.btnBrowseSWFolder.Size = new System.Drawing.Size(80, 23);
            this.btnBrowseSWFolder.TabIndex = 2;
            this.btnBrowseSWFolder.Text = "Browse...";
            this.btnBrowseSWFolder.UseVisualStyleBackColor = true;
            this.btnBrowseSWFolder.Click += new System.EventHandler(this.btnBrowseSWFolder_Click);
            // 
            // lblSWFolder
            // 
            this.lblSWFolder.AutoEllipsis = true;
            this.lblSWFolder.Location = new System.Drawing.Point(228, 3);
            this.lblSWFolder.Name = "lblSWFolder";
            this.lblSWFolder.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblSWFolder.Size = new System.Drawing.Size(639, 26);
            this.lblSWFolder.TabIndex = 2;
            this.lblSWFolder.Text = "c:\\mdus105b.img";
            this.lblSWFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rbBatch
            // 
            this.rbBatch.AutoSize = true;
            this.rbBatch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(68)))), ((int)(((byte)(98)))));
            this.rbBatch.ForeColor = System.Drawing.Color.White;
            this.rbBatch.Location = new System.Drawing.Point(22, 77);
            this.rbBatch.Name = "rbBatch";
            this.rbBatch.Size = new System.Drawing.Size(86, 18);
            this.rbBatch.TabIndex = 9;
            this.rbBatch.TabStop = true;
            this.rbBatch.Text = "radioButton1";
            this.rbBatch.UseVisualStyleBackColor = false;
            this.rbBatch.CheckedChanged += new System.EventHandler(this.rbBatch_CheckedChanged);
            // 
            // rbChoice
            // 
            this.rbChoice.AutoSize = true;
            this.rbChoice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(68)))), ((int)(((byte)(98)))));
            this.rbChoice.ForeColor = System.Drawing.Color.White;
            this.rbChoice.Location = new System.Drawing.Point(22, 148);
            this.rbChoice.Name = "rbChoice";
            this.rbChoice.Size = new System.Drawing.Size(86, 18);
            this.rbChoice.TabIndex = 10;
            this.rbChoice.TabStop = true;
            this.rbChoice.Text = "radioButton2";
            this.rbChoice.UseVisualStyleBackColor = false;
            this.rbChoice.CheckedChanged += new System.EventHandler(this.rbChoice_CheckedChanged);
            // 
            // panelUpdateChoice
            // 
            this.panelUpdateChoice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(68)))), ((int)(((byte)(98)))));
            this.panelUpdateChoice.Controls.Add(this.label2);
            this.panelUpdateChoice.Controls.Add(this.label1);
            this.panelUpdateChoice.Location = new System.Drawing.Point(3, 70);
            this.panelUpdateChoice.Name = "panelUpdateChoice";
            this.panelUpdateChoice.Size = new System.Drawing.Size(1085, 102);
            this.panelUpdateChoice.TabIndex = 11;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(83)))), ((int)(((byte)(120)))));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(-2, 72);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label2.Size = new System.Drawing.Size(935, 2);
            this.label2.TabIndex = 13;
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(83)))), ((int)(((byte)(120)))));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(-1, 36);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label1.Size = new System.Drawing.Size(935, 2);
            this.label1.TabIndex = 12;
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(83)))), ((int)(((byte)(120)))));
            this.ClientSize = new System.Drawing.Size(1094, 695);
            this.Controls.Add(this.rbChoice);
            this.Controls.Add(this.rbBatch);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.slblDeviceList);
            this.Controls.Add(this.lblLogExplain);
            this.Controls.Add(this.panel7);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblExplain);
            this.Controls.Add(this.panelUpdateChoice);
            this.Font = new System.Drawing.Font("Arial", 8F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "UploadSetupFromFileForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.panel6.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            this.panelUpdateChoice.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblExplain;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblDeviceCnt;
        private System.Windows.Forms.Label slblDeviceList;
        private System.Windows.Forms.Label lblModel;
        private System.Windows.Forms.Label slblModel;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label lblLogExplain;
        private System.Windows.Forms.Label lblDevice;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Label lblFileVerSystem;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnBrowseFileNameSystem;
        private System.Windows.Forms.Label lblFileNameSystem;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label lblFileVerOS;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnBrowseFileNameOS;
        private System.Windows.Forms.Label lblFileNameOS;
        private System.Windows.Forms.Label lblExpansionUnit;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Label lblFileVerExtend;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnBrowseFileNameExtend;
        private System.Windows.Forms.Label lblFileNameExtend;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label slblSWFolder;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Button btnBrowseSWFolder;
        private System.Windows.Forms.Label lblSWFolder;
        private System.Windows.Forms.RadioButton rbBatch;
        private System.Windows.Forms.RadioButton rbChoice;
        private System.Windows.Forms.Button btnVersionCheck;
        private System.Windows.Forms.Panel panelUpdateChoice;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
    }
}
