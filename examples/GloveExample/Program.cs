/*
 * Loads two schema documents under their keys, then a map file. With nine arguments, it also maps
 * one left column to one right column and opens the translation editor for it. Finally it prints
 * every mapped assignment as a line of C# and saves the map.
 */
namespace BraveNex.Glove.Example
{
    using System;
    using BraveNex.Glove.Library;

    public static class Program
    {
        /// <summary>
        /// GloveExample map.xml leftKey leftDoc.xml rightKey rightDoc.xml
        ///     [leftTable leftColumn rightTable rightColumn]
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // Five arguments only load, print and save; nine also map the named column pair.
            if (args.Length != 5 && args.Length != 9)
            {
                Console.Error.WriteLine("usage: GloveExample <map.xml> <left key> <left doc.xml> <right key> <right doc.xml> [<left table> <left column> <right table> <right column>]");
                return 1;
            }
            // AddDoc takes the document path first and its key second.
            xlgMap.AddDoc(args[2], args[1]);
            xlgMap.AddDoc(args[4], args[3]);
            xlgMap map = xlgMap.FromFile(args[0]);
            if (args.Length == 9)
            {
                xlgDocTable leftTable = xlgMap.Doc[args[1]][args[5]];
                xlgDocTableColumn leftColumn = leftTable[args[6]];
                // The left table's map table maps the left column to the right column found by
                // key, table and column name.
                map[leftTable].Map(leftColumn, xlgMap.Doc[args[3]][args[7]][args[8]]);
                Console.WriteLine(Translate.Edit(leftColumn.MapColumn));
            }
            foreach (xlgMapTable table in map.Tables)
                foreach (xlgMapTableColumn column in table.Columns)
                    Console.WriteLine(column.LeftSide + " = " + column.RightSide + ";");
            map.Save();
            return 0;
        }
    }
}
