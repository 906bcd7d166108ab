using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace HospitalSecureInstaller
{
    internal sealed partial class InstallerForm : Form
    {
        private readonly TextBox pathBox;
        private readonly CheckBox startupBox;
        private readonly CheckBox systemPermissionBox;
        private readonly CheckBox desktopShortcutBox;
        private readonly CheckBox protectInstallBox;
        private readonly CheckBox termsBox;
        private readonly Button installButton;
        private readonly Button updateButton;
        private readonly Button browseButton;
        /// <summary>
        /// Builds the whole window in code with fixed pixel positions and no layout panels, so
        /// moving or adding a control means shifting the Location values of everything below it by
        /// hand.
        /// </summary>
        public InstallerForm()
        {
            Text = "Hospital Secure Setup";
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(720, 630);
            // The minimum size equals the starting size because the controls use absolute
            // coordinates; a smaller window would clip the buttons at y=482.
            MinimumSize = new Size(720, 630);
            BackColor = Color.FromArgb(245, 250, 247);
            Font = new Font("Segoe UI", 10F);
            // The window takes the icon embedded in the running executable, and any exception from
            // the extraction is swallowed so the form keeps the default WinForms icon instead of
            // failing to open.
            try { Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath); } catch { }

            Label title = new Label();
            title.Text = "Hospital Secure installeren";
            title.Font = new Font("Segoe UI", 22F, FontStyle.Bold);
            title.ForeColor = Color.FromArgb(10, 86, 53);
            title.Location = new Point(24, 20);
            title.Size = new Size(620, 44);
            Controls.Add(title);

            Label sub = new Label();
            sub.Text = "Kies waar Hospital Secure wordt geplaatst. Gebruikersdata, licentie, rapporten en quarantaine worden veilig opgeslagen in ProgramData.";
            sub.ForeColor = Color.FromArgb(72, 84, 80);
            sub.Location = new Point(28, 74);
            sub.Size = new Size(640, 46);
            Controls.Add(sub);

            Label pathLabel = new Label();
            pathLabel.Text = "Installatiemap";
            pathLabel.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            pathLabel.Location = new Point(28, 132);
            pathLabel.Size = new Size(200, 24);
            Controls.Add(pathLabel);

            pathBox = new TextBox();
            // The box is seeded from DefaultInstallPath, but the user can overwrite it by typing
            // or through Browse, so its text is free-form and is not checked here.
            pathBox.Text = DefaultInstallPath();
            pathBox.Location = new Point(28, 158);
            pathBox.Size = new Size(520, 28);
            Controls.Add(pathBox);

            browseButton = new Button();
            browseButton.Text = "Bladeren";
            browseButton.Location = new Point(560, 156);
            browseButton.Size = new Size(110, 32);
            // The anonymous delegate drops the sender and event arguments and just forwards to
            // Browse; the same pattern wires every button below.
            browseButton.Click += delegate { Browse(); };
            Controls.Add(browseButton);

            startupBox = new CheckBox();
            startupBox.Text = "Hospital Secure automatisch starten met Windows";
            // All four option boxes start checked, so a user who changes nothing gets every option
            // enabled.
            startupBox.Checked = true;
            startupBox.AutoSize = true;
            startupBox.Location = new Point(30, 210);
            Controls.Add(startupBox);

            systemPermissionBox = new CheckBox();
            systemPermissionBox.Text = "Beheerrechten instellen voor systeemscan en beveiligingsmappen";
            systemPermissionBox.Checked = true;
            systemPermissionBox.AutoSize = true;
            systemPermissionBox.Location = new Point(30, 242);
            Controls.Add(systemPermissionBox);

            desktopShortcutBox = new CheckBox();
            desktopShortcutBox.Text = "Snelkoppeling op bureaublad maken";
            desktopShortcutBox.Checked = true;
            desktopShortcutBox.AutoSize = true;
            desktopShortcutBox.Location = new Point(30, 274);
            Controls.Add(desktopShortcutBox);

            protectInstallBox = new CheckBox();
            protectInstallBox.Text = "Installatiemap beschermen: verwijderen alleen via uninstaller";
            protectInstallBox.Checked = true;
            protectInstallBox.AutoSize = true;
            protectInstallBox.Location = new Point(30, 306);
            Controls.Add(protectInstallBox);

            Label info = new Label();
            info.Text = "Let op: Windows vraagt toestemming omdat deze installer Program Files, ProgramData en optioneel Windows opstarttaken beheert.";
            info.ForeColor = Color.FromArgb(98, 104, 102);
            info.Font = new Font("Segoe UI", 9F, FontStyle.Italic);
            info.Location = new Point(31, 338);
            info.Size = new Size(635, 36);
            Controls.Add(info);

            termsBox = new CheckBox();
            termsBox.Text = "Ik accepteer de licentievoorwaarden, privacyverklaring en veiligheidsdisclaimer";
            // The terms box starts unchecked, unlike the four option boxes above, so the user has
            // to tick it explicitly.
            termsBox.Checked = false;
            termsBox.AutoSize = true;
            termsBox.Location = new Point(30, 382);
            Controls.Add(termsBox);

            Button legalButton = new Button();
            legalButton.Text = "Bekijk voorwaarden";
            legalButton.Location = new Point(30, 414);
            legalButton.Size = new Size(158, 32);
            // Opening the terms only shows text; it never changes termsBox.
            legalButton.Click += delegate { ShowLegalNotice(); };
            Controls.Add(legalButton);

            installButton = new Button();
            installButton.Text = "Installeren";
            installButton.BackColor = Color.FromArgb(65, 181, 110);
            installButton.ForeColor = Color.White;
            installButton.FlatStyle = FlatStyle.Flat;
            installButton.FlatAppearance.BorderSize = 0;
            installButton.Font = new Font("Segoe UI", 11F, FontStyle.Bold);
            installButton.Location = new Point(28, 482);
            installButton.Size = new Size(170, 42);
            // The install and update buttons share one handler and differ only in the boolean
            // argument: false here, true on the update button.
            installButton.Click += delegate { Install(false); };
            Controls.Add(installButton);

            updateButton = new Button();
            updateButton.Text = "Update";
            updateButton.BackColor = Color.FromArgb(10, 86, 53);
            updateButton.ForeColor = Color.White;
            updateButton.FlatStyle = FlatStyle.Flat;
            updateButton.FlatAppearance.BorderSize = 0;
            updateButton.Font = new Font("Segoe UI", 11F, FontStyle.Bold);
            updateButton.Location = new Point(212, 482);
            updateButton.Size = new Size(130, 42);
            updateButton.Click += delegate { Install(true); };
            Controls.Add(updateButton);

            Button cancel = new Button();
            cancel.Text = "Annuleren";
            cancel.Location = new Point(356, 482);
            cancel.Size = new Size(120, 42);
            // Closing the form from the cancel button returns without calling Install at all.
            cancel.Click += delegate { Close(); };
            Controls.Add(cancel);
        }
        /// <summary>
        /// Combines the Program Files folder with a fixed product folder name, e.g. "C:\Program
        /// Files" becomes "C:\Program Files\Hospital Secure"; a 32-bit process on 64-bit Windows
        /// gets the "Program Files (x86)" folder from this special-folder call instead.
        /// </summary>
        private static string DefaultInstallPath()
        {
            string programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            return Path.Combine(programFiles, "Hospital Secure");
        }
        /// <summary>
        /// Lets the user pick a parent folder and always appends the product folder name to the
        /// choice, so picking "D:\Apps" fills the box with "D:\Apps\Hospital Secure".
        /// </summary>
        private void Browse()
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = "Kies installatiemap voor Hospital Secure";
                // The dialog is only pointed at the current text when that directory already
                // exists; before installation the default path usually does not exist yet, so the
                // dialog opens at its own default location.
                if (Directory.Exists(pathBox.Text)) dialog.SelectedPath = pathBox.Text;
                // A cancelled or closed dialog leaves pathBox unchanged.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    pathBox.Text = Path.Combine(dialog.SelectedPath, "Hospital Secure");
                }
            }
        }
        /// <summary>
        /// Shows the legal text in a modal child form that the using block disposes once ShowDialog
        /// returns; the dialog result is ignored, so reading the notice has no effect on termsBox.
        /// </summary>
        private void ShowLegalNotice()
        {
            using (Form frm = new Form())
            {
                frm.Text = "Hospital Secure voorwaarden";
                // CenterParent works here because ShowDialog is given this form as owner.
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.Size = new Size(780, 620);
                frm.MinimumSize = new Size(780, 620);
                frm.BackColor = Color.White;
                frm.Font = new Font("Segoe UI", 10F);
                Label title = new Label();
                title.Text = "Licentievoorwaarden, privacy en veiligheidsinformatie";
                title.Font = new Font("Segoe UI", 16F, FontStyle.Bold);
                title.ForeColor = Color.FromArgb(10, 86, 53);
                title.Location = new Point(18, 14);
                title.Size = new Size(720, 34);
                frm.Controls.Add(title);
                TextBox text = new TextBox();
                text.Multiline = true;
                text.ReadOnly = true;
                text.ScrollBars = ScrollBars.Vertical;
                text.Location = new Point(20, 58);
                text.Size = new Size(724, 456);
                // Anchoring on all four sides makes the text area grow and shrink with the dialog,
                // while the OK button stays pinned to the bottom-right corner.
                text.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                text.Text = LegalText();
                frm.Controls.Add(text);
                Button ok = new Button();
                ok.Text = "OK";
                // Setting DialogResult on the button closes the modal form when it is clicked, and
                // AcceptButton gives the Enter key the same effect, so no click handler is needed.
                ok.DialogResult = DialogResult.OK;
                ok.Location = new Point(626, 528);
                ok.Size = new Size(118, 34);
                ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                frm.Controls.Add(ok);
                frm.AcceptButton = ok;
                frm.ShowDialog(this);
            }
        }
        /// <summary>
        /// Returns the fixed notice as one string; lines are joined with Environment.NewLine
        /// because a multiline TextBox on Windows only breaks lines on CR+LF, and a doubled newline
        /// leaves a blank line between sections.
        /// </summary>
        private static string LegalText()
        {
            string nl = Environment.NewLine;
            return
                "Hospital Secure wordt geleverd door Voorbeeldleverancier BV." + nl +
                "Contact: info@vendor.example | +31 6 12345678" + nl +
                "Website: https://www.vendor.example" + nl + nl +
                "Licentie" + nl +
                "- De licentie is gekoppeld aan de apparaat-ID van deze Windows-pc." + nl +
                "- Start bevat lokale scans. Plus bevat ook Web Protection, downloadcontrole en Outlook Mail Protection." + nl +
                "- Het is niet toegestaan om de software, licentiecontrole of beveiligingsfuncties te kraken, omzeilen, doorverkopen of verspreiden zonder toestemming." + nl + nl +
                "Privacy" + nl +
                "- Hospital Secure werkt zoveel mogelijk lokaal." + nl +
                "- Lokale scans, rapporten, quarantaine, instellingen en licentiegegevens worden opgeslagen op de pc." + nl +
                "- Mail Protection gebruikt Microsoft Graph alleen wanneer de gebruiker zelf met Microsoft inlogt." + nl +
                "- Voorbeeldleverancier BV verkoopt geen klantgegevens aan derden." + nl + nl +
                "Veiligheidsdisclaimer" + nl +
                "- Hospital Secure helpt verdachte bestanden, downloads, ZIP-inhoud, risicosites en verdachte e-mails te herkennen of blokkeren." + nl +
                "- Geen enkel beveiligingssysteem kan 100 procent bescherming garanderen tegen alle bestaande en toekomstige dreigingen." + nl +
                "- De gebruiker blijft verantwoordelijk voor back-ups, Windows-updates en voorzichtig omgaan met onbekende bestanden en links." + nl + nl +
                "English summary" + nl +
                "Hospital Secure is Windows security software supplied by Voorbeeldleverancier BV. It is device-licensed, stores scan and quarantine data locally where possible, and provides an additional protection layer. No security product can guarantee complete protection.";
        }
    }
}
