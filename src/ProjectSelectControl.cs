/*
 * Shows the saved configurations in a drop-down bound to the controller's ProjectConfigurations,
 * with the chosen one's OPC project, Veldalin company and project, and last upload. Show rebinds
 * the list and refreshes the details. The button handlers update the Controller singleton first
 * and then fire the matching transition event, so the controller acts on the new state.
 */
using System;
using System.Windows.Forms;
using CymeRel.Common;

namespace CymeRel
{
    /// <summary>
    /// Lists the saved configurations. The chosen one can be exported or removed, or a new one can
    /// be added; Cancel exits the application.
    /// </summary>
    public class ProjectSelectControl : UserControl
    {
        public ProjectSelectControl()
        {
            InitializeComponent();

            // Bound after InitializeComponent creates the combo box; DisplayMember names the
            // ProjectConfig property shown for each item.
            _configurationComboBox.DataSource = Controller.Instance.ProjectConfigurations;
            _configurationComboBox.DisplayMember = "ConfigurationName";
        }

        /// <summary>
        /// Rebinds so the list reflects the saved configurations as they are now.
        /// </summary>
        public new void Show()
        {
            // Rebinding picks up configurations added or removed elsewhere. The details are
            // refreshed here because the selection handler does nothing while the control is
            // hidden.
            ComboBoxHelper.RebindDataSource(_configurationComboBox);
            ShowSelectedConfiguration();
            base.Show();
        }

        private ProjectConfig? SelectedConfiguration => (ProjectConfig?)_configurationComboBox.SelectedItem;

        private void ShowSelectedConfiguration()
        {
            var config = SelectedConfiguration;
            // Export and Remove need a selection, because their handlers dereference it.
            _exportButton.Enabled = _removeButton.Enabled = config != null;
            if (config == null)
            {
                _opcProjectLabel.Text = _veldalinProjectLabel.Text = _lastUploadLabel.Text = "";
                return;
            }

            _opcProjectLabel.Text = config.OpcProjectName;
            _veldalinProjectLabel.Text = config.VeldalinCompanyName + " / " + config.VeldalinProjectName;
            var summary = Controller.Instance.LoadVeldalinProjectSummary(config);
            // A null summary or a null UploadedAt shows "not sent yet". Otherwise both times
            // appear in local time with the culture's short "g" and "d" patterns, and a null
            // DataDate leaves nothing after "data date".
            _lastUploadLabel.Text = summary?.UploadedAt == null
                ? "not sent yet"
                : $"{summary.UploadedAt.Value.LocalDateTime:g} (data date {summary.DataDate?.LocalDateTime:d})";
        }

        private void ConfigurationComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            // Updates only while visible; Show refreshes the details itself when the control
            // appears.
            if (Visible)
            {
                ShowSelectedConfiguration();
            }
        }

        private void ExportButtonClick(object sender, EventArgs e)
        {
            var controller = Controller.Instance;
            // Stored before firing so the transition sees the chosen configuration.
            controller.SelectedProjectConfig = SelectedConfiguration!;
            controller.FireTransitionEvent(TransitionEvent.ExportConfigurationSelected);
        }

        private void NewButtonClick(object sender, EventArgs e)
        {
            Controller.Instance.FireTransitionEvent(TransitionEvent.NewConfigurationSelected);
        }

        private void RemoveButtonClick(object sender, EventArgs e)
        {
            var controller = Controller.Instance;
            // Removed before firing, so the next screen lists the configurations without it.
            controller.RemoveProjectConfig(SelectedConfiguration!);
            controller.FireTransitionEvent(TransitionEvent.RemoveConfigurationSelected);
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private static System.Windows.Forms.Label NewLabel(string text)
        {
            return new System.Windows.Forms.Label
            {
                Anchor = System.Windows.Forms.AnchorStyles.Left,
                AutoSize = true,
                Text = text
            };
        }

        /// <summary>
        /// Wiring the handler here lets the New and Cancel buttons exist without fields.
        /// </summary>
        private static System.Windows.Forms.Button NewButton(string text, EventHandler click)
        {
            var button = new System.Windows.Forms.Button
            {
                Anchor = System.Windows.Forms.AnchorStyles.Bottom,
                Size = new System.Drawing.Size(74, 23),
                Text = text,
                UseVisualStyleBackColor = true
            };
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Builds four label and value rows, a stretching spacer row, and then a button bar
        /// spanning both middle columns, where a Percent column pushes Cancel and Export to the
        /// right of Remove and New.
        /// </summary>
        private void InitializeComponent()
        {
            _configurationComboBox = new System.Windows.Forms.ComboBox();
            _opcProjectLabel = NewLabel("");
            _veldalinProjectLabel = NewLabel("");
            _lastUploadLabel = NewLabel("");
            _removeButton = NewButton("Remove", RemoveButtonClick);
            _exportButton = NewButton("Export", ExportButtonClick);
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // _configurationComboBox
            // 
            _configurationComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _configurationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            _configurationComboBox.FormattingEnabled = true;
            _configurationComboBox.Name = "_configurationComboBox";
            _configurationComboBox.SelectedIndexChanged += ConfigurationComboBoxSelectedIndexChanged;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 4;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            tableLayoutPanel1.Controls.Add(NewLabel("Configuration"), 1, 1);
            tableLayoutPanel1.Controls.Add(_configurationComboBox, 2, 1);
            tableLayoutPanel1.Controls.Add(NewLabel("OPC Project"), 1, 2);
            tableLayoutPanel1.Controls.Add(_opcProjectLabel, 2, 2);
            tableLayoutPanel1.Controls.Add(NewLabel("Veldalin Project"), 1, 3);
            tableLayoutPanel1.Controls.Add(_veldalinProjectLabel, 2, 3);
            tableLayoutPanel1.Controls.Add(NewLabel("Last upload"), 1, 4);
            tableLayoutPanel1.Controls.Add(_lastUploadLabel, 2, 4);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 1, 6);
            tableLayoutPanel1.SetColumnSpan(tableLayoutPanel2, 2);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 8;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 5;
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            tableLayoutPanel2.Controls.Add(_removeButton, 0, 0);
            tableLayoutPanel2.Controls.Add(NewButton("New", NewButtonClick), 1, 0);
            tableLayoutPanel2.Controls.Add(NewButton("Cancel", CancelButtonClick), 3, 0);
            tableLayoutPanel2.Controls.Add(_exportButton, 4, 0);
            tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            // 
            // ProjectSelectControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Name = "ProjectSelectControl";
            Size = new System.Drawing.Size(375, 230);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            ResumeLayout(false);
        }

        private System.Windows.Forms.ComboBox _configurationComboBox = null!;
        private System.Windows.Forms.Label _opcProjectLabel = null!;
        private System.Windows.Forms.Label _veldalinProjectLabel = null!;
        private System.Windows.Forms.Label _lastUploadLabel = null!;
        private System.Windows.Forms.Button _removeButton = null!;
        private System.Windows.Forms.Button _exportButton = null!;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1 = null!;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2 = null!;
    }
}
