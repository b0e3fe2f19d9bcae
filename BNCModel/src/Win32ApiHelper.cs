/*
 * Wraps Windows printer administration: it installs a driver package through the setup API, and it
 * reads or creates Win32_Printer and Win32_TCPIPPrinterPort instances through WMI. The query
 * methods enumerate every local printer instance and filter by name or driver name in memory. They
 * write their findings into static BNCDataProvider and Constants fields instead of returning them,
 * so callers read those fields after the call. The add methods first create or update a TCP/IP
 * port, then create a printer bound to that port's name, pausing after the save. Query failures
 * are logged and swallowed; add failures are logged and rethrown as a plain Exception.
 */
namespace BNCModel
{
    using BNCModel.Interfaces;
    using BNCModel.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Management;
    using System.Runtime.InteropServices;
    using System.Threading;

    /// <summary>
    /// Holds no instance state of its own; every result passes through static fields of
    /// BNCDataProvider and Constants, so calls made from different threads share and overwrite the
    /// same values.
    /// </summary>
    public class Win32ApiHelper : IWin32APIHelper
    {
        /// <summary>
        /// Scope handed to InitClass when binding the Win32_Printer class for the add methods; the
        /// query methods build their own scope from the default path instead.
        /// </summary>
        private static readonly ManagementScope OManagementScope;

        /// <summary>
        /// EntryPoint targets the wide-character export, and LPWStr marshaling matches it so the
        /// path is passed as UTF-16.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "AddFontResourceW", SetLastError = true)]
        public static extern int AddFontResource([In, MarshalAs(UnmanagedType.LPWStr)] string lpFileName);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);
        [DllImport("kernel32.dll")]
        public static extern bool WriteProfileString(string lpAppName, string lpKeyName, string lpString);

        /// <summary>
        /// SetLastError = true makes the runtime capture the thread's Win32 error right after the
        /// call, which is what lets Installdriver read it with Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern bool SetupCopyOEMInf(string sourceInfFileName, string oemSourceMediaLocation,OemSourceMediaType oemSourceMediaType, OemCopyStyle copyStyle, string destinationInfFileName, int destinationInfFileNameSize, ref int requiredSize, string destinationInfFileNameComponent);


        /// <summary>
        /// Values are ordinal, 0 through 3, and are passed to SetupCopyOEMInf as the media-type
        /// integer; Installdriver passes SpostPath with a null location string.
        /// </summary>
        public enum OemSourceMediaType
        {
            SpostNone,
            SpostPath,
            SpostUrl,
            SpostMax
        }

        /// <summary>
        /// Bit flags meant to be OR-ed together into the copy-style argument; Installdriver passes
        /// 0, so none of them apply.
        /// </summary>
        public enum OemCopyStyle
        {

            SpCopyDeletesource = 0x00000001,
            SpCopyReplaceonly = 0x00000002,
            SpCopyNewer = 0x00000004,
            SpCopyNewerOrSame = 0x00000004,
            SpCopyNooverwrite = 0x00000008,
            SpCopyNodecomp = 0x00000010,
            SpCopyLanguageaware = 0x00000020,
            SpCopySourceAbsolute = 0x00000040,
            SpCopySourcepathAbsolute = 0x00000080,
            SpCopyInUseNeedsReboot = 0x00000100,
            SpCopyForceInUse = 0x00000200,
            SpCopyNoskip = 0x00000400,
            SpFlagCabinetcontinuation = 0x00000800,
            SpCopyForceNooverwrite = 0x00001000,
            SpCopyForceNewer = 0x00002000,
            SpCopyWarnifskip = 0x00004000,
            SpCopyNobrowse = 0x00008000,
            SpCopyNewerOnly = 0x00010000,
            SpCopySourceSisMaster = 0x00020000,
            SpCopyOeminfCatalogOnly = 0x00040000,
            SpCopyReplaceBootFile = 0x00080000,
            SpCopyNoprune = 0x00100000
        }

