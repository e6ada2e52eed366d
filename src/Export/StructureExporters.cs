/*
 * Moves the structures of a piece table between the model and the JSON tables. These are
 * paragraphs, text chunks with their runs, bookmarks, fields and tables. The export side writes
 * formatting, row and cell properties as indexes obtained from PropertiesCache instances. The
 * import side looks those same indexes up in the WebCaches it is handed, so an import needs the
 * caches that the matching export filled. Every import method appends to the piece table's
 * collections in the order the tables arrive, and none of them removes what is already there.
 */
namespace DevExpress.Web.ASPxRichEdit.Export {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using DevExpress.XtraRichEdit.Model;

    public static class ParagraphExporter {
        /// <summary>
        /// MaskedParagraphPropertiesIndex registers the paragraph's properties in the exporter's
        /// cache as a side effect, so exporting also fills the cache that import later reads.
        /// </summary>
        public static Hashtable ToHashtable(Paragraph paragraph, ParagraphFormattingExporter exporter) {
            return new Hashtable {
                {(int)JSONParagraphProperty.LogPosition, paragraph.LogPosition.ToInt()},
                {(int)JSONParagraphProperty.Length, paragraph.Length},
                {(int)JSONParagraphProperty.ParagraphStyleIndex, paragraph.ParagraphStyleIndex},
                {(int)JSONParagraphProperty.ListIndex, paragraph.NumberingListIndex.ToInt()},
                {(int)JSONParagraphProperty.ListLevelIndex, paragraph.ListLevelIndex},
                {(int)JSONParagraphProperty.MaskedParagraphPropertiesIndex, exporter.GetCacheIndex(paragraph.ParagraphProperties)},
                {(int)JSONParagraphProperty.Tabs, TabPropertiesExporter.ToHashtableList(paragraph.Tabs)}
            };
        }
        public static void FromHashtable(Hashtable htParagraph, PieceTable pieceTable, WebCaches webCaches) {
            // Only position and length are read here; a missing value reads as 0 through HtValue.
            DocumentLogPosition logPosition = new DocumentLogPosition(JSONImportHelper.HtValue<int>(htParagraph, JSONParagraphProperty.LogPosition));
            pieceTable.Paragraphs.Add(new Paragraph(logPosition, JSONImportHelper.HtValue<int>(htParagraph, JSONParagraphProperty.Length)));
        }
    }

    public static class ParagraphsExporter {
        /// <summary>
        /// The paragraphs that overlap the window from start of the given length.
        /// </summary>
        public static ArrayList ToHashtableList(ParagraphFormattingExporter exporter, PieceTable pieceTable, DocumentLogPosition start, int length) {
            // Comparisons are strict, so a paragraph that only touches the window is left out.
            // With paragraphs at 0 and 15 of lengths 15 and 11, a window from 15 of length 11
            // keeps only the second, because 0 + 15 > 15 fails. With a length of 0, a paragraph
            // that holds start strictly inside still passes.
            IEnumerable<Paragraph> paragraphs = pieceTable.Paragraphs.Where(p => p.LogPosition.ToInt() + p.Length > start.ToInt() && p.LogPosition.ToInt() < start.ToInt() + length);
            return ExportHelper.ToArrayList(paragraphs, delegate(Paragraph paragraph) { return ParagraphExporter.ToHashtable(paragraph, exporter); });
        }
    }

    public static class SectionExporter {
        /// <summary>
        /// Each call appends one new Section to the document and returns it; nothing is read from
        /// htSection.
        /// </summary>
        public static Section SingleSectionFromHashTable(DocumentModel documentModel, Hashtable htSection, WebCaches webCaches) {
            Section section = new Section();
            documentModel.Sections.Add(section);
            return section;
        }
    }

