/*
 * Exercises Loader through the Sheet helper on the test workbook, checks its messages for a
 * refused file and a text cell, drives the column dialog's grid, and saves and reloads a session
 * through a SettingManager filled as Session fills it. The assembly attribute makes xUnit run the
 * test classes in this assembly one after another rather than side by side.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using GARNEVIA.Forms;
using GARNEVIA.Settings;
using GARNEVIA.Settings.Special;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CCPVisual.Tests
{
    public class LoaderTests
    {
        [Fact]
        public void LoadsSheetWithClassFirstAndIgnoredColumnLeftOut()
        {
            // Column Note is ignored, so it counts neither as a feature nor as the class.
            var sheet = new Sheet("training.xls", "Training", "Note");

            Assert.Equal(new List<string> { "Training", "Text value" }, sheet.tables);
            Assert.True(sheet.columns[0].result);
            Assert.Equal(30, sheet.objects);
            Assert.Equal(4, sheet.features);
            // With Class as the class and Note ignored, the four features are Plus, Double, Noise
            // and Minus, so index 2 is Noise, the column after the skipped Note.
            Assert.Equal(new[] { "Plus", "Double", "Noise", "Minus" },
                new[] { sheet.GetColumnName(0), sheet.GetColumnName(1), sheet.GetColumnName(2), sheet.GetColumnName(3) });
            Assert.Equal(7, sheet.result[0]);
            Assert.Equal(new double?[] { 6.41, 14.79, 9.96, -6.46 },
                new[] { sheet.table[0, 0], sheet.table[0, 1], sheet.table[0, 2], sheet.table[0, 3] });
            // Row 4 has null for Plus yet a value for Double, and no warning was raised, so a
            // blank cell is not an error.
            Assert.Null(sheet.table[4, 0]);
            Assert.Equal(5.39, sheet.table[4, 1]);
            Assert.Empty(sheet.warnings);

            // Ticking Class on an ignored column moves the class there and takes it back in.
            var dialog = new ColumnsPreparationDialog(sheet.columns);
            // Find with true searches nested controls as well; the asserts then read sheet.columns
            // itself, so the grid edits reach those same LoaderColumn objects without the dialog
            // being closed.
            var grid = (DataGridView)dialog.Controls.Find("dgvColumns", true)[0];
            grid.Rows[1].Cells[2].Value = true;
            grid.Rows[1].Cells[1].Value = true;
            Assert.False(sheet.columns[0].result);
            Assert.True(sheet.columns[1].result);
            Assert.False(sheet.columns[1].ignore);
        }

        [Fact]
        public void RefusesWrongTypeAndMissingFileAndWarnsOnceOnText()
        {
            var loader = new Loader();
            // Assert.Throws needs the exact type Exception; the upper-case extension is refused,
            // so the type check tells case apart.
            Assert.StartsWith("Wrong file type", Assert.Throws<Exception>(() => loader.Open(Sheet.Path("training.XLS"))).Message);
            Assert.StartsWith("Unable to open file", Assert.Throws<Exception>(() => loader.Open(Sheet.Path("missing.xls"))).Message);

            var sheet = new Sheet("training.xls", "Text value");
            Assert.Single(sheet.warnings);
            // The row number counts data rows from 1: the text cell is table[1,0], the second data
            // row.
            Assert.StartsWith("Unable to read value of Plus in 2-th row", sheet.warnings[0]);
            // The text cell becomes null and loading goes on; row 3 is null too but adds no
            // warning.
            Assert.Equal(new double?[] { 1.5, null, 3.5, null }, new[] { sheet.table[0, 0], sheet.table[1, 0], sheet.table[2, 0], sheet.table[3, 0] });
            Assert.Equal(-4.5, sheet.table[3, 1]);
        }

        [Fact]
        public void SessionIsSavedAndRestored()
        {
            // Restore finishes on this thread's message loop, which no test pumps, so its report
            // box never shows; what Restore sets before the worker starts is checked.
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            string file = System.IO.Path.GetTempFileName();
            try
            {
                var columns = new Sheet("training.xls", "Training", "Note").columns;
                var display = new LoaderDisplay();
                display.Restore(Sheet.Path("training.xls"), "Training", columns);
                var trainer = new Trainer();
                trainer.coefficients = new[] { 0.25, 0.75, 0, 0 };
                // A file saved where the decimal separator is a comma reads the same elsewhere.
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                // de-DE writes 0.25 as 0,25, so saving under it and loading under the restored
                // culture checks that the file does not follow the culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    Session(display, trainer, new Container<bool>(true)).Save(file);
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = culture;
                }

                var display2 = new LoaderDisplay();
                var trainer2 = new Trainer();
                var trained2 = new Container<bool>();
                Session(display2, trainer2, trained2).Load(file);

                Assert.Equal(new[] { 0.25, 0.75, 0, 0 }, trainer2.coefficients);
                Assert.True(trained2.value);
                Assert.Equal(Sheet.Path("training.xls"), display2.filename);
                Assert.Equal("Training", display2.tablename);
                // The restored columns keep sheet order, the class flag and the ignored Note.
                Assert.Equal(new[] { "Class:result", "Plus", "Double", "Note:ignore", "Noise", "Minus" },
                    display2.columns.ConvertAll(c => c.name + (c.result ? ":result" : "") + (c.ignore ? ":ignore" : "")));
                Assert.Equal(30, display2.objects);
                Assert.Equal(4, display2.features);
            }
            finally
            {
                // Puts back the thread's earlier context and removes the temporary file whether
                // the asserts pass or not.
                SynchronizationContext.SetSynchronizationContext(previous);
                System.IO.File.Delete(file);
            }
        }

        /// <summary>
        /// The settings registered as fMain registers them, less the forecasting sheet.
        /// </summary>
        private static SettingManager Session(LoaderDisplay display, ITrainer trainer, Container<bool> trained)
        {
            // Settings are looked up by name, so these three names pair what Save writes with what
            // Load reads.
            var settings = new SettingManager();
            settings.Add(new LoaderSetting("Training"));
            (settings["Training"] as LoaderSetting).Assign(display);
            settings.Add(new CCPSetting("Trainer"));
            (settings["Trainer"] as CCPSetting).Assign(trainer);
            settings.Add(new BoolRefSetting("Trained"));
            (settings["Trained"] as BoolRefSetting).Assign(trained);
            return settings;
        }
    }
}
