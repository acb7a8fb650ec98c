/*
 * Replacement for the package RJCP.SerialPortStream (namespace RJCP.IO.Ports), which no registry
 * here serves. It opens the port name as a file (on this machine the path of a pty) and reads it on
 * a background thread that only fills the stream's buffer; DataReceived is raised from another
 * thread, one event at a time a stream, so a handler waiting in ReadLine or Read for the rest of a
 * line is fed. The line settings are kept but not applied: a pty has none. Only the members the
 * code calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace RJCP.IO.Ports
{
    public enum Parity { None, Odd, Even, Mark, Space }

    public enum StopBits { One, One5, Two }

    public enum Handshake { None, XOn, Rts, RtsXOn, Dtr, DtrRts, DtrXOn, DtrRtsXOn }

    public enum SerialData { NoData, Chars, Eof }

    public class SerialDataReceivedEventArgs : EventArgs
    {
        public SerialDataReceivedEventArgs(SerialData eventType) { EventType = eventType; }
        public SerialData EventType { get; }
    }

    public delegate void SerialDataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e);

    public class SerialPortStream : Stream
    {
        private readonly Queue<byte> _received = new Queue<byte>();
        private FileStream _port;
        private bool _eventPending, _eventRunning;

        public SerialPortStream(string port, int baud, int data, Parity parity, StopBits stopbits)
        {
            PortName = port;
            BaudRate = baud;
            DataBits = data;
            Parity = parity;
            StopBits = stopbits;
        }

        public event SerialDataReceivedEventHandler DataReceived;

        public string PortName { get; set; }
        public int BaudRate { get; }
        public int DataBits { get; }
        public Parity Parity { get; }
        public StopBits StopBits { get; }
        public Handshake Handshake { get; set; }
        public override int ReadTimeout { get; set; } = Timeout.Infinite;
        public string NewLine { get; set; } = "\n";

        public bool IsOpen => _port != null;
        public override bool CanRead => IsOpen;
        public override bool CanWrite => IsOpen;
        public override bool CanSeek => false;

        public int BytesToRead
        {
            get { lock (_received) return _received.Count; }
        }

        // One reader a port path for the life of the process: a thread blocked in read() on a
        // closed file would take the next bytes, so the file stays open and what arrives goes to
        // the stream that has the port open, or is dropped while none has.
        private static readonly Dictionary<string, FileStream> Files = new Dictionary<string, FileStream>();
        private static readonly Dictionary<string, SerialPortStream> Owners = new Dictionary<string, SerialPortStream>();

        public void Open()
        {
            if (IsOpen)
                throw new InvalidOperationException("Serial port already opened");
            lock (Files)
            {
                if (Owners.ContainsKey(PortName))
                    throw new UnauthorizedAccessException("Access to the port '" + PortName + "' is denied.");
                if (!Files.TryGetValue(PortName, out var file))
                {
                    file = new FileStream(PortName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
                    Files[PortName] = file;
                    new Thread(() => ReadLoop(PortName, file)) { IsBackground = true }.Start();
                }
                _port = file;
                Owners[PortName] = this;
            }
        }

        private static void ReadLoop(string path, FileStream file)
        {
            var buffer = new byte[4096];
            while (true)
            {
                int n;
                try { n = file.Read(buffer, 0, buffer.Length); }
                catch (Exception) { n = 0; }
                if (n <= 0)
                {
                    lock (Files)
                    {
                        Files.Remove(path);
                        if (Owners.TryGetValue(path, out var last))
                            last._port = null;
                        Owners.Remove(path);
                    }
                    return;
                }
                SerialPortStream owner;
                lock (Files)
                    Owners.TryGetValue(path, out owner);
                owner?.Receive(buffer, n);
            }
        }

        private void Receive(byte[] buffer, int n)
        {
            lock (_received)
            {
                for (int i = 0; i < n; i++)
                    _received.Enqueue(buffer[i]);
                Monitor.PulseAll(_received);
                _eventPending = true;
                if (_eventRunning)
                    return;
                _eventRunning = true;
            }
            new Thread(RaiseEvents) { IsBackground = true }.Start();
        }

        // The event thread: raises DataReceived until no bytes arrived since the last one.
        private void RaiseEvents()
        {
            while (true)
            {
                lock (_received)
                {
                    if (!_eventPending)
                    {
                        _eventRunning = false;
                        return;
                    }
                    _eventPending = false;
                }
                try { DataReceived?.Invoke(this, new SerialDataReceivedEventArgs(SerialData.Chars)); }
                catch (Exception) { }
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            lock (_received)
            {
                if (!WaitFor(() => _received.Count > 0))
                    throw new TimeoutException();
                int n = 0;
                while (n < count && _received.Count > 0)
                    buffer[offset + n++] = _received.Dequeue();
                return n;
            }
        }

        public string ReadLine()
        {
            var line = new List<byte>();
            lock (_received)
            {
                while (true)
                {
                    if (!WaitFor(() => _received.Count > 0))
                        throw new TimeoutException();
                    line.Add(_received.Dequeue());
                    var text = Encoding.ASCII.GetString(line.ToArray());
                    if (text.EndsWith(NewLine, StringComparison.Ordinal))
                        return text.Substring(0, text.Length - NewLine.Length);
                }
            }
        }

        // Called with _received locked; false when ReadTimeout passes first.
        private bool WaitFor(Func<bool> ready)
        {
            var deadline = ReadTimeout < 0 ? DateTime.MaxValue : DateTime.UtcNow.AddMilliseconds(ReadTimeout);
            while (!ready())
            {
                var left = deadline == DateTime.MaxValue ? 1000 : (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
                if (left <= 0 || !IsOpen)
                    return false;
                Monitor.Wait(_received, Math.Min(left, 1000));
            }
            return true;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (!IsOpen)
                throw new InvalidOperationException("Serial port not opened");
            _port.Write(buffer, offset, count);
            _port.Flush();
        }

        public void Write(char[] buffer, int offset, int count)
        {
            var bytes = Encoding.ASCII.GetBytes(buffer, offset, count);
            Write(bytes, 0, bytes.Length);
        }

        public override void Close()
        {
            lock (Files)
            {
                if (_port != null && Owners.TryGetValue(PortName, out var owner) && owner == this)
                    Owners.Remove(PortName);
                _port = null;
            }
            lock (_received)
            {
                _received.Clear();
                Monitor.PulseAll(_received);
            }
            base.Close();
        }

        public override void Flush() => _port?.Flush();
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
