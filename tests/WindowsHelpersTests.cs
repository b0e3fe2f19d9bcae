/*
 * Exercises the model's printer, driver and network helpers against simulated USB printers and
 * network state. They are called through the same BNCDriverInstaller and NetworkCheckHelper
 * objects their callers use. Results are read back from the static BNCDataProvider fields,
 * Constants.PrinterName and the global settings, which the helpers write. Each test starts a fresh
 * model initialization and sets the statics it depends on before calling.
 */
using System.Net;
using BNCModel;
using BNCModel.Utilities;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The model's Windows helpers in simulator mode (Config.xml): the simulated USB printers and
    /// network, reached through BNCDriverInstaller and NetworkChecker as their callers reach them.
    /// </summary>
    public class WindowsHelpersTests
    {
        /// <summary>
        /// The data provider's own installer, so tests change the same state its callers see.
        /// </summary>
        private readonly BNCDriverInstaller _installer;

        public WindowsHelpersTests()
        {
            new BNCModelInitialization("WindowsHelpersTests");
            _installer = BNCModelInitialization.BncDataProvider.BNCDriverInstaller;
        }

        [Fact]
        public void PrinterListHoldsTheUsbPrintersWithInstalledDrivers()
        {
            // PrinterList maps printer name to driver name and includes only printers whose
            // drivers are installed; at the start, the mobile printer's driver is not.
            _installer.GetOnlinePrinterList();

            Assert.Equal(2, BNCDataProvider.PrinterList.Count);
            Assert.Equal("Syranex Label Driver", BNCDataProvider.PrinterList["Syranex Label Printer"]);
            Assert.False(BNCDataProvider.PrinterList.ContainsKey("Syranex Mobile Printer"));
        }

        [Fact]
        public void InstallDriverListsItsPrinterAndUnknownDriverFails()
        {
            BNCModelInitialization.GlobalSettingsProvider.InstallDriverName = "Syranex Mobile Driver";
            // Installing the driver is enough for its printer to appear on the next
            // GetOnlinePrinterList call; an unknown driver name returns false.
            Assert.True(_installer.InstallDriver());
            _installer.GetOnlinePrinterList();
            Assert.Equal("Syranex Mobile Driver", BNCDataProvider.PrinterList["Syranex Mobile Printer"]);

            BNCModelInitialization.GlobalSettingsProvider.InstallDriverName = "No Such Driver";
            Assert.False(_installer.InstallDriver());
        }

        [Fact]
        public void CheckPrinterOnlineFindsThePrinterOfTheDriver()
        {
            // The driver name is matched without regard to case, and the printer found becomes
            // Constants.PrinterName, the port that later commands use.
            _installer.CheckPrinterOnline("syranex receipt driver");
            Assert.True(BNCDataProvider.IsPrinterOnline);
            Assert.Equal("Syranex Receipt Printer", Constants.PrinterName);

            // Checks the driver of the printer just chosen and records its USB port name.
            _installer.CheckUSBDriverInstalled(Constants.PrinterName);
            Assert.True(BNCDataProvider.IsDriverInstalled);
            Assert.Equal("USB002", BNCDataProvider.PortName);
        }

        [Fact]
        public void AddPrinterNeedsAnInstalledDriverAndUsesTheCardsPort()
        {
            // With Wi-Fi Direct and name-based installation off, the new printer's port is built
            // from the card's address, giving IP_192.168.1.20.
            BNCDataProvider.IsWiFiDirectEnabled = false;
            BNCDataProvider.IsNameBasedDriverInstallationRequired = false;
            BNCDataProvider.BPSIpAddress = IPAddress.Parse("192.168.1.20");
            var printers = BNCModelInitialization.GlobalSettingsProvider.SimulatedPrinters;

            BNCModelInitialization.GlobalSettingsProvider.InstallDriverName = "Syranex Mobile Driver";
            // The mobile driver is not installed here, so no printer is added.
            _installer.AddPrinter("Network Printer");
            Assert.DoesNotContain(printers, printer => printer["Name"] == "Network Printer");

            BNCModelInitialization.GlobalSettingsProvider.InstallDriverName = "Syranex Label Driver";
            _installer.AddPrinter("Network Printer");
            Assert.Contains(printers, printer => printer["Name"] == "Network Printer" && printer["PortName"] == "IP_192.168.1.20");
            _installer.GetOnlinePrinterList();
            // PrinterList holds USB printers only, so the added network printer is not listed.
            Assert.False(BNCDataProvider.PrinterList.ContainsKey("Network Printer"));
        }

        [Fact]
        public void NetworkChecksAnswerForTheCardOnThePCSubnetOnly()
        {
            var checker = new NetworkChecker().NetworkCheckHelper;
            BNCDataProvider.IsBNCDHCPEnabled = true;
            BNCDataProvider.BNCSubnetMask = IPAddress.Parse("255.255.255.0");
            BNCDataProvider.BPSIpAddress = IPAddress.Parse("10.0.0.20");
            Assert.False(checker.CheckNetworkConnection());
            Assert.Equal(101, BNCDataProvider.Errorcode);
            Assert.False(checker.AnalysingIP());

            BNCDataProvider.BPSIpAddress = IPAddress.Parse("192.168.1.20");
            Assert.True(checker.CheckNetworkConnection());
            Assert.False(BNCDataProvider.IsErrorOccured);
            Assert.True(checker.AnalysingIP());
        }

        [Fact]
        public void BonjourNameResolvesOnceBonjourIsInstalled()
        {
            var checker = new NetworkChecker().NetworkCheckHelper;
            BNCDataProvider.PrinterPortName = "BNC0001";
            BNCDataProvider.BNCSubnetMask = IPAddress.Parse("255.255.255.0");
            BNCDataProvider.BPSIpAddress = IPAddress.Parse("192.168.1.20");
            // While flagged as not installed, Bonjour reports no version and the card's name does
            // not resolve. After InstallBonjour, the installed version equals the bundled one and
            // the name resolves.
            BNCModelInitialization.GlobalSettingsProvider.IsBonjourInstalled = false;
            checker.GetInstalledBonjourDetails();
            Assert.Null(BNCModelInitialization.GlobalSettingsProvider.InstalledBonjourVersion);
            Assert.False(checker.CheckBonjourNameResolution());

            Assert.True(checker.InstallBonjour());
            checker.GetInstalledBonjourDetails();
            Assert.Equal(BNCModelInitialization.GlobalSettingsProvider.CurrentBonjourVersion, BNCModelInitialization.GlobalSettingsProvider.InstalledBonjourVersion);
            Assert.True(checker.CheckBonjourNameResolution());
        }

        [Fact]
        public void CompareVersionsOrdersVersionsAndAsksInstallWhenOneIsMissing()
        {
            // Commas count like dots, an older first version gives a negative result, and a
            // missing version gives 4.
            Assert.True(AppInstaller.CompareVersions("1.7.1", "1.8") < 0);
            Assert.Equal(0, AppInstaller.CompareVersions("1,7,1", "1.7.1"));
            Assert.Equal(4, AppInstaller.CompareVersions(string.Empty, "1.8"));
        }
    }
}
