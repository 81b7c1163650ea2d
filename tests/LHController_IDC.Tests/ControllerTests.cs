/*
 * Checks the result codes of the controller wrapper and the state the driver keeps between calls.
 * xUnit creates a new ControllerTests for every test, so the constructor opens a fresh Ethernet
 * connection and Dispose closes it. Where a test destroys the connection itself, Dispose's second
 * destroy returns an error code that is ignored. Most tests set a value, read it back, and then
 * check that an out-of-range argument is refused with a specific code. Across these tests, the
 * reported temperature is 25 plus the number of channels switched on.
 */
using System;
using System.Text;
using Xunit;
using static LHController_IDC_CS.LHController_IDC;

namespace LHController_IDC_CS.Tests
{
    /// <summary>
    /// Each test gets a controller opened over Ethernet on this machine; the driver is the
    /// stand-in built from stubs/.
    /// </summary>
    public class ControllerTests : IDisposable
    {
        /// <summary>
        /// A new field per test instance, so no test sees channel state left by another test's
        /// connection.
        /// </summary>
        private readonly LHController_IDC controller = new LHController_IDC();

        public ControllerTests()
        {
            // If the connection to port 8000 fails, every test fails here, before its body runs.
            Assert.Equal(LH_SUCCEED, controller.CreateEtheConnectionByIP("127.0.0.1", 8000));
        }

        public void Dispose()
        {
            controller.DestroyEtheConnection();
        }

        /// <summary>
        /// Asserts the read succeeded, so a failed call fails the test instead of returning the
        /// initial 0.
        /// </summary>
        private int Temperature()
        {
            int temperature = 0;
            Assert.Equal(LH_SUCCEED, controller.Redtemperature(ref temperature));
            return temperature;
        }

        [Fact]
        public void EthernetConnectAndDisconnect()
        {
            // A successful connect leaves a nonzero handle.
            Assert.NotEqual(0, controller.ControllerHandle);
            LHController_IDC other = new LHController_IDC();
            // Port 0 and an octet of 256 are both refused with the same connect error.
            Assert.Equal(LH_ERR_CREATEETHECON_FAILED, other.CreateEtheConnectionByIP("127.0.0.1", 0));
            Assert.Equal(LH_ERR_CREATEETHECON_FAILED, other.CreateEtheConnectionByIP("127.0.0.256", 8000));
            Assert.Equal(LH_SUCCEED, controller.DestroyEtheConnection());
            // The second destroy returns LH_ERR_INVALIDHANDLE, which shows the first one cleared
            // the handle.
            Assert.Equal(LH_ERR_INVALIDHANDLE, controller.DestroyEtheConnection());
        }

        [Fact]
        public void SerialOpenAndRelease()
        {
            LHController_IDC serial = new LHController_IDC();
            // 4800 is refused and 115200 accepted, and the baud rate read back through the serial
            // handle is the one that was opened.
            Assert.Equal(LH_ERR_INITSERIAL_FAILED, serial.InitSerialPort("COM1", 4800));
            Assert.Equal(LH_SUCCEED, serial.InitSerialPort("COM1", 115200));
            int baudrate = 0;
            Assert.Equal(LH_SUCCEED, serial.ReadComBaudrate(ref baudrate));
            Assert.Equal(115200, baudrate);
            // Serial and Ethernet handles are not interchangeable: each close call refuses the
            // other kind with LH_ERR_INVALIDHANDLE.
            Assert.Equal(LH_ERR_INVALIDHANDLE, serial.DestroyEtheConnection());
            Assert.Equal(LH_ERR_INVALIDHANDLE, controller.ReleaseSerialPort());
            Assert.Equal(LH_SUCCEED, serial.ReleaseSerialPort());
        }

        [Fact]
        public void DriveMode()
        {
            int mode = -1;
            Assert.Equal(LH_SUCCEED, controller.CurrentConstantVoltageMode(2, 0));
            Assert.Equal(LH_SUCCEED, controller.ReadConstantVoltageMode(2, ref mode));
            Assert.Equal(0, mode);
            // Modes 0 and 1 are accepted and 2 is refused.
            Assert.Equal(LH_ERR_PARAMETERERROR, controller.CurrentConstantVoltageMode(2, 2));
        }

