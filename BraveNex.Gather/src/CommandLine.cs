/*
 * Gathers text into a StringBuilder from command arguments, by one of two paths chosen by the
 * first token of args[0]. With "xml" it loads an XML document with XInclude processing, from a
 * file named by args[1] or args[2] or from args[2] as inline text, and appends its markup only for
 * a sync-builder option with an append value. Otherwise it passes up to three arguments to
 * FileSystem.GatherOutput and appends what that returns.
 */
namespace BraveNex.Gather
{
    using System;
    using System.Text;

    public class CommandLine : Data.GatherProvider
    {
        public override int GatherNow(StringBuilder sb, string[] args)
        {
            // Length is checked first, so an empty array skips Token and ends at the final return
            // with -1.
            if (args.Length > 0 && Token.First(args[0]).ToLower() == "xml")
            {
                string option = Token.Get(args[0], 2, " ");
                var value = Token.After(args[0], 2, " ");
                var doc = new System.Xml.XmlDocument();
                // The xml form needs at least three arguments, because args[2] is read here; with
                // fewer it gathers nothing. Text containing "<?xml" skips the file lookup and is
                // parsed inline below.
                if (args.Length < 3)
                    return -1;
                if (args[2].IndexOf("<?xml") == -1)
                {
                    // args[1] is tried as a path before args[2], so when both name files the first
                    // one is loaded.
                    if (System.IO.File.Exists(args[1]))
                    {
                        using (System.Xml.XmlTextReader xTR = new System.Xml.XmlTextReader(args[1]))
                        {
                            xTR.XmlResolver = null;
                            using (Mvp.Xml.XInclude.XIncludingReader xR = new Mvp.Xml.XInclude.XIncludingReader(xTR))
                            {
                                doc.Load(xR);
                            }
                        }
                    }
                    else if (System.IO.File.Exists(args[2]))
                    {
                        using (System.Xml.XmlTextReader xTR = new System.Xml.XmlTextReader(args[2]))
                        {
                            xTR.XmlResolver = null;
                            using (Mvp.Xml.XInclude.XIncludingReader xR = new Mvp.Xml.XInclude.XIncludingReader(xTR))
                            {
                                doc.Load(xR);
                            }
                        }
                    }
                }
                // args[2] is parsed as XML text when no file was loaded, and Load throws if that
                // text is not well-formed.
                if (doc.DocumentElement == null || !doc.HasChildNodes)
                    using (System.IO.StringReader sr = new System.IO.StringReader(args[2]))
                    {
                        using (Mvp.Xml.XInclude.XIncludingReader xR = new Mvp.Xml.XInclude.XIncludingReader(sr))
                        {
                            doc.Load(xR);
                        }
                    }

                if (doc.DocumentElement != null && doc.HasChildNodes)
                    switch (option.ToLower())
                    {
                        case "sync-builder":
                        case "synch-builder":
                            // Only option is lowercased, so value must match exactly: "append" or
                            // "1" appends, but "Append" appends nothing.
                            switch (value)
                            {
                                case "append":
                                case "1":
                                    sb.Append(doc.OuterXml);
                                    break;
                            }
                            break;
                    }
            }
            else
                switch (args.Length)
                {
                    case 1:
                        // Missing arguments are passed as null, and Timeout.Infinite sets no time
                        // limit.
                        sb.Append(BraveNex.IO.FileSystem.GatherOutput(args[0], null, null, System.Threading.Timeout.Infinite));
                        return 0;
                    case 2:
                        sb.Append(BraveNex.IO.FileSystem.GatherOutput(args[0], args[1], null, System.Threading.Timeout.Infinite));
                        return 0;
                    case 3:
                        sb.Append(BraveNex.IO.FileSystem.GatherOutput(args[0], args[1], args[2], System.Threading.Timeout.Infinite));
                        return 0;
                }
            // The xml branch always ends here with -1, even after appending; the other branch ends
            // here with zero or more than three arguments.
            return -1;
        }
    }
}
