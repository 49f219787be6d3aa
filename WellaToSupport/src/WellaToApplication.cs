/*
 * Holds the process-wide settings for the application, such as names, addresses, purchase data and
 * the About text source, set by the host program or read from its configuration. It loads, saves
 * and clears a licence key file in the application data folder and checks that key against an
 * embedded public key. IsApplicationLicensedChanged is raised only when the key changes between
 * present and absent. It also offers the shared dialogs: a background update check, a single About
 * window and a single registration window, a modal server browser, and notice and licence dialogs
 * whose "shown" state is kept in small flag files.
 */
namespace WellaTo.Support
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using Elvito.Onyx;
    using Elvito.Jade;

    /// <summary>
    /// Helper functions for WellaTo Applications
    /// </summary>
    public static class WellaToApplication
    {
        #region Member Declarations
        private static string memberApplicationFriendlyName = null;
        private static string memberApplicationProductName = null;
        private static string memberSiteFileIdentifier;
        private static string memberApplicationWebAddressAbsolute = "http://www.wellato.com/";
        private static DateTime memberReleaseDate;
        private static Image memberAboutIcon;
        private static Assembly memberAboutRTFAssembly;
        private static string memberAboutRTFNamespace;
        private static List<string> memberRegistrationFeatures = new List<string>();
        private static string memberPurchaseUrl = "";
        private static string memberPurchaseCost = "0 GBP";
        /// <summary>
        /// Each address uses the configuration value when the key exists and the built-in default
        /// only when that lookup returns null.
        /// </summary>
        private static string memberServerBrowserAddress = ConfigurationManager.AppSettings["WellaTo.ServerBrowserUrl"] ?? "http://www.gamedirectory.example/";
        private static string memberUpdateCheckAddress = ConfigurationManager.AppSettings["WellaTo.UpdateCheckUrl"] ?? "http://www.wellato.com/FileServe/GetLatestVersion/";
        public static event EventHandler IsApplicationLicensedChanged;
        /// <summary>
        /// Null means that no valid licence is loaded; only LoadLicenceFile assigns it.
        /// </summary>
        private static LicenceFile memberLicence;
        #endregion

        #region Events
        private static void OnIsApplicationLicensedChanged()
        {
            // The event is static, so handlers receive null as the sender.
            if (IsApplicationLicensedChanged != null) IsApplicationLicensedChanged(null, EventArgs.Empty);
        }
        #endregion

        #region Properties
        public static string ApplicationFriendlyName
        {
            get { return memberApplicationFriendlyName; }
            set { memberApplicationFriendlyName = value; }
        }

        public static string ApplicationProductName
        {
            get { return memberApplicationProductName; }
            set { memberApplicationProductName = value; }
        }

        public static string SiteUpdateIdentifier
        {
            get { return memberSiteFileIdentifier; }
            set { memberSiteFileIdentifier = value; }
        }

        public static string ApplicationWebAddressAbsolute
        {
            get { return memberApplicationWebAddressAbsolute; }
            set { memberApplicationWebAddressAbsolute = value; }
        }

        public static DateTime ReleaseDate
        {
            get { return memberReleaseDate; }
            set { memberReleaseDate = value; }
        }

        public static Image AboutIcon
        {
            get { return memberAboutIcon; }
            set { memberAboutIcon = value; }
        }

        public static Assembly AboutRTFAssembly
        {
            get { return memberAboutRTFAssembly; }
            set { memberAboutRTFAssembly = value; }
        }

        public static string AboutRTFNamespace
        {
            get { return memberAboutRTFNamespace; }
            set { memberAboutRTFNamespace = value; }
        }

        public static List<string> RegistrationFeatures
        {
            get { return memberRegistrationFeatures; }
            set { memberRegistrationFeatures = value; }
        }

        public static string PurchaseUrl
        {
            get { return memberPurchaseUrl; }
            set { memberPurchaseUrl = value; }
        }

        public static string PurchaseCost
        {
            get { return memberPurchaseCost; }
            set { memberPurchaseCost = value; }
        }

        /// <summary>
        /// Base address of the server directory; it must end with "/". Read from the appSettings key
        /// WellaTo.ServerBrowserUrl of the program's configuration when present.
        /// </summary>
        public static string ServerBrowserAddress
        {
            get { return memberServerBrowserAddress; }
            set { memberServerBrowserAddress = value; }
        }

        /// <summary>
        /// Address the SiteUpdateIdentifier is appended to for the update check. Read from the
        /// appSettings key WellaTo.UpdateCheckUrl of the program's configuration when present.
        /// </summary>
        public static string UpdateCheckAddress
        {
            get { return memberUpdateCheckAddress; }
            set { memberUpdateCheckAddress = value; }
        }

        public static LicenceFile Licence
        {
            get { return memberLicence; }
        }

        public static Boolean IsApplicationLicensed
        {
            // Delegates entirely to the Available check on the loaded licence, so it reflects the
            // state after the most recent LoadLicenceFile.
            get { return Licence.Available(); }
        }
        #endregion

        #region Licencing
        public static string LicenceFilePath
        {
            get
            {
                try
                {
                    // The key file lives in the folder that EnsureAppDataPath gives for
                    // ApplicationProductName, under the fixed name Reg.key; any exception while
                    // finding that folder yields null.
                    string path = Paths.EnsureAppDataPath(ApplicationProductName);
                    return Path.Combine(path, "Reg.key");
                }
                catch
                {
                    return null;
                }
            }
        }

        public static void SaveLicenceFile(string licenceData)
        {
            string path = LicenceFilePath;
            if (path != null)
            {
                File.WriteAllText(path, licenceData);
                // Reloading right after the write checks the new key and raises the change event
                // when the licensed state flips.
                LoadLicenceFile();
            }
            else throw new ApplicationException("Unable to save licence file to application data path.");
        }

        public static void LoadLicenceFile()
        {
            // Records whether a licence was loaded before, so that the event fires only when the
            // state actually changes.
            bool oldLicenceValue = (memberLicence != null);
            try
            {
                string path = LicenceFilePath;
                if (path != null)
                {
                    // A key that fails verification gives null here, so a bad file counts as
                    // unlicensed without reaching the catch.
                    memberLicence = LoadLicenceFileFromString(File.ReadAllText(path));
                    bool newLicenceValue = (memberLicence != null);
                    if (newLicenceValue != oldLicenceValue) OnIsApplicationLicensedChanged();
                    return;
                }
            }
            catch { } // Fails if the licencing file is unavailable through any reason (first run, moved, copied from another PC)
            // Reached when there is no path or when reading throws; for example, on a first run
            // with no file and no earlier licence, both states are false and no event is raised.
            memberLicence = null;
            bool newLicenceValue2 = (memberLicence != null);
            if (newLicenceValue2 != oldLicenceValue) OnIsApplicationLicensedChanged();
        }

        public static LicenceFile LoadLicenceFileFromString(string licence)
        {
            try
            {
                // The key text is checked against the public key embedded in this assembly; any
                // failure, whether reading the resource or verifying, returns null.
                string xml = AssemblyExtensions.GetEmbeddedDocumentString(typeof(WellaToApplication).Assembly, "WellaTo.Support.PublicKey.xml");
                return LicenceFile.LoadKey(xml, licence);
            }
            catch
            {
                return null;
            }
        }

        public static void Unregister()
        {
            // A failed delete, including one with a null path, is ignored; the reload then decides
            // the state from whatever file is still there.
            try { File.Delete(LicenceFilePath); }
            catch { }
            LoadLicenceFile();
        }        
        #endregion

        #region Methods
        
        #region GUIs
        #region Rich Text RTF Viewer
        /// <summary>
        /// Gets the RTF file from the assembly resources as a MemoryStream
        /// </summary>
        internal static MemoryStream GetRTFStream()
        {
            // Reads the resource named by AboutRTFNamespace from AboutRTFAssembly, so both must be
            // set first.
            return AssemblyExtensions.GetEmbeddedResource(memberAboutRTFAssembly, memberAboutRTFNamespace);
        }
        #endregion
        #region Check for Updates
        public static void CheckForUpdates(bool doNotNagUnlessThereIsAnUpdate = false)
        {
            // The check runs on its own thread so the caller is not blocked while the download
            // runs; the message boxes are also shown from that thread.
            Thread t = new Thread(() =>
                {
                    // The identifier is appended directly to the address, so the address must
                    // already end with whatever separator the server expects.
                    string url = WellaToApplication.UpdateCheckAddress + WellaToApplication.SiteUpdateIdentifier;
                    WebClient webClient = new WebClient();
                    try
                    {
                        string versionString = webClient.DownloadString(url);
                        Version newVersion;
                        // An empty reply, or one that is no version, counts as a failed check, not as "no update".
                        if (versionString.Unavailable() || !Version.TryParse(versionString, out newVersion))
                        {
                            if (doNotNagUnlessThereIsAnUpdate) return;
                            MessageBoxes.AlertExclamation("Unable to Check", "Unable to check for the latest version right now, please try again later.");
                            return;
                        }
                        // Version comparison goes part by part, so 1.2.10 counts as newer than
                        // 1.2.9.
                        Version currentVersion = new Version(Application.ProductVersion);

                        if (newVersion > currentVersion)
                        {
                            bool doVisitSite = MessageBoxes.AskYesNoQuestion("New Version Available!", "There is a new version of the software available for download! ({0})\r\nWould you like to go to WellaTo.com to download this new version now?", newVersion);
                            // Opens the site address only when the user answers yes; otherwise
                            // nothing further happens.
                            if (doVisitSite) Process.Start(ApplicationWebAddressAbsolute);
                        }
                        else
                        {
                            if (doNotNagUnlessThereIsAnUpdate) return;
                            MessageBoxes.AlertExclamation("No Update Available", "You are using the latest version of the software.");
                        }
                    }
                    catch
                    {
                        // Any exception ends up here, including a failed download; quiet mode
                        // suppresses this message as well.
                        if (doNotNagUnlessThereIsAnUpdate) return;
                        MessageBoxes.AlertExclamation("Unable to Connect", "Unable to connect to WellaTo.com to check for a new version, please try again later.");
                    }
                });
            t.Start();
        }
        #endregion
        #region About Dialog
        /// <summary>
        /// Only one About window exists at a time: a live one is brought forward, and the
        /// FormClosed handler disposes it and clears the field so that the next call builds a fresh
        /// one.
        /// </summary>
        private static FormAbout aboutWindow = null;
        public static void ShowAboutDialog()
        {
            if (aboutWindow != null && !aboutWindow.IsDisposed)
            {
                aboutWindow.Show();
                aboutWindow.BringToFront();
                aboutWindow.Activate();
                return;
            }
            aboutWindow = new FormAbout();
            aboutWindow.Show();
            aboutWindow.FormClosed += (sender, e) =>
            {
                aboutWindow.Dispose();
                aboutWindow = null;
            };
        }
        #endregion
        #region Registration Dialog
        private static FormRequestLicence registrationWindow = null;
        /// <summary>
        /// Works like ShowAboutDialog, keeping at most one registration window open.
        /// </summary>
        public static void ShowRegistrationDialog()
        {
            if (registrationWindow != null && !registrationWindow.IsDisposed)
            {
                registrationWindow.Show();
                registrationWindow.BringToFront();
                registrationWindow.Activate();
                return;
            }
            registrationWindow = new FormRequestLicence();
            registrationWindow.Show();
            registrationWindow.FormClosed += (sender, e) =>
            {
                registrationWindow.Dispose();
                registrationWindow = null;
            };
        }
        #endregion
        #region Server Browser
        /// <summary>
        /// Shows a modal dialog that is disposed when it closes; it returns the chosen server on OK
        /// and null on any other result.
        /// </summary>
        public static ServerItem ShowServerBrowser(string protocolVersion, string[] modeTypes, ClientType clientType)
        {
            using (FormServerBrowser dialog = new FormServerBrowser(protocolVersion, modeTypes, clientType))
            {
                if (dialog.ShowDialog() == DialogResult.OK) return dialog.ServerItem;
            }
            return null;
        }
        #endregion
        #region Notice Dialog
        public static void ShowNoticeDialog(string caption, string title, string description, Assembly rtfAssembly, string rtfNamespacePath, string applicationDataName, string applicationDataId = "Notice", string displayAgainText = "Do not display this notice again at startup", bool defaultDisplayAgainValue = false)
        {
            // The flag file is named after applicationDataId plus .bool, so the default id gives
            // Notice.bool in the folder for applicationDataName.
            string appDataPath = Path.Combine(Paths.EnsureAppDataPath(applicationDataName), applicationDataId + ".bool");
            bool doDisplay = true;
            // Only a file whose content is exactly 1 suppresses the notice; a missing file or any
            // other content shows it.
            if (File.Exists(appDataPath) && File.ReadAllText(appDataPath) == "1") doDisplay = false;

            if (doDisplay)
            {
                using (FormNotice dialog = new FormNotice(rtfAssembly, rtfNamespacePath))
                {
                    dialog.doNotDisplay.Text = displayAgainText;
                    dialog.doNotDisplay.Checked = defaultDisplayAgainValue;
                    dialog.header.Description = description;
                    dialog.header.Title = title;
                    dialog.Text = caption;
                    dialog.ShowDialog();
                    // The checkbox state is saved after every showing, so turning it off again
                    // writes 0 and the notice returns at the next start.
                    File.WriteAllText(appDataPath, dialog.doNotDisplay.Checked ? "1" : "0");
                }
            }
        }
        #endregion
        #region Licence Agreement Dialog
        public static void ShowLicenceDialog(Assembly rtfAssembly, string rtfNamespacePath, string applicationDataName, string applicationDataId = "LicenceAccepted", string caption = "Licence Agreement", string title = "License Agreement", string description = "You must agree to the following licence before you can use this software.", string acceptText = "I have read and agree to the terms of the licence and wish to use the software.")
        {
            string appDataPath = Path.Combine(Paths.EnsureAppDataPath(applicationDataName), applicationDataId + ".bool");
            bool doDisplay = true;
            // Uses the same flag-file scheme as the notice dialog, with LicenceAccepted.bool by
            // default.
            if (File.Exists(appDataPath) && File.ReadAllText(appDataPath) == "1") doDisplay = false;

            if (doDisplay)
            {
                using (FormLicenceAgreement dialog = new FormLicenceAgreement(rtfAssembly, rtfNamespacePath))
                {
                    dialog.accept.Text = acceptText;
                    dialog.header.Description = description;
                    dialog.header.Title = title;
                    dialog.Text = caption;
                    dialog.ShowDialog();
                    // The flag is written only when the box is ticked, so the agreement is shown
                    // again until it is accepted; the caller is not told whether it was.
                    if (dialog.accept.Checked) File.WriteAllText(appDataPath, "1");
                }
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
