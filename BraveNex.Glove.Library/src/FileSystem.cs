namespace BraveNex.IO
{
    using System.Diagnostics;
    using System.Threading.Tasks;

    public static class FileSystem
    {
        /// <summary>
        /// Runs FileName without a shell and returns what it wrote to standard output. Null
        /// Arguments and WorkingDirectory mean none and the current folder; Timeout is in
        /// milliseconds, -1 for no limit. A program still running then is killed.
        /// </summary>
        public static string GatherOutput(string FileName, string Arguments, string WorkingDirectory, int Timeout)
        {
            ProcessStartInfo info = new ProcessStartInfo(FileName, Arguments);
            info.WorkingDirectory = WorkingDirectory;
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process process = Process.Start(info))
            {
                Task<string> output = process.StandardOutput.ReadToEndAsync();
                if (!process.WaitForExit(Timeout))
                    process.Kill();
                return output.Result;
            }
        }

        /// <summary>
        /// Writes Text to FilePath, replacing what was there, as UTF-16 with a byte order mark,
        /// the encoding that the XML which xlgMap.ToXml makes declares.
        /// </summary>
        public static void StringToFile(string FilePath, string Text)
        {
            System.IO.File.WriteAllText(FilePath, Text, System.Text.Encoding.Unicode);
        }
    }
}
