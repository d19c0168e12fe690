using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SMD3.Tests
{
    /// <summary>
    /// Starts one stand-in device (stubs/smd3-device) behind socat on a virtual serial port of its
    /// own, waits until it answers, and stops it on Dispose. Opening Port with SerialPort needs the
    /// ioctl shim preloaded in the test process (stubs/smd3-device/devices.sh run ...).
    /// </summary>
    public sealed class StandInDevice : IDisposable
    {
        private static int count;
        private readonly Process socat;

        public string Port { get; }
        public string Serial { get; }

        public StandInDevice()
        {
            int n = Interlocked.Increment(ref count);
            int pid = Process.GetCurrentProcess().Id;
            Port = "/dev/ttyS_COMT" + pid + "_" + n;
            Serial = (pid % 100000).ToString("D5") + "-" + n.ToString("D3");
            string script = Path.Combine(RepoRoot(), "stubs", "smd3-device", "smd3_device.py");
            var info = new ProcessStartInfo("socat", "pty,link=" + Port + ",raw,echo=0 \"EXEC:python3 " + script + " " + Serial + "\"")
            {
                UseShellExecute = false
            };
            socat = Process.Start(info);
            DateTime deadline = DateTime.Now.AddSeconds(10);
            while (!File.Exists(Port) && !socat.HasExited && DateTime.Now < deadline)
                Thread.Sleep(50);
            if (!Answers())
            {
                Dispose();
                throw new InvalidOperationException("stand-in device on " + Port + " does not answer");
            }
        }

        public void Dispose()
        {
            // The device program ends when its input closes with socat.
            if (!socat.HasExited)
                socat.Kill();
            socat.WaitForExit();
            File.Delete(Port);
        }

        /// <summary>
        /// Sends one SER line through the port and waits for the reply that carries Serial.
        /// </summary>
        private bool Answers()
        {
            if (socat.HasExited || !File.Exists(Port))
                return false;
            using (var stream = new FileStream(Port, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1))
            {
                byte[] ping = Encoding.ASCII.GetBytes("SER\r\n");
                stream.Write(ping, 0, ping.Length);
                stream.Flush();
                var reply = Task.Run(() =>
                {
                    var line = new StringBuilder();
                    int b;
                    while ((b = stream.ReadByte()) >= 0 && b != '\n')
                        line.Append((char)b);
                    return line.ToString();
                });
                return reply.Wait(10000) && reply.Result.Contains(Serial);
            }
        }

        /// <summary>
        /// The folder holding SMD3Software.slnx above the test assembly, or above this source file
        /// when the build output lies outside the repository (--artifacts-path).
        /// </summary>
        private static string RepoRoot([CallerFilePath] string source = "")
        {
            foreach (string start in new[] { typeof(StandInDevice).Assembly.Location, source })
            {
                var dir = new FileInfo(start).Directory;
                while (dir != null && !File.Exists(Path.Combine(dir.FullName, "SMD3Software.slnx")))
                    dir = dir.Parent;
                if (dir != null)
                    return dir.FullName;
            }
            throw new DirectoryNotFoundException("SMD3Software.slnx not found");
        }
    }
}
