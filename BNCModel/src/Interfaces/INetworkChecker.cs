namespace BNCModel.Interfaces
{
    using System.Net;

    /// <summary>
    /// Network checks made before a printer is installed over the network, answered by the real
    /// network or by the simulated one.
    /// </summary>
    public interface INetworkChecker
    {
        /// <summary>
        /// Returns true if Bonjour name based printer installation is required.
        /// </summary>
        bool AnalysingIP();

        /// <summary>
        /// Network address of an IP address under a subnet mask.
        /// </summary>
        IPAddress GetNetworkAddress(IPAddress ipAddress, IPAddress subnetMask);

        /// <summary>
        /// Returns true if the printer's Bonjour name resolves and answers.
        /// </summary>
        bool CheckBonjourNameResolution();

        /// <summary>
        /// Reads the installed and the bundled Bonjour versions into the global settings.
        /// </summary>
        void GetInstalledBonjourDetails();

        /// <summary>
        /// Installs Bonjour, true if installed.
        /// </summary>
        bool InstallBonjour();

        /// <summary>
        /// Returns true if the printer answers on its IP address.
        /// </summary>
        bool CheckNetworkConnection();
    }
}
