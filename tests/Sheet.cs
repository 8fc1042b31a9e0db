/*
 * Loads one sheet of the test workbook through Loader and keeps what it reports, so tests can read
 * the table, class vector, columns and per-line warnings after the constructor. Counting happens
 * on a first connection and parsing on a second, with SetDimensions sized from that count in
 * between.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GARNEVIA.Forms;

namespace CCPVisual.Tests
{
    /// <summary>
    /// A sheet of tests/data loaded through Loader in the order LoaderDisplay drives it: open, list
    /// the tables, take the columns, count, close, then load on a fresh connection.
    /// </summary>
    class Sheet : ISample
    {
        public static string Path(string file)
        {
            // Data files sit in a data folder beside the test assembly.
            return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", file);
        }

        private Loader loader = new Loader();
        private List<LoaderColumn> _columns;
        private string _filename, _tablename;
        public List<string> tables;
        public List<string> warnings = new List<string>();

        public Sheet(string file, string table, params string[] ignored)
        {
            _filename = Path(file);
            _tablename = table;
            loader.Open(_filename);
            tables = loader.GetTables();
            _columns = loader.GetColumns(table);
            int features = 0;
            foreach (LoaderColumn c in _columns)
            {
                // Columns are ignored by exact name; the class column is not counted as a feature.
                c.ignore = Array.IndexOf(ignored, c.name) >= 0;
                if (!c.ignore && !c.result)
                    features++;
            }
            int objects = loader.GetCount(table);
            loader.Close();

            loader.SetDimensions(objects, features);
            loader.Open(_filename);
            loader.StartLoading(table);
            while (true)
            {
                try
                {
                    // A LoaderException is kept as a warning and parsing goes on; the loop ends
                    // only when ParseLine returns false.
                    if (!loader.ParseLine(_columns))
                        break;
                }
                catch (LoaderException ex)
                {
                    warnings.Add(ex.Message);
                }
            }
            loader.Close();
        }

        /// <summary>
        /// These read straight through to the loader, so they show its state after the last Close.
        /// </summary>
        public double?[,] table { get { return loader.table; } }
        public double?[] result { get { return loader.result; } }
        public string filename { get { return _filename; } }
        public string tablename { get { return _tablename; } }
        public List<LoaderColumn> columns { get { return _columns; } }
        public int features { get { return loader.features; } }
        public int objects { get { return loader.objects; } }
        public string GetColumnName(int i) { return loader.ColumnName(i); }
    }
}
