namespace GARNEVIA.Forms
{
	partial class ColumnsPreparationDialog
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

		private void InitializeComponent()
		{
			this.dgvColumns = new System.Windows.Forms.DataGridView();
			this.bOk = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.cName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.cClass = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.cIgnore = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.dgvColumns)).BeginInit();
			this.SuspendLayout();
			// 
			// dgvColumns
			// 
			this.dgvColumns.AllowUserToAddRows = false;
			this.dgvColumns.AllowUserToDeleteRows = false;
			this.dgvColumns.AllowUserToResizeRows = false;
			this.dgvColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dgvColumns.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.dgvColumns.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
			this.dgvColumns.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvColumns.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.cName,
			this.cClass,
			this.cIgnore});
			this.dgvColumns.Location = new System.Drawing.Point(12, 12);
			this.dgvColumns.Name = "dgvColumns";
			this.dgvColumns.RowHeadersVisible = false;
			this.dgvColumns.Size = new System.Drawing.Size(261, 266);
			this.dgvColumns.TabIndex = 1;
			this.dgvColumns.VirtualMode = true;
			this.dgvColumns.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvColumns_CellValueNeeded);
			this.dgvColumns.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvColumns_CellValuePushed);
			// 
			// bOk
			// 
			this.bOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bOk.Location = new System.Drawing.Point(12, 284);
			this.bOk.Name = "bOk";
			this.bOk.Size = new System.Drawing.Size(75, 23);
			this.bOk.TabIndex = 2;
			this.bOk.Text = "Ok";
			this.bOk.UseVisualStyleBackColor = true;
			// 
			// bCancel
			// 
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bCancel.Location = new System.Drawing.Point(93, 284);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(75, 23);
			this.bCancel.TabIndex = 3;
			this.bCancel.Text = "Cancel";
			this.bCancel.UseVisualStyleBackColor = true;
			// 
			// cName
			// 
			this.cName.HeaderText = "Name";
			this.cName.Name = "cName";
			this.cName.ReadOnly = true;
			this.cName.Width = 60;
			// 
			// cClass
			// 
			this.cClass.HeaderText = "Class";
			this.cClass.Name = "cClass";
			this.cClass.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.cClass.Width = 38;
			// 
			// cIgnore
			// 
			this.cIgnore.HeaderText = "Ignore";
			this.cIgnore.Name = "cIgnore";
			this.cIgnore.Width = 43;
			// 
			// ColumnsPreparationDialog
			// 
			this.AcceptButton = this.bOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bCancel;
			this.ClientSize = new System.Drawing.Size(285, 319);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.bOk);
			this.Controls.Add(this.dgvColumns);
			this.MinimumSize = new System.Drawing.Size(293, 347);
			this.Name = "ColumnsPreparationDialog";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Choose Columns";
			((System.ComponentModel.ISupportInitialize)(this.dgvColumns)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.DataGridView dgvColumns;
		private System.Windows.Forms.Button bOk;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.DataGridViewTextBoxColumn cName;
		private System.Windows.Forms.DataGridViewCheckBoxColumn cClass;
		private System.Windows.Forms.DataGridViewCheckBoxColumn cIgnore;
	}
}
