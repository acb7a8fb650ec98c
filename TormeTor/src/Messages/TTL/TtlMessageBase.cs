using System;
using System.Collections.Generic;
using System.Linq;
using TormeTor.Helpers;

namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Base Message Pattern For Migration Of Messages
    /// </summary>
    public class TtlMessageBase : MessageBase
    {
        /// <summary>
        /// Payload Length
        /// </summary>
        public override UInt16 PayloadLength
        {
            get
            {
                return payloadLength;
            }
            set
            {
                payloadLength = value;
                commandSize = value + 8;
            }
        }
        /// <summary>
        /// Returns the message as a string
        /// </summary>
        public override string MessageAsString
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Construct MessageBase
        /// </summary>
        public TtlMessageBase() : base()
        {
        }
        /// <summary>
        /// Construct
        /// </summary>
        /// <param name="buffer">Data Buffer To Parse</param>
        public TtlMessageBase(byte[] buffer) : base(buffer)
        {
        }
        /// <summary>
        /// Populate command buffer with message data 
        /// </summary>
        public override void PopulateCommandBuffer()
        {
            commandBuffer = new List<byte>(this.PayloadLength + 8);
            commandBuffer.Add(0x7E);
            commandBuffer.Add(Utilities.GetLsbFor16Bit(this.CommandValue));
            commandBuffer.Add(Utilities.GetMsbFor16Bit(this.PayloadLength));
            commandBuffer.Add(Utilities.GetLsbFor16Bit(this.PayloadLength));


            if (this.PayloadLength > 0)
            {
                foreach (byte b in this.lstHexValues)
                {
                    commandBuffer.Add(b);
                }
            }
        }

        /// <summary>
        /// Maps a byte array to the class properties based on ICD
        /// </summary>
        /// <param name="buffer">buffer to convert</param>
        public override void MapByteArrayToProperties(byte[] buffer)
        {
            this.ReceiveCommand = true;

            if (buffer.Length > 0)
            {
                if (buffer.Length < 4)
                {
                    this.CRCError = true;
                    return;
                }

                int offset = 0;
                byte stxByte = buffer[offset];
                offset++;

                this.CommandValue = buffer[offset];
                this.Name = TtlMessages.TtlMessageDefinitions.TryGetValue(this.CommandValue, out string definitionName) ? definitionName : "Unknown Command";
                offset++;

                // BitConverter Requires Little Endian Order
                byte[] uInt16ByteArray =
                {
                        buffer[offset + 1],
                        buffer[offset]
                };
                this.PayloadLength = BitConverter.ToUInt16(uInt16ByteArray, 0);
                offset += 2;

                // Payload plus the four CRC bytes must fit in the received buffer
                if (buffer.Length < offset + this.PayloadLength + 4)
                {
                    this.CRCError = true;
                    return;
                }

                for (int i = 0; i < this.PayloadLength; i++)
                {
                    byte b = buffer[offset + i];
                    this.lstHexValues.Add(b);
                }
                offset += this.PayloadLength;

                // Bytes are in Big Endian Order - no BitConverter
                this.receivedCrc32 = ((uint)buffer[offset++] << 24);
                this.receivedCrc32 |= ((uint)buffer[offset++] << 16);
                this.receivedCrc32 |= ((uint)buffer[offset++] << 8);
                this.receivedCrc32 |= (uint)buffer[offset];

                CalculateCrc32();

                this.CRCError = (this.receivedCrc32 == this.Crc32) ? false : true;
            }
        }
        /// <summary>
        /// Calculate CRC-32 Value
        /// </summary>
        protected override void CalculateCrc32()
        {
            PopulateCommandBuffer();

            InvertedTomato.IO.Crc crc = InvertedTomato.IO.CrcAlgorithm.CreateCrc32();
            crc.Append(this.commandBuffer.ToArray(), 0, this.PayloadLength + 4);

            this.Crc32 = (uint)crc.ToUInt64();
            // Bytes are in Big Endian Order - no BitConverter
            commandBuffer.Add((byte)(this.Crc32 >> 24));
            commandBuffer.Add((byte)(this.Crc32 >> 16));
            commandBuffer.Add((byte)(this.Crc32 >> 8));
            commandBuffer.Add((byte)(this.Crc32));
        }
    }
}
