namespace BNCModel.Simulator
{
    using BNCModel.Interfaces;
    using BNCModel.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The simulated printers of this PC, used in place of the Windows spooler in simulator mode.
    /// They are GlobalSettingsProvider.SimulatedPrinters: the USB printers of the settings file and
    /// the network printers added by AddPrinter. Each printer holds the Win32_Printer properties
    /// that Win32ApiHelper reads, by the same names. As on Windows, a plugged-in USB printer shows
    /// as a printer only once its driver is installed.
    /// </summary>
    public class Win32APISimulatorHelper : IWin32APIHelper
    {
        /// <summary>
        /// Property of a simulated printer: True once its driver is installed.
        /// </summary>
        public const string DriverInstalled = "DriverInstalled";

        private static List<Dictionary<string, string>> Printers
        {
            get { return BNCModelInitialization.GlobalSettingsProvider.SimulatedPrinters; }
        }

        /// <summary>
        /// The printers Windows would list: those whose driver is installed.
        /// </summary>
        private static IEnumerable<Dictionary<string, string>> ListedPrinters
        {
            get { return Printers.Where(printer => printer[DriverInstalled].ToLower().Equals(Constants.True)); }
        }

        /// <summary>
        /// Installs the driver of the INF file: the printers of that driver get listed.
        /// </summary>
        /// <param name="sourceFilename">INF file, in the folder named after its driver.</param>
        /// <returns>True if driver installed, else false (no simulated printer has that driver).</returns>
        public bool Installdriver(string sourceFilename)
        {
            string[] pathParts = sourceFilename.Split('\\');
            string driverName = pathParts.Length > 1 ? pathParts[pathParts.Length - 2] : string.Empty;
            var printersOfDriver = Printers.Where(printer => printer[Constants.DriverName].Equals(driverName)).ToList();
            foreach (var printer in printersOfDriver)
            {
                printer[DriverInstalled] = Constants.TrueString;
            }

            BNCLog.WriteLogMsg("Simulator: driver " + driverName + " installed=" + (printersOfDriver.Count > 0));
            return printersOfDriver.Count > 0;
        }

        /// <summary>
        /// Checks the usb driver installed for Constants.PrinterName.
        /// </summary>
        public void CheckUSBDriverInstalled()
        {
            BNCDataProvider.IsDriverInstalled = false;
            BNCDataProvider.IsErrorOccured = false;
            foreach (var printer in ListedPrinters.Where(printer => printer[Constants.Name].ToLower().Equals(Constants.PrinterName.ToLower())))
            {
                BNCDataProvider.PortName = printer[Constants.PortName];
                if (BNCDataProvider.PortName.Contains(Constants.USB))
                {
                    BNCDataProvider.IsDriverInstalled = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Fills BNCDataProvider.PrinterList with the online USB printers.
        /// </summary>
        public void GetOnlinePrinterList()
        {
            BNCDataProvider.IsDriverInstalled = false;
            BNCDataProvider.IsErrorOccured = false;
            BNCDataProvider.PrinterList = new Dictionary<string, string>();
            foreach (var printer in ListedPrinters.Where(printer => printer[Constants.WorkOffline].ToLower().Equals(Constants.False)))
            {
                BNCDataProvider.PortName = printer[Constants.PortName];
                if (BNCDataProvider.PortName.Contains(Constants.USB))
                {
                    BNCDataProvider.PrinterList.Add(printer[Constants.Name], printer[Constants.DriverName]);
                }
            }
        }

        /// <summary>
        /// Checks whether a USB printer of the given driver is online.
        /// </summary>
        /// <param name="printerName">Driver name of the printer</param>
        public void CheckPrinterOnline(string printerName)
        {
            foreach (var printer in ListedPrinters.Where(printer => printer[Constants.DriverName].ToLower().Equals(printerName.ToLower())))
            {
                if (printer[Constants.WorkOffline].ToLower().Equals(Constants.True))
                {
                    BNCDataProvider.IsPrinterOnline = false;
                    BNCDataProvider.IsErrorOccured = true;
                }
                else
                {
                    BNCDataProvider.PortName = printer[Constants.PortName];
                    if (BNCDataProvider.PortName.Contains(Constants.USB))
                    {
                        BNCDataProvider.IsPrinterOnline = true;
                        Constants.PrinterName = printer[Constants.Name];
                        BNCDataProvider.IsErrorOccured = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the network printer on the card's IP port, or on its Bonjour name port when name
        /// based installation is required.
        /// </summary>
        /// <param name="printerName">Name of the printer.</param>
        /// <returns>True if printer added.</returns>
        public bool AddPrinter(string printerName)
        {
            return AddNetworkPrinter(printerName, BNCDataProvider.IsNameBasedDriverInstallationRequired ?
                "IP_" + BNCDataProvider.PrinterPortName + ".local.9100" : "IP_" + BNCDataProvider.BPSIpAddress);
        }

        /// <summary>
        /// Adds the Wi-Fi Direct printer, named after the card's port name, on its Bonjour name port.
        /// </summary>
        /// <param name="printerName">Name of the printer (not used, as in Win32ApiHelper).</param>
        /// <returns>True if printer added.</returns>
        public bool AddWiFiDirectPrinter(string printerName)
        {
            return AddNetworkPrinter(BNCDataProvider.PrinterPortName + Constants.UnderscoreWiFiDirect,
                "IP_" + BNCDataProvider.PrinterPortName + ".local.9100");
        }

        /// <summary>
        /// Adds or replaces a printer of the install driver; throws as the spooler does when that
        /// driver is not installed.
        /// </summary>
        private static bool AddNetworkPrinter(string printerName, string portName)
        {
            string driverName = BNCModelInitialization.GlobalSettingsProvider.InstallDriverName;
            if (!ListedPrinters.Any(printer => printer[Constants.DriverName].Equals(driverName)))
            {
                BNCLog.WriteLogMsg("Printer driver is unknown or not loaded");
                throw new Exception("WMI exception: Printer driver is unknown or not loaded");
            }

            Printers.RemoveAll(printer => printer[Constants.Name].Equals(printerName));
            Printers.Add(new Dictionary<string, string>
            {
                { Constants.Name, printerName },
                { Constants.DriverName, driverName },
                { Constants.PortName, portName },
                { Constants.WorkOffline, Constants.False },
                { DriverInstalled, Constants.TrueString }
            });
            BNCLog.WriteLogMsg("AddPrinter():Printername=" + printerName + " Port Name=" + portName + " DriverName=" + driverName);
            return true;
        }
    }
}
