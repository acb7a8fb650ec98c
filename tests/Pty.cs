/*
 * Provides the two fakes that the serial tests share. Pty runs socat to link a pair of
 * pseudo-terminals, so the library opens one end while the test reads and writes the other.
 * DeviceTable writes a device list file and exports its path in WMI_DEVICES for the library to
 * read. A test creates the table first, puts the pty links in its folder, then appends rows that
 * name those links.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Tests
{
    // A serial device played on a pty pair from socat: the library opens Port, the test plays the
    // device on Peer.
    public sealed class Pty : IDisposable
    {
        private readonly Process _socat;

        public Pty(string dir, string name)
        {
            Port = Path.Combine(dir, name);
            var peer = Port + ".peer";
            _socat = Process.Start(new ProcessStartInfo("socat",
                $"pty,raw,echo=0,link={Port} pty,raw,echo=0,link={peer}") { UseShellExecute = false });
            // Waits at most 100 times 50 ms, five seconds, for socat to create both links; if they
            // never appear, opening the peer below throws.
            for (int i = 0; i < 100 && !(File.Exists(Port) && File.Exists(peer)); i++)
                Thread.Sleep(50);
            // A buffer size of 1 leaves the stream unbuffered, so each Write reaches the device at
            // once.
            Peer = new FileStream(peer, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
        }

        public string Port { get; }
        public FileStream Peer { get; }

        public void Write(byte[] bytes)
        {
            Peer.Write(bytes, 0, bytes.Length);
            Peer.Flush();
        }

        public void Write(string text) => Write(System.Text.Encoding.ASCII.GetBytes(text));

        // Reads what the library wrote, waiting up to two seconds for count bytes.
        public byte[] Read(int count)
        {
            var buffer = new byte[count];
            var task = Peer.ReadAsync(buffer, 0, count);
            int got = 0;
            // Stops when count bytes have arrived, when a wait passes two seconds, or when a read
            // returns 0; asking for 5 bytes when only 3 arrive returns those 3 after the timeout.
            while (got < count && task.Wait(2000) && task.Result > 0)
            {
                got += task.Result;
                if (got < count)
                    task = Peer.ReadAsync(buffer, got, count - got);
            }
            Array.Resize(ref buffer, got);
            return buffer;
        }

        public void Dispose()
        {
            Peer.Dispose();
            // Kill throws InvalidOperationException once socat has already exited, and that case
            // is ignored.
            try { _socat.Kill(); } catch (InvalidOperationException) { }
            _socat.Dispose();
        }
    }

    // A WMI device table in a fresh folder, pointed at by WMI_DEVICES.
    public sealed class DeviceTable : IDisposable
    {
        public DeviceTable()
        {
            Dir = Path.Combine(Path.GetTempPath(), "wmi" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(Dir);
            File = Path.Combine(Dir, "devices.txt");
            System.IO.File.WriteAllText(File, "");
            // The variable is process-wide, which is why the tests that use it share the WMI
            // collection.
            Environment.SetEnvironmentVariable("WMI_DEVICES", File);
        }

        public string Dir { get; }
        public string File { get; }

        // A USB serial device: its Plug and Play entity and its serial port.
        public static string UsbSerial(string port, string pid, string description = "USB Serial Device") =>
            $"Win32_PnPEntity|Name={description} ({port})|Description={description}|Caption={description} ({port})|Manufacturer=Microsoft|PNPDeviceID=USB\\VID_08A9&{pid}\\1|DeviceID=USB\\VID_08A9&{pid}\\1|Status=OK\n" +
            $"Win32_SerialPort|DeviceID={port}|Name={description} ({port})|Caption={description} ({port})|PNPDeviceID=USB\\VID_08A9&{pid}\\1\n";

        public void Add(string lines) => System.IO.File.AppendAllText(File, lines);

        /// <summary>
        /// Removes every exact occurrence of the given text, so it undoes Add only when passed the
        /// same string.
        /// </summary>
        public void Remove(string lines) =>
            System.IO.File.WriteAllText(File, System.IO.File.ReadAllText(File).Replace(lines, ""));

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WMI_DEVICES", null);
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
