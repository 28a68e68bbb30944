/*
 * Describes one database schema as XML-serializable classes: a document with a namespace holds
 * tables, and each table holds columns with their property name, C# type and maximum length.
 * FromFile deserializes the XML and stores the code prefix. It then links every table and column
 * back to its parent, so those links hold only on documents loaded through it. The string indexers
 * find tables and columns by exact name with a linear scan and return null when none matches.
 * Parent, CodePrefix and MapColumn are XmlIgnore fields, kept in memory only, so a saved document
 * carries none of them.
 */
namespace BraveNex.Glove.Library

{
    using System.Xml.Serialization;


    [System.SerializableAttribute()]

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]

    [System.Xml.Serialization.XmlRootAttribute(IsNullable = false)]

    public class xlgDoc

    {
        /// <summary>
        /// Tables are read from Table elements nested in a Tables wrapper element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Table", IsNullable = false)]
        [System.Xml.Serialization.XmlArray("Tables")]
        public System.Collections.Generic.List<xlgDocTable> Tables;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Namespace;

        /// <summary>
        /// Set only by FromFile from its argument; never read from or written to XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string CodePrefix;

        #region Basics

        [System.Xml.Serialization.XmlIgnore]
        public xlgDocTable this[string TableName]
        {
            get
            {
                // The comparison is ordinal and case-sensitive, and with duplicate names the first
                // table wins.
                foreach (xlgDocTable table in this.Tables)
                    if (table.TableName == TableName)
                        return table;
                return null;
            }
        }

        public static xlgDoc FromFile(string XmlPath, string CodePrefix)
        {
            xlgDoc doc;
            using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(XmlPath))
            {
                System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(xlgDoc));
                doc = (xlgDoc)ser.Deserialize(reader);
            }
            // The prefix is stored before the parent links are set, so it is present on the
            // returned document.
            doc.CodePrefix = CodePrefix;
            // The deserializer leaves Parent links unset, so they are restored here.
            foreach (xlgDocTable table in doc.Tables)
            {
                table.Parent = doc;
                foreach (xlgDocTableColumn column in table.Columns)
                    column.Parent = table;
            }
            return doc;
        }

        #endregion
    }

    [System.SerializableAttribute()]

    [System.ComponentModel.DesignerCategoryAttribute("code")]

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]

    public class xlgDocTable
    {
        [System.Xml.Serialization.XmlIgnore]
        public xlgDoc Parent;

        [System.Xml.Serialization.XmlArrayItemAttribute("Column", IsNullable = false)]
        [System.Xml.Serialization.XmlArray("Columns")]
        public System.Collections.Generic.List<xlgDocTableColumn> Columns;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TableName;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ClassName;

        #region Utility
        [System.Xml.Serialization.XmlIgnore]
        public xlgDocTableColumn this[string ColumnName]
        {
            get
            {
                // Same linear, case-sensitive scan as the document indexer; a duplicate column
                // name returns the first match.
                foreach (xlgDocTableColumn column in this.Columns)
                    if (column.ColumnName == ColumnName)
                        return column;
                return null;
            }
        }
        #endregion
    }

    [System.SerializableAttribute()]

    [System.ComponentModel.DesignerCategoryAttribute("code")]

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]

    public class xlgDocTableColumn
    {
        [System.Xml.Serialization.XmlIgnore]
        public xlgDocTable Parent;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ColumnName;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PropertyName;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CSharpVariableType;

        /// <summary>
        /// An absent attribute leaves MaxLength at 0, as for the int column qty in the tests.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MaxLength;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TableName;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ClassName;

        // The map column that Map sets and Demap clears; not serialized, or a saved map that
        // holds this column would loop back into itself.
        [System.Xml.Serialization.XmlIgnore]
        public xlgMapTableColumn MapColumn;
    }
}
