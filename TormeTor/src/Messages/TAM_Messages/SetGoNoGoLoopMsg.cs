/*
 * Builds a host-to-crypto command whose payload is a loop count and two delays, each sent as a
 * 16-bit value. Setting any of the three properties calls ProcessData. ProcessData re-reads all
 * three values and rewrites CommandData as six hex bytes, so the text payload always matches the
 * current fields.
 */
using System;
using TormeTor.Helpers;

namespace TormeTor.Messages.TAM_Messages
{
    public class SetGoNoGoLoopMsg : CommandMsg
    {
        #region Private Fields

        private ushort _delay1microseconds;
        private ushort _delay2microseconds;
        /// <summary>
        /// The constructor always assigns LoopCount, so this starting value of 1 is replaced before
        /// any caller can read it.
        /// </summary>
        private ushort _loopCount = 1;

        #endregion

        #region Public Properties

        /// <summary>
        /// Loop Count
        /// </summary>
        public ushort LoopCount
        {
            get { return _loopCount; }
            set { _loopCount = value; ProcessData(); }
        }

        /// <summary>
        /// Delay 1 microseconds
        /// </summary>
        public ushort Delay1
        {
            get { return _delay1microseconds; }
            set { _delay1microseconds = value; ProcessData(); }
        }

        /// <summary>
        /// Delay 2 microseconds
        /// </summary>
        public ushort Delay2
        {
            get { return _delay2microseconds; }
            set { _delay2microseconds = value; ProcessData(); }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="numberOfLoops">Number of loops</param>
        /// <param name="delay1">Delay 1 in microseconds</param>
        /// <param name="delay2">Delay 2 in microseconds</param>
        public SetGoNoGoLoopMsg(ushort numberOfLoops, ushort delay1, ushort delay2) : base(0)
        {
            // Six payload bytes, two each for LoopCount, Delay1 and Delay2.
            PayloadLength = 6;
            Name = "Set Go No Go Loop";
            CommandValue = Globals.GO_NO_GO_LOOP_MID;
            CommandRouting = 0xEE;
            Source = "Host";
            Destination = "Crypto";
            MaxPayloadLength = 6;
            // Each of these assignments rebuilds CommandData. The earlier builds still hold zeros
            // for Delay1 and Delay2, so only the build after Delay2 is complete.
            LoopCount = numberOfLoops;
            Delay1 = delay1;
            Delay2 = delay2;
        }

        // Convert the field content into the message string format
        private void ProcessData()
        {
            byte Loopmsb = Utilities.GetMsbFor16Bit(LoopCount);
            byte Looplsb = Utilities.GetLsbFor16Bit(LoopCount);
            byte Widthmsb = Utilities.GetMsbFor16Bit(Delay1);
            byte Widthlsb = Utilities.GetLsbFor16Bit(Delay1);
            byte Widthmsb2 = Utilities.GetMsbFor16Bit(Delay2);
            byte Widthlsb2 = Utilities.GetLsbFor16Bit(Delay2);
            // The bytes go out as loop count, then Delay1, then Delay2, each MSB byte before its
            // LSB byte. They are written as uppercase two-digit hex, separated by single spaces.
            CommandData = string.Format("{0:X2} {1:X2} {2:X2} {3:X2} {4:X2} {5:X2}", Loopmsb, Looplsb, Widthmsb, Widthlsb,Widthmsb2,Widthlsb2);
        }
    }
}
