/*
 * Decodes a TRANSEC update command from its raw bytes into typed fields. The base CommandMsg
 * constructor runs first and supplies CRCError and lstHexValues. The fields and the combined CVI
 * are filled from that list only when CRCError is false; otherwise every property stays 0.
 */
#region


#endregion

namespace TormeTor.Messages.TAM_Messages
{
    public class TransecUpdateMsg : CommandMsg
    {
        #region Constant

        #endregion

        #region Properties

        public byte SpreadingIdxReport { get; set; }
        public byte StaggerIdxReport { get; set; }
        public byte SpreadingIdxInterrogation { get; set; }
        public byte StaggerIdxInterrogation { get; set; }
        public byte CVI1 { get; set; }
        public byte CVI2 { get; set; }
        public byte Pad { get; set; }

        public ushort CVI
        {
            get => cvi;
            set => cvi = value;
        }

        #endregion

        #region Constructor

        /// <summary>
        ///     Constructor to take hex values as array of bytes
        /// </summary>
        /// <param name="buffer">Msg array of bytes as a string</param>
        public TransecUpdateMsg(byte[] buffer)
            : base(buffer)
        {
            if (!CRCError)
            {
                ProcessMessageBuffer();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Method to process message buffer
        /// </summary>
        private void ProcessMessageBuffer()
        {
            // Positions 0–4 are skipped and anything past 11 is ignored, so a list shorter than 12
            // leaves the later fields at 0. CVI then joins the low 7 bits of CVI1 with bits 1–7 of
            // CVI2, which keeps it within 0–16383. For example, CVI1 0x81 and CVI2 0x03 give (1 <<
            // 7) | 1 = 129.
            for (var i = 0; i < lstHexValues.Count; i++)
            {
                var value = lstHexValues[i];
                if (i == 5)
                    SpreadingIdxReport = value;
                else if (i == 6)
                    StaggerIdxReport = value;
                else if (i == 7)
                    SpreadingIdxInterrogation = value;
                else if (i == 8)
                    StaggerIdxInterrogation = value;
                else if (i == 9)
                    CVI1 = value;
                else if (i == 10)
                    CVI2 = value;
                else if (i == 11) Pad = value;
            }

            // Transfer 7 bits from MSP into ushort first
            CVI = (ushort) (((CVI1 & 0x7F) << 7) |
                            (CVI2 >> 1 & 0x7F));
        }

        #endregion
    }
}
