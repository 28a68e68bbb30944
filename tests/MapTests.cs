/*
 * Tests the mapping model against two small schema documents written to a temp folder. They cover
 * AddDoc registration, generated copy expressions, demapping, saving and reloading, combining
 * maps, and the look-ups. Mapped builds the shared fixture. Because xlgMap.Doc is a shared
 * registry, each call re-registers L and R and replaces whatever earlier tests left there. Left
 * re-reads a column from the registry on every call, so it always sees the currently registered L.
 */
namespace BraveNex.Tests
{
    using System.IO;
    using BraveNex.Glove.Library;
    using Xunit;

    public class MapTests
    {
        /// <summary>
        /// Shared by every test here and by TranslateTests through Mapped; the files in it are
        /// rewritten on each call.
        /// </summary>
        internal static string Dir = Path.Combine(Path.GetTempPath(), "glove-tests");

        /// <summary>
        /// Writes a one-table document named after Namespace into Dir and returns its path. Columns
        /// is raw Column XML spliced in, so an empty string gives a table with no columns.
        /// </summary>
        static string Doc(string Namespace, string TableName, string ClassName, string Columns)
        {
            Directory.CreateDirectory(Dir);
            string path = Path.Combine(Dir, Namespace + ".xml");
            File.WriteAllText(path, "<xlgDoc Namespace='" + Namespace + "'><Tables><Table TableName='" + TableName + "' ClassName='" + ClassName + "'><Columns>" + Columns + "</Columns></Table></Tables></xlgDoc>");
            return path;
        }

        // Registers a left doc "L" and a right doc "R", and maps four left columns of L's table.
        internal static xlgMap Mapped()
        {
            xlgMap.AddDoc(Doc("L", "tblLeft", "Left",
                "<Column ColumnName='name' PropertyName='Name' CSharpVariableType='string' MaxLength='10' />" +
                "<Column ColumnName='code' PropertyName='Code' CSharpVariableType='string' MaxLength='50' />" +
                "<Column ColumnName='qty' PropertyName='Qty' CSharpVariableType='int' />" +
                "<Column ColumnName='total' PropertyName='Total' CSharpVariableType='string' MaxLength='20' />" +
                "<Column ColumnName='note' PropertyName='Note' CSharpVariableType='string' MaxLength='20' />"), "L");
            xlgMap.AddDoc(Doc("R", "tblRight", "Right",
                "<Column ColumnName='r_name' PropertyName='RName' CSharpVariableType='string' MaxLength='50' />" +
                "<Column ColumnName='r_code' PropertyName='RCode' CSharpVariableType='string' MaxLength='50' />" +
                "<Column ColumnName='r_qty' PropertyName='RQty' CSharpVariableType='short' />" +
                "<Column ColumnName='r_total' PropertyName='RTotal' CSharpVariableType='decimal' />"), "R");
            // The file does not exist, so this starts from an empty map, as the end of
            // SavedMapLoadsBack checks.
            xlgMap map = xlgMap.FromFile(Path.Combine(Dir, "none.xml"));
            xlgDocTable left = xlgMap.Doc["L"]["tblLeft"];
            xlgDocTable right = xlgMap.Doc["R"]["tblRight"];
            // Each left column maps to the right column with the same name plus an r_ prefix; note
            // is left unmapped.
            foreach (string name in new[] { "name", "code", "qty", "total" })
                map[left].Map(left[name], right["r_" + name]);
            return map;
        }

        static xlgDocTableColumn Left(string ColumnName)
        {
            return xlgMap.Doc["L"]["tblLeft"][ColumnName];
        }

