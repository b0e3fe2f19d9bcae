/*
 * Prepares the model layer at startup. The constructor opens the log, loads the static
 * GlobalSettingsProvider from the config XML, fills the Constants lists and the data provider, and
 * installs bundled fonts. It then records the Windows name and type and whether a registry key
 * exists, and copies Config.xml to the temp folder. GlobalSettingsProvider is a static shared by
 * every class that reads it, such as NetworkChecker. It stays null until the constructor runs, so
 * this class must be constructed before those classes are used.
 */
namespace BNCModel
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using BNCModel.Utilities;
    using Microsoft.Win32;

    public class BNCModelInitialization
    {
        /// <summary>
        /// Static, so each new instance replaces the settings seen by every caller through the
        /// GlobalSettingsProvider property.
        /// </summary>
        private static GlobalSettingsProvider _globalSettingsProvider;
        private readonly ReadConfigXMLDataHelper _readXMLDataHelper;

        public static BNCDataProvider BncDataProvider;
        public string FontLocation = string.Empty;

        public BNCModelInitialization(string invokedViewModel)
        {
            BNCLog.CreateFile(invokedViewModel);
            BNCLog.WriteLogMsg("SW _Version = " + System.Windows.Forms.Application.ProductVersion);

            // A new, empty provider is created first so there is an instance for
            // ReadConfigXMLDataHelper to fill. Whatever it returns becomes the shared settings.
            _globalSettingsProvider = new GlobalSettingsProvider();

            _readXMLDataHelper = new ReadConfigXMLDataHelper();
            _globalSettingsProvider = _readXMLDataHelper.WriteGlobalSettingsProvider(_globalSettingsProvider);
            Constants.GetUSBFlowScreenslist();
            BncDataProvider = new BNCDataProvider();
            BNCDataProvider.OtherNetworkType = Constants.Personal;
            // This must be set before InstallOtherFontsRequired runs, because that method searches
            // this directory for font files.
            FontLocation = Constants.ApplicationDir + Constants.BackSlashPreRequisites + "\\Fonts";
            Constants.GetEthernetFlowScreenslist();
            Constants.GetWiFiFlowScreenslist();
            Constants.GetSKUModels();
            InstallOtherFontsRequired();

            // GetCurrentWindowsOS also calls SetWindowsOSTypeAndBonjourSetupFile, so
            // CurentWindowsOSType and Constants.BonjourSetupFile are set here as well.
            GlobalSettingsProvider.CurentWindowsOS = GetCurrentWindowsOS();
            using (RegistryKey bonjourKey = Registry.LocalMachine.OpenSubKey("Software\\Apple Inc.\\Bonjour"))
            {
                // OpenSubKey returns null when the key is absent, so the flag is true only when
                // the key exists. The using block accepts a null key.
                GlobalSettingsProvider.IsBonjourInstalled = bonjourKey == null ? false : true;
            }

            // This is an exact, case-sensitive match on the name passed in. Every other caller
            // gets the temp copy of Config.xml.
            if (invokedViewModel != "ConfigUtilityRootViewModel")
            {
                this.CopyConfigXMLIntoTempFolder();
            }
        }

        private void CopyConfigXMLIntoTempFolder()
        {
            try
            {
                BNCLog.WriteLogMsg("Config.xml file is copying from: " + Constants.ApplicationDir + Constants.BackSlashPreRequisites + Constants.ConfigXMLFilePath + " to " + Path.GetTempPath());
                // The third argument allows an existing temp copy to be overwritten. A failed copy
                // is only logged, and construction goes on.
                File.Copy(Constants.ApplicationDir + Constants.BackSlashPreRequisites + Constants.ConfigXMLFilePath, Path.GetTempPath() + "Config.xml", true);
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// The out flag is true when the process runs under WOW64. The call's own return value is
        /// ignored.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "IsWow64Process")]
        public static extern bool IsWow64Process(IntPtr hProcess, out bool wow64Process);

        public static void SetWindowsOSTypeAndBonjourSetupFile()
        {
            bool isWow64;
            IsWow64Process(Process.GetCurrentProcess().Handle, out isWow64);
            if (isWow64)
            {
                GlobalSettingsProvider.CurentWindowsOSType = Constants.Win64;
            }
            else
            {
                GlobalSettingsProvider.CurentWindowsOSType = Constants.Win32;
            }

            // Picks which setup file path, relative to the application folder, matches the
            // detected OS type.
            if (GlobalSettingsProvider.CurentWindowsOSType == Constants.Win32)
            {
                Constants.BonjourSetupFile = "\\BonjourMSIs\\Bonjour.msi";
            }
            else if (GlobalSettingsProvider.CurentWindowsOSType == Constants.Win64)
            {
                Constants.BonjourSetupFile = "\\BonjourMSIs\\Bonjour64.msi";
            }
        }

        private static string GetCurrentWindowsOS()
        {
            var osInfo = System.Environment.OSVersion;
            var osVersion = System.Environment.OSVersion.Version;
            string currentWindowsOS = string.Empty;

            // Only the two listed platforms are mapped. Any other platform, or a version not
            // matched by a case below, leaves the name empty.
            switch (osInfo.Platform)
            {
                case PlatformID.Win32Windows:
                    {
                        // Minor versions other than 0, 10 and 90 leave the name empty. With minor
                        // 10, the revision text is compared to a constant to choose between the
                        // two names.
                        switch (osVersion.Minor)
                        {
                            case 0:
                                {
                                    currentWindowsOS = Constants.Windows95;
                                    break;
                                }

                            case 10:
                                {
                                    if (osVersion.Revision.ToString(CultureInfo.InvariantCulture) == Constants.TripleTwoA)
                                    {
                                        currentWindowsOS = Constants.NightEightSE;
                                    }
                                    else
                                    {
                                        currentWindowsOS = Constants.NightEight;
                                    }

                                    break;
                                }

                            case 90:
                                {
                                    currentWindowsOS = Constants.ME;
                                    break;
                                }
                        }

                        break;
                    }

                case PlatformID.Win32NT:
                    {
                        // Major 6 is Vista, 7, 8 or 8.1 by its minor; majors 10 and above leave
                        // the name empty.
                        switch (osVersion.Major)
                        {
                            case 3:
                                {
                                    currentWindowsOS = Constants.NT3Point51;
                                    break;
                                }

                            case 4:
                                {
                                    currentWindowsOS = Constants.NT4;
                                    break;
                                }

                            case 5:
                                {
                                    // Any minor other than 0 gives XP. For example, both 5.1 and
                                    // 5.2 give Constants.WindowsXP.
                                    currentWindowsOS = osVersion.Minor == 0 ? Constants.Windows2000 : Constants.WindowsXP;
                                    break;
                                }

                            case 6:
                                {
                                    // Minors of 3 and above fall through to Windows 8.1. For
                                    // example, version 6.3 gives Constants.Windows8Point1.
                                    currentWindowsOS = osVersion.Minor == 0 ? Constants.Vista : osVersion.Minor == 1 ? Constants.Windows7 : osVersion.Minor == 2 ? Constants.Windows8 : Constants.Windows8Point1;
                                    break;
                                }
                        }

                        break;
                    }
            }

            // The Constants.Windows prefix is added only when a name was found, so an unmatched
            // version returns an empty string and nothing is logged.
            if (!string.IsNullOrEmpty(currentWindowsOS))
            {
                currentWindowsOS = Constants.Windows + currentWindowsOS;
                BNCLog.WriteLogMsg("GetCurrentWindowsOS(): Current OS= " + osInfo.VersionString);
            }

            // This runs whether or not a name was found, so the OS type and setup file are always
            // set.
            SetWindowsOSTypeAndBonjourSetupFile();
            return currentWindowsOS;
        }

        public static GlobalSettingsProvider GlobalSettingsProvider
        {
            get { return _globalSettingsProvider; }
            set { _globalSettingsProvider = value; }
        }

        /// <summary>
        /// For each .otf file in FontLocation that is not yet in the Windows fonts folder, the file
        /// is copied there, loaded, announced to all windows, and registered so it survives a
        /// restart. Any exception, such as a missing FontLocation, ends the loop and is logged.
        /// Fonts handled before the exception stay installed.
        /// </summary>
        private void InstallOtherFontsRequired()
        {
            try
            {
                string[] availableOTFFiles = Directory.GetFiles(FontLocation, "*.otf");

                foreach (string sourcePath in availableOTFFiles)
                {
                    string fontFileString = sourcePath;
                    // The directory prefix is stripped to get the file name. For example,
                    // FontLocation\Sample.otf gives Sample.otf here and Sample on the next line.
                    string fontFileWithExtension = fontFileString.Replace(FontLocation + "\\", string.Empty);
                    string fontFileWOExtension = fontFileWithExtension.Replace(".otf", string.Empty);
                    string targetPath = Environment.GetEnvironmentVariable("windir") + @"\fonts" + @"\" + fontFileWithExtension;

                    // A font already in the target folder is skipped entirely, so it is neither
                    // loaded nor registered again.
                    if (!File.Exists(targetPath))
                    {
                        File.Copy(sourcePath, targetPath);

                        //Adding new Font into the Fonts folder
                        int retVal = Win32ApiHelper.AddFontResource(fontFileString);
                        // AddFontResource returns the number of fonts added, so zero means
                        // failure. The last Win32 error is then logged.
                        if (retVal <= 0)
                        {
                            BNCLog.WriteLogMsg(new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error()).Message);
                        }
                        else
                        {
                            BNCLog.WriteLogMsg("Font installed successfully.");
                        }

                        //Broadcasting to all Windows applications about the Fonts folder updation
                        retVal = Win32ApiHelper.SendMessage(Constants.HwndBroadcast, Constants.WMFontchange, IntPtr.Zero, IntPtr.Zero);
                        if (retVal <= 0)
                        {
                            BNCLog.WriteLogMsg(new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error()).Message);
                        }
                        else
                        {
                            BNCLog.WriteLogMsg("Send Message successfully.");
                        }

                        //Creating new entry in Registry so that Font will be available even though computer restarts
                        if (!Win32ApiHelper.WriteProfileString("fonts", fontFileWOExtension + "(TrueType)", fontFileWithExtension))
                        {
                            BNCLog.WriteLogMsg(new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error()).Message);
                        }
                        else
                        {
                            BNCLog.WriteLogMsg("WriteProfileString successfully.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }
    }
}
