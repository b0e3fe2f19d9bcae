/*
 * Sends commands to a printer through a BNCCommunicator port and reads back replies that are
 * checked and parsed per command. SendRequest forms the request bytes with
 * BNCConfigCommandCreator, opens the port and writes them, in chunks for two commands.
 * GetCompleteResponse then polls for a header that echoes the command, reads the rest where the
 * status allows, and closes the port. GetWaitingTime must run first, because it sets BPSWaitTime,
 * the length of the polling window. Results come back through return values and ref parameters,
 * and also through the static members of BNCDataProvider and the static CurrentCommand and
 * IsFromFirstResponse. A failed first port open restarts the Spooler service and tries once more.
 */
namespace BNCModel
{
    using System;
    using System.Collections;
    using System.ServiceProcess;
    using System.Threading;
    using Constants = BNCModel.Utilities.Constants;
    using BNCLog = Utilities.BNCLog;
    /// <summary>
    /// Each instance owns its own command creator, communicator and parser, but CurrentCommand and
    /// IsFromFirstResponse are static, so every instance shares them and they hold whatever the
    /// last instance to touch them set.
    /// </summary>
    public class BNCConfiguration
    {
        /// <summary>
        ///  Indicates the command currently sent to printer.
        /// </summary>
        #region VARIABLES
        public static string CurrentCommand;

        /// <summary>
        /// Indicates whether response is already read from port
        /// </summary>
        public static bool IsFromFirstResponse;

        /// <summary>
        /// Indicates  Start Time
        /// </summary>
        public DateTime StartTime;

        /// <summary>
        /// Indicates remaining time
        /// </summary>
        public int RemainingTime;

        /// <summary>
        ///  Indicates bps wait time
        /// </summary>
        public int BPSWaitTime;

        /// <summary>
        /// Indicates Retry time is completed
        /// </summary>
        public bool IsRetryCompleted;

        /// <summary>
        /// Indicates it is in retrying
        /// </summary>
        public bool IsRetrying;

        /// <summary>
        /// Refers BNCconfigurecommand object
        /// </summary>
        private readonly BNCConfigCommandCreator _bncConfigCommandCreator;

        /// <summary>
        /// Refers BNC response parser object
        /// </summary>
        private readonly BNCResponseParser _bncResponseParser;

        /// <summary>
        /// BNC Communicator  used to communicate with port
        /// </summary>
        public readonly BNCCommunicator BncCommunicator;

        /// <summary>
        /// Indicates whether port is opened
        /// </summary>
        private bool _isPortOpened;

        /// <summary>
        ///  Indicates that Opening port count of retry
        /// </summary>
        private int _openPortTryCount;

        /// <summary>
        /// Indicates whether request is send SUccessfully
        /// </summary>
        private bool _isRequestSendSuccessfully;

        /// <summary>
        ///  Indicate got response successfully or not
        /// </summary>
        private bool _isGotResponseSuccessfully;

        #endregion VARIABLES

        /// <summary>
        /// Intializes a new instnance of <see cref="BNCConfiguration"/> class
        /// </summary>
        public BNCConfiguration()
        {
            // The three collaborators are created once per instance; the readonly fields keep the
            // same objects for the instance's whole life, so every call below talks to the same
            // communicator and parser.
            this._bncConfigCommandCreator = new BNCConfigCommandCreator();
            this.BncCommunicator = new BNCCommunicator();
            this._bncResponseParser = new BNCResponseParser();
        }

