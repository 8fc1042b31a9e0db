using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CCPVisual.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartWarnsWithoutSettingsThenOpensTheMainWindow()
        {
            // The test host's folder has no setup.xml, so fMain waits on its warning box. It
            // starts on a thread of its own, and the box is answered from here.
            fMain form = null;
            var thread = new Thread(() => form = new fMain()) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Form warning = null;
            for (int i = 0; i < 300 && warning == null; i++)
            {
                Thread.Sleep(100);
                warning = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Warning");
            }
            Assert.NotNull(warning);
            warning.Invoke((Action)(() => warning.Close()));
            Assert.True(thread.Join(10000));

            Assert.Equal("CCP Main Window", form.Text);
            Assert.Equal(new[] { "Training", "Forecasting" },
                form.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().Select(p => p.Text));
            Assert.True(form.Controls.OfType<TextBox>().Single().Multiline);
        }
    }
}