        [Fact]
        public void OutputCurrent()
        {
            int current = 0;
            // Setting a current without the ON variant leaves the channel off, so the temperature
            // stays at 25. The two ON calls that follow switch on channels 2 and 3, giving 25 + 2
            // = 27.
            Assert.Equal(LH_SUCCEED, controller.SetTheOutputCurrent(1, 500));
            Assert.Equal(25, Temperature());
            Assert.Equal(LH_SUCCEED, controller.SetTheOutputCurrentON(2, 600));
            Assert.Equal(LH_SUCCEED, controller.CurrentON(3, 65535));
            Assert.Equal(27, Temperature());
            Assert.Equal(LH_SUCCEED, controller.ReadCurrent(1, ref current));
            Assert.Equal(500, current);
            Assert.Equal(LH_SUCCEED, controller.ReadCurrent(3, ref current));
            Assert.Equal(65535, current);
            // 65535 is the largest current accepted. The refused 65536 leaves channel 1 at its
            // earlier 500, as the read-back shows.
            Assert.Equal(LH_ERR_CURRENTCROSSED, controller.SetTheOutputCurrent(1, 65536));
            Assert.Equal(LH_SUCCEED, controller.ReadCurrent(1, ref current));
            Assert.Equal(500, current);
        }

        [Fact]
        public void OutputVoltage()
        {
            int voltage = 0;
            Assert.Equal(LH_SUCCEED, controller.SetOutputVoltage(1, 12000));
            // Only the ON call switches a channel on, so the temperature is 25 + 1 = 26.
            Assert.Equal(LH_SUCCEED, controller.SetOutputVoltageON(2, 24000));
            Assert.Equal(26, Temperature());
            Assert.Equal(LH_SUCCEED, controller.ReadOutputVoltage(1, ref voltage));
            Assert.Equal(12000, voltage);
            Assert.Equal(LH_ERR_VOLTAGECRISSED, controller.SetOutputVoltage(1, -1));
        }

        [Fact]
        public void PwmGrade()
        {
            int pwmgrade = 0;
            Assert.Equal(LH_SUCCEED, controller.SetOutputVoltagePWMgrade(1, 128));
            Assert.Equal(LH_SUCCEED, controller.SetOutputVoltagePWMgradeON(2, 255));
            // Both ON calls switch a channel on, including one at grade 0, so the temperature is
            // 27. Grade 256 is then refused, so 255 is the largest grade accepted.
            Assert.Equal(LH_SUCCEED, controller.OutputVoltagePWMgradeON(3, 0));
            Assert.Equal(27, Temperature());
            Assert.Equal(LH_SUCCEED, controller.ReadOutputVoltagePWMgrade(1, ref pwmgrade));
            Assert.Equal(128, pwmgrade);
            Assert.Equal(LH_ERR_BRIGHTESSVALUE_FAILED, controller.SetOutputVoltagePWMgrade(1, 256));
        }

        [Fact]
        public void SwitchingChannels()
        {
            Assert.Equal(LH_SUCCEED, controller.TurnonChannel(4));
            Assert.Equal(26, Temperature());
            // The string holds one character per channel. "1110" leaves three channels on (25 + 3
            // = 28), so channel 4, switched on just before, is now off.
            Assert.Equal(LH_SUCCEED, controller.TurnoffTurnonChannel(new StringBuilder("1110")));
            Assert.Equal(28, Temperature());
            Assert.Equal(LH_SUCCEED, controller.TurnoffChannel(2));
            Assert.Equal(27, Temperature());
            // An empty string gives LH_ERR_CHINDEX_LACK. A short string or a character other than
            // 0 or 1 gives LH_ERR_PARAMETERERROR, and the final temperature check shows none of
            // these refused calls changed any channel.
            Assert.Equal(LH_ERR_CHINDEX_LACK, controller.TurnoffTurnonChannel(new StringBuilder()));
            Assert.Equal(LH_ERR_PARAMETERERROR, controller.TurnoffTurnonChannel(new StringBuilder("11")));
            Assert.Equal(LH_ERR_PARAMETERERROR, controller.TurnoffTurnonChannel(new StringBuilder("1x10")));
            Assert.Equal(27, Temperature());
        }

        [Fact]
        public void StrobeTriggersAndTriggerWidth()
        {
            int triggerWidth = 0;
            Assert.Equal(LH_SUCCEED, controller.SetTriggerWidth(3, 500));
            Assert.Equal(LH_SUCCEED, controller.ReadTriggerWidth(3, ref triggerWidth));
            Assert.Equal(500, triggerWidth);
            // A width of 0 is refused. TimeTrobeTrigger also returns LH_ERR_TRIGGRRWIDTH, so its
            // second argument accepts values up to 65535.
            Assert.Equal(LH_ERR_TRIGGRRWIDTH, controller.SetTriggerWidth(3, 0));
            Assert.Equal(LH_SUCCEED, controller.AStrobeTrigger(3));
            Assert.Equal(LH_SUCCEED, controller.ManyStrobeTrigger(new StringBuilder("0110")));
            Assert.Equal(LH_ERR_CHINDEX_LACK, controller.ManyStrobeTrigger(new StringBuilder()));
            Assert.Equal(LH_SUCCEED, controller.TimeTrobeTrigger(1, 65535));
            Assert.Equal(LH_ERR_TRIGGRRWIDTH, controller.TimeTrobeTrigger(1, 65536));
        }

