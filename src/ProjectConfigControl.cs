/*
 * Lets the user build a project configuration by naming it and picking a Veldalin company, one of
 * that company's projects and an OPC project, plus two export options, then hands the result to
 * the shared Controller. The constructor binds the company and OPC lists from Controller.Instance,
 * and Show rebinds both through ComboBoxHelper each time the control is displayed. Choosing a
 * company fills the project list, and every selection or name change recomputes whether OK is
 * enabled. OK builds a ProjectConfig, stores it through the controller and fires ProjectAdded,
 * while Cancel exits the whole application.
 */
using System;
using System.Windows.Forms;
using CymeRel.Common;
using CymeRel.Veldalin;

namespace CymeRel
{
    public class ProjectConfigControl : UserControl
    {
        public ProjectConfigControl()
        {
            InitializeComponent();

            _veldalinCompanyComboBox.DataSource = Controller.Instance.VeldalinCompanies;
            _veldalinCompanyComboBox.DisplayMember = "Name";

            _opcProjectComboBox.DataSource = Controller.Instance.OpcProjects;
            _opcProjectComboBox.DisplayMember = "Name";
        }

        /// <summary>
        /// Declared with new, so it hides Control.Show: a call through a Control or UserControl
        /// reference skips the rebinding and company locking below.
        /// </summary>
        public new void Show()
        {
            ComboBoxHelper.RebindDataSource(_veldalinCompanyComboBox);
            ComboBoxHelper.RebindDataSource(_opcProjectComboBox);

            // With two or more companies the user picks freely. With exactly one it is preselected
            // and locked. With none the list is locked empty, so the project list stays disabled
            // and OK can never turn on.
            if (_veldalinCompanyComboBox.Items.Count > 1)
            {
                _veldalinCompanyComboBox.Enabled = true;
            }
            else
            {
                if (_veldalinCompanyComboBox.Items.Count == 1)
                {
                    // Selecting an index raises SelectedIndexChanged when the index actually
                    // changes, which fills the Veldalin project list for that company.
                    _veldalinCompanyComboBox.SelectedIndex = 0;
                }
                _veldalinCompanyComboBox.Enabled = false;
            }

            base.Show();
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            // OK is enabled only when a Veldalin project and an OPC project are selected, which
            // these casts depend on.
            var veldalinCompany = (Company)_veldalinCompanyComboBox.SelectedItem;
            var veldalinProject = (Project)_veldalinProjectComboBox.SelectedItem;
            var opcProject = (Opc.Project)_opcProjectComboBox.SelectedItem;

            var config = new ProjectConfig
            {
                ConfigurationName = _configurationNameTextBox.Text,
                OpcProjectID = opcProject.ID,
                OpcWorkspaceID = opcProject.WorkspaceID,
                OpcProjectName = opcProject.Name,
                VeldalinCompanyID = veldalinCompany.ID,
                VeldalinCompanyName = veldalinCompany.Name,
                VeldalinProjectID = veldalinProject.ID,
                VeldalinProjectName = veldalinProject.Name,
                IncludeBaseline = _exportBaselineCheckBox.Checked,
                CompressFile = _compressFileCheckBox.Checked
            };

            var controller = Controller.Instance;

            // The config is stored before the transition event is raised, so it is already in the
            // controller when ProjectAdded fires.
            controller.AddProjectConfig(config);
            controller.FireTransitionEvent(TransitionEvent.ProjectAdded);
        }

        private void VeldalinCompanyComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            var veldalinCompany = (Company)_veldalinCompanyComboBox.SelectedItem;

            _veldalinProjectComboBox.Enabled = veldalinCompany != null;

            // Clearing first keeps a project from the previous company from staying selected. If
            // the company is null, the old list stays bound but disabled.
            _veldalinProjectComboBox.SelectedItem = null;

            if (veldalinCompany != null)
            {
                _veldalinProjectComboBox.DataSource = veldalinCompany.Projects;
                _veldalinProjectComboBox.DisplayMember = "Name";
                // Binding a new DataSource selects its first item, so the selection is cleared
                // again to make the user choose, which keeps OK disabled until then.
                _veldalinProjectComboBox.SelectedItem = null;
            }
        }

