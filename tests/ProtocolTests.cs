/*
 * Drives single commands through the model's request and reply path against the simulated card. It
 * checks the status each cycle returns and what lands in the static BNCDataProvider fields. xUnit
 * builds a fresh instance per test. Its constructor sets up the model, names the printer that
 * reaches the card and sends 0x0017, which the set-commands test shows restores the card's
 * defaults, so no test inherits another's changes. The collection attribute keeps these tests from
 * running alongside the workflow tests, which share the card and the statics.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using BNCModel;
using BNCModel.Utilities;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The model's request/reply cycle against the simulated card (simulator mode from
    /// Config.xml): FormRequest, BNCConfiguration.SendRequest/GetWaitingTime/GetCompleteResponse,
    /// BNCResponseParser into BNCDataProvider, CompatibleConfigCommandsModel.
    /// </summary>
    [Collection("SimulatedCard")]
    public class ProtocolTests
    {
        public ProtocolTests()
        {
            // Built only for its effect on the model's shared state; the instance itself is
            // dropped.
            new BNCModelInitialization("ProtocolTests");
            // Some tests switch to an unplugged printer, so each test names the reachable one
            // again.
            Constants.PrinterName = "Syranex Label Printer";
            Assert.True(Run("0x0017"));
        }

        /// <summary>
        /// One request/reply cycle as the workflows run it.
        /// </summary>
        private static bool Run(string command, params string[] data)
        {
            // Same order as the workflows: GetWaitingTime, then SendRequest, then
            // GetCompleteResponse, whose result is returned. A fresh configuration keeps wait and
            // retry state from carrying over between commands.
            var configuration = new BNCConfiguration();
            var items = data.Length == 0 ? null : new ArrayList(data);
            configuration.GetWaitingTime(command);
            configuration.SendRequest(command, items, null);
            byte[] firstResponse = null;
            ArrayList parsedResponse = null;
            return configuration.GetCompleteResponse(command, items, 0, ref firstResponse, ref parsedResponse);
        }

        [Fact]
        public void FormRequestEncodesEachKindOfDataItem()
        {
            var data = new ArrayList
            {
                "IP192.168.0.5", "IP192.168.223.1" + Constants.ASCIIFor31, "Byte12", "user" + Constants.ASCIIFor241,
                "name" + Constants.ASCIIFor31, "FileSize1024", Constants.PrivateMode, Constants.PublicMode, "True", "false", "abc"
            };

            byte[] request = new BNCConfigCommandCreator().FormRequest("0x1103", data, null);

            byte[] expected =
            {
                0x1B, 0x42, 33, 0, 0, 0, 0x03, 0x11,
                5, 0, 168, 192, 1, 223, 168, 192, 31, 12, (byte)'u', (byte)'s', (byte)'e', (byte)'r', 241,
                (byte)'n', (byte)'a', (byte)'m', (byte)'e', 31, 0, 4, 0, 0, 0, 1, 1, 0, (byte)'a', (byte)'b', (byte)'c'
            };
            Assert.Equal(expected, request);

            // A stream just written to is read whole, from its start.
            var stream = new MemoryStream();
            stream.Write(expected, 0, expected.Length);
            Assert.Equal(expected, BNCConfigCommandCreator.ReadFileDataFromStream(stream));
        }

        [Fact]
        public void ReadyCommandReportsTheCardAndItsFirmwareDecidesTheCommands()
        {
            // Cleared so the checks below prove that the 0x0000 reply set the version.
            BNCDataProvider.FirmwareVersion = 0;

            Assert.True(Run("0x0000"));

            Assert.Equal(2.5, BNCDataProvider.FirmwareVersion);
            Assert.Equal(2, BNCDataProvider.HardwareVersion);
            Assert.Equal("BNC Wi-Fi/Ethernet/Bluetooth", BNCDataProvider.SKUModel);
            Assert.Equal(Constants.Normal, BNCDataProvider.BootMode);
            // The compatibility list depends on the version just read, 2.5, which allows 0x1019
            // and 0x1102 but not 0x1018 or 0x100E.
            CompatibleConfigCommandsModel.GetConfigCommandsAndComaptibleVersionList();
            Assert.True(CompatibleConfigCommandsModel.IsMethodCompatibleForCurrentVersion("0x1019"));
            Assert.True(CompatibleConfigCommandsModel.IsMethodCompatibleForCurrentVersion("0x1102"));
            Assert.False(CompatibleConfigCommandsModel.IsMethodCompatibleForCurrentVersion("0x1018"));
            Assert.False(CompatibleConfigCommandsModel.IsMethodCompatibleForCurrentVersion("0x100E"));

            // An SKU id missing from the table leaves the model empty and the versions in place.
            var parser = new BNCResponseParser();
            int status, remainingLength;
            parser.ParseGenericResponse(new byte[] { 27, 66, 13, 0, 0, 0, 0, 0, 0, 0 }, out status, out remainingLength);
            // With the SKU id missing from the table, SKUModel becomes empty, yet the version, now
            // 3.1 rather than 2.5, is still read from the reply.
            parser.ParseRemainingBytesOfResponse("0x0000", new byte[] { 99, 0, 3, 0, 1, 0, 1, 0, 1 });
            Assert.Equal(string.Empty, BNCDataProvider.SKUModel);
            Assert.Equal(3.1, BNCDataProvider.FirmwareVersion);
            Assert.Equal(Constants.Normal, BNCDataProvider.BootMode);
        }

        [Fact]
        public void ACycleKeepsTheRestOfItsWaitAndASendWithoutAPortFails()
        {
            var configuration = new BNCConfiguration();
            byte[] firstResponse = null;
            ArrayList parsedResponse = null;
            configuration.GetWaitingTime("0x1802");
            Assert.True(configuration.SendRequest("0x1802", null, null));
            Assert.True(configuration.GetCompleteResponse("0x1802", null, 0, ref firstResponse, ref parsedResponse));
            // The fast simulated reply leaves most of the wait that GetWaitingTime set for 0x1802
            // unused.
            Assert.True(configuration.RemainingTime > 60);
            Assert.False(configuration.IsRetryCompleted);

            // Same configuration, new printer: the send fails with error code 1, so the printer is
            // looked up per send rather than fixed when the configuration was built.
            Constants.PrinterName = "Unplugged Printer";
            Assert.False(configuration.SendRequest("0x1802", null, null));
            Assert.Equal(1, BNCDataProvider.Errorcode);
        }

        [Fact]
        public void SetCommandsChangeWhatTheMatchingGetsReturnUntilFactoryReset()
        {
            Assert.True(Run("0x0803", "Lobby-BT" + Constants.ASCIIFor31));
            Assert.True(Run("0x0807", Constants.PrivateMode));
            // The DHCP flag goes as "False", then the address, mask and gateway as IP-prefixed
            // items.
            Assert.True(Run("0x1803", "False", "IP192.168.1.80", "IP255.255.255.0", "IP192.168.1.254"));
            Assert.True(Run("0x1103", "2" + Constants.ASCIIFor31, "IP192.168.223.9" + Constants.ASCIIFor31,
                "DIRECT-Lobby" + Constants.ASCIIFor31, "lobbypass9" + Constants.ASCIIFor31));

            // Each get writes its reply into BNCDataProvider, so every set above is checked
            // through its matching get.
            Assert.True(Run("0x0802"));
            Assert.Equal("Lobby-BT", BNCDataProvider.BNCBluetoothName);
            Assert.True(Run("0x0806"));
            Assert.Equal(Constants.PrivateMode, BNCDataProvider.BNCBluetoothMode);
            Assert.True(Run("0x1802"));
            Assert.False(BNCDataProvider.IsBNCDHCPEnabled);
            Assert.Equal(IPAddress.Parse("192.168.1.80"), BNCDataProvider.BPSIpAddress);
            Assert.Equal(IPAddress.Parse("192.168.1.254"), BNCDataProvider.BNCGateway);
            Assert.True(Run("0x1102"));
            Assert.Equal(2, BNCDataProvider.WiFiDirectMode);
            Assert.Equal(IPAddress.Parse("192.168.223.9"), BNCDataProvider.BPSWiFiDirectIPAddress);
            Assert.Equal("DIRECT-Lobby", BNCDataProvider.BNCWiFiDirectSSID);
            Assert.Equal("lobbypass9", BNCDataProvider.BNCWiFiDirectPassKey);

            // 0x0017 restores the default Bluetooth name and turns DHCP back on, which is why the
            // constructor sends it first.
            Assert.True(Run("0x0017"));
            Assert.True(Run("0x0802"));
            Assert.Equal("BPS01-BT", BNCDataProvider.BNCBluetoothName);
            Assert.True(Run("0x1802"));
            Assert.True(BNCDataProvider.IsBNCDHCPEnabled);
        }

        [Fact]
        public void TextContainingIPIsSentWhole()
        {
            // The name contains "IP" but does not start with it, so it must travel as text, not as
            // an address.
            Assert.True(Run("0x0803", "VIP-Lounge" + Constants.ASCIIFor31));

            Assert.True(Run("0x0802"));
            Assert.Equal("VIP-Lounge", BNCDataProvider.BNCBluetoothName);
        }

        [Fact]
        public void ConnectedReplyKeepsTheStatusTextInsideLaterFields()
        {
            // Sets firmware 2.5 and loads the compatibility list, which decides how 0x1015 replies
            // are split.
            Assert.True(Run("0x0000"));
            CompatibleConfigCommandsModel.GetConfigCommandsAndComaptibleVersionList();
            var parser = new BNCResponseParser();

            // Status 1, then SSID, security and passkey, each closed by 31.
            parser.ParseRemainingBytesOfResponse("0x1015", System.Text.Encoding.ASCII.GetBytes("1,Office1\u001FWPA2-AES\u001Fpass1234\u001F"));
            Assert.Equal("Office1", BNCDataProvider.ConnectedSSIDList["SSID"]);
            Assert.Equal("pass1234", BNCDataProvider.ConnectedSSIDList["PassKey"]);

            // Enterprise form: SSID, EAP, the authentication type and the user name, then empty
            // fields.
            parser.ParseRemainingBytesOfResponse("0x1015", System.Text.Encoding.ASCII.GetBytes("1,Corp1\u001FEAP\u001FEAP-TLS\u001Fsimuser1\u001F\u001F\u001F"));
            Assert.Equal("Corp1", BNCDataProvider.ConnectedSSIDList["SSID"]);
            Assert.Equal("simuser1", BNCDataProvider.ConnectedSSIDList["UserName"]);

            // Firmware without 0x1019 ends each credential with 241.
            BNCDataProvider.FirmwareVersion = 1.0;
            // Bytes are cast one by one because Encoding.ASCII would turn 241 into a question
            // mark.
            parser.ParseRemainingBytesOfResponse("0x1015", "1,Corp1,EAP,EAP-TLS,simuser1\u00F1pass1\u00F1\u00F1".Select(character => (byte)character).ToArray());
            Assert.Equal("simuser1", BNCDataProvider.ConnectedSSIDList["UserName"]);
            Assert.Equal("pass1", BNCDataProvider.ConnectedSSIDList["Password"]);
        }

        [Fact]
        public void ConnectingNeedsAListedNetworkAndItsPasskey()
        {
            Assert.True(Run("0x0000"));
            // WiFiScanList holds one string dictionary per network in the card's order; the
            // workflow tests pick networks by that index.
            Assert.True(Run("0x100C"));
            var scanList = BNCDataProvider.WiFiScanList.Cast<System.Collections.Generic.Dictionary<string, string>>().ToList();
            Assert.Equal(new[] { "HomeNet", "CorpSecure", "OldRouter", "CafeGuest" }, scanList.Select(network => network["SSID"]));
            Assert.Equal("WPA2-AES", scanList[0]["BNCSecurity"]);
            Assert.Equal(Constants.Enterprise, scanList[1]["Network"]);

            string ssid = "HomeNet" + Constants.ASCIIFor31, security = "WPA2-AES" + Constants.ASCIIFor31;
            // A wrong passkey fails the connect, with ImproperParam as the first parsed status.
            Assert.False(Run("0x101A", ssid, security, "wrongpass" + Constants.ASCIIFor31));
            Assert.Equal((int)Constants.BPSResponseStatus.ImproperParam, BNCDataProvider.Parsedresponse[0]);
            // LabHidden is not in the scan list, so 0x101A refuses it; 0x1008 then fails with 41
            // while nothing is connected.
            Assert.False(Run("0x101A", "LabHidden" + Constants.ASCIIFor31, security, "labpasskey" + Constants.ASCIIFor31));
            Assert.False(Run("0x1008"));
            Assert.Equal(41, BNCDataProvider.Errorcode);

            Assert.True(Run("0x101A", ssid, security, "homepass" + Constants.ASCIIFor31));
            Assert.True(Run("0x1015"));
            Assert.Equal(Constants.Connected, BNCDataProvider.ConnectedSSIDList["ConnectedStatus"]);
            Assert.Equal("HomeNet", BNCDataProvider.ConnectedSSIDList["SSID"]);
            Assert.Equal("homepass", BNCDataProvider.ConnectedSSIDList["PassKey"]);
            Assert.True(Run("0x1008"));
            Assert.Equal(IPAddress.Parse("192.168.1.57"), BNCDataProvider.BPSIpAddress);
        }

        [Fact]
        public void FirmwareFileArrivesInChunksAndMustMatchItsSize()
        {
            string file = Path.GetTempFileName();
            // Each value is its index cast to a byte, so the values wrap every 256.
            File.WriteAllBytes(file, Enumerable.Range(0, 10000).Select(index => (byte)index).ToArray());
            var configuration = new BNCConfiguration();
            byte[] firstResponse = null;
            ArrayList parsedResponse = null;

            configuration.GetWaitingTime("0x0013");
            Assert.True(configuration.SendRequest("0x0013", new ArrayList { "FileSize10000" }, file));
            Assert.True(configuration.GetCompleteResponse("0x0013", null, 0, ref firstResponse, ref parsedResponse));

            // The same 10000-byte file declared as 9999 is rejected with ImproperParam;
            // GetWaitingTime is not called again for this second send.
            Assert.True(configuration.SendRequest("0x0013", new ArrayList { "FileSize9999" }, file));
            Assert.False(configuration.GetCompleteResponse("0x0013", null, 0, ref firstResponse, ref parsedResponse));
            Assert.Equal((int)Constants.BPSResponseStatus.ImproperParam, parsedResponse[0]);
            File.Delete(file);
        }

        [Fact]
        public void UnsupportedCommandAndImproperDataAreErrors()
        {
            // An unknown command yields error code 2 and UnsupportedCommand as the parsed status.
            Assert.False(Run("0x7777"));
            Assert.True(BNCDataProvider.IsErrorOccured);
            Assert.Equal(2, BNCDataProvider.Errorcode);
            Assert.Equal((int)Constants.BPSResponseStatus.UnsupportedCommand, BNCDataProvider.Parsedresponse[0]);

            // Here the error code equals the ImproperParam status itself.
            Assert.False(Run("0x1001", "Byte5"));
            Assert.True(BNCDataProvider.IsErrorOccured);
            Assert.Equal((int)Constants.BPSResponseStatus.ImproperParam, BNCDataProvider.Errorcode);
        }
    }
}
