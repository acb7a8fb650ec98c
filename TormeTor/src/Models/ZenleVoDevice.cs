/*
 * Sends ZenleVoBaseMessage buffers and date/time messages over a serial port. Incoming bytes are
 * collected into _byteList only while the DataReceived handler is attached. SetDeviceToAuto
 * attaches that handler; SetDeviceToManual closes the port and detaches it. The constructors
 * attach nothing, so nothing is buffered until SetDeviceToAuto runs.
 */
using System;
using TormeTor.Services;
using RJCP.IO.Ports;
using System.Collections.Generic;
using TormeTor.Messages;
using TormeTor.Messages.ZenleVo_Messages;
using TormeTor.Messages.TAM_Messages;
using TormeTor.Helpers;

namespace TormeTor.Models
{
    public class ZenleVoDevice : WSSerialDevice
    {
        private List<byte> _byteList = new List<byte>();
        #region Constructors

        public ZenleVoDevice() : base()
        {

        }

        public ZenleVoDevice(string comPortName) : base(comPortName)
        {

        }

        #endregion

        #region Serial Port Methods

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

                    // Bytes pile up here; this class neither parses nor removes them.
                    _byteList.AddRange(serialBytes);
                }
            }
        }

        /// <summary>
        /// Writes the whole CommandBuffer without a payload-length check, unlike the other devices.
        /// Throws NullReferenceException when there is no port, and Exception when the port is
        /// closed or not writable.
        /// </summary>
        public void SendCommand(ZenleVoBaseMessage msg)
        {
            if (_serialPort == null)
            {
                throw new NullReferenceException("Communications port being used is not initialized because it is null.");
            }

            if (_serialPort.IsOpen && _serialPort.CanWrite)
            {
                _serialPort.Write(msg.CommandBuffer, 0, msg.CommandBuffer.Length);
            }
            else
            {
                throw new Exception("Unable to write to communications port. Port is either closed or read-only.");
            }
        }

        public void SendDateTime(DateTime dt)
        {
            // Hands the stream to MessageService as it is, without opening the port or checking it
            // first.
            MessageService.SendDateTime(dt, _serialPort);
        }

        #endregion

        #region Private Methods

        private void SetDeviceToAuto()
        {
            // Each call adds another subscription, so calling it twice appends every received
            // chunk twice.
            _serialPort.DataReceived += _serialPort_DataReceived;
        }

        private void SetDeviceToManual()
        {
            // The port is closed first, so it stops receiving before the handler is removed.
            CloseCommunications();
            _serialPort.DataReceived -= _serialPort_DataReceived;
        }

        private void SendCommandViaEKMS(string parameters)
        {

        }

        #endregion
    }
}
