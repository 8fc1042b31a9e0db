/*
 * Lists sheet names and returns the selected one in table. The dialog result is set to Cancel when
 * nothing is selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GARNEVIA.Forms
{
	public partial class TableSelectDialog : Form
	{
		public String table;

		public TableSelectDialog()
		{
			InitializeComponent();
		}

		public TableSelectDialog(List<String> list)
		{
			InitializeComponent();
			lbTables.DataSource = list;
		}

		private void bOk_Click(Object sender, EventArgs e)
		{
			ChooseTable();
		}

		private void lbTables_DoubleClick(Object sender, EventArgs e)
		{
			// A double-click has no built-in dialog result, so OK is set here, and ChooseTable may
			// still change it to Cancel.
			DialogResult = DialogResult.OK;
			ChooseTable();
		}

		private void ChooseTable()
		{
			if (lbTables.SelectedIndex < 0)
			{
				DialogResult = DialogResult.Cancel;
				return;
			}
			table = lbTables.SelectedItem.ToString();
		}
	}
}
