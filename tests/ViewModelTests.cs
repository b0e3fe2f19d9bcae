using BNCModel;
using BNCModel.Utilities;
using PCConfigUtilityViewModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The view models that load without WPF (the printer chooser, the Wi-Fi passkey rules), in
    /// simulator mode (Config.xml). The others reach the card through the workflows and
    /// BNCConfiguration, which the workflow and protocol tests cover.
    /// </summary>
    public class ViewModelTests
    {
        public ViewModelTests()
        {
            new BNCModelInitialization("ViewModelTests");
        }

        [Fact]
        public void ChosenPrinterIsTheOneTheCardIsReachedThrough()
        {
            var selectPrinterViewModel = new SelectPrinterViewModel();
            var printers = selectPrinterViewModel.AvailablePrintersList;
            Assert.True(printers.Count >= 2);
            Assert.Equal(printers[0], selectPrinterViewModel.PrinterSelected);

            selectPrinterViewModel.PrinterSelected = printers[1];
            Assert.Equal(printers[1], BNCModelInitialization.GlobalSettingsProvider.InstallPrinterName);
            Assert.Equal(BNCDataProvider.PrinterList[printers[1]], BNCModelInitialization.GlobalSettingsProvider.InstallDriverName);

            // The loading window's first step: the chosen driver's USB printer becomes the port.
            BNCModelInitialization.BncDataProvider.BNCDriverInstaller.CheckPrinterOnline(BNCModelInitialization.GlobalSettingsProvider.InstallDriverName);
            Assert.True(BNCDataProvider.IsPrinterOnline);
            Assert.Equal(printers[1], Constants.PrinterName);
        }

        [Theory]
        [InlineData("None", null, true)]
        [InlineData(null, "homepass", false)]
        [InlineData("WPA2-AES", "", false)]
        [InlineData("WEP", "abcde", true)]
        [InlineData("WEP", "abcdef", false)]
        [InlineData("WEP", "0123456789", true)]
        [InlineData("WEP", "012345678g", false)]
        [InlineData("WPA2-AES", "homepass", true)]
        [InlineData("WPA-Auto", "homepas", false)]
        [InlineData("WPA2-TKIP", "0123456789abcdef0123456789abcdef0123456789abcdef0123456789abcdef", true)]
        [InlineData("WPA2-TKIP", "0123456789abcdef0123456789abcdef0123456789abcdef0123456789abcdeg", false)]
        public void PasskeyMustFitTheSecurity(string security, string passkey, bool isValid)
        {
            Assert.Equal(isValid, new BNCWiFiSecurityValidator().GetSecurityFromIndexAndValidatePasskey(security, passkey));
        }
    }
}
