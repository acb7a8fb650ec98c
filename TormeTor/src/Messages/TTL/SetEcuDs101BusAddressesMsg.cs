using System;
using System.Collections.Generic;
using TormeTor.Helpers;

namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Set Ecu Ds 101 Bus Addresses Message 
    /// </summary>
    public class SetEcuDs101BusAddressesMsg : TtlMessageBase
    {
        /// <summary>
        /// Field control the number of ECUs
        /// </summary>
        public UInt16 NumberOfEcus
        {
            get
            {
                return _numberOfEcus;
            }
            set
            {
                _numberOfEcus = value;
                if (_numberOfEcus < 1)
                    _numberOfEcus = 1;
                if (_numberOfEcus > 32)
                    _numberOfEcus = 32;
                this.PayloadLength = _numberOfEcus;
            }
        }
        private UInt16 _numberOfEcus = 1;
        private Dictionary<byte, byte> _ecuAddresses = new Dictionary<byte, byte>();

        /// <summary>
        /// Construct Message
        /// </summary>
        public SetEcuDs101BusAddressesMsg() : base()
        {
            this.CommandValue = TtlMessages.SET_ECU_DS101_BUS_ADDRESSES;
            this.Name = TtlMessages.TtlMessageDefinitions[this.CommandValue];
            payloadLength = 1;
        }
        /// <summary>
        /// Add A Bus Address For An ECU
        /// </summary>
        /// <param name="ecuNumber">target ECU Number</param>
        /// <param name="busAddress"> Bus Address of the ECU</param>
        public void AddEcuBusAddress(byte ecuNumber, byte busAddress)
        {
            if (ecuNumber < 1 || ecuNumber > 32)
            {
                throw new IndexOutOfRangeException("The ECU number must be between 1 and 32 inclusively.");
            }
            if (busAddress > 0xFF)
            {
                throw new IndexOutOfRangeException("Bus Addresses cannot exceed 255.");
            }

            if (_ecuAddresses.ContainsKey(ecuNumber))
            {
                _ecuAddresses[ecuNumber] = busAddress;  // update old bus address
            }
            else
            {
                _ecuAddresses.Add(ecuNumber, busAddress); // add new bus address
            }
            PayloadLength = (ushort)_ecuAddresses.Count;
            ProcessData();
        }
        #region Private Functions
        private void ProcessData()
        {
            string stringData = string.Empty;
            foreach (var addr in _ecuAddresses)
            {
                stringData += $"{addr.Value:X2} ";
            }
            this.CommandData = stringData.Trim();
        }
        #endregion
    }
}
