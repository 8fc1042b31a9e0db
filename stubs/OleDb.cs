// Stand-in for the OLE DB types that GARNEVIA.Forms' Loader calls, for machines without
// Microsoft's ACE OLE DB provider (it exists only on Windows). It is compiled into GARNEVIA.Forms
// in place of System.Data's own OleDb types when the build is not on Windows, and it hands the
// reading of the workbook to the ExcelDataReader package. Only the members Loader calls are here;
// the first row of a sheet holds the column names, the rows below it the data.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using ExcelDataReader;

namespace System.Data.OleDb
{
	public static class OleDbSchemaGuid
	{
		public static readonly Guid Tables = new Guid("3f7c1c9e-52a4-4c39-9d1e-0a4b7e2d6f10");
		public static readonly Guid Columns = new Guid("8b2e6d41-1f0a-4a77-b3c5-6e9d2c8f4a21");
	}

	public class OleDbConnection
	{
		private String file;
		private Dictionary<String, List<Object[]>> sheets = null;

		public OleDbConnection(String connectionString)
		{
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder.ConnectionString = connectionString;
			file = builder["Data Source"] as String;
		}

		/// <summary>
		/// Reads every sheet of the workbook into memory, in workbook order.
		/// </summary>
		public void Open()
		{
			Dictionary<String, List<Object[]>> read = new Dictionary<String, List<Object[]>>();
			using (FileStream stream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read))
			using (IExcelDataReader excel = ExcelReaderFactory.CreateReader(stream))
			{
				do
				{
					List<Object[]> rows = new List<Object[]>();
					while (excel.Read())
					{
						Object[] row = new Object[excel.FieldCount];
						for (Int32 i = 0; i < row.Length; i++)
						{
							row[i] = excel.GetValue(i);
						}
						rows.Add(row);
					}
					read[excel.Name] = rows;
				} while (excel.NextResult());
			}
			sheets = read;
		}

		public void Close()
		{
			sheets = null;
		}

		/// <summary>
		/// Rows of a sheet, its header row first; an unknown sheet throws.
		/// </summary>
		internal List<Object[]> Sheet(String name)
		{
			if (!sheets.ContainsKey(name))
			{
				throw new ArgumentException("Missing sheet " + name);
			}
			return sheets[name];
		}

		/// <summary>
		/// Tables: TABLE_NAME of every sheet as "Sheet$", quoted when the name holds a space.
		/// Columns: COLUMN_NAME of each header cell of the sheet that restrictions[2] names.
		/// </summary>
		public DataTable GetOleDbSchemaTable(Guid schema, Object[] restrictions)
		{
			DataTable table = new DataTable();
			if (schema == OleDbSchemaGuid.Tables)
			{
				table.Columns.Add("TABLE_NAME", typeof(String));
				foreach (String name in sheets.Keys)
				{
					table.Rows.Add(name.Contains(" ") ? "'" + name + "$'" : name + "$");
				}
			}
			else if (schema == OleDbSchemaGuid.Columns)
			{
				table.Columns.Add("COLUMN_NAME", typeof(String));
				String name = restrictions[2] as String;
				List<Object[]> rows = Sheet(name.Substring(0, name.Length - 1));
				if (rows.Count > 0)
				{
					foreach (Object cell in rows[0])
					{
						table.Rows.Add(Convert.ToString(cell));
					}
				}
			}
			return table;
		}
	}

	public class OleDbCommand
	{
		public OleDbConnection Connection;
		public String CommandText;

		/// <summary>
		/// Rows of the sheet named in brackets, as in "SELECT ... FROM [Sheet$]".
		/// </summary>
		private List<Object[]> Rows()
		{
			Int32 start = CommandText.IndexOf('[') + 1;
			return Connection.Sheet(CommandText.Substring(start, CommandText.LastIndexOf("$]") - start));
		}

		/// <summary>
		/// SELECT COUNT(*): the number of data rows.
		/// </summary>
		public Object ExecuteScalar()
		{
			return Math.Max(Rows().Count - 1, 0);
		}

		/// <summary>
		/// SELECT *: a reader over the data rows.
		/// </summary>
		public OleDbDataReader ExecuteReader()
		{
			return new OleDbDataReader(Rows());
		}
	}

	public class OleDbDataReader
	{
		private List<Object[]> rows;
		private Int32 current = 0;

		internal OleDbDataReader(List<Object[]> rows)
		{
			this.rows = rows;
		}

		public Boolean Read()
		{
			current++;
			return current < rows.Count;
		}

		public Int32 GetOrdinal(String name)
		{
			for (Int32 i = 0; i < rows[0].Length; i++)
			{
				if (Convert.ToString(rows[0][i]) == name)
				{
					return i;
				}
			}
			throw new IndexOutOfRangeException(name);
		}

		public Boolean IsDBNull(Int32 i)
		{
			return rows[current][i] == null;
		}

		/// <summary>
		/// A numeric cell; a text cell throws InvalidCastException.
		/// </summary>
		public Double GetDouble(Int32 i)
		{
			return (Double)rows[current][i];
		}

		public void Close()
		{
			rows = null;
		}
	}
}
