/*
 * Decodes binary replies from a device and copies the decoded values into static BNCDataProvider
 * properties. A caller first passes the whole reply to ParseGenericResponse. That method starts a
 * new ParsedResponse list, reads the length and status header, and puts the status at index 0. The
 * caller then passes the command code and the payload to ParseRemainingBytesOfResponse, which
 * picks one private parser by exact command string. Most of those parsers append their values
 * after the status, set BNCDataProvider fields and write log lines. FirmwareVersion is set by the
 * ready-command parser and decides which separator the scan-list and connected-details parsers
 * split on, so those two depend on a ready reply having been parsed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BNCModel.Utilities;
using System.Net;
using System.Globalization;

/// <summary>
/// 
/// Description: This is the common response parser for all the bytes sent over RM Client. 
/// RM Client properties are initialized by this class.
/// 
/// </summary>

namespace BNCModel
    {
         /// <summary>
         /// One instance carries state between calls. Each ParseGenericResponse replaces
         /// ParsedResponse, and one payload parser then fills it, so the two calls for a reply must
         /// not interleave with those of another reply on the same instance. Lists returned earlier
         /// stay as they were, because a new list object is made rather than the old one cleared.
         /// </summary>
         public class BNCResponseParser
         {
            //To Store the Parsed Response from the device.
            public ArrayList ParsedResponse;

            /// <summary>
            /// 
            /// This is the first method to be executed while parsing a response from device. 
            /// This parses the first 10 bytes of the response and returns the Response Status
            /// and also the remaining bytes left to read.
            /// 
            /// </summary>
            /// <param name="response"></param>
            /// <param name="responseStatus"></param>
            /// <param name="remainingLengthToRead"></param>
            public void ParseGenericResponse(byte[] response, out int responseStatus, out int remainingLengthToRead)
            {
                // The out values are set before any parsing because they are written straight into
                // the caller's variables. If the header read throws, the caller is left with -1
                // and 0.
                responseStatus = -1;
                remainingLengthToRead = 0;

                try
                {
                    // A fresh list drops whatever the previous reply left. The length that follows
                    // is read from bytes 2 to 5 in host byte order with no reversal, unlike the
                    // status. On a little-endian host 10 00 00 00 gives 16, and
                    // remainingLengthToRead becomes 12 once the four length bytes themselves are
                    // subtracted. A reply shorter than six bytes gives ToInt32 fewer than four
                    // bytes, and it throws.
                    ParsedResponse = new ArrayList();                  
                   
                    //Reading 4 bytes from the next byte of Magic Cookie. This gives the Length. Byte Index is starting from 0.
                    int length = BitConverter.ToInt32(response.Skip(2)
                        .Take(4).ToArray(), 0);

                    //This return Remaining Length i.e. Total Length of the response minus Length bytes.
                    remainingLengthToRead = length - 4;

                    //Reading 2 bytes from byte index 8. This gives the Status.
                    byte[] responseSequence = response.Skip(8).Take(2).ToArray<byte>();

                    // The status is two big-endian bytes at offsets 8-9, reversed on a
                    // little-endian host. Example: 00 05 reads as 5 and 01 00 as 256.
                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(responseSequence);
                    }

                    // ToInt16 needs both status bytes, so a reply shorter than ten bytes throws
                    // here. Codes above 0x7FFF come out negative: FF FF reads as -1, the same
                    // value as the default set above.
                    responseStatus = BitConverter.ToInt16(responseSequence, 0);

                    // The status is always index 0. Payload parsers append after it, and
                    // ParseBPSReadyCommandResponse reads its own values at fixed indexes that
                    // count on this one entry being first.
                    ParsedResponse.Add(responseStatus);
                    
                    // Logging happens only after every field is read, so a failed parse leaves
                    // only the error log entry.
                    BNCLog.WriteLogMsg("ParseGenericResponse() Starts");
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("Status Code=" + responseStatus);
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("ParseGenericResponse() Ends");
                   
                }
                catch (Exception exception)
                {
                    // The error is logged and then rethrown with a bare throw, which keeps the
                    // original stack trace. This log-and-rethrow pattern repeats in most parsers
                    // below.
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }
            }


            /// <summary>
            /// 
            /// This method parses the remaining bytes of response after parsing the first 10 bytes. 
            /// 
            /// </summary>
            /// <param name="command"></param>
            /// <param name="response"></param>
            /// <returns></returns>
            public ArrayList ParseRemainingBytesOfResponse(string command, byte[] response)
            {
                try
                {
                    // Command codes are matched as exact, case-sensitive strings, so "0x100c"
                    // matches nothing. An unmatched code runs no parser, and the list comes back
                    // holding only the status. Every parser reads the payload from offset 0, so
                    // the array passed in must hold only the payload, not the header.
                    switch (command)
                    {
                        case "0x0000":
                            // The ready reply sets FirmwareVersion, which the 0x100C and 0x1015
                            // parsers consult when choosing how to split their text.
                            ParseBPSReadyCommandResponse(response);
                            break;

                        case "0x0006":
                            ParseGetHostNameCommandResponse(response);
                            break; 
                            
                        case "0x1804":
                            // The Ethernet DHCP, Wi-Fi IP and Ethernet settings parsers all write
                            // the same IsBNCDHCPEnabled flag, so it reflects whichever of them ran
                            // last.
                            ParseGetEthDHCPCommandResponse(response);
                            break;

                        case "0x1802":
                            // Ethernet settings and Wi-Fi IP (0x1008) also share BPSIpAddress,
                            // BNCSubnetMask and BNCGateway, so each overwrites the other's values.
                            ParseGetEthSettingsCommandResponse(response);
                            break;

                        case "0x0036":
                            ParseGetPrinterPortNameCommandResponse(response);
                            break;

                        case "0x100C":
                            // The scan-list parser returns a list, but that list is ignored here
                            // and it adds no entries. Scan results reach callers only through
                            // BNCDataProvider.WiFiScanList, so the returned list holds just the
                            // status.
                            ParseGetSSIDCommandResponse(response);
                            break;

                        case "0x180C":
                            ParseGetEthCableStatusCommandResponse(response);
                            break;

                        case "0x1000":
                            ParseGetWiFiStatusCommandResponse(response);
                            break;

                        case "0x1800":
                            ParseGetEthStatusCommandResponse(response);
                            break;  
                 
                        case "0x1100":
                            ParseGetWiFiDirectStateCommandResponse(response);
                            break;

                        case "0x0800":
                            ParseGetBluetoothStateCommandResponse(response);
                            break;

                        case "0x1015":
                            // This parser catches and logs its own errors without rethrowing, so a
                            // malformed connected-details reply still returns normally here. It
                            // also adds nothing to the list; its results live only in
                            // BNCDataProvider.ConnectedSSIDList.
                            ParseGetWiFiConnectedDetailsResponse(response);
                            break;

                        case "0x1008":
                            ParseGetWiFiIPCommandResponse(response);
                            break;

                        case "0x0021":
                            ParseGetEthMacCommandResponse(response);
                            break;

                        case "0x0023":
                            ParseGetWiFiMacCommandResponse(response);
                            break;

                        case "0x1808":
                            ParseGetDNSServersCommandResponse(response);
                            break;

                        case "0x1102":
                            ParseGetWiFiDirectSettingsCommandResponse(response);
                            break;

                        case "0x0802":
                            ParseGetBlueToothNameCommandResponse(response);
                            break;

                        case "0x0806":
                            ParseGetBluetoothDiscoverCommandResponse(response);
                            break;
                        case "0x0810":
                            ParseGetBlueToothEncryptionCommandResponse(response);
                            break;
                        case "0x0804":
                            ParseGetBlueToothPINCommandResponse(response);
                            break;
                        
                    }

                    // The same object held in ParsedResponse is returned, so values appended by a
                    // parser are visible through both.
                    return ParsedResponse;
                }
                catch (Exception exception)
                {
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }  
            }


            /// <summary>
            /// 
            /// This method initalise the Wifi direct Mode, IP, SSID and passkey.
            /// 
            /// </summary>
            /// <param name="response"></param>
            private void ParseGetWiFiDirectSettingsCommandResponse(byte[] response)
            {
                try
                {
                    // Each byte becomes the char with the same code, 0 to 255, so bytes above 127
                    // survive. Encoding.ASCII, by contrast, would turn them into '?'.
                    char[] decodedArray;
                    decodedArray = new char[response.Length];
                    for (int i = 0; i <= response.Length - 1; i++)
                    {
                        decodedArray[i] = Convert.ToChar(response[i]);
                    }
                    // The text must split into at least four fields on the ASCII 31 character.
                    // Fewer make the index reads below throw IndexOutOfRangeException.
                    string[] settingsFields = (new string(decodedArray)).Split(Constants.ASCIIFor31Char);
                    // Field 1 is binary, so its text is replaced by an address built from the raw
                    // bytes at offsets 2 to 5. Those offsets line up with field 1 only when field
                    // 0 is a single character. ToUInt32 and then GetBytes round-trip the four
                    // bytes in host order, and Reverse flips them, so payload bytes 01 01 A8 C0
                    // become 192.168.1.1. Only the first four of the ten bytes taken are read.
                    settingsFields[1] = (new IPAddress(
                        (BitConverter.GetBytes(BitConverter.ToUInt32(
                        response.Skip(2).Take(10).ToArray<byte>()
                        , 0)).Reverse()).ToArray<byte>())).ToString();

                    // Mode is parsed with the invariant culture, so the locale does not change it.
                    // Text that is not a 16-bit integer throws FormatException.
                    BNCDataProvider.WiFiDirectMode = Int16.Parse(settingsFields[0], CultureInfo.InvariantCulture);
                    BNCDataProvider.BPSWiFiDirectIPAddress = IPAddress.Parse(settingsFields[1]);
                    BNCDataProvider.BNCWiFiDirectSSID = settingsFields[2];
                    BNCDataProvider.BNCWiFiDirectPassKey = settingsFields[3];

                    // Values are appended in the order mode, address, SSID, passkey, after the
                    // status at index 0, so callers find the passkey at index 4. It is stored and
                    // returned unmasked; only the log line hides it.
                    this.ParsedResponse.Add(BNCDataProvider.WiFiDirectMode);
                    this.ParsedResponse.Add(BNCDataProvider.BPSWiFiDirectIPAddress);
                    this.ParsedResponse.Add(BNCDataProvider.BNCWiFiDirectSSID);
                    this.ParsedResponse.Add(BNCDataProvider.BNCWiFiDirectPassKey);

                    BNCLog.WriteLogMsg("ParseGetWiFiDirectSettingsCommandResponse() Starts");
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("WiFiDirectMode=" + BNCDataProvider.WiFiDirectMode);
                    BNCLog.WriteLogMsg("BPSWiFiDirectIPAddress=" + BNCDataProvider.BPSWiFiDirectIPAddress);
                    BNCLog.WriteLogMsg("BNCWiFiDirectSSID=" + BNCDataProvider.BNCWiFiDirectSSID);
                    BNCLog.WriteLogMsg("BNCWiFiDirectPassKey=********");
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("ParseGetWiFiDirectSettingsCommandResponse() Ends");
                }
                catch (Exception exception)
                {
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }
            }
             
            /// <summary>
            /// 
            /// This method initalise the Bluetooth state. 
            /// 
            /// </summary>
            /// <param name="response"></param>
            private void ParseGetBluetoothStateCommandResponse(byte[] response)
            {
                try
                {
                     // Take(1).ToArray()[0] reads the first payload byte. An empty payload throws
                     // IndexOutOfRangeException, which is logged and rethrown.
                     byte state = response.Take(1).ToArray<byte>()[0];

                    //1 means Enabled else Disabled. 0 Also paresed as Disabled.
                     BNCDataProvider.IsBNCBTEnabled = (state == 1) ? true : false;
                     // The boolean lands at index 1, right after the status.
                     this.ParsedResponse.Add(BNCDataProvider.IsBNCBTEnabled);                       

                    BNCLog.WriteLogMsg("ParseGetBluetoothStateCommandResponse() Starts");
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("Response for State:" + state);
                    BNCLog.WriteLogMsg("isBNCBTEnabled=" + BNCDataProvider.IsBNCBTEnabled);
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("ParseGetBluetoothStateCommandResponse() Ends");
                }
                catch (Exception exception)
                {
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }
            }


            /// <summary>
            /// 
            /// This method initialise the WifiDirect State.
            /// 
            /// </summary>
            /// <param name="response"></param>
            private void ParseGetWiFiDirectStateCommandResponse(byte[] response)
            {
                try
                {
                    // Same single-byte layout as the Bluetooth state. The result is stored in
                    // IsBNCWiFiDirectEnabled and appended at index 1.
                    byte state = response.Take(1).ToArray<byte>()[0];

                    //1 means Enabled else Disabled. 0 Also parsed as Disabled.
                    BNCDataProvider.IsBNCWiFiDirectEnabled = (state == 1) ? true : false;
                    ParsedResponse.Add(BNCDataProvider.IsBNCWiFiDirectEnabled);

                    BNCLog.WriteLogMsg("ParseGetWiFiDirectStateCommandResponse() Starts");
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("Response for State:" + state);
                    BNCLog.WriteLogMsg("IsBNCWiFiDirectEnabled=" + BNCDataProvider.IsBNCWiFiDirectEnabled);
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("ParseGetWiFiDirectStateCommandResponse() Ends");
                }
                catch (Exception exception)
                {
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }
            }


            /// <summary>
            /// 
            /// This method initialise the Eth State.
            /// 
            /// </summary>
            /// <param name="response"></param>
            private void ParseGetEthStatusCommandResponse(byte[] response)
            {
                try
                {
                    // Any payload of one byte or more works, since only the first byte is read and
                    // any extra bytes are ignored.
                    byte state = response.Take(1).ToArray<byte>()[0];

                    //1 means Enabled else Disabled. 0 Also paresed as Disabled.
                    BNCDataProvider.IsBNCEthernetEnabled = (state == 1) ? true : false;
                    ParsedResponse.Add(BNCDataProvider.IsBNCEthernetEnabled);

                    BNCLog.WriteLogMsg("ParseGetEthStatusCommandResponse() Starts");
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("Response for State:" + state);
                    BNCLog.WriteLogMsg("isBNCEthernetEnabled=" + BNCDataProvider.IsBNCEthernetEnabled);
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("ParseGetEthStatusCommandResponse() Ends");
                }
                catch (Exception exception)
                {
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }             
            }


            /// <summary>
            /// 
            /// This method initialise the WifiMac.
            /// 
            /// </summary>
            /// <param name="response"></param>
            private void ParseGetWiFiMacCommandResponse(byte[] response)
            {
                try
                {
                    // The Contains test below matches the prefix anywhere in the text, not only at
                    // its start, so a reply with the prefix in the middle is also kept unchanged.
                    // The payload is decoded with Encoding.ASCII, so bytes above 127 become '?'.
                    string responseWifiMACAddress;

                    // Any NUL byte in the reply makes the stored value just
                    // Constants.SyranexMACAddress, and the reply text is discarded.
                    if (Encoding.ASCII.GetString(response).Contains('\0'))
                    {
                        responseWifiMACAddress = Constants.SyranexMACAddress;                       
                    }

                    else
                    {
                        // When the reply does not already contain the SyranexMACAddress prefix,
                        // the prefix is added in front. When it does, the reply is kept as it is,
                        // so the prefix never appears twice.
                        if ((!Encoding.ASCII.GetString(response).Contains(Constants.SyranexMACAddress)))
                        {                           
                            responseWifiMACAddress = Constants.SyranexMACAddress + Encoding.ASCII.GetString(response);
                        }

                        else
                        {                            
                            responseWifiMACAddress = Encoding.ASCII.GetString(response);
                        }
                    }


                    //Populating the WifiMAC values in the BNCDataProvider.
                    BNCDataProvider.WiFiMACAddress = responseWifiMACAddress;

                    //Adding the bytes returned by device to the ParsedResponse, so that it can be verified by Test Script.
                    ParsedResponse.Add(BNCDataProvider.WiFiMACAddress);
                    // The address is logged in full, unlike the passkeys and PIN elsewhere.
                    BNCLog.WriteLogMsg("ParseGetWiFiMacCommandResponse() Starts");
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("WiFiMACAddress=" + BNCDataProvider.WiFiMACAddress);
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("ParseGetWiFiMacCommandResponse() Ends");

                }
                catch (Exception exception)
                {
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }             
            }

            /// <summary>
            /// 
            /// This method initialise the Eth Mac.
            /// 
            /// </summary>
            /// <param name="response"></param>
            private void ParseGetEthMacCommandResponse(byte[] response)
            {
                try
                {
                    // Same rules as the Wi-Fi MAC parser, stored in EthernetMACAddress instead. A
                    // reply containing a NUL becomes just the prefix constant, and otherwise the
                    // prefix is added in front unless it already appears somewhere in the text.
                    string responseEthMACAddress;

                    if (Encoding.ASCII.GetString(response).Contains('\0'))
                    {
                        responseEthMACAddress = Constants.SyranexMACAddress;
                    }

                    else
                    {
                        if ((!Encoding.ASCII.GetString(response).Contains(Constants.SyranexMACAddress)))
                        {
                            responseEthMACAddress = Constants.SyranexMACAddress + Encoding.ASCII.GetString(response);
                        }

                        else
                        {
                            responseEthMACAddress = Encoding.ASCII.GetString(response);
                        }
                    }
                    
                    //Populating the EthMAC values in the BNCDataProvider.
                    BNCDataProvider.EthernetMACAddress = responseEthMACAddress;
                    
                    //Adding the bytes returned by device to the ParsedReponse, so that it can be verified by Test Script.
                    this.ParsedResponse.Add(BNCDataProvider.EthernetMACAddress);
                    BNCLog.WriteLogMsg("ParseGetEthMacCommandResponse() Starts");
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("EthernetMACAddress=" + BNCDataProvider.EthernetMACAddress);
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("ParseGetEthMacCommandResponse() Ends");

                }
                catch (Exception exception)
                {
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }             
            }

            /// <summary>
            /// 
            ///  This method initalise the connected SSID and the related security information.
            ///  
            /// </summary>
            /// <param name="response"></param>
            private void ParseGetWiFiConnectedDetailsResponse(byte[] response)
            {
                try
                {
                    // The dictionary is replaced at the start, so earlier connected details are
                    // lost even when this parse fails. After a failure it holds only the keys
                    // added before the exception.
                    BNCDataProvider.ConnectedSSIDList = new Dictionary<string, string>();
                    string responseText = string.Empty;
                    // An empty array is the fallback. If no branch below fills it, the first index
                    // read throws, and the catch at the end logs it without rethrowing.
                    string[] connectedFields = new string[0];


                    BNCLog.WriteLogMsg("ParseGetWiFiSettingsCommandResponse() Starts");
                    BNCLog.WriteLogMsg("*****************************************************************************************");

                    //Response format for Connected Details - <SSID>,<NetworkAuthenticationType>,[<PSK>].

                    for (int counter = 0; counter <= response.Length - 1; counter++)
                    {
                        // Each byte is mapped to the char with the same code, so bytes above 127
                        // are kept rather than turned into '?'. The string is rebuilt once per
                        // byte.
                        responseText = responseText + Convert.ToChar((response[counter]));

                    }

                     // The EAP path is chosen when the EAP constant appears anywhere in the text,
                     // not only in the authentication-type field.
                     if (responseText.Contains(Constants.EAP))
                     {
                      // If 0x1019 is not supported, the first four comma fields are kept and the
                      // credentials after them are split on the ASCII 241 character. The four
                      // leading fields are dropped by position, then Remove(0, 4) drops their
                      // four commas.
                      if(!CompatibleConfigCommandsModel.IsMethodCompatibleForCurrentVersion("0x1019"))
                       {

                         // commaFields is kept because its first four pieces become the first four
                         // output fields.
                         string[] commaFields = responseText.Split(Constants.CommaChar);

                         
                         /*
                         <Connected Status>,<SSID>,<Network Authentication Type>,<Authentication Type>,[<Credential 1>],[<Credential 2>], [<Credential 3>]
                         responseText = "1,TestSSID,EAP,“EAP-PEAP-MSCHAP-V2”,abcd,xyzw,1234"
                         1,ABDC,EAP,“EAP-PEAP-MSCHAP-V2”,WifiDemo,TestPassword,”
                         */
                     
                         responseText = responseText.Remove(0, commaFields[0].Length + commaFields[1].Length + commaFields[2].Length + commaFields[3].Length);
                         // Example: "1,S,EAP,T,a" has pieces of lengths 1, 1, 3 and 1. The first
                         // Remove drops six characters, leaving "P,T,a", and this one drops four
                         // more, leaving "a", the text after the fourth comma.
                         responseText = responseText.Remove(0, 4);

                       // If no ASCII 241 is present, connectedFields stays empty, and the seven Adds
                       // below throw. That exception is logged and swallowed by this method's
                       // catch.
                       if (responseText.Contains(Constants.ASCIIFor241Char))
                       {
                         // With N pieces the output array gets N + 3 slots. Slots 0 to 3 take the
                         // comma pieces, and slots 4 to N + 2 take pieces 0 to N - 2, so the last
                         // piece, which is empty when the text ends with the separator, is not
                         // copied. The seven Adds below need N to be at least 4.
                         string[] credentialFields = responseText.Split(Constants.ASCIIFor241Char);

                         //Converting to Array..
                         connectedFields = new string[credentialFields.Length + 3];

                          for (int fieldIndex = 0; fieldIndex <= 3; fieldIndex++)
                          {
                           connectedFields[fieldIndex] = commaFields[fieldIndex];
                          }

                           for (int fieldIndex = 4; fieldIndex <= connectedFields.Length - 1; fieldIndex++)
                           {
                           connectedFields[fieldIndex] = credentialFields[fieldIndex - 4];
                           }
                        }
                      }

                      else
                      {
                       // Only commaFields[0], the connected status, is used from this split.
                       string[] commaFields = responseText.Split(Constants.CommaChar);

                      /*
                      <Connected Status>,<SSID>,<Network Authentication Type>,<Authentication Type>,[<Credential 1>],[<Credential 2>], [<Credential 3>]
                      Eg: "1,SSID(Encoded in Hex ),EAP,”EAP-PEAP-MSCHAP-V2”,UserName(Encoded Hex, empty string if not present),Password(Encoded Hex, empty string if not present),PrivateKeyPassword(Encoded Hex, empty string if not present)"
                      Eg: "1,ABDC,EAP,”EAP-PEAP-MSCHAP-V2”,7769666944656D6F,5465737450617373776F7264,"
                      Decoded Response : "1,WifiDemo,EAP,”EAP-PEAP-MSCHAP-V2”,TestPassword,abcd,xyzw,1234 "
                      */
                      responseText = responseText.Remove(0, commaFields[0].Length);
                      // Removing the status text and then one more character leaves everything
                      // after the first comma: "1,abc" becomes "abc".
                      responseText = responseText.Remove(0, 1);
                     

                        //Syntax for each Record: <SSID nullchar [<NetworkAuthenticationType> placheholder character][UserName>][<AuthenticaitonType>][<Password Placehloder>]
                        //Fields after the connected status are separated by the ASCII 31 character, because an EAP entry may itself contain commas.

                        if (responseText.Contains(Constants.ASCIIFor31Char))
                        {

                         // With N pieces the array gets N slots: slot 0 takes the status, and
                         // slots 1 to N - 1 take pieces 0 to N - 2, so the last piece is not
                         // copied. The seven Adds below need N of at least 7. Without an ASCII 31
                         // in the text, connectedFields stays empty and the first Add throws into
                         // the catch.
                         string[] fieldsAfterStatus = responseText.Split(Constants.ASCIIFor31Char);

                   
                          //Converting to Array.
                          connectedFields = new string[fieldsAfterStatus.Length];
                          connectedFields[0] = commaFields[0];

                          //Writing the remaining fields from connectedFields[1]
                       for (int fieldIndex = 1; fieldIndex <= connectedFields.Length - 1; fieldIndex++)
                       {
                        connectedFields[fieldIndex] = fieldsAfterStatus[fieldIndex - 1];
                       }
                     }

                      }//End of If-Else

                        //1,SSID,EAP_PEAP_WPAV2/EAP_PEAP_MSCHAP_V2
                        BNCDataProvider.ConnectedSSIDList.Add("ConnectedStatus", connectedFields[0]);
                        // Key names are spelled exactly as written, and readers of
                        // ConnectedSSIDList must use the same spelling. The EAP path fills seven
                        // keys; the other path fills three or four.
                        BNCDataProvider.ConnectedSSIDList.Add("SSID", connectedFields[1]);
                        BNCDataProvider.ConnectedSSIDList.Add("NetworkAutehnticationType", connectedFields[2]);
                        BNCDataProvider.ConnectedSSIDList.Add("AuthenticaitonType", connectedFields[3]);
                        BNCDataProvider.ConnectedSSIDList.Add("UserName", connectedFields[4]);
                        BNCDataProvider.ConnectedSSIDList.Add("Password", connectedFields[5]);
                        BNCDataProvider.ConnectedSSIDList.Add("Private_Key_Password", connectedFields[6]);
 
                        // The user name is written to the log in plain text, while the password
                        // and private key password are masked.
                        BNCLog.WriteLogMsg("Connected SSID = " + connectedFields[1] + " " + connectedFields[0]);
                        BNCLog.WriteLogMsg("Connected NetworkAutehnticationType = " + connectedFields[2]);
                        BNCLog.WriteLogMsg("Connected AuthenticaitonType = " + connectedFields[3]);
                        BNCLog.WriteLogMsg("Connected UserName = " + connectedFields[1] + " " + connectedFields[4]);
                        BNCLog.WriteLogMsg("Connected Password = ********");
                        BNCLog.WriteLogMsg("Connected PrivateKeyPassword = ********");

 
                      }

                     else
                      {
                       // Above the separator firmware threshold, the ASCII 31 split is used when
                       // that character is present and commas otherwise. At or below the
                       // threshold, only commas are used.
                       if (BNCDataProvider.FirmwareVersion > Constants.FWVersionSupportedScanlistAndGetWiFiDetailsCommaSeparator)
                       {
                          string[] commaFields = responseText.Split(Constants.CommaChar);
                          if (responseText.Contains(Constants.ASCIIFor31Char))
                           {
                            responseText = responseText.Remove(0, commaFields[0].Length);
                            responseText = responseText.Remove(0, 1);
                            // Same slot rule as the EAP path: slot 0 is the status, and N pieces
                            // fill slots 1 to N - 1. Example: if the text after the status is
                            // Home, WPA2 and secret, each followed by an ASCII 31, the split gives
                            // four pieces with an empty last one, and connectedFields becomes the
                            // status, Home, WPA2 and secret.
                            string[] fieldsAfterStatus = responseText.Split(Constants.ASCIIFor31Char);

                            //Converting to Array.
                            connectedFields = new string[fieldsAfterStatus.Length];
                            connectedFields[0] = commaFields[0];

                            //Writing the PSK to connectedFields[1]
                            for (int fieldIndex = 1; fieldIndex <= connectedFields.Length - 1; fieldIndex++)
                            {
                             connectedFields[fieldIndex] = fieldsAfterStatus[fieldIndex - 1];
                           }
                          }
                         else
                         {
                          // Without ASCII 31 the whole text, status included, is split on commas,
                          // so slot 0 is the status without any removal.
                          connectedFields = responseText.Split(Constants.CommaChar);
                         }

                       }

                      else
                       {
                       connectedFields = responseText.Split(Constants.CommaChar);
                       }


                       //1,SSID,EAP_PEAP_WPAV2/EAP_PEAP_MSCHAP_V2
                       BNCDataProvider.ConnectedSSIDList.Add("ConnectedStatus", connectedFields[0]);
                       // At least three fields are needed here. A shorter split throws into the
                       // catch below, leaving only the keys already added.
                       BNCDataProvider.ConnectedSSIDList.Add("SSID", connectedFields[1]);
                       BNCDataProvider.ConnectedSSIDList.Add("NetworkAutehnticationType", connectedFields[2]);

                      // In firmware version 118 we will not have PSK. So don't do this.
                      if ((connectedFields.Length - 1) > 2)
                       {
                        // PassKey is added only when there are four or more fields; a fifth or
                        // later field is ignored.
                        BNCDataProvider.ConnectedSSIDList.Add("PassKey", connectedFields[3]);
                       }

                       // SSID and status are joined with no space between them.
                       BNCLog.WriteLogMsg("Connected SSID = " + connectedFields[1] + connectedFields[0]);
                       BNCLog.WriteLogMsg("Connected NetworkAutehnticationType = " + connectedFields[2]);

                      if ((connectedFields.Length - 1) > 2)
                       {
                        BNCLog.WriteLogMsg("Connected PassKey = ********");
                       }

                      }//End of Else              
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("ParseGetWiFiSettingsCommandResponse() Ends");
                }
                catch (Exception exception)
                {
                    // Unlike the other parsers there is no rethrow, so the dispatcher returns
                    // normally after a failure here and ConnectedSSIDList may be only partly
                    // filled.
                    BNCLog.WriteErrorLog(exception);
                }
            }

            /// <summary>
            /// 
            /// This method initialise the WifiSetting State.
            /// 
            /// </summary>
            /// <param name="response"></param>
            private void ParseGetWiFiStatusCommandResponse(byte[] response)
            {
                try
                {
                    // Wi-Fi status reuses the single-byte layout: only the first byte is read, and
                    // only 1 counts as enabled.
                    byte state = response.Take(1).ToArray<byte>()[0];

                    //1 means Enabled else Disabled. 0 Also paresed as Disabled.
                    BNCDataProvider.IsBNCWiFiEnabled = (state == 1) ? true : false;
                    this.ParsedResponse.Add(BNCDataProvider.IsBNCWiFiEnabled);

                    BNCLog.WriteLogMsg("ParseGetWiFiStatusCommandResponse() Starts");
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("Response for State: " + state);
                    BNCLog.WriteLogMsg("IsBNCWiFiEnabled = " + BNCDataProvider.IsBNCWiFiEnabled);
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("ParseGetWiFiStatusCommandResponse() Ends");
                   
                }
                catch (Exception exception)
                {
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }
            }

            /// <summary>
            /// 
            /// This method initialise the WifiIP settings.
            /// 
            /// </summary>
            /// <param name="response"></param>
            private void ParseGetWiFiIPCommandResponse(byte[] response)
            {
                try
                {

                    // A byte 0 exactly equal to 1 means DHCP; any other value means static. This
                    // writes the same flag as the Ethernet parsers.
                    BNCDataProvider.IsBNCDHCPEnabled = response.Take(1).ToArray<byte>()[0] == 1;

                    // Each address is four payload bytes in reverse order. ToUInt32 and GetBytes
                    // round-trip them in host order, and Reverse flips them, so bytes 01 01 A8 C0
                    // at offsets 1 to 4 give 192.168.1.1.
                    BNCDataProvider.BPSIpAddress = new IPAddress((BitConverter.GetBytes(BitConverter.ToUInt32(
                        response.Skip(1).Take(4).ToArray<byte>()
                        , 0)).Reverse()).ToArray<byte>());
                    
                    // The mask comes from offsets 5 to 8; bytes 00 FF FF FF give 255.255.255.0.
                    BNCDataProvider.BNCSubnetMask = new IPAddress((BitConverter.GetBytes(BitConverter.ToUInt32(
                        response.Skip(5).Take(4).ToArray<byte>()
                        , 0))).Reverse().ToArray<byte>());

                    // The gateway comes from offsets 9 to 12, so the payload needs at least 13
                    // bytes. A shorter one leaves ToUInt32 fewer than four bytes and it throws
                    // before anything is appended to the list. By then the DHCP flag, address and
                    // mask are already written to BNCDataProvider.
                    BNCDataProvider.BNCGateway = new IPAddress((BitConverter.GetBytes(BitConverter.ToUInt32(
                        response.Skip(9).Take(4).ToArray<byte>()
                        , 0))).Reverse().ToArray<byte>());

                    // List order is DHCP flag, address, mask, gateway, at indexes 1 to 4.
                    ParsedResponse.Add(BNCDataProvider.IsBNCDHCPEnabled);
                    ParsedResponse.Add(BNCDataProvider.BPSIpAddress);
                    ParsedResponse.Add(BNCDataProvider.BNCSubnetMask);
                    ParsedResponse.Add(BNCDataProvider.BNCGateway);

                    BNCLog.WriteLogMsg("ParseGetWiFiIPCommandResponse() Starts");
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("IsBNCDHCPEnabled = " + BNCDataProvider.IsBNCDHCPEnabled);
                    BNCLog.WriteLogMsg("BPSIpAddress = " + BNCDataProvider.BPSIpAddress);
                    BNCLog.WriteLogMsg("BNCSubnetMask = " + BNCDataProvider.BNCSubnetMask);
                    BNCLog.WriteLogMsg("BNCGateway = " + BNCDataProvider.BNCGateway);
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("ParseGetWiFiIPCommandResponse() Ends");

                }
                catch (Exception exception)
                {
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }
            }

            /// <summary>
            /// 
            /// This method initialise the Eth Cable Status.
            /// 
            /// </summary>
            /// <param name="response"></param>
            private void ParseGetEthCableStatusCommandResponse(byte[] response)
            {
                try
                {
                    // Cable state uses the first byte only, and only 1 counts as connected.
                    byte state = response.Take(1).ToArray<byte>()[0];

                    //1 means Enabled else Disabled. 0 Also paresed as Disabled.
                    BNCDataProvider.IsBNCCableConnected = (state == 1) ? true : false;
                    ParsedResponse.Add(BNCDataProvider.IsBNCCableConnected);

                    BNCLog.WriteLogMsg("ParseGetEthCableStatusCommandResponse() Starts");
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("Response for State: " + state);
                    BNCLog.WriteLogMsg("IsBNCCableConnected = " + BNCDataProvider.IsBNCCableConnected);
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("ParseGetEthCableStatusCommandResponse() Ends");
                }
                catch (Exception exception)
                {
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }            
            }

            /// <summary>
            /// 
            /// This method initalise the WifiSSID List in the form of Dictionary and returns the same.
            /// 
            /// </summary>
            /// <param name="response"></param>
            private ArrayList ParseGetSSIDCommandResponse(byte[] response)
            {
                // Each network is a dictionary used as a key and compared by reference, so two
                // networks with identical fields never collide. The int value is the RSSI used for
                // sorting.
                Dictionary<Dictionary<string, string>, int> wifiList = new Dictionary<Dictionary<string, string>, int>();
                string[] scanListFields;

                try
                {
                    BNCLog.WriteLogMsg("ParseGetSSIDCommandResponse() Starts");
                    BNCLog.WriteLogMsg("*****************************************************************************************");

                    //Initialising the WiFiListAttributes.
                    Constants.GetWiFiList();

                    //Response format for SSID - <SSIDCount><Comma><SSID><Comma><RSSI><Comma><Channel><Comma><Security>.

                    //Response format from FW1.3 onwards - <SSIDCount><ASCII31Character><SSID><ASCII31Character><RSSI><ASCII31Character><Channel><ASCII31Character><Security>.
                    char[] decodedArray;
                    decodedArray = new char[response.Length];
                    for (int index = 0; index <= response.Length - 1; index++)
                    {
                        decodedArray[index] = Convert.ToChar(response[index]);
                    }

                    // Each byte is first mapped to the char of the same code. At or below the
                    // firmware threshold the fields are split on commas; above it they are split
                    // on ASCII 31.
                    scanListFields = (new string(decodedArray)).Split((BNCDataProvider.FirmwareVersion <= Constants.FWVersionSupportedScanlistAndGetWiFiDetailsCommaSeparator) ? Constants.CommaChar : Constants.ASCIIFor31Char);
                    for (int index = 0; index <= scanListFields.Length - 1; index++)
                    {
                        BNCLog.WriteLogMsg("List< from device = " + scanListFields[index]);
                    }
                    // The first field is the network count, which later bounds the filter loops.
                    // Text that is not a 16-bit integer throws FormatException.
                    BNCDataProvider.WiFiListCount = Convert.ToInt16(scanListFields[0]);
                    // Take of the full length keeps everything and Skip(1) drops the count, so
                    // network fields start at index 0 for the filters.
                    scanListFields = scanListFields.Take(scanListFields.Length).Skip(1).ToArray();


                    // Only an exact match with the version constant takes the filter that drops
                    // enterprise networks. Every other version, higher or lower, takes the filter
                    // that keeps them.
                    if (BNCDataProvider.FirmwareVersion.Equals(Constants.FWVersionNotSupportedEnterPrise))
                    {
                        FilterDataFWVersionNotSupportedEnterPrise(scanListFields, wifiList);
                    }

                    else
                    {
                        FilterDataFWVersionSupportedEnterPrise(scanListFields, wifiList);
                    }

                    // Networks are ordered by RSSI from highest to lowest, so -40 comes before
                    // -70. LINQ orderby is stable, so equal RSSI values keep their scan order.
                    wifiList = (from pair in wifiList orderby pair.Value descending select pair).ToDictionary(x => x.Key, x => x.Value);
                    // WiFiScanList holds the per-network dictionaries, strongest first; the RSSI
                    // values are not kept beside them.
                    BNCDataProvider.WiFiScanList = new ArrayList(wifiList.Keys);
                    BNCLog.WriteLogMsg("WiFIScanlistCount = " + BNCDataProvider.WiFiListCount);
                    BNCLog.WriteLogMsg("WiFiScanList Details " + BNCDataProvider.WiFiScanList.ToArray());
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("ParseGetSSIDCommandResponse() Ends");
                }
                catch (Exception exception)
                {
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }
                // Returns ParsedResponse unchanged; the scan entries are not added to it.
                return ParsedResponse;
            }

            /// <summary>
            /// This function filter data's if current firmware version not supported enterprise command
            /// </summary>
            /// <param name="formatedList"></param>
            /// <param name="wifiList"></param>
            private static void FilterDataFWVersionNotSupportedEnterPrise(string[] formatedList, Dictionary<Dictionary<string, string>, int> wifiList)
            {
                //New firmware, WiFiList contains PrimaryKey Combination
                for (int index = 0; index <= BNCDataProvider.WiFiListCount - 1; index++)
                {
                    // A new property dictionary is made for each network, keyed by the names in
                    // Constants.WiFiList.
                    Dictionary<string, string> wifiProperties = new Dictionary<string, string>();
                    // Network index i reads PerNetworkListCount fields starting at i times
                    // PerNetworkListCount. The index > 0 test picks the same slot either way,
                    // since zero times the count adds nothing. With P fields per network, network
                    // 2 starts at field 2P. If fewer fields arrived than WiFiListCount times P,
                    // the read throws IndexOutOfRangeException, which the scan-list parser logs
                    // and rethrows.
                    for (int eachRecordCount = 0; eachRecordCount < Constants.PerNetworkListCount; eachRecordCount++)
                    {
                        wifiProperties.Add(Constants.WiFiList[eachRecordCount],
                            index > 0 ? formatedList[(index * Constants.PerNetworkListCount) +
                            eachRecordCount] : formatedList[eachRecordCount]);
                    }

                    foreach (KeyValuePair<string, string> property in wifiProperties)
                    {
                        BNCLog.WriteLogMsg(property.Key + "=" + property.Value);
                    }

                    // The field named by WiFiList[8] decides the case. PSK is tested first, so
                    // text holding both PSK and OPEN is treated as PSK, and a WEP match copies the
                    // text as is. All three cases mark WiFiList[9] as Personal.
                    if (wifiProperties[Constants.WiFiList[8]].Contains(Constants.WEP)
                       || wifiProperties[Constants.WiFiList[8]].Contains(Constants.PSK)
                       || wifiProperties[Constants.WiFiList[8]].Contains(Constants.OPEN))
                    {
                        if (wifiProperties[Constants.WiFiList[8]].Contains(Constants.PSK))
                        {
                            wifiProperties[Constants.WiFiList[3]] = wifiProperties[Constants.WiFiList[8]].Replace(Constants.HyphenPSK, Constants.NullString);
                        }
                        else if (wifiProperties[Constants.WiFiList[8]].Contains(Constants.OPEN))
                        {
                            wifiProperties[Constants.WiFiList[3]] = Constants.NONE;
                        }
                        else
                        {
                            wifiProperties[Constants.WiFiList[3]] = wifiProperties[Constants.WiFiList[8]];
                        }

                        wifiProperties[Constants.WiFiList[9]] = Constants.Personal;

                    }

                    else if (wifiProperties[Constants.WiFiList[8]].Contains(Constants.EAP))
                    {
                        // Enterprise networks are skipped and never reach wifiList, though
                        // WiFiListCount still counts them. Networks matching none of the four
                        // markers keep their WiFiList[3] value as received.
                        continue;
                    }

                    // Every occurrence of Constants.CCMP in the WiFiList[3] field is replaced by
                    // Constants.AES.
                    if (wifiProperties[Constants.WiFiList[3]].Contains(Constants.CCMP))
                    {
                        wifiProperties[Constants.WiFiList[3]] = wifiProperties[Constants.WiFiList[3]].Replace(Constants.CCMP, Constants.AES);
                    }


                    // This test runs after the CCMP replacement. A match replaces the whole field
                    // with Constants.WPAAuto, not just the matched part.
                    if (wifiProperties[Constants.WiFiList[3]].Contains(Constants.WPAWPA2))
                    {
                        wifiProperties[Constants.WiFiList[3]] = Constants.WPAAuto;
                    }


                    // The key "RSSI" must be one of the WiFiList names, or the read throws
                    // KeyNotFoundException. Text that is not a 16-bit integer throws
                    // FormatException.
                    wifiList.Add(wifiProperties, Convert.ToInt16(wifiProperties["RSSI"]));
                }
            }

            /// <summary>
            /// This function filter data's if current firmware version supported enterprise command
            /// </summary>
            /// <param name="formatedList"></param>
            /// <param name="wifiList"></param>
            private static void FilterDataFWVersionSupportedEnterPrise(string[] formatedList, Dictionary<Dictionary<string, string>, int> wifiList)
            {
                //New firmware, WiFiList contains PrimaryKey Combination
                for (int index = 0; index <= BNCDataProvider.WiFiListCount - 1; index++)
                {
                    // Same field slicing as the other filter; the two differ only in how EAP
                    // networks are handled.
                    Dictionary<string, string> wifiProperties = new Dictionary<string, string>();
                    for (int eachRecordCount = 0; eachRecordCount < Constants.PerNetworkListCount; eachRecordCount++)
                    {
                        wifiProperties.Add(Constants.WiFiList[eachRecordCount],
                            index > 0 ? formatedList[(index * Constants.PerNetworkListCount) +
                            eachRecordCount] : formatedList[eachRecordCount]);
                    }
                    
                    foreach (KeyValuePair<string, string> property in wifiProperties)
                    {
                        BNCLog.WriteLogMsg(property.Key + "=" + property.Value);
                    }

                    if (wifiProperties[Constants.WiFiList[8]].Contains(Constants.WEP)
                       || wifiProperties[Constants.WiFiList[8]].Contains(Constants.PSK)
                       || wifiProperties[Constants.WiFiList[8]].Contains(Constants.OPEN))
                    {
                        if (wifiProperties[Constants.WiFiList[8]].Contains(Constants.PSK))
                        {
                            wifiProperties[Constants.WiFiList[3]] = wifiProperties[Constants.WiFiList[8]].Replace(Constants.HyphenPSK, Constants.NullString);
                        }
                        else if (wifiProperties[Constants.WiFiList[8]].Contains(Constants.OPEN))
                        {
                            wifiProperties[Constants.WiFiList[3]] = Constants.NONE;
                        }
                        else
                        {
                            wifiProperties[Constants.WiFiList[3]] = wifiProperties[Constants.WiFiList[8]];
                        }

                        wifiProperties[Constants.WiFiList[9]] = Constants.Personal;

                    }

                    else if (wifiProperties[Constants.WiFiList[8]].Contains(Constants.EAP))
                    {

                        //Authentication without the EAP suffix
                        wifiProperties[Constants.WiFiList[3]] = wifiProperties[Constants.WiFiList[8]].Replace(Constants.HyphenEAP, Constants.NullString);

                        //passkey contains Enterprise
                        wifiProperties[Constants.WiFiList[9]] = Constants.Enterprise;
                    }

                    // For an EAP network, the CCMP and WPAWPA2 rules below apply to the text left
                    // after HyphenEAP was removed. Enterprise networks are then added and sorted
                    // with the rest by RSSI.
                    if (wifiProperties[Constants.WiFiList[3]].Contains(Constants.CCMP))
                    {
                        wifiProperties[Constants.WiFiList[3]] = wifiProperties[Constants.WiFiList[3]].Replace(Constants.CCMP, Constants.AES);
                    }


                    if (wifiProperties[Constants.WiFiList[3]].Contains(Constants.WPAWPA2))
                    {
                        wifiProperties[Constants.WiFiList[3]] = Constants.WPAAuto;
                    }


                    wifiList.Add(wifiProperties, Convert.ToInt16(wifiProperties["RSSI"]));
                }
            }

            /// <summary>
            /// Reads the Ethernet DHCP state as a two-byte word in host byte order. On a
            /// little-endian host, 01 00 gives 1 and turns DHCP on, while 00 01 gives 256 and reads
            /// as off.
            /// </summary>
            private void ParseGetEthDHCPCommandResponse(byte[] response)
            {
                try
                {
                    // A payload under two bytes makes ToUInt16 throw; bytes past the first two are
                    // ignored.
                    ushort state = BitConverter.ToUInt16(response.ToArray<byte>(), 0);                   
                    // The raw ushort is appended, not a boolean, unlike the other state parsers.
                    ParsedResponse.Add(state);

                    BNCDataProvider.IsBNCDHCPEnabled = (state == 1) ? true : false;

                    BNCLog.WriteLogMsg("ParseGetEthDHCPCommandResponse() Starts");
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("IsBNCDHCPEnabled = " + BNCDataProvider.IsBNCDHCPEnabled);
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("ParseGetEthDHCPCommandResponse() Ends");
                }
                catch (Exception exception)
                {
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }                                    
            }

            private void ParseGetDNSServersCommandResponse(byte[] response)
            {
                try
                {
                   
                    // The primary DNS server comes from offsets 0 to 3 in reverse order, as with
                    // the other addresses, so 01 01 A8 C0 gives 192.168.1.1.
                    BNCDataProvider.BPSPrimaryDNSServer = new IPAddress((BitConverter.GetBytes(BitConverter.ToUInt32(
                        response.Take(4).ToArray<byte>()
                        , 0))).Reverse().ToArray<byte>());

                    // The secondary server uses offsets 4 to 7, so at least eight payload bytes
                    // are needed. With fewer, the primary address has already been stored before
                    // the throw.
                    BNCDataProvider.BPSSecondaryDNSServer = new IPAddress((BitConverter.GetBytes(BitConverter.ToUInt32(
                        response.Skip(4).Take(4).ToArray<byte>()
                        , 0))).Reverse().ToArray<byte>());
                     
                    ParsedResponse.Add(BNCDataProvider.BPSPrimaryDNSServer);
                    ParsedResponse.Add(BNCDataProvider.BPSSecondaryDNSServer);


                    BNCLog.WriteLogMsg("ParseGetDNSServersCommandResponse() Starts");
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("PrimaryDNSServer = " + BNCDataProvider.BPSPrimaryDNSServer);
                    BNCLog.WriteLogMsg("SecondaryDNSServer = " + BNCDataProvider.BPSSecondaryDNSServer);
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("ParseGetDNSServersCommandResponse() Ends");
                }
                catch (Exception exception)
                {
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }
            }

            /// <summary>
            /// 
            /// This method initialise the EthSetting properties correctly.
            /// 
            /// </summary>
            /// <param name="response"></param>
            private void ParseGetEthSettingsCommandResponse(byte[] response)
            {
                try
                {
                    // Same layout as the Wi-Fi IP reply: byte 0 is the DHCP flag, and offsets 1, 5
                    // and 9 start the address, mask and gateway, each four bytes in reverse order.
                    // Both parsers write the same BNCDataProvider properties.
                    BNCDataProvider.IsBNCDHCPEnabled = response.Take(1).ToArray<byte>()[0] == 1;                   

                    BNCDataProvider.BPSIpAddress = new IPAddress((BitConverter.GetBytes(BitConverter.ToUInt32(
                        response.Skip(1).Take(4).ToArray<byte>(),0)
                        )).Reverse().ToArray<byte>());

                    BNCDataProvider.BNCSubnetMask = new IPAddress((BitConverter.GetBytes(BitConverter.ToUInt32(
                        response.Skip(5).Take(4).ToArray<byte>()
                        , 0))).Reverse().ToArray<byte>());

                    BNCDataProvider.BNCGateway = new IPAddress((BitConverter.GetBytes(BitConverter.ToUInt32(
                        response.Skip(9).Take(4).ToArray<byte>()
                        , 0))).Reverse().ToArray<byte>());

                    ParsedResponse.Add(BNCDataProvider.IsBNCDHCPEnabled);
                    ParsedResponse.Add(BNCDataProvider.BPSIpAddress);
                    ParsedResponse.Add(BNCDataProvider.BNCSubnetMask);
                    ParsedResponse.Add(BNCDataProvider.BNCGateway);

                    BNCLog.WriteLogMsg("ParseGetEthSettingsCommandResponse() Starts");
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("IsBNCDHCPEnabled = " + BNCDataProvider.IsBNCDHCPEnabled);
                    BNCLog.WriteLogMsg("BPSIpAddress = " + BNCDataProvider.BPSIpAddress);
                    BNCLog.WriteLogMsg("BNCSubnetMask = " + BNCDataProvider.BNCSubnetMask);
                    BNCLog.WriteLogMsg("BNCGateway = " + BNCDataProvider.BNCGateway);
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("ParseGetEthSettingsCommandResponse() Ends");
                }
                catch (Exception exception)
                {
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }
            }


            /// <summary>
            /// 
            /// This method initialises the PrinterPortName on the BPS.
            /// 
            /// </summary>
            /// <param name="response"></param>
            private void ParseGetPrinterPortNameCommandResponse(byte[] response)
            {                
                // There is no try block here, so a failure is logged and rethrown by the
                // dispatcher instead. Encoding.ASCII turns bytes above 127 into '?', and NUL bytes
                // stay in the string as characters.
                BNCDataProvider.PrinterPortName = Encoding.ASCII.GetString(response);

                ParsedResponse.Add(BNCDataProvider.PrinterPortName);

                BNCLog.WriteLogMsg("ParseGetPrinterPortNameCommandResponse() Starts");
                BNCLog.WriteLogMsg("*****************************************************************************************");
                BNCLog.WriteLogMsg("PrinterPortName = " + BNCDataProvider.PrinterPortName);
                BNCLog.WriteLogMsg("*****************************************************************************************");
                BNCLog.WriteLogMsg("ParseGetPrinterPortNameCommandResponse() Ends");                
            }

            /// <summary>
            /// 
            /// This method initialise the device's HostName.
            /// 
            /// </summary>
            /// <param name="response"></param>
            private void ParseGetHostNameCommandResponse(byte[] response)
            {
                try
                {                                      
                    // Decoded with Encoding.ASCII, so bytes above 127 become '?'. The string is
                    // appended before being stored.
                    String bytesToString = Encoding.ASCII.GetString(response);
                    
                    ParsedResponse.Add(bytesToString);

                     // ToString with a culture returns the same string, so PCHostName equals the
                     // appended value.
                     BNCDataProvider.PCHostName = bytesToString
                        .ToString(CultureInfo.InvariantCulture);

                    BNCLog.WriteLogMsg("ParseGetHostNameCommandResponse() Starts");
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("PCHostName = " + BNCDataProvider.PCHostName);
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("ParseGetHostNameCommandResponse() Ends");
                }
                catch (Exception exception)
                {
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }
            }


            /// <summary>
            /// 
            /// This method initalise the Bluetooth's Discoverability mode.
            /// 
            /// </summary>
            /// <param name="response"></param>
            private void ParseGetBluetoothDiscoverCommandResponse(byte[] response)
            {                
                // There is no try block; an empty payload throws IndexOutOfRangeException, which
                // the dispatcher logs and rethrows.
                byte bluetoothMode = response.Take(1).ToArray<byte>()[0];

                switch (bluetoothMode)
                {
                    case 0:
                        BNCDataProvider.BNCBluetoothMode = Constants.PrivateMode;
                        break;

                    case 1:
                        BNCDataProvider.BNCBluetoothMode = Constants.PublicMode;
                        break;

                    case 2:
                         BNCDataProvider.BNCBluetoothMode = Constants.OffMode;
                        break;

                    // Values other than 0, 1 and 2 leave BNCBluetoothMode as it was, and that
                    // earlier value is still appended below.
                    default:
                        break;        
                    
                }
                ParsedResponse.Add(BNCDataProvider.BNCBluetoothMode);

                BNCLog.WriteLogMsg("ParseGetBluetoothDiscoverCommandResponse() Starts");
                BNCLog.WriteLogMsg("*****************************************************************************************");
                BNCLog.WriteLogMsg("PCBluetoothMode = " + BNCDataProvider.BNCBluetoothMode);
                BNCLog.WriteLogMsg("*****************************************************************************************");
                BNCLog.WriteLogMsg("ParseGetBluetoothDiscoverCommandResponse() Ends");                    
              
            }

            /// <summary>
            /// 
            /// This method initalise the Bluetooth Name.
            /// 
            /// </summary>
            /// <param name="response"></param>
            private void ParseGetBlueToothNameCommandResponse(byte[] response)
            {
                try
                {                    
                    // The Bluetooth name is decoded with Encoding.ASCII, then appended and stored
                    // unchanged.
                    String bytesToString = Encoding.ASCII.GetString(response);
                    ParsedResponse.Add(bytesToString);
                   
                    BNCDataProvider.BNCBluetoothName = bytesToString
                        .ToString(CultureInfo.InvariantCulture);

                    BNCLog.WriteLogMsg("ParseGetBlueToothCommandResponse() Starts");
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("PCBluetoothName = " + BNCDataProvider.BNCBluetoothName);
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("ParseGetBlueToothCommandResponse() Ends");
                }
                catch (Exception exception)
                {
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }
            }


            /// <summary>
            /// 
            /// This method initialise the Bluetooth Encryption.
            /// 
            /// </summary>
            /// <param name="response"></param>
            private void ParseGetBlueToothEncryptionCommandResponse(byte[] response)
            {
                try
                { 
                    // This adds nothing to ParsedResponse. Callers get only the status for this
                    // command.
                    BNCDataProvider.IsBNCBlueToothEncription = response.Take(1).ToArray<byte>()[0] == 1;                   

                    BNCLog.WriteLogMsg("ParseGetBlueToothEncryptionCommandResponse() Starts");
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("IsBNCBlueToothEncription = " + BNCDataProvider.IsBNCBlueToothEncription);
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("ParseGetBlueToothEncryptionCommandResponse() Ends");
                }
                catch (Exception exception)
                {
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }
            }

            /// <summary>
            /// 
            /// This method initialise the Bluetooth PIN.
            /// 
            /// </summary>
            /// <param name="response"></param>
            private void ParseGetBlueToothPINCommandResponse(byte[] response)
            {
                try
                {
                    //converting
                    String bytesToString = Encoding.ASCII.GetString(response);                   
                    // The PIN goes into the list and BNCDataProvider in plain text; only the log
                    // masks it.
                    ParsedResponse.Add(bytesToString);
                    BNCDataProvider.BNCBlueToothPIN = bytesToString;                   

                    BNCLog.WriteLogMsg("ParseGetBlueToothPINCommandResponse() Starts");
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("BNCBlueToothPIN = ********");
                    BNCLog.WriteLogMsg("*****************************************************************************************");
                    BNCLog.WriteLogMsg("ParseGetBlueToothPINCommandResponse() Ends");
                }
                catch (Exception exception)
                {
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }
            }


            /// <summary>
            /// This method initalises the SKU Model, Hardware Version, Firmware Version, Protocol Version and Boot Mode.
            /// FW 1.3 onwards
            /// </summary>
            /// <param name="response"></param>
            private void ParseBPSReadyCommandResponse(byte[] response)
            {
                // Counts zero bytes to spot an all-zero payload.
                int zeroByteCount = 0;

                try
                {
                    foreach (byte responseByte in response)
                    {
                        if (responseByte == 0)
                        {
                            zeroByteCount++;
                        }

                    }

                    // An all-zero payload sets the error flag with code 2 and appends nothing,
                    // leaving the list with only the status. An empty payload counts too, since a
                    // zero count equals a length of 0.
                    if (zeroByteCount == response.Length)
                    {
                        BNCDataProvider.IsErrorOccured = true;
                        BNCDataProvider.Errorcode = 2;
                    }

                    else
                    {
                        // The SKU id is bytes 0 and 1 in host byte order, without the reversal
                        // used for the status header.
                        ushort SKUid = BitConverter.ToUInt16(response.Take(2).ToArray<byte>(), 0);

                        string skuModelName;

                        // TryGetValue leaves skuModelName null when the id is not in the table.
                        Constants.SKUModels.TryGetValue(SKUid, out skuModelName);

                        // An SKU id missing from the table still takes index 1, as an empty name.
                        ParsedResponse.Add(skuModelName ?? string.Empty);

                        // The three words at offsets 2, 4 and 6 become indexes 2, 3 and 4, each
                        // read in host byte order.
                        ParsedResponse.Add(BitConverter.ToUInt16(response.Skip(2)
                            .Take(2).ToArray<byte>(), 0));                       

                        ParsedResponse.Add(BitConverter.ToUInt16(response.Skip(4)
                            .Take(2).ToArray<byte>(), 0));
                     
                        ParsedResponse.Add(BitConverter.ToUInt16(response.Skip(6)
                            .Take(2).ToArray<byte>(), 0));

                        // ToBoolean is true for any nonzero byte at offset 8, so only 0 selects
                        // SerialDebug. A payload shorter than nine bytes throws by this point,
                        // possibly after some indexes were already appended.
                        Boolean isNormalBoot = BitConverter.ToBoolean(response.Skip(8)
                            .Take(1).ToArray<byte>(), 0);

                        ParsedResponse.Add(isNormalBoot ? Constants.Normal : Constants.SerialDebug);


                        // ParsedResponse already holds the status from ParseGenericResponse at
                        // index 0, so these indexes are fixed: 1 is the SKU model, 2 and 3 are the
                        // two version words, 4 is the protocol word and 5 is the boot mode.
                        if (ParsedResponse.Count > 0)
                        {
                            BNCDataProvider.SKUModel = ParsedResponse[1]
                                .ToString();

                            // BootMode and ProtocolVersion are stored as text. BootMode is
                            // Constants.Normal or Constants.SerialDebug, and ProtocolVersion is
                            // the decimal form of the word at index 4.
                            BNCDataProvider.BootMode = ParsedResponse[5]
                                .ToString();

                            BNCDataProvider.ProtocolVersion = ParsedResponse[4]
                                .ToString();

                            // HardwareVersion is the word at index 2 parsed back as an integer.
                            BNCDataProvider.HardwareVersion = Int32.Parse(ParsedResponse[2].ToString());

                            // FirmwareVersion joins index 2 and index 3 as major.minor text and
                            // parses it with the invariant culture, so '.' is the decimal point on
                            // any locale: words 1 and 3 give 1.3. The scan-list and
                            // connected-details parsers compare this value against their
                            // thresholds.
                            BNCDataProvider.FirmwareVersion = Double.Parse(ParsedResponse[2].ToString() +
                                "." + ParsedResponse[3].ToString(), CultureInfo.InvariantCulture);

                            BNCLog.WriteLogMsg("ParseBPSReadyCommandResponse() Starts");
                            BNCLog.WriteLogMsg("*****************************************************************************************");
                            BNCLog.WriteLogMsg("SKUModel = " + BNCDataProvider.SKUModel);
                            BNCLog.WriteLogMsg("BootMode = " + BNCDataProvider.BootMode);
                            BNCLog.WriteLogMsg("ProtocolVersion = " + BNCDataProvider.ProtocolVersion);
                            BNCLog.WriteLogMsg("FirmwareVersion = " + BNCDataProvider.FirmwareVersion);

                            BNCLog.WriteLogMsg("*****************************************************************************************");
                            BNCLog.WriteLogMsg("ParseBPSReadyCommandResponse() Ends");
                        }
                    }
                }

                catch (Exception exception)
                {
                    // Errors, including parse failures of the version words, are logged and
                    // rethrown; the error flag is not set on this path.
                    BNCLog.WriteErrorLog(exception);
                    throw;
                }
            }

        }
        //End of ResponseParser.
    }//End of namespace.
