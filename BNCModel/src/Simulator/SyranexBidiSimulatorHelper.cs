namespace BNCModel.Simulator
{
    using BNCModel.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Text;

    /// <summary>
    /// The simulated network card, used in place of the printer port in simulator mode. It takes
    /// the requests that BNCConfigCommandCreator forms (1B 42, 4 byte length, 2 byte command, data),
    /// keeps the card's settings, and answers each command with the reply BNCResponseParser reads:
    /// 27 66, 4 byte length (the bytes after it), the command echoed, the status big endian, then
    /// the payload. A set command changes the kept settings and the matching get command returns
    /// them. The card starts, and is reset by command 0x0017, with its factory settings.
    /// </summary>
    public static class SyranexBidiSimulatorHelper
    {
        /// <summary>
        /// Status of 0x1008 when Wi-Fi has no network address; the model reads it as error code 41.
        /// </summary>
        public const ushort NoWiFiAddress = 41;

        private const byte Separator = 31;
        private const byte CredentialSeparator = 241;

        /// <summary>
        /// A Wi-Fi network in the card's range. User is null for a personal network, Key is
        /// empty for an open one; a hidden network is not in the scan list; a network with
        /// NoAddress hands out no address.
        /// </summary>
        private class Network
        {
            public string SSID, RSSI, Channel, BSSID, Security, Key, User;
            public bool Hidden, NoAddress;
        }

        private static readonly List<Network> Networks = new List<Network>
        {
            new Network { SSID = "HomeNet", RSSI = "-45", Channel = "6", BSSID = "02:50:F2:0A:0B:0C", Security = "WPA2-CCMP-PSK", Key = "homepass" },
            new Network { SSID = "CorpSecure", RSSI = "-60", Channel = "36", BSSID = "02:50:F2:0D:0E:0F", Security = "WPA2-CCMP-EAP", Key = "simpass", User = "simuser" },
            new Network { SSID = "OldRouter", RSSI = "-70", Channel = "3", BSSID = "02:50:F2:2A:2B:2C", Security = "WEP", Key = "abcde" },
            new Network { SSID = "CafeGuest", RSSI = "-80", Channel = "9", BSSID = "02:50:F2:3A:3B:3C", Security = "OPEN", Key = string.Empty, NoAddress = true },
            new Network { SSID = "LabHidden", RSSI = "-55", Channel = "4", BSSID = "02:50:F2:4A:4B:4C", Security = "WPA2-CCMP-PSK", Key = "labpasskey", Hidden = true }
        };

        // Bytes written but not yet a whole request, and the reply not yet read.
        private static List<byte> _received = new List<byte>();
        private static List<byte> _reply = new List<byte>();
        private static readonly List<string> OpenedPorts = new List<string>();

        #region Kept settings

        private static ushort _skuId, _firmwareMajor, _firmwareMinor, _protocolVersion;
        private static string _hostName, _ethernetMAC, _wifiMAC;
        private static bool _isEthernetEnabled, _isWiFiEnabled, _isWiFiDirectEnabled, _isBluetoothEnabled;
        private static bool _isDHCPEnabled;
        private static byte[] _staticIP, _staticMask, _staticGateway, _dhcpIP, _dhcpMask, _dhcpGateway, _dns;
        // SSID, security, passkey of a personal network, or SSID, security, authentication type,
        // user, password, private key password of an enterprise one; null when not connected.
        private static List<string> _connectedNetwork;
        private static Dictionary<byte, byte[]> _certificates;
        private static byte _wifiDirectMode;
        private static byte[] _wifiDirectIP;
        private static string _wifiDirectSSID, _wifiDirectPassKey;
        private static string _bluetoothName, _bluetoothPIN;
        private static byte _bluetoothMode;
        private static bool _isBluetoothEncryption;

        #endregion Kept settings

        static SyranexBidiSimulatorHelper()
        {
            RestoreFactorySettings();
        }

        /// <summary>
        /// Opens the port of a simulated USB printer whose driver is installed.
        /// </summary>
        /// <param name="printerName">Printer name</param>
        /// <returns>True if the port is open</returns>
        public static bool OpenPort(string printerName)
        {
            bool isKnown = BNCModelInitialization.GlobalSettingsProvider.SimulatedPrinters.Any(printer =>
                printer[Constants.Name].Equals(printerName, StringComparison.OrdinalIgnoreCase) &&
                printer[Constants.PortName].Contains(Constants.USB) &&
                printer[Win32APISimulatorHelper.DriverInstalled].ToLower().Equals(Constants.True));
            if (isKnown && !OpenedPorts.Contains(printerName))
            {
                OpenedPorts.Add(printerName);
            }

            BNCLog.WriteLogMsg("Simulator: OpenPort " + printerName + " = " + isKnown);
            return isKnown;
        }

        /// <summary>
        /// Closes the port. A reply not read yet stays with the card, as the model reads the rest
        /// of a reply after closing the port.
        /// </summary>
        /// <param name="printerName">Printer name</param>
        public static void ClosePort(string printerName)
        {
            OpenedPorts.Remove(printerName);
        }

        /// <summary>
        /// Hands bytes to the card. A request may come in several writes (firmware and certificate
        /// transfers); once its length is complete the card runs it and prepares the reply.
        /// </summary>
        /// <param name="printerName">Printer name</param>
        /// <param name="request">Request bytes</param>
        /// <returns>Number of bytes written</returns>
        public static int WriteData(string printerName, byte[] request)
        {
            if (!OpenedPorts.Contains(printerName))
            {
                return 0;
            }

            _received.AddRange(request);
            // The card drops what does not start with the 1B 42 header.
            if (_received.Count >= 2 && (_received[0] != 0x1B || _received[1] != 0x42))
            {
                _received = new List<byte>();
            }

            if (_received.Count >= 8)
            {
                int length = BitConverter.ToInt32(_received.ToArray(), 2);
                if (_received.Count >= 6 + length)
                {
                    ushort command = BitConverter.ToUInt16(_received.ToArray(), 6);
                    byte[] data = _received.Skip(8).Take(length - 2).ToArray();
                    _received = new List<byte>();
                    ushort status;
                    byte[] payload = RunCommand(command, data, out status);
                    BNCLog.WriteLogMsg("Simulator: command 0x" + command.ToString("X4") + " status " + status);

                    _reply = new List<byte> { 27, 66 };
                    _reply.AddRange(BitConverter.GetBytes(4 + payload.Length));
                    _reply.AddRange(BitConverter.GetBytes(command));
                    _reply.Add((byte)(status >> 8));
                    _reply.Add((byte)status);
                    _reply.AddRange(payload);
                }
            }

            return request.Length;
        }

        /// <summary>
        /// Reads up to bytesToRead bytes of the card's reply.
        /// </summary>
        /// <param name="printerName">Printer name</param>
        /// <param name="bytesToRead">Number of bytes to read</param>
        /// <returns>The bytes read, empty when no reply is waiting</returns>
        public static byte[] ReadData(string printerName, int bytesToRead)
        {
            byte[] read = _reply.Take(bytesToRead).ToArray();
            _reply.RemoveRange(0, read.Length);
            return read;
        }

        /// <summary>
        /// Sets every kept setting to its factory value.
        /// </summary>
        private static void RestoreFactorySettings()
        {
            _skuId = 1;
            _firmwareMajor = 2;
            _firmwareMinor = 5;
            _protocolVersion = 1;
            _hostName = "BPS01";
            _ethernetMAC = Constants.SyranexMACAddress + "4C:20:01";
            _wifiMAC = Constants.SyranexMACAddress + "4C:20:02";
            _isEthernetEnabled = _isWiFiEnabled = _isWiFiDirectEnabled = _isBluetoothEnabled = true;
            _isDHCPEnabled = true;
            _dhcpIP = _staticIP = Address("192.168.1.57");
            _dhcpMask = _staticMask = Address("255.255.255.0");
            _dhcpGateway = _staticGateway = Address("192.168.1.1");
            _dns = Address("192.168.1.1").Concat(Address("0.0.0.0")).ToArray();
            _connectedNetwork = null;
            _certificates = new Dictionary<byte, byte[]>();
            _wifiDirectMode = (byte)'0';
            _wifiDirectIP = Address("192.168.223.1");
            _wifiDirectSSID = "DIRECT-BPS01";
            _wifiDirectPassKey = "bpsdirect";
            _bluetoothName = "BPS01-BT";
            _bluetoothPIN = "0000";
            _bluetoothMode = 1;
            _isBluetoothEncryption = true;
        }

        /// <summary>
        /// An address in the byte order of requests and replies (FormRequest reverses it).
        /// </summary>
        private static byte[] Address(string address)
        {
            return IPAddress.Parse(address).GetAddressBytes().Reverse().ToArray();
        }

        /// <summary>
        /// The text items of the data: each ends with ASCII 31 or 241, the last one may not.
        /// </summary>
        private static List<string> Texts(byte[] data)
        {
            var texts = new List<string>();
            var item = new List<byte>();
            foreach (byte dataByte in data)
            {
                if (dataByte == Separator || dataByte == CredentialSeparator)
                {
                    texts.Add(Encoding.UTF8.GetString(item.ToArray()));
                    item = new List<byte>();
                }
                else
                {
                    item.Add(dataByte);
                }
            }

            if (item.Count > 0)
            {
                texts.Add(Encoding.UTF8.GetString(item.ToArray()));
            }

            return texts;
        }

        private static byte[] Ascii(string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }

        /// <summary>
        /// Runs one command on the kept settings.
        /// </summary>
        /// <param name="command">Command code</param>
        /// <param name="data">Data of the request</param>
        /// <param name="status">Status of the reply</param>
        /// <returns>Payload of the reply</returns>
        private static byte[] RunCommand(ushort command, byte[] data, out ushort status)
        {
            status = (ushort)Constants.BPSResponseStatus.Complete;
            var improper = (ushort)Constants.BPSResponseStatus.ImproperParam;
            var none = new byte[0];
            List<string> texts = Texts(data);
            bool isFlag = data.Length == 1 && data[0] <= 1;
            bool flagValue = isFlag && data[0] == 1;
            bool isText = texts.Count > 0 && texts[0].Length > 0;

            switch (command)
            {
                case 0x0000:
                    return BitConverter.GetBytes(_skuId).Concat(BitConverter.GetBytes(_firmwareMajor))
                        .Concat(BitConverter.GetBytes(_firmwareMinor)).Concat(BitConverter.GetBytes(_protocolVersion))
                        .Concat(new byte[] { 1 }).ToArray();
                case 0x0006:
                case 0x0036:
                    return Ascii(_hostName);
                case 0x0007:
                    _hostName = isText ? texts[0] : _hostName;
                    break;
                case 0x0013:
                    // File size, then the firmware image.
                    if (data.Length <= 4 || BitConverter.ToInt32(data, 0) != data.Length - 4)
                    {
                        status = improper;
                    }

                    break;
                case 0x0017:
                    RestoreFactorySettings();
                    break;
                case 0x0021:
                    return Ascii(_ethernetMAC);
                case 0x0022:
                    _ethernetMAC = isText ? texts[0] : _ethernetMAC;
                    break;
                case 0x0023:
                    return Ascii(_wifiMAC);
                case 0x0024:
                    _wifiMAC = isText ? texts[0] : _wifiMAC;
                    break;
                case 0x0033:
                    // Slot byte, file extension ending with 31, file size, then the file.
                    int sizeIndex = Array.IndexOf(data, Separator, 1) + 1;
                    if (sizeIndex < 2 || data.Length < sizeIndex + 4 || BitConverter.ToInt32(data, sizeIndex) != data.Length - sizeIndex - 4)
                    {
                        status = improper;
                        break;
                    }

                    _certificates[data[0]] = data.Skip(sizeIndex + 4).ToArray();
                    break;
                case 0x0800:
                    return new[] { Convert.ToByte(_isBluetoothEnabled) };
                case 0x0801:
                    _isBluetoothEnabled = isFlag ? flagValue : _isBluetoothEnabled;
                    break;
                case 0x0802:
                    return Ascii(_bluetoothName);
                case 0x0803:
                    _bluetoothName = isText ? texts[0] : _bluetoothName;
                    break;
                case 0x0804:
                    return Ascii(_bluetoothPIN);
                case 0x0805:
                    _bluetoothPIN = isText ? texts[0] : _bluetoothPIN;
                    break;
                case 0x0806:
                    return new[] { _bluetoothMode };
                case 0x0807:
                    // 0 private, 1 public, 2 off.
                    if (data.Length != 1 || data[0] > 2)
                    {
                        status = improper;
                        break;
                    }

                    _bluetoothMode = data[0];
                    break;
                case 0x0810:
                    return new[] { Convert.ToByte(_isBluetoothEncryption) };
                case 0x0811:
                    _isBluetoothEncryption = isFlag ? flagValue : _isBluetoothEncryption;
                    break;
                case 0x1000:
                    return new[] { Convert.ToByte(_isWiFiEnabled) };
                case 0x1001:
                    _isWiFiEnabled = isFlag ? flagValue : _isWiFiEnabled;
                    _connectedNetwork = _isWiFiEnabled ? _connectedNetwork : null;
                    break;
                case 0x1008:
                    if (_connectedNetwork == null || Networks.Any(network => network.SSID == _connectedNetwork[0] && network.NoAddress))
                    {
                        status = NoWiFiAddress;
                        return none;
                    }

                    return IPSettings();
                case 0x100C:
                    return ScanList();
                case 0x100E:
                case 0x100F:
                case 0x101A:
                case 0x1018:
                case 0x1019:
                    if (!Connect(command, texts))
                    {
                        status = improper;
                    }

                    break;
                case 0x1015:
                    return ConnectedDetails();
                case 0x1100:
                    return new[] { Convert.ToByte(_isWiFiDirectEnabled) };
                case 0x1101:
                    _isWiFiDirectEnabled = isFlag ? flagValue : _isWiFiDirectEnabled;
                    break;
                case 0x1102:
                    return new[] { _wifiDirectMode, Separator }.Concat(_wifiDirectIP).Concat(new[] { Separator })
                        .Concat(Ascii(_wifiDirectSSID + (char)Separator + _wifiDirectPassKey)).ToArray();
                case 0x1103:
                    // Mode digit, 31, address, 31, SSID, 31, passkey.
                    List<string> names = Texts(data.Skip(7).ToArray());
                    if (data.Length < 8 || !char.IsDigit((char)data[0]) || data[1] != Separator || data[6] != Separator || names.Count < 2 || names[0].Length == 0)
                    {
                        status = improper;
                        break;
                    }

                    _wifiDirectMode = data[0];
                    _wifiDirectIP = data.Skip(2).Take(4).ToArray();
                    _wifiDirectSSID = names[0];
                    _wifiDirectPassKey = names[1];
                    break;
                case 0x1800:
                    return new[] { Convert.ToByte(_isEthernetEnabled) };
                case 0x1801:
                    _isEthernetEnabled = isFlag ? flagValue : _isEthernetEnabled;
                    break;
                case 0x1802:
                    return IPSettings();
                case 0x1803:
                    // DHCP flag, address, mask, gateway.
                    if (data.Length != 13 || data[0] > 1)
                    {
                        status = improper;
                        break;
                    }

                    _isDHCPEnabled = data[0] == 1;
                    _staticIP = data.Skip(1).Take(4).ToArray();
                    _staticMask = data.Skip(5).Take(4).ToArray();
                    _staticGateway = data.Skip(9).Take(4).ToArray();
                    break;
                case 0x1804:
                    return BitConverter.GetBytes((ushort)(_isDHCPEnabled ? 1 : 0));
                case 0x1805:
                    _isDHCPEnabled = isFlag ? flagValue : _isDHCPEnabled;
                    break;
                case 0x1808:
                    return _dns;
                case 0x1809:
                    if (data.Length != 8)
                    {
                        status = improper;
                        break;
                    }

                    _dns = data;
                    break;
                case 0x180C:
                    // The cable stays plugged in.
                    return new byte[] { 1 };
                default:
                    status = (ushort)Constants.BPSResponseStatus.UnsupportedCommand;
                    return none;
            }

            // A set command whose data does not fit is refused.
            bool isFlagCommand = command == 0x0801 || command == 0x0811 || command == 0x1001 || command == 0x1101 || command == 0x1801 || command == 0x1805;
            bool isTextCommand = command == 0x0007 || command == 0x0022 || command == 0x0024 || command == 0x0803 || command == 0x0805;
            if ((isFlagCommand && !isFlag) || (isTextCommand && !isText))
            {
                status = improper;
            }

            return none;
        }

        /// <summary>
        /// DHCP flag, address, mask and gateway: the DHCP lease, or the static values.
        /// </summary>
        private static byte[] IPSettings()
        {
            return new[] { Convert.ToByte(_isDHCPEnabled) }
                .Concat(_isDHCPEnabled ? _dhcpIP : _staticIP)
                .Concat(_isDHCPEnabled ? _dhcpMask : _staticMask)
                .Concat(_isDHCPEnabled ? _dhcpGateway : _staticGateway).ToArray();
        }

        /// <summary>
        /// The count of visible networks, then the fields of each in Constants.WiFiList order,
        /// all separated by ASCII 31. The fields the model fills itself are sent empty.
        /// </summary>
        private static byte[] ScanList()
        {
            if (Constants.WiFiList == null)
            {
                Constants.GetWiFiList();
            }

            var fields = new List<string>();
            List<Network> visible = _isWiFiEnabled ? Networks.Where(network => !network.Hidden).ToList() : new List<Network>();
            fields.Add(visible.Count.ToString());
            foreach (Network network in visible)
            {
                var values = new Dictionary<string, string>
                {
                    { "SSID", network.SSID }, { "RSSI", network.RSSI }, { "Channel", network.Channel },
                    { "Privacy", network.Security == Constants.OPEN ? "0" : "1" }, { "BSSID", network.BSSID },
                    { "Mode", "Infrastructure" }, { "Band", "2.4GHz" }, { "Security", network.Security }
                };
                fields.AddRange(Constants.WiFiList.Take(Constants.PerNetworkListCount)
                    .Select(key => values.ContainsKey(key) ? values[key] : string.Empty));
            }

            return Encoding.UTF8.GetBytes(string.Join(((char)Separator).ToString(), fields));
        }

        /// <summary>
        /// Connects to a network: SSID, security, passkey for 0x100E, 0x101A (listed networks)
        /// and 0x100F (hidden ones too); SSID, security, authentication type, user, password and
        /// private key password for 0x1018 and 0x1019. The passkey, or the user and the password,
        /// must be the network's; an enterprise password may be left out once a client certificate
        /// was sent. A failed attempt leaves the card unconnected.
        /// </summary>
        private static bool Connect(ushort command, List<string> texts)
        {
            bool isEnterprise = command == 0x1018 || command == 0x1019;
            while (texts.Count < (isEnterprise ? 6 : 3))
            {
                texts.Add(string.Empty);
            }

            Network network = Networks.FirstOrDefault(item => item.SSID == texts[0] &&
                (command == 0x100F || isEnterprise || !item.Hidden));
            bool isConnected = _isWiFiEnabled && network != null && (isEnterprise
                ? network.User != null && network.User == texts[3] &&
                  (network.Key == texts[4] || (texts[4].Length == 0 && _certificates.ContainsKey(2)))
                : network.User == null && (network.Key.Length == 0 || network.Key == texts[2]));
            _connectedNetwork = isConnected ? texts.Take(isEnterprise ? 6 : 3).ToList() : null;
            return isConnected;
        }

        /// <summary>
        /// Connected status, comma, then the fields kept by Connect, each ending with ASCII 31
        /// (empty SSID, security and passkey when not connected).
        /// </summary>
        private static byte[] ConnectedDetails()
        {
            List<string> fields = _connectedNetwork ?? new List<string> { string.Empty, string.Empty, string.Empty };
            return Encoding.UTF8.GetBytes((_connectedNetwork == null ? "0" : Constants.Connected) + Constants.CommaString +
                string.Concat(fields.Select(field => field + (char)Separator)));
        }
    }
}
