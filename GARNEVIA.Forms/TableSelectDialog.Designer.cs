namespace GARNEVIA.Forms
{
	partial class TableSelectDialog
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
			this.bCancel = new System.Windows.Forms.Button();
			this.bOk = new System.Windows.Forms.Button();
			this.lbTables = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// bCancel
			// 
			this.bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.bCancel.Location = new System.Drawing.Point(93, 284);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(75, 23);
			this.bCancel.TabIndex = 35;
			this.bCancel.Text = "Cancel";
			this.bCancel.UseVisualStyleBackColor = true;
			// 
			// bOk
			// 
			this.bOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.bOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.bOk.Location = new System.Drawing.Point(12, 284);
			this.bOk.Name = "bOk";
			this.bOk.Size = new System.Drawing.Size(75, 23);
			this.bOk.TabIndex = 34;
			this.bOk.Text = "Select";
			this.bOk.UseVisualStyleBackColor = true;
			this.bOk.Click += new System.EventHandler(this.bOk_Click);
			// 
			// lbTables
			// 
			this.lbTables.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lbTables.FormattingEnabled = true;
			this.lbTables.Location = new System.Drawing.Point(12, 12);
			this.lbTables.Name = "lbTables";
			this.lbTables.Size = new System.Drawing.Size(261, 264);
			this.lbTables.TabIndex = 33;
			this.lbTables.DoubleClick += new System.EventHandler(this.lbTables_DoubleClick);
			// 
			// TableSelectDialog
			// 
			this.AcceptButton = this.bOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bCancel;
			this.ClientSize = new System.Drawing.Size(285, 319);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.bOk);
			this.Controls.Add(this.lbTables);
			this.MinimumSize = new System.Drawing.Size(293, 347);
			this.Name = "TableSelectDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Select Table";
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Button bOk;
		private System.Windows.Forms.ListBox lbTables;
	}
}