        [Fact]
        public void AddDocRegistersUnderItsKeyAndReplacesTheEarlierDoc()
        {
            // AddDoc returns the loaded document, sets CodePrefix to the key plus a dot, here
            // "K.", and links each table and column to its parent.
            xlgDoc first = xlgMap.AddDoc(Doc("K", "t1", "T1", "<Column ColumnName='c' PropertyName='C' CSharpVariableType='string' MaxLength='5' />"), "K");
            Assert.Same(first, xlgMap.Doc["K"]);
            Assert.Equal("K.", first.CodePrefix);
            Assert.Same(first, first["t1"].Parent);
            Assert.Same(first["t1"], first["t1"]["c"].Parent);
            Assert.Equal(5, first["t1"]["c"].MaxLength);
            Assert.Null(first["none"]);
            Assert.Null(first["t1"]["none"]);

            // Adding under the same key again replaces the document instead of merging, so t1 is
            // gone.
            xlgDoc second = xlgMap.AddDoc(Doc("K", "t2", "T2", ""), "K");
            Assert.Same(second, xlgMap.Doc["K"]);
            Assert.Null(second["t1"]);
        }

        [Fact]
        public void MapGeneratesTheCopyOfEachValue()
        {
            xlgMap map = Mapped();
            xlgMapTable table = map.Find("tblLeft");
            // r_name allows 50 characters but name only 10, so the copy is cut to 10 with a null
            // check; code is 50 to 50 and copies as is.
            Assert.Equal("(Source.RName == null || Source.RName.Length <= 10 ? Source.RName : Source.RName.Substring(0, 10))", table.Find("name").RightSide);
            Assert.Equal("Source.RCode", table.Find("code").RightSide);
            // short to int gets a cast, and decimal to string gets ToString().
            Assert.Equal("(int) Source.RQty", table.Find("qty").RightSide);
            Assert.Equal("Source.RTotal.ToString()", table.Find("total").RightSide);
            Assert.Equal("Source.Name", table.Find("name").LeftSide);
            // MappedObjectName is the right key, a dot and the right class; ColumnLeftSide joins
            // key, class and property, as in L.Left.Qty.
            Assert.Equal("R.Right", table.Find("name").MappedObjectName);
            Assert.Equal("L.Left.Qty", table.ColumnLeftSide(xlgMap.Doc["L"], table.Find("qty")));

            // A CustomMapping replaces the generated right side word for word.
            table.Find("code").CustomMapping = "Source.RCode.Trim()";
            Assert.Equal("Source.RCode.Trim()", table.Find("code").RightSide);
            // Indexing the table with the unmapped note column gives a column whose RightSide is
            // null.
            Assert.Null(table[Left("note")].RightSide);
        }

        [Fact]
        public void DemapRemovesTheMapping()
        {
            xlgMap map = Mapped();
            Assert.NotNull(map.Find(Left("qty")));
            // Demap drops the table column and clears the document column's MapColumn, leaving
            // three of the four.
            map.Demap(Left("qty"));
            Assert.Null(map.Find(Left("qty")));
            Assert.Null(Left("qty").MapColumn);
            // The table is found here by class name, while MapGeneratesTheCopyOfEachValue finds it
            // by table name.
            Assert.Equal(3, map.Find("Left").Columns.Count);
        }

        [Fact]
        public void SavedMapLoadsBackAndResolvesBothSides()
        {
            xlgMap map = Mapped();
            map.FilePath = Path.Combine(Dir, "map.xml");
            // Save returns true on success and writes to FilePath, which FromFile keeps on the
            // loaded map.
            Assert.True(map.Save());

            xlgMap loaded = xlgMap.FromFile(map.FilePath);
            Assert.Equal(map.FilePath, loaded.FilePath);
            xlgMapTable table = Assert.Single(loaded.Tables);
            // Loading restores each table's Parent link and Database key.
            Assert.Same(loaded, table.Parent);
            Assert.Equal("L", table.Database);
            Assert.Equal(4, table.Columns.Count);
            xlgMapTableColumn qty = table.Find("qty");
            Assert.Equal("R", qty.MappedDatabaseName);
            Assert.Equal("tblRight", qty.MappedTableName);
            Assert.Equal("r_qty", qty.MappedColumnName);
            // The saved column names resolve to the same registered document columns, and the
            // right side is generated again from them.
            Assert.Same(Left("qty"), qty.LeftSideColumn);
            Assert.Same(xlgMap.Doc["R"]["tblRight"]["r_qty"], qty.RightSideColumn);
            Assert.Equal("(int) Source.RQty", qty.RightSide);

            // A table added with no columns, and a table saved without its Database, load back.
            Assert.Empty(loaded[xlgMap.Doc["R"]["tblRight"]].Columns);
            Assert.Null(loaded.FindLeftSideColumn(Left("note")));
            loaded.Save();
            // The file is rewritten as UTF-16 without the Database attribute, and the load below
            // must still recover L for the table.
            File.WriteAllText(map.FilePath, File.ReadAllText(map.FilePath).Replace(" Database=\"L\"", ""), System.Text.Encoding.Unicode);
            loaded = xlgMap.FromFile(map.FilePath);
            Assert.Equal("L", loaded.Tables[0].Database);
            Assert.Equal("(int) Source.RQty", loaded.Tables[0].Find("qty").RightSide);
            Assert.Empty(loaded.Tables[1].Columns);

            xlgMap missing = xlgMap.FromFile(Path.Combine(Dir, "missing.xml"));
            Assert.Empty(missing.Tables);
            Assert.Equal(Path.Combine(Dir, "missing.xml"), missing.FilePath);
        }

