/*
 * The library's windows under Xvfb: the environment picker that SQLQuery shows, and the browser
 * window that WebApp opens.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace IWebClient.Tests
{
    /// <summary>
    /// Exercises the library's windows on the test thread's message loop. WithPicker starts a timer
    /// before create runs, so when the SQLQuery constructor shows the IWebServers picker modally,
    /// the timer fires inside that loop, fills the picker and closes it. The tests then check the
    /// chosen environment and the saved default, and that WebApp shows its browser form, shows it
    /// again after a second navigation and, when modal, disables its owner.
    /// </summary>
    public class WindowTests : StandInTest
    {
        /// <summary>
        /// Runs create while a timer, from inside the picker's modal loop, picks env, sets the box
        /// and presses OK or Cancel.
        /// </summary>
        private static T WithPicker<T>(string env, bool keepAsDefault, bool ok, Func<T> create)
        {
            // A Windows Forms timer ticks through the message loop, so it keeps firing inside the
            // modal loop that create enters.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                IWebServers picker = Application.OpenForms.OfType<IWebServers>().FirstOrDefault();
                // Ticks that come before the picker is shown return early, and polling goes on.
                if (picker == null || !picker.Visible) return;
                // The timer stops before acting, so the picker is filled and clicked at most once.
                timer.Stop();
                Find<ListBox>(picker, "environmentList").SelectedItem = env;
                Find<CheckBox>(picker, "defaultCheckBox").Checked = keepAsDefault;
                // The click ends the picker's modal loop, which lets create return.
                Find<Button>(picker, ok ? "okButton" : "cancelButton").PerformClick();
            };
            timer.Start();
            try
            {
                return create();
            }
            finally
            {
                timer.Dispose();
            }
        }

        [Theory]
        [InlineData(false, "Local")]
        [InlineData(true, "Training")]
        public void PickerChoosesTheEnvironment(bool keepAsDefault, string defaultAfter)
        {
            SQLQuery query = WithPicker("Training", keepAsDefault, true, () => new SQLQuery(AppID, false));

            Assert.Equal("Training", query.Environment);
            Assert.Equal("Cedar Ridge", query.GetStringValue("SELECT name FROM forests ORDER BY forest_id"));
            // No timer runs now, so the one-argument constructor has to read the saved default
            // without a picker: Training only when the box was checked, otherwise the Local
            // default stays.
            Assert.Equal(defaultAfter, new SQLQuery(AppID).Environment);
        }

        [Fact]
        public void PickerCancelLeavesNoEnvironment()
        {
            SQLQuery query = WithPicker("Training", true, false, () => new SQLQuery(AppID, false));

            Assert.Null(query.Environment);
            // Cancel saves nothing, even though the box was checked.
            Assert.Equal("Local", new XmlLib().DefaultEnv);
        }

        [Fact]
        public void WebAppOpensTheBrowserWindow()
        {
            WebApp app = new WebApp(new EAuthLogin(), "http://localhost:" + port + "/");
            try
            {
                ExtendedWebBrowserForm form = Application.OpenForms.OfType<ExtendedWebBrowserForm>().Single(f => f.Visible);
                // .jinit lies under the temporary home because the base class redirected
                // USERPROFILE there.
                Assert.Contains("javaplugin.jre.params=-Xmx32m", File.ReadAllLines(Path.Combine(home, ".jinit", "properties13122")));
                Assert.True(File.Exists(Path.Combine(home, ".jinit", "iwebclient.txt")));

                // a second navigation shows the hidden window again
                form.Hide();
                app.Navigate("http://localhost:" + port + "/training/");
                Assert.True(form.Visible);
            }
            finally
            {
                app.Close();
            }
        }

        [Fact]
        public void ModalWebAppDisablesItsOwnerUntilClosed()
        {
            using (Form owner = new Form())
            {
                owner.Show();
                WebApp app = new WebApp(new EAuthLogin(), "http://localhost:" + port + "/", true, owner);
                try
                {
                    Assert.False(owner.Enabled);
                    Assert.Same(owner, Application.OpenForms.OfType<ExtendedWebBrowserForm>().Single(f => f.Visible).Owner);
                }
                finally
                {
                    app.Close();
                    // Lets the close and the owner's re-enabling be processed before the checks
                    // below.
                    Application.DoEvents();
                }

                Assert.True(owner.Enabled);
                Assert.Empty(Application.OpenForms.OfType<ExtendedWebBrowserForm>());
            }
        }
    }
}