    /// <summary>
    /// Cuts the text of a window of the piece table into chunks of at most the chunk length, each with
    /// the pieces of the runs that lie in it.
    /// </summary>
    public class ChunkCollector {
        /// <summary>
        /// maxChunkLength must be positive, since the loop advances by it.
        /// </summary>
        public ChunkCollector(CharacterFormattingExporter exporter, PieceTable pieceTable, DocumentLogPosition start, int length, int maxChunkLength, Dictionary<int, PieceTable> additionalPieceTables) {
            // The model has no text boxes, so no run brings in another piece table.
            Chunks = new ArrayList();
            // The window is cut from the concatenated text of all runs, so positions are offsets
            // into the whole piece table.
            string text = string.Concat(pieceTable.Runs.Select(run => run.Text));
            // The end is clamped to the text length, so a window reaching past the text is
            // shortened, and a start at or past the end yields no chunks.
            int end = Math.Min(text.Length, start.ToInt() + length);
            for(int chunkStart = start.ToInt(); chunkStart < end; chunkStart += maxChunkLength) {
                int chunkEnd = Math.Min(end, chunkStart + maxChunkLength);
                ArrayList runs = new ArrayList();
                int runStart = 0;
                // runStart is the absolute start of the current run; every run is visited for
                // every chunk, and each must be a TextRun.
                foreach(TextRun run in pieceTable.Runs) {
                    // The piece is the overlap of the run and the chunk, and a run outside the
                    // chunk gives a length of 0 or less and is skipped. With runs of 15 and 11
                    // characters and chunks of 10, the chunk 10–20 gets pieces of 15 − 10 = 5 and
                    // 20 − 15 = 5, and the chunk 20–26 gets one piece of 6.
                    int pieceLength = Math.Min(runStart + run.Text.Length, chunkEnd) - Math.Max(runStart, chunkStart);
                    if(pieceLength > 0)
                        runs.Add(new Hashtable {
                            {(int)JSONRunProperty.Length, pieceLength},
                            {(int)JSONRunProperty.CharacterPropertiesIndex, exporter.GetCacheIndex(run.CharacterProperties)},
                            {(int)JSONRunProperty.CharacterStyleIndex, run.CharacterStyleIndex}
                        });
                    runStart += run.Text.Length;
                }
                // Each chunk's text and the piece lengths of its runs add up to the same count,
                // which ChunkExporter relies on when it splits the text again.
                Chunks.Add(new Hashtable { {(int)JSONChunkProperty.TextBuffer, text.Substring(chunkStart, chunkEnd - chunkStart)}, {(int)JSONChunkProperty.Runs, runs} });
            }
        }
        public ArrayList Chunks { get; private set; }
    }

    public static class ChunkExporter {
        /// <summary>
        /// Appends the chunk's runs to the piece table, their character properties taken from the cache.
        /// </summary>
        public static void FromHashtable(Hashtable htChunk, PieceTable pieceTable, WebCaches webCaches, Dictionary<int, PieceTable> allPieceTables) {
            // A missing text buffer becomes empty, so any run with a positive length then fails in
            // Substring.
            string text = JSONImportHelper.HtString(htChunk, JSONChunkProperty.TextBuffer, true);
            int offset = 0;
            foreach(Hashtable htRun in JSONImportHelper.HtValue<ArrayList>(htChunk, JSONChunkProperty.Runs)) {
                int length = JSONImportHelper.HtValue<int>(htRun, JSONRunProperty.Length);
                // Runs take consecutive slices of the buffer, so their lengths must not add up to
                // more than the buffer, or Substring throws ArgumentOutOfRangeException.
                TextRun run = new TextRun(text.Substring(offset, length)) { CharacterStyleIndex = JSONImportHelper.HtValue<int>(htRun, JSONRunProperty.CharacterStyleIndex) };
                // The properties index is looked up in the cache that the export filled, and an
                // unknown index throws KeyNotFoundException. The font name is restored as sent,
                // without going through a FontInfoCache.
                CharacterFormattingExporter.RestoreInfo(webCaches.CharacterFormattingExporter.Cache[JSONImportHelper.HtValue<int>(htRun, JSONRunProperty.CharacterPropertiesIndex)], run.CharacterProperties);
                pieceTable.Runs.Add(run);
                offset += length;
            }
        }
    }

    public static class BookmarkExporter {
        public static Hashtable ToHashtable(Bookmark bookmark) {
            return new Hashtable {
                {(int)JSONBookmarkProperty.Start, bookmark.Start.ToInt()},
                {(int)JSONBookmarkProperty.Length, bookmark.Length},
                {(int)JSONBookmarkProperty.Name, bookmark.Name}
            };
        }
        public static void FromHashtable(Hashtable hashtable, PieceTable pieceTable) {
            int start = JSONImportHelper.HtValue<int>(hashtable, JSONBookmarkProperty.Start);
            int length = JSONImportHelper.HtValue<int>(hashtable, JSONBookmarkProperty.Length);
            // The table carries a start and a length, but the model's constructor takes a start
            // and an end, so the end is start + length.
            Bookmark bookmark = new Bookmark(pieceTable, new DocumentLogPosition(start), new DocumentLogPosition(start + length));
            // A missing name becomes an empty string.
            bookmark.Name = JSONImportHelper.HtString(hashtable, JSONBookmarkProperty.Name, true);
            pieceTable.Bookmarks.Add(bookmark);
        }
    }

