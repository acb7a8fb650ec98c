/*
 * Base for the serial devices. The port-name constructor builds a ComPort with its default line
 * settings and a SerialPortStream from those settings, and derived classes attach their
 * DataReceived handlers to that stream. The parameterless constructor leaves both null, so
 * IsInitialized is false. ComPortName, OpenCommunications and CloseCommunications all need an
 * instance made with the port-name constructor.
 */
using System;
using RJCP.IO.Ports;

namespace TormeTor.Models
{
    public class WSSerialDevice
    {
        protected ComPort _comPort;
        protected SerialPortStream _serialPort;

        public string ComPortName
        {
            get { return _comPort.Name; }
            // Renames both the settings object and the stream, so the two stay in step.
            set { _comPort.Name = value; _serialPort.PortName = value; }
        }

        protected SerialPortStream SerialPort
        {
            get { return _serialPort; }
        }

        public bool IsInitialized => (_comPort != null);

        public WSSerialDevice()
        {
        }

        public WSSerialDevice(string comPortName)
        {
            _comPort = new ComPort() { Name = comPortName };

            _serialPort = new SerialPortStream(_comPort.Name, _comPort.Speed, _comPort.Data, _comPort.Parity, _comPort.StopBits)
            {
                Handshake = _comPort.Handshake
            };
        }

        ~WSSerialDevice()
        {
            if (_serialPort != null)
            {
                _serialPort.Close();
                _serialPort.Dispose();
            }
        }

        public void OpenCommunications()
        {
            if (!SerialPort.IsOpen)
            {
                SerialPort.Open();
            }
        }

        public void CloseCommunications()
        {
            if (SerialPort.IsOpen)
            {
                SerialPort.Close();
            }
        }
    }
}
