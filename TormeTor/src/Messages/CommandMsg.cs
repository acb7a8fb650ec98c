/*
 * Models one command frame as a byte sequence: routing byte, command byte, payload length, payload
 * bytes, then a two-byte CRC. A frame can be built in two ways. Setting CommandData to
 * space-separated hex text parses the payload and rebuilds the buffer and CRC. Passing raw bytes
 * to the byte[] constructor parses the fields and checks the received CRC. CalculateCrc16 depends
 * on PopulateCommandBuffer and on commandSize, which the PayloadLength setter keeps equal to the
 * payload length plus 5. The remaining string properties format the same fields for display, using
 * Globals lookup tables for names and messages.
 */
using System;
using System.Collections.Generic;
using TormeTor.Helpers;

namespace TormeTor.Messages
{
    public class CommandMsg
    {
        public string Name { get; set; }
        /// <summary>
        /// Combines the name and the command byte as two hex digits. For example, Name "Ping" with
        /// CommandValue 0x1A gives "Ping (1A)".
        /// </summary>
        public string FilterName => String.Format("{0} ({1:X2})", Name, CommandValue);
        public byte CommandValue { get; set; }

        /// <summary>
        /// Setting this property does three steps in order: it sets the length, then parses the hex
        /// into lstHexValues, then computes the CRC. The CRC step needs both the length (through
        /// commandSize) and the parsed bytes.
        /// </summary>
        public string CommandData
        {
            get
            {
                return commandData;
            }
            set
            {
                commandData = value;
                if (String.IsNullOrEmpty(commandData))
                {
                    PayloadLength = 0;
                }
                else
                {
                    // The length is the number of space-separated tokens. For example, "01 A2 3"
                    // gives 3. Because the count is cast to byte, counts above 255 wrap around.
                    var hexValues = value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    PayloadLength = (byte)hexValues.Length;
                }

                // A token that is not valid hex, or that is above FF, makes Convert.ToByte throw
                // inside this call.
                CalculateValueFromHexCharacters();
                CalculateCrc16();
            }
        }

        public byte CommandRouting { get; set; }

        public byte PayloadLength
        {
            get
            {
                return payloadLength;
            }
            set
            {
                payloadLength = value;
                // The 5 covers the 3 header bytes (routing, command, length) and the 2 CRC bytes.
                // For example, a 3-byte payload gives an 8-byte frame.
                commandSize = value + 5;
            }
        }

        public bool ReceiveCommand { get; set; }

        public int CommandSize => commandSize;

        public UInt16 Crc16 { get; set; }

        public byte[] CommandBuffer => commandBuffer;
        /// <summary>
        /// A fixed 512-byte buffer that each rebuild clears. Only the first commandSize bytes are
        /// meaningful.
        /// </summary>
        byte[] commandBuffer = new byte[512];

        public byte MaxPayloadLength
        {
            get
            {
                return maxPayloadLength;
            }
            set
            {
                maxPayloadLength = value;
            }
        }

        /// <summary>
        /// maxPayloadLength defaults to 0, so with the default constructor only an empty payload
        /// counts as valid.
        /// </summary>
        public bool PayloadLengthValid => PayloadLength <= MaxPayloadLength;

        /// <summary>
        /// Formats each payload byte as two uppercase hex digits separated by spaces. For example,
        /// [0x01, 0xA2] gives "01 A2".
        /// </summary>
        public string Payload
        {
            get
            {
                if (lstHexValues.Count > 0)
                {
                    var sb = string.Empty;
                    foreach (var hexVal in lstHexValues)
                    {
                        sb += hexVal.ToString("X2");
                        sb += " ";
                    }
                    return sb.Trim();
                }
                return string.Empty;
            }
        }

        public string Source { get; set; }
        public string Destination { get; set; }
        public string Info { get; set; }
        public string TimeDelta { get; set; }

        public string ID                => string.Format("{0:X2}", CommandValue);
        public string Routing           => string.Format("{0:X2}", CommandRouting);
        public string Length            => string.Format("{0:X2}", PayloadLength);       
        
