/*
 * Decodes a version report: when the CRC check passed, each payload byte is stored by its position
 * in a version property. Most versions arrive as MSB/LSB byte pairs for major and minor and are
 * kept as separate bytes, never joined. Byte 22 instead packs the crypto FPGA major and minor into
 * one byte. Bytes 20 and 21 and anything past 39 are ignored.
 */
using System.Collections;
using TormeTor.Helpers;

namespace TormeTor.Messages.TAM_Messages
{
	public class GetVersionsMsg : CommandMsg
	{
		
		/// <summary>
		/// Bytes 0–19 fill these twenty properties in declaration order: two bytes per major or
		/// minor number for each of five components.
		/// </summary>
		public byte CoreModuleVersionMajorMSB { get; set; }
		public byte CoreModuleVersionMajorLSB { get; set; }
		public byte CoreModuleVersionMinorMSB { get; set; }
		public byte CoreModuleVersionMinorLSB { get; set; }
		public byte ConfigurationFileVersionMajorMSB { get; set; }
		public byte ConfigurationFileVersionMajorLSB { get; set; }
		public byte ConfigurationFileVersionMinorMSB { get; set; }
		public byte ConfigurationFileVersionMinorLSB { get; set; }
		public byte IFFModuleCodeVersionMajorMSB { get; set; }
		public byte IFFModuleCodeVersionMajorLSB { get; set; }
		public byte IFFModuleCodeVersionMinorMSB { get; set; }
		public byte IFFModuleCodeVersionMinorLSB { get; set; }
		public byte IFFUnclassifiedLoadableCodeVersionMajorMSB { get; set; }
		public byte IFFUnclassifiedLoadableCodeVersionMajorLSB { get; set; }
		public byte IFFUnclassifiedLoadableCodeVersionMinorMSB { get; set; }
		public byte IFFUnclassifiedLoadableCodeVersionMinorLSB { get; set; }
		public byte IFFClassifiedLoadableCodeVersionMajorMSB { get; set; }
		public byte IFFClassifiedLoadableCodeVersionMajorLSB { get; set; }
		public byte IFFClassifiedLoadableCodeVersionMinorMSB { get; set; }
		public byte IFFClassifiedLoadableCodeVersionMinorLSB { get; set; }
		/// <summary>
		/// These come from the two halves of byte 22, with the build number in byte 23. They are
		/// the only version fields not sent as byte pairs.
		/// </summary>
		public byte CryptoFPGAFirmwareVersionMajor { get; set; }
		public byte CryptoFPGAFirmwareVersionMinor { get; set; }
		public byte CryptoFPGAFirmwareVersionBuildNumber { get; set; }
		public byte InterfaceFPGAFirmwareVersionMajorMSB { get; set; }
		public byte InterfaceFPGAFirmwareVersionMajorLSB { get; set; }
		public byte InterfaceFPGAFirmwareVersionMinorMSB { get; set; }
		public byte InterfaceFPGAFirmwareVersionMinorLSB { get; set; }
		/// <summary>
		/// Bytes 28–31 are stored as read and not used further here.
		/// </summary>
		public byte spare1 { get; set; }
		public byte spare2 { get; set; }
		public byte spare3 { get; set; }
		public byte spare4 { get; set; }
		/// <summary>
		/// Bytes 32–39 fill these eight properties in declaration order.
		/// </summary>
		public byte CryptoCCAVersionMajorMSB { get; set; }
		public byte CryptoCCAVersionMajorLSB { get; set; }
		public byte CryptoCCAVersionMinorMSB { get; set; }
		public byte CryptoCCAVersionMinorLSB { get; set; }
		public byte PowerCCAVersionMajorMSB { get; set; }
		public byte PowerCCAVersionMajorLSB { get; set; }
		public byte PowerCCAVersionMinorMSB { get; set; }
		public byte PowerCCAVersionMinorLSB { get; set; }
		
		public GetVersionsMsg(byte[] buffer) : base(buffer)
		{
			// On a CRC error no property is set, and every version byte reads zero.
			if (CRCError == false) ProcessGetVersionMessageBuffer();
		}

