/*
 * Runs device classes over a Pty listed in the WMI device table, and checks message encoders and
 * decoders on their own. A device test adds one USB serial line for the Pty, takes the single
 * device its manager lists, opens it, writes raw bytes in and checks the decoded messages, then
 * reads back what the device wrote. The codec tests build a message, then either decode its
 * CommandBuffer again or compare it with fixed bytes, and flip single bytes to see CRCError set.
 * One test runs the firmware loader program and checks where its output lines go.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TormeTor;
using TormeTor.Managers;
using TormeTor.Messages;
using TormeTor.Messages.MKL_Messages.Fill_Event_Messages;
using TormeTor.Messages.MKL_Messages.Fill_Messages;
using TormeTor.Messages.TAM_Messages;
using TormeTor.Messages.TTL;
using TormeTor.Messages.ZenleVo_Messages;
using TormeTor.Models;
using Xunit;

namespace Tests
{
    [Collection("WMI")]
    public class CodecTests
    {
        [Fact]
        public void MonitorDevice_decodes_time_stamped_traffic_and_sends_commands()
        {
            using (var table = new DeviceTable())
            using (var pty = new Pty(table.Dir, "mon"))
            {
                // PID_0307 is the id MonitorMgr_tracks_monitors uses too; Single fails unless the
                // manager lists exactly this one port.
                table.Add(DeviceTable.UsbSerial(pty.Port, "PID_0307"));
                var device = new MonitorMgr().MonitorDevices.Single();
                var received = new List<CommandMsg>();
                var done = new ManualResetEventSlim();
                device.CmdMessageReceived += m => { received.Add(m); done.Set(); };
                device.OpenCommunications();

                // Time stamp EE E0 .. AA 55 (absolute time in bytes 3..10, byte 11 = 1 from the host), then the frame.
                var stamp = new byte[] { 0xEE, 0xE0, 0, 0, 0, 0, 0, 0, 0, 0x0F, 0x42, 1, 0xAA, 0x55 };
                // A lone 0x33 comes before the stamp, so the decoder must get past it; the stamp's
                // time bytes 00 00 00 00 00 00 0F 42, read most significant first, give 0x0F42 =
                // 3906, and the frame routed 0x20 with command 0x70 carries payload 1 2 3.
                pty.Write(new byte[] { 0x33 }.Concat(stamp).Concat(TestAdapterDeviceTests.Frame(0x20, 0x70, 1, 2, 3)).ToArray());
                Assert.True(done.Wait(3000));
                var msg = Assert.IsType<GetTimeOfDayMsg>(received.Single());
                Assert.Equal("Host", msg.Source);
                Assert.Equal("Crypto", msg.Destination);
                Assert.Equal(0x0F42UL, msg.AbsoluteTime);
                Assert.False(msg.CRCError);

                // Only the first CommandSize bytes of CommandBuffer are compared with what the Pty
                // receives, so the buffer may be longer than the frame sent.
                var get = new CommandMsg(0) { Name = "Get Time of Day", CommandValue = 0x60, CommandRouting = 0x20, CommandData = string.Empty };
                device.SendCommand(get);
                Assert.Equal(get.CommandBuffer.Take(get.CommandSize), pty.Read(get.CommandSize));
            }
        }

        [Fact]
        public void PSOCDevice_decodes_kiv_status_and_resyncs_on_bad_ids()
        {
            using (var table = new DeviceTable())
            using (var pty = new Pty(table.Dir, "psoc"))
            {
                table.Add(DeviceTable.UsbSerial(pty.Port, "PID_0305"));
                var device = new PSOCMgr().PSOCDevices.Single();
                var received = new List<KivStatusMsg>();
                device.StatusMessageReceived += m => received.Add(m);
                device.OpenCommunications();

                // A stray 0x00, then two six-byte messages each starting 0x7E: id 0x10 with
                // payload low byte 0x34 and high byte 0x12, and id 0x13 with 00 01, which must
                // still arrive as a status whose alert reads Invalid Message.
                pty.Write(new byte[] { 0x00, 0x7E, 0x10, 0x02, 0x00, 0x34, 0x12, 0x7E, 0x13, 0x02, 0x00, 0x00, 0x01 });
                // There is no wait handle here, so the list is polled every 100 ms for up to 30
                // rounds, about 3 s, until both messages are in.
                for (int i = 0; i < 30 && received.Count < 2; i++)
                    Thread.Sleep(100);
                Assert.Equal(2, received.Count);
                var status = received[0];
                Assert.Equal(0x10, status.MessageId);
                Assert.Equal(0x34, status.PayloadLsb);
                Assert.Equal(0x12, status.PayloadMsb);
                Assert.Equal("Invalid Message", received[1].AlertIdAsString);
            }
        }

        [Fact]
        public void ZenleVoDevice_sends_commands_and_date_time()
        {
            using (var table = new DeviceTable())
            using (var pty = new Pty(table.Dir, "zv"))
            {
                table.Add(DeviceTable.UsbSerial(pty.Port, "PID_0400", "ZenleVo COM Port"));
                var device = new ZenleVoMgr().InitializedDevices.Single();
                device.OpenCommunications();

                var mode = new ModeMsg(ZenleVoMessageHelper.ZenleVoMode.Ds101);
                device.SendCommand(mode);
                Assert.Equal(mode.CommandData, System.Text.Encoding.ASCII.GetString(pty.Read(mode.CommandData.Length)));

                var time = new DateTime(2026, 12, 18, 10, 30, 15, 250);
                device.SendDateTime(time);
                // SendDateTime writes 13 bytes, which the TAM SetTimeOfDayMsg must parse back with
                // a good CRC to the same DateTime, milliseconds included.
                var frame = pty.Read(13);
                var sent = new TormeTor.Messages.TAM_Messages.SetTimeOfDayMsg(frame);
                Assert.False(sent.CRCError);
                Assert.Equal(time, sent.Datetime);
            }
            // Each colour value becomes its own command after AT\0332 and a channel digit 0, 1 or
            // 2, written as two hex digits: 255 gives FF, 0 gives 00, 16 gives 10; in this
            // verbatim string each command ends in a backslash and r, not a carriage return.
            Assert.Equal(@"AT\03320FF\rAT\0332100\rAT\0332210\r", ZenleVoMessageHelper.LedColorCommand(255, 0, 16));
            Assert.EndsWith(@"\r", ZenleVoMessageHelper.Ds101GetCts);
        }

        [Fact]
        public async Task ZenleVoLoader_runs_load_and_passes_its_lines_on()
        {
            IUPhilLoader loader = new ZenleVoLoader();
            var messages = new List<string>();
            var errors = new List<string>();
            loader.CommunicationMessageReceived += m => messages.Add(m);
            loader.CommunicationErrorReceived += m => errors.Add(m);
            // The load program under stubs returns 0 only when given -firmware, so this checks the
            // argument; the next asserts check that stdout feeds CommunicationMessageReceived and
            // stderr CommunicationErrorReceived.
            Assert.Equal(0, await loader.LoadZenleVoFirmwareAsync());
            // The lines are checked after a 300 ms pause, as they may reach the handlers after the
            // awaited result.
            Thread.Sleep(300);
            Assert.Equal(new[] { "firmware loaded" }, messages);
            Assert.Equal(new[] { "no ZenleVo answered the stand-in" }, errors);
        }

        [Fact]
        public void CommandMsg_copy_keeps_its_frame_and_crc_errors_are_flagged()
        {
            var original = new SetPowerZeroizePulseMsg(40);
            var copy = new CommandMsg(original);
            Assert.Equal(original.CommandBuffer.Take(original.CommandSize), copy.CommandBuffer.Take(copy.CommandSize));

            var frame = TestAdapterDeviceTests.Frame(0x20, 0x70, 1, 2);
            // Inverting byte 3, inside the frame before its checksum, must set CRCError; a bare
            // four-byte buffer sets it too instead of throwing.
            frame[3] ^= 0xFF;
            Assert.True(new CommandMsg(frame).CRCError);
            Assert.True(new CommandMsg(new byte[] { 0x20, 0x70, 9, 1 }).CRCError);

            // Spaces around the hex bytes add no payload; no data at all is an empty payload.
            var spaced = new CommandMsg(2) { CommandRouting = 0x20, CommandValue = 0x70, CommandData = "01  02 " };
            Assert.Equal(TestAdapterDeviceTests.Frame(0x20, 0x70, 1, 2), spaced.CommandBuffer.Take(spaced.CommandSize));
            Assert.Equal(5, new CommandMsg(0) { CommandValue = 0x70, CommandData = null }.CommandSize);
        }

        [Fact]
        public void Mkl_fill_messages_build_and_decode_with_their_crc()
        {
            // An MKLMgr is built only for its side effect, which the MKL manager test shows sets
            // up the fill messages.
            new MKLMgr();
            Assert.Equal(new byte[] { 0x7E, 0, 0, 0x34, 0, 1, 0, 0 }, new FillSetWakeupMsg(0).CommandBuffer.Take(8));
            var request = new FillSetBaudMsg(9600);
            var echoed = new MessageBase(request.CommandBuffer);
            Assert.False(echoed.CRCError);
            Assert.Equal(request.CommandValue, echoed.CommandValue);

            // A device's "baud is" event, built as the device sends it.
            var baudIs = new MessageBase { CommandValue = TormeTor.Messages.MKL_Messages.MklMessages.JAPPID_BAUD_IS, CommandData = "00 00 25 80" };
            var decoded = new FillEventBaudIsMsg(baudIs.CommandBuffer);
            Assert.False(decoded.CRCError);
            // The data 00 00 25 80, read most significant first, is 0x2580 = 9600.
            Assert.Equal(9600u, decoded.BaudRate);

            var corrupt = baudIs.CommandBuffer;
            // The last byte lies in the trailing checksum, and Length - 5 is the last byte before
            // a four-byte CRC-32 like the transfer request's below, so damage to checksum and to
            // data must both be caught.
            corrupt[corrupt.Length - 1] ^= 0x01;
            Assert.True(new FillEventBaudIsMsg(corrupt).CRCError);
            corrupt = baudIs.CommandBuffer;
            corrupt[corrupt.Length - 5] ^= 0x01;
            Assert.True(new FillEventBaudIsMsg(corrupt).CRCError);

            // The CRC-32 covers every byte before it.
            var transfer = new FillTransferRequestMsg(new byte[] { 1, 2, 3 }).CommandBuffer;
            // The data bytes 1, 2, 3 go out reversed as 3, 2, 1.
            Assert.Equal(new byte[] { 0x7E, 0, 0, 0x67, 0, 4, 0, 3, 3, 2, 1 }, transfer.Take(11));
            // Comparing with Skip(11) also fixes the buffer at 15 bytes, with the CRC in the
            // little-endian order Crc32.Hash returns.
            Assert.Equal(System.IO.Hashing.Crc32.Hash(transfer.Take(11).ToArray()), transfer.Skip(11));
        }

        [Fact]
        public void Tam_requests_go_out_as_the_other_side_reads_them()
        {
            var request = new PGInterrogationEncryptRequestMsg(5, 0x1234);
            var decoded = new PGInterrogationEncryptRequestMsg(request.CommandBuffer);
            Assert.False(decoded.CRCError);
            Assert.Equal(5, decoded.Format);
            Assert.Equal(0x1234, decoded.CVI);

            Assert.Equal(new byte[] { 0xEE, 0xEA, 0x00, 0x9F, 0xCB }, new GetFirmwareVersionRequestMsg().CommandBuffer.Take(5));
        }

        [Fact]
        public void Ttl_messages_build_and_decode_with_their_crc()
        {
            var addresses = new SetEcuDs101BusAddressesMsg();
            addresses.AddEcuBusAddress(1, 16);
            addresses.AddEcuBusAddress(2, 200);
            // Here the address added for ECU 1 lands at index 4 and the one for ECU 2 at index 5.
            Assert.Equal(new byte[] { 16, 200 }, addresses.CommandBuffer.Skip(4).Take(2));

            var mission = new SetMissionDataMsg { MissionDataField1 = 0x0102, MissionDataTransmissionEnable = true };
            // MissionDataField1 0x0102 goes out most significant byte first as 01 02 at indexes 4
            // and 5, and the transmission enable flag as 1 at index 10.
            Assert.Equal(new byte[] { 0x7E, 2, 0, 7, 1, 2, 0, 0, 0, 0, 1 }, mission.CommandBuffer.Take(11));

            var response = new SetShipModeResponse(new SetShipModeMsg().CommandBuffer);
            Assert.False(response.CRCError);
            var corrupt = new SetShipModeMsg().CommandBuffer;
            corrupt[4] ^= 0xFF;
            Assert.True(new SetShipModeResponse(corrupt).CRCError);
            corrupt[1] = 0x55;   // a command byte no table knows
            Assert.True(new SetShipModeResponse(corrupt).CRCError);
        }
    }
}
