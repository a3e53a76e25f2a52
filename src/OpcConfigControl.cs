/*
 * Collects the OPC host, user and password in a control laid out by InitializeComponent. Show
 * reloads the stored values from the Controller singleton, and every text change recomputes
 * whether OK is enabled. OK stores the values before it fires the transition, so the controller
 * reacts to the new settings.
 */
using System;
using System.Windows.Forms;

namespace CymeRel
{
    /// <summary>
    /// OPC host, user and password. OK stores them and hands them to the controller as
    /// OpcConfigurationEntered, and Cancel exits the application.
    /// </summary>
    public class OpcConfigControl : UserControl
    {
        public OpcConfigControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the boxes with the stored settings each time, so a refused sign-in can be corrected.
        /// </summary>
        public new void Show()
        {
            var controller = Controller.Instance;
            _hostTextBox.Text = controller.OpcUrl;
            _userTextBox.Text = controller.OpcUser;
            _passwordTextBox.Text = controller.OpcPassword;
            // Called explicitly because assigning text that a box already holds raises no
            // TextChanged.
            UpdateOkButtonState();
            base.Show();
        }

        private void TextBoxChanged(object sender, EventArgs e)
        {
            UpdateOkButtonState();
        }

        private void UpdateOkButtonState()
        {
            // Only non-empty text counts, so a single space enables OK.
            _okButton.Enabled = _hostTextBox.Text.Length > 0
                && _userTextBox.Text.Length > 0
                && _passwordTextBox.Text.Length > 0;
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            var controller = Controller.Instance;
            // Stored first so the controller reads the new values when the transition fires.
            controller.StoreOpcConfig(_hostTextBox.Text, _userTextBox.Text, _passwordTextBox.Text);
            controller.FireTransitionEvent(TransitionEvent.OpcConfigurationEntered);
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.Label hostLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label userLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label passwordLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Button cancelButton = new System.Windows.Forms.Button();
            _hostTextBox = new System.Windows.Forms.TextBox();
            _userTextBox = new System.Windows.Forms.TextBox();
            _passwordTextBox = new System.Windows.Forms.TextBox();
            _okButton = new System.Windows.Forms.Button();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // labels
            // 
            hostLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            hostLabel.AutoSize = true;
            hostLabel.Text = "OPC Host";
            userLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            userLabel.AutoSize = true;
            userLabel.Text = "User";
            passwordLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            passwordLabel.AutoSize = true;
            passwordLabel.Text = "Password";
            // 
            // text boxes
            // 
            _hostTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _hostTextBox.Name = "_hostTextBox";
            _hostTextBox.TabIndex = 1;
            _hostTextBox.TextChanged += TextBoxChanged;
            _userTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _userTextBox.Name = "_userTextBox";
            _userTextBox.TabIndex = 2;
            _userTextBox.TextChanged += TextBoxChanged;
            _passwordTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _passwordTextBox.Name = "_passwordTextBox";
            _passwordTextBox.TabIndex = 3;
            _passwordTextBox.UseSystemPasswordChar = true;
            _passwordTextBox.TextChanged += TextBoxChanged;
            // 
            // cancelButton
            // 
            cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(74, 23);
            cancelButton.TabIndex = 5;
            cancelButton.Text = "Cancel";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += CancelButtonClick;
            // 
            // _okButton
            // 
            _okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            _okButton.Enabled = false;
            _okButton.Name = "_okButton";
            _okButton.Size = new System.Drawing.Size(74, 23);
            _okButton.TabIndex = 4;
            _okButton.Text = "OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += OkButtonClick;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 4;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            tableLayoutPanel1.Controls.Add(hostLabel, 1, 1);
            tableLayoutPanel1.Controls.Add(_hostTextBox, 2, 1);
            tableLayoutPanel1.Controls.Add(userLabel, 1, 2);
            tableLayoutPanel1.Controls.Add(_userTextBox, 2, 2);
            tableLayoutPanel1.Controls.Add(passwordLabel, 1, 3);
            tableLayoutPanel1.Controls.Add(_passwordTextBox, 2, 3);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 2, 5);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 7;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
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
            tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            // 
            // OpcConfigControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Name = "OpcConfigControl";
            Size = new System.Drawing.Size(375, 230);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Created by InitializeComponent, which the constructor runs first; null! only silences
        /// nullable warnings.
        /// </summary>
        private System.Windows.Forms.TextBox _hostTextBox = null!;
        private System.Windows.Forms.TextBox _userTextBox = null!;
        private System.Windows.Forms.TextBox _passwordTextBox = null!;
        private System.Windows.Forms.Button _okButton = null!;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1 = null!;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2 = null!;
    }
}