        [Fact]
        public void CombineAppendsTablesAndSkipsKnownTranslations()
        {
            xlgMap map = Mapped();
            // GetTranslation creates a translation without adding it to the map; once
            // Translations.Add has run, it returns that same object.
            xlgMapTranslation kept = map.GetTranslation("L.Left.Name");
            Assert.Null(map.FindTranslation("L.Left.Name"));
            map.Translations.Add(kept);
            Assert.Same(kept, map.GetTranslation("L.Left.Name"));
            // The indexer adds an item for a new In value, so Find returns that item and Items
            // holds exactly one.
            kept["a"].Out = "A";
            Assert.Same(kept["a"], kept.Find("a"));
            Assert.Single(kept.Items);

            xlgMap other = Mapped();
            // One name differs from map's existing translation only in case, and the other is new.
            foreach (string name in new[] { "l.left.name", "L.Left.Qty" })
            {
                xlgMapTranslation translation = other.GetTranslation(name);
                other.Translations.Add(translation);
            }
            // Combine appends other's tables, giving two. It adds only translations whose names
            // are not present yet, compared case-insensitively, so kept stays and Qty is added.
            map.Combine(other);

            Assert.Equal(2, map.Tables.Count);
            Assert.Equal(2, map.Translations.Count);
            Assert.Same(kept, map.FindTranslation("L.LEFT.NAME"));
            Assert.NotNull(map.FindTranslation("L.Left.Qty"));
        }

        [Fact]
        public void LookUpsFindMappedTablesAndColumns()
        {
            xlgMap map = Mapped();
            xlgDocTable left = xlgMap.Doc["L"]["tblLeft"];
            xlgDocTableColumn rightQty = xlgMap.Doc["R"]["tblRight"]["r_qty"];
            // A table is found by its document table or by class name; R's table was never mapped,
            // so it gives null.
            Assert.Same(map.Find(left), map.Find("Left"));
            Assert.Null(map.Find(xlgMap.Doc["R"]["tblRight"]));
            Assert.Same(Left("qty").MapColumn, map.Find(Left("qty")));
            // FindLeftSideColumn returns the right document column a left column maps to, and
            // FindRightSideColumn leads back; unmapped note gives null.
            Assert.Same(rightQty, map.FindLeftSideColumn(Left("qty")));
            Assert.Same(Left("qty"), map.FindRightSideColumn(rightQty));
            Assert.Null(map.FindLeftSideColumn(Left("note")));

            xlgMapKey key = new xlgMapKey();
            // The key's indexer adds a key column for the document column on first use and returns
            // the same one afterwards; Find matches by property name.
            xlgMapKeyColumn keyColumn = key[Left("qty")];
            Assert.Equal("qty", keyColumn.ColumnName);
            Assert.Same(keyColumn, key[Left("qty")]);
            Assert.Same(keyColumn, key.Find("Qty"));
        }
    }
}
