/*
 * Reads 23-byte status frames that start with EE E1 from a serial port and raises each one as a
 * TestAdapterStatusMsg. It also sends CommandMsg requests on the same port. Bytes before a marker
 * are dropped one at a time, and a partial frame waits in _byteList for the next read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeTor.Messages;
using TormeTor.Messages.TAM_Messages;
using RJCP.IO.Ports;

namespace TormeTor.Models
{
    public class TestAdapterDevice : WSSerialDevice
    {
        #region Events

        public event StatusMessageReceived TAMessageReceived;

        #endregion

        #region Private Variables

        private List<byte> _byteList = new List<byte>();

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves the port unset and attaches no handler. IsInitialized is then false, and
        /// SendCommand throws NullReferenceException.
        /// </summary>
        public TestAdapterDevice() : base()
        {

        }

        public TestAdapterDevice(string comPortName) : base(comPortName)
        {
            _serialPort.DataReceived += _serialPort_DataReceived;
        }

        #endregion

        #region Deconstructors

        /// <summary>
        /// Runs before the WSSerialDevice finalizer, which closes and disposes the same stream
        /// again.
        /// </summary>
        ~TestAdapterDevice()
        {
            if (_serialPort != null)               
            {
                if(_serialPort.IsOpen)
                {
                    _serialPort.Close();
                }

                _serialPort.Dispose();
            }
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

                    // Each pass cuts exactly 23 bytes. For example, 50 buffered bytes with markers
                    // at offsets 0 and 23 yield two frames and leave 4 bytes.
                    while (FindMessageHeader())
                    {
                        List<byte> msgBuffer = _byteList.GetRange(0, 23);

                        _byteList.RemoveRange(0, 23);

                        TestAdapterStatusMsg sm = new TestAdapterStatusMsg(msgBuffer.ToArray());

                        TAMessageReceived?.Invoke(sm);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when EE E1 is at the front and at least 23 bytes are buffered. The
        /// bytes after the marker are not checked, so EE E1 inside other data is also taken as the
        /// start of a frame.
        /// </summary>
        private bool FindMessageHeader()
        {
            bool validCommand = false;

            if (_byteList.Count < 23)
            {
                return false;
            }

            while (!validCommand)
            {
                if ((_byteList[0] != 0xEE) || (_byteList[1] != 0xE1))
                {
                    _byteList.RemoveAt(0);

                    if (_byteList.Count < 23)
                    {
                        return false;
                    }
                }
                else
                {
                    validCommand = true;
                }
            }

            return true;
        }

        public void SendCommand(CommandMsg msg)
        {
            if (_serialPort == null)
            {
                throw new NullReferenceException("Communications port being used is not initialized because it is null.");
            }

            if (_serialPort.IsOpen && _serialPort.CanWrite)
            {
                // A message named "User Defined Message", in any letter case, skips the
                // payload-length check. Every other message must report PayloadLengthValid, or
                // nothing is written.
                if ((string.Compare(msg.Name, "User Defined Message", StringComparison.CurrentCultureIgnoreCase) != 0) && (!msg.PayloadLengthValid))
                {
                    throw new Exception("Invalid Payload Length",
                        new Exception($"The payload specified is the wrong length. The length should be: {msg.MaxPayloadLength}"));
                }

                _serialPort.Write(msg.CommandBuffer, 0, msg.CommandSize);
            }
            else
            {
                throw new Exception("Unable to write to communications port. Port is either closed or read-only.");
            }
        }

        #endregion

        #region Public Delegates

        public delegate void StatusMessageReceived(TestAdapterStatusMsg tasm);

        #endregion
    }
}
