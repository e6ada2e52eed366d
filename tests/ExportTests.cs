/*
 * Checks that piece-table data survives export to the client format and import back into a model.
 * CreateDocument builds a 19-character document that exercises every structure, and
 * PieceTableExporter.ToHashtable cuts it into a window of text chunks plus the structures.
 * ClientJson serialises that hashtable and parses it again, which gives the string keys the client
 * would send, and FromHashtable reads the result into an empty model. Describe then flattens
 * source and target into strings so a single equality covers runs, paragraphs, fields, bookmarks,
 * permissions, table cells, sections and lists. Protection properties and range permissions get
 * their own round trips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Web.ASPxRichEdit.Export;
using DevExpress.XtraRichEdit.Model;
using RichEdit.Example;
using Xunit;

namespace RichEdit.Tests {
    public class ExportTests {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test has its own WebCaches, shared
        /// only by the exporter calls inside that test.
        /// </summary>
        readonly WebCaches webCaches = new WebCaches();

        // "Hello world\r" and "Second\r" in three runs, the second paragraph in a list, with two fields,
        // a bookmark, a table and a range permission.
        static DocumentModel CreateDocument() {
            DocumentModel model = new DocumentModel();
            PieceTable pieceTable = model.MainPieceTable;
            pieceTable.Runs.Add(new TextRun("Hello ") { CharacterProperties = { FontName = "Arial", FontSize = 11 } });
            pieceTable.Runs.Add(new TextRun("world\r") { CharacterProperties = { FontBold = true } });
            pieceTable.Runs.Add(new TextRun("Second\r") { CharacterStyleIndex = 1 });
            // The paragraph spans line up with the runs: 0 plus 12 covers "Hello world\r", and 12
            // plus 7 covers "Second\r", for 19 characters in all.
            pieceTable.Paragraphs.Add(new Paragraph(new DocumentLogPosition(0), 12) { ParagraphStyleIndex = 1, Tabs = { 720, 1440 } });
            pieceTable.Paragraphs.Add(new Paragraph(new DocumentLogPosition(12), 7));
            pieceTable.Paragraphs[0].ParagraphProperties.Info.LeftIndent = 360;
            // The list has to exist at index 0 before AddNumberingListToParagraph can refer to it.
            model.NumberingLists.Add(new NumberingList(model, new AbstractNumberingListIndex(0)));
            pieceTable.AddNumberingListToParagraph(pieceTable.Paragraphs[1], new NumberingListIndex(0), 2);
            // The positions are start, separator and end, matching the order Describe prints. Both
            // fields carry Index 4, which the import does not keep.
            pieceTable.Fields.Add(new Field(new DocumentLogPosition(0), new DocumentLogPosition(3), new DocumentLogPosition(5)) { Index = 4 });
            pieceTable.Fields.Add(new Field(new DocumentLogPosition(6), new DocumentLogPosition(8), new DocumentLogPosition(10)) { Index = 4 });
            // Positions 6 to 11 cover "world", ending just before the first paragraph mark.
            pieceTable.Bookmarks.Add(new Bookmark(pieceTable, new DocumentLogPosition(6), new DocumentLogPosition(11)) { Name = "greeting" });
            pieceTable.RangePermissions.Add(CreateRangePermission(pieceTable));
            // The single cell holds paragraph 1, both as its start and as its end.
            pieceTable.Tables.Add(new Table { Index = 0, Rows = { new TableRow { Height = 300, Cells = { new TableCell { PreferredWidth = 2000, StartParagraphIndex = new ParagraphIndex(1), EndParagraphIndex = new ParagraphIndex(1) } } } } });
            return model;
        }
        static RangePermission CreateRangePermission(PieceTable pieceTable) {
            // Positions 12 to 19 cover the whole second paragraph "Second\r", so Length reads back
            // as 7.
            return new RangePermission(pieceTable, new DocumentLogPosition(12), new DocumentLogPosition(19)) { UserName = "anna", Group = "Editors" };
        }
        static ArrayList Sections() {
            // One client section whose two values, 0 and 19, match the start and end of the
            // 19-character text.
            return new ArrayList { ClientJson.Parse("{'0':0,'1':19}") };
        }
        /// <summary>
        /// Groups are joined by " | ", items within a group by ";" and values within an item by
        /// ",". Any difference in one structure therefore changes the string, and the assertion
        /// failure shows where.
        /// </summary>
        static string Describe(DocumentModel model) {
            PieceTable pieceTable = model.MainPieceTable;
            return string.Join(" | ", new IEnumerable<object>[] {
                pieceTable.Runs.Select(run => string.Join(",", run.Text, run.CharacterStyleIndex, run.CharacterProperties.FontName, run.CharacterProperties.FontSize, run.CharacterProperties.FontBold)),
                pieceTable.Paragraphs.Select(p => string.Join(",", p.LogPosition.ToInt(), p.Length, p.ParagraphStyleIndex, p.ParagraphProperties.Info.LeftIndent, string.Join("/", p.Tabs), p.NumberingListIndex.ToInt(), p.ListLevelIndex)),
                pieceTable.Fields.Select(f => string.Join(",", f.Index, f.StartPosition.ToInt(), f.SeparatorPosition.ToInt(), f.EndPosition.ToInt())),
                pieceTable.Bookmarks.Select(b => string.Join(",", b.Name, b.Start.ToInt(), b.Length)),
                pieceTable.RangePermissions.Select(r => string.Join(",", r.UserName, r.Group, r.Start.ToInt(), r.Length)),
                pieceTable.Tables.SelectMany(t => t.Rows).SelectMany(r => r.Cells.Select(c => string.Join(",", r.Height, c.PreferredWidth, c.StartParagraphIndex.ToInt(), c.EndParagraphIndex.ToInt()))),
                model.Sections.Select(s => s.FirstParagraphIndex.ToInt() + "-" + s.LastParagraphIndex.ToInt()),
                model.NumberingLists.Select(list => (object)list.ParagraphCount)
            }.Select(items => string.Join(";", items)));
        }

        [Fact]
        public void ToHashtableSendsTheStructuresOnlyWithTheWindowAtZeroAndCutsChunksByTheChunkLength() {
            // The arguments are start 0, end 19 and chunk length 8. The 19 characters split as 8,
            // 8 and 3: "Hello wo", "rld\rSeco" and "nd\r".
            Hashtable first = PieceTableExporter.ToHashtable(CreateDocument().MainPieceTable, webCaches, 0, 19, 8);
            Assert.Equal(new int[] { 2, 1, 1, 1 }, new JSONEnumLoadPieceTable[] { JSONEnumLoadPieceTable.Fields, JSONEnumLoadPieceTable.Bookmarks, JSONEnumLoadPieceTable.Tables, JSONEnumLoadPieceTable.RangePermissions }.Select(key => ((ArrayList)first[(int)key]).Count));
            ArrayList chunks = (ArrayList)first[(int)JSONEnumLoadPieceTable.Chunks];
            Assert.Equal(new string[] { "Hello wo", "rld\rSeco", "nd\r" }, chunks.Cast<Hashtable>().Select(chunk => chunk[(int)JSONChunkProperty.TextBuffer]));
            // The middle chunk covers positions 8 to 15, which fall partly in "world\r" (6 to 11)
            // and partly in "Second\r" (12 to 18), so it carries two runs.
            Assert.Equal(2, ((ArrayList)((Hashtable)chunks[1])[(int)JSONChunkProperty.Runs]).Count);
            Assert.Equal(2, ((ArrayList)first[(int)JSONEnumLoadPieceTable.Paragraphs]).Count);

            // Starting at 13 returns only chunks and paragraphs. The end of 100 goes past the
            // text, yet the only chunk still ends at position 18 with "econd\r". Only the second
            // paragraph (12 to 18) contains the window.
            Hashtable later = PieceTableExporter.ToHashtable(CreateDocument().MainPieceTable, webCaches, 13, 100, 8);
            Assert.Equal(new int[] { (int)JSONEnumLoadPieceTable.Chunks, (int)JSONEnumLoadPieceTable.Paragraphs }, later.Keys.Cast<int>().OrderBy(key => key));
            Assert.Equal("econd\r", ((Hashtable)((ArrayList)later[(int)JSONEnumLoadPieceTable.Chunks])[0])[(int)JSONChunkProperty.TextBuffer]);
            Assert.Single((ArrayList)later[(int)JSONEnumLoadPieceTable.Paragraphs]);
        }

        [Fact]
        public void FromHashtableReadsBackWhatTheClientSendsOfAnExport() {
            DocumentModel source = CreateDocument();
            // The chunk length of 100 keeps the whole text in a single chunk. Going through JSON
            // and back gives the hashtable the shape of a client request.
            Hashtable client = ClientJson.Parse(ClientJson.ToJson(PieceTableExporter.ToHashtable(source.MainPieceTable, webCaches, 0, 19, 100)));
            DocumentModel target = new DocumentModel();
            // The target needs the same numbering list at index 0 so the second paragraph's list
            // reference can resolve.
            target.NumberingLists.Add(new NumberingList(target, new AbstractNumberingListIndex(0)));
            PieceTableExporter.FromHashtable(target, target.MainPieceTable, client, webCaches, Sections(), new Dictionary<int, PieceTable>());
            // The import numbers fields by position, 0 and 1, so the source's Index 4 values are
            // set to match before comparing.
            source.MainPieceTable.Fields[1].Index = 1;
            source.MainPieceTable.Fields[0].Index = 0;
            // The import creates a section over paragraphs 0 to 1 from Sections(), so the source
            // gets the equivalent section to make Describe agree.
            source.Sections.Add(new Section { LastParagraphIndex = new ParagraphIndex(1) });
            Assert.Equal(Describe(source), Describe(target));
        }

        [Fact]
        public void AnUnknownMaskedParagraphPropertiesIndexStopsTheImport() {
            Hashtable client = ClientJson.Parse(ClientJson.ToJson(PieceTableExporter.ToHashtable(CreateDocument().MainPieceTable, webCaches, 0, 19, 100)));
            ((Hashtable)((ArrayList)client["1"])[0])[JSONImportHelper.StringKey(JSONParagraphProperty.MaskedParagraphPropertiesIndex)] = 99;
            DocumentModel target = new DocumentModel();
            Exception exception = Assert.Throws<Exception>(() => PieceTableExporter.FromHashtable(target, target.MainPieceTable, client, webCaches, Sections(), new Dictionary<int, PieceTable>()));
            Assert.Contains("maskedParagraphPropertiesIndex", exception.Message);
        }

        [Fact]
        public void ProtectionPropertiesComeBackWithTheirHashes() {
            DocumentProtectionProperties source = new DocumentProtectionProperties { EnforceProtection = true, ProtectionType = DocumentProtectionType.ReadOnly, HashAlgorithmType = HashAlgorithmType.Sha512,
                HashIterationCount = 100000, PasswordHash = new byte[] { 1, 2, 250 }, PasswordPrefix = new byte[] { 3 }, Word2003PasswordHash = new byte[] { 4, 5 }, OpenOfficePasswordHash = new byte[] { 6 } };
            DocumentProtectionProperties target = new DocumentProtectionProperties();
            ProtectionPropertiesExporter.FromHashtable(ClientJson.Parse(ClientJson.ToJson(ProtectionPropertiesExporter.ToHashtable(source))), target);
            Assert.Equal(new object[] { true, DocumentProtectionType.ReadOnly, HashAlgorithmType.Sha512, 100000 }, new object[] { target.EnforceProtection, target.ProtectionType, target.HashAlgorithmType, target.HashIterationCount });
            Assert.Equal(new byte[][] { source.PasswordHash, source.PasswordPrefix, source.Word2003PasswordHash, source.OpenOfficePasswordHash },
                new byte[][] { target.PasswordHash, target.PasswordPrefix, target.Word2003PasswordHash, target.OpenOfficePasswordHash });
        }

        [Fact]
        public void RangePermissionsComeBackWithTheirUserAndGroup() {
            DocumentModel target = new DocumentModel();
            // The permission is built against the target's own piece table, exported and parsed,
            // then imported into that same piece table.
            RangePermissionExporter.FromHashtable(ClientJson.Parse(ClientJson.ToJson(RangePermissionExporter.ToHashtable(CreateRangePermission(target.MainPieceTable)))), target.MainPieceTable);
            RangePermission permission = target.MainPieceTable.RangePermissions.Single();
            Assert.Equal(new object[] { 12, 7, "anna", "Editors" }, new object[] { permission.Start.ToInt(), permission.Length, permission.UserName, permission.Group });
        }
    }
}
