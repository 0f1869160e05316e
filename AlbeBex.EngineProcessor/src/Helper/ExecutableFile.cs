namespace AlbeBex.EngineProcessor.Code.Helper
{
    public class ExecutableFile
    {
        /// <summary>
        /// The plain file name.
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// A timeout for the external call in milliseconds.
        /// </summary>
        public int? Timeout { get; set; }

        /// <summary>
        /// Returns scripting representation: [fileName][;][timeout].
        /// </summary>
        /// <returns><see cref="FileName"/> + ";" + <see cref="Timeout"/>.</returns>
        public override string ToString()
        {
            // Without a timeout the semicolon is dropped too, so a file name and timeout of 5000
            // give "name;5000", and no timeout gives just "name".
            if (Timeout.HasValue)
                return string.Format("{0};{1}", FileName, Timeout);
            else
                return string.Format("{0}", FileName);
        }
    }
}
