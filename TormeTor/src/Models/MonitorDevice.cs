/*
 * Rebuilds messages from a monitor serial stream and turns each one into a typed CommandMsg. Each
 * message is a 14-byte timestamp block followed by a command frame. The block starts with EE E0
 * and has AA 55 at offsets 12 and 13. Byte 2 of the command frame is the payload length, so a
 * whole message is that length plus 19 bytes. The DataReceived handler appends bytes to _byteList.
 * FindMessageHeader and ContainsTimeStamp discard noise and decide whether a whole message is
 * buffered. ProcessCommandMessage then decodes the message, updates the shared timing values in
 * Globals and raises CmdMessageReceived. SendCommand writes outgoing commands on the same port.
 */
using log4net;
using RJCP.IO.Ports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TormeTor.Helpers;
using TormeTor.Messages;
using TormeTor.Messages.TAM_Messages;

namespace TormeTor.Models
{
    public class MonitorDevice : WSSerialDevice
    {
        #region Private Variables
        private static readonly ILog log = LogManager.GetLogger("MonitorDevice");
        #endregion

        #region Events
        public event CommandMessageReceived CmdMessageReceived;
        #endregion

        #region Private Variables
        /// <summary>
        /// Received bytes not yet consumed. Noise is discarded from the front, and whole messages
        /// are cut from the front.
        /// </summary>
        private List<byte> _byteList = new List<byte>();
        /// <summary>
        /// Holds the most recent timestamp block while ContainsTimeStamp looks past it. Whenever it
        /// has been filled, it is put back at the front of _byteList and cleared before that method
        /// returns.
        /// </summary>
        private List<byte> _tsList = new List<byte>();
        #endregion

        #region Constructors
        public MonitorDevice(string comPortName) : base(comPortName)
        {
            // The handler is attached here, so bytes are buffered as soon as OpenCommunications
            // opens the port.
            _serialPort.DataReceived += _serialPort_DataReceived;
        }
        #endregion

        #region Private Methods
        private void _serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPortStream port = (SerialPortStream)sender;

            byte[] buffer = new byte[4096];

            if (port.BytesToRead > 0)
            {
                // Read the serial data...
                int bytesRead = port.Read(buffer, 0, 4096);

                if (bytesRead > 0)
                {
                    // Create a byte array of the correct size.
                    byte[] serialBytes = new byte[bytesRead];

                    Buffer.BlockCopy(buffer, 0, serialBytes, 0, bytesRead);

                    // Convert the serial bytes to a string...
                    log.Debug(serialBytes.ByteArrayToString());

                    _byteList.AddRange(serialBytes);

                    // Loops because one read can carry several messages. A trailing partial
                    // message stays in _byteList until the next DataReceived call. For example,
                    // with 6 at offset 16, the first 25 bytes are cut off as one message.
                    while (FindMessageHeader(out ushort payloadLength))
                    {
                        List<byte> msgBuffer = _byteList.GetRange(0, payloadLength + 19);
                        _byteList.RemoveRange(0, payloadLength + 19);

                        // After SystemTimeIsNeeded is set, the next message captures the local
                        // clock as DataSystemTime. ProcessCommandMessage later shifts that value
                        // by the message's own time when SystemTimeOffsetNeeded is set.
                        if (Globals.SystemTimeIsNeeded)
                        {
                            Globals.SystemTimeIsNeeded = false;
                            Globals.DataSystemTime = DateTime.Now;
                        }

                        // Wait blocks the serial handler until the message is processed on a pool
                        // thread. Messages are therefore decoded and raised one at a time, in
                        // arrival order.
                        Task.Run(() =>
                        {
                            ProcessCommandMessage(msgBuffer);
                        }).Wait();
                    } // Process incoming serial bytes...
                }
            }
        }

