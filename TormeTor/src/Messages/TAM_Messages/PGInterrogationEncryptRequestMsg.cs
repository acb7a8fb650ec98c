/*
 * Builds and parses a four-byte PG interrogation encrypt request that holds a 5-bit format code
 * and a 15-bit CVI. The buffer constructor reads the fields back out of a received payload with
 * BitArray slices. The second constructor sets routing, command id and names, then packs format
 * and CVI into the hex CommandData string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TormeTor.Helpers;
using TormeTor.Extensions;

namespace TormeTor.Messages.TAM_Messages
{
    public class PGInterrogationEncryptRequestMsg : CommandMsg
    {
        public byte Format { get; set; }
        public ushort CVI { get { return cvi; } set { cvi = value; } } 
        public byte Pad1 { get; set; }
        public byte Pad2 { get; set; }

        public PGInterrogationEncryptRequestMsg(byte[] buffer) : base(buffer)
        {
            if (CRCError == false) ProcessMessageBuffer();            
        }

        private void ProcessMessageBuffer()
        {

            // Payloads shorter than four bytes leave all four fields zero.
            if (lstHexValues.Count >= 4)
            {
                // A BitArray built from bytes puts bit k at bit k%8 of byte k/8, counting from the
                // least significant bit. Reversing the byte order makes bits 24–31 come from
                // lstHexValues[0] and bits 0–7 from lstHexValues[3], so the payload reads as a
                // big-endian 32-bit word.
                var allBits = new BitArray(new byte[] { lstHexValues[3], lstHexValues[2], lstHexValues[1], lstHexValues[0] });

                // BitArray.CopyTo into an int array packs the copied bits into array[0] from its
                // lowest bit upward, and each CopyTo overwrites that element.
                int[] array = new int[1];

                allBits.CopySlice(27, 5).CopyTo(array, 0 /* destinationIndex */);
                Format = (byte) array[0];

                allBits.CopySlice(12, 15).CopyTo(array, 0 /* destinationIndex */);
                CVI = (ushort) array[0];

                allBits.CopySlice(8, 4).CopyTo(array, 0 /* destinationIndex */);
                Pad1 = (byte)array[0];

                Pad2 = lstHexValues[3];
            }

        }
        
        public PGInterrogationEncryptRequestMsg(byte format, ushort cvi) : base(0x00)
        {
            Format = format;
            CVI = cvi;

            PayloadLength = 0x04;
            MaxPayloadLength = 0x04;

            CommandValue = Globals.PG_INTERROGATION_ENCRYPT_REQUEST_MID;
            CommandRouting = 0x10;
            Source = "Host";
            Destination = "Crypto";
            Name = "PG Interrogation Encrypt";
                        
            ProcessData();
        }


        private void ProcessData()
        {

            var bits = new BitArray(8);

            // Only bit positions 7–1 of the CVI high byte and 8–1 of the low byte are packed. The
            // top bit of the 16-bit value is dropped, matching the 15-bit slice the parser reads.
            var byte1 = Utilities.GetMsbFor16Bit(CVI);
            var byte2 = Utilities.GetLsbFor16Bit(CVI);
            var byte3 = (byte)0x00;
            // Each byte starts from SetAll(false), so bits from the previous byte do not carry
            // over. The third byte uses only four slots.
            bits.SetAll(false);
            bits.Set(0, Utilities.GetBit(Format, 5));
            bits.Set(1, Utilities.GetBit(Format, 4));
            bits.Set(2, Utilities.GetBit(Format, 3));
            bits.Set(3, Utilities.GetBit(Format, 2));
            bits.Set(4, Utilities.GetBit(Format, 1));

            bits.Set(5, Utilities.GetBit(byte1, 7));
            bits.Set(6, Utilities.GetBit(byte1, 6));
            bits.Set(7, Utilities.GetBit(byte1, 5));

            var data1 = Utilities.GetByte(bits);

            bits.SetAll(false);
            bits.Set(0, Utilities.GetBit(byte1, 4));
            bits.Set(1, Utilities.GetBit(byte1, 3));
            bits.Set(2, Utilities.GetBit(byte1, 2));
            bits.Set(3, Utilities.GetBit(byte1, 1));

            bits.Set(4, Utilities.GetBit(byte2, 8));
            bits.Set(5, Utilities.GetBit(byte2, 7));
            bits.Set(6, Utilities.GetBit(byte2, 6));
            bits.Set(7, Utilities.GetBit(byte2, 5));

            var data2 = Utilities.GetByte(bits);

            bits.SetAll(false);

            bits.Set(0, Utilities.GetBit(byte2, 4));
            bits.Set(1, Utilities.GetBit(byte2, 3));
            bits.Set(2, Utilities.GetBit(byte2, 2));
            bits.Set(3, Utilities.GetBit(byte2, 1));
            
            var data3 = Utilities.GetByte(bits);

            // Gives four uppercase hex bytes separated by spaces, and the fourth is always 00.
            CommandData = string.Format("{0:X2} {1:X2} {2:X2} {3:X2}", data1, data2, data3, byte3);

        }
    }
}
