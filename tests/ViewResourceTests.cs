/*
 * Checks that the view's resource strings cover every key the code looks up. One test gathers the
 * Constants message keys plus a fixed list of other keys and requires non-empty text for each. The
 * other reads every static string property of the generated AppResource class and requires a
 * value.
 */
using System.Linq;
using System.Reflection;
using BNCModel.Utilities;
using PCConfigUtilityView.Resources;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The view's string resources (Resources/AppResource.resx), which load without WPF: the
    /// message boxes look up the keys the view models pass, the windows the designer's properties.
    /// </summary>
    public class ViewResourceTests
    {
        [Fact]
        public void EveryMessageKeyOfTheViewModelsHasItsText()
        {
            // IsLiteral keeps only const fields, so static readonly fields are left out of the key
            // list.
            var keys = typeof(Constants).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.IsLiteral && f.Name.StartsWith("Message"))
                .Select(f => (string)f.GetValue(null))
                .Concat(new[] { Constants.UnableToConnectTo, "Message_CinfigurationFailure", "Message_FWUpgradeCancellation", "Close_Application",
                                "Message_ConfirmationBeforeReset", "Message_ResetFailure", "Factory_Reset_Completed",
                                "Message_ConfirmationBeforeUpgrade", "Message_InvalidFWFileSeleted", "Message_UpgradeFail", "Firmware_Upgrade_Is_Successful" })
                .ToList();

            Assert.NotEmpty(keys);
            // The key is passed as the failure message, so a missing entry is named in the test
            // output.
            Assert.All(keys, key => Assert.False(string.IsNullOrEmpty(AppResource.ResourceManager.GetString(key)), key));
            Assert.Equal("The USB connection to the device appears lost. Try reconnecting to the device.",
                AppResource.ResourceManager.GetString(Constants.MessageUSBConnectionLost));
        }

        [Fact]
        public void EveryDesignerPropertyFindsItsString()
        {
            var properties = typeof(AppResource).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string)).ToList();

            Assert.NotEmpty(properties);
            Assert.All(properties, p => Assert.NotNull(p.GetValue(null)));
        }
    }
}
