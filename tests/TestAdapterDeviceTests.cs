/*
 * Checks TestAdapterDevice over a pseudo-terminal. The device must decode status frames that
 * arrive after noise and in pieces. Every known command must reach the wire exactly as its
 * CommandBuffer holds it. Frame builds device-side frames, and each sent command's CRC is checked
 * by parsing it back with CommandMsg.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TormeTor;
using TormeTor.Managers;
using TormeTor.Messages;
using TormeTor.Messages.TAM_Messages;
using TormeTor.Models;
using Xunit;

namespace Tests
{
    [Collection("WMI")]
    public class TestAdapterDeviceTests
    {
        // A frame as the device sends it: routing, command, length, payload, CRC-16/X-25 low byte first.
        public static byte[] Frame(byte routing, byte command, params byte[] payload)
        {
            // The length byte holds the payload length modulo 256; an 18-byte payload gives a
            // 23-byte frame of three header bytes, 18 payload bytes and two CRC bytes.
            var body = new List<byte> { routing, command, (byte)payload.Length };
            body.AddRange(payload);
            ushort crc = 0xFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1);
            }
            crc ^= 0xFFFF;
            body.Add((byte)crc);
            body.Add((byte)(crc >> 8));
            return body.ToArray();
        }

        [Fact]
        public void TestAdapterDevice_decodes_status_frames_and_sends_commands()
        {
            using (var table = new DeviceTable())
            using (var pty = new Pty(table.Dir, "ta"))
            {
                table.Add(DeviceTable.UsbSerial(pty.Port, "PID_0306"));
                var device = new TestAdapterMgr().TestAdapterDevices.Single();
                var received = new List<TestAdapterStatusMsg>();
                var two = new ManualResetEventSlim();
                device.TAMessageReceived += m => { received.Add(m); if (received.Count == 2) two.Set(); };
                device.OpenCommunications();

                var status = new byte[18];
                status[0] = 0x80;   // alarm
                status[3] = 0x20;   // KIV power
                status[16] = 7;     // mode
                var frame = Frame(0xEE, 0xE1, status);
                // Noise before a frame, and a frame split across writes.
                pty.Write(new byte[] { 0x01, 0xEE, 0x02 }.Concat(frame.Take(10)).ToArray());
                Thread.Sleep(100);
                // The remainder plus a second whole frame must yield exactly two messages.
                pty.Write(frame.Skip(10).Concat(frame).ToArray());
                Assert.True(two.Wait(3000));
                Assert.All(received, m => Assert.False(m.CRCError));
                Assert.True(received[0].Alarm);
                Assert.True(received[0].KIVPower);
                Assert.False(received[0].TransponderPower);
                Assert.Equal(7, received[0].TestAdapterMode);

                var commands = new List<CommandMsg>(TestAdapterCommands.TACommands)
                {
                    new TestAdapterSetOutputsMsg(), new SetPowerZeroizePulseMsg(40), new SetPowerUpWithZeroizePulse(),
                    new SetGoNoGoLoopMsg(3, 10, 20), new SetTimestampMsg { MicrosecondsSinceMidnight = 123456789 }, new GetFirmwareVersionRequestMsg(), new SendManualMsg()
                };
                foreach (var command in commands)
                {
                    device.SendCommand(command);
                    var sent = pty.Read(command.CommandSize);
                    // Only the first CommandSize bytes of the buffer are compared, since that is
                    // all Read collects.
                    Assert.Equal(command.CommandBuffer.Take(command.CommandSize), sent);
                    var echoed = new CommandMsg(sent);
                    Assert.Equal(command.CommandValue, echoed.CommandValue);
                    // Only a command named User Defined Message may fail the CRC check when parsed
                    // back.
                    Assert.False(echoed.CRCError && command.Name != "User Defined Message", command.Name);
                }
                // The manual message carries its fixed CRC.
                Assert.Equal(new byte[] { 0x20, 0xF0, 0x00, 0x57, 0x04 }, new SendManualMsg().CommandBuffer.Take(5));
                Assert.Equal(0xEE, Globals.KIVTestAdapterInfoRequest.CommandBuffer[0]);
                Assert.False(new CommandMsg(Globals.KIVTestAdapterInfoRequest.CommandBuffer.Take(5).ToArray()).CRCError);

                // Assert.Throws matches the exact type, so sending two data bytes on a command
                // built with 0 must throw System.Exception itself, not a subclass.
                Assert.Throws<System.Exception>(() => device.SendCommand(new CommandMsg(0) { Name = "Too long", CommandData = "01 02" }));
                device.CloseCommunications();

                // A port that can't be opened says so; a name set after construction is the one opened.
                var renamed = new TestAdapterDevice(pty.Port + ".none");
                // The port path with .none appended does not exist, so opening it must throw.
                Assert.ThrowsAny<System.Exception>(() => renamed.OpenCommunications());
                renamed.ComPortName = pty.Port;
                renamed.OpenCommunications();
                renamed.SendCommand(new GetFirmwareVersionRequestMsg());
                Assert.Equal(new byte[] { 0xEE, 0xEA, 0x00, 0x9F, 0xCB }, pty.Read(5));
                renamed.CloseCommunications();
            }
        }
    }
}
