/*
 * Builds an outgoing transfer request whose payload is a count byte followed by the data bytes in
 * reverse order, written into CommandData as space-separated hex. InitializeVariables sets only
 * the command value and name. The Data setter derives DataLength and MaxPayloadLength from the
 * array and then rebuilds CommandData.
 */
using System;
using System.Linq;

namespace TormeTor.Messages.MKL_Messages.Fill_Messages
{
    public class FillTransferRequestMsg : MessageBase
    {
        private byte[] _data;

        public byte[] Data
        {
            get { return _data; }
            set
            {
                // This is a reference comparison, so assigning the same array again after changing
                // its contents does not rebuild CommandData.
                if (value != _data)
                {
                    _data = value;
                    // The cast keeps only the low eight bits of the length, so a 300-byte array
                    // gives 44.
                    DataLength = (byte)Data.Length;
                    // The extra one allows for the count byte that SetCommandData places before
                    // the data.
                    MaxPayloadLength = (ushort)(DataLength + 1);
                    SetCommandData();
                }
            }
        }

        public byte DataLength { get; set; }

        public FillTransferRequestMsg()
            : base(0)
        {
            InitializeVariables();
            DataLength = 0;
            // Because _data starts as null, this empty array passes the reference check. It
            // produces a payload limit of 1 and CommandData of "00".
            Data = new byte[0];
        }

        public FillTransferRequestMsg(byte[] data)
            : base(0)
        {
            InitializeVariables();
            Data = data;
            // Passing null throws a NullReferenceException here: the setter sees null equal to
            // null and assigns nothing, and then Data.Length is dereferenced.
            DataLength = (byte)Data.Length;
        }

        public void SetCommandData()
        {
            // The data is reversed before formatting, and the count comes first. For example, data
            // {0x01, 0x02, 0x03} gives "03 03 02 01".
            var transferData = Data.Reverse().ToArray();
            var commandData = $"{transferData.Length:X2} ";

            foreach (var d in transferData)
            {
                commandData += $"{d:X2} ";
            }

            // Trimming removes the trailing space left by the loop, or the one after the count
            // when the data is empty.
            CommandData = commandData.Trim();
        }

        private void InitializeVariables()
        {
            CommandValue = MklMessages.JAPPID_FILL_TRANSFER_REQUEST;
            Name = MklMessages.MklMessageDefinitions[MklMessages.JAPPID_FILL_TRANSFER_REQUEST];
        }
    }
}