		private void ProcessGetVersionMessageBuffer()
		{

			// Positions are fixed, so a shorter payload leaves the trailing properties zero rather
			// than shifting the others.
			for (int i = 0; i < lstHexValues.Count; i++)
			{
				byte data = lstHexValues[i];

				switch (i)
				{
						// Every case ends with continue, which goes straight to the next loop
						// index. The switch is the only work in the loop body.
						case 0: CoreModuleVersionMajorMSB = data;
							continue;

						case 1: CoreModuleVersionMajorLSB = data;
							continue;

						case 2: CoreModuleVersionMinorMSB = data;
							continue;

						case 3: CoreModuleVersionMinorLSB = data;
							continue;

						case 4: ConfigurationFileVersionMajorMSB = data;
							continue;

						case 5: ConfigurationFileVersionMajorLSB = data;
							continue;

						case 6: ConfigurationFileVersionMinorMSB = data;
							continue;

						case 7: ConfigurationFileVersionMinorLSB = data;
							continue;

						case 8: IFFModuleCodeVersionMajorMSB = data;
							continue;

						case 9: IFFModuleCodeVersionMajorLSB = data;
							continue;

						case 10: IFFModuleCodeVersionMinorMSB = data;
							continue;

						case 11: IFFModuleCodeVersionMinorLSB = data;
							continue;

						case 12: IFFUnclassifiedLoadableCodeVersionMajorMSB = data;
							continue;

						case 13: IFFUnclassifiedLoadableCodeVersionMajorLSB = data;
							continue;

						case 14: IFFUnclassifiedLoadableCodeVersionMinorMSB = data;
							continue;

						case 15: IFFUnclassifiedLoadableCodeVersionMinorLSB = data;
							continue;

						case 16: IFFClassifiedLoadableCodeVersionMajorMSB = data;
							continue;

						case 17: IFFClassifiedLoadableCodeVersionMajorLSB = data;
							continue;

						case 18: IFFClassifiedLoadableCodeVersionMinorMSB = data;
							continue;

						case 19: IFFClassifiedLoadableCodeVersionMinorLSB = data;
							continue;

						// Bit positions 1–4 of the byte, as numbered by Utilities.GetBit, go to
						// the low four slots of the minor BitArray, and positions 5–8 go to the
						// major one. The upper four slots of each stay false, because a new
						// BitArray(8) starts with every bit cleared.
						case 22:
							var majorValuesBits = new BitArray(8);
							var minorValuesBits = new BitArray(8);

							minorValuesBits.Set(0, Utilities.GetBit(data, 1));
							minorValuesBits.Set(1, Utilities.GetBit(data, 2));
							minorValuesBits.Set(2, Utilities.GetBit(data, 3));
							minorValuesBits.Set(3, Utilities.GetBit(data, 4));

							majorValuesBits.Set(0, Utilities.GetBit(data, 5));
							majorValuesBits.Set(1, Utilities.GetBit(data, 6));
							majorValuesBits.Set(2, Utilities.GetBit(data, 7));
							majorValuesBits.Set(3, Utilities.GetBit(data, 8));

							// Utilities.ConvertToByte packs each BitArray into the byte stored
							// here.
							CryptoFPGAFirmwareVersionMajor = (Utilities.ConvertToByte(majorValuesBits));
							CryptoFPGAFirmwareVersionMinor = (Utilities.ConvertToByte(minorValuesBits));

							continue;
						case 23: CryptoFPGAFirmwareVersionBuildNumber = data;
							continue;

						case 24: InterfaceFPGAFirmwareVersionMajorMSB = data;
							continue;

						case 25: InterfaceFPGAFirmwareVersionMajorLSB = data;
							continue;

						case 26: InterfaceFPGAFirmwareVersionMinorMSB = data;
							continue;

						case 27: InterfaceFPGAFirmwareVersionMinorLSB = data;
							continue;

						case 28: spare1 = data;
							continue;

						case 29: spare2 = data;
							continue;

						case 30: spare3 = data;
							continue;

						case 31: spare4 = data;
							continue;

						case 32: CryptoCCAVersionMajorMSB = data;
							continue;

						case 33: CryptoCCAVersionMajorLSB = data;
							continue;

						case 34: CryptoCCAVersionMinorMSB = data;
							continue;

						case 35: CryptoCCAVersionMinorLSB = data;
							continue;

						case 36: PowerCCAVersionMajorMSB = data;
							continue;

						case 37: PowerCCAVersionMajorLSB = data;
							continue;

						case 38: PowerCCAVersionMinorMSB = data;
							continue;

						case 39: PowerCCAVersionMinorLSB = data;
							continue;
						
					// Catches indexes 20 and 21 and anything from 40 up, none of which has a field
					// here.
					default: continue;
				}
			}
		}
	}
}
