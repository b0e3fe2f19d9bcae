/*
 * Routes bidirectional printer I/O for Constants.PrinterName to either the real Bidi helper or the
 * simulator helper, checking the global IsSimulatorModeOn flag on every call. OpenPort,
 * SendRequest/GetResponse and ClosePort each delegate to the matching helper method. Every method
 * logs and swallows exceptions, reporting failure as false or null.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BNCModel.Utilities;
using BNCModel.Simulator;

namespace BNCModel
{
    struct BidiCommand
    {
        /// <summary>
        /// Action ID of Command
        /// </summary>
        internal BidiAction Action { set; get; }
        /// <summary>
        /// Schema Name in case SchemaGet or SchemaSet
        /// </summary>
        internal string SchemaName { set; get; }
    }

    public class BNCCommunicator
    {
        public bool OpenPort()
        {
            var isPortOpened = false;
            try
            {
                isPortOpened = BNCModelInitialization.GlobalSettingsProvider.IsSimulatorModeOn ?
                                        SyranexBidiSimulatorHelper.OpenPort(Constants.PrinterName) :
                                        SyranexBidiHelper.OpenPort(Constants.PrinterName);
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }

            return isPortOpened;
        }


        /// <summary> 
        /// Closes the port of the configured printer
        /// </summary>
        public void ClosePort()
        {
            try
            {
                // The flag is read again here, so the mode in force at close time decides which
                // helper closes the port.
                if (BNCModelInitialization.GlobalSettingsProvider.IsSimulatorModeOn)
                {
                    SyranexBidiSimulatorHelper.ClosePort(Constants.PrinterName);
                }
                else
                {
                    SyranexBidiHelper.ClosePort(Constants.PrinterName);
                }
            }
            catch (Exception exception)
            {
                BNCLog.WriteErrorLog(exception);
            }
        }

        public bool SendRequest(byte[] request)
        {
            var success = false;
            try
            {
                // The initial value is always overwritten by one of the two writes below.
                var bytesCount = 1;
                if (!BNCModelInitialization.GlobalSettingsProvider.IsSimulatorModeOn)
                {
                    bytesCount = SyranexBidiHelper.WriteData(Constants.PrinterName, request);
                }
                else
                {
                    bytesCount = SyranexBidiSimulatorHelper.WriteData(Constants.PrinterName, request);
                }
                // Success requires a full write: an 8-byte request for which WriteData reports 5
                // bytes returns false. A null request throws at Count, which is logged, and the
                // method returns false.
                success = (bytesCount == request.Count());

            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }

            return success;
        }
        public byte[] GetResponse(int bytesToRead)
        {
            byte[] response = null;
            try
            {
                if (!BNCModelInitialization.GlobalSettingsProvider.IsSimulatorModeOn)
                {
                    response = SyranexBidiHelper.ReadData(Constants.PrinterName, bytesToRead);
                }
                else
                {
                    response = SyranexBidiSimulatorHelper.ReadData(Constants.PrinterName, bytesToRead);
                }
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }

            // This is null when the read threw, so callers must check for null before using the
            // bytes.
            return response;
        }
    }
}
