// Mono's Windows Forms serves one UI thread at a time, and forms and devices are shared: the tests run one by one.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace SMD3.Tests
{
    internal static class TestAssembly
    {
        /// <summary>
        /// A form made on the test thread must not install its synchronization context there, or
        /// xunit's continuations wait for a message loop that never runs. Each main window that a
        /// test opens keeps its script and widget workers until the process ends, as the program's
        /// one window does; the pool starts enough threads at once that later workers do not queue
        /// behind them.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Initialize()
        {
            System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
            System.Threading.ThreadPool.SetMinThreads(100, 100);
        }
    }
}
