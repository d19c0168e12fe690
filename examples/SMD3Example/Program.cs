using System;
using Valberio.Equipment.SMD3_1;
using Valberio.Extensions;
using Valberio.Utility.Time;

namespace SMD3Example
{
    /// <summary>
    /// Connects to an SMD3 on the serial port given on the command line, prints its serial number,
    /// firmware and mode, then sets the run current, reads it back and times that exchange.
    /// Usage: SMD3Example.exe PORT [RUN_CURRENT]
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: SMD3Example.exe PORT [RUN_CURRENT]");
                return 2;
            }
            double current = args.Length > 1 ? args[1].ToDouble() : 0.5;

            var smd3 = new SMD3();
            smd3.Connect(args[0], 115200);
            try
            {
                var parameters = smd3.OperationParameters;
                Console.WriteLine("Serial number: " + parameters.Serial.Query());
                Console.WriteLine("Firmware:      " + parameters.FirmwareVersion.Query());
                Console.WriteLine("Mode:          " + parameters.Mode.Query().GetDescription());

                var stopwatch = new PrecisionStopwatch();
                stopwatch.Start();
                parameters.RunCurrent.Command(current);
                double readBack = parameters.RunCurrent.Query();
                double seconds = stopwatch.Stop();

                Console.WriteLine("Run current:   set " + current + " A, read back " + readBack + " A");
                Console.WriteLine("Exchange time: " + seconds.ToStringScientificPrefix() + "s");
                Console.WriteLine("Status:        " + smd3.ResponseFlag.Status + ", errors: " + smd3.ResponseFlag.Error);
            }
            finally
            {
                smd3.Disconnect();
            }
            return 0;
        }
    }
}
