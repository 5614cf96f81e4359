using System;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace TorviRel
{
    /// <summary>Main window: connection status, the safety notice and About, and the operator's remote-open requests.</summary>
    internal sealed class MainForm : Form
    {
        private readonly string supportService;
        private readonly TcpClient connection = new TcpClient();
        private readonly Label status;

        /// <summary>supportService is the "host:port" of the support service.</summary>
        internal MainForm(string supportService)
        {
            this.supportService = supportService;
            Text = "TorviRel Client"; Font = new Font("Segoe UI", 9f); BackColor = Color.White;
            AutoScaleMode = AutoScaleMode.Dpi; ClientSize = new Size(480, 130);
            FormBorderStyle = FormBorderStyle.FixedSingle; StartPosition = FormStartPosition.CenterScreen; MaximizeBox = false;
            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(16), ColumnCount = 1, RowCount = 2 };
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 42f));
            status = new Label { Text = "Connecting to the support service at " + supportService + "...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
            layout.Controls.Add(status, 0, 0);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            Button about = new Button { Text = "About", Size = new Size(110, 30) };
            about.Click += delegate { using (AboutForm form = new AboutForm()) form.ShowDialog(this); };
            Button notice = new Button { Text = "Safety notice", Size = new Size(110, 30) };
            notice.Click += delegate { using (SafetyNoticeForm form = new SafetyNoticeForm(false)) form.ShowDialog(this); };
            buttons.Controls.Add(about); buttons.Controls.Add(notice); layout.Controls.Add(buttons, 0, 1); Controls.Add(layout);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            new Thread(Connect) { IsBackground = true }.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The client is connected only while this window is open.
            connection.Close();
            base.OnFormClosed(e);
        }

        /// <summary>Holds the connection, answering each request line with the reply from HandleRequest.</summary>
        private void Connect()
        {
            string reason = "the service closed the connection";
            try
            {
                string[] address = supportService.Split(':');
                connection.Connect(address[0], int.Parse(address[1]));
                StreamReader reader = new StreamReader(connection.GetStream());
                StreamWriter writer = new StreamWriter(connection.GetStream()) { AutoFlush = true };
                ShowStatus("Connected to the support service at " + supportService + ".");
                string request;
                while ((request = reader.ReadLine()) != null)
                {
                    writer.WriteLine((string)Invoke(new Func<string>(() => HandleRequest(request))));
                }
            }
            catch (Exception exception) { reason = exception.Message; }
            ShowStatus("Not connected to the support service at " + supportService + ": " + reason + ".");
        }

        private void ShowStatus(string text)
        {
            // The window may already be closed when the connection ends.
            try { Invoke(new Action(() => status.Text = text)); } catch (InvalidOperationException) { }
        }

        /// <summary>
        /// Runs on the UI thread. The first word is the kind and the rest after one space the
        /// target; returns "opened", "denied" or "error: " with the message.
        /// </summary>
        private string HandleRequest(string request)
        {
            int space = request.IndexOf(' ');
            string kind = space < 0 ? request : request.Substring(0, space), target, description, error;
            if (!RemoteOpen.TryNormalize(kind, space < 0 ? string.Empty : request.Substring(space + 1), out target, out description, out error))
            {
                return "error: " + error;
            }
            using (RemoteOpenConsentForm consent = new RemoteOpenConsentForm(kind, description))
            {
                if (consent.ShowDialog(this) != DialogResult.OK) return "denied";
            }
            try { RemoteOpen.Launch(kind, target); return "opened"; }
            catch (Exception exception) { return "error: " + exception.Message; }
        }
    }
}
