/*
 * Loads an XML settings file from a fixed path under the application directory and copies its
 * values into the given settings object, which it then returns. Single elements give a string or a
 * flag. List elements give the trimmed text of each child. Authentication types and simulated
 * printers come from element attributes. Any failure while loading or reading is logged and stops
 * the reading, so fields set before it keep their new values and later ones keep what they held.
 */
namespace BNCModel.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Reads the settings file PreRequisites\Config.xml beside the program into the
    /// GlobalSettingsProvider.
    /// </summary>
    public class ReadConfigXMLDataHelper
    {
        public GlobalSettingsProvider WriteGlobalSettingsProvider(GlobalSettingsProvider globalSettingsProvider)
        {
            try
            {
                // With no resolver, external resources that the document references are not
                // fetched during Load.
                var configDoc = new XmlDocument { XmlResolver = null };
                configDoc.Load(Constants.ApplicationDir + Constants.BackSlashPreRequisites + Constants.ConfigXMLFilePath);
                XmlElement root = configDoc.DocumentElement;

                // The flag is true only when the trimmed text equals Constants.TrueString,
                // ignoring case; any other text gives false. A missing element makes the indexer
                // return null and throws, which ends the reading.
                globalSettingsProvider.IsSimulatorModeOn = string.Equals(root["SimulatorMode"].InnerText.Trim(), Constants.TrueString, StringComparison.OrdinalIgnoreCase);
                globalSettingsProvider.SelectedLanguage = root["SelectedLanguage"].InnerText.Trim();
                globalSettingsProvider.InstallInfFileName = root["InstallInfFileName"].InnerText.Trim();
                globalSettingsProvider.PersonalNetworkSecurityList = ReadList(root["PersonalNetworkSecurity"]);
                globalSettingsProvider.EnterpriseNetworkSecurityList = ReadList(root["EnterpriseNetworkSecurity"]);
                globalSettingsProvider.BluetoothModes = ReadList(root["BluetoothModes"]);

                // Each authentication type lists its fields, each with True when it is required.
                globalSettingsProvider.EnterpriseAuthenticationTypesList = new List<string>();
                var fieldsOfType = new Dictionary<string, Dictionary<string, string>>();
                // The foreach casts each child to XmlElement, so every child here must be an
                // element.
                foreach (XmlElement type in root["EnterpriseAuthenticationTypes"].ChildNodes)
                {
                    var fields = new Dictionary<string, string>();
                    foreach (XmlAttribute attribute in type.Attributes)
                    {
                        // Every attribute except Name becomes a field entry; e.g. <T
                        // Name="EAP-TLS" A="True" B="False"/> gives the list entry EAP-TLS and the
                        // fields {A: True, B: False}.
                        if (attribute.Name != "Name")
                        {
                            fields.Add(attribute.Name, attribute.Value);
                        }
                    }

                    globalSettingsProvider.EnterpriseAuthenticationTypesList.Add(type.GetAttribute("Name"));
                    // A repeated Name throws here, because Add rejects duplicate keys.
                    fieldsOfType.Add(type.GetAttribute("Name"), fields);
                }

                // Each of these nine types must be present in the file, or the indexer throws and
                // the simulated values below are not read.
                globalSettingsProvider.EAPTLSList = fieldsOfType["EAP-TLS"];
                globalSettingsProvider.EAPTTLSPAPList = fieldsOfType["EAP-TTLS-PAP"];
                globalSettingsProvider.EAPTTLSCHAPList = fieldsOfType["EAP-TTLS-CHAP"];
                globalSettingsProvider.EAPTTLSMSCHAPV2List = fieldsOfType["EAP-TTLS-MS-CHAP-V2"];
                globalSettingsProvider.EAPPEAPGTCList = fieldsOfType["EAP-PEAP-GTC"];
                globalSettingsProvider.EAPPEAPMSCHAPV2List = fieldsOfType["EAP-PEAP-MS-CHAP-V2"];
                globalSettingsProvider.EAPPEAPTLSList = fieldsOfType["EAP-PEAP-TLS"];
                globalSettingsProvider.EAPFASTPACList = fieldsOfType["EAP-FAST-PAC"];
                globalSettingsProvider.EAPFASTTLSList = fieldsOfType["EAP-FAST-TLS"];
                globalSettingsProvider.SimulatedPrinters = new List<Dictionary<string, string>>();
                foreach (XmlElement printer in root["SimulatedPrinters"].ChildNodes)
                {
                    globalSettingsProvider.SimulatedPrinters.Add(ReadAttributes(printer));
                }

                globalSettingsProvider.SimulatedNetwork = ReadAttributes(root["SimulatedNetwork"]);
                BNCLog.WriteLogMsg("Simulator mode = " + globalSettingsProvider.IsSimulatorModeOn);
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }

            // Returns the same instance that was passed in, filled as far as reading got.
            return globalSettingsProvider;
        }

        private static Dictionary<string, string> ReadAttributes(XmlElement element)
        {
            var attributes = new Dictionary<string, string>();
            foreach (XmlAttribute attribute in element.Attributes)
            {
                // XML forbids repeated attribute names on one element, so Add cannot meet a
                // duplicate here.
                attributes.Add(attribute.Name, attribute.Value);
            }

            return attributes;
        }

        private static List<string> ReadList(XmlElement listElement)
        {
            var list = new List<string>();
            foreach (XmlElement item in listElement.ChildNodes)
            {
                // Items keep document order, and the child's own element name is ignored.
                list.Add(item.InnerText.Trim());
            }

            return list;
        }
    }
}
