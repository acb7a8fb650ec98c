/*
 * Unpacks the PG interrogation encrypt reply, a payload of up to twelve bytes mixing 4-bit fields
 * and whole bytes. Each of the first seven bytes is split into two nibbles through a BitArray,
 * filling M9 down to M1, Reserved, StaggerValue and the two halves of the spread index. Bytes 7 to
 * 11 are stored whole as Overlay2 to Overlay5 and Pad. SpreadIndex and Overlay are recomputed on
 * each read from the stored parts, and decoding runs only when the base reports no CRC error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TormeTor.Extensions;

namespace TormeTor.Messages.TAM_Messages
{
    public class PgInterrogationEncryptResponseMsg : CommandMsg
    {
        public byte M1 { get; set; }
        public byte M2 { get; set; }
        public byte M3 { get; set; }
        public byte M4 { get; set; }
        public byte M5 { get; set; }
        public byte M6 { get; set; }
        public byte M7 { get; set; }
        public byte M8 { get; set; }
        public byte M9 { get; set; }
        public byte Reserved { get; set; }
        public byte StaggerValue { get; set; }
        public byte SpreadIndex1 { get; set; }
        public byte SpreadIndex2 { get; set; }
        /// <summary>
        /// Example: SpreadIndex1 0x5 and SpreadIndex2 0xC give (5 &lt;&lt; 4) + 12 = 0x5C = 92. Two
        /// nibbles cannot exceed 0xFF, so the byte cast keeps every bit.
        /// </summary>
        public byte SpreadIndex { get { return (byte)((SpreadIndex1 << 4) + SpreadIndex2); } }
        public byte Overlay1 { get; set; }
        public byte Overlay2 { get; set; }
        public byte Overlay3 { get; set; }
        public byte Overlay4 { get; set; }
        public byte Overlay5 { get; set; }
        /// <summary>
        /// The terms are summed at shifts 24, 20, 12, 4 and 0. Example: Overlay1 1, Overlay2 0x02,
        /// Overlay3 0x03, Overlay4 0x04 and Overlay5 0x05 give 0x01000000 + 0x00200000 + 0x00003000
        /// + 0x40 + 0x05 = 0x01203045.
        /// </summary>
        public uint Overlay { get { return ((uint)Overlay1 << 24) + ((uint)Overlay2 << 20) + ((uint)Overlay3 << 12) + ((uint)Overlay4 << 4) + (uint)Overlay5; } }
        public byte Pad { get; set; }

        public PgInterrogationEncryptResponseMsg(byte[] buffer) : base(buffer)
        {
            if (!CRCError)
                ProcessMessageBuffer();
        }

        private void ProcessMessageBuffer()
        {
            // Bytes past index 11 are ignored, and a short payload leaves the later fields at 0.
            for (var i = 0; i < lstHexValues.Count; i++)
            {
                // A BitArray built from one byte numbers bit 0 as the least significant bit. The
                // slice at 0 is therefore the low nibble and the slice at 4 the high nibble, each
                // copied into an int as 0 to 15. Example: 0x3A in byte 0 yields M9 = 0xA and M8 =
                // 0x3.
                var bits = new BitArray(new[] { (byte)lstHexValues[i] });
                if (i == 0) //1st Byte
                {
                    // The M fields run in reverse order, starting with M9 and M8 in byte 0.
                    var B0 = new int[1];
                    bits.CopySlice(0, 4).CopyTo(B0, 0);
                    M9 = (byte)B0[0];
                    bits.CopySlice(4, 4).CopyTo(B0, 0);
                    M8 = (byte)B0[0];
                }
                else if (i == 1) //2nd Byte
                {
                    var B0 = new int[1];
                    bits.CopySlice(0, 4).CopyTo(B0, 0);
                    M7 = (byte)B0[0];
                    bits.CopySlice(4, 4).CopyTo(B0, 0);
                    M6 = (byte)B0[0];
                }
                else if (i == 2) //3rd Byte
                {
                    var B0 = new int[1];
                    bits.CopySlice(0, 4).CopyTo(B0, 0);
                    M5 = (byte)B0[0];
                    bits.CopySlice(4, 4).CopyTo(B0, 0);
                    M4 = (byte)B0[0];
                }
                else if (i == 3) //4th Byte
                {
                    var B0 = new int[1];
                    bits.CopySlice(0, 4).CopyTo(B0, 0);
                    M3 = (byte)B0[0];
                    bits.CopySlice(4, 4).CopyTo(B0, 0);
                    M2 = (byte)B0[0];
                }
                else if (i == 4) //5th Byte
                {
                    var B0 = new int[1];
                    bits.CopySlice(0, 4).CopyTo(B0, 0);
                    // The low nibble of byte 4 completes the M series as M1, and its high nibble
                    // goes to Reserved.
                    M1 = (byte)B0[0];
                    bits.CopySlice(4, 4).CopyTo(B0, 0);
                    Reserved = (byte)B0[0];
                }
                else if (i == 5) //6th Byte
                {
                    var B0 = new int[1];
                    bits.CopySlice(0, 4).CopyTo(B0, 0);
                    StaggerValue = (byte)B0[0];
                    bits.CopySlice(4, 4).CopyTo(B0, 0);
                    // The spread index straddles two bytes: its upper nibble is the high half of
                    // byte 5 and its lower nibble the low half of byte 6.
                    SpreadIndex1 = (byte)B0[0];
                }
                else if (i == 6) //7th Byte
                {
                    var B0 = new int[1];
                    bits.CopySlice(0, 4).CopyTo(B0, 0);
                    SpreadIndex2 = (byte)B0[0];
                    bits.CopySlice(4, 4).CopyTo(B0, 0);
                    // The high nibble of byte 6 starts the overlay as Overlay1, and bytes 7 to 10
                    // supply the rest.
                    Overlay1 = (byte)B0[0];
                }
                else if (i == 7) //8th Byte
                {
                    Overlay2 = (byte)lstHexValues[i];
                }
                else if (i == 8) //9th Byte
                {
                    Overlay3 = (byte)lstHexValues[i];
                }
                else if (i == 9) //10th Byte
                {
                    Overlay4 = (byte)lstHexValues[i];
                }
                else if (i == 10) //11th Byte
                {
                    Overlay5 = (byte)lstHexValues[i];
                }
                else if (i == 11) //12th Byte
                {
                    // Byte 11 is kept as Pad and takes no part in any computed value.
                    Pad = (byte)lstHexValues[i];
                }
            }
        }
    }
}
