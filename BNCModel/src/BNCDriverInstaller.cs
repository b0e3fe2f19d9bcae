namespace BNCModel
{
    using BNCModel.Simulator;
    using System;
    using System.Security.Principal;
    using System.Threading;
    using BNCModel.Utilities;
    using BNCModel.Interfaces;

    /// <summary>
    /// Class to handle all the operations to be performed from interface side.
    /// </summary>
    public class BNCDriverInstaller
    {
        /// <summary>
        /// Real or simulated helper, chosen from IsSimulatorModeOn when the installer is created.
        /// </summary>
        public IWin32APIHelper Win32APIHelper;

        /// <summary>
        /// Creates the real or simulated Win32 API helper.
        /// </summary>
        public BNCDriverInstaller()
        {
            if (BNCModelInitialization.GlobalSettingsProvider.IsSimulatorModeOn)
            {
                Win32APIHelper = new Win32APISimulatorHelper();
            }
            else
            {
                Win32APIHelper = new Win32ApiHelper();
            }
        }

        /// <summary>
        /// Installs Usb driver on the machine.
        /// </summary>
        /// <returns>True if installation is successful else return false</returns>
        public bool InstallDriver()
        {
            bool returnValue = false;
            try
            {
                BNCLog.WriteLogMsg("Simulator mode status:" + BNCModelInitialization.GlobalSettingsProvider.IsSimulatorModeOn);

                string appDir = Constants.ApplicationDir;
                if (appDir.EndsWith(Constants.BackSlashInstallerOnly))
                {
                    // Strips the installer subfolder so the driver path is built from the
                    // application root.
                    appDir = appDir.Remove(appDir.Length - Constants.BackSlashInstallerOnly.Length);
                }

                returnValue = Win32APIHelper.Installdriver(appDir + "\\" + BNCModelInitialization.GlobalSettingsProvider.InstallDriverName + "\\" + BNCModelInitialization.GlobalSettingsProvider.InstallInfFileName);
                BNCLog.WriteLogMsg("USB Driver is installed" + returnValue);
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }

            return returnValue;
        }

        public void CheckUSBDriverInstalled(string printerName)
        {
            try
            {
                this.Win32APIHelper.CheckUSBDriverInstalled();
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Check if printer is online.
        /// </summary>
        /// <param name="printerName">Name of the printer</param>
        public void CheckPrinterOnline(string printerName)
        {
            try
            {
                // Rebuilds the helper here so a simulator setting changed after construction takes
                // effect.
                if (BNCModelInitialization.GlobalSettingsProvider.IsSimulatorModeOn)
                {
                    Win32APIHelper = new Win32APISimulatorHelper();
                }
                else
                {
                    Win32APIHelper = new Win32ApiHelper();
                }

                Win32APIHelper.CheckPrinterOnline(printerName);
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Adds the printer, and the Wi-Fi Direct printer when Wi-Fi Direct is enabled.
        /// </summary>
        /// <param name="printerName">Name of the printer</param>
        public void AddPrinter(string printerName)
        {
            try
            {
                Win32APIHelper.AddPrinter(printerName);
                if (BNCDataProvider.IsWiFiDirectEnabled)
                {
                    // Waits 10 seconds after adding the printer before adding the Wi-Fi Direct
                    // printer.
                    Thread.Sleep(10000);
                    Win32APIHelper.AddWiFiDirectPrinter(printerName);
                }
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Gets the list of online printers.
        /// </summary>
        public void GetOnlinePrinterList()
        {
            try
            {
                Win32APIHelper.GetOnlinePrinterList();
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }
    }
}
