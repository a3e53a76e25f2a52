/*
 * Lets the user paste license text under a message whose markdown-style links become clickable. OK
 * stays disabled until the box holds text, then hands the text to Controller.Instance.LicenseText
 * and fires LicenseEntered; Cancel exits the application.
 */
using Meziantou.Framework.Win32;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CymeRel.Common;

namespace CymeRel
{
  public class LicenseControl : UserControl
  {
    private IContainer? components = null;
    private TableLayoutPanel tableLayoutPanel1 = null!;
    private TextBox _license = null!;
    private TableLayoutPanel tableLayoutPanel2 = null!;
    private Button _okButton = null!;
    private RichTextBox label1 = null!;

    public LicenseControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// label1 sits in an auto-sized row, so fitting its height to the converted text sets that
    /// row's height before showing.
    /// </summary>
    public void Show(string label)
    {
      this.label1.Text = label;

      RichTextBoxHelper.MarkdownLinksToRtfLinks(label1);
      RichTextBoxHelper.ResizeHeightToFitText(label1);

      Show();
    }

    private void LicenseChanged(object sender, EventArgs e)
    {
      UpdateOkButtonState();
    }

    private void UpdateOkButtonState()
    {
      // Any non-empty text enables OK, even whitespace; the license check itself happens in the
      // controller.
      _okButton.Enabled = _license.Text.Length > 0;
    }

    private void OkButtonClick(object sender, EventArgs e)
    {
      Controller.Instance.LicenseText = _license.Text;
      Controller.Instance.FireTransitionEvent(TransitionEvent.LicenseEntered);
    }

    private void CancelButtonClick(object sender, EventArgs e)
    {
      Application.Exit();
    }

    private void LinkClickedHandler(object sender, LinkClickedEventArgs e)
    {
      UrlHelper.OpenUrl(e.LinkText);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds a grid with 15-pixel borders: message in an auto-sized row, text box filling the
    /// remaining height, buttons in a 35-pixel row; OK starts disabled because the box starts
    /// empty.
    /// </summary>
    private void InitializeComponent()
    {
      tableLayoutPanel1 = new TableLayoutPanel();
      _license = new TextBox();
      tableLayoutPanel2 = new TableLayoutPanel();
      _okButton = new Button();
      label1 = new RichTextBox();
      Button cancelButton = new Button();
      tableLayoutPanel1.SuspendLayout();
      tableLayoutPanel2.SuspendLayout();
      SuspendLayout();
      // 
      // cancelButton
      // 
      cancelButton.Anchor = AnchorStyles.Bottom;
      cancelButton.Location = new Point(180, 6);
      cancelButton.Margin = new Padding(0);
      cancelButton.Name = "cancelButton";
      cancelButton.Size = new Size(75, 23);
      cancelButton.TabIndex = 23;
      cancelButton.Text = "Cancel";
      cancelButton.UseVisualStyleBackColor = true;
      cancelButton.Click += CancelButtonClick;
      // 
      // tableLayoutPanel1
      // 
      tableLayoutPanel1.ColumnCount = 3;
      tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 15F));
      tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 15F));
      tableLayoutPanel1.Controls.Add(_license, 1, 2);
      tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 1, 3);
      tableLayoutPanel1.Controls.Add(label1, 1, 1);
      tableLayoutPanel1.Dock = DockStyle.Fill;
      tableLayoutPanel1.Location = new Point(0, 0);
      tableLayoutPanel1.Name = "tableLayoutPanel1";
      tableLayoutPanel1.RowCount = 5;
      tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 15F));
      tableLayoutPanel1.RowStyles.Add(new RowStyle());
      tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
      tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 15F));
      tableLayoutPanel1.Size = new Size(374, 181);
      tableLayoutPanel1.TabIndex = 0;
      // 
      // _license
      // 
      _license.Dock = DockStyle.Fill;
      _license.Location = new Point(18, 42);
      _license.Multiline = true;
      _license.Name = "_license";
      _license.ScrollBars = ScrollBars.Vertical;
      _license.Size = new Size(338, 86);
      _license.TabIndex = 0;
      _license.TextChanged += LicenseChanged;
      // 
      // tableLayoutPanel2
      // 
      tableLayoutPanel2.ColumnCount = 3;
      tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
      tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
      tableLayoutPanel2.Controls.Add(cancelButton, 1, 0);
      tableLayoutPanel2.Controls.Add(_okButton, 2, 0);
      tableLayoutPanel2.Dock = DockStyle.Fill;
      tableLayoutPanel2.Location = new Point(18, 134);
      tableLayoutPanel2.Name = "tableLayoutPanel2";
      tableLayoutPanel2.RowCount = 1;
      tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      tableLayoutPanel2.Size = new Size(338, 29);
      tableLayoutPanel2.TabIndex = 1;
      // 
      // _okButton
      // 
      _okButton.Anchor = AnchorStyles.Bottom;
      _okButton.Enabled = false;
      _okButton.Location = new Point(260, 6);
      _okButton.Margin = new Padding(0);
      _okButton.Name = "_okButton";
      _okButton.Size = new Size(75, 23);
      _okButton.TabIndex = 24;
      _okButton.Text = "OK";
      _okButton.UseVisualStyleBackColor = true;
      _okButton.Click += OkButtonClick;
      // 
      // label1
      // 
      label1.BackColor = SystemColors.Control;
      label1.BorderStyle = BorderStyle.None;
      label1.DetectUrls = false;
      label1.Dock = DockStyle.Fill;
      label1.Location = new Point(18, 18);
      label1.Name = "label1";
      label1.ReadOnly = true;
      label1.ScrollBars = RichTextBoxScrollBars.Vertical;
      label1.Size = new Size(338, 18);
      label1.TabIndex = 2;
      label1.Text = "";
      label1.LinkClicked += LinkClickedHandler;
      // 
      // LicenseControl
      // 
      AutoScaleDimensions = new SizeF(7F, 15F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(tableLayoutPanel1);
      Name = "LicenseControl";
      Size = new Size(374, 181);
      tableLayoutPanel1.ResumeLayout(false);
      tableLayoutPanel1.PerformLayout();
      tableLayoutPanel2.ResumeLayout(false);
      ResumeLayout(false);
    }
  }
}
