using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace TorviRel
{
    /// <summary>Safety notice with privacy and disclaimer details, optionally requiring acknowledgement.</summary>
    internal sealed class SafetyNoticeForm : Form
    {
        /// <summary>
        /// The blank lines use CRLF pairs because a multiline TextBox breaks lines only on "\r\n".
        /// </summary>
        internal const string SafetyText = "ONLY ACCEPT SUPPORT FROM PEOPLE YOU KNOW AND TRUST\r\n\r\nBefore allowing remote access, confirm the support person's name, organization and reason for connecting. If the contact was unexpected, end the call and verify the request using an official phone number or website.\r\n\r\nDo not accept access from anyone claiming that your bank account, card, refund, tax, police case or computer is at immediate risk. Never share passwords, PINs, OTPs, card details or banking credentials. A legitimate support person should not ask you to move money or hide the session from someone you trust.\r\n\r\nIf you become uncertain, disconnect immediately.";
        internal const string DisclaimerText = "TorviRel is a remote-support tool. An approved operator may be able to view or control the desktop and, when the relevant features are used, transfer clipboard text or files. TorviRel does not independently verify the identity or intentions of a person who contacts you. You must confirm that the person and organization are authorized before accepting access.\r\n\r\nUse this software only for lawful, authorized support. Remote access can expose confidential information and can change or remove data. Your organization and support provider remain responsible for consent, access policy, session activity and protection of transferred information.";

        /// <summary>
        /// With requireAcknowledgement set, OK is returned only through Continue after the box is
        /// ticked, and Exit or Escape returns Cancel. Without it, Close returns OK. Closing from
        /// the title bar returns Cancel in either mode.
        /// </summary>
        internal SafetyNoticeForm(bool requireAcknowledgement)
        {
            Text = "TorviRel - Safety notice"; Font = new Font("Segoe UI", 9.5f);
            BackColor = Color.FromArgb(247, 249, 252); ForeColor = Color.FromArgb(32, 39, 48);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(680, 570); MinimumSize = new Size(640, 530);
            // In acknowledgement mode the dialog centres on the screen rather than on its owner.
            FormBorderStyle = FormBorderStyle.FixedDialog; StartPosition = requireAcknowledgement ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
            MaximizeBox = false; MinimizeBox = false; ShowInTaskbar = false;
            Icon = Icon.ExtractAssociatedIcon(Assembly.GetExecutingAssembly().Location) ?? SystemIcons.Application;

            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(24, 20, 24, 18), ColumnCount = 1, RowCount = 4 };
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 98f));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            // This row collapses to zero height when no acknowledgement is needed, so the hidden
            // checkbox takes no space.
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, requireAcknowledgement ? 54f : 0f));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 46f));

            TableLayoutPanel header = new TableLayoutPanel
            {
                Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 1, BackColor = Color.White, Padding = new Padding(8)
            };
            // A fixed 76 px column holds the warning icon, and the text column takes the remaining
            // width.
            header.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 76f));
            header.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            header.Controls.Add(new PictureBox
            {
                Dock = DockStyle.Fill,
                SizeMode = PictureBoxSizeMode.CenterImage,
                Image = SystemIcons.Warning.ToBitmap()
            }, 0, 0);
            TableLayoutPanel textHeader = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 2 };
            // The 58/42 split works with BottomLeft and TopLeft alignment to keep the title and
            // subtitle close together near the split line.
            textHeader.RowStyles.Add(new RowStyle(SizeType.Percent, 58f));
            textHeader.RowStyles.Add(new RowStyle(SizeType.Percent, 42f));
            textHeader.Controls.Add(new Label
            {
                Text = "Protect yourself from remote-access scams", Dock = DockStyle.Fill,
                Font = new Font("Segoe UI Semibold", 17f, FontStyle.Bold), ForeColor = Color.FromArgb(176, 45, 45),
                TextAlign = ContentAlignment.BottomLeft
            }, 0, 0);
            textHeader.Controls.Add(new Label
            {
                Text = "Pause and verify who is asking to connect before you continue.", Dock = DockStyle.Fill,
                ForeColor = Color.FromArgb(93, 104, 116), TextAlign = ContentAlignment.TopLeft
            }, 0, 1);
            header.Controls.Add(textHeader, 1, 0);
            layout.Controls.Add(header, 0, 0);

            // TabControl.Padding is a Point giving horizontal and vertical padding around each tab
            // caption. It is not a Padding value.
            TabControl tabs = new TabControl { Dock = DockStyle.Fill, Padding = new Point(14, 6), Margin = new Padding(0, 12, 0, 8) };
            tabs.TabPages.Add(TextPage("Safety", SafetyText, Color.FromArgb(255, 250, 235)));
            tabs.TabPages.Add(TextPage("Privacy", AboutForm.PrivacyNote, Color.White));
            tabs.TabPages.Add(TextPage("Disclaimer", DisclaimerText, Color.White));
            layout.Controls.Add(tabs, 0, 1);

            CheckBox acknowledgement = new CheckBox
            {
                Text = "I will accept connections only from an authorized and trusted support person.", Dock = DockStyle.Fill,
                AutoSize = false, Font = new Font("Segoe UI Semibold", 9.5f, FontStyle.Bold),
                Visible = requireAcknowledgement
            };
            layout.Controls.Add(acknowledgement, 0, 2);

            // Column 0 is a 100% spacer that pushes the buttons right. In acknowledgement mode the
            // layout is Exit 110, gap 12 and Continue 190; otherwise it is Close 110.
            TableLayoutPanel buttons = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = requireAcknowledgement ? 4 : 2, RowCount = 1 };
            buttons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            if (requireAcknowledgement)
            {
                buttons.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110f));
                buttons.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 12f));
                buttons.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 190f));
                Button exit = SecondaryButton("Exit"); exit.DialogResult = DialogResult.Cancel;
                // Continue starts disabled, so OK cannot be produced until the checkbox is ticked.
                Button cont = PrimaryButton("I understand - Continue"); cont.Enabled = false; cont.DialogResult = DialogResult.OK;
                // Unticking the box disables Continue again.
                acknowledgement.CheckedChanged += delegate { cont.Enabled = acknowledgement.Checked; };
                buttons.Controls.Add(exit, 1, 0); buttons.Controls.Add(cont, 3, 0);
                AcceptButton = cont; CancelButton = exit;
            }
            else
            {
                buttons.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110f));
                Button close = SecondaryButton("Close"); close.DialogResult = DialogResult.OK;
                buttons.Controls.Add(close, 1, 0); AcceptButton = close; CancelButton = close;
            }
            layout.Controls.Add(buttons, 0, 3);
            Controls.Add(layout);
        }
        private static TabPage TextPage(string title, string text, Color background)
        {
            // A read-only, borderless TextBox scrolls long text vertically. Its BackColor is set
            // explicitly because a read-only TextBox otherwise uses the system control colour.
            // TabStop is false so focus stays off it.
            return new TabPage(title) { BackColor = background, Padding = new Padding(14), Controls = { new TextBox
            {
                Text = text, Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, BorderStyle = BorderStyle.None,
                BackColor = background, ForeColor = Color.FromArgb(32, 39, 48), ScrollBars = ScrollBars.Vertical, TabStop = false
            } } };
        }
        private static Button PrimaryButton(string text)
        {
            // UseVisualStyleBackColor must be false for the custom flat BackColor to show.
            return new Button
            {
                Text = text, Dock = DockStyle.Fill, FlatStyle = FlatStyle.Flat, BackColor = Color.FromArgb(13, 133, 97),
                ForeColor = Color.White, UseVisualStyleBackColor = false, FlatAppearance = { BorderSize = 0 }
            };
        }
        private static Button SecondaryButton(string text)
        {
            return new Button
            {
                Text = text, Dock = DockStyle.Fill, FlatStyle = FlatStyle.Flat, BackColor = Color.White,
                ForeColor = Color.FromArgb(32, 39, 48), UseVisualStyleBackColor = false, FlatAppearance = { BorderSize = 1, BorderColor = Color.FromArgb(190, 198, 208) }
            };
        }
    }
}
