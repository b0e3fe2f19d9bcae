/*
 * Runs named workflows end to end against the simulated card the way the view models do. It checks
 * the step each one stops at and what it leaves in BNCDataProvider and ProgressProcessModel. Run
 * sets the static CurrentWF, starts StartProcess with a BackgroundWorker and enumerates the
 * progress model, whose items are step numbers, stopping at the first error or status message.
 * Send issues one raw command so the card can be inspected afterwards. The collection is shared
 * with the protocol tests so the two never run in parallel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using BNCModel;
using BNCModel.Utilities;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The workflows run as the view models run them: CurrentWF set, StartProcess starting a
    /// BackgroundWorker that enumerates the model, on the simulated card (Config.xml).
    /// </summary>
    [Collection("SimulatedCard")]
    public class WorkflowTests
    {
        public WorkflowTests()
        {
            new BNCModelInitialization("WorkflowTests");
            Constants.PrinterName = "Syranex Label Printer";
            // Factory reset and then general settings run before every test, so each test starts
            // from the card's defaults with its details already loaded.
            Assert.Equal(1, Run("PCConfigFactoryResetWF"));
            Assert.Equal(9, Run("PCConfigGeneralSettingsWF"));
        }

        /// <summary>
        /// Runs a workflow as the view models' DoWork handlers do; returns the last step reached.
        /// </summary>
        private static int Run(string workflow)
        {
            // StartProcess picks the workflow from this static, so it must be set before the call.
            ProgressProcessModel.CurrentWF = workflow;
            // Set in finally, so the wait below ends even if enumerating throws.
            var finished = new ManualResetEventSlim();
            int reached = 0;
            var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            worker.DoWork += (sender, e) =>
            {
                try
                {
                    // StartProcess hands the worker the progress model as its argument; each
                    // yielded item is the step just run.
                    foreach (int step in (ProgressProcessModel)e.Argument)
                    {
                        reached = step;
                        // An error flag or any status text ends the run, so the step returned is
                        // where the workflow stopped.
                        if (BNCDataProvider.IsErrorOccured || ProgressProcessModel.CurrentStatus != null)
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    finished.Set();
                }
            };
            string output;
            int progressValue;
            // Cleared so the check below sees the model this StartProcess call set, not one left
            // by an earlier run.
            BNCModelInitialization.BncDataProvider.ProgressProcessModel = null;
            BNCModelInitialization.BncDataProvider.StartProcess(worker, out output, out progressValue);
            // The progress value that StartProcess returns must match the one it stored on the
            // model.
            Assert.Equal(progressValue, BNCModelInitialization.BncDataProvider.ProgressProcessModel.ProgressValue);
            // A two-minute bound: a hung workflow fails the test instead of blocking it.
            Assert.True(finished.Wait(TimeSpan.FromMinutes(2)));
            return reached;
        }

        /// <summary>
        /// One command straight to the card, to look at what a workflow left there.
        /// </summary>
        private static bool Send(string command, params string[] data)
        {
            // Same cycle as the protocol tests, run outside any workflow, so it touches neither
            // CurrentWF nor the progress model.
            var configuration = new BNCConfiguration();
            var items = data.Length == 0 ? null : new ArrayList(data);
            byte[] firstResponse = null;
            ArrayList parsedResponse = null;
            configuration.GetWaitingTime(command);
            configuration.SendRequest(command, items, null);
            return configuration.GetCompleteResponse(command, items, 0, ref firstResponse, ref parsedResponse);
        }

        [Fact]
        public void GeneralSettingsReadsTheCardDetailsAndStates()
        {
            // Cleared first so each check proves the workflow itself read the value.
            BNCDataProvider.FirmwareVersion = 0;
            BNCDataProvider.PCHostName = BNCDataProvider.WiFiMACAddress = null;
            BNCDataProvider.IsBNCWiFiDirectEnabled = BNCDataProvider.IsBNCBTEnabled = false;
            BNCDataProvider.BPSIpAddress = null;

            Assert.Equal(9, Run("PCConfigGeneralSettingsWF"));

            Assert.False(BNCDataProvider.IsErrorOccured);
            Assert.Equal(2.5, BNCDataProvider.FirmwareVersion);
            Assert.Equal("BPS01", BNCDataProvider.PCHostName);
            Assert.Equal("00:1B:A9:4C:20:02", BNCDataProvider.WiFiMACAddress);
            Assert.True(BNCDataProvider.IsBNCWiFiDirectEnabled && BNCDataProvider.IsBNCBTEnabled);
            Assert.Equal(IPAddress.Parse("192.168.1.57"), BNCDataProvider.BPSIpAddress);
        }

        [Theory]
        [InlineData("PCConfigWiredConnectionWF")]
        [InlineData("PCConfigWirelessConnectionWF")]
        [InlineData("PCConfigWiFiDirectConnectionWF")]
        [InlineData("PCConfigBluetoothConnectionWF")]
        public void SwitchTurnsItsFeatureOffOnTheCard(string workflow)
        {
            var states = new Dictionary<string, Func<bool>>
            {
                { "PCConfigWiredConnectionWF", () => BNCDataProvider.IsBNCEthernetEnabled },
                { "PCConfigWirelessConnectionWF", () => BNCDataProvider.IsBNCWiFiEnabled },
                { "PCConfigWiFiDirectConnectionWF", () => BNCDataProvider.IsBNCWiFiDirectEnabled },
                { "PCConfigBluetoothConnectionWF", () => BNCDataProvider.IsBNCBTEnabled }
            };
            // The PC-side flags are the values to apply. The card-side flag starts true after the
            // constructor's general settings read and must end false after two steps.
            BNCDataProvider.IsPCEthernetEnabled = BNCDataProvider.IsPCWiFiEnabled = false;
            BNCDataProvider.IsPCWiFiDirectEnabled = BNCDataProvider.IsPCBTEnabled = false;
            Assert.True(states[workflow]());

            Assert.Equal(2, Run(workflow));

            Assert.False(BNCDataProvider.IsErrorOccured);
            Assert.False(states[workflow]());
        }

        [Fact]
        public void NetworkApplySendsStaticOrDHCPAndRefreshReadsItBack()
        {
            // Static settings: with PC DHCP off, the apply runs four steps and sends the address,
            // mask, gateway and DNS.
            BNCDataProvider.IsPCDHCPEnabled = false;
            BNCDataProvider.BPSIpAddress = IPAddress.Parse("192.168.1.80");
            BNCDataProvider.BNCSubnetMask = IPAddress.Parse("255.255.255.0");
            BNCDataProvider.BNCGateway = IPAddress.Parse("192.168.1.254");
            BNCDataProvider.BPSPrimaryDNSServer = IPAddress.Parse("8.8.8.8");
            BNCDataProvider.BPSSecondaryDNSServer = IPAddress.Parse("8.8.4.4");
            Assert.Equal(4, Run("PCConfigNetworkSettingsApplyButtonWF"));
            Assert.False(BNCDataProvider.IsBNCDHCPEnabled);

            // Nulled so the refresh must read them back from the card.
            BNCDataProvider.BPSIpAddress = BNCDataProvider.BNCGateway = BNCDataProvider.BPSPrimaryDNSServer = null;
            Assert.Equal(2, Run("PCConfigNetworkSettingsWF"));
            Assert.Equal(IPAddress.Parse("192.168.1.80"), BNCDataProvider.BPSIpAddress);
            Assert.Equal(IPAddress.Parse("192.168.1.254"), BNCDataProvider.BNCGateway);
            Assert.Equal(IPAddress.Parse("8.8.8.8"), BNCDataProvider.BPSPrimaryDNSServer);

            BNCDataProvider.IsPCDHCPEnabled = true;
            Assert.Equal(3, Run("PCConfigNetworkSettingsApplyButtonWF"));
            Assert.True(BNCDataProvider.IsBNCDHCPEnabled);
            Assert.Equal(IPAddress.Parse("192.168.1.57"), BNCDataProvider.BPSIpAddress);
        }

        [Fact]
        public void WiFiRefreshReadsStateScanListAndConnection()
        {
            // Cleared so the three-step refresh must set the Wi-Fi state and the scan list again.
            BNCDataProvider.IsBNCWiFiEnabled = false;
            BNCDataProvider.WiFiScanList = null;

            Assert.Equal(3, Run("PCConfigWiFiSettingsWF"));

            Assert.True(BNCDataProvider.IsBNCWiFiEnabled);
            Assert.Equal(4, BNCDataProvider.WiFiScanList.Count);
            Assert.Equal("0", BNCDataProvider.ConnectedSSIDList["ConnectedStatus"]);
        }

        [Fact]
        public void ConnectingToAListedNetworkNeedsItsPasskey()
        {
            Assert.Equal(3, Run("PCConfigWiFiSettingsWF"));
            // Entry 0 is HomeNet in the card's scan order; with a wrong passkey the run stops at
            // step 1 with the connection failure status.
            BNCDataProvider.CurrentSelectedWiFiList = (Dictionary<string, string>)BNCDataProvider.WiFiScanList[0];
            BNCDataProvider.CurrentPasskeyEntered = "wrongpass";

            Assert.Equal(1, Run("PCConfigConnectWiFiWF"));
            Assert.True(BNCDataProvider.IsErrorOccured);
            Assert.Equal("Unable_To_Establish_Connection", ProgressProcessModel.CurrentStatus);

            BNCDataProvider.CurrentPasskeyEntered = "homepass";
            // With the right passkey all four steps run, and the card connects with address
            // 192.168.1.57.
            Assert.Equal(4, Run("PCConfigConnectWiFiWF"));
            Assert.False(BNCDataProvider.IsErrorOccured);
            Assert.Null(ProgressProcessModel.CurrentStatus);
            Assert.Equal("HomeNet", BNCDataProvider.ConnectedSSIDList["SSID"]);
            Assert.Equal(Constants.Connected, BNCDataProvider.ConnectedSSIDList["ConnectedStatus"]);
            Assert.Equal(IPAddress.Parse("192.168.1.57"), BNCDataProvider.BPSIpAddress);

            // The open network connects but hands out no address.
            BNCDataProvider.CurrentSelectedWiFiList = (Dictionary<string, string>)BNCDataProvider.WiFiScanList[3];
            Assert.Equal(2, Run("PCConfigConnectWiFiWF"));
            Assert.Equal(Constants.UnableToAcquireNetworkAddress, ProgressProcessModel.CurrentStatus);
        }

        [Fact]
        public void ConnectingToAHiddenNetworkSendsItsOwnNameAndSecurity()
        {
            // With no scan entry selected, the workflow connects to the network named by the
            // OtherPersonal fields.
            BNCDataProvider.CurrentSelectedWiFiList = null;
            BNCDataProvider.OtherNetworkType = Constants.Personal;
            BNCDataProvider.OtherPersonalSSID = "LabHidden";
            BNCDataProvider.OtherPersonalSecurity = "WPA2-AES";
            BNCDataProvider.CurrentPasskeyEntered = "labpasskey";

            // The hidden network goes through all four steps like a listed one.
            Assert.Equal(4, Run("PCConfigConnectWiFiWF"));

            Assert.Null(ProgressProcessModel.CurrentStatus);
            Assert.Equal("LabHidden", BNCDataProvider.ConnectedSSIDList["SSID"]);
        }

        [Fact]
        public void EnterpriseConnectSendsTheCertificateFilesFirst()
        {
            Assert.Equal(3, Run("PCConfigWiFiSettingsWF"));
            // Entry 1 is CorpSecure, the enterprise network; the file list starts empty and the
            // password blank.
            BNCDataProvider.CurrentSelectedWiFiList = (Dictionary<string, string>)BNCDataProvider.WiFiScanList[1];
            BNCDataProvider.EnterpriseAuthenticationType = "EAP-TLS";
            BNCDataProvider.EnterpriseUserName = "simuser";
            BNCDataProvider.EnterprisePassword = BNCDataProvider.EnterprisePrivateKeyPassword = string.Empty;
            BNCDataProvider.EnterPriseFileDetails = new List<ArrayList>();

            // Without the client certificate the card needs the password.
            Assert.Equal(1, Run("PCConfigConnectWiFiWF"));
            Assert.Equal("Enterprise_Passkey_Failure", ProgressProcessModel.CurrentStatus);

            string certificate = Path.GetTempFileName();
            File.WriteAllText(certificate, "client certificate");
            // With one certificate file listed, the run reaches step 5 and connects as simuser.
            BNCDataProvider.EnterPriseFileDetails.Add(new ArrayList { 2, "pem", certificate });
            Assert.Equal(5, Run("PCConfigConnectWiFiWF"));
            File.Delete(certificate);

            Assert.Null(ProgressProcessModel.CurrentStatus);
            Assert.Equal("CorpSecure", BNCDataProvider.ConnectedSSIDList["SSID"]);
            Assert.Equal("simuser", BNCDataProvider.ConnectedSSIDList["UserName"]);
        }

        [Fact]
        public void WiFiDirectApplyIsReadBackAndARefusedNameStopsIt()
        {
            // Nulled so the one-step refresh must read the default SSID DIRECT-BPS01.
            BNCDataProvider.BNCWiFiDirectSSID = null;
            Assert.Equal(1, Run("PCConfigWiFiDirectWF"));
            Assert.Equal("DIRECT-BPS01", BNCDataProvider.BNCWiFiDirectSSID);

            BNCDataProvider.PCWiFiDirectMode = 2;
            BNCDataProvider.PCWiFiDirectSSID = "DIRECT-Lobby";
            BNCDataProvider.PCWiFiDirectPassKey = "lobbypass9";
            // Apply, then read-back: after the two steps the card reports the new mode, SSID and
            // passkey, plus the Wi-Fi Direct address.
            Assert.Equal(2, Run("PCConfigWiFiDirectApplyButtonWF"));
            Assert.Equal(2, BNCDataProvider.WiFiDirectMode);
            Assert.Equal("DIRECT-Lobby", BNCDataProvider.BNCWiFiDirectSSID);
            Assert.Equal("lobbypass9", BNCDataProvider.BNCWiFiDirectPassKey);
            Assert.Equal(IPAddress.Parse("192.168.223.1"), BNCDataProvider.BPSWiFiDirectIPAddress);

            // The card refuses an empty name: the read-back step is not reached.
            BNCDataProvider.PCWiFiDirectSSID = string.Empty;
            // Nulled so an unchanged null proves the read-back never ran.
            BNCDataProvider.BNCWiFiDirectSSID = null;
            Assert.Equal(1, Run("PCConfigWiFiDirectApplyButtonWF"));
            Assert.True(BNCDataProvider.IsErrorOccured);
            Assert.Equal((int)Constants.BPSResponseStatus.ImproperParam, BNCDataProvider.Errorcode);
            Assert.Null(BNCDataProvider.BNCWiFiDirectSSID);
        }

        [Fact]
        public void BluetoothApplyIsReadBackByTheRefresh()
        {
            BNCDataProvider.PCBluetoothName = "Lobby-BT";
            BNCDataProvider.PCBluetoothMode = Constants.OffMode;
            BNCDataProvider.IsPCBlueToothEncription = false;
            BNCDataProvider.PCBlueToothPIN = "4321";
            // The PIN is checked with a direct 0x0804 read rather than through the refresh below.
            Assert.Equal(7, Run("PCConfigPCConfigBlueToothApplyButtonWF"));
            Assert.True(Send("0x0804"));
            Assert.Equal("4321", BNCDataProvider.BNCBlueToothPIN);

            // Set opposite to the applied values, so the refresh must overwrite each one.
            BNCDataProvider.BNCBluetoothName = BNCDataProvider.BNCBluetoothMode = null;
            BNCDataProvider.IsBNCBlueToothEncription = true;
            Assert.Equal(3, Run("PCConfigBlueToothWF"));
            Assert.Equal("Lobby-BT", BNCDataProvider.BNCBluetoothName);
            Assert.Equal(Constants.OffMode, BNCDataProvider.BNCBluetoothMode);
            Assert.False(BNCDataProvider.IsBNCBlueToothEncription);
        }

        [Fact]
        public void FactoryResetRestoresTheCardsSettings()
        {
            // A direct name change before the reset, so a default name afterwards shows the reset
            // undid it.
            Assert.True(Send("0x0803", "Lobby-BT" + Constants.ASCIIFor31));

            Assert.Equal(1, Run("PCConfigFactoryResetWF"));

            Assert.True(Send("0x0802"));
            Assert.Equal("BPS01-BT", BNCDataProvider.BNCBluetoothName);
        }

        [Fact]
        public void LostPrinterStopsAtTheFirstStepWithErrorCode1()
        {
            // An unplugged printer makes the first command's send fail, so the workflow stops at
            // step 1 with error code 1.
            Constants.PrinterName = "Unplugged Printer";

            Assert.Equal(1, Run("PCConfigBlueToothWF"));

            Assert.True(BNCDataProvider.IsErrorOccured);
            Assert.Equal(1, BNCDataProvider.Errorcode);
        }
    }
}
