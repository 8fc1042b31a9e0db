namespace GARNEVIA.Forms
{
	partial class LoaderDisplay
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
			this.lvData = new System.Windows.Forms.ListView();
			this.tbInputTable = new System.Windows.Forms.TextBox();
			this.lInputTable = new System.Windows.Forms.Label();
			this.tbInputFile = new System.Windows.Forms.TextBox();
			this.lInputFile = new System.Windows.Forms.Label();
			this.bBrowse = new System.Windows.Forms.Button();
			this.bgwLoader = new System.ComponentModel.BackgroundWorker();
			this.pLoader = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// lvData
			// 
			this.lvData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lvData.FullRowSelect = true;
			this.lvData.GridLines = true;
			this.lvData.Location = new System.Drawing.Point(0, 3);
			this.lvData.Name = "lvData";
			this.lvData.Size = new System.Drawing.Size(500, 266);
			this.lvData.TabIndex = 1;
			this.lvData.UseCompatibleStateImageBehavior = false;
			this.lvData.View = System.Windows.Forms.View.Details;
			// 
			// tbInputTable
			// 
			this.tbInputTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.tbInputTable.Location = new System.Drawing.Point(400, 277);
			this.tbInputTable.Name = "tbInputTable";
			this.tbInputTable.ReadOnly = true;
			this.tbInputTable.Size = new System.Drawing.Size(100, 20);
			this.tbInputTable.TabIndex = 7;
			// 
			// lInputTable
			// 
			this.lInputTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lInputTable.AutoSize = true;
			this.lInputTable.Location = new System.Drawing.Point(333, 280);
			this.lInputTable.Name = "lInputTable";
			this.lInputTable.Size = new System.Drawing.Size(61, 13);
			this.lInputTable.TabIndex = 6;
			this.lInputTable.Text = "Input Table";
			// 
			// tbInputFile
			// 
			this.tbInputFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tbInputFile.Location = new System.Drawing.Point(137, 277);
			this.tbInputFile.Name = "tbInputFile";
			this.tbInputFile.ReadOnly = true;
			this.tbInputFile.Size = new System.Drawing.Size(190, 20);
			this.tbInputFile.TabIndex = 8;
			// 
			// lInputFile
			// 
			this.lInputFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lInputFile.AutoSize = true;
			this.lInputFile.Location = new System.Drawing.Point(81, 280);
			this.lInputFile.Name = "lInputFile";
			this.lInputFile.Size = new System.Drawing.Size(50, 13);
			this.lInputFile.TabIndex = 5;
			this.lInputFile.Text = "Input File";
			// 
			// bBrowse
			// 
			this.bBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.bBrowse.Location = new System.Drawing.Point(0, 275);
			this.bBrowse.Name = "bBrowse";
			this.bBrowse.Size = new System.Drawing.Size(75, 23);
			this.bBrowse.TabIndex = 4;
			this.bBrowse.Text = "Browse";
			this.bBrowse.UseVisualStyleBackColor = true;
			this.bBrowse.Click += new System.EventHandler(this.bBrowse_Click);
			// 
			// bgwLoader
			// 
			this.bgwLoader.WorkerReportsProgress = true;
			this.bgwLoader.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwLoader_DoWork);
			this.bgwLoader.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwLoader_RunWorkerCompleted);
			this.bgwLoader.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgwLoader_ProgressChanged);
			// 
			// pLoader
			// 
			this.pLoader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pLoader.Location = new System.Drawing.Point(0, 246);
			this.pLoader.Name = "pLoader";
			this.pLoader.Size = new System.Drawing.Size(500, 23);
			this.pLoader.TabIndex = 9;
			this.pLoader.Visible = false;
			// 
			// LoaderDisplay
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pLoader);
			this.Controls.Add(this.tbInputTable);
			this.Controls.Add(this.lInputTable);
			this.Controls.Add(this.tbInputFile);
			this.Controls.Add(this.lInputFile);
			this.Controls.Add(this.bBrowse);
			this.Controls.Add(this.lvData);
			this.MinimumSize = new System.Drawing.Size(500, 300);
			this.Name = "LoaderDisplay";
			this.Size = new System.Drawing.Size(500, 300);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.ListView lvData;
		private System.Windows.Forms.TextBox tbInputTable;
		private System.Windows.Forms.Label lInputTable;
		private System.Windows.Forms.TextBox tbInputFile;
		private System.Windows.Forms.Label lInputFile;
		private System.Windows.Forms.Button bBrowse;
		private System.ComponentModel.BackgroundWorker bgwLoader;
		private System.Windows.Forms.ProgressBar pLoader;
	}
}
