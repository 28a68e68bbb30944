// xlgMap.Doc is shared and Windows Forms wants one loop at a time: tests run one by one.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BraveNex.Tests
{
    using System.IO;
    using System.Text;
    using BraveNex.Gather;
    using Xunit;

    public class GatherTests
    {
        /// <summary>
        /// Runs GatherNow exactly as Main does, but captures the output in a string instead of
        /// printing it.
        /// </summary>
        static int Gather(out string output, params string[] args)
        {
            StringBuilder sb = new StringBuilder();
            int result = new CommandLine().GatherNow(sb, args);
            output = sb.ToString();
            return result;
        }

        [Fact]
        public void RunsAProgramWithItsArgumentsAndFolder()
        {
            string output;
            // The first argument is the program and the second its argument string; the captured
            // output keeps the trailing newline.
            Assert.Equal(0, Gather(out output, "echo", "hello world"));
            Assert.Equal("hello world\n", output);
            // Through sh, the shell splits the quoted text, so echo prints the double space as
            // one.
            Assert.Equal(0, Gather(out output, "sh", "-c \"echo a  b\""));
            Assert.Equal("a b\n", output);
            // A third argument names the working folder, which pwd prints back.
            Assert.Equal(0, Gather(out output, "pwd", "", "/tmp"));
            Assert.Equal("/tmp\n", output);
        }

        [Fact]
        public void NoArgumentOrFourGatherNothing()
        {
            string output;
            // With no arguments, or with four, GatherNow returns -1 and writes nothing.
            Assert.Equal(-1, Gather(out output));
            Assert.Equal(-1, Gather(out output, "echo", "a", "/tmp", "d"));
            Assert.Equal("", output);
        }

        [Fact]
        public void XmlFormResolvesIncludesOfAFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "gather-xi");
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.WriteAllText(Path.Combine(dir, "a.xml"), "<r xmlns:xi='http://www.w3.org/2001/XInclude'><xi:include href='sub/b.xml'/><t><xi:include href='note.txt' parse='text'/></t></r>");
            File.WriteAllText(Path.Combine(dir, "sub", "b.xml"), "<b xmlns:xi='http://www.w3.org/2001/XInclude'><xi:include href='c.xml'/></b>");
            File.WriteAllText(Path.Combine(dir, "sub", "c.xml"), "<c/>");
            File.WriteAllText(Path.Combine(dir, "note.txt"), "a & b");
            string a = Path.Combine(dir, "a.xml");
            string expected = "<r xmlns:xi=\"http://www.w3.org/2001/XInclude\"><b xmlns:xi=\"http://www.w3.org/2001/XInclude\"><c /></b><t>a &amp; b</t></r>";

            string output;
            // A first argument such as "xml sync-builder append" loads the file named second and
            // expands its XIncludes. The nested include in sub/b.xml is resolved against sub. The
            // parse='text' include is inserted as escaped text, so a & b becomes a &amp; b. The
            // call still returns -1.
            Assert.Equal(-1, Gather(out output, "xml sync-builder append", a, "x"));
            Assert.Equal(expected, output);
            // args[1] is no file, so args[2] is loaded.
            Assert.Equal(-1, Gather(out output, "xml synch-builder 1", Path.Combine(dir, "none.xml"), a));
            Assert.Equal(expected, output);
            // A third token of "other" gives no output even though the file loads.
            Assert.Equal(-1, Gather(out output, "xml sync-builder other", a, "x"));
            Assert.Equal("", output);
            // Without a third argument nothing is written, even when the file exists.
            Assert.Equal(-1, Gather(out output, "xml sync-builder append", a));
            Assert.Equal("", output);
        }

        [Fact]
        public void XmlFormParsesInlineText()
        {
            string output;
            // A second argument of "-" makes the third argument the XML text itself; its
            // declaration is kept and written back with double quotes.
            Assert.Equal(-1, Gather(out output, "xml sync-builder append", "-", "<?xml version='1.0'?><r><a/></r>"));
            Assert.Equal("<?xml version=\"1.0\"?><r><a /></r>", output);
        }

        [Fact]
        public void TokensAreCountedFromOne()
        {
            // Tokens are split on spaces; First returns the whole string when it holds no
            // separator.
            Assert.Equal("xml", Token.First("xml sync-builder append"));
            Assert.Equal("echo", Token.First("echo"));
            Assert.Equal("sync-builder", Token.Get("xml sync-builder append", 2, " "));
            // Get counts from one, so 2 is the second token, and an index past the end gives an
            // empty string.
            Assert.Equal("", Token.Get("xml", 2, " "));
            // After returns the rest of the string following the given token, or an empty string
            // when nothing follows.
            Assert.Equal("append now", Token.After("xml sync-builder append now", 2, " "));
            Assert.Equal("", Token.After("xml sync-builder", 2, " "));
        }
    }
}
