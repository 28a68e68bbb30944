/*
 * Holds a mapping between columns of loaded schema documents, and reads and writes it as XML
 * through XmlSerializer. xlgMap owns a list of mapped tables, each holding column mappings, plus
 * named translations made of In/Out items. Child objects carry a Parent link that is not
 * serialized; FromFile and the get-or-create indexers set it. Column endpoints are resolved
 * against the static xlgMap.Doc registry, so documents must be registered with AddDoc before a map
 * is loaded or a column is mapped. The RightSide and LeftSide properties turn a resolved mapping
 * into C# assignment text, recomputed on every read and written into the XML on save.
 */
namespace BraveNex.Glove.Library

{
    using System.Xml.Serialization;


    /// <summary>
    /// Root of the mapping document. Tables and Translations may be null after construction. Most
    /// lookups below replace a null list with an empty one before searching, so callers can use a
    /// fresh instance directly.
    /// </summary>
    [System.SerializableAttribute()]

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]

    [System.Xml.Serialization.XmlRootAttribute(IsNullable = false)]

    public class xlgMap

    {
        /// <summary>
        /// Tables are matched by Database plus TableName, or by TableName or ClassName alone,
        /// depending on which Find overload is used. Combine does not stop the same table from
        /// appearing twice.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Table", IsNullable = false)]
        [System.Xml.Serialization.XmlArray("Tables")]
        public System.Collections.Generic.List<xlgMapTable> Tables;

        /// <summary>
        /// Translations are kept unique by name: Combine skips an incoming entry whose Name already
        /// matches one here, ignoring case.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Translation", IsNullable = false)]
        [System.Xml.Serialization.XmlArray("Translations")]
        public System.Collections.Generic.List<xlgMapTranslation> Translations;

        /// <summary>
        /// FromFile overwrites this with the path it read from, whatever value the XML held, and
        /// Save writes back to it.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FilePath;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OutputPath;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OutputFile;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OutputFilePath;

        #region Basics

        /// <summary>
        /// Static, so every xlgMap instance shares one registry keyed by the Key passed to AddDoc.
        /// DetermineCompanion looks up both mapping sides here by database name, so the keys must
        /// equal the names stored in Database and MappedDatabaseName.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public static System.Collections.Generic.Dictionary<string, xlgDoc> Doc = new System.Collections.Generic.Dictionary<string, xlgDoc>();

        /// <summary>
        /// Merges Other into this map. Every table of Other is appended, even one already present,
        /// and keeps whatever Parent it had. A translation is added only when FindTranslation finds
        /// no name match; that check runs against the growing list, so two same-named entries in
        /// Other yield only the first. Other's lists are not changed.
        /// </summary>
        public void Combine(xlgMap Other)
        {
            if (this.Tables == null)
                this.Tables = new System.Collections.Generic.List<xlgMapTable>();
            if (this.Translations == null)
                this.Translations = new System.Collections.Generic.List<xlgMapTranslation>();
            if (Other.Tables != null && Other.Tables.Count > 0)
                this.Tables.AddRange(Other.Tables);
            if (Other.Translations != null && Other.Translations.Count > 0)
                foreach (xlgMapTranslation translation in Other.Translations)
                    if (FindTranslation(translation.Name) == null)
                        this.Translations.Add(translation);
        }

        /// <summary>
        /// Case-insensitive name lookup, so "Status" matches "STATUS"; returns the first match or
        /// null. Each stored translation must have a non-null Name.
        /// </summary>
        public xlgMapTranslation FindTranslation(string ToFind)
        {
            if (this.Translations == null)
                this.Translations = new System.Collections.Generic.List<xlgMapTranslation>();
            foreach (xlgMapTranslation translation in this.Translations)
                if (translation.Name.ToLower() == ToFind.ToLower())
                    return translation;
            return null;
        }

        /// <summary>
        /// Unlike FindTranslation, this compares names exactly. On a miss it returns a new
        /// translation with Name and Parent set, but does not add it to Translations, so the caller
        /// must add it for it to be saved.
        /// </summary>
        public xlgMapTranslation GetTranslation(string ToFind)
        {
            if (this.Translations == null)
                this.Translations = new System.Collections.Generic.List<xlgMapTranslation>();
            foreach (xlgMapTranslation translation in this.Translations)
                if (translation.Name == ToFind)
                    return translation;
            xlgMapTranslation map = new xlgMapTranslation();
            map.Name = ToFind;
            map.Parent = this;
            return map;
        }

        /// <summary>
        /// Matches on both the table's database, taken from the doc table's parent namespace, and
        /// TableName, each compared case-sensitively; ClassName is not compared.
        /// </summary>
        public xlgMapTable Find(xlgDocTable ToFind)
        {
            if (this.Tables == null)
                this.Tables = new System.Collections.Generic.List<xlgMapTable>();
            foreach (xlgMapTable table in this.Tables)
                if (table.Database == ToFind.Parent.Namespace && table.TableName == ToFind.TableName)
                    return table;
            return null;
        }

        /// <summary>
        /// Compares one string against both TableName and ClassName and returns the first hit in
        /// list order. A table whose class name equals another table's table name can therefore
        /// shadow it.
        /// </summary>
        public xlgMapTable Find(string ToFind)
        {
            if (this.Tables == null)
                this.Tables = new System.Collections.Generic.List<xlgMapTable>();
            foreach (xlgMapTable table in this.Tables)
                if (table.TableName == ToFind || table.ClassName == ToFind)
                    return table;
            return null;
        }

        /// <summary>
        /// Reverse lookup across all tables: finds the mapping whose resolved right side has the
        /// given ClassName and PropertyName and returns its left side. It relies on RightSideColumn
        /// having been filled by DetermineCompanion, and each table's Columns list must be non-null
        /// here.
        /// </summary>
        public xlgDocTableColumn FindRightSideColumn(xlgDocTableColumn ToFind)
        {
            if (this.Tables == null)
                this.Tables = new System.Collections.Generic.List<xlgMapTable>();
            foreach (xlgMapTable table in this.Tables)
                foreach (xlgMapTableColumn column in table.Columns)
                    if (column.RightSideColumn != null && column.RightSideColumn.ClassName == ToFind.ClassName && column.RightSideColumn.PropertyName == ToFind.PropertyName)
                        return column.LeftSideColumn;
            return null;
        }

        /// <summary>
        /// Mirror of FindRightSideColumn: it matches on the resolved left side and returns the
        /// right side. That result is null for a column without a complete mapping.
        /// </summary>
        public xlgDocTableColumn FindLeftSideColumn(xlgDocTableColumn ToFind)
        {
            if (this.Tables == null)
                this.Tables = new System.Collections.Generic.List<xlgMapTable>();
            foreach (xlgMapTable table in this.Tables)
                foreach (xlgMapTableColumn column in table.Columns)
                    if (column.LeftSideColumn != null && column.LeftSideColumn.ClassName == ToFind.ClassName && column.LeftSideColumn.PropertyName == ToFind.PropertyName)
                        return column.RightSideColumn;
            return null;
        }

        /// <summary>
        /// Get-or-create. A missing table is built from the doc table's namespace, class and table
        /// names, given an empty Columns list and added to Tables. Merely reading this indexer can
        /// therefore change what Save writes.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public xlgMapTable this[xlgDocTable ToFind]
        { 
            get
            {
                xlgMapTable t = Find(ToFind);
                if (t == null) {
                    t = new xlgMapTable();
                    t.Parent = this;
                    t.Database = ToFind.Parent.Namespace;
                    t.ClassName = ToFind.ClassName;
                    t.TableName = ToFind.TableName;
                    t.Columns = new System.Collections.Generic.List<xlgMapTableColumn>();
                    Tables.Add(t);
                }
                return t;
            }   
        }

        /// <summary>
        /// Two-step lookup: first the table by the column's parent doc table, then the column by
        /// PropertyName. Returns null when either is absent.
        /// </summary>
        public xlgMapTableColumn Find(xlgDocTableColumn Column)
        {
            xlgMapTable table = Find(Column.Parent);
            if (table != null) return table.Find(Column);
            return null;
        }

        /// <summary>
        /// Loads a map, or returns an empty one with an empty Tables list when the file does not
        /// exist. After deserializing, it restores the Parent links the XML does not carry and
        /// resolves each column against Doc. The needed docs must therefore already be registered
        /// through AddDoc.
        /// </summary>
        public static xlgMap FromFile(string XmlPath)
        {
            xlgMap map;
            if (!System.IO.File.Exists(XmlPath))
            {
                map = new xlgMap();
                map.Tables = new System.Collections.Generic.List<xlgMapTable>();
            }
            else
            {
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(XmlPath))
                {
                    System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(xlgMap));                    
                    map = (xlgMap)ser.Deserialize(reader);
                    // Parent must be set before DetermineCompanion runs, because it reads
                    // Parent.Database and Parent.TableName.
                    foreach (xlgMapTable table in map.Tables)
                    {
                        table.Parent = map;
                        foreach (xlgMapTableColumn column in table.Columns)
                        {
                            column.Parent = table;                            
                            column.DetermineCompanion();
                            // A table saved without a Database attribute takes the namespace of
                            // its first column's resolved left side, which DetermineCompanion finds
                            // in the first registered doc that holds the table.
                            if (table.Database == null || table.Database.Length == 0)
                                table.Database = column.LeftSideColumn.Parent.Parent.Namespace;
                        }
                    }
                }
            }
            // Set in both branches, so Save writes back to the path the map was loaded from or was
            // meant to be created at.
            map.FilePath = XmlPath;
            return map;
        }

        /// <summary>
        /// Loads a schema document, passing Key followed by a dot to xlgDoc.FromFile ("Sales" gives
        /// "Sales."), and registers it under Key, replacing any earlier doc with that key. Maps
        /// resolved before the replacement keep references to the old doc's columns until
        /// DetermineCompanion runs again.
        /// </summary>
        public static xlgDoc AddDoc(string XmlPath, string Key)
        {
            xlgDoc doc = xlgDoc.FromFile(XmlPath, Key + ".");
            if (Doc.ContainsKey(Key)) Doc.Remove(Key);
            Doc.Add(Key, doc);
            return doc;
        }

        /// <summary>
        /// Writes to FilePath, which FromFile sets. On a map built with new and never loaded it is
        /// null unless assigned.
        /// </summary>
        public bool Save()
        {
            return ToFile(this.FilePath);
        }

        /// <summary>
        /// Serializes into a string through a StringWriter, so the XML declaration names utf-16.
        /// The two Replace calls then drop the XML Schema namespace declaration the serializer
        /// emits and rewrite one default namespace declaration. Both are plain text replacements
        /// that do nothing when the exact text is absent.
        /// </summary>
        public string ToXml()
        {
            System.Xml.Serialization.XmlSerializer xmlSer = new System.Xml.Serialization.XmlSerializer(typeof(xlgMap));
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            System.IO.StringWriter writer = new System.IO.StringWriter(builder);
            xmlSer.Serialize(writer, this);
            writer.Flush();
            writer.Close();
            writer.Dispose();
            builder.Replace(" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", string.Empty);
            builder.Replace(" xmlns=\"http://schemas-host.example/xlgMap.xsd\"", " xmlns=\"http://schemas-host.example/\"");
            return builder.ToString();
        }

        /// <summary>
        /// Returns true whenever StringToFile returns; any exception it throws propagates to the
        /// caller.
        /// </summary>
        public bool ToFile(string XmlPath)
        {
            BraveNex.IO.FileSystem.StringToFile(XmlPath, this.ToXml());
            return true;
        }

        /// <summary>
        /// Removes the mapping attached to a doc column and clears the link that Map set. The
        /// column's table must already be present in Tables.
        /// </summary>
        public void Demap(xlgDocTableColumn Column)
        {
            if (Column.MapColumn != null)
            {
                Find(Column.Parent).Columns.Remove(Column.MapColumn);
                Column.MapColumn = null;
            }
        }

        #endregion
    }

    /// <summary>
    /// One mapped table, identified by Database and TableName; the string lookup also accepts
    /// ClassName. Its columns come from the indexer or from XML, and need Parent set before their
    /// companions can be resolved.
    /// </summary>
    [System.SerializableAttribute()]

    [System.ComponentModel.DesignerCategoryAttribute("code")]

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]

    public class xlgMapTable
    {
        [System.Xml.Serialization.XmlIgnore]
        public xlgMap Parent;

        [System.Xml.Serialization.XmlArrayItemAttribute("Column", IsNullable = false)]
        [System.Xml.Serialization.XmlArray("Columns")]
        public System.Collections.Generic.List<xlgMapTableColumn> Columns;

        /// <summary>
        /// May be empty in a saved file; FromFile then fills it from the first column's resolved
        /// doc.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Database;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TableName;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ClassName;

        #region Utility
        /// <summary>
        /// Matches on PropertyName only, case-sensitively. ColumnName is ignored here, unlike the
        /// string overload.
        /// </summary>
        public xlgMapTableColumn Find(xlgDocTableColumn ToFind)
        {
            if (this.Columns == null)
                this.Columns = new System.Collections.Generic.List<xlgMapTableColumn>();
            foreach (xlgMapTableColumn col in this.Columns)
                if (col.PropertyName == ToFind.PropertyName)
                    return col;
            return null;
        }

        public xlgMapTableColumn Find(string ToFind)
        {
            if (this.Columns == null)
                this.Columns = new System.Collections.Generic.List<xlgMapTableColumn>();
            foreach (xlgMapTableColumn col in this.Columns)
                if (col.PropertyName == ToFind || col.ColumnName == ToFind)
                    return col;
            return null;
        }

        /// <summary>
        /// Get-or-create for a doc column. A new entry copies ColumnName and PropertyName and
        /// resolves its sides through DetermineCompanion while Parent is already set. Only then is
        /// it added to Columns, so if resolution throws, nothing is added.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public xlgMapTableColumn this[xlgDocTableColumn ToFind]
        { 
            get
            {
                xlgMapTableColumn tc = Find(ToFind);
                if (tc == null) {
                    tc = new xlgMapTableColumn();
                    tc.Parent = this;
                    tc.ColumnName = ToFind.ColumnName;
                    tc.PropertyName = ToFind.PropertyName;
                    tc.DetermineCompanion();
                    Columns.Add(tc);
                }
                return tc;
            }   
        }

        /// <summary>
        /// Builds a dotted reference from the left doc's CodePrefix (empty when null), this table's
        /// ClassName and the column's PropertyName. With prefix "Sales.", class Order and property
        /// Total, the result is "Sales.Order.Total".
        /// </summary>
        public string ColumnLeftSide(xlgDoc Left, xlgMapTableColumn LeftColumn)
        {
            return (Left.CodePrefix != null ? Left.CodePrefix : string.Empty) + this.ClassName + "." + LeftColumn.PropertyName;
        }

        /// <summary>
        /// Links a doc column to a right-side column. It gets or creates the entry for LeftColumn
        /// and stores the right column's database, table and column names. It clears CustomMapping
        /// so RightSide generates the expression, re-resolves both sides, and records the entry on
        /// LeftColumn so Demap can remove it. Nothing happens when either argument is null.
        /// </summary>
        public void Map(xlgDocTableColumn LeftColumn, xlgDocTableColumn RightColumn)
        {
            if (LeftColumn != null && RightColumn != null)
            {
                xlgMapTableColumn column = this[LeftColumn];
                if (column != null)
                {
                    column.MappedDatabaseName = RightColumn.Parent.Parent.Namespace;
                    column.MappedTableName = RightColumn.Parent.TableName;
                    column.MappedColumnName = RightColumn.ColumnName;
                    column.CustomMapping = null;
                    column.DetermineCompanion();
                    LeftColumn.MapColumn = column;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// One column mapping. The serialized attributes identify the left column by its table and
    /// ColumnName, and the right column by the Mapped* names. The resolved doc columns and the
    /// RightSide and LeftSide expressions are derived from them.
    /// </summary>
    [System.SerializableAttribute()]

    [System.ComponentModel.DesignerCategoryAttribute("code")]

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]

    public class xlgMapTableColumn
    {
        [System.Xml.Serialization.XmlIgnore]
        public xlgMapTable Parent;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ColumnName;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PropertyName;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MappedDatabaseName;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MappedTableName;

        /// <summary>
        /// Never read when resolving. DetermineCompanion overwrites it with the mapped database
        /// name and the right column's class name, for example "Sales.Order".
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MappedObjectName;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MappedColumnName;

        /// <summary>
        /// When set, RightSide returns this text verbatim instead of the generated expression, but
        /// only once both sides resolve; Map clears it.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CustomMapping;

        #region Utility
        /// <summary>
        /// LeftSideColumn and RightSideColumn are filled by DetermineCompanion from Doc, not from
        /// the XML attributes above. They hold whichever doc column instances were current at the
        /// last resolution.
        /// </summary>
        public xlgDocTableColumn KeyColumn;
        public xlgDocTableColumn LeftSideColumn;
        public xlgDocTableColumn RightSideColumn;

        /// <summary>
        /// Generated C# expression that reads the right column from an object named Source and
        /// converts it to the left column's type. It is recomputed on every read, calling
        /// DetermineCompanion each time, and is null when either side does not resolve. The empty
        /// setter lets XmlSerializer write the value on save, while any value read back from a file
        /// is discarded.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string RightSide
        {
            get {
                if (DetermineCompanion())
                {
                    if (CustomMapping != null)
                        return CustomMapping;
                    string Result = "Source." + RightSideColumn.PropertyName;
                    // The conversion is chosen by the left type, then the right type. Pairs not
                    // listed, such as a DateTime left side or a string right side for a numeric
                    // left, keep the plain Source.Property text.
                    switch (LeftSideColumn.CSharpVariableType)
                    {
                        case "string":
                            switch (RightSideColumn.CSharpVariableType)
                            {
                                case "string":
                                    // Truncation is emitted only when the left column is shorter.
                                    // With left MaxLength 10 and right property Name this gives
                                    // (Source.Name == null || Source.Name.Length <= 10 ?
                                    // Source.Name : Source.Name.Substring(0, 10)).
                                    if (LeftSideColumn.MaxLength < RightSideColumn.MaxLength)
                                        Result = "(" + Result + " == null || " + Result + ".Length <= " + LeftSideColumn.MaxLength + " ? " + Result + " : " + Result + ".Substring(0, " + LeftSideColumn.MaxLength + "))";
                                    break;
                                case "int":
                                case "decimal":
                                case "float":
                                case "short":
                                case "long":
                                case "DateTime":
                                    // A numeric or DateTime source becomes text through its
                                    // default ToString.
                                    Result += ".ToString()";
                                    break;
                            }
                            break;
                        case "int":
                        case "decimal":
                        case "float":
                        case "short":
                        case "long":
                            switch (RightSideColumn.CSharpVariableType)
                            {
                                case "int":
                                case "decimal":
                                case "float":
                                case "short":
                                case "long":
                                    // Numeric-to-numeric pairs always get an explicit cast, even
                                    // between equal types, giving for example "(int) Source.Qty".
                                    Result = "(" + LeftSideColumn.CSharpVariableType + ") " + Result;
                                    break;
                            }
                            break;
                    }
                    return Result;
                }
                return null;
            }
            set { }
        }

        /// <summary>
        /// Text for the left column as a member of Source. It is null unless both sides resolve,
        /// since it uses the same DetermineCompanion check as RightSide, and its setter likewise
        /// ignores values read from XML.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string LeftSide
        {
            get
            {
                if (DetermineCompanion())
                    return "Source." + LeftSideColumn.PropertyName;
                return null;
            }
            set { }
        }

        #endregion
        /// <summary>
        /// Resolves LeftSideColumn from the shared Doc registry by Parent.Database (when empty, the
        /// first doc that holds the table), Parent.TableName and ColumnName, then RightSideColumn
        /// from the three Mapped* names.
        /// Returns true only when both sides resolve. Parent and the Doc entry for Parent.Database
        /// must already exist; a key missing from Doc makes the dictionary lookup throw rather than
        /// return false.
        /// </summary>
        public bool DetermineCompanion()
        {                        
            // LeftSideColumn is overwritten on every call, so a column whose table or doc was
            // reloaded picks up the current xlgDocTableColumn instance rather than a stale one.
            // A table with no Database is looked up in the first registered doc that holds it.
            xlgDoc doc = null;
            if (Parent.Database != null && Parent.Database.Length > 0)
                doc = xlgMap.Doc[Parent.Database];
            else
                foreach (xlgDoc candidate in xlgMap.Doc.Values)
                    if (doc == null && candidate[Parent.TableName] != null)
                        doc = candidate;
            LeftSideColumn = doc[Parent.TableName][ColumnName];
            if (LeftSideColumn != null)
            {
                // Copies the owning table's names onto the doc column, so FindRightSideColumn and
                // FindLeftSideColumn can compare ClassName directly on the column.
                LeftSideColumn.TableName = LeftSideColumn.Parent.TableName;
                LeftSideColumn.ClassName = LeftSideColumn.Parent.ClassName;
                // A mapping missing any of the three names counts as unmapped: RightSideColumn is
                // cleared and the method returns false.
                if (MappedDatabaseName != null && MappedTableName != null && MappedColumnName != null)
                {
                    RightSideColumn = xlgMap.Doc[MappedDatabaseName][MappedTableName][MappedColumnName];
                    // A name that matches no column leaves RightSideColumn null and returns false,
                    // without touching MappedObjectName.
                    if (RightSideColumn != null)
                    {
                        RightSideColumn.TableName = RightSideColumn.Parent.TableName;
                        RightSideColumn.ClassName = RightSideColumn.Parent.ClassName;
                        MappedObjectName = MappedDatabaseName + "." + RightSideColumn.Parent.ClassName;
                        return true;
                    } 
                }
                else
                {
                    RightSideColumn = null;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Key definition shaped like xlgMapTable: it lists key columns with a Primary flag and
    /// optional mapped names. Its indexer creates entries without resolving anything against Doc.
    /// </summary>
    [System.SerializableAttribute()]

    [System.ComponentModel.DesignerCategoryAttribute("code")]

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]

    public class xlgMapKey
    {
        [System.Xml.Serialization.XmlArrayItemAttribute("Column", IsNullable = false)]
        [System.Xml.Serialization.XmlArray("Columns")]
        public System.Collections.Generic.List<xlgMapKeyColumn> Columns;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Database;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TableName;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ClassName;

        [System.Xml.Serialization.XmlIgnore]
        public xlgMap Parent;

        #region Utility
        /// <summary>
        /// The doc-column and map-column overloads match on PropertyName only; the string overload
        /// also accepts ColumnName.
        /// </summary>
        public xlgMapKeyColumn Find(xlgDocTableColumn ToFind)
        {
            if (this.Columns == null)
                this.Columns = new System.Collections.Generic.List<xlgMapKeyColumn>();
            foreach (xlgMapKeyColumn col in this.Columns)
                if (col.PropertyName == ToFind.PropertyName)
                    return col;
            return null;
        }

        public xlgMapKeyColumn Find(xlgMapTableColumn ToFind)
        {
            if (this.Columns == null)
                this.Columns = new System.Collections.Generic.List<xlgMapKeyColumn>();
            foreach (xlgMapKeyColumn col in this.Columns)
                if (col.PropertyName == ToFind.PropertyName)
                    return col;
            return null;
        }

        public xlgMapKeyColumn Find(string ToFind)
        {
            if (this.Columns == null)
                this.Columns = new System.Collections.Generic.List<xlgMapKeyColumn>();
            foreach (xlgMapKeyColumn col in this.Columns)
                if (col.PropertyName == ToFind || col.ColumnName == ToFind)
                    return col;
            return null;
        }

        /// <summary>
        /// Get-or-create: a missing key column copies the doc column's names and is appended to
        /// Columns, with Primary left false.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public xlgMapKeyColumn this[xlgDocTableColumn ToFind]
        { 
            get
            {
                xlgMapKeyColumn column = Find(ToFind);
                if (column == null) {
                    column = new xlgMapKeyColumn();
                    column.Parent = this;
                    column.ColumnName = ToFind.ColumnName;
                    column.PropertyName = ToFind.PropertyName;
                    Columns.Add(column);
                }
                return column;
            }   
        }

        #endregion
    }

    /// <summary>
    /// Serialized key column; Primary is written as an attribute and reads back as false when
    /// absent.
    /// </summary>
    [System.SerializableAttribute()]

    [System.ComponentModel.DesignerCategoryAttribute("code")]

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]

    public class xlgMapKeyColumn
    {

        [System.Xml.Serialization.XmlIgnore]
        public xlgMapKey Parent;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ColumnName;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PropertyName;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Primary;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MappedDatabaseName;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MappedTableName;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MappedColumnName;
    }

    /// <summary>
    /// Named lookup table of In/Out items. Name is what Combine and FindTranslation use to tell
    /// translations apart; this code carries the other attributes through serialization unchanged.
    /// </summary>
    [System.SerializableAttribute()]

    [System.ComponentModel.DesignerCategoryAttribute("code")]

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]

    public class xlgMapTranslation
    {
        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        [System.Xml.Serialization.XmlArray("Items")]
        public System.Collections.Generic.List<xlgMapTranslationItem> Items;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Switch;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Returns;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Default;

        [System.Xml.Serialization.XmlIgnore]
        public xlgMap Parent;

        #region Utility
        /// <summary>
        /// Exact, case-sensitive match on In, unlike the case-insensitive name lookup on xlgMap;
        /// returns the first match.
        /// </summary>
        public xlgMapTranslationItem Find(string ToFind)
        {
            if (this.Items == null)
                this.Items = new System.Collections.Generic.List<xlgMapTranslationItem>();
            foreach (xlgMapTranslationItem item in this.Items)
                if (item.In == ToFind)
                    return item;
            return null;
        }

        /// <summary>
        /// Get-or-create keyed by In. It relies on Find having replaced a null Items list before
        /// the Add.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public xlgMapTranslationItem this[string ToFind]
        { 
            get
            {
                xlgMapTranslationItem item = this.Find(ToFind);
                if (item == null) {
                    item = new xlgMapTranslationItem();
                    item.Parent = this;
                    item.In = ToFind;
                    this.Items.Add(item);
                }
                return item;
            }   
        }
        #endregion
    }

    /// <summary>
    /// One entry of a translation. In is the key used by Find and the indexer; Out, Custom and Note
    /// are stored as given.
    /// </summary>
    [System.SerializableAttribute()]

    [System.ComponentModel.DesignerCategoryAttribute("code")]

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]

    public class xlgMapTranslationItem
    {

        [System.Xml.Serialization.XmlIgnore]
        public xlgMapTranslation Parent;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string In;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Out;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Custom;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Note;
    }
}