        [Fact]
        public void DefaultOutput()
        {
            int channelDefault = 0;
            Assert.Equal(LH_SUCCEED, controller.SetDefaultOutput(2, 1));
            Assert.Equal(LH_SUCCEED, controller.ReadDefaultOutput(2, ref channelDefault));
            Assert.Equal(1, channelDefault);
            // The default output accepts 1 and refuses 2 with its own LH_ERR_DEFAULT code.
            Assert.Equal(LH_ERR_DEFAULT, controller.SetDefaultOutput(2, 2));
        }

        [Fact]
        public void ExternalIOModes()
        {
            int inputMode = 0;
            int outputMode = 0;
            Assert.Equal(LH_SUCCEED, controller.SedExternalInputIOmode(1, 1));
            Assert.Equal(LH_SUCCEED, controller.ReadExternalInputIOmode(1, ref inputMode));
            // Setting the input mode leaves the output mode of the same channel at 0, so the two
            // are stored separately.
            Assert.Equal(LH_SUCCEED, controller.ReadExternalOutputIOmode(1, ref outputMode));
            Assert.Equal(1, inputMode);
            Assert.Equal(0, outputMode);
            Assert.Equal(LH_SUCCEED, controller.SedExternalOutputIOmode(1, 1));
            Assert.Equal(LH_SUCCEED, controller.ReadExternalOutputIOmode(1, ref outputMode));
            Assert.Equal(1, outputMode);
            // Both setters refuse 2 and -1 with LH_ERR_PARAMETER, not LH_ERR_PARAMETERERROR.
            Assert.Equal(LH_ERR_PARAMETER, controller.SedExternalInputIOmode(1, 2));
            Assert.Equal(LH_ERR_PARAMETER, controller.SedExternalOutputIOmode(1, -1));
        }

        [Fact]
        public void IOLines()
        {
            StringBuilder output = new StringBuilder(16);
            StringBuilder input = new StringBuilder(16);
            Assert.Equal(LH_SUCCEED, controller.SetOutput(new StringBuilder("0101")));
            Assert.Equal(LH_SUCCEED, controller.ReadOutput(output));
            Assert.Equal(LH_SUCCEED, controller.ReadInput(input));
            Assert.Equal("0101", output.ToString());
            // The inputs read back the same pattern that was written to the outputs.
            Assert.Equal("0101", input.ToString());
            Assert.Equal(LH_ERR_PARAMETERERROR, controller.SetOutput(new StringBuilder("01012")));
        }

        [Fact]
        public void AlarmAndTemperature()
        {
            StringBuilder alarm = new StringBuilder(16);
            Assert.Equal(25, Temperature());
            // None of the refused calls switches a channel on, so the temperature stays at 25.
            Assert.Equal(LH_ERR_CURRENTCROSSED, controller.SetTheOutputCurrentON(2, 70000));
            Assert.Equal(LH_ERR_VOLTAGECRISSED, controller.SetOutputVoltage(4, 70000));
            Assert.Equal(LH_ERR_BRIGHTESSVALUE_FAILED, controller.SetOutputVoltagePWMgrade(3, 300));
            Assert.Equal(25, Temperature());
            Assert.Equal(LH_SUCCEED, controller.Readalarm(alarm));
            // The expected string marks the second and fourth positions, the channels whose
            // current and voltage were refused. The refused PWM grade on channel 3 leaves its
            // position at 0.
            Assert.Equal("0101", alarm.ToString());
            Assert.Equal(LH_SUCCEED, controller.Clearedzalarm());
            Assert.Equal(LH_SUCCEED, controller.Readalarm(alarm));
            Assert.Equal("0000", alarm.ToString());
        }