    public static class FieldExporter {
        public static Hashtable ToHashtable(Field field) {
            return new Hashtable {
                {(int)JSONFieldProperty.StartPosition, field.StartPosition.ToInt()},
                {(int)JSONFieldProperty.SeparatorPosition, field.SeparatorPosition.ToInt()},
                {(int)JSONFieldProperty.EndPosition, field.EndPosition.ToInt()}
            };
        }
        public static void FromHashtable(Hashtable hashtable, PieceTable pieceTable) {
            // The three positions are taken as absolute offsets in the piece table, each 0 when
            // missing.
            pieceTable.Fields.Add(new Field(new DocumentLogPosition(JSONImportHelper.HtValue<int>(hashtable, JSONFieldProperty.StartPosition)),
                new DocumentLogPosition(JSONImportHelper.HtValue<int>(hashtable, JSONFieldProperty.SeparatorPosition)),
                new DocumentLogPosition(JSONImportHelper.HtValue<int>(hashtable, JSONFieldProperty.EndPosition))));
        }
    }

    /// <summary>
    /// A table with its rows and cells; a row's and a cell's properties go by their index in the caches.
    /// </summary>
    public static class TableExporter {
        /// <summary>
        /// A row's height and a cell's preferred width go into their own caches, so rows of equal
        /// height share one index, and so do cells of equal width.
        /// </summary>
        public static Hashtable ToHashtable(Table table, PropertiesCache rowPropertiesCache, PropertiesCache cellPropertiesCache) {
            return new Hashtable {
                {(int)JSONTableProperty.Index, table.Index},
                {(int)JSONTableProperty.NestedLevel, table.NestedLevel},
                {(int)JSONTableProperty.Rows, ExportHelper.ToArrayList(table.Rows, delegate(TableRow row) {
                    return new Hashtable {
                        {(int)JSONTableRowProperty.RowPropertiesIndex, rowPropertiesCache.GetIndex(new Hashtable { {(int)JSONTableRowPropertiesProperty.Height, row.Height} })},
                        {(int)JSONTableRowProperty.Cells, ExportHelper.ToArrayList(row.Cells, delegate(TableCell cell) {
                            return new Hashtable {
                                {(int)JSONTableCellProperty.CellPropertiesIndex, cellPropertiesCache.GetIndex(new Hashtable { {(int)JSONTableCellPropertiesProperty.PreferredWidth, cell.PreferredWidth} })},
                                {(int)JSONTableCellProperty.StartParagraphIndex, cell.StartParagraphIndex.ToInt()},
                                {(int)JSONTableCellProperty.EndParagraphIndex, cell.EndParagraphIndex.ToInt()}
                            };
                        })}
                    };
                })}
            };
        }
        public static void FromHashtable(Hashtable hashtable, PieceTable pieceTable, WebCaches webCaches) {
            Table table = new Table();
            table.Index = JSONImportHelper.HtValue<int>(hashtable, JSONTableProperty.Index);
            table.NestedLevel = JSONImportHelper.HtValue<int>(hashtable, JSONTableProperty.NestedLevel);
            foreach(Hashtable htRow in JSONImportHelper.HtValue<ArrayList>(hashtable, JSONTableProperty.Rows)) {
                TableRow row = new TableRow();
                // The row's height comes from the cached properties table that its index names in
                // webCaches, not from the row table itself.
                row.Height = JSONImportHelper.HtValue<int>(webCaches.TableRowPropertiesCache[JSONImportHelper.HtValue<int>(htRow, JSONTableRowProperty.RowPropertiesIndex)], JSONTableRowPropertiesProperty.Height);
                foreach(Hashtable htCell in JSONImportHelper.HtValue<ArrayList>(htRow, JSONTableRowProperty.Cells)) {
                    TableCell cell = new TableCell();
                    // Cells resolve their width the same way, while their paragraph indexes are
                    // taken as sent.
                    cell.PreferredWidth = JSONImportHelper.HtValue<int>(webCaches.TableCellPropertiesCache[JSONImportHelper.HtValue<int>(htCell, JSONTableCellProperty.CellPropertiesIndex)], JSONTableCellPropertiesProperty.PreferredWidth);
                    cell.StartParagraphIndex = new ParagraphIndex(JSONImportHelper.HtValue<int>(htCell, JSONTableCellProperty.StartParagraphIndex));
                    cell.EndParagraphIndex = new ParagraphIndex(JSONImportHelper.HtValue<int>(htCell, JSONTableCellProperty.EndParagraphIndex));
                    row.Cells.Add(cell);
                }
                table.Rows.Add(row);
            }
            // The table is added only after all its rows are built, so an exception while reading
            // leaves the piece table without it.
            pieceTable.Tables.Add(table);
        }
    }
}