        /// <summary>
        /// Installs InfFile driver.
        /// </summary>
        /// <param name="sourceFilename">Specifies the file name by searching the directory that sourceFileName specifies.</param>
        /// <returns>True if driver installed, else false.</returns>
        public bool Installdriver(string sourceFilename)
        {
            int requiredSize = 0;   // Receives required buffer size

            // A null destination name with size 0 asks only for the copy into the driver store,
            // not for the name it received there; the source is the INF path the caller passes.
            if (SetupCopyOEMInf(sourceFilename, null,
                            OemSourceMediaType.SpostPath, 0,
                            null, 0, ref requiredSize, null))
            {
                return true;
            }
            else
            {
                // Read before BNCLog runs, so the logging call cannot replace the captured error;
                // the method then reports failure as false rather than throwing.
                int lastError = Marshal.GetLastWin32Error();
                BNCLog.WriteLogMsg("Win32Error occured: ErrorCode=" + lastError);
                return false;
            }
        }

        /// <summary>
        /// Checks the usb driver installed.
        /// </summary>
        public void CheckUSBDriverInstalled()
        {
            // The flags are reset first, so they stay false unless a USB match is found or an
            // exception is logged, which sets the error flag.
            BNCDataProvider.IsDriverInstalled = false;
            BNCDataProvider.IsErrorOccured = false;
            try
            {
                // Connect to the WMI namespace scope for printers on the local machine
                ManagementScope managementScope = new ManagementScope(ManagementPath.DefaultPath);
                // Connect throws when WMI is unreachable, which lands in the catch and sets the
                // error flag.
                managementScope.Connect();

                //Querying the local computer Printers
                // a ManagementObjectSearcher to query 
                //the collection of managed objects below	
                SelectQuery query = new SelectQuery(Constants.SelectWin32Printer);
                //queries each WMI instance of the Win32_Printer class

                // ManagementObjectSearcher searches through all the managed objects in the 
                //ManagementScope, fit the spec of the given query and then 
                //returns the matched in a collection
                ManagementClass managementClass = new ManagementClass(Constants.Win32Printer);
                ManagementObjectSearcher searcher =
                    new ManagementObjectSearcher(managementScope, query);

                // Instances come from the Win32_Printer class itself, so every local printer is
                // enumerated and filtered in memory below; the using block disposes the collection
                // once the loop ends or breaks.
                using (ManagementObjectCollection printers = managementClass.GetInstances())
                {
                    // Matches Constants.PrinterName case-insensitively by lowering both sides; a
                    // printer whose Name is null would throw on ToString and end the whole check
                    // in the catch.
                    var matchingPrinters = from candidate in printers.Cast<ManagementObject>()
                                           where candidate != null
                                           let candidateName = candidate[Constants.Name].ToString().ToLower()
                                           where candidateName.Equals(Constants.PrinterName.ToLower())
                                           select candidate;

                    // The query is lazy, so each candidate is tested only as the foreach pulls it.
                    foreach (ManagementObject printer in matchingPrinters)
                    {
                        // PortName is overwritten for every matched printer, so after the loop it
                        // holds either the USB port that set the flag or, if none did, the port of
                        // the last match examined.
                        BNCDataProvider.PortName = (string)printer.GetPropertyValue(Constants.PortName);
                        // A substring test, so any port name containing the Constants.USB text
                        // anywhere counts as USB.
                        if (BNCDataProvider.PortName.Contains(Constants.USB))
                        {
                            BNCDataProvider.IsDriverInstalled = true;
                            // The first USB match wins; later matches are not examined.
                            break;
                        }
                    }
                }
            }
            catch (Exception exe)
            {
                // Lets callers tell a failed query from a printer that simply was not found, since
                // IsDriverInstalled reads false in both cases.
                BNCDataProvider.IsErrorOccured = true;
                BNCLog.WriteErrorLog(exe);
            }
        }

