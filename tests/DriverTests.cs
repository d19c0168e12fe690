/*
 * Runs the SMD3 driver over real serial ports. The first test connects to a StandInDevice and
 * walks the driver through a query, a command, the decoded response flags, a refused command and a
 * disconnect. The second test opens a socat pseudo-terminal pair, connects the driver to one end
 * and writes a raw reply into the other. A query must then throw InvalidDataException for each
 * malformed reply.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Valberio.Equipment.SMD3_1;
using Xunit;
using Driver = Valberio.Equipment.SMD3_1.SMD3;

namespace SMD3.Tests
{
    /// <summary>
    /// The driver (SMD3) over a virtual serial port: against a stand-in device, and against a
    /// bare port pair whose far end the test writes replies into.
    /// </summary>
    public class DriverTests
    {
        [Fact]
        public void TalksToADeviceDecodesFlagsAndRaisesOnErrorReplies()
        {
            // The using block disposes the device once the test ends, including when an assertion
            // fails part way through.
            using (var device = new StandInDevice())
            {
                var smd3 = new Driver();
                smd3.Connect(device.Port, 115200);
                // The serial number that the driver reads must match the device's own, which shows
                // that a full query round trip works.
                Assert.Equal(device.Serial, smd3.OperationParameters.Serial.Query());
                smd3.OperationParameters.RunCurrent.Command(0.5);
                Assert.Equal(0.5, smd3.OperationParameters.RunCurrent.Query());
                // Sending a command updates the driver's ResponseFlag, so the flag can be checked
                // straight after the call without a separate query.
                Assert.Equal(ResponseFlags.States.MotorStandby, smd3.ResponseFlag.Status);

                smd3.OperationParameters.MoveVelocity.Command("+");
                Assert.Equal(ResponseFlags.States.TargetVelocityReached, smd3.ResponseFlag.Status);
                // The device answers this command with an error, and the driver raises it as
                // InvalidOperationException with the device's error text kept in the message.
                var refusal = Assert.Throws<InvalidOperationException>(() => smd3.OperationParameters.Mode.Command(Mode.Home));
                Assert.Contains("ERR -1", refusal.Message);
                smd3.OperationParameters.EmergencyStop.Command();
                Assert.Equal(ResponseFlags.Errors.EmergencyStop, smd3.ResponseFlag.Error);

                smd3.Disconnect();
                // After Disconnect the driver reports its port as closed.
                Assert.False(smd3.portIsOpen);
            }
        }

        [Theory]
        [InlineData("0040")]
        [InlineData("10000,0000,20001-001")]
        public void RefusesARepliesFraming(string reply)
        {
            // Adding the process id makes the link names unique, so runs in separate processes do
            // not share a port pair.
            string near = "/dev/ttyS_COMF" + Process.GetCurrentProcess().Id;
            string far = near + "_far";
            // socat creates two linked pseudo-terminals, both raw and with echo off, so bytes
            // written to one end arrive unchanged at the other.
            var socat = Process.Start(new ProcessStartInfo("socat", "pty,link=" + near + ",raw,echo=0 pty,link=" + far + ",raw,echo=0") { UseShellExecute = false });
            try
            {
                // socat creates the links after it starts, so the loop polls for both every 50 ms
                // and gives up after 100 tries, about 5 s.
                for (int i = 0; i < 100 && !(File.Exists(near) && File.Exists(far)); i++)
                    Thread.Sleep(50);
                var smd3 = new Driver();
                smd3.Connect(near, 115200);
                // A buffer size of 1 leaves the FileStream unbuffered, so each Write reaches the
                // port at once. The reply is written before the query, so the reply is already
                // waiting when the driver reads.
                using (var stream = new FileStream(far, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
                {
                    byte[] line = Encoding.ASCII.GetBytes(reply + "\r\n");
                    stream.Write(line, 0, line.Length);
                }
                // The malformed line is all the query receives, so the driver must reject it as
                // InvalidDataException rather than return a value.
                Assert.Throws<InvalidDataException>(() => smd3.OperationParameters.Serial.Query());
                smd3.Disconnect();
            }
            finally
            {
                // The finally block always kills socat and removes both links, even when the
                // assertion fails, so a stale link does not carry over to the next run.
                socat.Kill();
                File.Delete(near);
                File.Delete(far);
            }
        }
    }
}
