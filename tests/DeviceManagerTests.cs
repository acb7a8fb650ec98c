using System;
using System.Linq;
using System.Threading;
using TormeTor.Managers;
using TormeTor.Models;
using Xunit;

namespace Tests
{
    [Collection("WMI")]
    public class DeviceManagerTests
    {
        private static T WaitFor<T>(Func<T> get, int ms = 8000) where T : class
        {
            for (int i = 0; i < ms / 100 && get() == null; i++)
                Thread.Sleep(100);
            return get();
        }

        [Fact]
        public void TestAdapterMgr_lists_inserts_and_removes_test_adapters()
        {
            using (var table = new DeviceTable())
            {
                var first = table.Dir + "/COM5";
                var second = table.Dir + "/COM6";
                table.Add(DeviceTable.UsbSerial(first, "PID_0306") + DeviceTable.UsbSerial(table.Dir + "/COM9", "PID_0307"));
                var mgr = new TestAdapterMgr();
                Assert.Equal(new[] { first }, mgr.TestAdapterDevices.Select(d => d.ComPortName));

                TestAdapterDevice inserted = null;
                var removed = false;
                mgr.TestAdapterInserted += d => inserted = d;
                mgr.TestAdapterRemoved += () => removed = true;
                table.Add(DeviceTable.UsbSerial(second, "PID_0306"));
                Assert.Equal(second, WaitFor(() => inserted)?.ComPortName);

                table.Remove(DeviceTable.UsbSerial(first, "PID_0306"));
                WaitFor(() => removed ? "" : null);
                Assert.True(removed);
                Assert.DoesNotContain(mgr.TestAdapterDevices, d => d.ComPortName == first);
            }
        }
    }
}
