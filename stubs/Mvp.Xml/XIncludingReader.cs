// Stand-in for XIncludingReader of the Mvp.Xml package, which no package registry here serves.
// Written from the callers in BraveNex.Gather/src/CommandLine.cs: it reads the whole source,
// replaces each XInclude include element with the root element of the document that its href
// names (or with that file's text where parse="text"), then reads the result as a node reader.
namespace Mvp.Xml.XInclude
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    public class XIncludingReader : XmlNodeReader
    {
        const string XIncludeNamespace = "http://www.w3.org/2001/XInclude";

        public XIncludingReader(XmlReader reader)
            : base(Load(reader))
        {
        }

        public XIncludingReader(TextReader reader)
            : this(new XmlTextReader(reader))
        {
        }

        static XmlDocument Load(XmlReader reader)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.Load(reader);
            // Text without a location resolves its includes against the current folder.
            Uri location = doc.BaseURI.Length > 0 ? new Uri(doc.BaseURI) : new Uri(Environment.CurrentDirectory + Path.DirectorySeparatorChar);
            Include(doc, location);
            return doc;
        }

        static void Include(XmlDocument doc, Uri location)
        {
            List<XmlElement> includes = new List<XmlElement>();
            foreach (XmlElement include in doc.GetElementsByTagName("include", XIncludeNamespace))
                includes.Add(include);
            foreach (XmlElement include in includes)
            {
                Uri href = new Uri(location, include.GetAttribute("href"));
                XmlNode replacement;
                if (include.GetAttribute("parse") == "text")
                    replacement = doc.CreateTextNode(File.ReadAllText(href.LocalPath));
                else
                {
                    XmlDocument included = new XmlDocument();
                    included.PreserveWhitespace = true;
                    included.Load(href.LocalPath);
                    Include(included, href);
                    replacement = doc.ImportNode(included.DocumentElement, true);
                }
                include.ParentNode.ReplaceChild(replacement, include);
            }
        }
    }
}
