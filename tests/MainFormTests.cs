using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TorviRel
{
    /// <summary>The main window on a UI thread of its own, as Program runs it, connected to a listener of the test's.</summary>
    public sealed class MainFormTests : IDisposable
    {
        private readonly TcpListener service = new TcpListener(IPAddress.Loopback, 0);
        private readonly MainForm window;
        private readonly StreamReader fromClient;
        private readonly StreamWriter toClient;

        public MainFormTests()
        {
            service.Start();
            window = new MainForm("localhost:" + ((IPEndPoint)service.LocalEndpoint).Port);
            new Thread(() => Application.Run(window)) { IsBackground = true }.Start();
            var accept = service.AcceptTcpClientAsync();
            Assert.True(accept.Wait(10000), "the main window did not connect");
            accept.Result.ReceiveTimeout = 10000;
            fromClient = new StreamReader(accept.Result.GetStream());
            toClient = new StreamWriter(accept.Result.GetStream()) { AutoFlush = true };
        }

        public void Dispose()
        {
            window.Invoke(new Action(window.Close));
            service.Stop();
        }

        /// <summary>Waits for a dialog of type T, presses one of its buttons and returns what the dialog showed.</summary>
        private string[] Answer<T>(Func<T, IButtonControl> button) where T : Form
        {
            Stopwatch waited = Stopwatch.StartNew();
            T dialog = null;
            while (dialog == null && waited.ElapsedMilliseconds < 10000)
            {
                Thread.Sleep(50);
                dialog = (T)window.Invoke(new Func<T>(() => Application.OpenForms.OfType<T>().FirstOrDefault()));
            }
            Assert.NotNull(dialog);
            Assert.Same(window, dialog.Owner);
            return (string[])window.Invoke(new Func<string[]>(() =>
            {
                string[] shown = FormsTests.All<Control>(dialog).Select(c => c.Text).ToArray();
                button(dialog).PerformClick();
                return shown;
            }));
        }

        private void Click(string button)
        {
            window.BeginInvoke(new Action(() => FormsTests.All<Button>(window).Single(b => b.Text == button).PerformClick()));
        }

        [Fact]
        public void SafetyNoticeAndAboutOpenFromTheMainWindow()
        {
            Click("Safety notice");
            Assert.Contains("Close", Answer<SafetyNoticeForm>(f => f.AcceptButton));
            Click("About");
            Assert.Contains("TorviRel Client", Answer<AboutForm>(f => f.CancelButton));
        }

        [Fact]
        public void OperatorRequestsAreCheckedPutToThePersonLaunchedAndAnswered()
        {
            toClient.WriteLine("url ftp://example.com/");
            Assert.Equal("error: Only an HTTP or HTTPS website address can be opened.", fromClient.ReadLine());

            toClient.WriteLine("url https://example.com/a b");
            string[] shown = Answer<RemoteOpenConsentForm>(f => f.CancelButton);
            Assert.Contains("Open this website?", shown);
            Assert.Contains("https://example.com/a%20b", shown);
            Assert.Equal("denied", fromClient.ReadLine());

            // A script named like an application records the folder it was started in.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            string tool = Path.Combine(folder, "tool.exe"), started = Path.Combine(folder, "started");
            File.WriteAllText(tool, "#!/bin/sh\npwd > started\n");
            Process.Start("chmod", "+x " + tool).WaitForExit();
            toClient.WriteLine("app " + tool);
            shown = Answer<RemoteOpenConsentForm>(f => f.AcceptButton);
            Assert.Contains("Open this application?", shown);
            Assert.Contains("tool.exe", shown);
            Assert.Equal("opened", fromClient.ReadLine());
            for (int i = 0; i < 100 && !File.Exists(started); i++) Thread.Sleep(100);
            Assert.Equal(folder, File.ReadAllText(started).Trim());
        }
    }
}
