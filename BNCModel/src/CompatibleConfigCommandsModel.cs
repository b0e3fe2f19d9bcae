/*
 * Gates configuration command codes by firmware version. It uses two static tables that map a
 * command code string to a version limit. GetConfigCommandsAndComaptibleVersionList must run
 * before IsMethodCompatibleForCurrentVersion; until then both dictionaries are null and the lookup
 * throws. Calling it again builds fresh dictionaries, so repeated calls do not throw on duplicate
 * keys.
 */
namespace BNCModel
{
    using System.Collections.Generic;
    using BNCModel.Utilities;

    /// <summary>
    /// This class represents the features list which is not compatible in current Firmware 
    /// </summary>
    public class CompatibleConfigCommandsModel
    {
        public static Dictionary<string, double> ConfigCommandsWithSpecificComaptibleVersionUptoList;
        public static Dictionary<string, double> ConfigCommandsWithSpecificComaptibleFromVersionList;

        public static void GetConfigCommandsAndComaptibleVersionList()
        {
            //Commands which requires compatible Firmware from specified version and after
            ConfigCommandsWithSpecificComaptibleFromVersionList = new Dictionary<string, double>();
            ConfigCommandsWithSpecificComaptibleFromVersionList.Add("0x180C", Constants.FWVersionSupportedGetEthCableStatus); //Get LAN Cable Status
            ConfigCommandsWithSpecificComaptibleFromVersionList.Add("0x0036", Constants.FWVersion1Point48); //Get Software version
            ConfigCommandsWithSpecificComaptibleFromVersionList.Add("0x1100", Constants.BPS2FWversion);
            ConfigCommandsWithSpecificComaptibleFromVersionList.Add("0x1101", Constants.BPS2FWversion);
            ConfigCommandsWithSpecificComaptibleFromVersionList.Add("0x1102", Constants.BPS2FWversion);
            ConfigCommandsWithSpecificComaptibleFromVersionList.Add("0x1103", Constants.BPS2FWversion);
            ConfigCommandsWithSpecificComaptibleFromVersionList.Add("0x1019", Constants.FWVersionSupportedConnectEnterpriseSSID1);

            //Commands which requires compatible Firmware uptp specified version
            ConfigCommandsWithSpecificComaptibleVersionUptoList = new Dictionary<string, double>();
            ConfigCommandsWithSpecificComaptibleVersionUptoList.Add("0x1018", Constants.FWVersionSupportedConnectEnterpriseSSID1);
            ConfigCommandsWithSpecificComaptibleVersionUptoList.Add("0x100E", Constants.FWVersionSupportedScanlistAndGetWiFiDetailsCommaSeparator);
        }

        /// <summary>
        /// The Upto table is checked first: its codes are compatible only while
        /// BNCDataProvider.FirmwareVersion is strictly below the limit. Codes in the From table
        /// need the firmware at or above the limit, and codes in neither table are always
        /// compatible. Keys match case-sensitively, so "0x100e" would not find "0x100E". For
        /// example, 0x1018 and 0x1019 share the same limit: at exactly that version 0x1019 is
        /// compatible and 0x1018 is not, and below it the reverse holds.
        /// </summary>
        public static bool IsMethodCompatibleForCurrentVersion(string method)
        {
            if (ConfigCommandsWithSpecificComaptibleVersionUptoList.ContainsKey(method))
            {
                return ConfigCommandsWithSpecificComaptibleVersionUptoList[method] > BNCDataProvider.FirmwareVersion;
            }

            return !(ConfigCommandsWithSpecificComaptibleFromVersionList.ContainsKey(method)) || ConfigCommandsWithSpecificComaptibleFromVersionList[method] <= BNCDataProvider.FirmwareVersion;
        }
    }
}
