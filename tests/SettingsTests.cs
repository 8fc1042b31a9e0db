/*
 * Saves a SettingManager holding a bool container, a text setting and a number setting, loads the
 * file into fresh settings bound to new boxes, and checks that a setting absent from the file
 * keeps its default. A second test checks that the number setting rejects text that is not a whole
 * number and that a file lacking the Settings section throws.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using GARNEVIA.Settings;
using Xunit;

namespace CCPVisual.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Lets the test raise Validating directly; a handler that sets Cancel rejects the text.
        /// </summary>
        private class Box : TextBox
        {
            public bool Validate(string text)
            {
                Text = text;
                var e = new CancelEventArgs();
                OnValidating(e);
                return !e.Cancel;
            }
        }

        [Fact]
        public void SaveThenLoadBringsBackEverySetting()
        {
            string file = Path.GetTempFileName();
            try
            {
                var saved = new SettingManager();
                var flag = new BoolRefSetting("Flag");
                flag.Assign(new Container<bool>(true));
                saved.Add(flag);
                var name = new StringTextSetting("Name", "");
                name.Assign(new TextBox());
                // The saved value is alpha; the loaded default beta must be replaced by it.
                name.value = "alpha";
                saved.Add(name);
                var count = new IntTextSetting("Count", 42);
                count.Assign(new TextBox());
                saved.Add(count);
                saved.Save(file);

                var loaded = new SettingManager();
                var flag2 = new Container<bool>(false);
                loaded.Add(new BoolRefSetting("Flag"));
                (loaded["Flag"] as BoolRefSetting).Assign(flag2);
                var nameBox = new TextBox();
                loaded.Add(new StringTextSetting("Name", "beta"));
                (loaded["Name"] as StringTextSetting).Assign(nameBox);
                var countBox = new TextBox();
                loaded.Add(new IntTextSetting("Count", 0));
                (loaded["Count"] as IntTextSetting).Assign(countBox);
                // Not in the file, so Load leaves its default kept.
                loaded.Add(new StringTextSetting("Missing", "kept"));
                loaded.Load(file);

                Assert.True(flag2.value);
                Assert.Equal("alpha", nameBox.Text);
                // Loading writes the value into the bound box as text, and into the number
                // setting's value too.
                Assert.Equal("42", countBox.Text);
                Assert.Equal(42, (loaded["Count"] as IntTextSetting).value);
                Assert.Equal("kept", (loaded["Missing"] as StringTextSetting).value);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RejectsBadNumbersAndFilesWithoutSettings()
        {
            var count = new IntTextSetting("Count", 7);
            var box = new Box();
            count.Assign(box);
            // A rejected text leaves the previous value 7 in place.
            Assert.False(box.Validate("12a"));
            Assert.Equal(7, count.value);
            Assert.True(box.Validate("12"));
            Assert.Equal(12, count.value);

            string file = Path.GetTempFileName();
            try
            {
                // Well-formed XML with no Settings section throws a plain Exception.
                File.WriteAllText(file, "<Other/>");
                Assert.StartsWith("Missing <Settings> section", Assert.Throws<Exception>(() => new SettingManager().Load(file)).Message);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
