/*
 * Installs a configuration tool from bundled MSI packages and installs Bonjour the same way.
 * BNCDataProvider.RequiredPCConfigOldSeup chooses between a standard package and a BT-only
 * package. Before installing, UnInstallConfigAppAfterCheckingVersion reads the installed tool's
 * product version and compares it with the target through CompareVersions. When needed it kills
 * the running tool and uninstalls it through msiexec, using a product code that GetProductCode
 * finds in the machine's installer registry. Each installer runs silently and is polled until it
 * exits, then configuration files are copied into the install folder, and public install methods
 * log errors and return false rather than throw.
 */
using System;
using System.Linq;
using System.IO;
using BNCModel.Utilities;
using System.Diagnostics;
using Microsoft.Win32;
using System.Security;
using System.Security.AccessControl;
using System.Windows.Forms;

namespace BNCModel
{
    public class AppInstaller
    {

        /// <summary>
        /// Installs PCConfig Setup
        /// </summary>
        /// <returns>True (on success), False(on failure)</returns>
        public bool InstallPcConfigSetup()
        {
            try
            {
                // strengthen the checks for not to install pc config on EA3 //
                if (BNCDataProvider.RequiredPCConfigOldSeup)
                {
                    return InstallBNCConfigAppforBtOnlySKU();
                }

                return InstallBNCConfigApp();
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
                return false;
            }
        }
        public bool InstallBNCConfigApp()
        {
            try
            {
                // Paths are built by plain concatenation, so each Constants part must carry its
                // own path separators.
                var productInstallationPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + Constants.PCConfigInstalledFolder;
                // The running application's own product version is the target, so the tool is
                // reinstalled only when it is absent or older than this application.
                var productCurrentVersion = Application.ProductVersion;
                var installerFilePath = Constants.ApplicationDir + Constants.BackSlashPreRequisites + @"\BNCConfigApp\PCConfigSetup.msi";

                // Example: installed 1.7.1 against target 1.8.0 compares negative, so the old tool
                // is killed and uninstalled and the MSI runs. With equal versions the MSI is
                // skipped, but Config.xml below is still copied.
                if (UnInstallConfigAppAfterCheckingVersion(productInstallationPath + Constants.PCConfigExeName, productCurrentVersion))
                {
                    BNCLog.WriteLogMsg("Installing");
                    var process = Process.Start(installerFilePath, Constants.SilentInstallation);

                    // Process.Start can return null when no new process is started, and in that
                    // case the wait is skipped.
                    while (process != null && !process.HasExited)
                    {
                        BNCLog.WriteLogMsg("Installing");
                        // DoEvents keeps the form's message loop running while this loop spins
                        // until the installer exits, and the loop writes a log line on every pass.
                        Application.DoEvents();
                    }
                    BNCLog.WriteLogMsg("Installed");

                }

                BNCLog.WriteLogMsg("Copying Config XML from " + Constants.TempCongigXMLPath);

                // Copy Config.xml //
                var filePath = productInstallationPath + Constants.InstallerPreRequisites +
                 Constants.ConfigXMLFilePath;

                // This copy runs whether or not the MSI ran and overwrites any existing file. If
                // it throws, the method returns false even after a successful install.
                File.Copy(Constants.TempCongigXMLPath, filePath, true);

                BNCLog.WriteLogMsg("Copied Config XML to " + filePath);

                return true;

            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
                return false;
            }

        }
        //to install BBConfig app for bt only SKU
        public bool InstallBNCConfigAppforBtOnlySKU()
        {
            try
            {
                BNCLog.WriteLogMsg("inside InstallBNCConfigAppforBtOnlySKU");
                var productInstallationPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + Constants.PCConfigInstalledFolder;
                var installerFilePath = Constants.ApplicationDir + Constants.BACKSLASHInstallerPreRequisites + "\\BNCConfigAppForBTOnlySKU\\PCConfigSetup.msi";
                BNCLog.WriteLogMsg("installerFilePath" + installerFilePath);
                // The result is ignored, so the BT-only installer runs unless the uninstall
                // throws; passing the fixed BT-only version makes the check always take the
                // uninstall branch.
                UnInstallConfigAppAfterCheckingVersion(productInstallationPath, Constants.BNCConfigAppForBTOnlySKUVersion);
                var process = Process.Start(installerFilePath, Constants.SilentInstallation);
                BNCLog.WriteLogMsg("Installing");

                // This is the same null-tolerant DoEvents wait as the standard path.
                while (process != null && !process.HasExited)
                {
                    BNCLog.WriteLogMsg("Installing");
                    Application.DoEvents();
                }
                BNCLog.WriteLogMsg("Installed");

                // copy config.xml to bncconfigapp
                File.Copy(Constants.ApplicationDir + Constants.BACKSLASHInstallerPreRequisites + "\\BNCConfigAppForBTOnlySKU" +
             Constants.WPAEntConf,
             productInstallationPath + Constants.WPAEntConf,
             true);


                //Copy syranex user manual based upon the language
                string strSelectedLanguage = BNCModelInitialization.GlobalSettingsProvider.SelectedLanguage;// Get the selected language
                // The folder name is the raw SelectedLanguage value. If no folder exists for that
                // language, the copies below throw and the method returns false after the MSI has
                // already been installed.
                string languageFolder = Constants.ApplicationDir + Constants.BACKSLASHInstallerPreRequisites + "\\BNCConfigAppForBTOnlySKU\\" + strSelectedLanguage + "\\";
                File.Copy(languageFolder + Constants.BNCUserManual, productInstallationPath + Constants.BNCUserManual, true);


                // Copy lang.ini //
                File.Copy(languageFolder + Constants.Lang, productInstallationPath + Constants.Lang, true);
                return true;

            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
                return false;
            }

        }

