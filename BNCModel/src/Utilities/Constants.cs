/*
 * Holds the values shared across the model: request prefixes and separators, reply status words
 * and sizes, firmware thresholds, Wi-Fi strings, message resource keys, Win32_Printer property
 * names, paths, installer switches and Windows names. Most members are const, but a few are
 * mutable statics: PrinterName, which CheckPrinterOnline overwrites with the name of the online
 * USB printer it finds, and the lists that stay null until their Get method runs. Lowercase True
 * and False are the forms the printer helpers compare against after ToLower, while TrueString is
 * the form written into a simulated printer.
 */
namespace BNCModel.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Values shared by the model, the view models and the view: request encodings, reply
    /// statuses, firmware thresholds, paths, message resource keys and the lists filled at start.
    /// </summary>
    public static class Constants
    {
        #region Request encodings

        // FormRequest strips IP (2 characters), Byte (4) and FileSize (8) from the front of an
        // item, and one trailing ASCII 31 or 241 character.
        public const string IP = "IP";
        public const string Byte = "Byte";
        public const string FileSize = "FileSize";
        public const string ASCIIFor31 = "\u001F";
        public const string ASCIIFor241 = "\u00F1";
        /// <summary>
        /// The char forms hold the same characters as the string forms above, for calls that take a
        /// char.
        /// </summary>
        public const char ASCIIFor31Char = '\u001F';
        public const char ASCIIFor241Char = '\u00F1';
        /// <summary>
        /// TrueString differs from True only in case; because ListedPrinters lowercases
        /// DriverInstalled before comparing it with True, a printer marked with TrueString is
        /// listed.
        /// </summary>
        public const string TrueString = "True";
        public const string FalseString = "False";
        public const string PrivateMode = "Private";
        public const string PublicMode = "Public";
        public const string OffMode = "Off";

        #endregion Request encodings

        #region Reply

        /// <summary>
        /// Status words at bytes 8-9 of a reply.
        /// </summary>
        public enum BPSResponseStatus
        {
            /// <summary>
            /// Only Complete is zero, so any non-zero status word means the request did not
            /// succeed.
            /// </summary>
            Complete = 0x00,
            UnknownCmd = 0x01,
            ImproperParam = 0x02,
            RetryCommand = 0x03,
            UnsupportedCommand = 0x04,
            CardNotFound = 0x05,
            CREDIT_CARD_READER_OR_DEVICEID_NOT_CONNECTED = 0x06
        }

        // Header 27 66, 4 byte length, 2 byte command, 2 byte status.
        public const int BPSUpToSatusLength = 10;
        public const int BPSReadyRetryCountIfNotSuccess = 3;
        public const int MaxFileSizeToTransfer = 4096;
        public const int Zero = 0;
        public const int Second = 1000;
        public const string ZeroX = "0x";
        public const string ZeroZero = "00";
        public const string Hyphen = "-";
        public const string Normal = "Normal";
        public const string SerialDebug = "Serial Debug";
        /// <summary>
        /// Three octets ending in a colon, so an address that begins with them can be matched with
        /// a prefix test.
        /// </summary>
        public const string SyranexMACAddress = "00:1B:A9:";

        #endregion Reply

        #region Firmware versions

        /// <summary>
        /// Versions are plain doubles compared numerically: firmware 1.48 is below
        /// FWVersionSupportedGetEthCableStatus (1.5), while 1.6 reaches both it and
        /// FWVersionSupportedConnectEnterpriseSSID1.
        /// </summary>
        public const double FWVersion1Point48 = 1.48;
        public const double FWVersionSupportedGetEthCableStatus = 1.5;
        public const double FWVersionNotSupportedEnterPrise = 1.3;
        public const double FWVersionSupportedScanlistAndGetWiFiDetailsCommaSeparator = 1.4;
        public const double FWVersionSupportedConnectEnterpriseSSID1 = 1.6;
        public const double BPS2FWversion = 2.0;

        #endregion Firmware versions

        #region Wi-Fi

        /// <summary>
        /// Ten, the same as the number of keys GetWiFiList puts into WiFiList.
        /// </summary>
        public const int PerNetworkListCount = 10;
        public const char CommaChar = ',';
        public const string CommaString = ",";
        public const string DotString = ".";
        public const string NullString = "";
        public const string NewLineChar = "\n";
        public const string Connected = "1";
        public const string Personal = "Personal";
        public const string Enterprise = "Enterprise";
        /// <summary>
        /// NONE and None differ only in case, so comparisons against them are case-sensitive unless
        /// the caller lowercases.
        /// </summary>
        public const string NONE = "NONE";
        public const string None = "None";
        public const string OPEN = "OPEN";
        public const string WEP = "WEP";
        public const string PSK = "PSK";
        public const string EAP = "EAP";
        public const string HyphenPSK = "-PSK";
        public const string HyphenEAP = "-EAP";
        public const string CCMP = "CCMP";
        public const string AES = "AES";
        public const string WPAWPA2 = "WPA/WPA2";
        public const string WPAAuto = "WPA-Auto";
        public const string PfxExtension = ".pfx";
        /// <summary>
        /// File dialog filter: description, a pipe, then semicolon-separated patterns.
        /// </summary>
        public const string CertificateFilter = "Certificate files (*.pem;*.cer;*.crt;*.der;*.pfx;*.key)|*.pem;*.cer;*.crt;*.der;*.pfx;*.key";
        public const string UnableToAcquireNetworkAddress = "Unable_To_Acquire_Network_Address";
        /// <summary>
        /// Anchored at both ends and requiring at least one character: "BNC_Printer-1" matches,
        /// while "BNC Printer" (space) and an empty name do not.
        /// </summary>
        public const string PrinterNameExp = "^[a-zA-Z0-9_-]+$";
        /// <summary>
        /// Composite format string: string.Format(InProgressOf, 3, 10) gives "3 of 10".
        /// </summary>
        public const string InProgressOf = "{0} of {1}";

        /// <summary>
        /// Keys of one scan list record, in the order the card sends its fields.
        /// </summary>
        public static List<string> WiFiList;

        #endregion Wi-Fi

        #region Message resource keys

        /// <summary>
        /// These are resource key names, not display text.
        /// </summary>
        public const string MessageBNCNotPresent = "Message_BNCNotPresent";
        public const string MessageChangePINSuccess = "Message_ChangePINSuccess";
        public const string MessageConnectionFail = "Message_ConnectionFail";
        public const string MessageConnectionFailForOthers = "Message_ConnectionFailForOthers";
        public const string MessageConnectionSuccess = "Message_ConnectionSuccess";
        public const string MessageExitWithoutSave = "Message_ExitWithoutSave";
        public const string MessageUSBConnectionLost = "Message_USBConnectionLost";
        public const string MessageUnableToAquireNWAddress = "Message_UnableToAquireNWAddress";
        public const string MessageUnableToGetResponseFromPrinter = "Message_UnableToGetResponseFromPrinter";
        public const string UnableToConnectTo = "Unable_To_Connect_To";

        #endregion Message resource keys

        #region Printers

        /// <summary>
        /// WMI class, namespace and query; Name, DriverName, PortName and WorkOffline below are
        /// Win32_Printer properties and are also the keys of each simulated printer dictionary.
        /// </summary>
        public const string Win32Printer = "Win32_Printer";
        public const string Root = @"root\cimv2";
        public const string SelectWin32Printer = "Select * from Win32_Printer";
        public const string Name = "Name";
        public const string DriverName = "DriverName";
        public const string PortName = "PortName";
        public const string PrinterStatus = "PrinterStatus";
        public const string WorkOffline = "WorkOffline";
        public const string True = "true";
        public const string False = "false";
        /// <summary>
        /// Port names are tested with a case-sensitive Contains, so any port whose name includes
        /// USB counts.
        /// </summary>
        public const string USB = "USB";
        /// <summary>
        /// The simulator builds Bonjour-name ports as "IP_" + port name + ".local.9100".
        /// </summary>
        public const string LocalString = ".local";
        /// <summary>
        /// AddWiFiDirectPrinter appends this to the card's port name: "BNC1" becomes
        /// "BNC1_WiFiDirect".
        /// </summary>
        public const string UnderscoreWiFiDirect = "_WiFiDirect";
        public const string SyranexNetworkPrinter = "Syranex Network Printer";
        public const string ZeroIPAddress = "0.0.0.0";

        /// <summary>
        /// The printer the card is reached through; set when the printer is chosen.
        /// </summary>
        public static string PrinterName = string.Empty;

        #endregion Printers

        #region Paths and installers

        /// <summary>
        /// Folder of the running program, without a trailing separator.
        /// </summary>
        public static readonly string ApplicationDir = Path.GetDirectoryName(typeof(Constants).Assembly.Location);

        /// <summary>
        /// These paths start with a backslash so they can be concatenated onto ApplicationDir,
        /// which has no trailing separator: ApplicationDir + ConfigXMLFilePath gives the folder
        /// followed by \Config.xml.
        /// </summary>
        public const string BackSlashPreRequisites = "\\PreRequisites";
        public const string BackSlashInstallerOnly = "\\Installer";
        public const string InstallerPreRequisites = "\\Installer\\PreRequisites";
        public const string BACKSLASHInstallerPreRequisites = "\\Installer\\PreRequisites";
        public const string ConfigXMLFilePath = "\\Config.xml";
        /// <summary>
        /// Path.GetTempPath ends with a separator, so plain concatenation is enough here.
        /// </summary>
        public static readonly string TempCongigXMLPath = Path.GetTempPath() + "Config.xml";
        public const string PCConfigInstalledFolder = "\\Syranex Corporation\\Syranex Network Card Configuration Utility";
        /// <summary>
        /// Static rather than const, so this value and BonjourSetupFile can be changed at run time.
        /// </summary>
        public static string PCConfigExeName = "\\PC Config App.exe";
        public const string PCConfigApp = "PC Config App";
        public const string SyranexNetworkCardConfigurationUtility = "Syranex Network Card Configuration Utility";
        public const string BNCConfigAppForBTOnlySKUVersion = "1.0.0";
        public const string BNCUserManual = "\\UserManual.pdf";
        public const string Lang = "\\lang.ini";
        public const string WPAEntConf = "\\wpa_ent.conf";
        public static string BonjourSetupFile = "\\BonjourMSIs\\Bonjour.msi";
        /// <summary>
        /// msiexec switches: /qn runs with no user interface, /x uninstalls and /I installs.
        /// </summary>
        public const string SilentInstallation = "/qn";
        public const string Msiexec = "msiexec.exe";
        public const string MSIEXEC = "MsiExec.exe";
        public const string BNCConfigAppSilentInstallation = "/x";
        public const string BNCConfigAppUIOption = "/qn";
        public const string CommandSeparation = " ";
        /// <summary>
        /// S-1-5-18 is the LocalSystem SID; adding a product code subkey and then InstallProperties
        /// gives the key that holds the DisplayName and UninstallString values.
        /// </summary>
        public const string ProductCodePath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products";
        public const string InstallProperties = "\\InstallProperties";
        public const string DisplayName = "DisplayName";
        public const string UninstallString = "UninstallString";
        public const string UninstallStringI = "/I";
        public const string LanguageCulture = "LanguageCulture";
        public const string CplonSpace = ": ";

        #endregion Paths and installers

        #region Windows

        /// <summary>
        /// The Win32 HWND_BROADCAST handle and the WM_FONTCHANGE message number; sending the
        /// message to that handle tells all top-level windows that the installed fonts changed.
        /// </summary>
        public static readonly IntPtr HwndBroadcast = new IntPtr(0xffff);
        public const int WMFontchange = 0x001D;
        public const string Win32 = "Win32";
        public const string Win64 = "Win64";
        /// <summary>
        /// Ends with a space, so Windows + Windows7 gives "Windows 7".
        /// </summary>
        public const string Windows = "Windows ";
        public const string Windows95 = "95";
        public const string NightEight = "98";
        public const string NightEightSE = "98 SE";
        public const string TripleTwoA = "2222A";
        public const string ME = "ME";
        public const string NT3Point51 = "NT 3.51";
        public const string NT4 = "NT 4.0";
        public const string Windows2000 = "2000";
        public const string WindowsXP = "XP";
        public const string Vista = "Vista";
        public const string Windows7 = "7";
        public const string Windows8 = "8";
        public const string Windows8Point1 = "8.1";

        #endregion Windows

        #region Lists filled at start

        /// <summary>
        /// These stay null until their Get method runs, and each call replaces the whole collection
        /// with a new instance.
        /// </summary>
        public static Dictionary<ushort, string> SKUModels;
        public static List<string> USBFlowScreens;
        public static List<string> EthernetFlowScreens;
        public static List<string> WiFiFlowScreens;

        public static void GetWiFiList()
        {
            WiFiList = new List<string> { "SSID", "RSSI", "Channel", "BNCSecurity", "Privacy", "BSSID", "Mode", "Band", "Security", "Network" };
        }

        public static void GetSKUModels()
        {
            // Keys are ushort codes 1 to 3, each mapped to the name of a product variant.
            SKUModels = new Dictionary<ushort, string>
            {
                { 1, "BNC Wi-Fi/Ethernet/Bluetooth" },
                { 2, "BNC Ethernet/Bluetooth" },
                { 3, "BNC Bluetooth" }
            };
        }

        public static void GetUSBFlowScreenslist()
        {
            // Screens of the USB flow, in the order they appear in the list.
            USBFlowScreens = new List<string> { "SelectPrinter", "LoadingWheelView", "ConfigUtilityRoot" };
        }

        public static void GetEthernetFlowScreenslist()
        {
            // The Ethernet flow keeps General, Network and FactoryReset, in the same order as the
            // Wi-Fi flow.
            EthernetFlowScreens = new List<string> { "General", "Network", "FactoryReset" };
        }

        public static void GetWiFiFlowScreenslist()
        {
            // Adds the WiFi, WiFiDirect and Bluetooth screens between Network and FactoryReset,
            // which stays last as in the Ethernet flow.
            WiFiFlowScreens = new List<string> { "General", "Network", "WiFi", "WiFiDirect", "Bluetooth", "FactoryReset" };
        }

        #endregion Lists filled at start
    }
}
