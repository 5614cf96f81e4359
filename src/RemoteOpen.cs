using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TorviRel
{
    /// <summary>Small helper for validation and launching of the narrow remote-open feature.</summary>
    internal static class RemoteOpen
    {
        /// <summary>
        /// Returns true with target and description set, or false with only error set. The outputs
        /// are never null. kind is "url" or "app" in any case, and other kinds are rejected.
        /// </summary>
        internal static bool TryNormalize(string kind, string requestedTarget, out string target, out string description, out string error)
        {
            target = string.Empty; description = string.Empty; error = string.Empty;
            string value = (requestedTarget ?? string.Empty).Trim();
            // After trimming, input is rejected if it is empty, longer than 2048 characters, or
            // contains CR, LF or NUL.
            if (value.Length == 0 || value.Length > 2048 || value.IndexOfAny(new[] { '\r', '\n', '\0' }) >= 0)
            {
                error = "The requested item is invalid."; return false;
            }
            if (string.Equals(kind, "url", StringComparison.OrdinalIgnoreCase))
            {
                Uri uri;
                if (!Uri.TryCreate(value, UriKind.Absolute, out uri) ||
                    (!string.Equals(uri.Scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase) &&
                     !string.Equals(uri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase)) ||
                    string.IsNullOrWhiteSpace(uri.Host) || !string.IsNullOrEmpty(uri.UserInfo))
                {
                    error = "Only an HTTP or HTTPS website address can be opened."; return false;
                }
                // AbsoluteUri is the escaped canonical form, so the string shown for approval is
                // the same one that gets launched.
                target = uri.AbsoluteUri; description = target; return true;
            }
            if (!string.Equals(kind, "app", StringComparison.OrdinalIgnoreCase))
            {
                error = "The remote open request type is not supported."; return false;
            }

            // Variables are expanded first so the checks below apply to the expanded path, e.g.
            // "%windir%\notepad.exe".
            value = Environment.ExpandEnvironmentVariables(value);
            try
            {
                // GetExtension reads from the last dot, so "notepad.exe -x" yields ".exe -x" and
                // is rejected.
                if (!string.Equals(Path.GetExtension(value), ".exe", StringComparison.OrdinalIgnoreCase))
                {
                    error = "Only Windows application (.exe) files can be opened."; return false;
                }
                // A rooted path is normalised and must exist. A relative value must be a bare file
                // name with no directory parts, and is left to the shell to locate at launch.
                if (Path.IsPathRooted(value))
                {
                    value = Path.GetFullPath(value);
                    if (!File.Exists(value)) { error = "The requested application was not found on this computer."; return false; }
                }
                else if (!string.Equals(Path.GetFileName(value), value, StringComparison.Ordinal) ||
                    value.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    error = "Enter an application name or a complete application path without command-line arguments."; return false;
                }
            }
            catch (Exception exception) { error = "The requested application path is invalid: " + exception.Message; return false; }
            // The description shows only the file name, while target keeps the full expanded path.
            target = value; description = Path.GetFileName(value); return true;
        }

        /// <summary>
        /// The target is expected to come from TryNormalize and to have been approved, because it
        /// is not validated again here. Process.Start throws Win32Exception when it cannot start it.
        /// </summary>
        internal static void Launch(string kind, string target)
        {
            // Shell execution lets a URL open in the default browser and a bare .exe name resolve
            // through shell lookup.
            ProcessStartInfo start = new ProcessStartInfo { FileName = target, UseShellExecute = true };
            if (string.Equals(kind, "app", StringComparison.OrdinalIgnoreCase) && Path.IsPathRooted(target))
            {
                // An application given by full path starts in its own folder.
                start.WorkingDirectory = Path.GetDirectoryName(target);
            }
            // A null result is not a failure: the shell handed the item to a program already running,
            // such as an open browser.
            Process.Start(start);
        }
    }

    /// <summary>Explicit local consent prompt for an operator opening an allowed URL or trusted app path.</summary>
    internal sealed class RemoteOpenConsentForm : Form
    {
        /// <summary>
        /// kind only selects the title, and any value other than "url" is worded as an application.
        /// target is displayed exactly as passed.
        /// </summary>
        internal RemoteOpenConsentForm(string kind, string target)
        {
            Text = "Remote open request"; Icon = SystemIcons.Warning; Font = new Font("Segoe UI", 9f); BackColor = Color.White; ForeColor = Color.FromArgb(32, 39, 48);
            StartPosition = FormStartPosition.CenterParent; FormBorderStyle = FormBorderStyle.FixedDialog; MaximizeBox = false; MinimizeBox = false;
            ClientSize = new Size(560, 310);
            Panel header = new Panel { Dock = DockStyle.Top, Height = 74, BackColor = Color.FromArgb(242, 247, 255) };
            PictureBox icon = new PictureBox { Image = SystemIcons.Warning.ToBitmap(), SizeMode = PictureBoxSizeMode.CenterImage, Location = new Point(20, 17), Size = new Size(40, 40) };
            Label title = new Label { AutoSize = true, Location = new Point(72, 15), Font = new Font("Segoe UI Semibold", 15f), ForeColor = Color.FromArgb(24, 100, 214),
                Text = string.Equals(kind, "url", StringComparison.OrdinalIgnoreCase) ? "Open this website?" : "Open this application?" };
            Label subtitle = new Label { AutoSize = true, Location = new Point(74, 45), ForeColor = Color.FromArgb(93, 104, 116), Text = "A remote support operator sent this request." };
            header.Controls.Add(icon); header.Controls.Add(title); header.Controls.Add(subtitle);
            Label warning = new Label { Location = new Point(24, 92), Size = new Size(510, 48), Text = "Approve only if you recognize and trust the operator and expected this action. TorviRel will never ask you to approve an unexpected payment or banking request." };
            Label itemLabel = new Label { AutoSize = true, Location = new Point(24, 151), Text = "Requested item" };
            // A read-only TextBox lets a long target be scrolled and copied instead of being cut
            // off.
            TextBox item = new TextBox { Location = new Point(24, 175), Size = new Size(510, 27), ReadOnly = true, BackColor = Color.FromArgb(247, 249, 252), Text = target, TabStop = false };
            Panel divider = new Panel { Location = new Point(0, 226), Size = new Size(560, 1), BackColor = Color.FromArgb(216, 222, 230) };
            Button deny = new Button { Text = "Deny", DialogResult = DialogResult.Cancel, Location = new Point(334, 251), Size = new Size(96, 36) };
            Button allow = new Button { Text = "Allow once", DialogResult = DialogResult.OK, Location = new Point(438, 251), Size = new Size(96, 36), FlatStyle = FlatStyle.Flat, BackColor = Color.FromArgb(13, 133, 97), ForeColor = Color.White };
            allow.FlatAppearance.BorderSize = 0;
            Controls.AddRange(new Control[] { warning, itemLabel, item, divider, deny, allow, header });
            // Enter approves and Escape denies. Closing from the title bar also returns Cancel.
            AcceptButton = allow; CancelButton = deny;
        }
    }
}
