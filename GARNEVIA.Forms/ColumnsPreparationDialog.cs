/*
 * Lets the user choose, in a virtual-mode grid, the one class (result) column and the columns to
 * ignore, editing the shared LoaderColumn list in place. The grid holds only empty rows, and each
 * cell is read from and written back to the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GARNEVIA.Forms
{
	public partial class ColumnsPreparationDialog : Form
	{
		/// <summary>
		/// Row of the current class column. It starts at 0, which matches GetColumns flagging the
		/// first column as the result.
		/// </summary>
		private Int32 nResult;
		public List<LoaderColumn> columns;

		public ColumnsPreparationDialog(List<LoaderColumn> columns)
		{
			InitializeComponent();
			this.columns = columns;
			foreach (LoaderColumn c in columns)
			{
				this.dgvColumns.Rows.Add();
			}
		}

		private void dgvColumns_CellValueNeeded(Object sender, DataGridViewCellValueEventArgs e)
		{
			if (e.RowIndex >= columns.Count)
			{
				return;
			}
			switch (e.ColumnIndex)
			{
				case 0:
					e.Value = columns[e.RowIndex].name;
					break;
				case 1:
					e.Value = columns[e.RowIndex].result;
					break;
				case 2:
					e.Value = columns[e.RowIndex].ignore;
					break;
			}
		}

		private void dgvColumns_CellValuePushed(Object sender, DataGridViewCellValueEventArgs e)
		{
			switch (e.ColumnIndex)
			{
				case 1:
					// Keeps exactly one class column. Unticking the current one is ignored, and
					// ticking another moves the flag, clears that row's ignore and redraws the
					// old row.
					if ((nResult != e.RowIndex) && (Boolean)e.Value)
					{
						columns[e.RowIndex].result = true;
						columns[e.RowIndex].ignore = false;
						dgvColumns.UpdateCellValue(2, e.RowIndex);
						columns[nResult].result = false;
						dgvColumns.UpdateCellValue(e.ColumnIndex, nResult);
						nResult = e.RowIndex;
					}
					break;
				case 2:
					// The class row cannot be ignored, so ticks on its Ignore cell are dropped.
					if (nResult != e.RowIndex)
					{
						columns[e.RowIndex].ignore = (Boolean)e.Value;
					}
					break;
			}
		}
	}
}
