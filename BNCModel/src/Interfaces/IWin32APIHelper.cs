namespace BNCModel.Interfaces
{
    /// <summary>
    /// Printer and driver calls on the Windows spooler, answered by the real spooler or by the
    /// simulated printers.
    /// </summary>
    public interface IWin32APIHelper
    {
        /// <summary>
        /// Installs the driver of the given INF file, true if installed.
        /// </summary>
        bool Installdriver(string sourceFilename);

        /// <summary>
        /// Sets BNCDataProvider.IsDriverInstalled when Constants.PrinterName is on a USB port.
        /// </summary>
        void CheckUSBDriverInstalled();

        /// <summary>
        /// Fills BNCDataProvider.PrinterList with the online USB printers (name, driver name).
        /// </summary>
        void GetOnlinePrinterList();

        /// <summary>
        /// Checks whether a USB printer with the given driver is online.
        /// </summary>
        void CheckPrinterOnline(string printerName);

        /// <summary>
        /// Adds the network printer, true if added.
        /// </summary>
        bool AddPrinter(string printerName);

        /// <summary>
        /// Adds the Wi-Fi Direct printer, true if added.
        /// </summary>
        bool AddWiFiDirectPrinter(string printerName);
    }
}