        /// <summary>
        /// Reads the file's ProductVersion resource, not its FileVersion. It returns an empty
        /// string when the file is missing or reading fails, and CompareVersions treats that as a
        /// missing version.
        /// </summary>
        private string GetFileVersion(string fileName)
        {
            string fileVersion = string.Empty;
            try
            {
                if (File.Exists(fileName))
                {
                    fileVersion = FileVersionInfo.GetVersionInfo(fileName).ProductVersion;
                    BNCLog.WriteLogMsg("FileVersion " + fileVersion);
                }
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }

            return fileVersion;
        }

        /// <summary>
        /// Returns true when a fresh install is needed, killing and uninstalling the running old
        /// tool first when the new version is newer; any exception is logged and rethrown, so the
        /// install reports failure.
        /// </summary>
        private bool UnInstallConfigAppAfterCheckingVersion(string installedFilename, string newVersion)
        {
            // This starts false, so an installed tool whose version is equal to or newer than the
            // target yields false.
            var installNow = false;

            try
            {
                BNCLog.WriteLogMsg("inside UnInstallConfigAppAfterCheckingVersion");
                string oldVersion = GetFileVersion(installedFilename);
                string newProductVersion = newVersion;
                BNCLog.WriteLogMsg("Old Product Version: " + oldVersion);
                BNCLog.WriteLogMsg("New Product Version: " + newProductVersion);



                // This is a substring match: any target containing the BT-only version forces a
                // kill and uninstall, whatever is installed.
                if (newProductVersion.Contains(Constants.BNCConfigAppForBTOnlySKUVersion))
                {
                    KillPCConfigProcessIfRunning();
                    UninstallOldApp();
                    installNow = true;
                    BNCLog.WriteLogMsg("installationrequired");

                }

                else if (CompareVersions(oldVersion, newProductVersion) < 0)
                {
                    // Reached only when both versions are present and the installed one is lower.
                    // A missing installed version makes CompareVersions return 4, which skips this
                    // branch.
                    KillPCConfigProcessIfRunning();
                    installNow = true;
                    BNCLog.WriteLogMsg("installationrequired");
                    UninstallOldApp();
                }
                // A missing installed version forces installation without an uninstall. The else
                // branch only logs and does not reset installNow set by the branches above.
                if (oldVersion == string.Empty)
                {
                    installNow = true;
                    BNCLog.WriteLogMsg("installationrequired");
                }
                else
                {
                    BNCLog.WriteLogMsg("installation not required");

                }
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
                throw;
            }

            return installNow;

        }


        public bool KillPCConfigProcessIfRunning()
        {
            BNCLog.WriteLogMsg("inside KillPCConfigProcessIfRunning");
            // ProcessName has no file extension, and it is compared exactly with PCConfigApp.
            Process[] processes = Process.GetProcesses();

            foreach (Process process in from candidate in processes
                                        where candidate.ProcessName == Constants.PCConfigApp
                                        select candidate)
            {
                // Only the first match is killed, and the method returns at once without waiting
                // for that process to exit. False means no process matched.
                process.Kill();
                return true;
            }

            return false;
        }
        /// <summary>
        /// Uninstall the older EA2 application 
        /// </summary>
        /// <remarks>The uninstallString key provided by Windows does not run msiexec with /x flag </remarks>
        static void UninstallOldApp()
        {
            BNCLog.WriteLogMsg("inside UninstallOldApp");
            RegistryKey registryKey;
            // The key serves only as a presence test and in the log line below.
            registryKey = Registry.CurrentUser.OpenSubKey("Software\\SYRANEX");
            if (registryKey != null)
            {
                // Each key that is present triggers its own product-code lookup and a blocking
                // msiexec run, so when both keys exist the same product code goes to msiexec
                // twice.
                string productCode = GetProductCode();
                BNCLog.WriteLogMsg("BNCConfigAppForBTOnlySKURegistryPath registryKey= " + registryKey);
                Process msiexecProcess = new Process();
                msiexecProcess.StartInfo.FileName = Constants.Msiexec;
                msiexecProcess.StartInfo.Arguments = Constants.BNCConfigAppSilentInstallation + Constants.CommandSeparation + productCode + Constants.CommandSeparation + Constants.BNCConfigAppUIOption;
                msiexecProcess.Start();
                // WaitForExit blocks the calling thread, unlike the DoEvents loops used for
                // installs. Exceptions from GetProductCode propagate to the version check, which
                // logs and rethrows them.
                msiexecProcess.WaitForExit();
            }
            Microsoft.Win32.RegistryKey registryBBConfigKey;
            registryBBConfigKey = Registry.CurrentUser.OpenSubKey("Software\\Syranex Corporation");
            if (registryBBConfigKey != null)
            {
                string productCode = GetProductCode();
                BNCLog.WriteLogMsg("BNCConfigAppRegistryPath registryKey= " + registryBBConfigKey);
                Process msiexecProcess = new Process();
                msiexecProcess.StartInfo.FileName = Constants.Msiexec;
                msiexecProcess.StartInfo.Arguments = Constants.BNCConfigAppSilentInstallation + Constants.CommandSeparation + productCode + Constants.CommandSeparation + Constants.BNCConfigAppUIOption;
                msiexecProcess.Start();
                msiexecProcess.WaitForExit();
            }

        }

