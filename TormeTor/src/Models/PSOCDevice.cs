/*
 * Cuts status frames out of a serial stream and raises each one as a KivStatusMsg. A frame starts
 * with 0x7E, byte 1 is a command code, and bytes 2 and 3 are a little-endian payload length; the
 * whole frame is that length plus 4 bytes. Frames whose code is not one of the seven accepted
 * codes are still raised. For those, only the first byte is consumed, so the scan restarts one
 * byte later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeTor.Messages.TAM_Messages;
using RJCP.IO.Ports;

namespace TormeTor.Models
{
    public class PSOCDevice : WSSerialDevice
    {
        #region Events

        public event KivStatusMessageReceived StatusMessageReceived;

        #endregion

        #region Private Variables

        private List<byte> _byteList = new List<byte>();

        #endregion

        #region Constructors

        public PSOCDevice(string comPortName) : base(comPortName)
        {            
            _serialPort.DataReceived += _serialPort_DataReceived;
        }

        #endregion

        #region Private Methods

        private void _serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPortStream port = (SerialPortStream)sender;

            byte[] buffer = new byte[4096];

            if (port.BytesToRead > 0)
            {
                // Read the serial data...
                int bytesRead = port.Read(buffer, 0, 4096);

                if (bytesRead > 0)
                {
                    // Create a byte array of the correct size.
                    byte[] serialBytes = new byte[bytesRead];

                    Buffer.BlockCopy(buffer, 0, serialBytes, 0, bytesRead);

                    _byteList.AddRange(serialBytes);

                    // For example, 7E, a code, 03, 00 and three payload bytes make a 7-byte frame.
                    // A flagged frame copies the same bytes but removes only the 7E, so its other
                    // bytes are scanned again.
                    while (FindMessageHeader(out ushort payloadLength, out bool invalidCommand))
                    {                       
                        byte[] msgBuffer = _byteList.GetRange(0, payloadLength + 4).ToArray();

                        if (invalidCommand)
                            _byteList.RemoveAt(0);
                        else
                            _byteList.RemoveRange(0, payloadLength + 4);

                        KivStatusMsg sm = new KivStatusMsg(msgBuffer);

                        StatusMessageReceived?.Invoke(sm);
                    }
                }
            }
        }

        /// <summary>
        /// Drops bytes until 0x7E is at the front with at least 4 bytes buffered. A known code
        /// returns true only when the full frame is present, and otherwise returns false to wait
        /// for more. An unknown code returns true at once with invalidCommand set. Its length is
        /// cut down to the buffered bytes minus 4, and then to at most 20.
        /// </summary>
        private bool FindMessageHeader(out ushort payloadLength, out bool invalidCommand)
        {
            bool validCommand = false;
            payloadLength = 0;
            invalidCommand = false;

            if (_byteList.Count < 4)
            {
                return false;
            }

            while (!validCommand)
            {
                if (_byteList[0] != 0x7E)
                {
                    _byteList.RemoveAt(0);

                    if (_byteList.Count < 4)
                    {
                        return false;
                    }
                }
                else
                {
                    if ((_byteList[1] != Globals.FP2PS_COMMAND_CRCERROR) && (_byteList[1] != Globals.FP2PS_COMMAND_INIT_COMPLETE) && (_byteList[1] != Globals.FP2PS_COMMAND_RGMII_TIMEOUT) && (_byteList[1] != Globals.FP2PS_COMMAND_ALERT_EXCEPTION) && (_byteList[1] != Globals.FP2PS_COMMAND_STATUS_UPDATE) && (_byteList[1] != Globals.FP2PS_HOST_ZEROIZE_A_PULSE_WIDTH) && (_byteList[1] != Globals.FP2PS_COMMAND_PTDACTIVE))
                    {
                        // The low byte is at offset 2 and the high byte at offset 3, so 10 01
                        // gives 0x0110 = 272. With 30 bytes buffered, 272 is cut to 26 and then to
                        // 20.
                        payloadLength = (ushort)((_byteList[3] << 8) + _byteList[2]);

                        if (payloadLength + 4 > _byteList.Count)
                        {
                            payloadLength = (ushort)(_byteList.Count - 4);
                        }

                        if (payloadLength > 20)
                        {
                            payloadLength = 20;
                        }

                        invalidCommand = true;
                        return true;
                    }
                    else
                    {
                        payloadLength = (ushort)((_byteList[3] << 8) + _byteList[2]);

                        if (_byteList.Count < (payloadLength + 4))
                        {
                            return false;
                        }

                        validCommand = true;
                    }
                }
            }

            return true;
        }

        #endregion

        #region Public Delegates

        public delegate void KivStatusMessageReceived(KivStatusMsg ksm);

        #endregion
    }
}
