namespace CymeRel
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer? components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            progressControl = new ProgressControl();
            messageControl = new MessageControl();
            projectConfigControl = new ProjectConfigControl();
            opcConfigControl = new OpcConfigControl();
            projectSelectControl = new ProjectSelectControl();
            licenseControl = new LicenseControl();
            panel1 = new Panel();
            tableLayoutPanel1 = new TableLayoutPanel();
            _statusLabel = new RichTextBox();
            panel1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // progressControl
            // 
            progressControl.Dock = DockStyle.Fill;
            progressControl.Location = new Point(0, 0);
            progressControl.Name = "progressControl";
            progressControl.Size = new Size(368, 227);
            progressControl.TabIndex = 3;
            progressControl.Visible = false;
            // 
            // messageControl
            // 
            messageControl.Dock = DockStyle.Fill;
            messageControl.Location = new Point(0, 0);
            messageControl.Name = "messageControl";
            messageControl.Size = new Size(368, 227);
            messageControl.TabIndex = 4;
            // 
            // projectConfigControl
            // 
            projectConfigControl.Dock = DockStyle.Fill;
            projectConfigControl.Location = new Point(0, 0);
            projectConfigControl.Name = "projectConfigControl";
            projectConfigControl.Size = new Size(368, 227);
            projectConfigControl.TabIndex = 4;
            // 
            // opcConfigControl
            // 
            opcConfigControl.Dock = DockStyle.Fill;
            opcConfigControl.Location = new Point(0, 0);
            opcConfigControl.Name = "opcConfigControl";
            opcConfigControl.Size = new Size(368, 227);
            opcConfigControl.TabIndex = 4;
            // 
            // projectSelectControl
            // 
            projectSelectControl.Dock = DockStyle.Fill;
            projectSelectControl.Location = new Point(0, 0);
            projectSelectControl.Name = "projectSelectControl";
            projectSelectControl.Size = new Size(368, 227);
            projectSelectControl.TabIndex = 4;
            // 
            // licenseControl
            // 
            licenseControl.Dock = DockStyle.Fill;
            licenseControl.Location = new Point(0, 0);
            licenseControl.Name = "licenseControl";
            licenseControl.Size = new Size(368, 227);
            licenseControl.TabIndex = 4;
            // 
            // panel1
            // 
            panel1.Controls.Add(projectConfigControl);
            panel1.Controls.Add(progressControl);
            panel1.Controls.Add(messageControl);
            panel1.Controls.Add(opcConfigControl);
            panel1.Controls.Add(projectSelectControl);
            panel1.Controls.Add(licenseControl);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(3, 3);
            panel1.Name = "panel1";
            panel1.Size = new Size(368, 227);
            panel1.TabIndex = 5;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Controls.Add(panel1, 0, 0);
            tableLayoutPanel1.Controls.Add(_statusLabel, 0, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new Size(374, 253);
            tableLayoutPanel1.TabIndex = 6;
            // 
            // _statusLabel
            // 
            _statusLabel.BackColor = SystemColors.Control;
            _statusLabel.BorderStyle = BorderStyle.None;
            _statusLabel.DetectUrls = false;
            _statusLabel.Dock = DockStyle.Fill;
            _statusLabel.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            _statusLabel.Location = new Point(3, 236);
            _statusLabel.Name = "_statusLabel";
            _statusLabel.ReadOnly = true;
            _statusLabel.ScrollBars = RichTextBoxScrollBars.None;
            _statusLabel.Size = new Size(368, 14);
            _statusLabel.TabIndex = 1;
            _statusLabel.TabStop = false;
            _statusLabel.Text = "";
            _statusLabel.LinkClicked += LinkClickedHandler;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(374, 253);
            Controls.Add(tableLayoutPanel1);
            HelpButton = true;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(390, 292);
            Name = "MainForm";
            HelpButtonClicked += HelpButtonHandler;
            HelpRequested += HelpRequestedHandler;
            panel1.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        private ProgressControl progressControl;
        private MessageControl messageControl;
        private ProjectConfigControl projectConfigControl;
        private OpcConfigControl opcConfigControl;
        private ProjectSelectControl projectSelectControl;
        private LicenseControl licenseControl;
        private Panel panel1;
        private TableLayoutPanel tableLayoutPanel1;
        private RichTextBox _statusLabel;
    }
}