        /// <summary>
        ///  Get  complete response 
        /// </summary>
        /// <returns>GetCompleteResponse status</returns>
        public bool GetCompleteResponse(string command, ArrayList data, int delayTime, ref byte[] firstResponse, ref ArrayList parsedResponse)
        {
            // Runs the receive half of an exchange. Nothing is read unless the preceding
            // SendRequest left _isRequestSendSuccessfully true, and BPSWaitTime should already
            // hold the command's wait from GetWaitingTime. The return value is true only when the
            // parsed list's first element equals a boxed int 0; the header and list come back
            // through the ref parameters, and errors are also recorded in BNCDataProvider.
            try
            {
                // Outputs are reset first so that any early exit, including a failed send or an
                // exception, hands the caller false, an empty byte array and an empty list instead
                // of values from a previous call.
                this._isGotResponseSuccessfully = false;
                firstResponse = new byte[0];
                parsedResponse = new ArrayList();

                // After a successful SendRequest the flag is still true, so the port opened there
                // is reused; this open only runs when the port was closed in between, for example
                // by an earlier GetCompleteResponse, which closes it on the way out.
                if (!this._isPortOpened)
                {
                    this.OpenPort();
                }

                // A reply is only awaited when the last SendRequest succeeded. Each call sets
                // _isRequestSendSuccessfully anew.
                if (this._isPortOpened && this._isRequestSendSuccessfully)
                {
                    if (firstResponse.Length == 0 || parsedResponse.Count == 0)
                    {
                        firstResponse = new byte[0];
                        // Polls for the reply header for up to BPSWaitTime seconds with reads
                        // spaced delayTime seconds apart; when no header matches in time the
                        // result can be null or an empty array.
                        firstResponse = this.RecieveFirstResponse(command, true, data, delayTime);

                        // A null or empty header means no matching reply arrived in time, and the
                        // else branch records error code 2.
                        if (firstResponse != null && firstResponse.Length != 0)
                        {
                            BNCLog.WriteLogMsg("GetCompleteResponse:FirstResponse Count" + firstResponse.Length);

                            // The header is split into a status and a remaining length, then the
                            // per-command dispatch decides whether to read and parse the rest.
                            // That dispatch resets BNCDataProvider.Errorcode to 0, so any code
                            // meant to survive must be set after this call, as the next checks do.
                            parsedResponse = this.RecieveRemainingResponse(firstResponse, command, data);

                            BNCLog.WriteLogMsg("GetCompleteResponse:ParsedResponse Count" + parsedResponse.Count);

                            // For 0x1008 the header byte at index 9 is copied into Errorcode when
                            // it is 41. An IndexOutOfRangeException here, from a header shorter
                            // than ten bytes, would land in the catch below with the result still
                            // false.
                            if (command == "0x1008" && firstResponse[9] == 41)
                            {
                                BNCDataProvider.Errorcode = 41;
                            }

                            // An empty list, which a command case can leave when it has no branch
                            // for the status, keeps the result false and sets no error flag here.
                            if (parsedResponse.Count > 0)
                            {
                                // Equals(0) compares with a boxed int, so the leading status
                                // counts as success only when it was stored as an int zero.
                                this._isGotResponseSuccessfully = parsedResponse[0].Equals(0);
                                // For every command except 0x0000 and 0x180C, a leading status
                                // equal to UnsupportedCommand or 0x69 becomes IsErrorOccured true
                                // with Errorcode 2. This overrides what the per-command switch
                                // stored, including the cases such as 0x1802 that set
                                // IsErrorOccured false for an unsupported status, and it can
                                // replace the 41 just set for 0x1008.
                                if ((command != "0x0000" && command != "0x180C") && ((int)parsedResponse[0] == (int)Constants.BPSResponseStatus.UnsupportedCommand || (int)parsedResponse[0] == 0x69))
                                {
                                    BNCDataProvider.IsErrorOccured = true;
                                    BNCDataProvider.Errorcode = 2;
                                }

                                BNCLog.WriteLogMsg("GetCompleteResponse:Status" + this._isGotResponseSuccessfully);
                                BNCLog.WriteLogMsg("Error Code: " + BNCDataProvider.Errorcode);
                            }
                        }
                        else
                        {
                            // No usable header: the result stays false and the error is recorded
                            // as code 2, the same code the unsupported check above uses.
                            this._isGotResponseSuccessfully = false;
                            BNCLog.WriteLogMsg("GetCompleteResponse:Status" + this._isGotResponseSuccessfully);
                            BNCDataProvider.IsErrorOccured = true;
                            BNCDataProvider.Errorcode = 2;
                            BNCLog.WriteLogMsg("Error Code: " + BNCDataProvider.Errorcode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any step, including those rethrown by RecieveRemainingResponse
                // and the per-command parsing, are logged here and not rethrown; the method then
                // returns whatever _isGotResponseSuccessfully held when the exception occurred.
                if (this._isPortOpened)
                {
                    this.ClosePort();
                }
                BNCLog.WriteErrorLog(ex);
            }

            // The port is closed on every exit, success included, so each exchange starts with a
            // fresh SendRequest, which opens it again.
            if (this._isPortOpened)
            {
                this.ClosePort();
            }

            return this._isGotResponseSuccessfully;
        }

        /// <summary>
        /// Receive first response from port
        /// </summary>
        /// <param name="command">Indicates command to be sent</param>
        /// <param name="isRequestSendSuccess">Indicates whether request is send successfully</param>
        /// <returns>first response</returns>
        public byte[] RecieveFirstResponse(string command, bool isRequestSendSuccess, ArrayList data, int delayTime)
        {
            // Returns the first header read that is BPSUpToSatusLength bytes long, starts with
            // bytes 27 and 66 and echoes command. Headers failing either check are set to null and
            // polling goes on until the window ends. It also leaves RemainingTime as the whole
            // seconds left and sets IsRetryCompleted when none are left.
            byte[] firstResponse = new byte[0];
            DateTime nextReadTime = DateTime.Now;
            // BPSWaitTime is read once here, so GetWaitingTime must already have run for this
            // command; with 130 for 0x1008, reads continue until 130 seconds after entry. Because
            // the loop tests the time at its end, a wait of 0 still gives at least one read.
            DateTime endTime = DateTime.Now.AddSeconds(this.BPSWaitTime);
            int bpsUpToStausLength = Constants.BPSUpToSatusLength;
            try
            {
                // Set true while polling and set false again by RecieveRemainingResponse; being
                // static, it is shared with every other instance.
                IsFromFirstResponse = true;
                this.IsRetryCompleted = false;
                do
                {
                    DateTime now = DateTime.Now;
                    // This paces polls so each read starts no earlier than the schedule in
                    // nextReadTime, which advances by delayTime seconds per pass. With delayTime
                    // 5, reads happen at about 0, 5, 10 seconds from the start.
                    if (now < nextReadTime)
                    {
                        // If a read overran its slot, nextReadTime is already behind the clock and
                        // the next read starts at once, without making up the missed slots. With
                        // delayTime 0 the schedule never moves ahead of the clock, so reads run
                        // back to back with no sleep.
                        Thread.Sleep(nextReadTime - now);
                    }

                    // A reply of any other length, or null, is neither accepted nor cleared: the
                    // loop goes on, and if the window closes first, that value is what the method
                    // returns.
                    firstResponse = this.BncCommunicator.GetResponse(bpsUpToStausLength);
                    if (firstResponse != null && firstResponse.Length == bpsUpToStausLength)
                    {
                        // The echoed command ID is rebuilt from header bytes 6 and 7 as uppercase
                        // hex after Constants.ZeroX. If byte 7 is 0, only byte 6 follows
                        // Constants.ZeroZero. If byte 6 is 0 and the command is neither 0x1000 nor
                        // 0x1800, only byte 7 follows Constants.ZeroZero. Otherwise byte 7 then
                        // byte 6 follow. For example, byte 6 = 0x08 and byte 7 = 0x10 give ZeroX
                        // followed by 1008. BitConverter yields uppercase hex, so command must use
                        // uppercase letters to match.
                        string echoedCommand = firstResponse[7] == 0 ? Constants.ZeroX + Constants.ZeroZero + BitConverter.ToString(firstResponse, 6, 1).Replace(Constants.Hyphen, string.Empty) : (firstResponse[6] == 0 && command != "0x1000" && command != "0x1800" ? Constants.ZeroX + Constants.ZeroZero + BitConverter.ToString(firstResponse, 7, 1).Replace(Constants.Hyphen, string.Empty) : Constants.ZeroX + BitConverter.ToString(firstResponse, 7, 1).Replace(Constants.Hyphen, string.Empty) + BitConverter.ToString(firstResponse, 6, 1).Replace(Constants.Hyphen, string.Empty));

                        // Only headers starting with bytes 27 and 66 are considered; any other
                        // reply is dropped and polling continues.
                        if (firstResponse[0] == 27 && firstResponse[1] == 66)
                        {
                            // A direct match ends the loop. The 0x1000 and 0x1800 exclusion above
                            // matters here: with byte 6 = 0x00 and byte 7 = 0x10 they take the
                            // last form, ZeroX followed by 1000, instead of the ZeroZero form.
                            if (echoedCommand == command)
                            {
                                // IsErrorOccured is cleared as soon as the right header arrives,
                                // so an error flag left by an earlier exchange does not survive a
                                // matched reply.
                                BNCDataProvider.IsErrorOccured = false;
                                // The whole seconds left of the wait, e.g. 90 of a 120 second wait.
                                this.RemainingTime = (int)endTime.Subtract(DateTime.Now).TotalSeconds;
                                if (this.RemainingTime < 0)
                                {
                                    this.RemainingTime = 0;
                                }

                                break;
                            }
                            else
                            {
                                // Second attempt: the ID is rebuilt in the plain byte 7 then byte
                                // 6 form. For 0x0800, byte 6 = 0x00 and byte 7 = 0x08 first give
                                // the ZeroZero form with 08, which fails, and then ZeroX followed
                                // by 0800, which is compared again.
                                echoedCommand = Constants.ZeroX + BitConverter.ToString(firstResponse, 7, 1).Replace(Constants.Hyphen, string.Empty) + BitConverter.ToString(firstResponse, 6, 1).Replace(Constants.Hyphen, string.Empty);
                                if (echoedCommand == command)
                                {
                                    BNCDataProvider.IsErrorOccured = false;
                                    this.RemainingTime = (int)endTime.Subtract(DateTime.Now).TotalSeconds;
                                    if (this.RemainingTime < 0)
                                    {
                                        this.RemainingTime = 0;
                                    }

                                    break;
                                }
                                else
                                {
                                    // A well-formed header for another command is treated as a
                                    // late reply to an earlier request; it is discarded without
                                    // raising an error and polling continues for the right one.
                                    firstResponse = null;
                                    BNCDataProvider.IsErrorOccured = false;
                                    BNCLog.WriteLogMsg("RecieveFirstResponse: Response is for the previous un successful request");
                                }
                            }
                        }
                        else
                        {
                            firstResponse = null;
                            BNCLog.WriteLogMsg("RecieveFirstResponse: Response is not proper");
                        }
                    }

                    // RemainingTime is refreshed after every pass, so even when nothing matched it
                    // reflects the time left, floored at 0 so callers never see a negative count.
                    this.RemainingTime = (int)endTime.Subtract(DateTime.Now).TotalSeconds;
                    if (this.RemainingTime < 0)
                    {
                        this.RemainingTime = 0;
                    }

                    // Advancing from the previous scheduled time rather than from the clock keeps
                    // reads on a fixed grid of delayTime seconds from the start.
                    nextReadTime = nextReadTime.AddSeconds(delayTime);
                } while (DateTime.Now <= endTime);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, and the method returns whatever
                // firstResponse held at that moment.
                if (this._isPortOpened)
                {
                    this.BncCommunicator.ClosePort();
                }
                BNCLog.WriteErrorLog(ex);
            }

            // The communicator's port is closed on every exit, including after a match.
            // _isPortOpened is not changed here; in GetCompleteResponse, the final ClosePort is
            // what clears it.
            this.BncCommunicator.ClosePort();

            // IsRetryCompleted means the window is used up, not that nothing matched. A match that
            // arrives 0.4 seconds after the window's end gives RemainingTime (int)-0.4 = 0, so the
            // flag is set even though a header is returned.
            if (this.RemainingTime <= 0)
            {
                this.IsRetryCompleted = true;
            }

            return firstResponse;
        }

        /// <summary>
        /// receive remaining response 
        /// </summary>
        /// <param name="firstResponse">refers first response</param>
        /// <returns>ArrayList</returns>
        public ArrayList RecieveRemainingResponse(byte[] firstResponse, string command, ArrayList data)
        {
            // Parsedresponse in BNCDataProvider is reset before anything else, so a null header or
            // an exception never leaves the previous command's list in place.
            BNCDataProvider.Parsedresponse = new ArrayList();
            try
            {
                IsFromFirstResponse = false;
                if (firstResponse != null)
                {
                    int responseStatus = 0;
                    int remainingLenghthToRead = 0;
                    this._bncResponseParser.ParseGenericResponse(firstResponse, out responseStatus, out remainingLenghthToRead);
                    // The header's status and remaining length go to the dispatch, which decides
                    // by command whether those remaining bytes are read from the port.
                    BNCDataProvider.Parsedresponse = this.GetResponseForEachCommands(command, responseStatus, remainingLenghthToRead, data);
                }
                else
                {
                    // A null header is reported as error code 1 and the port is closed; the
                    // returned list is the empty one created above.
                    BNCDataProvider.IsErrorOccured = true;
                    this.ClosePort();
                    BNCDataProvider.Errorcode = 1;
                }
            }
            catch (Exception ex)
            {
                if (this._isPortOpened)
                {
                    this.BncCommunicator.ClosePort();
                }
                BNCLog.WriteErrorLog(ex);
                // Unlike RecieveFirstResponse, this rethrows after logging, so the exception
                // reaches GetCompleteResponse's catch and the exchange returns false.
                throw;
            }
            return BNCDataProvider.Parsedresponse;
        }
        /// <summary>
        /// Writes an already formed request in pieces of at most Constants.MaxFileSizeToTransfer
        /// bytes and stops at the first failed write. It does not open the port, so the port must
        /// already be open. Its result is kept in _isRequestSendSuccessfully, which
        /// GetCompleteResponse checks before reading.
        /// </summary>
        public bool SendFWFileTransferRequest(byte[] request)
        {
            try
            {
                byte[] buffer = request;
                byte[] sendBytes;
                byte[] remainingSendBytes;
                do
                {
                    // Chunking example: a request two and a half times MaxFileSizeToTransfer long
                    // goes out as two full chunks and then a half chunk. Each split copies the
                    // tail into a new array. An empty request takes the else branch and is sent
                    // once as an empty write.
                    if (buffer.Length > Constants.MaxFileSizeToTransfer)
                    {
                        sendBytes = new byte[Constants.MaxFileSizeToTransfer];
                        remainingSendBytes = new byte[buffer.Length - Constants.MaxFileSizeToTransfer];
                        Buffer.BlockCopy(buffer, Constants.Zero, sendBytes, Constants.Zero, Constants.MaxFileSizeToTransfer);
                        Buffer.BlockCopy(buffer, Constants.MaxFileSizeToTransfer, remainingSendBytes, Constants.Zero, buffer.Length - Constants.MaxFileSizeToTransfer);
                        buffer = remainingSendBytes;
                    }
                    else
                    {
                        sendBytes = buffer;
                        buffer = new byte[Constants.Zero];
                    }
                    // The loop ends after the last chunk or after the first write that returns
                    // false; chunks already written stay written.
                    this._isRequestSendSuccessfully = this.BncCommunicator.SendRequest(sendBytes);
                    BNCLog.WriteLogMsg("SendRequest: Command=FWFiletransfer  Status:" + this._isRequestSendSuccessfully);
                } while (this._isRequestSendSuccessfully && buffer.Length != 0);
            }
            catch { throw; }
            return this._isRequestSendSuccessfully;
        }
        /// <summary>
        /// Send Request to printer
        /// </summary>
        /// <param name="command">Indicates command name</param>
        /// <param name="data">Indicates data to be sent</param>
        /// <returns>send request status</returns>
        public bool SendRequest(string command, ArrayList data, string fileNeeedsToTransfer, byte[] fileAlreadyLoaded = null)
        {
            // CurrentCommand is set first, even when the send later fails, and
            // _isRequestSendSuccessfully starts false, so a failure at any point returns false.
            // The request bytes are formed before this call opens the port.
            CurrentCommand = command;
            this._isRequestSendSuccessfully = false;
            try
            {
                // fileNeeedsToTransfer and fileAlreadyLoaded go straight to FormRequest; the
                // 0x0000 retry path passes null for the first and leaves the second at its default
                // null.
                var request = this._bncConfigCommandCreator.FormRequest(command, data, fileNeeedsToTransfer, fileAlreadyLoaded);
                // If the port fails to open, nothing is sent and the send counts as failed.
                if (this.OpenPort())
                {
                    // Only 0x0033 and 0x0013 are chunked here, and a failed chunk ends the
                    // transfer. Every other command goes out in a single write.
                    if (command == "0x0033" || command == "0x0013")
                    {
                        byte[] buffer = request;
                        byte[] sendBytes;
                        byte[] remainingSendBytes;
                        do
                        {
                            // Same chunking as SendFWFileTransferRequest, except each chunk's log
                            // line carries the command name.
                            if (buffer.Length > Constants.MaxFileSizeToTransfer)
                            {
                                sendBytes = new byte[Constants.MaxFileSizeToTransfer];
                                remainingSendBytes = new byte[buffer.Length - Constants.MaxFileSizeToTransfer];
                                Buffer.BlockCopy(buffer, Constants.Zero, sendBytes, Constants.Zero, Constants.MaxFileSizeToTransfer);
                                Buffer.BlockCopy(buffer, Constants.MaxFileSizeToTransfer, remainingSendBytes, Constants.Zero, buffer.Length - Constants.MaxFileSizeToTransfer);
                                buffer = remainingSendBytes;
                            }
                            else
                            {
                                sendBytes = buffer;
                                buffer = new byte[Constants.Zero];
                            }
                            this._isRequestSendSuccessfully = this.BncCommunicator.SendRequest(sendBytes);
                            BNCLog.WriteLogMsg("SendRequest: Command=" + command + " Status:" + this._isRequestSendSuccessfully);
                        } while (this._isRequestSendSuccessfully && buffer.Length != 0);
                    }
                    else
                    {
                        // All other commands are written in one call with the whole request.
                        this._isRequestSendSuccessfully = this.BncCommunicator.SendRequest(request);
                        BNCLog.WriteLogMsg("SendRequest: Command=" + command + " Status:" + this._isRequestSendSuccessfully);
                    }
                }

                // A failed open or a failed write lands here: the port is closed and error code 1
                // is recorded. When OpenPort failed, it has already stored the same code.
                if (!this._isRequestSendSuccessfully)
                {
                    this.ClosePort();
                    BNCDataProvider.IsErrorOccured = true;
                    BNCDataProvider.Errorcode = 1;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown. The method returns the flag as it stood,
                // which is false unless the exception came after a successful write.
                if (this._isPortOpened)
                {
                    this.BncCommunicator.ClosePort();
                }
                BNCLog.WriteErrorLog(ex);
            }

            return this._isRequestSendSuccessfully;
        }

        /// <summary>
        /// Opens the port
        /// </summary>
        /// <returns>status of port</returns>
        public bool OpenPort()
        {
            // _openPortTryCount counts calls, not failures, and nothing in this class resets it.
            // The Spooler restart below therefore happens only when the very first OpenPort call
            // on an instance fails; a failure on, say, the third call goes straight to the error
            // path.
            try
            {
                this._openPortTryCount++;
                this._isPortOpened = this.BncCommunicator.OpenPort();
                BNCLog.WriteLogMsg("In Openport");

                if (!this._isPortOpened)
                {
                    // On the first failure the Spooler service is restarted and the open is tried
                    // once more; that retry's result is the result, and it records its own failure.
                    if (this._openPortTryCount == 1)
                    {
                        this.RestartNetSpoolerService();
                        // The recursive call sees a count of 2, so it cannot restart the service
                        // again, and the recursion stops after this one retry.
                        return this.OpenPort();
                    }

                    BNCLog.WriteLogMsg("Openport is failed");
                    // A final failure closes the port, which also forces _isPortOpened to false,
                    // and records error code 1.
                    this.ClosePort();
                    BNCDataProvider.IsErrorOccured = true;

                    BNCDataProvider.Errorcode = 1;
                }
            }
            catch (Exception ex)
            {
                // An exception, such as a timeout thrown by WaitForStatus during the restart, is
                // logged and the port closed; the method then returns the flag, which ClosePort
                // has set false if its close succeeded.
                BNCLog.WriteErrorLog(ex);
                this.ClosePort();
            }

            return this._isPortOpened;
        }

        /// <summary>
        /// Restarting Spooler service in case of open port is failed
        /// </summary>
        public void RestartNetSpoolerService()
        {
            BNCLog.WriteLogMsg("RestartNetSpoolerService started");
            // This stops and then starts the Windows "Spooler" service, waiting up to 30 seconds
            // for each state; a wait that runs out throws. The process needs rights to control
            // that service.
            var waitTime = TimeSpan.FromSeconds(30);
            using (var serviceController = new ServiceController("Spooler"))
            {
                BNCLog.WriteLogMsg("RestartNetSpoolerService status=" + serviceController.Status);
                // Only a Running service is stopped; a service in a pending state is neither
                // stopped nor started by this method.
                if (serviceController.Status == ServiceControllerStatus.Running)
                {
                    serviceController.Stop();
                    BNCLog.WriteLogMsg("RestartNetSpoolerService status=" + serviceController.Status);
                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped, waitTime);
                    BNCLog.WriteLogMsg("RestartNetSpoolerService status=" + serviceController.Status);
                }

                // Once WaitForStatus has confirmed Stopped, this branch also runs after the stop
                // above; a service already Stopped at entry is only started.
                if (serviceController.Status == ServiceControllerStatus.Stopped)
                {
                    serviceController.Start();
                    BNCLog.WriteLogMsg("RestartNetSpoolerService status=" + serviceController.Status);
                    serviceController.WaitForStatus(ServiceControllerStatus.Running, waitTime);
                    BNCLog.WriteLogMsg("RestartNetSpoolerService status=" + serviceController.Status);
                }
            }
        }

        /// <summary>
        ///Closes the printer port
        /// </summary>
        public void ClosePort()
        {
            // _isPortOpened is cleared only after the communicator's close returns; if that close
            // throws, the error is logged and swallowed and the flag keeps its old value.
            try
            {
                BNCLog.WriteLogMsg("in ClosePort");
                this.BncCommunicator.ClosePort();
                this._isPortOpened = false;
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Get response from port and parse the response 
        /// </summary>
        /// <param name="command">indicates command to be sent</param>
        /// <param name="responseStatus">indicates response status</param>
        /// <param name="remainingLenghthToRead">indicates remaining length of response to be read</param>
        /// <returns>parsed response by command</returns>
        private ArrayList GetParsedResponse(string command, int responseStatus, int remainingLenghthToRead)
        {
            // Status 0 with 0 bytes left yields a list holding just 0, which GetCompleteResponse
            // counts as success. Status 0 with 12 bytes left reads 12 bytes and returns the
            // parser's list for the command. A null read leaves the list empty, which
            // GetCompleteResponse treats as failure without an error flag.
            var parsedResponse = new ArrayList();
            try
            {
                if (responseStatus == 0 && remainingLenghthToRead > 0)
                {
                    var remainingResponse = this.BncCommunicator.GetResponse(remainingLenghthToRead);
                    if (remainingResponse != null)
                    {
                        parsedResponse = this._bncResponseParser.ParseRemainingBytesOfResponse(command, remainingResponse);
                    }
                }
                else
                {
                    parsedResponse.Add(responseStatus);
                }
            }
            catch (Exception ex)
            {
                if (this._isPortOpened)
                {
                    // The exception is rethrown after the communicator is closed, so it passes up
                    // through the dispatch and RecieveRemainingResponse to GetCompleteResponse.
                    this.BncCommunicator.ClosePort();
                }
                BNCLog.WriteErrorLog(ex);
                throw;
            }

            return parsedResponse;
        }

        /// <summary>
        /// Update waiting time based on command send to printer
        /// </summary>
        /// <param name="command">passing command by user</param>
        public void GetWaitingTime(string command)
        {
            // Sets BPSWaitTime in seconds for the next RecieveFirstResponse, which fixes its
            // window at entry, so this must run before that read. Matching is on the exact string,
            // so a lowercase form such as 0x100c falls to the default of 60 seconds.
            try
            {
                switch (command)
                {
                    case "0x0000":
                        // 0x0000 has the shortest wait. Its retry path polls again within a fresh
                        // window of the same 30 seconds, because the retry does not change
                        // BPSWaitTime.
                        this.BPSWaitTime = 30;
                        break;
                    case "0x1802":
                        this.BPSWaitTime = 120;
                        break;
                    case "0x1008":
                        // 0x1008 is the only command given 130 seconds.
                        this.BPSWaitTime = 130;
                        break;
                    case "0x100C":
                        this.BPSWaitTime = 60;
                        break;
                    case "0x100E":
                    case "0x101A":
                        // The longest wait, 200 seconds, applies to 0x100E and 0x101A; neither has
                        // its own case in GetResponseForEachCommands.
                        this.BPSWaitTime = 200;
                        break;
                    case "0x1019":
                    case "0x1018":
                        this.BPSWaitTime = 160;
                        break;
                    case "0x0024":
                    case "0x0022":
                    case "0x0023":
                    case "0x0021":
                        this.BPSWaitTime = 120;
                        break;
                    case "0x1103":
                    case "0x1102":
                    case "0x1001":
                    case "0x1801":
                    case "0x0801":
                    case "0x1101":
                        this.BPSWaitTime = 120;
                        break;
                    case "0x180C":
                    case "0x1808":
                    case "0x1000":
                    case "0x1800":
                    case "0x0800":
                    case "0x1100":
                    case "0x0006":
                        this.BPSWaitTime = 120;
                        break;
                    case "0x0017":
                        this.BPSWaitTime = 60;
                        break;
                    default:
                        this.BPSWaitTime = 60;
                        break;
                }

                BNCLog.WriteLogMsg("GetWaitingTime:" + this.BPSWaitTime);
            }
            catch (Exception ex)
            {
                BNCLog.WriteErrorLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Get response for Each commands
        /// </summary>
        /// <param name="command">indicates command</param>
        /// <param name="responseStatus">indicates response status</param>
        /// <param name="remainingLenghthToRead">remaining length of response</param>
        /// <returns>parsed response</returns>
        private ArrayList GetResponseForEachCommands(string command, int responseStatus, int remainingLenghthToRead, ArrayList data)
        {
            // Errorcode is reset to 0 before any branch, so an older code never survives a new
            // reply. parsedResponse starts as an empty list, and a case with no branch for the
            // status leaves it empty, which GetCompleteResponse reads as failure. Most cases
            // follow one pattern: Complete reads and parses the rest of the reply, while other
            // statuses take the parser's ParsedResponse list and record the status as Errorcode.
            int readTryCount = 0;
            BNCDataProvider.Errorcode = 0;
            ArrayList parsedResponse = new ArrayList();
            try
            {
                switch (command)
                {
                    // 0x0006: an unsupported or any other non-Complete status sets IsErrorOccured
                    // with the status as Errorcode; GetWaitingTime gives this command 120 seconds.
                    case "0x0006":
                        switch (responseStatus)
                        {

                            // Complete is the only status that reads more bytes from the port;
                            // every other branch uses the parser's ParsedResponse list instead.
                            case (int)(Constants.BPSResponseStatus.Complete):
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            default:
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("ErroCode:" + responseStatus);
                                break;
                        }

                        break;
                    // 0x1102 follows the same three-way pattern as 0x0006, with a 120 second wait.
                    case "0x1102":
                        switch (responseStatus)
                        {

                            case (int)(Constants.BPSResponseStatus.Complete):
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            default:
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("ErroCode:" + responseStatus);
                                break;
                        }

                        break;
                    // 0x1808: same pattern, 120 second wait.
                    case "0x1808":
                        switch (responseStatus)
                        {

                            case (int)(Constants.BPSResponseStatus.Complete):
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            default:
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("ErroCode:" + responseStatus);
                                break;
                        }

                        break;

                    // 0x0021: same pattern, 120 second wait. 0x0022 and 0x0024 get the same wait
                    // but have no case here, so they take the default branch.
                    case "0x0021":
                        switch (responseStatus)
                        {

                            case (int)(Constants.BPSResponseStatus.Complete):
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            default:
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("ErroCode:" + responseStatus);
                                break;
                        }

                        break;
                    // 0x0023: same pattern, 120 second wait.
                    case "0x0023":
                        switch (responseStatus)
                        {

                            case (int)(Constants.BPSResponseStatus.Complete):
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            default:
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("ErroCode:" + responseStatus);
                                break;
                        }

                        break;
                    // 0x1015 has no entry in GetWaitingTime, so its reply is awaited for the
                    // default 60 seconds; handling follows the same pattern.
                    case "0x1015":
                        switch (responseStatus)
                        {

                            case (int)(Constants.BPSResponseStatus.Complete):
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            default:
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("ErroCode:" + responseStatus);
                                break;
                        }

                        break;
                    // 0x100F: same pattern, default 60 second wait.
                    case "0x100F":
                        switch (responseStatus)
                        {

                            case (int)(Constants.BPSResponseStatus.Complete):
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            default:
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("ErroCode:" + responseStatus);
                                break;
                        }

                        break;
                    // 0x1000: same pattern, 120 second wait. Its header is compared in the byte 7
                    // then byte 6 form even when byte 6 is 0, because RecieveFirstResponse
                    // excludes it from the short form.
                    case "0x1000":
                        switch (responseStatus)
                        {

                            case (int)(Constants.BPSResponseStatus.Complete):
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            default:
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("ErroCode:" + responseStatus);
                                break;
                        }

                        break;
                    // 0x1100: same pattern, 120 second wait.
                    case "0x1100":
                        switch (responseStatus)
                        {

                            case (int)(Constants.BPSResponseStatus.Complete):
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            default:
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("ErroCode:" + responseStatus);
                                break;
                        }

                        break;
                    // 0x1101: same pattern, 120 second wait.
                    case "0x1101":
                        switch (responseStatus)
                        {

                            case (int)(Constants.BPSResponseStatus.Complete):
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            default:
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("ErroCode:" + responseStatus);
                                break;
                        }

                        break;
                    // 0x1001: same pattern, 120 second wait.
                    case "0x1001":
                        switch (responseStatus)
                        {

                            case (int)(Constants.BPSResponseStatus.Complete):
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            default:
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;

                                BNCLog.WriteLogMsg("ErroCode:" + responseStatus);
                                break;
                        }

                        break;
                    // 0x1800: same pattern, 120 second wait; like 0x1000, it is excluded from the
                    // short echoed-ID form.
                    case "0x1800":
                        switch (responseStatus)
                        {

                            case (int)(Constants.BPSResponseStatus.Complete):
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            default:
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("ErroCode:" + responseStatus);
                                break;
                        }

                        break;

                    // 0x0800: same pattern, 120 second wait.
                    case "0x0800":
                        switch (responseStatus)
                        {

                            case (int)(Constants.BPSResponseStatus.Complete):
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            default:
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("ErroCode:" + responseStatus);
                                break;
                        }

                        break;

                    // 0x180C: same pattern, 120 second wait. It is one of the two commands that
                    // GetCompleteResponse exempts from turning an unsupported or 0x69 leading
                    // status into error code 2.
                    case "0x180C":
                        switch (responseStatus)
                        {

                            case (int)(Constants.BPSResponseStatus.Complete):
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            default:
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("ErroCode:" + responseStatus);
                                break;
                        }

                        break;

                    // 0x0036: same pattern, default 60 second wait.
                    case "0x0036":
                        switch (responseStatus)
                        {

                            case (int)(Constants.BPSResponseStatus.Complete):
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            default:
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("ErroCode:" + responseStatus);
                                break;
                        }

                        break;

                    // 0x1803 adds a CREDIT_CARD_READER_OR_DEVICEID_NOT_CONNECTED branch, handled
                    // like an unsupported status: flagged as an error with the status as
                    // Errorcode. It waits the default 60 seconds.
                    case "0x1803":
                        switch (responseStatus)
                        {

                            case (int)(Constants.BPSResponseStatus.Complete):
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            case (int)(Constants.BPSResponseStatus.CREDIT_CARD_READER_OR_DEVICEID_NOT_CONNECTED):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            default:
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("ErroCode:" + responseStatus);
                                break;
                        }

                        break;

                    // 0x0007: same pattern, default 60 second wait.
                    case "0x0007":
                        switch (responseStatus)
                        {

                            case (int)(Constants.BPSResponseStatus.Complete):
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            default:
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("ErroCode:" + responseStatus);
                                break;
                        }

                        break;

                    // 0x1805: same pattern, default 60 second wait.
                    case "0x1805":
                        switch (responseStatus)
                        {

                            case (int)(Constants.BPSResponseStatus.Complete):
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            default:
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("ErroCode:" + responseStatus);
                                break;
                        }

                        break;

                    // 0x1809: same pattern, default 60 second wait.
                    case "0x1809":
                        switch (responseStatus)
                        {

                            case (int)(Constants.BPSResponseStatus.Complete):
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command FW version is below 1.48 ErroCode:" + responseStatus);
                                break;

                            default:
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = true;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("ErroCode:" + responseStatus);
                                break;
                        }

                        break;

                    // From here to 0x0810 the cases have no default branch and treat an
                    // unsupported status as no error: IsErrorOccured is set false and only
                    // Errorcode records it. Any other non-Complete status leaves parsedResponse as
                    // the empty list, so GetCompleteResponse returns false without flagging an
                    // error. 0x1802 waits 120 seconds.
                    case "0x1802":
                        switch (responseStatus)
                        {

                            case (int)Constants.BPSResponseStatus.Complete:
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                // GetCompleteResponse can still turn this into an error with code
                                // 2 when the list it receives leads with the unsupported status.
                                BNCDataProvider.IsErrorOccured = false;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command  ErroCode:" + responseStatus);
                                break;

                        }

                        break;

                    // 0x100C: unsupported is not treated as an error, there is no default branch,
                    // and the wait is 60 seconds.
                    case "0x100C":
                        switch (responseStatus)
                        {

                            case (int)Constants.BPSResponseStatus.Complete:
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = false;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command  ErroCode:" + responseStatus);
                                break;
                        }

                        break;

                    // 0x1008: same handling as 0x1802 with a 130 second wait. After this dispatch
                    // has reset Errorcode, GetCompleteResponse also checks header byte 9 for this
                    // command.
                    case "0x1008":
                        switch (responseStatus)
                        {

                            case (int)Constants.BPSResponseStatus.Complete:
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = false;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command  ErroCode:" + responseStatus);
                                break;
                        }

                        break;

                    // 0x0804: same handling as 0x1802, default 60 second wait.
                    case "0x0804":
                        switch (responseStatus)
                        {

                            case (int)Constants.BPSResponseStatus.Complete:
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = false;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command  ErroCode:" + responseStatus);
                                break;
                        }

                        break;

                    // 0x0802: same handling as 0x1802, default 60 second wait.
                    case "0x0802":
                        switch (responseStatus)
                        {

                            case (int)Constants.BPSResponseStatus.Complete:
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;
                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = false;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command  ErroCode:" + responseStatus);
                                break;
                        }

                        break;

                    // 0x0806: same handling as 0x1802, default 60 second wait.
                    case "0x0806":
                        switch (responseStatus)
                        {

                            case (int)Constants.BPSResponseStatus.Complete:
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = false;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command  ErroCode:" + responseStatus);
                                break;
                        }

                        break;

                    // 0x0810: same handling as 0x1802, default 60 second wait.
                    case "0x0810":
                        switch (responseStatus)
                        {

                            case (int)Constants.BPSResponseStatus.Complete:
                                parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                break;

                            case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                parsedResponse = this._bncResponseParser.ParsedResponse;
                                BNCDataProvider.IsErrorOccured = false;
                                BNCDataProvider.Errorcode = responseStatus;
                                BNCLog.WriteLogMsg("Unsupported Command  ErroCode:" + responseStatus);
                                break;
                        }

                        break;

                    // 0x0000 waits 30 seconds. Its body sits in a loop that repeats only while
                    // readTryCount equals Constants.BPSReadyRetryCountIfNotSuccess. After the
                    // first pass the count is 1, so a second pass runs only if that constant is 1,
                    // and the count of 2 then ends the loop. A second pass sees the same
                    // responseStatus and repeats the same branch.
                    case "0x0000":
                        do
                        {
                            // Starts empty on each pass, so a failed resend or an unmatched poll
                            // shows up in the length check below.
                            var retryFirstResponse = new byte[0];
                            switch (responseStatus)
                            {

                                case (int)(Constants.BPSResponseStatus.Complete):
                                    parsedResponse = this.GetParsedResponse(command, responseStatus, remainingLenghthToRead);
                                    break;

                                // Card-not-found is not flagged as an error; the status is kept in
                                // Errorcode and the parser's list is returned.
                                case (int)(Constants.BPSResponseStatus.CardNotFound):
                                    parsedResponse = this._bncResponseParser.ParsedResponse;
                                    BNCDataProvider.IsErrorOccured = false;
                                    BNCDataProvider.Errorcode = responseStatus;
                                    BNCLog.WriteLogMsg("Card Not Found ErroCode:" + responseStatus);
                                    break;

                                case (int)(Constants.BPSResponseStatus.UnsupportedCommand):
                                    parsedResponse = this._bncResponseParser.ParsedResponse;
                                    BNCDataProvider.IsErrorOccured = false;
                                    BNCDataProvider.Errorcode = responseStatus;
                                    BNCLog.WriteLogMsg("Unsupported Command ErroCode:" + responseStatus);
                                    break;

                                // RetryCommand resends the same command and polls again with 5
                                // second spacing for the BPSWaitTime already set. It then parses
                                // the new reply through RecieveRemainingResponse, which re-enters
                                // this method. A reply that again carries RetryCommand recurses
                                // once more, for as long as each resend and poll succeed.
                                case (int)(Constants.BPSResponseStatus.RetryCommand):
                                    // SendRequest resets CurrentCommand and
                                    // _isRequestSendSuccessfully and calls OpenPort again before
                                    // writing, after RecieveFirstResponse closed the
                                    // communicator's port.
                                    if (this.SendRequest(command, data, null))
                                    {
                                        retryFirstResponse = this.RecieveFirstResponse(command, true, null, 5);
                                    }

                                    // If the resend failed or no header matched, parsedResponse
                                    // keeps its current value, the empty list on a first pass, and
                                    // GetCompleteResponse will return false.
                                    if (retryFirstResponse == null || retryFirstResponse.Length == 0)
                                    {
                                        break;
                                    }

                                    parsedResponse = this.RecieveRemainingResponse(retryFirstResponse, command, data);
                                    break;

                                // Improper parameter, unknown command and any unlisted status are
                                // errors: the error flag is set, the port closed and the status
                                // stored as Errorcode.
                                case (int)(Constants.BPSResponseStatus.ImproperParam):
                                case (int)(Constants.BPSResponseStatus.UnknownCmd):
                                default:
                                    parsedResponse = this._bncResponseParser.ParsedResponse;
                                    BNCDataProvider.IsErrorOccured = true;

                                    if (this._isPortOpened)
                                    {
                                        this.ClosePort();
                                    }

                                    BNCDataProvider.Errorcode = responseStatus;
                                    break;
                            }

                            // Each pass ends with a pause of Constants.Second, the last one
                            // included, so every 0x0000 reply is handed back only after that
                            // pause.
                            readTryCount++;
                            Thread.Sleep(Constants.Second);
                        }
                        while (readTryCount == Constants.BPSReadyRetryCountIfNotSuccess);

                        break;
                    // Commands not listed here take whatever the parser holds in ParsedResponse,
                    // without reading any further bytes from the port.
                    default:
                        // This branch also serves the chunked 0x0033 and 0x0013 commands, and
                        // 0x100E, 0x101A, 0x1018, 0x1019 and 0x0017, which have entries only in
                        // GetWaitingTime.
                        parsedResponse = this._bncResponseParser.ParsedResponse;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and rethrown to RecieveRemainingResponse, which rethrows
                // them again, so they end in GetCompleteResponse's catch.
                BNCLog.WriteErrorLog(ex);
                throw;
            }
            return parsedResponse;
        }
    }
}
