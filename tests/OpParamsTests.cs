/*
 * Tests the driver's parameter objects in isolation. An OpParamsClass is built around a delegate,
 * and the delegate stands in for the port. Every test reads the sent list for the exact lines that
 * went out and sets reply to choose the answer. This covers the wire format of values, the parsing
 * of replies, how error replies map to exception types, range checks and emulation mode.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Valberio.Equipment.SMD3_1;
using Valberio.Equipment.SMD3_1.OpParams;
using Xunit;

namespace SMD3.Tests
{
    /// <summary>
    /// The driver's parameter classes, driven through OpParamsClass with a delegate that records
    /// each sent line as "MNEMONIC,arg..." and answers with the reply set by the test.
    /// </summary>
    public class OpParamsTests
    {
        /// <summary>
        /// xunit makes a new instance for each test, so sent starts empty and only holds the lines
        /// that the test itself caused.
        /// </summary>
        private readonly List<string> sent = new List<string>();
        /// <summary>
        /// The reply starts as an empty array, and commands whose answer the test does not look at
        /// receive it.
        /// </summary>
        private string[] reply = new string[0];
        private readonly OpParamsClass device;

        public OpParamsTests()
        {
            // The delegate joins the mnemonic and its arguments with commas, so a command with no
            // arguments is recorded as the bare mnemonic. The second argument is false here,
            // whereas the emulation test passes true.
            device = new OpParamsClass((m, a) => { sent.Add(string.Join(",", new[] { m }.Concat(a))); return reply; }, false, null);
        }

        [Fact]
        public void ValuesGoOutInTheirWireForm()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // With de-DE set, a culture-dependent format would send "0,5", so the later check on
            // "IR,0.5" proves the wire format is independent of culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                device.BakeTemperature.Command(200);
                device.Identify.Command(true);
                device.Resolution.Command(Res.MicroStep64);
                device.RunCurrent.Command(0.5);
                device.MoveVelocity.Command("-");
                device.Stop.Command();
            }
            finally
            {
                // The culture is restored in finally before the assertion, so a failure does not
                // leave de-DE set on the thread.
                Thread.CurrentThread.CurrentCulture = culture;
            }
            // The values reach the wire as follows: bool true goes out as 1, the resolution enum
            // as its number 64, and the velocity direction as the sign character.
            Assert.Equal(new[] { "BAKET,200", "IDENT,1", "RES,64", "IR,0.5", "RUNV,-", "STOP" }, sent);
        }

        [Fact]
        public void RepliesAreReadAsNumbersWithOrWithoutANote()
        {
            reply = new[] { "3" };
            Assert.Equal(Mode.Joystick, device.Mode.Query());
            // The note in parentheses after the number is ignored, and only 256 is read.
            reply = new[] { "256(microsteps)" };
            Assert.Equal(Res.MicroStep256, device.Resolution.Query());
            reply = new[] { "0.25" };
            Assert.Equal(0.25, device.RunCurrent.Query());
            // Queries send only the mnemonic, with no arguments.
            Assert.Equal(new[] { "MODE", "RES", "IR" }, sent);
        }

        [Fact]
        public void TwoValueRepliesGiveTheUserValueAndTheDeviceValue()
        {
            // A two-value reply lists the user value first and the device value second.
            reply = new[] { "100", "6548.36" };
            Assert.Equal(100, device.Acceleration.Query());
            // Query(out) returns the second value, 6548.36, and passes the first, 100, through the
            // out parameter.
            Assert.Equal(6548.36, device.Deceleration.Query(out double user));
            Assert.Equal(100, user);
            // CommandQuery sends its argument and returns both reply values in the order they
            // arrived.
            Assert.Equal(new[] { 100, 6548.36 }, device.StepFrequency.CommandQuery(100));
            Assert.Equal(new[] { "AMAX", "DMAX", "VMAX,100" }, sent);
        }

        [Theory]
        [InlineData("ERR -2", typeof(InvalidDataException))]
        [InlineData("ERR -1", typeof(InvalidOperationException))]
        [InlineData("ERR -5", typeof(InvalidOperationException))]
        [InlineData("ERR -7", typeof(Exception))]
        public void NoArgumentCommandErrorsMapToExceptions(string error, Type expected)
        {
            reply = new[] { error };
            // Assert.Throws(Type, ...) needs the exact type, so ERR -7 must raise plain Exception
            // and not a subclass of it.
            Assert.Throws(expected, () => device.Store.Command());
        }

        [Theory]
        [InlineData("ERR -2", typeof(InvalidDataException))]
        [InlineData("ERR -1", typeof(InvalidOperationException))]
        [InlineData("ERR -5", typeof(Exception))]
        public void ValueCommandErrorsMapToExceptions(string error, Type expected)
        {
            reply = new[] { error };
            Assert.Throws(expected, () => device.Mode.Command(Mode.Remote));
        }

        [Fact]
        public void QueryErrorsAndDoubleCommandErrorsAreInvalidData()
        {
            reply = new[] { "ERR -1" };
            // ERR -1 raises InvalidOperationException from value commands, but from a query or a
            // double command it becomes InvalidDataException.
            Assert.Throws<InvalidDataException>(() => device.Mode.Query());
            Assert.Throws<InvalidDataException>(() => device.RunCurrent.Command(0.5));
        }

        [Fact]
        public void OutOfRangeValuesThrowBeforeAnythingIsSent()
        {
            // 200 is accepted in ValuesGoOutInTheirWireForm, so 201 is the first value the check
            // rejects.
            Assert.Throws<ArgumentOutOfRangeException>(() => device.BakeTemperature.Command(201));
            Assert.Throws<ArgumentOutOfRangeException>(() => device.RunCurrent.Command(1.05));
            Assert.Throws<ArgumentOutOfRangeException>(() => device.StopFrequency.Command(0));
            Assert.Throws<ArgumentOutOfRangeException>(() => device.MoveRelative.Command(8388608));
            // The empty sent list shows that every range check runs before the delegate is called.
            Assert.Empty(sent);
        }

        [Fact]
        public void EmulationStoresValuesAndSendsNothing()
        {
            // The delegate throws whenever it is called, so any line that emulation failed to
            // suppress would fail the test.
            var emulated = new OpParamsClass((m, a) => throw new InvalidOperationException("sent " + m), true, null);
            // An emulated Mode starts as Remote before anything has been commanded.
            Assert.Equal(Mode.Remote, emulated.Mode.Query());
            emulated.RunCurrent.Command(0.5);
            Assert.Equal(0.5, emulated.RunCurrent.Query());
            // In emulation CommandQuery returns the commanded value as both the user value and the
            // device value.
            Assert.Equal(new[] { 200.0, 200.0 }, emulated.Acceleration.CommandQuery(200));
            emulated.Stop.Command();
            // Integer moves skip the range check in emulation; double values keep it.
            emulated.MoveAbsolute.Command(9000000);
            Assert.Equal(9000000, emulated.MoveAbsolute.EmulatedValue);
            Assert.Throws<ArgumentOutOfRangeException>(() => emulated.RunCurrent.Command(2));

            // The driver's emulation hands its own flags to the parameter set that it builds.
            var driver = new Valberio.Equipment.SMD3_1.SMD3();
            driver.Connect();
            Assert.Same(driver.ResponseFlag, driver.OperationParameters.Flag);
        }
    }
}
