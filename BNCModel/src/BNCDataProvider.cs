namespace BNCModel
{
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Net;

    /// <summary>
    /// Holds the values read from the network card (BNC...) and the values entered on the PC
    /// side (PC...) that the workflows send, and runs the workflows.
    /// </summary>
    public class BNCDataProvider
    {
        #region Status of the last command

        public static bool IsErrorOccured;
        public static int Errorcode;
        public static ArrayList Parsedresponse;

        #endregion Status of the last command

        #region Card details

        public static string SKUModel;
        public static string BootMode;
        public static string ProtocolVersion;
        public static int HardwareVersion;
        public static double FirmwareVersion;
        public static string PCHostName;
        public static string EthernetMACAddress;
        public static string WiFiMACAddress;
        public static string PrinterPortName;

        public static bool IsBNCEthernetEnabled;
        public static bool IsBNCWiFiEnabled;
        public static bool IsBNCWiFiDirectEnabled;
        public static bool IsBNCBTEnabled;
        public static bool IsBNCCableConnected;
        public static bool IsWiFiDirectEnabled;
        public static bool IsPCEthernetEnabled;
        public static bool IsPCWiFiEnabled;
        public static bool IsPCWiFiDirectEnabled;
        public static bool IsPCBTEnabled;

        #endregion Card details

        #region Network settings

        public static bool IsBNCDHCPEnabled;
        public static IPAddress BPSIpAddress;
        public static IPAddress BNCSubnetMask;
        public static IPAddress BNCGateway;
        public static IPAddress BPSPrimaryDNSServer;
        public static IPAddress BPSSecondaryDNSServer;
        public static bool IsPCDHCPEnabled;

        #endregion Network settings

        #region Wi-Fi

        public static int WiFiListCount;
        public static ArrayList WiFiScanList;
        public static Dictionary<string, string> ConnectedSSIDList;
        public static Dictionary<string, string> CurrentSelectedWiFiList;
        public static string CurrentPasskeyEntered;
        public static string WepSecurity;
        public static string OtherNetworkType;
        public static string OtherPersonalSSID;
        public static string OtherPersonalSecurity;
        public static string OtherEnterpriseSSID;
        public static string OtherEnterpriseSecurity;
        public static string EnterpriseAuthenticationType;
        public static string EnterpriseUserName;
        public static string EnterprisePassword;
        public static string EnterprisePrivateKeyPassword;
        public static string EntprCertificateAuthority;
        public static string EntprClientCertification;
        public static string EntprClientPrivateKey;

        /// <summary>
        /// One entry per certificate file to send: its kind and path.
        /// </summary>
        public static List<ArrayList> EnterPriseFileDetails;

        #endregion Wi-Fi

        #region Wi-Fi Direct

        public static short WiFiDirectMode;
        public static IPAddress BPSWiFiDirectIPAddress;
        public static string BNCWiFiDirectSSID;
        public static string BNCWiFiDirectPassKey;
        public static short PCWiFiDirectMode;
        public static string PCWiFiDirectSSID;
        public static string PCWiFiDirectPassKey;

        #endregion Wi-Fi Direct

        #region Bluetooth

        public static string BNCBluetoothName;
        public static string BNCBluetoothMode;
        public static bool IsBNCBlueToothEncription;
        public static string BNCBlueToothPIN;
        public static string PCBluetoothName;
        public static string PCBluetoothMode;
        public static bool IsPCBlueToothEncription;
        public static string PCBlueToothPIN;

        #endregion Bluetooth

        #region PC side

        /// <summary>
        /// USB printers found on the PC: printer name and driver name.
        /// </summary>
        public static Dictionary<string, string> PrinterList;
        public static string PortName;
        public static bool IsDriverInstalled;
        public static bool IsPrinterOnline;
        public static bool IsNameBasedDriverInstallationRequired;
        public static bool IsPCConfigInvoked;
        public static bool RequiredPCConfigOldSeup;

        #endregion PC side

        public BNCDataProvider()
        {
            this.BNCDriverInstaller = new BNCDriverInstaller();
        }

        public BNCDriverInstaller BNCDriverInstaller { get; set; }

        /// <summary>
        /// The workflow last started by StartProcess.
        /// </summary>
        public ProgressProcessModel ProgressProcessModel { get; set; }

        /// <summary>
        /// Starts the workflow named by ProgressProcessModel.CurrentWF on the worker, with the
        /// workflow's model as the worker's argument. Hands back the starting progress text and
        /// the number of steps.
        /// </summary>
        public void StartProcess(BackgroundWorker worker, out string output, out int progressValue)
        {
            // A new run starts clear of the last run's error and connection status.
            IsErrorOccured = false;
            Errorcode = 0;
            ProgressProcessModel.CurrentStatus = null;
            this.ProgressProcessModel = new ProgressProcessModel();
            progressValue = this.ProgressProcessModel.ProgressValue;
            output = string.Format(Utilities.Constants.InProgressOf, 0, progressValue);
            worker.RunWorkerAsync(this.ProgressProcessModel);
        }
    }
}