        [Fact]
        public void SaveRebootAndFormat()
        {
            int current = 0;
            Assert.Equal(LH_SUCCEED, controller.SetTheOutputCurrent(1, 100));
            Assert.Equal(LH_SUCCEED, controller.SetDefaultOutput(3, 1));
            // Save stores current 100 on channel 1 and default output 1 on channel 3. The later ON
            // call on channel 1 is not saved.
            Assert.Equal(LH_SUCCEED, controller.Save());
            Assert.Equal(LH_SUCCEED, controller.SetTheOutputCurrentON(1, 200));
            Assert.Equal(LH_SUCCEED, controller.Reboot());
            Assert.Equal(LH_SUCCEED, controller.ReadCurrent(1, ref current));
            // After Reboot, channel 1 returns to the saved 100 and is off, and channel 3 comes on
            // from its saved default, so the temperature is 26.
            Assert.Equal(100, current);
            Assert.Equal(26, Temperature());
            Assert.Equal(LH_SUCCEED, controller.Format());
            Assert.Equal(LH_SUCCEED, controller.ReadCurrent(1, ref current));
            // Format clears the stored settings: the current reads 0, and after the next Reboot no
            // channel comes on, so the temperature is 25.
            Assert.Equal(0, current);
            Assert.Equal(LH_SUCCEED, controller.Reboot());
            Assert.Equal(25, Temperature());
        }

        [Fact]
        public void BaudRate()
        {
            int baudrate = 0;
            Assert.Equal(LH_SUCCEED, controller.ReadComBaudrate(ref baudrate));
            // An Ethernet connection reports 9600 before any change. The refused 1234 does not
            // overwrite the 57600 set just before it.
            Assert.Equal(9600, baudrate);
            Assert.Equal(LH_SUCCEED, controller.SetComBaudrate(57600));
            Assert.Equal(LH_ERR_BAUDRATE, controller.SetComBaudrate(1234));
            Assert.Equal(LH_SUCCEED, controller.ReadComBaudrate(ref baudrate));
            Assert.Equal(57600, baudrate);
        }

        [Fact]
        public void NetworkSettings()
        {
            StringBuilder serverIP = new StringBuilder(16);
            StringBuilder subnetMask = new StringBuilder(16);
            StringBuilder gateway = new StringBuilder(16);
            StringBuilder clientIP = new StringBuilder(16);
            int serverPort = 0;
            int clientPort = 0;
            Assert.Equal(LH_SUCCEED, controller.SetServerIP("10.1.2.3"));
            Assert.Equal(LH_SUCCEED, controller.SetServerSubnetMask("255.255.255.255"));
            Assert.Equal(LH_SUCCEED, controller.SetServerGateway("10.1.2.1"));
            Assert.Equal(LH_SUCCEED, controller.SetClientIP("10.1.2.4"));
            Assert.Equal(LH_SUCCEED, controller.SetServerPort(1));
            Assert.Equal(LH_SUCCEED, controller.SetClientPort(65535));
            // A three-octet address and port 65536 are refused. The read-back confirms the earlier
            // accepted values survive, with ports 1 and 65535 at the ends of the accepted range.
            Assert.Equal(LH_ERR_PARAMETER, controller.SetServerIP("10.1.2"));
            Assert.Equal(LH_ERR_PARAMETER, controller.SetClientPort(65536));
            Assert.Equal(LH_SUCCEED, controller.ReadTCPIP(serverIP, subnetMask, gateway, clientIP, ref serverPort, ref clientPort));
            Assert.Equal("10.1.2.3", serverIP.ToString());
            Assert.Equal("255.255.255.255", subnetMask.ToString());
            Assert.Equal("10.1.2.1", gateway.ToString());
            Assert.Equal("10.1.2.4", clientIP.ToString());
            Assert.Equal(1, serverPort);
            Assert.Equal(65535, clientPort);
        }

        [Fact]
        public void Version()
        {
            StringBuilder version = new StringBuilder(16);
            Assert.Equal(LH_SUCCEED, controller.Readversion(version));
            Assert.Contains("stand-in", version.ToString());
        }

        [Fact]
        public void HandleNotOpenIsRefused()
        {
            int current = 0;
            // A wrapper that was never connected and one whose connection was destroyed refuse
            // calls in the same way.
            Assert.Equal(LH_ERR_INVALIDHANDLE, new LHController_IDC().SetTheOutputCurrent(1, 100));
            Assert.Equal(LH_SUCCEED, controller.DestroyEtheConnection());
            Assert.Equal(LH_ERR_INVALIDHANDLE, controller.ReadCurrent(1, ref current));
            Assert.Equal(LH_ERR_INVALIDHANDLE, controller.Save());
        }

        [Fact]
        public void ChannelOutOfRangeIsRefused()
        {
            int mode = 0;
            // Channels 0 and 5 are refused, so the shown channel range is 1 to 4.
            Assert.Equal(LH_ERR_CHINDEX_OUTRANGE, controller.SetTheOutputCurrent(0, 100));
            Assert.Equal(LH_ERR_CHINDEX_OUTRANGE, controller.ReadConstantVoltageMode(5, ref mode));
            Assert.Equal(LH_ERR_CHINDEX_OUTRANGE, controller.TurnonChannel(5));
        }
    }
}