        /// <summary>
        /// Returns true only when a complete message sits at the front of _byteList, and sets
        /// payloadLength from the byte at offset 16, which is offset 2 of the command frame. At
        /// least 19 bytes are needed, the size of a message with an empty payload.
        /// </summary>
        private bool FindMessageHeader(out ushort payloadLength)
        {
            payloadLength = 0;

            if (_byteList.Count < 19)
            {
                return false;
            }

            if (!ContainsTimeStamp())
            {
                return false;
            }

            // ContainsTimeStamp may have discarded leading bytes, so the count is checked again
            // before offset 16 is read.
            if (_byteList.Count < 17)
            {
                return false;
            }

            payloadLength = _byteList[16];

            // For example, a length byte of 6 needs 25 buffered bytes. With fewer, this returns
            // false and the aligned timestamp stays at the front to wait for more data.
            if (_byteList.Count < (payloadLength + 19))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Discards bytes one at a time until a 14-byte timestamp block is at the front. When
        /// several blocks follow each other, each replaces the one before, so only the last stays
        /// ahead of the command frame. Returns true once the bytes after the held block are not
        /// another timestamp. Returns false when the buffer ends before that can be decided, with
        /// the last block put back so the next call resumes there.
        /// </summary>
        private bool ContainsTimeStamp()
        {
            while (true)
            {
                if (_byteList.Count < 14)
                {
                    return false;
                }

                if ((_byteList[0] == 0xEE) && (_byteList[1] == 0xE0) && (_byteList[12] == 0xAA) && (_byteList[13] == 0x55))
                {
                    _tsList = _byteList.GetRange(0, 14);

                    _byteList.RemoveRange(0, 14);

                    while (true)
                    {
                        if (_byteList.Count < 2)
                        {
                            _byteList.InsertRange(0, _tsList);
                            _tsList.Clear();
                            return false;
                        }

                        // A following pair other than EE E0 means the command frame starts here,
                        // so the held timestamp is restored in front of it.
                        if (_byteList[0] != 0xEE || _byteList[1] != 0xE0)
                        {
                            _byteList.InsertRange(0, _tsList);
                            _tsList.Clear();
                            return true;
                        }

                        if (_byteList.Count < 14)
                        {
                            _byteList.InsertRange(0, _tsList);
                            _tsList.Clear();
                            return false;
                        }

                        // EE E0 without AA 55 at offsets 12 and 13 is taken as the start of
                        // command data, not as another timestamp.
                        if (_byteList[12] != 0xAA || _byteList[13] != 0x55)
                        {
                            _byteList.InsertRange(0, _tsList);
                            _tsList.Clear();
                            return true;
                        }

                        _tsList = _byteList.GetRange(0, 14);

                        _byteList.RemoveRange(0, 14);
                    }
                }

                // The front byte cannot start a timestamp block, so it is dropped and the search
                // moves one byte on.
                _byteList.RemoveAt(0);
            }
        }

        /// <summary>
        /// Splits the message into its 14-byte timestamp and its command frame, then decodes the
        /// time. It picks a message class by command code, fills the common fields and raises
        /// CmdMessageReceived. The list passed in is changed in place.
        /// </summary>
        private void ProcessCommandMessage(List<byte> bufferList)
        {
            UInt64 newTimeABS = 0;
            int shift = 56;
            ulong byteAsULong;
            String sourceName;
            String destinationName;
            byte cmdValue = 0;
            byte cmdPayloadLength = 0;

            // Parse the buffer to extract the timing message.
            List<byte> timestampBytes = bufferList.GetRange(0, 14);
            bufferList.RemoveRange(0, 14);

            // Process the binary time absolute time.
            int pos = 3;

            // For each remaining item in the byte array, append to a ulong
            while (shift >= 0)
            {
                byteAsULong = timestampBytes[pos];

                newTimeABS |= (byteAsULong << shift);

                shift -= 8;
                pos++;
            }

            // Compares the converted binary values for the previous and current LRU absolute times
            if (newTimeABS > Globals.PrevTimeABS)
            {
                Globals.DeltaTime = newTimeABS - Globals.PrevTimeABS;
                Globals.PrevTimeABS = newTimeABS;
            }

            // This will apply the system time offset to the first command received from the hub
            if (Globals.SystemTimeOffsetNeeded)
            {
                Globals.SystemTimeOffsetNeeded = false;
                Globals.DataSystemTime = Globals.DataSystemTime.AddMilliseconds(Utilities.GetMillisecondsFromMicroseconds(newTimeABS) * -1);
            }

            // Extract command information...
            if (timestampBytes[11] == 1)
            {
                sourceName = "Host";
                destinationName = "Crypto";
            }
            else
            {
                sourceName = "Crypto";
                destinationName = "Host";
            }

            // Offset 1 of the command frame is the command code and offset 2 is the payload
            // length. The frame is that length plus 5 bytes, matching the 19 = 14 + 5 used when
            // the message was cut.
            cmdValue = bufferList[1];
            cmdPayloadLength = bufferList[2];

            List<byte> payloadBuffer = bufferList.GetRange(0, cmdPayloadLength + 5);

            // Create a message object based on the command code.
            CommandMsg msg;

            // Codes without a dedicated class fall back to a plain CommandMsg, so unknown commands
            // are still raised.
            if (cmdValue == Globals.GET_CRYPTO_STATUS_RESPONSE_MID)
                msg = new GetCryptoStatusMsg(payloadBuffer.ToArray());
            else if (cmdValue == Globals.AVAILABLITY_ALERT_MID)
                msg = new AvailabilityAlertMsg(payloadBuffer.ToArray());
            else if (cmdValue == Globals.GET_KEY_AND_FILL_STATUS_RESPONSE_MID)
                msg = new GetKeyFillMsg(payloadBuffer.ToArray());
            else if (cmdValue == Globals.GET_TIME_OF_DAY_RESPONSE_MID)
                msg = new GetTimeOfDayMsg(payloadBuffer.ToArray());
            else if (cmdValue == Globals.TRANSEC_UPDATE_MID)
                msg = new TransecUpdateMsg(payloadBuffer.ToArray());
            else if (cmdValue == Globals.PG_INTERROGATION_ENCRYPT_REQUEST_MID)
                msg = new PGInterrogationEncryptRequestMsg(payloadBuffer.ToArray());
            else if (cmdValue == Globals.GET_VERSIONS_RESPONSE_MID)
                msg = new GetVersionsMsg(payloadBuffer.ToArray());
            else if (cmdValue == Globals.PG_INTERROGATION_ENCRYPT_RESPONSE_MID)
                msg = new PgInterrogationEncryptResponseMsg(payloadBuffer.ToArray());
            else if (cmdValue == Globals.SET_TIME_OF_DAY_REQUEST_MID)
                msg = new SetTimeOfDayMsg(payloadBuffer.ToArray());
            else if (cmdValue == Globals.GET_IBIT_RESULTS_RESPONSE_MID)
                msg = new GetIbitResultsResponse(payloadBuffer.ToArray());
            else
                msg = new CommandMsg(payloadBuffer.ToArray());

            // Add base message information...
            msg.Source = sourceName;
            msg.Destination = destinationName;
            msg.DeltaTime = Globals.DeltaTime;
            msg.AbsoluteTime = newTimeABS;

            // PayloadBytes carries the whole message, timestamp included: 19 bytes plus the
            // payload.
            payloadBuffer.InsertRange(0, timestampBytes);

            msg.PayloadBytes = payloadBuffer.ToArray();
            log.DebugFormat("Message: {0}", msg.MessageAsString);
            CmdMessageReceived?.Invoke(msg);
        }

        /// <summary>
        /// Nothing is written unless all checks pass. It throws NullReferenceException when there
        /// is no port. It throws Exception when the port is closed or not writable, or when the
        /// message reports an invalid payload length.
        /// </summary>
        public void SendCommand(CommandMsg msg)
        {        
            if (SerialPort == null)
            {
                throw new NullReferenceException("Communications port being used is not initialized because it is null.");
            }

            if (SerialPort.IsOpen && SerialPort.CanWrite)
            {
                if (!msg.PayloadLengthValid)
                {
                    throw new Exception("Invalid Payload Length",
                        new Exception($"The payload specified is the wrong length. The length should be: {msg.MaxPayloadLength}"));
                }

                SerialPort.Write(msg.CommandBuffer, 0, msg.CommandSize);
            }
            else
            {
                throw new Exception("Unable to write to communications port. Port is either closed or read-only.");
            }
        }
        #endregion

        #region Public Delegates
        public delegate void CommandMessageReceived(CommandMsg cm);
        #endregion
    }
}