        public string PayloadAsString
        {
            get
            {
                if (lstHexValues.Count > 0)
                {
                    var sb = string.Empty;
                    foreach (var hexVal in lstHexValues)
                    {
                        sb += $"{hexVal:X2} ";
                    }
                    return sb.Trim();
                }
                return string.Empty;
            }
        }
        public string MessageAsString
        {
            get
            {
                var message = "Unknown Command";
                try
                {
                    // For acknowledgement messages, the text comes from the second payload byte
                    // rather than from the command byte.
                    if (CommandValue == Globals.ACK_MSG_MID)
                    {
                        // If the payload has fewer than 2 bytes, this index throws, and the catch
                        // below returns "Unknown Command".
                        var ackValue = lstHexValues[1];
                        if (Globals.AckMessages.TryGetValue(ackValue, out var msg))
                        {
                            message = msg;
                        }
                    }
                    else
                    {
                        if (Globals.CommandMessages.TryGetValue(CommandValue, out var msg))
                        {
                            message = msg;
                        }
                    }
                }
                catch (Exception)
                {
                    message = "Unknown Command";
                }

                return message;
            }
        }

        public string DeltaTimeAsString
        {
            get
            {
                // Zero means no delta has been set, so an empty string is shown instead of "+0".
                if (deltaTime > 0)
                {
                    return "+" + Utilities.GetFormattedTimeMicroSeconds(deltaTime);
                }
                return string.Empty;
            }
        }

        public string AbsoluteTimeAsString
        {
            get
            {
                if (AbsoluteTime > 0)
                {
                    return Utilities.GetFormattedTimeFromMicroSeconds(AbsoluteTime);
                }
                return string.Empty;
            }
        }

        public string SystemTimeAsString
        {
            get
            {
                // Only the byte[] constructor sets systemDateTime. Frames built in other ways keep
                // MinValue and show an empty string.
                if (systemDateTime != DateTime.MinValue)
                {
                    return (systemDateTime.ToString("HH:mm:ss.fff"));
                }
                return string.Empty;
            }
        }

        public UInt64 AbsoluteTime
        {
            get
            {
                return absTime;
            }
            set
            {
                absTime = value;
            }
        }

        public UInt64 DeltaTime
        {
            get
            {
                return deltaTime;
            }
            set
            {
                deltaTime = value;
            }
        }
        public bool CRCError
        {
            get
            {
                return crcError;
            }
            set
            {
                crcError = value;
            }
        }

        public byte[] PayloadBytes
        {
            get
            {
                return payloadBytes;
            }
            set
            {
                payloadBytes = value;
            }
        }
        public int Identifier
        { 
            get
            {
                return _identifier;
            }
            set
            {
                _identifier = value;
            }
        }
        public string CVIAsString
        {
            get
            {
                if (cvi > 0)
                {
                    return cvi.ToString();
                }
                return String.Empty;
            }
        }

        public string Notes { get; set; }




        //=================
        // Data members
        //=================

        string commandData = string.Empty;

        /// <summary>
        /// The parsed payload bytes. CommandData parsing, received buffers and the copy constructor
        /// all fill this list, and PopulateCommandBuffer reads it.
        /// </summary>
        public List<byte> lstHexValues = new List<byte>();

        protected UInt16 cvi     = 0;

        int commandSize          = 0;
        byte payloadLength       = 0; //Zero indicates no payload.
        byte maxPayloadLength    = 0;

        UInt16 receivedCrc16     = 0;
        UInt16 swapReceivedCrc16 = 0;
        UInt64 deltaTime         = 0;
        UInt64 absTime           = 0;
        bool crcError            = false;
        int _identifier          = -1;
        DateTime systemDateTime  = DateTime.MinValue;
        byte[] payloadBytes      = null;


        /// <summary>
        /// The maxPayload argument sets the limit used by PayloadLengthValid. The default of 0
        /// allows only an empty payload.
        /// </summary>
        public CommandMsg(byte maxPayload = 0)
        {
            maxPayloadLength = maxPayload;
        }

        //Copy constructor
        public CommandMsg(CommandMsg ci)
        {
            if (Identifier != -1)
            {
                Identifier = Globals.CommandItemIdentifier++;
            }

            // The copy takes the parsed bytes and the buffer directly instead of going through
            // CommandData, so no re-parse or CRC recalculation runs.
            if (ci.lstHexValues.Count > 0)
            {
                lstHexValues = new List<byte>(ci.lstHexValues);
            }

            maxPayloadLength = ci.maxPayloadLength;
            Name = ci.Name;
            CommandValue = ci.CommandValue;
            CommandRouting = ci.CommandRouting;
            PayloadLength = ci.PayloadLength;
            MaxPayloadLength = ci.maxPayloadLength;
            Crc16 = ci.Crc16;
            commandSize = ci.CommandSize;
            Source = ci.Source;
            Destination = ci.Destination;
            Info = ci.Info;
            TimeDelta = ci.TimeDelta;
            Array.Copy(ci.commandBuffer, commandBuffer, commandBuffer.Length);
        }