        /// <summary>
        /// To get the ProductCode by passing the msiName
        /// </summary>
        /// <returns>string</returns>
        public static string GetProductCode()
        {
            BNCLog.WriteLogMsg("Entered GetUninstallString(msiName) - Parameters: msiName = " + Constants.SyranexNetworkCardConfigurationUtility);
            string productCode = string.Empty;
            try
            {

                // Opened for reading, which needs no elevation; under registry redirection it can
                // yield null, hence the fallback to the 64-bit view.
                RegistryKey productRegistry = Registry.LocalMachine.OpenSubKey(Constants.ProductCodePath);
                if (productRegistry == null)
                {
                    BNCLog.WriteLogMsg("SubKey Count 1 Got: Key is NULL");
                    // Load 64 bit registry key 
                    productRegistry = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(Constants.ProductCodePath, RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey);
                    if (productRegistry == null)
                    {
                        BNCLog.WriteLogMsg("SubKey Count 2 Got: Key is NULL");
                    }
                    else
                    {
                        BNCLog.WriteLogMsg("SubKey Count 2 Got: " + productRegistry.SubKeyCount);
                    }
                }

                // If both registry views returned null, this line throws, and the catch below
                // turns that into an ApplicationException.
                foreach (string subKeyName in productRegistry.GetSubKeyNames())
                {
                    // Each subkey name is joined with InstallProperties to reach the entry that
                    // holds DisplayName and UninstallString.
                    using (RegistryKey uninstKey = productRegistry.OpenSubKey(subKeyName + Constants.InstallProperties))
                    {
                        // DisplayName is compared case-insensitively under the current culture;
                        // the first match wins and the loop stops.
                        if (uninstKey != null &&
                            string.Equals(Convert.ToString(uninstKey.GetValue(Constants.DisplayName)),
                                          Constants.SyranexNetworkCardConfigurationUtility,
                                          StringComparison.CurrentCultureIgnoreCase))
                        {
                            // The UninstallString is cut down to the product code by removing
                            // UninstallStringI, replacing MSIEXEC with NullString and trimming.
                            // With no match the result stays empty.
                            productCode = Convert.ToString(uninstKey.GetValue(Constants.UninstallString));
                            productCode = productCode.Replace(Constants.UninstallStringI, string.Empty);
                            productCode = productCode.Replace(Constants.MSIEXEC, Constants.NullString).Trim();
                            break;
                        }
                    }
                }
                productRegistry.Close();
                return productCode;

            }
            catch (Exception ex)
            {
                // Only the message is kept; the original stack trace and inner exception are not
                // attached.
                throw new ApplicationException(ex.Message);
            }
        }
        /// <summary>
        /// Compares two software version numbers (e.g. "1.7.1").
        /// </summary>
        /// <returns>Zero if strA equals strB.
        /// Negative if strA is lower than strB.
        /// Positive if strA is higher than strB.
        /// 4 if either version is missing.</returns>
        public static int CompareVersions(string strA, string strB)
        {
            int result = 4; // 4 means install when either version is missing //
            if (!string.IsNullOrEmpty(strA) && !string.IsNullOrEmpty(strB))
            {
                // Each CommaString is replaced with DotString before parsing. System.Version needs
                // two to four numeric parts and throws otherwise, and the version check logs and
                // rethrows that exception.
                var v1 = new Version(strA.Replace(Constants.CommaString, Constants.DotString));
                var v2 = new Version(strB.Replace(Constants.CommaString, Constants.DotString));

                // Example: "1.7.1" against "1.8" compares minor 7 with 8 and gives a negative
                // result. The value 4 is positive, so callers testing for less than zero treat a
                // missing version like a newer installed one.
                result = v1.CompareTo(v2);
            }
            return (result);
        }

        public static bool InstallBonjour()
        {
            try
            {

                // Uses the same silent switch and DoEvents wait as the config tool, but without
                // logging. True only means the process started and exited, because the exit code
                // is never read.
                var process = Process.Start(Constants.ApplicationDir + Constants.BackSlashPreRequisites + Constants.BonjourSetupFile, Constants.SilentInstallation);

                while (process != null && !process.HasExited)
                {

                    Application.DoEvents();
                }

                return true;

            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
                return false;
            }

        }
    }
}
