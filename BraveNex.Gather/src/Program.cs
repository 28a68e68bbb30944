/*
 * Passes the arguments to CommandLine.GatherNow, prints what it gathered, and exits with its
 * result code.
 */
namespace BraveNex.Gather
{
    using System;
    using System.Text;

    public static class Program
    {
        static int Main(string[] args)
        {
            StringBuilder sb = new StringBuilder();
            int result = new CommandLine().GatherNow(sb, args);
            Console.Out.Write(sb);
            return result;
        }
    }
}
