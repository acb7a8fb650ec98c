/*
 * Builds a one-byte crypto net request from three settings. Each property setter stores its value
 * and rebuilds the byte, so CommandData always follows the last assignment. The constructor does
 * not build the byte, so CommandData stays whatever the base set until a property is assigned.
 */
using System.Collections;
using TormeTor.Helpers;

namespace TormeTor.Messages.TAM_Messages
{
        public class SetCryptoNetRequestMsg : CommandMsg
        {

                public bool EnableMI
                {
                        get { return _enableMi; }
                        set
                        {
                                _enableMi = value;
                                ProcessData();
                        }
                }

                private bool _enableM4VerifyBit2;

                public bool EnableM4VerifyBit2
                {
                        get { return _enableM4VerifyBit2; }
                        set
                        {
                                _enableM4VerifyBit2 = value;
                                ProcessData();
                        }
                }


                private byte _miValue;

                public byte MiValue
                {
                        get { return _miValue; }
                        set
                        {
                                _miValue = value;
                                ProcessData();
                        }
                }


                /// <summary>
                /// Starts true, so every rebuild sets the enable bit unless EnableMI has been
                /// assigned false.
                /// </summary>
                private bool _enableMi = true;
                private byte _data;

                public SetCryptoNetRequestMsg() : base(0x00)
                {
                        CommandRouting = 0x30;
                        CommandValue = Globals.SET_CRYPTONET_REQUEST_MID;
                        PayloadLength = 0x01;
                        MaxPayloadLength = 0x01;
                }

                /// <summary>
                /// Slot 0 holds the verify flag, slot 1 the enable flag, and slots 2–7 hold bit
                /// positions 1–6 of MiValue, so positions 7 and 8 of MiValue never reach the
                /// payload.
                /// </summary>
                private void ProcessData()
                {
                        var newBits = new BitArray(8);

                        newBits.Set(0, EnableM4VerifyBit2);            //M4Verify Bit2
                        newBits.Set(1, EnableMI);   //enable M of N key management.
                        newBits.Set(2, Utilities.GetBit(MiValue, 1));
                        newBits.Set(3, Utilities.GetBit(MiValue, 2));
                        newBits.Set(4, Utilities.GetBit(MiValue, 3));
                        newBits.Set(5, Utilities.GetBit(MiValue, 4));
                        newBits.Set(6, Utilities.GetBit(MiValue, 5));
                        newBits.Set(7, Utilities.GetBit(MiValue, 6));

                        // Utilities.ConvertToByte packs the eight slots into the single payload
                        // byte.
                        _data = Utilities.ConvertToByte(newBits);

                        // Uses lowercase two-digit hex, unlike the uppercase format the other
                        // messages use, e.g. 10 gives "0a".
                        CommandData = string.Format("{0:x2}", _data);
                }
        }
}