        /// <summary>
        /// Gets the online printer list.
        /// </summary>
        public void GetOnlinePrinterList()
        {
            // The catch below only logs, so after a failure callers see false flags and a
            // PrinterList holding whatever was added before the exception.
            BNCDataProvider.IsDriverInstalled = false;
            BNCDataProvider.IsErrorOccured = false;
            try
            {
                // A fresh dictionary per call replaces any earlier list; keys are printer names
                // and values are driver names.
                BNCDataProvider.PrinterList = new Dictionary<string, string>();
                // Connect to the WMI namespace scope for printers on the local machine
                ManagementScope managementScope = new ManagementScope(ManagementPath.DefaultPath);
                managementScope.Connect();

                //Querying the local computer Printers
                // a ManagementObjectSearcher to query 
                //the collection of managed objects below	
                SelectQuery query = new SelectQuery(Constants.SelectWin32Printer);
                //queries each WMI instance of the Win32_Printer class

                // ManagementObjectSearcher searches through all the managed objects in the 
                //ManagementScope, fit the spec of the given query and then 
                //returns the matched in a collection
                ManagementClass managementClass = new ManagementClass(Constants.Win32Printer);
                ManagementObjectSearcher searcher =
                    new ManagementObjectSearcher(managementScope, query);
                using (ManagementObjectCollection printers = managementClass.GetInstances())
                {
                    // A printer is kept when its WorkOffline text, lowered, equals
                    // Constants.False, or when its PrinterStatus value equals 7.
                    foreach (var onlinePrinter in
                        from printer in printers.Cast<ManagementObject>()
                        where printer[Constants.WorkOffline].ToString().ToLower().Equals
                        (Constants.False) || printer[Constants.PrinterStatus].Equals(7)
                        select printer)
                    {
                        BNCDataProvider.PortName = (string) onlinePrinter.GetPropertyValue(Constants.PortName);
                        // Only printers whose port name contains the USB text are listed; PortName
                        // is still overwritten for every kept printer.
                        if (BNCDataProvider.PortName.Contains(Constants.USB))
                        {
                            // Dictionary.Add throws ArgumentException on a repeated name, which
                            // stops the loop in the catch with the earlier entries kept.
                            BNCDataProvider.PrinterList.Add(onlinePrinter[Constants.Name].ToString(),
                                onlinePrinter[Constants.DriverName].ToString());
                        }
                    }
                }
            }
            catch (Exception exe)
            {
                BNCLog.WriteErrorLog(exe);
            }
        }

