/*
 * User control that loads a chosen Excel sheet in the background, shows it in a list view and
 * exposes the result through ISample. A load starts from the Browse button, which walks through
 * file, sheet and column dialogs, or from Restore with saved choices. Both size the Loader's
 * arrays on the UI thread and pass the file, sheet and columns to a BackgroundWorker. The worker
 * fills the arrays and reports progress or read warnings, and the completion handler fills the
 * list and raises Success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace GARNEVIA.Forms
{
	public partial class LoaderDisplay : UserControl, ISample
	{
		private Loader loader;
		private List<LoaderColumn> _columns;
		/// <summary>
		/// Stays null until the first SetDimensions, which is how a new load detects earlier data.
		/// </summary>
		public Nullable<Double>[,] table { get { return loader.table; } }
		public Nullable<Double>[] result { get { return loader.result; } }
		public String filename { get { return tbInputFile.Text; } }
		public String tablename { get { return tbInputTable.Text; } }
		public List<LoaderColumn> columns { get { return _columns; } }
		public Int32 features { get { return loader.features; } }
		public Int32 objects { get { return loader.objects; } }
		public String GetColumnName(Int32 i) { return loader.ColumnName(i); }

		public LoaderDisplay()
		{
			InitializeComponent();
			loader = new Loader();
		}

		private void bBrowse_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
				OpenFileDialog openDialog = new OpenFileDialog();
				openDialog.Filter = loader.GetFileTypes();
				openDialog.RestoreDirectory = true;
				if (openDialog.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				loader.Open(openDialog.FileName);
				TableSelectDialog tableDialog = new TableSelectDialog(loader.GetTables());
				if (tableDialog.ShowDialog() != DialogResult.OK)
				{
					loader.Close();
					return;
				}
				_columns = loader.GetColumns(tableDialog.table);
				ColumnsPreparationDialog columnsDialog = new ColumnsPreparationDialog(_columns);
				if (columnsDialog.ShowDialog() != DialogResult.OK)
				{
					loader.Close();
					return;
				}
				// The sheet's row count becomes the object count, and f counts the columns that
				// are neither ignored nor the class.
				Int32 o = loader.GetCount(tableDialog.table);
				Int32 f = 0;
				foreach (LoaderColumn c in _columns)
				{
					if (!c.ignore && !c.result)
					{
						f++;
					}
				}
				// The connection is closed here, and the worker opens its own from the file name.
				loader.Close();
				if (this.table != null)
				{
					// Asked only after all dialogs. Cancelling leaves the earlier arrays and
					// display untouched, because SetDimensions has not run yet.
					if (MessageBox.Show(this, "Previosly uploaded data will be lost, are you sure?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) != DialogResult.OK)
					{
						return;
					}
					// Listeners learn that the old data is going before SetDimensions replaces the
					// arrays.
					OnDataChanged();
				}
				// Browse stays disabled until RunWorkerCompleted, so no second load can start
				// while the worker runs.
				bBrowse.Enabled = false;
				this.lvData.Visible = false;
				this.pLoader.Visible = true;
				loader.SetDimensions(o, f);
				tbInputFile.Text = openDialog.FileName;
				tbInputTable.Text = tableDialog.table;
				var parameters = new LoaderDisplayWorkerParameters();
				parameters.file = openDialog.FileName;
				parameters.loader = this.loader;
				parameters.columns = _columns;
				parameters.table = tableDialog.table;
				this.bgwLoader.RunWorkerAsync(parameters);
			}
			catch (Exception ex)
			{
				loader.Close();
				MessageBox.Show(this, "Error loading\r\n\r\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Same load as Browse, but from a saved file, sheet and columns, with no dialogs, no
		/// overwrite prompt and no DataChanged event.
		/// </summary>
		public void Restore(String filename, String tablename, List<LoaderColumn> columns)
		{
			try
			{
				loader.Open(filename);
				_columns = columns;
				Int32 o = loader.GetCount(tablename);
				Int32 f = 0;
				foreach (LoaderColumn c in _columns)
				{
					if (!c.ignore && !c.result)
					{
						f++;
					}
				}
				loader.Close();
				bBrowse.Enabled = false;
				this.lvData.Visible = false;
				this.pLoader.Visible = true;
				loader.SetDimensions(o, f);
				tbInputFile.Text = filename;
				tbInputTable.Text = tablename;
				var parameters = new LoaderDisplayWorkerParameters();
				parameters.file = filename;
				parameters.loader = this.loader;
				parameters.columns = columns;
				parameters.table = tablename;
				this.bgwLoader.RunWorkerAsync(parameters);
			}
			catch (Exception ex)
			{
				loader.Close();
				MessageBox.Show(this, "Error loading\r\n\r\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Runs on the worker thread. A LoaderException is shown as a warning through progress -1,
		/// and the loop then calls ParseLine again, which repeats the same row. Any other exception
		/// ends the work and reaches the completion handler as e.Error.
		/// </summary>
		private void bgwLoader_DoWork(System.Object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			var parameters = (e.Argument as LoaderDisplayWorkerParameters);
			loader.Open(parameters.file);
			loader.StartLoading(parameters.table);
			while (true)
			{
				try
				{
					if (!loader.ParseLine(parameters.columns))
					{
						break;
					}
					this.bgwLoader.ReportProgress(loader.GetProgress());
				}
				catch (LoaderException ex)
				{
					this.bgwLoader.ReportProgress(-1, ex.Message);
				}
			}
		}

		private void bgwLoader_ProgressChanged(System.Object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			if (e.ProgressPercentage < 0)
			{
				MessageBox.Show(this, e.UserState as String, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			pLoader.Value = e.ProgressPercentage;
		}

		private void bgwLoader_RunWorkerCompleted(System.Object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			loader.Close();
			lvData.Clear();
			lvData.Columns.Clear();
			// The class column is added first so the headers line up with each row, whose first
			// string is the result and whose other strings are the features in order; null values
			// show as empty strings.
			foreach (LoaderColumn c in _columns)
			{
				if (c.result)
				{
					lvData.Columns.Add(c.name);
				}
			}
			foreach (LoaderColumn c in _columns)
			{
				if (!c.result && !c.ignore)
				{
					lvData.Columns.Add(c.name);
				}
			}
			String[] strings;
			ListViewItem listItem;
			for (Int32 i = 0; i < loader.objects; i++)
			{
				strings = new String[loader.features + 1];
				strings[0] = loader.result[i].ToString();
				for (Int32 j = 0; j < loader.features; j++)
				{
					strings[j + 1] = loader.table[i, j].ToString();
				}
				listItem = new ListViewItem(strings);
				lvData.Items.Add(listItem);
			}
			foreach (ColumnHeader column in lvData.Columns)
			{
				// A width of -2 sizes each column to fit its header and contents.
				column.Width = -2;
			}
			pLoader.Visible = false;
			lvData.Visible = true;
			bBrowse.Enabled = true;
			// On failure the partly filled rows stay listed, but the file and sheet boxes are
			// cleared and Success is not raised.
			if (e.Error != null)
			{
				MessageBox.Show(this, "Uploading stopped\r\n\r\n" + e.Error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.tbInputFile.Text = "";
				this.tbInputTable.Text = "";
				return;
			}
			MessageBox.Show(this, "Uploaded " + loader.objects + " objects " + loader.features + " features", "Report", MessageBoxButtons.OK, MessageBoxIcon.Information);
			this.OnSuccess();
		}

		public event DataChangedHandler DataChanged;
		public event SuccessHandler Success;

		private void OnDataChanged()
		{
			if (this.DataChanged != null)
			{
				this.DataChanged(this);
			}
		}

		private void OnSuccess()
		{
			if (this.Success != null)
			{
				this.Success(this);
			}
		}
	}
}
