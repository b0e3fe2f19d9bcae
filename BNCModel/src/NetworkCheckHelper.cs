using System;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using WindowsInstaller;
using Microsoft.Win32;
using System.Management;
using BNCModel.Interfaces;
using BNCModel.Utilities;

namespace BNCModel
{
    /// <summary>
    /// Checks specific network's configuration. Used to check worst network
    /// scenario when driver installation has to be based on Bonjour name instead 
    /// of IP address
    /// </summary>
    public class NetworkCheckHelper : INetworkChecker
    {
        [Flags]
        private enum ConnectionStatusEnum : int
        {
            InternetConnectionModem = 1,
            InternetConnectionLan = 2,
            InternetConnectionProxy = 4,
            InternetRasInstalled = 16,
            InternetConnectionOffline = 32,
            InternetConnectionConfigured = 64
        }

        /// <summary>
        /// Determine whether there is physical IP connectivity
        /// </summary>
        /// <param name="flags"></param>
        /// <param name="dw"></param>
        /// <returns></returns>
        [DllImport("wininet", CharSet = CharSet.Auto)]
        static extern bool InternetGetConnectedState(ref ConnectionStatusEnum flags, int dw);

        #region INetworkChecker Members

        /// <summary>
        /// Tries to find out whether the PC running this command is on the same
        /// subnet as the printer is, or if the subnet mask indicates that
        /// the network entirely lacks routers.
        /// If this is the case, bonjour-name based installation has to
        /// be done.
        /// Decision matrix:
        /// --------------------------|-------|---------------
        /// DriverInstallingPCDhcp?   |Yes    |No
        /// ==========================|=======|===============
        /// IPAddressSubnetMask?      |       |
        /// --------------------------|-------|---------------
        /// SameSubnet||no router     | /-> install bonjour
        /// | (PC | Mask=0.0.0.0)      |-| name-based if
        /// |                         |=| no rsp from ip
        /// SameSubnet||no router     | \-> install bonjour
        /// | (Printer|Mask=0.0.0.0)   | name-based 
        /// --------------------------|-------|--------------
        /// !SameSubnet and router    | install bonjour 
        /// and                       | name based if
        /// printermask!=0.0.0.0      | no rsp from ip
        /// --------------------------|-------|
        /// 
        /// Returns true if Bonjour based printer installation is required else false
        /// </summary>
        /// <returns></returns>
        public bool AnalysingIP()
        {
            bool bIsBonjourInstallationRequired = false;
            try
            {
                // Reset first so a previous run's true value cannot survive when this check fails
                // or throws.
                BNCDataProvider.IsNameBasedDriverInstallationRequired = false;
                // Name-based installation is chosen only when the printer uses DHCP and shares a
                // subnet with this PC; the DHCP test runs first, so the subnet scan is skipped for
                // static addresses.
                if (CheckStaticOrDHCP() && CheckSameSubnet())
                {
                    //This means Name Based driver Installation is needed
                    BNCDataProvider.IsNameBasedDriverInstallationRequired = true;
                    bIsBonjourInstallationRequired = true;
                }
                BNCLog.WriteLogMsg("AnalysingIp():  BNCDataProvider.IsNameBasedDriverInstallationRequired:" + BNCDataProvider.IsNameBasedDriverInstallationRequired);
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
            return bIsBonjourInstallationRequired;
        }

        /// <summary>
        /// CheckSameSubnet
        /// Checks the System IP and Printer IP to check if both are in same Subnet
        /// </summary>
        /// <returns>True if both are in same Subnet</returns>
        private bool CheckSameSubnet()
        {
            //If the IP address and Subnet Mask belong to the same network then ANDing them together results in 
            // the network address:
            bool bSameSubnet = false;
            try
            {
                IPAddress printerNetwork = GetNetworkAddress(BNCDataProvider.BPSIpAddress, BNCDataProvider.BNCSubnetMask);
                // Only accept wireless and ethernet network interfaces.
                var query = from ni in NetworkInterface.GetAllNetworkInterfaces()
                            where ni.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet
                            select (ni);

                // Loop through each adapter's unicast IP information.
                foreach (NetworkInterface netwokInterface in query)
                {
                    Console.WriteLine(netwokInterface.Name);
                    var queryIp = from ip in netwokInterface.GetIPProperties().UnicastAddresses
                                  where ip.Address.AddressFamily == AddressFamily.InterNetwork
                                  select (GetNetworkAddress(ip.Address, ip.IPv4Mask));
                    foreach (IPAddress ip in queryIp)
                    {
                        // Each local IPv4 address is reduced with its own adapter mask, while the
                        // printer side uses the printer's configured mask, so both must produce
                        // the same network address to match.
                        bSameSubnet = printerNetwork.Equals(ip);
                        if (bSameSubnet)
                        {
                            // Stops at the first matching address; without both breaks a later
                            // non-matching address would overwrite the true result.
                            break;
                        }
                    }
                    if (bSameSubnet)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
            BNCLog.WriteLogMsg("CheckSameSubnet:isSameSubnet=" + bSameSubnet);
            return bSameSubnet;
        }

        /// <summary>
        /// Computers the network address by ANDing the IP address and
        /// the subnet mask together bitwise
        /// </summary>
        /// <param name="ipaddress"></param>
        /// <param name="subnetMask"></param>
        /// <returns></returns>
        public IPAddress GetNetworkAddress(IPAddress ipAddress, IPAddress subnetMask)
        {
            Byte[] networkAddressBytes = null;
            if (subnetMask != null || object.Equals(subnetMask, Constants.ZeroIPAddress) == false)
            {
                BNCLog.WriteLogMsg("GetNetworkAddress:IPAddress=" + ipAddress);
                BNCLog.WriteLogMsg("GetNetworkAddress:Subnet=" + subnetMask);
                Byte[] ipAdressBytes = ipAddress.GetAddressBytes();

                if (null != subnetMask)
                {
                    Byte[] subnetMaskBytes = subnetMask.GetAddressBytes();
                    BNCLog.WriteLogMsg("GetNetworkAddress:ipAdressBytes length=" + ipAdressBytes.Length);
                    BNCLog.WriteLogMsg("GetNetworkAddress:subnetMaskBytes=" + subnetMaskBytes.Length);
                    // A length mismatch is only logged; the loop runs over the IP's length and
                    // indexes the mask bytes with the same index.
                    if (ipAdressBytes.Length != subnetMaskBytes.Length)
                        BNCLog.WriteLogMsg("Lengths of IP address and subnet mask do not match.");

                    networkAddressBytes = new byte[ipAdressBytes.Length];
                    for (int i = 0; i < networkAddressBytes.Length; i++)
                    {
                        networkAddressBytes[i] = (byte)(ipAdressBytes[i] & (subnetMaskBytes[i]));
                    }
                }
                BNCLog.WriteLogMsg("GetNetworkAddress:BroadcastAddress=" + networkAddressBytes);
            }

            // Null comes back only when the mask was null, and callers comparing networks must
            // allow for it.
            return networkAddressBytes == null ? null : new System.Net.IPAddress(networkAddressBytes);
        }

        /// <summary>
        /// Checks if the Bonjour Name is installed on the same machine where installer is running
        /// </summary>
        /// <returns>true if installed</returns>
        public bool CheckBonjourNameResolution()
        {
            // Overwrites the shared flag with the ping result, so a name that does not answer
            // clears a true value set by the IP analysis.
            BNCDataProvider.IsNameBasedDriverInstallationRequired = PingHost((BNCDataProvider.PrinterPortName + Constants.LocalString));
            return (BNCDataProvider.IsNameBasedDriverInstallationRequired);
        }

        /// <summary>
        /// check for the installer version and the Installed Version of Bonjour
        /// </summary>
        void INetworkChecker.GetInstalledBonjourDetails()
        {
            try
            {
                RegistryKey prodKey = Registry.LocalMachine.OpenSubKey(@"Software\Apple Inc.\Bonjour");

                // A missing key or Version value records null rather than failing, which means
                // Bonjour is not installed.
                BNCModelInitialization.GlobalSettingsProvider.InstalledBonjourVersion = ((prodKey != null) && (prodKey.GetValue("Version") != null)) ? new Version(prodKey.GetValue("Version").ToString()) : null;
                // Reads the version of the bundled setup file; if the file cannot be opened the
                // exception is logged and this version is left as it was.
                BNCModelInitialization.GlobalSettingsProvider.CurrentBonjourVersion = new Version(GetMsiVersion(Constants.ApplicationDir + Constants.BackSlashPreRequisites + Constants.BonjourSetupFile));
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Gets the version of bonjour
        /// </summary>
        /// <param name="installerPath">bonjour installer path</param>
        /// <returns>Version of bonjour MSI</returns>
        private static string GetMsiVersion(string installerPath)
        {
            Type installerType = Type.GetTypeFromProgID("WindowsInstaller.Installer");
            Installer installer = (Installer)Activator.CreateInstance(installerType);
            Database database = installer.OpenDatabase(installerPath, MsiOpenDatabaseMode.msiOpenDatabaseModeReadOnly);
            // The Property table has two columns, Property and Value; record field 3 is read for
            // the value.
            View view = database.OpenView("SELECT * FROM Property WHERE Property = 'ProductVersion'");
            view.Execute();
            // Fetch returns null when the MSI has no ProductVersion row, which throws here and is
            // caught by the caller.
            string productVersion = view.Fetch().get_StringData(3);
            // Releasing the view and the database closes the MSI file.
            view.Close();
            Marshal.ReleaseComObject(view);
            Marshal.ReleaseComObject(database);
            return productVersion;
        }

        /// <summary>
        ///  check for connectivity status of the host
        /// </summary>
        /// <param name="host">Printer port name</param>
        /// <returns>true if pingable</returns>
        private bool PingHost(string host)
        {
            bool isPingable = false;
            // Resolution failure returns null, and the ping is then skipped as if there were no
            // connection.
            IPAddress address = GetIpFromHost(ref host);
            // TTL 128 with the don't-fragment flag set, matching the 32-byte payload below.
            PingOptions pingOptions = new PingOptions(128, true);
            Ping ping = new Ping();
            Byte[] sendBuffer = new byte[32];
            PingReply reply;
            // Up to four echo requests of one second each, so an unreachable name costs about four
            // seconds.
            int noOfPings = 4;

            if (HasConnection() && (null != address))
            {
                for (int i = 0; i < noOfPings; i++)
                {
                    try
                    {
                        reply = ping.Send(address, Constants.Second, sendBuffer, pingOptions);
                        if (null != reply)
                        {
                            switch (reply.Status)
                            {
                                case IPStatus.Success:
                                    isPingable = true;
                                    BNCLog.WriteLogMsg(string.Format("Ping Success, Reply from {0}: bytes={1} time={2}ms TTL={3}"
                                                         , reply.Address
                                                         , reply.Buffer.Length
                                                         , reply.RoundtripTime
                                                         , reply.Options.Ttl));
                                    break;

                                case IPStatus.TimedOut:
                                    isPingable = false;
                                    BNCLog.WriteLogMsg("Ping Failed ,Connection has timed out...");
                                    break;

                                default:
                                    isPingable = false;
                                    BNCLog.WriteLogMsg(string.Format("Ping failed: {0}", reply.Status));
                                    break;
                            }
                            // The first successful reply ends the loop; a later failure cannot
                            // reset the result.
                            if (isPingable)
                            {
                                break;
                            }
                        }
                        else
                        {
                            isPingable = false;
                            BNCLog.WriteLogMsg("Ping Failed ,Connection failed for an unknown reason...");
                        }
                    }
                    catch (PingException pe)
                    {
                        isPingable = false;
                        BNCLog.WriteErrorLog(pe);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        isPingable = false;
                        BNCLog.WriteErrorLog(e);

                    }
                }
            }
            else
            {
                isPingable = false;
                BNCLog.WriteLogMsg("Ping Failed,No Internet connection found...");
            }
            ping.Dispose();
            return isPingable;
        }

        /// <summary>
        /// Get IP Address from HostName, BpsPortName/_pdl-Datastream._tcp.local. is the sample host name
        /// </summary>
        /// <param name="host"></param>
        /// <returns></returns>
        private static IPAddress GetIpFromHost(ref string host)
        {
            IPAddress ipaddress = null;
            try
            {
                // Only the first resolved address is used, which may be IPv6 or another
                // interface's address when the name has several.
                ipaddress = System.Net.Dns.GetHostEntry(host).AddressList[0];
            }
            catch (System.Net.Sockets.SocketException e)
            {
                BNCLog.WriteErrorLog(e);
            }
            return ipaddress;
        }

        /// <summary>
        /// Check the current availability of Internet connection
        /// </summary>
        /// <returns></returns>
        private static bool HasConnection()
        {
            ConnectionStatusEnum flags = (ConnectionStatusEnum)0;
            InternetGetConnectedState(ref flags, 0);
            // Only the offline bit counts; the return value of the call is ignored, so a state
            // with no flags set is treated as connected.
            return 0 == ((int)ConnectionStatusEnum.InternetConnectionOffline & (int)flags);
        }

        bool INetworkChecker.InstallBonjour()
        {
            bool bIsInstalled = false;
            try
            {
                // Exceptions from the installer are logged and reported as not installed.
                bIsInstalled = AppInstaller.InstallBonjour();
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
            return bIsInstalled;
        }
        #endregion INetworkChecker Members

        /// <summary>
        /// Check if DHCP / Static based IP
        /// </summary>
        /// <returns></returns>
        static private bool CheckStaticOrDHCP()
        {
            bool bIsDHCP = false;
            try
            {
                // Reads the printer's DHCP setting; a failure to read it is logged and treated as
                // static.
                if (BNCDataProvider.IsBNCDHCPEnabled)
                {
                    bIsDHCP = true;
                }                
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
            return bIsDHCP;
        }

        /// <summary>
        /// Check the Network Connectivity
        /// </summary>
        /// <returns></returns>
        bool INetworkChecker.CheckNetworkConnection()
        {
            bool isConnected = false;
            try
            {
                using (Socket printerSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    // 9100 is the raw print port; a refused or timed-out connect throws and is
                    // handled as error 101. The socket is closed when this block ends.
                    printerSocket.Connect(BNCDataProvider.BPSIpAddress, 9100);
                    isConnected = printerSocket.Connected;
                    if(isConnected)
                    {
                           BNCDataProvider.IsErrorOccured = false; 
                           printerSocket.Disconnect(true);
                    }
                    else
                    {
                           // Both a false Connected state and any exception set error 101, so callers
                           // see one code for all failures.
                           BNCDataProvider.IsErrorOccured = true; 
                           BNCDataProvider.Errorcode = 101; 
                    }
                }
            }
            catch (Exception ex)
            {
                BNCDataProvider.IsErrorOccured = true; 
                BNCDataProvider.Errorcode = 101; 
                BNCModel.Utilities.BNCLog.WriteErrorLog(ex);
            }
            return isConnected;
        }
    }
}
