using System;
using System.Configuration;
using System.Windows.Forms;

namespace TorviRel
{
    /// <summary>Starts the client: the safety notice first, then the main window.</summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            // Any result but OK (Exit, Escape or the title bar) ends the program before it connects.
            using (SafetyNoticeForm notice = new SafetyNoticeForm(true))
            {
                if (notice.ShowDialog() != DialogResult.OK) return;
            }
            Application.Run(new MainForm(ConfigurationManager.AppSettings["SupportService"]));
        }
    }
}
