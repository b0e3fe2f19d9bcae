namespace BNCModel.Simulator
{
    using BNCModel.Interfaces;
    using BNCModel.Utilities;
    using System;
    using System.Net;

    /// <summary>
    /// The simulated network, used in place of the real one in simulator mode: this PC at the
    /// address of GlobalSettingsProvider.SimulatedNetwork, and the simulated card at the address it
    /// reports (BNCDataProvider). With no router on it, the card answers only on the PC's subnet,
    /// and its Bonjour name resolves there once Bonjour is installed on the PC.
    /// </summary>
    public class NetworkCheckSimulatorHelper : INetworkChecker
    {
        /// <summary>
        /// Returns true if Bonjour based printer installation is required: the card uses DHCP and
        /// shares the PC's subnet, as NetworkCheckHelper decides it.
        /// </summary>
        public bool AnalysingIP()
        {
            BNCDataProvider.IsNameBasedDriverInstallationRequired = BNCDataProvider.IsBNCDHCPEnabled && IsCardOnPCSubnet();
            BNCLog.WriteLogMsg("AnalysingIp():  BNCDataProvider.IsNameBasedDriverInstallationRequired:" + BNCDataProvider.IsNameBasedDriverInstallationRequired);
            return BNCDataProvider.IsNameBasedDriverInstallationRequired;
        }

        public IPAddress GetNetworkAddress(IPAddress ipAddress, IPAddress subnetMask)
        {
            return new NetworkCheckHelper().GetNetworkAddress(ipAddress, subnetMask);
        }

        /// <summary>
        /// The card's Bonjour name (its port name) resolves when Bonjour is installed and the card
        /// is on the PC's subnet.
        /// </summary>
        public bool CheckBonjourNameResolution()
        {
            BNCDataProvider.IsNameBasedDriverInstallationRequired = BNCModelInitialization.GlobalSettingsProvider.IsBonjourInstalled &&
                !string.IsNullOrEmpty(BNCDataProvider.PrinterPortName) && IsCardOnPCSubnet();
            return BNCDataProvider.IsNameBasedDriverInstallationRequired;
        }

        /// <summary>
        /// The bundled Bonjour setup has the version of the settings file; the installed one is
        /// that version once installed, else null.
        /// </summary>
        public void GetInstalledBonjourDetails()
        {
            GlobalSettingsProvider settings = BNCModelInitialization.GlobalSettingsProvider;
            settings.CurrentBonjourVersion = new Version(settings.SimulatedNetwork["BonjourSetupVersion"]);
            settings.InstalledBonjourVersion = settings.IsBonjourInstalled ? settings.CurrentBonjourVersion : null;
        }

        public bool InstallBonjour()
        {
            BNCModelInitialization.GlobalSettingsProvider.IsBonjourInstalled = true;
            return true;
        }

        /// <summary>
        /// The card answers on port 9100 when it is on the PC's subnet; else error 101, as
        /// NetworkCheckHelper sets it.
        /// </summary>
        public bool CheckNetworkConnection()
        {
            bool isConnected = IsCardOnPCSubnet();
            BNCDataProvider.IsErrorOccured = !isConnected;
            if (!isConnected)
            {
                BNCDataProvider.Errorcode = 101;
            }

            return isConnected;
        }

        private bool IsCardOnPCSubnet()
        {
            var network = BNCModelInitialization.GlobalSettingsProvider.SimulatedNetwork;
            IPAddress pcNetwork = GetNetworkAddress(IPAddress.Parse(network["PCIPAddress"]), IPAddress.Parse(network["PCSubnetMask"]));
            return BNCDataProvider.BPSIpAddress != null && pcNetwork.Equals(GetNetworkAddress(BNCDataProvider.BPSIpAddress, BNCDataProvider.BNCSubnetMask));
        }
    }
}
