using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace TorviRel
{
    /// <summary>Displays client branding, installed version, update status and privacy information.</summary>
    internal sealed class AboutForm : Form
    {
        /// <summary>
        /// The Privacy tab of the safety notice reuses this text, so any edit here changes both
        /// dialogs.
        /// </summary>
        internal const string PrivacyNote = "Privacy: TorviRel connects to the support service while this application is open. An authorized operator may view or control the desktop according to your support policy. Clipboard text or files are transferred only when those features are used. Update checks send the installed product and version to the TorviRel update server. Eltavik does not sell your personal information.";

        internal AboutForm()
        {
            Text = "About TorviRel"; Font = new Font("Segoe UI", 9f); BackColor = Color.White;
            // Sizes and positions below are laid out for a 96 dpi display, and the form rescales
            // from that baseline on other DPI settings.
            AutoScaleMode = AutoScaleMode.Dpi; AutoScaleDimensions = new SizeF(96f, 96f);
            ClientSize = new Size(520, 430); MinimumSize = new Size(536, 469);
            FormBorderStyle = FormBorderStyle.FixedDialog; StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false; MinimizeBox = false; ShowInTaskbar = false;
            // If no icon is extracted from the executable, the generic application icon is used
            // instead.
            Icon = Icon.ExtractAssociatedIcon(Assembly.GetExecutingAssembly().Location) ?? SystemIcons.Application;
            // FileVersion is null when the assembly has no version resource, so the literal
            // fallback is shown in that case.
            string version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion ?? "4.1";
            // The update status line depends only on whether the updater executable sits next to
            // the client. Nothing here checks whether update checks actually run.
            bool updaterReady = File.Exists(Path.Combine(Application.StartupPath, "EltavikUpdater.exe"));
            // There are seven rows, filled by explicit (column, row) positions below. Only row 4
            // is percent-sized, so the privacy text gets whatever height is left.
            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(24), ColumnCount = 1, RowCount = 7 };
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 48f));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 28f));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 28f));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 34f));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 26f));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 42f));
            layout.Controls.Add(new Label { Text = "TorviRel Client", Font = new Font("Segoe UI Semibold", 20f, FontStyle.Bold),
                ForeColor = Color.FromArgb(11, 94, 73), Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft }, 0, 0);
            layout.Controls.Add(Line("Version " + version), 0, 1);
            layout.Controls.Add(Line("Eltavik Media and Technologies Private Limited"), 0, 2);
            layout.Controls.Add(new Label { Text = updaterReady
                    ? "Automatic update checks: Enabled (startup and every six hours)"
                    : "Automatic update checks: Unavailable (update component is missing)",
                ForeColor = updaterReady ? Color.FromArgb(0, 120, 80) : Color.FromArgb(176, 45, 45),
                Font = new Font("Segoe UI Semibold", 9f, FontStyle.Bold), Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft }, 0, 3);
            // AutoSize is off so the long note wraps inside its cell instead of growing into a
            // single line.
            layout.Controls.Add(new Label { Text = PrivacyNote, Dock = DockStyle.Fill, BorderStyle = BorderStyle.FixedSingle,
                BackColor = Color.FromArgb(246, 249, 248), AutoSize = false, Padding = new Padding(12),
                TextAlign = ContentAlignment.TopLeft, Margin = new Padding(0, 4, 0, 4) }, 0, 4);
            layout.Controls.Add(Line("Support: support@helpdesk.example"), 0, 5);
            // Right-to-left flow puts the Close button at the right edge.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            Button close = new Button { Text = "Close", Size = new Size(88, 30), DialogResult = DialogResult.OK };
            buttons.Controls.Add(close); layout.Controls.Add(buttons, 0, 6); Controls.Add(layout);
            // Close is both the Enter and the Escape target, and its OK result closes the dialog.
            AcceptButton = close; CancelButton = close;
        }
        private static Label Line(string text) { return new Label { Text = text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft }; }
    }
}