        public CommandMsg(byte[] buffer)
        {
            // Each received frame takes the next value of the shared Globals counter as its
            // identifier and is time-stamped when it is constructed.
            Identifier = Globals.CommandItemIdentifier++;
            systemDateTime = DateTime.Now;
            MapByteArrayToProperties(buffer);

            if (Globals.CommandMessages.ContainsKey(CommandValue))
            {
                Name = Globals.CommandMessages[CommandValue];
            }
        }


        /// <summary>
        /// Does nothing in this class. The argument is passed by ref.
        /// </summary>
        public virtual void DidPayloadChange(ref CommandMsg msg) { }

        public void CalculateValueFromHexCharacters()
        {
            lstHexValues.Clear();

            if (!String.IsNullOrWhiteSpace(CommandData))
            {
                var hexValues = CommandData.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var hex in hexValues)
                {
                    // Each token is read as base-16. For example, "3" gives 0x03 and "A2" gives
                    // 0xA2.
                    var value = Convert.ToByte(hex, 16);
                    lstHexValues.Add(value);
                }
            }
        }

        public void CalculateCrc16()
        {
            PopulateCommandBuffer();

            // For "User Defined Message" (compared ignoring case), the CRC is not computed. The
            // Crc16 value already set is written into the buffer unchanged.
            if (!String.Equals(Name, "User Defined Message", StringComparison.CurrentCultureIgnoreCase))
            {
                var crc = InvertedTomato.IO.CrcAlgorithm.CreateCrc16X25();
                // CRC-16/X.25 from InvertedTomato covers the header and payload, which is
                // PayloadLength + 3 bytes. For a 3-byte payload, that is bytes 0 to 5.
                crc.Append(commandBuffer, 0, PayloadLength + 3);
                Crc16 = (UInt16)crc.ToUInt64();
            }

            // The CRC is stored low byte first in the last two frame bytes. For an 8-byte frame,
            // these are indices 6 and 7.
            commandBuffer[commandSize - 2] = (byte)((Crc16 & 0x00FF) >> 0);
            commandBuffer[commandSize - 1] = (byte)((Crc16 & 0xFF00) >> 8);
        }

        private void PopulateCommandBuffer()
        {
            // The whole buffer is cleared so that bytes from a longer previous payload do not
            // remain past the new frame.
            Array.Clear(commandBuffer, 0, 512);

            commandBuffer[0] = CommandRouting;
            commandBuffer[1] = CommandValue;
            commandBuffer[2] = PayloadLength;

            var idx = 3;
            foreach (var val in lstHexValues)
            {
                commandBuffer[idx] = val;
                idx++;
            }
        }

        private void MapByteArrayToProperties(byte[] buffer)
        {
            ReceiveCommand = true;

            lstHexValues.Clear();
            // An empty buffer leaves every field at its default, with CRCError false.
            if (buffer.Length > 0)
            {
                int idx = 0;

                // Rejects frames shorter than the length byte requires. For example, buffer[2] = 3
                // needs 8 bytes, so a 7-byte buffer sets CRCError and stops before any field is
                // assigned.
                if (buffer.Length < 5 || buffer.Length < buffer[2] + 5)
                {
                    CRCError = true;
                    return;
                }

                CommandRouting = buffer[idx++];
                CommandValue   = buffer[idx++];
                PayloadLength  = buffer[idx++];

                //Get the payload
                for (var i = 0; i < PayloadLength; i++)
                {
                    var hexValue = buffer[idx + i];
                    lstHexValues.Add(hexValue);
                }

                idx += PayloadLength;
                // The two bytes after the payload are read first byte high, then passed through
                // Utilities.Swap16 before they are compared with the computed Crc16.
                receivedCrc16 = (UInt16)((buffer[idx++] << 8) | buffer[idx]);
                swapReceivedCrc16 = Utilities.Swap16(receivedCrc16);

                // Name is still unset at this point in the byte[] constructor, so the CRC is
                // always computed here from the parsed fields.
                CalculateCrc16();

                if (swapReceivedCrc16 == Crc16)
                {
                    CRCError = false;
                }
                else
                {
                    CRCError = true;
                    // On a mismatch, Crc16 is set to the received value, so the CRC shown is the
                    // one that arrived rather than the computed one.
                    Crc16 = swapReceivedCrc16;
                }
            }
        }
    }
}
