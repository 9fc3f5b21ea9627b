using Xunit.Runner.InProc.SystemConsole;

namespace AT_4000N_DC.Tests
{
    internal static class Program
    {
        /// <summary>
        /// Runs the tests with xunit's console runner. ConsoleRunner.Run would then queue a
        /// watchdog that starts a timer on the thread pool, and Mono aborts when it shuts down
        /// while that timer is being made, so the runner's entry point is called directly.
        /// </summary>
        public static int Main(string[] args)
        {
            return new ConsoleRunner(args).EntryPoint().GetAwaiter().GetResult();
        }
    }
}