        private void ComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateOkButtonState();
        }

        private void ConfigurationNameChanged(object sender, EventArgs e)
        {
            UpdateOkButtonState();
        }

        private void UpdateOkButtonState()
        {
            // A selected Veldalin project implies a selected company, so the company is not checked
            // here. A name of only spaces still passes, because only the length is tested.
            _okButton.Enabled = _veldalinProjectComboBox.SelectedItem != null
                && _opcProjectComboBox.SelectedItem != null
                && _configurationNameTextBox.Text.Length > 0;
        }

        /// <summary>
        /// Quits the entire application rather than only closing this control.
        /// </summary>
        private void CancelButtonClick(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label exportBaselineLabel;
            System.Windows.Forms.Label veldalinProjectLabel;
            System.Windows.Forms.Label veldalinCompanyLabel;
            System.Windows.Forms.Button cancelButton;
            System.Windows.Forms.Label opcProjectLabel;
            System.Windows.Forms.Label configurationNameLabel;
            this.compressFileLabel = new System.Windows.Forms.Label();
            _okButton = new System.Windows.Forms.Button();
            _exportBaselineCheckBox = new System.Windows.Forms.CheckBox();
            _veldalinProjectComboBox = new System.Windows.Forms.ComboBox();
            _veldalinCompanyComboBox = new System.Windows.Forms.ComboBox();
            _opcProjectComboBox = new System.Windows.Forms.ComboBox();
            _configurationNameTextBox = new System.Windows.Forms.TextBox();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            _compressFileCheckBox = new System.Windows.Forms.CheckBox();
            exportBaselineLabel = new System.Windows.Forms.Label();
            veldalinProjectLabel = new System.Windows.Forms.Label();
            veldalinCompanyLabel = new System.Windows.Forms.Label();
            cancelButton = new System.Windows.Forms.Button();
            opcProjectLabel = new System.Windows.Forms.Label();
            configurationNameLabel = new System.Windows.Forms.Label();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // exportBaselineLabel
            // 
            exportBaselineLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            exportBaselineLabel.AutoSize = true;
            exportBaselineLabel.Location = new System.Drawing.Point(18, 133);
            exportBaselineLabel.Name = "exportBaselineLabel";
            exportBaselineLabel.Size = new System.Drawing.Size(87, 15);
            exportBaselineLabel.TabIndex = 19;
            exportBaselineLabel.Text = "Export Baseline";
            // 
            // veldalinProjectLabel
            // 
            veldalinProjectLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            veldalinProjectLabel.AutoSize = true;
            veldalinProjectLabel.Location = new System.Drawing.Point(18, 77);
            veldalinProjectLabel.Name = "veldalinProjectLabel";
            veldalinProjectLabel.Size = new System.Drawing.Size(88, 15);
            veldalinProjectLabel.TabIndex = 16;
            veldalinProjectLabel.Text = "Veldalin Project";
            // 
            // veldalinCompanyLabel
            // 
            veldalinCompanyLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            veldalinCompanyLabel.AutoSize = true;
            veldalinCompanyLabel.Location = new System.Drawing.Point(18, 49);
            veldalinCompanyLabel.Name = "veldalinCompanyLabel";
            veldalinCompanyLabel.Size = new System.Drawing.Size(103, 15);
            veldalinCompanyLabel.TabIndex = 13;
            veldalinCompanyLabel.Text = "Veldalin Company";
            // 
            // cancelButton
            // 
            cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            cancelButton.Location = new System.Drawing.Point(58, 6);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(74, 23);
            cancelButton.TabIndex = 22;
            cancelButton.Text = "Cancel";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += CancelButtonClick;
            // 
            // opcProjectLabel
            // 
            opcProjectLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            opcProjectLabel.AutoSize = true;
            opcProjectLabel.Location = new System.Drawing.Point(18, 105);
            opcProjectLabel.Name = "opcProjectLabel";
            opcProjectLabel.Size = new System.Drawing.Size(71, 15);
            opcProjectLabel.TabIndex = 23;
            opcProjectLabel.Text = "OPC Project";
            // 
            // configurationNameLabel
            // 
            configurationNameLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            configurationNameLabel.AutoSize = true;
            configurationNameLabel.Location = new System.Drawing.Point(18, 21);
            configurationNameLabel.Name = "configurationNameLabel";
            configurationNameLabel.Size = new System.Drawing.Size(116, 15);
            configurationNameLabel.TabIndex = 25;
            configurationNameLabel.Text = "Configuration Name";
            // 
            // compressFileLabel
            // 
            compressFileLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            compressFileLabel.AutoSize = true;
            compressFileLabel.Location = new System.Drawing.Point(18, 161);
            compressFileLabel.Name = "compressFileLabel";
            compressFileLabel.Size = new System.Drawing.Size(81, 15);
            compressFileLabel.TabIndex = 19;
            compressFileLabel.Text = "Compress File";
            // 
            // _okButton
            // 
            _okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            _okButton.Enabled = false;
            _okButton.Location = new System.Drawing.Point(138, 6);
            _okButton.Name = "_okButton";
            _okButton.Size = new System.Drawing.Size(74, 23);
            _okButton.TabIndex = 21;
            _okButton.Text = "OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += OkButtonClick;
            // 
            // _exportBaselineCheckBox
            // 
            _exportBaselineCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            _exportBaselineCheckBox.AutoSize = true;
            _exportBaselineCheckBox.Location = new System.Drawing.Point(148, 134);
            _exportBaselineCheckBox.Name = "_exportBaselineCheckBox";
            _exportBaselineCheckBox.Size = new System.Drawing.Size(15, 14);
            _exportBaselineCheckBox.TabIndex = 20;
            _exportBaselineCheckBox.UseVisualStyleBackColor = true;
            // 
            // _veldalinProjectComboBox
            // 
            _veldalinProjectComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _veldalinProjectComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            _veldalinProjectComboBox.Enabled = false;
            _veldalinProjectComboBox.FormattingEnabled = true;
            _veldalinProjectComboBox.Location = new System.Drawing.Point(148, 74);
            _veldalinProjectComboBox.Name = "_veldalinProjectComboBox";
            _veldalinProjectComboBox.Size = new System.Drawing.Size(209, 23);
            _veldalinProjectComboBox.TabIndex = 17;
            _veldalinProjectComboBox.SelectedIndexChanged += ComboBoxSelectedIndexChanged;
            // 
            // _veldalinCompanyComboBox
            // 
            _veldalinCompanyComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _veldalinCompanyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            _veldalinCompanyComboBox.FormattingEnabled = true;
            _veldalinCompanyComboBox.Location = new System.Drawing.Point(148, 46);
            _veldalinCompanyComboBox.Name = "_veldalinCompanyComboBox";
            _veldalinCompanyComboBox.Size = new System.Drawing.Size(209, 23);
            _veldalinCompanyComboBox.TabIndex = 14;
            _veldalinCompanyComboBox.SelectedIndexChanged += VeldalinCompanyComboBoxSelectedIndexChanged;
            // 
            // _opcProjectComboBox
            // 
            _opcProjectComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _opcProjectComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            _opcProjectComboBox.FormattingEnabled = true;
            _opcProjectComboBox.Location = new System.Drawing.Point(148, 102);
            _opcProjectComboBox.Name = "_opcProjectComboBox";
            _opcProjectComboBox.Size = new System.Drawing.Size(209, 23);
            _opcProjectComboBox.TabIndex = 24;
            _opcProjectComboBox.SelectedIndexChanged += ComboBoxSelectedIndexChanged;
            // 
            // _configurationNameTextBox
            // 
            _configurationNameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _configurationNameTextBox.Location = new System.Drawing.Point(148, 18);
            _configurationNameTextBox.Name = "_configurationNameTextBox";
            _configurationNameTextBox.Size = new System.Drawing.Size(209, 23);
            _configurationNameTextBox.TabIndex = 26;
            _configurationNameTextBox.TextChanged += ConfigurationNameChanged;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 4;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            tableLayoutPanel1.Controls.Add(configurationNameLabel, 1, 1);
            tableLayoutPanel1.Controls.Add(_opcProjectComboBox, 2, 4);
            tableLayoutPanel1.Controls.Add(_configurationNameTextBox, 2, 1);
            tableLayoutPanel1.Controls.Add(_exportBaselineCheckBox, 2, 5);
            tableLayoutPanel1.Controls.Add(opcProjectLabel, 1, 4);
            tableLayoutPanel1.Controls.Add(compressFileLabel, 1, 6);
            tableLayoutPanel1.Controls.Add(exportBaselineLabel, 1, 5);
            tableLayoutPanel1.Controls.Add(veldalinCompanyLabel, 1, 2);
            tableLayoutPanel1.Controls.Add(_veldalinCompanyComboBox, 2, 2);
            tableLayoutPanel1.Controls.Add(veldalinProjectLabel, 1, 3);
            tableLayoutPanel1.Controls.Add(_veldalinProjectComboBox, 2, 3);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 2, 7);
            tableLayoutPanel1.Controls.Add(_compressFileCheckBox, 2, 6);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 9;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            tableLayoutPanel1.Size = new System.Drawing.Size(375, 230);
            tableLayoutPanel1.TabIndex = 27;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 3;
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            tableLayoutPanel2.Controls.Add(cancelButton, 1, 0);
            tableLayoutPanel2.Controls.Add(_okButton, 2, 0);
            tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel2.Location = new System.Drawing.Point(145, 183);
            tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel2.Size = new System.Drawing.Size(215, 32);
            tableLayoutPanel2.TabIndex = 27;
            // 
            // _compressFileCheckBox
            // 
            _compressFileCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            _compressFileCheckBox.AutoSize = true;
            _compressFileCheckBox.Checked = true;
            _compressFileCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            _compressFileCheckBox.Location = new System.Drawing.Point(148, 162);
            _compressFileCheckBox.Name = "_compressFileCheckBox";
            _compressFileCheckBox.Size = new System.Drawing.Size(15, 14);
            _compressFileCheckBox.TabIndex = 20;
            _compressFileCheckBox.UseVisualStyleBackColor = true;
            // 
            // ProjectConfigControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Name = "ProjectConfigControl";
            Size = new System.Drawing.Size(375, 230);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox _exportBaselineCheckBox;
        private System.Windows.Forms.ComboBox _veldalinProjectComboBox;
        private System.Windows.Forms.ComboBox _veldalinCompanyComboBox;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.ComboBox _opcProjectComboBox;
        private System.Windows.Forms.TextBox _configurationNameTextBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label compressFileLabel;
        private System.Windows.Forms.CheckBox _compressFileCheckBox;
    }
}
