/*
 * Presents two states in one control: Show runs the marquee bar with no button, and ShowComplete
 * hides the bar and reveals Close. Each call sets the text and both visibilities, so the calls may
 * come in any order or repeat.
 */
using System;
using System.Windows.Forms;

namespace CymeRel
{
    /// <summary>
    /// Shows what the workflow is doing with a marquee bar, or, once it is done, the final text with
    /// a Close button that ends the application.
    /// </summary>
    public class ProgressControl : UserControl
    {
        public ProgressControl()
        {
            InitializeComponent();
        }

        public void Show(string text)
        {
            _label.Text = text;
            _progressBar.Show();
            _closeButton.Hide();
            base.Show();
        }

        public void ShowComplete(string text)
        {
            _label.Text = text;
            _progressBar.Hide();
            _closeButton.Show();
            base.Show();
        }

        private void CloseButtonClick(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Close starts hidden, so the control first appears in the working state.
        /// </summary>
        private void InitializeComponent()
        {
            _label = new System.Windows.Forms.Label();
            _progressBar = new System.Windows.Forms.ProgressBar();
            _closeButton = new System.Windows.Forms.Button();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // _label
            // 
            _label.Dock = System.Windows.Forms.DockStyle.Fill;
            _label.Name = "_label";
            _label.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // _progressBar
            // 
            _progressBar.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _progressBar.MarqueeAnimationSpeed = 30;
            _progressBar.Name = "_progressBar";
            _progressBar.Size = new System.Drawing.Size(338, 20);
            _progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // _closeButton
            // 
            _closeButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            _closeButton.Name = "_closeButton";
            _closeButton.Size = new System.Drawing.Size(74, 23);
            _closeButton.Text = "Close";
            _closeButton.UseVisualStyleBackColor = true;
            _closeButton.Visible = false;
            _closeButton.Click += CloseButtonClick;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            tableLayoutPanel1.Controls.Add(_label, 1, 0);
            tableLayoutPanel1.Controls.Add(_progressBar, 1, 1);
            tableLayoutPanel1.Controls.Add(_closeButton, 1, 2);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            // 
            // ProgressControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Name = "ProgressControl";
            Size = new System.Drawing.Size(374, 227);
            tableLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Created by InitializeComponent; null! only silences nullable warnings.
        /// </summary>
        private System.Windows.Forms.Label _label = null!;
        private System.Windows.Forms.ProgressBar _progressBar = null!;
        private System.Windows.Forms.Button _closeButton = null!;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1 = null!;
    }
}
