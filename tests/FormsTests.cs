using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// The forms share one X display under Mono, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorviRel
{
    public class FormsTests
    {
        /// <summary>Every control of type T under root, at any depth.</summary>
        internal static IEnumerable<T> All<T>(Control root) where T : Control
        {
            return root.Controls.Cast<Control>().SelectMany(c => (c is T ? new[] { (T)c } : new T[0]).Concat(All<T>(c)));
        }

        [Fact]
        public void ContinueIsOfferedOnlyWhileTheBoxIsTicked()
        {
            using (SafetyNoticeForm notice = new SafetyNoticeForm(true))
            {
                Button cont = (Button)notice.AcceptButton, exit = (Button)notice.CancelButton;
                CheckBox box = All<CheckBox>(notice).Single();
                Assert.Equal("Exit", exit.Text);
                Assert.Equal(DialogResult.Cancel, exit.DialogResult);
                Assert.Equal(DialogResult.OK, cont.DialogResult);
                Assert.False(cont.Enabled);
                box.Checked = true;
                Assert.True(cont.Enabled);
                box.Checked = false;
                Assert.False(cont.Enabled);
            }
            using (SafetyNoticeForm notice = new SafetyNoticeForm(false))
            {
                Button close = (Button)notice.AcceptButton;
                Assert.Same(close, notice.CancelButton);
                Assert.Equal("Close", close.Text);
                Assert.Equal(DialogResult.OK, close.DialogResult);
                Assert.Equal(new[] { "Safety", "Privacy", "Disclaimer" }, All<TabPage>(notice).Select(p => p.Text));
            }
        }

        [Fact]
        public void AboutShowsVersionAndWhetherTheUpdaterSitsBesideTheProgram()
        {
            string updater = Path.Combine(Application.StartupPath, "EltavikUpdater.exe");
            File.Delete(updater);
            Assert.Contains("Automatic update checks: Unavailable (update component is missing)", AboutLines());
            Assert.Contains("Version 4.1.0.0", AboutLines());
            File.WriteAllText(updater, string.Empty);
            try { Assert.Contains("Automatic update checks: Enabled (startup and every six hours)", AboutLines()); }
            finally { File.Delete(updater); }
        }

        private static string[] AboutLines()
        {
            using (AboutForm about = new AboutForm()) return All<Label>(about).Select(l => l.Text).ToArray();
        }
    }
}
