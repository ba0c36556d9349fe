/*
 * Checks that a Settings value written through one instance is read back through another, and that
 * FixPorts.FixSerialPorts empties the stored default serial port only when no port of that name
 * exists.
 */
using System;
using System.IO.Ports;
using Synobex.Comms;
using Xunit;

namespace Synobex.Tests
{
    public class CommsTests
    {
        [Fact]
        public void SettingsKeepAValueAcrossInstances()
        {
            new Settings().SetSetting("Test_Value", "a=b");
            Assert.Equal("a=b", new Settings().GetSetting("Test_Value"));
            // A key that was never written reads as null, not as an empty string.
            Assert.Null(new Settings().GetSetting("Never_Set"));
        }

        [Fact]
        public void FixSerialPortsForgetsOnlyAGoneDefaultPort()
        {
            Settings settings = new Settings();
            settings.SetSetting("Default_Com_Port", "/dev/ttyUSB99-gone");
            FixPorts.FixSerialPorts();
            Assert.Equal("", settings.GetSetting("Default_Com_Port"));

            // Needs at least one serial port on the machine, or the [0] index throws.
            string existing = SerialPort.GetPortNames()[0];
            settings.SetSetting("Default_Com_Port", existing);
            FixPorts.FixSerialPorts();
            Assert.Equal(existing, settings.GetSetting("Default_Com_Port"));
        }
    }
}