        /// <summary>
        /// Checks whether usb printer online and driver installed
        /// </summary>
        /// <param name="printerName">Printer name</param>
        public void CheckPrinterOnlineAndDriverInstalled(string printerName)
        {
            // No flags are reset first, so if no printer matches, IsPrinterOnline,
            // IsDriverInstalled and IsErrorOccured keep whatever earlier calls left in them.
            try
            {
                // Connect to the WMI namespace scope for printers on the local machine
                ManagementScope managementScope = new ManagementScope(ManagementPath.DefaultPath);
                managementScope.Connect();

                //Querying the local computer Printers
                // a ManagementObjectSearcher to query 
                //the collection of managed objects below	
                SelectQuery query = new SelectQuery(Constants.Root, Constants.SelectWin32Printer
                    );//queries each WMI instance of the Win32_Printer class

                // ManagementObjectSearcher searches through all the managed objects in the 
                //ManagementScope, fit the spec of the given query and then 
                //returns the matched in a collection
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(managementScope, query);

                ManagementClass managementClass = new ManagementClass(Constants.Win32Printer);
                using (ManagementObjectCollection printers = managementClass.GetInstances())
                {
                    // Matches the caller's printerName against Name case-insensitively; a null
                    // printerName throws on ToLower and is only logged.
                    var matchingPrinters = from candidate in printers.Cast<ManagementObject>()
                                           where candidate != null
                                           let candidateName = candidate[Constants.Name].ToString().ToLower()
                                           where candidateName.Equals(printerName.ToLower())
                                           select candidate;

                    foreach (ManagementObject printer in matchingPrinters)
                    {
                        // Offline means WorkOffline reads true after lowering or PrinterStatus
                        // converts to 7; Convert.ToInt32 makes the comparison independent of the
                        // numeric type WMI boxes.
                        if (printer[Constants.WorkOffline].ToString().ToLower().Equals
                            (Constants.True) ||
                            Convert.ToInt32(printer[Constants.PrinterStatus]) == 7)
                        {
                            // An offline match does not break the loop, so a later match that is
                            // online on a USB port can still overwrite these flags.
                            BNCDataProvider.IsPrinterOnline = false;
                            BNCDataProvider.IsErrorOccured = true;
                        }
                        else
                        {
                            // For an online printer whose port lacks the USB text, only PortName
                            // changes and the loop continues.
                            BNCDataProvider.PortName = (string)printer.GetPropertyValue(Constants.PortName);
                            if (BNCDataProvider.PortName.Contains(Constants.USB))
                            {
                                BNCDataProvider.IsPrinterOnline = true;
                                BNCDataProvider.IsDriverInstalled = true;
                                // Writes the exact-case WMI name back into the shared
                                // Constants.PrinterName, so later name-based checks such as
                                // CheckUSBDriverInstalled compare against this printer.
                                Constants.PrinterName = printer[Constants.Name].ToString();
                                BNCDataProvider.IsErrorOccured = false;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exe)
            {
                BNCLog.WriteErrorLog(exe);
            }
        }

        /// <summary>
        /// Checks whether printer online
        /// </summary>
        /// <param name="printerName">Printer name</param>
        public void CheckPrinterOnline(string printerName)
        {
            // Same flow as CheckPrinterOnlineAndDriverInstalled, but printers are matched by
            // driver name and IsDriverInstalled is left untouched; no flags are reset first.
            try
            {
                // Connect to the WMI namespace scope for printers on the local machine
                ManagementScope managementScope = new ManagementScope(ManagementPath.DefaultPath);
                managementScope.Connect();

                //Querying the local computer Printers
                // a ManagementObjectSearcher to query 
                //the collection of managed objects below	
                SelectQuery query = new SelectQuery(Constants.Root, Constants.SelectWin32Printer
                    );//queries each WMI instance of the Win32_Printer class

                // ManagementObjectSearcher searches through all the managed objects in the 
                //ManagementScope, fit the spec of the given query and then 
                //returns the matched in a collection
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(managementScope, query);

                ManagementClass managementClass = new ManagementClass(Constants.Win32Printer);
                using (ManagementObjectCollection printers = managementClass.GetInstances())
                {
                    // Several printers can share one driver, so every printer using that driver is
                    // a candidate and is tested in enumeration order.
                    var matchingPrinters = from candidate in printers.Cast<ManagementObject>()
                                           where candidate != null
                                           let candidateDriverName = candidate[Constants.DriverName].ToString().ToLower()
                                           where candidateDriverName.Equals(printerName.ToLower())
                                           select candidate;

                    foreach (ManagementObject printer in matchingPrinters)
                    {
                        if (printer[Constants.WorkOffline].ToString().ToLower().Equals
                            (Constants.True) ||
                            Convert.ToInt32(printer[Constants.PrinterStatus]) == 7)
                        {
                            // No break here; a later printer with the same driver that is online
                            // on a USB port turns the result back to online.
                            BNCDataProvider.IsPrinterOnline = false;
                            BNCDataProvider.IsErrorOccured = true;
                        }
                        else
                        {
                            BNCDataProvider.PortName = (string)printer.GetPropertyValue(Constants.PortName);
                            if (BNCDataProvider.PortName.Contains(Constants.USB))
                            {
                                BNCDataProvider.IsPrinterOnline = true;
                                // For example, with two printers on the same driver, the first
                                // offline and the second online on a USB port, the loop ends with
                                // IsPrinterOnline true, IsErrorOccured false and PrinterName set
                                // to the second printer's name.
                                Constants.PrinterName = printer[Constants.Name].ToString();
                                BNCDataProvider.IsErrorOccured = false;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exe)
            {
                BNCLog.WriteErrorLog(exe);
            }
        }

        /// <summary>
        /// Adds the printer.
        /// </summary>
        /// <param name="printerName">Name of the printer.</param>
        /// <returns>True if printer added, else false.</returns>
        public bool AddPrinter(string printerName)
        {
            // Stays false only when CreateInstance yields null, since every other failure leaves
            // through the rethrow in the catch.
            bool isPrinterAdded = false;
            try
            {
                // The port is saved first because the printer's PortName must name a port; an
                // exception from AddPort also lands in the catch below.
                ManagementObject port = AddPort();

                ManagementObject printer = InitClass(Constants.Win32Printer).CreateInstance();

                if (printer != null)
                {
                    // If AddPort returned null, this indexer throws NullReferenceException and
                    // goes to the catch.
                    printer[Constants.PortName] = port[Constants.Name];
                }
                if (printer != null)
                {
                    printer["Location"] = Constants.SyranexNetworkPrinter;
                    printer["Comment"] = BNCModelInitialization.GlobalSettingsProvider.InstallDriverName;
                    printer[Constants.DriverName] = BNCModelInitialization.GlobalSettingsProvider.InstallDriverName;
                    // DeviceID is the Win32_Printer key, so the caller's printerName becomes the
                    // printer's name.
                    printer["DeviceID"] = printerName;
                    printer[Constants.WorkOffline] = false;
                }
                var putOptions = new PutOptions();
                // UpdateOrCreate updates an existing instance with the same key instead of failing
                // on it.
                putOptions.Type = PutType.UpdateOrCreate;
                // save the printer.
                if (printer != null)
                {
                    printer.Put(putOptions);
                    // Blocks the calling thread for five seconds (Thread.Sleep takes milliseconds)
                    // after the save, before success is reported.
                    Thread.Sleep(5000);
                    isPrinterAdded = true;
                    BNCLog.WriteLogMsg("AddPrinter(): Port Created as below");
                    BNCLog.WriteLogMsg("AddPrinter():Port Name=" + printer[Constants.PortName]);
                    BNCLog.WriteLogMsg("AddPrinter():DriverName=" +
                                       printer[Constants.DriverName]);
                    BNCLog.WriteLogMsg("AddPrinter():DeviceID=" + printer["DeviceID"]);
                }
            }
            catch (Exception exe)
            {
                // The last Win32 error is mapped to a log message for the spooler codes listed;
                // any other value is logged as a plain number.
                int lastError = Marshal.GetLastWin32Error();

                switch (lastError)
                {
                    case 1796:
                        BNCLog.WriteLogMsg("The specified port is unknown");
                        break;
                    case 1797:
                        BNCLog.WriteLogMsg("Printer driver is unknown or not loaded");
                        break;
                    case 1798:
                        BNCLog.WriteLogMsg("The print processor is unknown");
                        break;
                    case 1801:
                        BNCLog.WriteLogMsg("Printer name is invalid");
                        break;
                    case 1802:
                        BNCLog.WriteLogMsg("Printer name already exists");
                        break;
                    default:
                        BNCLog.WriteLogMsg("An error occured. Errorcode: " + lastError);
                        break;
                }

                // Only the original message is carried over, not the original exception as an
                // inner exception, so callers lose its type and stack trace.
                throw new Exception(string.Format("WMI exception: {0}", exe.Message));
            }
            return isPrinterAdded;
        }

        /// <summary>
        /// Adds the port.
        /// </summary>
        /// <returns>Management object details</returns>
        private ManagementObject AddPort()
        {
            // Built from the class name alone, so this uses the default scope rather than
            // OManagementScope.
            ManagementClass portClass = new ManagementClass("Win32_TCPIPPrinterPort");
            ManagementObject port = portClass.CreateInstance();
            if (port != null)
            {
                // Chooses between a host-name port and an IP port; the port name is also its WMI
                // key, so the same input reuses and updates the same port.
                if (BNCDataProvider.IsNameBasedDriverInstallationRequired)
                {
                    port["HostAddress"] = BNCDataProvider.PrinterPortName + Constants.LocalString;
                    // For example, PrinterPortName "PRN42" gives the name "IP_PRN42.local.9100"
                    // and a host address of "PRN42" followed by Constants.LocalString.
                    port[Constants.Name] = "IP_" + BNCDataProvider.PrinterPortName + ".local.9100";
                }
                else
                {
                    port[Constants.Name] = "IP_" + BNCDataProvider.BPSIpAddress;
                    port["HostAddress"] = BNCDataProvider.BPSIpAddress;
                }
                // The same TCP port number is set in both branches.
                port["PortNumber"] = 9100;
                port["Protocol"] = 1;

                port["SNMPCommunity"] = "public";
                port["SNMPEnabled"] = false;
                port["SNMPDevIndex"] = 1;
            }

            var putOptions = new PutOptions();
            putOptions.Type = PutType.UpdateOrCreate;
            // save the port.
            if (port != null)
            {
                port.Put(putOptions);
                // Pauses for Constants.Second milliseconds after the save, before AddPrinter binds
                // a printer to this port.
                Thread.Sleep(Constants.Second);
                BNCLog.WriteLogMsg("AddPrinter(): Port Created as below");
                BNCLog.WriteLogMsg("AddPrinter():Port Name=" + port[Constants.Name]);
                BNCLog.WriteLogMsg("AddPrinter():HostAddress=" + port["HostAddress"]);
                BNCLog.WriteLogMsg("AddPrinter():PortNumber=" + port["PortNumber"]);
                BNCLog.WriteLogMsg("AddPrinter():Protocol=" + port["Protocol"]);
                BNCLog.WriteLogMsg("AddPrinter():SNMPEnabled=" + port["SNMPCommunity"]);
                BNCLog.WriteLogMsg("AddPrinter():SNMPEnabled=" +
                                   port["SNMPEnabled"]);
                BNCLog.WriteLogMsg("AddPrinter():SNMPDevIndex=" + port["SNMPDevIndex"]);
            }
            // May return null when CreateInstance returned null; AddPrinter then fails at the port
            // indexer.
            return port;
        }

        /// <summary>
        /// Inits the class.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        /// <returns>Management class</returns>
        private static ManagementClass InitClass(string className)
        {
            // The path holds only the class name; the namespace comes from the scope passed to the
            // constructor.
            ManagementPath managementPath = new ManagementPath(className);
            try
            {
                return new ManagementClass(OManagementScope, managementPath, null);
            }
            catch (Exception exe)
            {
                // Rewraps the failure as a plain Exception with the WMI message, which the add
                // methods' catch then logs and wraps again.
                throw new Exception(string.Format("WMI exception: {0}", exe.Message));
            }
        }

        /// <summary>
        /// To add a wifi printer to the system.
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns>True if printer added else false</returns>
        public bool AddWiFiDirectPrinter(string printerName)
        {
            bool isPrinterAdded = false;
            try
            {
                // The Wi-Fi Direct port is always host-name based, regardless of
                // IsNameBasedDriverInstallationRequired.
                ManagementObject port = AddWiFiDirectPort();

                ManagementObject printer = InitClass(Constants.Win32Printer).CreateInstance();

                if (printer != null)
                {
                    printer[Constants.PortName] = port[Constants.Name];
                }
                if (printer != null)
                {
                    // Removing Constants.LocalString from the host recovers PrinterPortName;
                    // Replace removes every occurrence, not only the trailing one.
                    string printerporrt = port["HostAddress"].ToString().Replace(Constants.LocalString, string.Empty);
                    printer["Location"] = Constants.SyranexNetworkPrinter;
                    printer["Comment"] = BNCModelInitialization.GlobalSettingsProvider.InstallDriverName;
                    printer[Constants.DriverName] = BNCModelInitialization.GlobalSettingsProvider.InstallDriverName;
                    // For example, PrinterPortName "PRN42" gives the DeviceID "PRN42" followed by
                    // Constants.UnderscoreWiFiDirect, so the printer name is built from the port
                    // host.
                    printer["DeviceID"] = printerporrt + Constants.UnderscoreWiFiDirect;
                    printer[Constants.WorkOffline] = false;
                }
                var putOptions = new PutOptions();
                putOptions.Type = PutType.UpdateOrCreate;
                // save the printer.
                if (printer != null)
                {
                    printer.Put(putOptions);
                    // Same five-second block as AddPrinter before success is reported.
                    Thread.Sleep(5000);
                    isPrinterAdded = true;
                    BNCLog.WriteLogMsg("AddPrinter(): Port Created as below");
                    BNCLog.WriteLogMsg("AddPrinter():Printername =" + printer["DeviceID"]);
                    BNCLog.WriteLogMsg("AddPrinter():Port Name=" + printer[Constants.PortName]);
                    BNCLog.WriteLogMsg("AddPrinter():Port Name=" + printer[Constants.PortName]);
                    BNCLog.WriteLogMsg("AddPrinter():DriverName=" +
                                       printer[Constants.DriverName]);
                    BNCLog.WriteLogMsg("AddPrinter():DeviceID=" + printer["DeviceID"]);
                }
            }
            catch (Exception exe)
            {
                // Same error mapping and rethrow as AddPrinter, so callers see a plain Exception
                // carrying only the WMI message.
                int lastError = Marshal.GetLastWin32Error();

                switch (lastError)
                {
                    case 1796:
                        BNCLog.WriteLogMsg("The specified port is unknown");
                        break;
                    case 1797:
                        BNCLog.WriteLogMsg("Printer driver is unknown or not loaded");
                        break;
                    case 1798:
                        BNCLog.WriteLogMsg("The print processor is unknown");
                        break;
                    case 1801:
                        BNCLog.WriteLogMsg("Printer name is invalid");
                        break;
                    case 1802:
                        BNCLog.WriteLogMsg("Printer name already exists");
                        break;
                    default:
                        BNCLog.WriteLogMsg("An error occured. Errorcode: " + lastError);
                        break;
                }
                throw new Exception(string.Format("WMI exception: {0}", exe.Message));
            }
            return isPrinterAdded;
        }


        /// <summary>
        /// Adds the port.
        /// </summary>
        /// <returns>Management object details</returns>
        private ManagementObject AddWiFiDirectPort()
        {
            // Uses the same layout as the host-name branch of AddPort; AddWiFiDirectPrinter relies
            // on HostAddress being PrinterPortName followed by Constants.LocalString to derive its
            // DeviceID.
            ManagementClass portClass = new ManagementClass("Win32_TCPIPPrinterPort");
            ManagementObject port = portClass.CreateInstance();
            if (port != null)
            {
                port["HostAddress"] = BNCDataProvider.PrinterPortName + Constants.LocalString;
                port[Constants.Name] = "IP_" + BNCDataProvider.PrinterPortName + ".local.9100";
                port["PortNumber"] = 9100;
                port["Protocol"] = 1;

                port["SNMPCommunity"] = "public";
                port["SNMPEnabled"] = false;
                port["SNMPDevIndex"] = 1;
            }

            var putOptions = new PutOptions();
            putOptions.Type = PutType.UpdateOrCreate;
            // save the port.
            if (port != null)
            {
                // Saved with UpdateOrCreate, so a port left by an earlier run with the same name
                // is updated; the method returns right after the save and logging.
                port.Put(putOptions);
                BNCLog.WriteLogMsg("AddPrinter(): Port Created as below");
                BNCLog.WriteLogMsg("AddPrinter():Port Name=" + port[Constants.Name]);
                BNCLog.WriteLogMsg("AddPrinter():HostAddress=" + port["HostAddress"]);
                BNCLog.WriteLogMsg("AddPrinter():PortNumber=" + port["PortNumber"]);
                BNCLog.WriteLogMsg("AddPrinter():Protocol=" + port["Protocol"]);
                BNCLog.WriteLogMsg("AddPrinter():SNMPEnabled=" + port["SNMPCommunity"]);
                BNCLog.WriteLogMsg("AddPrinter():SNMPEnabled=" +
                                   port["SNMPEnabled"]);
                BNCLog.WriteLogMsg("AddPrinter():SNMPDevIndex=" + port["SNMPDevIndex"]);
            }
            // May return null when CreateInstance returned null, which makes AddWiFiDirectPrinter
            // throw at its first port indexer.
            return port;
        }
    }
}
