/*
 * Reads an Excel .xls sheet through the ACE OLE DB provider into a table of nullable doubles, with
 * one class value per row. A caller opens the file, lists sheets and columns, counts rows and
 * closes. It then calls SetDimensions before StartLoading, and repeated ParseLine calls fill the
 * arrays row by row until the reader runs out. Close releases the reader and connection, and the
 * finalizer also runs it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace GARNEVIA.Forms
{
	public class Loader
	{
		public Nullable<Double>[,] table { get { return _table; } }
		public Nullable<Double>[] result { get { return _result; } }

		private OleDbConnection connection = null;
		private OleDbDataReader reader = null;
		private Int32 rowCount = 0;
		/// <summary>
		/// Reset by StartLoading, so only the first read failure of each load is reported.
		/// </summary>
		private Boolean warned = false;
		private Boolean repeat = false;
		private Nullable<Double>[,] _table = null;
		private Nullable<Double>[] _result = null;
		private String[] _names = null;
		public Int32 objects = 0;
		public Int32 features = 0;

		public String ColumnName(Int32 i)
		{
			return _names[i];
		}

		~Loader()
		{
			Close();
		}

		public String GetFileTypes()
		{
			return "Default files (*.xls)|*.xls";
		}

		public OleDbConnection Open(String name)
		{
			Close();
			// Takes the text after the last dot, and the comparison is case-sensitive, so only a
			// lowercase xls extension passes.
			String type = name.Substring(name.LastIndexOf(".") + 1);
			if (type != "xls")
			{
				throw new Exception("Wrong file type " + name);
			}
			try
			{
				connection = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + name + ";Extended Properties=Excel 12.0;");
				connection.Open();
			}
			catch (Exception ex)
			{
				throw new Exception("Unable to open file " + name + "\r\n\r\n" + ex.Message);
			}
			return connection;
		}

		public List<String> GetTables()
		{
			if (connection == null)
			{
				return null;
			}
			List<String> list = new List<String>();
			DataTable table = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
			if (table != null)
			{
				String tmp;
				foreach (DataRow row in table.Rows)
				{
					tmp = row["TABLE_NAME"].ToString();
					// Quoted names lose their first and last characters, and only names ending in
					// $ are kept, without the $. For example, 'Data 1$' becomes Data 1.
					if (tmp.Substring(0, 1) == "'")
					{
						tmp = tmp.Substring(1, tmp.Length - 2);
					}
					if (tmp.Substring(tmp.Length - 1) == "$")
					{
						list.Add(tmp.Substring(0, tmp.Length - 1));
					}
				}
			}
			return list;
		}

		public List<LoaderColumn> GetColumns(String table)
		{
			if (connection == null)
			{
				return null;
			}
			List<LoaderColumn> list = new List<LoaderColumn>();
			try
			{
				// OLE DB column restrictions are catalog, schema, table and column, so this limits
				// the schema rows to the one sheet.
				Object[] name = new Object[] { null, null, table + "$", null };
				DataTable schema = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, name);
				// Only the first returned column starts flagged as the class column.
				Boolean useAsResult = true;
				foreach (DataRow c in schema.Rows)
				{
					LoaderColumn column = new LoaderColumn();
					column.name = c["COLUMN_NAME"] as String;
					column.result = useAsResult;
					column.ignore = false;
					if (useAsResult) { useAsResult = false; }
					list.Add(column);
				}
			}
			catch (Exception ex)
			{
				throw new Exception("Missing table " + table + "\r\n\r\n" + ex.Message);
			}
			return list;
		}

		/// <summary>
		/// Wraps the sheet name as [name$] for SQL. A name containing ] is rejected because it
		/// would close the bracket early.
		/// </summary>
		private static String QuoteTable(String table)
		{
			if (table != null && table.IndexOf(']') >= 0)
			{
				throw new ArgumentException("Invalid table name " + table);
			}
			return "[" + table + "$]";
		}

		public Int32 GetCount(String table)
		{
			OleDbCommand command = new OleDbCommand();
			command.Connection = connection;
			command.CommandText = "SELECT COUNT(*) FROM " + QuoteTable(table);
			return (Int32)command.ExecuteScalar();
		}

		/// <summary>
		/// Allocates fresh arrays and drops any earlier data. features must count only columns that
		/// are neither ignored nor the result, because ParseLine packs those into indices 0 to
		/// features-1.
		/// </summary>
		public void SetDimensions(Int32 objects, Int32 features)
		{
			this.objects = objects;
			this.features = features;
			_table = new Nullable<Double>[this.objects, this.features];
			_names = new String[this.features];
			_result = new Nullable<Double>[this.objects];
		}

		public void StartLoading(String table)
		{
			FinishLoading();
			OleDbCommand command = new OleDbCommand();
			command.Connection = connection;
			command.CommandText = "SELECT * FROM " + QuoteTable(table);
			reader = command.ExecuteReader();
			rowCount = 0;
			warned = false;
		}

		public Boolean ParseLine(List<LoaderColumn> columns)
		{
			// After the first unreadable value throws, repeat makes the next call parse the same
			// row again without reading forward. Because warned is then true, the failure is
			// swallowed and the value stays null.
			if (!repeat && !reader.Read())
			{
				return false;
			}
			repeat = false;
			// Next feature slot. It advances only for kept non-result columns, so ignored columns
			// leave no gaps.
			Int32 o = 0;
			Nullable<Double> value;
			Int32 ordinal;
			foreach (LoaderColumn c in columns)
			{
				value = null;
				try
				{
					if (!c.ignore)
					{
						ordinal = reader.GetOrdinal(c.name);
						if (!reader.IsDBNull(ordinal))
						{
							value = reader.GetDouble(ordinal);
						}
					}
				}
				catch
				{
					if (!warned)
					{
						warned = true;
						repeat = true;
						// The row is abandoned partway without advancing rowCount, so values
						// already stored for earlier columns are written again when the row is
						// repeated.
						throw new LoaderException("Unable to read value of " + c.name + " in " + (rowCount + 1) + "-th row. Similar values will be treated as unknown.");
					}
				}
				if (c.result)
				{
					_result[rowCount] = value;
				}
				else if (!c.ignore)
				{
					_table[rowCount, o] = value;
					_names[o] = c.name;
					o++;
				}
			}
			rowCount++;
			return true;
		}

		public Int32 GetProgress()
		{
			// Whole-number percentage of the counted rows. For example, 37 rows of 200 gives 3700
			// / 200 = 18.
			return (rowCount * 100) / objects;
		}

		public void FinishLoading()
		{
			if (reader != null)
			{
				reader.Close();
				reader = null;
			}
		}

		public void Close()
		{
			FinishLoading();
			if (connection != null)
			{
				connection.Close();
				connection = null;
			}
		}
	}

	/// <summary>
	/// One worksheet column and the choices for it: whether it is the class column and whether it
	/// is skipped.
	/// </summary>
	public class LoaderColumn
	{
		public String name;
		public Boolean result;
		public Boolean ignore;
	}

	public class LoaderRow
	{
		public Nullable<Double>[] values;
		public Nullable<Double> result;
	}

	public class LoaderException : Exception
	{
		public LoaderException(String msg)
			: base(msg) { }
	}
}
