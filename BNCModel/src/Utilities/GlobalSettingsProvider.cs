namespace BNCModel.Utilities
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Settings read from Config.xml at start, and values of the PC found at start.
    /// </summary>
    public class GlobalSettingsProvider
    {
        public bool IsSimulatorModeOn { get; set; }
        public string SelectedLanguage { get; set; }

        public List<string> PersonalNetworkSecurityList { get; set; }
        public List<string> EnterpriseNetworkSecurityList { get; set; }
        public List<string> EnterpriseAuthenticationTypesList { get; set; }
        public List<string> BluetoothModes { get; set; }

        // For each enterprise authentication type: each field and whether it is required.
        public Dictionary<string, string> EAPTLSList { get; set; }
        public Dictionary<string, string> EAPTTLSPAPList { get; set; }
        public Dictionary<string, string> EAPTTLSCHAPList { get; set; }
        public Dictionary<string, string> EAPTTLSMSCHAPV2List { get; set; }
        public Dictionary<string, string> EAPPEAPGTCList { get; set; }
        public Dictionary<string, string> EAPPEAPMSCHAPV2List { get; set; }
        public Dictionary<string, string> EAPPEAPTLSList { get; set; }
        public Dictionary<string, string> EAPFASTPACList { get; set; }
        public Dictionary<string, string> EAPFASTTLSList { get; set; }
        public Dictionary<string, Dictionary<string, string>> AuthenticationTypeAndControls { get; set; }

        public string InstallPrinterName { get; set; }
        public string InstallDriverName { get; set; }
        public string InstallInfFileName { get; set; }

        public string CurentWindowsOS { get; set; }
        public string CurentWindowsOSType { get; set; }
        public bool IsBonjourInstalled { get; set; }
        public Version InstalledBonjourVersion { get; set; }
        public Version CurrentBonjourVersion { get; set; }

        // Simulator mode: the PC's printers (Win32_Printer property names and values) and its
        // network (PCIPAddress, PCSubnetMask, BonjourSetupVersion).
        public List<Dictionary<string, string>> SimulatedPrinters { get; set; }
        public Dictionary<string, string> SimulatedNetwork { get; set; }
    }
}
