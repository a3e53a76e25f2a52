namespace CymeRel;

partial class PreviewControl
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            System.Windows.Forms.Button cancelButton;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this._exportButton = new System.Windows.Forms.Button();
            this._previewGrid = new System.Windows.Forms.DataGridView();
            this.ProjectColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ConfigurationColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._previewGrid)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            cancelButton.Location = new System.Drawing.Point(190, 12);
            cancelButton.Margin = new System.Windows.Forms.Padding(0);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(74, 23);
            cancelButton.TabIndex = 22;
            cancelButton.Text = "Cancel";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // _exportButton
            // 
            this._exportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._exportButton.Location = new System.Drawing.Point(270, 12);
            this._exportButton.Margin = new System.Windows.Forms.Padding(0);
            this._exportButton.Name = "_exportButton";
            this._exportButton.Size = new System.Drawing.Size(74, 23);
            this._exportButton.TabIndex = 21;
            this._exportButton.Text = "Export";
            this._exportButton.UseVisualStyleBackColor = true;
            this._exportButton.Click += new System.EventHandler(this.ExportButtonClick);
            // 
            // _previewGrid
            // 
            this._previewGrid.AllowUserToAddRows = false;
            this._previewGrid.AllowUserToDeleteRows = false;
            this._previewGrid.AllowUserToResizeRows = false;
            this._previewGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._previewGrid.BackgroundColor = System.Drawing.SystemColors.Control;
            this._previewGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._previewGrid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._previewGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this._previewGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._previewGrid.Columns.AddRange(
            [
                this.ProjectColumn,
                this.ConfigurationColumn
            ]);
            this._previewGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._previewGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this._previewGrid.Location = new System.Drawing.Point(15, 15);
            this._previewGrid.Margin = new System.Windows.Forms.Padding(0);
            this._previewGrid.MultiSelect = false;
            this._previewGrid.Name = "_previewGrid";
            this._previewGrid.RowHeadersVisible = false;
            this._previewGrid.RowTemplate.Height = 25;
            this._previewGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._previewGrid.ShowEditingIcon = false;
            this._previewGrid.Size = new System.Drawing.Size(344, 116);
            this._previewGrid.TabIndex = 23;
            // 
            // ProjectColumn
            // 
            this.ProjectColumn.FillWeight = 25F;
            this.ProjectColumn.HeaderText = "Project";
            this.ProjectColumn.Name = "ProjectColumn";
            // 
            // ConfigurationColumn
            // 
            this.ConfigurationColumn.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.ConfigurationColumn.FillWeight = 75F;
            this.ConfigurationColumn.HeaderText = "Configuration";
            this.ConfigurationColumn.Name = "ConfigurationColumn";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tableLayoutPanel1.Controls.Add(this._previewGrid, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(374, 181);
            this.tableLayoutPanel1.TabIndex = 24;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel2.Controls.Add(this._exportButton, 2, 0);
            this.tableLayoutPanel2.Controls.Add(cancelButton, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(15, 131);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(344, 35);
            this.tableLayoutPanel2.TabIndex = 24;
            // 
            // PreviewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "PreviewControl";
            this.Size = new System.Drawing.Size(374, 181);
            ((System.ComponentModel.ISupportInitialize)(this._previewGrid)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    #endregion

    private System.Windows.Forms.Button _exportButton;
    private System.Windows.Forms.DataGridView _previewGrid;
    private System.Windows.Forms.DataGridViewTextBoxColumn ProjectColumn;
    private System.Windows.Forms.DataGridViewComboBoxColumn ConfigurationColumn;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
}
