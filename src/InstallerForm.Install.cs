using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace HospitalSecureInstaller
{
    internal sealed partial class InstallerForm
    {
        private const string ProgramFile = "HospitalSecure.exe";
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string LayersKey = @"Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers";
        private void Install(bool update)
        {
            if (!termsBox.Checked)
            {
                MessageBox.Show(this, "Accepteer eerst de licentievoorwaarden, privacyverklaring en veiligheidsdisclaimer.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (string.IsNullOrWhiteSpace(pathBox.Text))
            {
                MessageBox.Show(this, "Kies eerst een installatiemap.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            bool done;
            string message;
            try
            {
                done = InstallFiles(Path.Combine(Application.StartupPath, "app"), Path.GetFullPath(pathBox.Text.Trim()),
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), update,
                    startupBox.Checked, systemPermissionBox.Checked, desktopShortcutBox.Checked, protectInstallBox.Checked, out message);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                done = false;
                message = (update ? "Bijwerken mislukt: " : "Installeren mislukt: ") + ex.Message;
            }
            MessageBox.Show(this, message, Text, MessageBoxButtons.OK, done ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
        }
        internal static bool InstallFiles(string sourceDir, string installDir, string programDataDir, string desktopDir, bool update,
            bool startup, bool runAsAdmin, bool desktopShortcut, bool protectInstall, out string message)
        {
            string installedExe = Path.Combine(installDir, ProgramFile);
            if (!File.Exists(Path.Combine(sourceDir, ProgramFile)))
            {
                message = "De installatiebestanden ontbreken: " + Path.Combine(sourceDir, ProgramFile) + " is niet gevonden.";
                return false;
            }
            if (update && !File.Exists(installedExe))
            {
                message = "Er staat geen Hospital Secure in " + installDir + " om bij te werken. Kies Installeren.";
                return false;
            }
            CopyFolder(sourceDir, installDir, protectInstall);

            string dataDir = Path.Combine(programDataDir, "Hospital Secure");
            foreach (string name in new[] { "Data", "License", "Reports", "Quarantine" })
                Directory.CreateDirectory(Path.Combine(dataDir, name));

            using (RegistryKey run = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                if (startup) run.SetValue("Hospital Secure", "\"" + installedExe + "\"");
                else run.DeleteValue("Hospital Secure", false);
            }
            using (RegistryKey layers = Registry.CurrentUser.CreateSubKey(LayersKey))
            {
                if (runAsAdmin) layers.SetValue(installedExe, "~ RUNASADMIN");
                else layers.DeleteValue(installedExe, false);
            }

            string shortcut = Path.Combine(desktopDir, "Hospital Secure.url");
            if (desktopShortcut)
            {
                Directory.CreateDirectory(desktopDir);
                File.WriteAllText(shortcut, "[InternetShortcut]\r\nURL=" + new Uri(installedExe).AbsoluteUri + "\r\nIconFile=" + installedExe + "\r\n");
            }
            else if (File.Exists(shortcut)) File.Delete(shortcut);

            message = "Hospital Secure is " + (update ? "bijgewerkt" : "geïnstalleerd") + " in " + installDir + ".";
            return true;
        }
        private static void CopyFolder(string sourceDir, string targetDir, bool protectInstall)
        {
            Directory.CreateDirectory(targetDir);
            foreach (string file in Directory.GetFiles(sourceDir))
            {
                string target = Path.Combine(targetDir, Path.GetFileName(file));
                if (File.Exists(target)) File.SetAttributes(target, File.GetAttributes(target) & ~FileAttributes.ReadOnly);
                File.Copy(file, target, true);
                if (protectInstall) File.SetAttributes(target, File.GetAttributes(target) | FileAttributes.ReadOnly);
            }
            foreach (string dir in Directory.GetDirectories(sourceDir))
                CopyFolder(dir, Path.Combine(targetDir, Path.GetFileName(dir)), protectInstall);
        }
    }
}
