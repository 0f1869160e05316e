namespace AlbeBex.EngineProcessor
{
    internal static class Program
    {
        /// <summary>
        /// The printer port starts the engine once per job: albebex.exe &lt;database&gt; [&lt;job&gt;].
        /// </summary>
        private static void Main()
        {
            new Code.CoreProcessing.Processor(System.Environment.GetCommandLineArgs()).Process();
        }
    }
}
