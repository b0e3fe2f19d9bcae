namespace BNCModel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Net;
    using BNCModel.Utilities;

    /// <summary>
    /// One run of the workflow named by CurrentWF. Its steps are chosen when the model is made,
    /// from the values the view model has put into BNCDataProvider. Enumerating the model sends
    /// one command per step through BNCConfiguration and yields the step number, 1 to
    /// ProgressValue; it stops after a step that left an error.
    /// </summary>
    public class ProgressProcessModel : IEnumerable<int>
    {
        #region VARIABLES

        /// <summary>
        /// Name of the workflow that the next StartProcess runs.
        /// </summary>
        public static string CurrentWF;

        /// <summary>
        /// Why the last Wi-Fi connection failed: "Unable_To_Establish_Connection",
        /// "Enterprise_Passkey_Failure" or Constants.UnableToAcquireNetworkAddress. Null when it
        /// did not fail; StartProcess clears it.
        /// </summary>
        public static string CurrentStatus;

        /// <summary>
        /// Status of 0x1008 when the card has no Wi-Fi address; BNCConfiguration records it as
        /// the error code.
        /// </summary>
        private const int NoNetworkAddressStatus = 41;

        /// <summary>
        /// Workflow of this run; CurrentWF may change while it runs.
        /// </summary>
        private readonly string _workflow;

        /// <summary>
        /// Steps in order. A step whose command comes back null sends nothing.
        /// </summary>
        private readonly List<Step> _steps = new List<Step>();

        #endregion VARIABLES

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressProcessModel"/> class with the
        /// steps of CurrentWF. An unknown name gives no steps.
        /// </summary>
        public ProgressProcessModel()
        {
            this._workflow = CurrentWF;
            switch (this._workflow)
            {
                // Card read at start and General tab refresh. 0x1100 needs its firmware, known
                // from 0x0000; the address comes from the wired side when it is on.
                case "PCConfigGeneralSettingsWF":
                    this.Add("0x0000");
                    this.Add("0x0006");
                    this.Add("0x0021");
                    this.Add("0x0023");
                    this.Add("0x1800");
                    this.Add("0x1000");
                    this.Add(() => CompatibleConfigCommandsModel.IsMethodCompatibleForCurrentVersion("0x1100") ? "0x1100" : null);
                    this.Add("0x0800");
                    this.Add(ReadIPSettingsCommand);
                    break;

                // General tab switches: set the state, then read what the card now reports.
                case "PCConfigWiredConnectionWF":
                    this.Add("0x1801", new ArrayList { BNCDataProvider.IsPCEthernetEnabled.ToString() });
                    this.Add("0x1800");
                    break;

                case "PCConfigWirelessConnectionWF":
                    this.Add("0x1001", new ArrayList { BNCDataProvider.IsPCWiFiEnabled.ToString() });
                    this.Add("0x1000");
                    break;

                case "PCConfigWiFiDirectConnectionWF":
                    this.Add("0x1101", new ArrayList { BNCDataProvider.IsPCWiFiDirectEnabled.ToString() });
                    this.Add("0x1100");
                    break;

                case "PCConfigBluetoothConnectionWF":
                    this.Add("0x0801", new ArrayList { BNCDataProvider.IsPCBTEnabled.ToString() });
                    this.Add("0x0800");
                    break;

                case "PCConfigNetworkSettingsWF":
                    this.Add(ReadIPSettingsCommand);
                    this.Add("0x1808");
                    break;

                // DHCP only switches DHCP on; a static address is sent with its mask, gateway and
                // DNS servers. The card's settings are read back after.
                case "PCConfigNetworkSettingsApplyButtonWF":
                    if (BNCDataProvider.IsPCDHCPEnabled)
                    {
                        this.Add("0x1805", new ArrayList { Constants.TrueString });
                    }
                    else
                    {
                        this.Add("0x1803", new ArrayList { Constants.FalseString, IPItem(BNCDataProvider.BPSIpAddress), IPItem(BNCDataProvider.BNCSubnetMask), IPItem(BNCDataProvider.BNCGateway) });
                        this.Add("0x1809", new ArrayList { IPItem(BNCDataProvider.BPSPrimaryDNSServer), IPItem(BNCDataProvider.BPSSecondaryDNSServer) });
                    }

                    this.Add(ReadIPSettingsCommand);
                    this.Add("0x1808");
                    break;

                case "PCConfigWiFiSettingsWF":
                    this.Add("0x1000");
                    this.Add("0x100C");
                    this.Add("0x1015");
                    break;

                case "PCConfigConnectWiFiWF":
                    this.AddConnectWiFiSteps();
                    break;

                case "PCConfigWiFiDirectWF":
                    this.Add("0x1102");
                    break;

                // The card's Wi-Fi Direct address is sent back unchanged.
                case "PCConfigWiFiDirectApplyButtonWF":
                    this.Add("0x1103", new ArrayList
                    {
                        BNCDataProvider.PCWiFiDirectMode + Constants.ASCIIFor31,
                        IPItem(BNCDataProvider.BPSWiFiDirectIPAddress) + Constants.ASCIIFor31,
                        BNCDataProvider.PCWiFiDirectSSID + Constants.ASCIIFor31,
                        BNCDataProvider.PCWiFiDirectPassKey + Constants.ASCIIFor31
                    });
                    this.Add("0x1102");
                    break;

                case "PCConfigBlueToothWF":
                    this.Add("0x0802");
                    this.Add("0x0806");
                    this.Add("0x0810");
                    break;

                // The PIN is sent only when a new one was confirmed. Private and Public are
                // encoded by FormRequest; Off is mode 2.
                case "PCConfigPCConfigBlueToothApplyButtonWF":
                    this.Add("0x0803", new ArrayList { BNCDataProvider.PCBluetoothName + Constants.ASCIIFor31 });
                    this.Add("0x0807", new ArrayList { BNCDataProvider.PCBluetoothMode == Constants.OffMode ? Constants.Byte + "2" : BNCDataProvider.PCBluetoothMode });
                    this.Add("0x0811", new ArrayList { BNCDataProvider.IsPCBlueToothEncription.ToString() });
                    if (!string.IsNullOrEmpty(BNCDataProvider.PCBlueToothPIN))
                    {
                        this.Add("0x0805", new ArrayList { BNCDataProvider.PCBlueToothPIN + Constants.ASCIIFor31 });
                    }

                    this.Add("0x0802");
                    this.Add("0x0806");
                    this.Add("0x0810");
                    break;

                case "PCConfigFactoryResetWF":
                    this.Add("0x0017");
                    break;
            }
        }

        /// <summary>
        /// Gets the number of steps.
        /// </summary>
        public int ProgressValue
        {
            get { return this._steps.Count; }
        }

        /// <summary>
        /// Runs the steps, yielding each step number after its command.
        /// </summary>
        /// <returns>step numbers</returns>
        public IEnumerator<int> GetEnumerator()
        {
            var bncConfiguration = new BNCConfiguration();
            for (int step = 1; step <= this._steps.Count; step++)
            {
                string command = this._steps[step - 1].Command();
                if (command != null)
                {
                    this.RunCommand(bncConfiguration, command, this._steps[step - 1]);
                }

                yield return step;

                if (BNCDataProvider.IsErrorOccured)
                {
                    yield break;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Wired address settings when the wired side is on, else the Wi-Fi ones, else none.
        /// </summary>
        private static string ReadIPSettingsCommand()
        {
            return BNCDataProvider.IsBNCEthernetEnabled ? "0x1802" : (BNCDataProvider.IsBNCWiFiEnabled ? "0x1008" : null);
        }

        /// <summary>
        /// Request item of an address; none is sent as 0.0.0.0.
        /// </summary>
        private static string IPItem(IPAddress address)
        {
            return Constants.IP + (address ?? IPAddress.Any);
        }

        /// <summary>
        /// Connect: a listed or hidden personal network with its passkey, or an enterprise network
        /// after its certificate files; then the address, scan list and connection are read.
        /// </summary>
        private void AddConnectWiFiSteps()
        {
            var selected = BNCDataProvider.CurrentSelectedWiFiList;
            if (selected != null ? selected[Constants.WiFiList[9]] != Constants.Enterprise : BNCDataProvider.OtherNetworkType != Constants.Enterprise)
            {
                string command = selected == null ? "0x100F" : (CompatibleConfigCommandsModel.IsMethodCompatibleForCurrentVersion("0x100E") ? "0x100E" : "0x101A");
                this.Add(command, new ArrayList
                {
                    (selected != null ? selected["SSID"] : BNCDataProvider.OtherPersonalSSID) + Constants.ASCIIFor31,
                    (selected != null ? selected[Constants.WiFiList[3]] : BNCDataProvider.OtherPersonalSecurity) + Constants.ASCIIFor31,
                    BNCDataProvider.CurrentPasskeyEntered + Constants.ASCIIFor31
                });
            }
            else
            {
                // Each entry is [slot, extension, path].
                foreach (ArrayList file in BNCDataProvider.EnterPriseFileDetails ?? new List<ArrayList>())
                {
                    string path = (string)file[2];
                    this.Add("0x0033", new ArrayList { Constants.Byte + file[0], file[1] + Constants.ASCIIFor31, Constants.FileSize + BNCConfigCommandCreator.ReadFileData(path).Length }, path);
                }

                string command = CompatibleConfigCommandsModel.IsMethodCompatibleForCurrentVersion("0x1019") ? "0x1019" : "0x1018";
                string separator = command == "0x1019" ? Constants.ASCIIFor31 : Constants.ASCIIFor241;
                this.Add(command, new ArrayList
                {
                    (selected != null ? selected["SSID"] : BNCDataProvider.OtherEnterpriseSSID) + Constants.ASCIIFor31,
                    (selected != null ? selected[Constants.WiFiList[3]] : BNCDataProvider.OtherEnterpriseSecurity) + Constants.ASCIIFor31,
                    BNCDataProvider.EnterpriseAuthenticationType + Constants.ASCIIFor31,
                    BNCDataProvider.EnterpriseUserName + separator,
                    BNCDataProvider.EnterprisePassword + separator,
                    BNCDataProvider.EnterprisePrivateKeyPassword + separator
                });
            }

            this.Add("0x1008");
            this.Add("0x100C");
            this.Add("0x1015");
        }

        /// <summary>
        /// Sends one command and reads its reply. A status that BNCConfiguration leaves unflagged
        /// sets IsErrorOccured here, except where the status is itself the answer: the card's
        /// absence on 0x0000, no Wi-Fi address on 0x1008, a refused connection.
        /// </summary>
        private void RunCommand(BNCConfiguration bncConfiguration, string command, Step step)
        {
            byte[] firstResponse = null;
            ArrayList parsedResponse = null;
            bncConfiguration.GetWaitingTime(command);

            // A failed send has set IsErrorOccured and error code 1.
            if (!bncConfiguration.SendRequest(command, step.Data, step.File))
            {
                return;
            }

            bool isSuccess = bncConfiguration.GetCompleteResponse(command, step.Data, 0, ref firstResponse, ref parsedResponse);
            int status = parsedResponse.Count > 0 ? (int)parsedResponse[0] : -1;
            switch (command)
            {
                case "0x0000":
                    CompatibleConfigCommandsModel.GetConfigCommandsAndComaptibleVersionList();
                    if (BNCDataProvider.Errorcode == (int)Constants.BPSResponseStatus.CardNotFound)
                    {
                        BNCDataProvider.IsErrorOccured = true;
                    }

                    return;

                case "0x1008":
                    if (BNCDataProvider.Errorcode == NoNetworkAddressStatus && this._workflow == "PCConfigConnectWiFiWF")
                    {
                        CurrentStatus = Constants.UnableToAcquireNetworkAddress;
                        BNCDataProvider.IsErrorOccured = true;
                    }

                    return;

                case "0x100E":
                case "0x101A":
                case "0x100F":
                case "0x1018":
                case "0x1019":
                    if (status > 0)
                    {
                        CurrentStatus = command == "0x1018" || command == "0x1019" ? "Enterprise_Passkey_Failure" : "Unable_To_Establish_Connection";
                        BNCDataProvider.IsErrorOccured = true;
                    }

                    return;
            }

            if (!isSuccess && !BNCDataProvider.IsErrorOccured && BNCDataProvider.Errorcode == 0 && status > 0)
            {
                BNCDataProvider.IsErrorOccured = true;
                BNCDataProvider.Errorcode = status;
            }
        }

        private void Add(string command, ArrayList data = null, string file = null)
        {
            this._steps.Add(new Step { Command = () => command, Data = data, File = file });
        }

        private void Add(Func<string> command)
        {
            this._steps.Add(new Step { Command = command });
        }

        /// <summary>
        /// One step: its command, the request data and the file sent after the data.
        /// </summary>
        private class Step
        {
            public Func<string> Command;
            public ArrayList Data;
            public string File;
        }
    }
}
