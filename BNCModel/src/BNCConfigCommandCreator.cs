namespace BNCModel
{
    using BNCModel.Utilities;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;

    /// <summary>
    /// Form the request to send to printer
    /// </summary>
    public class BNCConfigCommandCreator
    {
        /// <summary>
        /// Byte count of command plus data plus file, set by FormRequest and written after the
        /// header; the two header bytes are never counted.
        /// </summary>
        public int TotalLengthExcludesHeader;
        private string _configCommand = string.Empty;
        /// <summary>
        /// Holds header, length and command in that order; ParseRequest reads them back by index 0,
        /// 1 and 2.
        /// </summary>
        private ArrayList _request = new ArrayList();

        public BNCConfigCommandCreator()
        {
            TotalLengthExcludesHeader = 0;
        }

        /// <summary>
        /// Construction of request to be sent to printer
        /// </summary>
        /// <param name="command">command to send to printer</param>
        /// <param name="data">data associated along with the command</param>
        /// <param name="fileNeeedsToTransfer">file associated with the request</param>
        /// <param name="fileAlreadyLoaded">byte array of file data</param>
        /// <returns>byte array of the request</returns>
        public byte[] FormRequest(string command, ArrayList data, string fileNeeedsToTransfer, byte[] fileAlreadyLoaded = null)
        {
            // Every failure is logged and returns this empty array, so callers must treat zero
            // length as failure.
            byte[] returnValue = new byte[0];
            UTF8Encoding encoding = new UTF8Encoding();
            // Reset on each call so a reused creator never carries items from an earlier request.
            _request = new ArrayList();
            try
            {
                // Starts at 2 for the command code, which is counted even when command is null.
                TotalLengthExcludesHeader = 2; // Command is of length 2 byte
                if (data != null)
                {
                    // The length pass must classify each item the same way ParseRequest encodes
                    // it, or the sent length disagrees with the bytes that follow.
                    for (int dataIndex = 0; dataIndex <= data.Count - 1; dataIndex++)
                    {
                        int length = 0;

                        if (data[dataIndex].ToString().StartsWith(Constants.IP))
                        {
                            // The result of Replace is discarded, so the item is unchanged; only
                            // the fixed length of 4 matters here.
                            data[dataIndex].ToString().Replace(Constants.IP, string.Empty); // For IP address total dataLength is 4
                            length = 4;
                            // One extra byte for the 31 that ParseRequest appends after the
                            // address.
                            if (data[dataIndex].ToString().EndsWith(Constants.ASCIIFor31)) // "US" SSID in Hex
                            { 
                                length++;
                            }
                        }
                        else if (data[dataIndex].ToString().StartsWith(Constants.Byte))
                        {
                            // ParseRequest sends the number as a single byte, whatever its digits.
                            length = 1;
                        }
                        else if (data[dataIndex].ToString().EndsWith(Constants.ASCIIFor241)) // ASCII with 241
                        {
                            string dataContent = data[dataIndex].ToString().Remove(data[dataIndex].ToString().Length - 1);
                            length = encoding.GetBytes(dataContent).Length;
                            length++; //To take into account 241 coming after ascii \n
                        }
                        else if (data[dataIndex].ToString().EndsWith(Constants.ASCIIFor31)) // ASCII with 31 ascii \b
                        {
                            string dataContent = data[dataIndex].ToString().Remove(data[dataIndex].ToString().Length - 1);
                            length = encoding.GetBytes(dataContent).Length;
                            length++; //To take into account 31 coming after ascii \b
                        }
                        else if (data[dataIndex].ToString().StartsWith(Constants.FileSize))  // FileSize value to be sent as part of update firmware command
                        {
                            // Sent as a 4 byte Int32 by ParseRequest.
                            length += 4; // For file size length is 4
                        }
                        else if (data[dataIndex].ToString().Contains(Constants.PrivateMode))
                        {
                            length += 1; // For Private Mode value
                        }
                        else if (data[dataIndex].ToString().Contains(Constants.PublicMode))
                        {
                            length += 1; // For Public Mode value
                        }
                        else if (data[dataIndex].ToString().ToLower().Equals(Constants.TrueString.ToLower()) || data[dataIndex].ToString().ToLower().Equals(Constants.FalseString.ToLower()))
                        {
                            // True or false, in any case, becomes a single 1 or 0 byte.
                            length = 1;
                        }
                        else
                        {
                            // UTF-8 length, matching the UTF-8 bytes ParseRequest writes for plain
                            // text.
                            length = encoding.GetBytes(data[dataIndex].ToString()).Length;
                        }

                        TotalLengthExcludesHeader = TotalLengthExcludesHeader + length;
                    }
                }

                byte[] fileData = new byte[0];
                // A file path takes priority; fileAlreadyLoaded is ignored when both are given.
                if (fileNeeedsToTransfer != null)
                {
                    // ReadFileData returns an empty array on failure, so a missing file adds
                    // nothing to the length.
                    fileData = ReadFileData(fileNeeedsToTransfer);
                    TotalLengthExcludesHeader = TotalLengthExcludesHeader + fileData.Length;
                }
                else if (fileAlreadyLoaded != null)
                {
                    fileData = fileAlreadyLoaded;
                    TotalLengthExcludesHeader = TotalLengthExcludesHeader + fileData.Length;
                }

                // 2 bytes for header = 0x421B not included in the total length
                short header = (("0x421B".StartsWith(Constants.ZeroX) ? short.Parse("0x421B".Substring(2), NumberStyles.HexNumber) : short.Parse("0x421B", NumberStyles.HexNumber)));
                // Stored as a short so ParseRequest writes exactly 2 bytes; BitConverter order is
                // little endian on Windows, so 0x421B goes out as 1B 42.
                _request.Add(header);

                // Data total length. For example, 8 characters in "27D Width" when converted to "\0x27D\0Width"
                // = 8+2(add \0 for each character)+2 (add \0 when converting ASCII string to Bytes Fomat)=12
                _request.Add(TotalLengthExcludesHeader);

                // With a null command there is no third item, so ParseRequest throws on index 2
                // and the result is the empty array.
                if (command != null)
                {
                    // Accepts the code with or without a 0x prefix; "0x1100" parses to 4352 and is
                    // sent as 00 11.
                    short commandCode = (command.ToString().StartsWith(Constants.ZeroX) ? short.Parse(command.Substring(2), NumberStyles.HexNumber) : short.Parse(command, NumberStyles.HexNumber));
                    _request.Add(commandCode);
                }

                returnValue = this.ParseRequest(data, fileData);
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }

            return returnValue;
        }

        /// <summary>
        /// Read fileData and store in a byte array
        /// </summary>
        /// <param name="filePath">filePath of the file to be transferred</param>
        /// <returns>byte array</returns>
        public static byte[] ReadFileData(string filePath)
        {
            // Returns an empty array if the file cannot be opened or read; the error is only
            // logged.
            byte[] data = new byte[0];
            try
            {
                // FileMode.Open throws if the file does not exist, which lands in the catch.
                BinaryReader reader = new BinaryReader(File.Open(filePath, FileMode.Open));
                int iterator = 0;

                // The cast to int limits files to int.MaxValue bytes.
                int dataLength = (int)reader.BaseStream.Length;
                data = new byte[dataLength];
                while (iterator < dataLength)
                {
                    data[iterator] = reader.ReadByte();
                    iterator++;
                }

                reader.Close();
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }

            return data;
        }

        /// <summary>
        /// Read stream data and store in a byte array
        /// </summary>
        /// <param name="stream">stream of the data to be transferred</param>
        /// <returns>byte array</returns>
        public static byte[] ReadFileDataFromStream(MemoryStream stream)
        {
            // Reads the whole stream from its start, wherever the caller left its position.
            byte[] data = new byte[0];
            try
            {
                stream.Position = 0;
                // Access the file using binary reader
                BinaryReader reader = new BinaryReader(stream);
                int dataLength = (int)reader.BaseStream.Length;
                data = new byte[dataLength];
                int iterator = 0;
                while (iterator < dataLength)
                {
                    data[iterator] = reader.ReadByte();
                    iterator++;
                }

                // Closing the reader also closes the caller's MemoryStream.
                reader.Close();
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }

            return data;
        }

        /// <summary>
        /// Parse the request to send to printer
        /// </summary>
        /// <param name="data">data part of the request</param>
        /// <param name="fileData">byte array of the file data</param>
        /// <returns>byte array of the request to be sent to printer</returns>
        private byte[] ParseRequest(ArrayList data, byte[] fileData)
        {
            byte[] request = new byte[0];
            try
            {
                if (_request != null)
                {
                    List<byte> requestBytes = new List<byte>();
                    var encoding = new UTF8Encoding();
                    // Packet layout: 2 byte header, 4 byte length, 2 byte command, then data
                    // bytes, then file bytes.
                    requestBytes.AddRange(BitConverter.GetBytes(Convert.ToInt16(_request[0])).Select(a => a).ToList());
                    requestBytes.AddRange(BitConverter.GetBytes(Convert.ToInt32(_request[1])).Select(a => a).ToList());
                    requestBytes.AddRange(BitConverter.GetBytes(Convert.ToInt16(_request[2])).Select(a => a).ToList());

                    if (data != null && data.Count > 0)
                    {
                        // Branch order matters: an item matching an earlier test never reaches a
                        // later one.
                        foreach (string dataContent in data)
                        {
                            if (dataContent.ToLower().Equals(Constants.TrueString.ToLower()))
                            {
                                requestBytes.Add(1);
                            }
                            else if (dataContent.ToLower().Equals(Constants.FalseString.ToLower()))
                            {
                                requestBytes.Add(0);
                            }
                            else if (dataContent.StartsWith(Constants.IP))
                            {
                                if (dataContent.EndsWith(Constants.ASCIIFor31)) // "US" ssid in Hex
                                {
                                    var tempDataContent = dataContent.Remove(dataContent.Length - 1);
                                    requestBytes.AddRange(IPAddress.Parse(tempDataContent.Remove(0, 2)).GetAddressBytes().Reverse().ToArray()); // This will remove the leading 00 value in the address.
                                    requestBytes.Add(31);
                                }
                                else
                                {
                                    requestBytes.AddRange(IPAddress.Parse(dataContent.Remove(0, 2)).GetAddressBytes().Reverse().ToArray()); // This will remove the leading 00 value in the address.
                                }
                            }
                            else if (dataContent.StartsWith(Constants.Byte))
                            {
                                // Drops the first 4 characters; values above 255 throw in
                                // Convert.ToByte and fail the whole request.
                                var byteValue = short.Parse(dataContent.Remove(0, 4), CultureInfo.InvariantCulture);
                                requestBytes.Add(Convert.ToByte(byteValue));
                            }
                            else if (dataContent.EndsWith(Constants.ASCIIFor241))
                            {
                                var tempDataContent = dataContent.Remove(dataContent.Length - 1);
                                requestBytes.AddRange(encoding.GetBytes(tempDataContent)); //ASCII original value
                                requestBytes.Add(241);
                            }
                            else if (dataContent.EndsWith(Constants.ASCIIFor31))
                            {
                                var tempDataContent = dataContent.Remove(dataContent.Length - 1);
                                requestBytes.AddRange(encoding.GetBytes(tempDataContent)); //ASCII original value
                                requestBytes.Add(31);
                            }
                            else if (dataContent.StartsWith(Constants.FileSize))
                            {
                                // Drops the first 8 characters and sends the rest as a 4 byte
                                // little endian Int32, so 1024 becomes 00 04 00 00.
                                var filesizeData = int.Parse(dataContent.Remove(0, 8), CultureInfo.InvariantCulture);
                                requestBytes.AddRange(BitConverter.GetBytes(filesizeData));
                            }
                            else if (dataContent.Contains(Constants.PrivateMode) == true)
                            {
                                // Private mode is encoded as 0 and public mode as 1.
                                requestBytes.Add(0);
                            }
                            else if (dataContent.Contains(Constants.PublicMode) == true)
                            {
                                requestBytes.Add(1);
                            }
                            else
                            {
                                requestBytes.AddRange(encoding.GetBytes(dataContent));
                            }
                        }
                    }

                    if (fileData != null && fileData.Count() > 0)
                    {
                        requestBytes.AddRange(fileData);
                    }

                    request = new byte[requestBytes.Count];
                    requestBytes.CopyTo(request);

                    // The whole packet, file bytes included, is logged in hex, so large files make
                    // large log entries.
                    StringBuilder stringRequest = new StringBuilder();
                    stringRequest.Append("Request: ");
                    foreach (byte requestByte in requestBytes)
                    {
                        stringRequest.Append(requestByte.ToString("X2"));
                        stringRequest.Append(" ");
                    }

                    BNCLog.WriteLogMsg(stringRequest.ToString());
                }
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }

            return request;
        }
    }
}
