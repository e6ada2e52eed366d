/*
 * Converts a rich-edit piece table and its related objects to and from hashtables keyed by integer
 * enum values, with nested ArrayLists for collections. PieceTableExporter.ToHashtable sends chunks
 * and paragraphs for one window of positions per call, and adds bookmarks, fields, tables and
 * range permissions only when the window starts at position zero. PieceTableExporter.FromHashtable
 * rebuilds a piece table inside one model update in a fixed order: sections, paragraphs and chunks
 * first, then fields, tables, bookmarks and range permissions. Paragraph and character formatting
 * travel as indexes into the shared WebCaches, so export and import must use matching caches.
 */
namespace DevExpress.Web.ASPxRichEdit.Export {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using DevExpress.Web.ASPxRichEdit.Import;
    using DevExpress.XtraRichEdit.Model;
    using DevExpress.XtraRichEdit.Utils;

    #region PieceTableExporter
    public static class PieceTableExporter {
        #region ToHashtable
        /// <summary>
        /// Builds the hashtable for the range starting at startPosition with the given length.
        /// Formatting is not written inline: the chunk and paragraph exporters taken from webCaches
        /// are handed in, so properties shared by many runs or paragraphs go into those caches.
        /// </summary>
        public static System.Collections.Hashtable ToHashtable(DevExpress.XtraRichEdit.Model.PieceTable pieceTable, WebCaches webCaches, int startPosition, int length, int maxChunkLength) {
            System.Collections.Hashtable result = new System.Collections.Hashtable();
            // The document-wide collections are sent only with the first window. For example, a
            // call with startPosition 0 yields six keys, while a later call with startPosition 500
            // yields only Chunks and Paragraphs.
            if(startPosition == 0) {
                result[(int)JSONEnumLoadPieceTable.Bookmarks] = ExportHelper.ToArrayList(pieceTable.Bookmarks, delegate(Bookmark bookmark) { return BookmarkExporter.ToHashtable(bookmark); });
                result[(int)JSONEnumLoadPieceTable.Fields] = ExportHelper.ToArrayList(pieceTable.Fields, delegate(DevExpress.XtraRichEdit.Model.Field @field) { return FieldExporter.ToHashtable(@field); });
                // LINQ OrderBy is a stable sort, so the second OrderBy decides the final order.
                // Tables end up sorted by Index, and tables with equal Index stay ordered by
                // NestedLevel.
                System.Collections.Generic.IEnumerable<DevExpress.XtraRichEdit.Model.Table> tables = pieceTable.Tables.OrderBy(delegate(DevExpress.XtraRichEdit.Model.Table t) { return t.NestedLevel; }).OrderBy(delegate(DevExpress.XtraRichEdit.Model.Table t) { return t.Index; });
                result[(int)JSONEnumLoadPieceTable.Tables] = ExportHelper.ToArrayList(tables, delegate(DevExpress.XtraRichEdit.Model.Table table) { return TableExporter.ToHashtable(table, webCaches.TableRowPropertiesCache, webCaches.TableCellPropertiesCache); });
                result[(int)JSONEnumLoadPieceTable.RangePermissions] = ExportHelper.ToArrayList(pieceTable.RangePermissions, delegate(RangePermission rangePermission) { return RangePermissionExporter.ToHashtable(rangePermission); });
            }
            // ChunkCollector receives maxChunkLength, which caps how much text goes into a single
            // chunk. It also receives the additional piece tables from webCaches.
            result[(int)JSONEnumLoadPieceTable.Chunks] = new ChunkCollector(webCaches.CharacterFormattingExporter,
                pieceTable, new DocumentLogPosition(startPosition), length, maxChunkLength, webCaches.AdditionalPieceTables).Chunks;
            // Paragraphs are exported over the same startPosition and length as the chunks, so
            // both lists describe one window.
            result[(int)JSONEnumLoadPieceTable.Paragraphs] = ParagraphsExporter.ToHashtableList(webCaches.ParagraphFormattingExporter, pieceTable,
                new DocumentLogPosition(startPosition), length);
            return result;
        }
        #endregion
        #region FromHashtable
        /// <summary>
        /// Reads the keys written by ToHashtable and rebuilds the piece table, using jsonSections
        /// for section layout and allPieceTables for the other piece tables. Fields, Tables,
        /// Bookmarks and RangePermissions are read unconditionally, so the incoming hashtable is
        /// expected to hold all of them.
        /// </summary>
        public static void FromHashtable(DevExpress.XtraRichEdit.Model.DocumentModel documentModel, DevExpress.XtraRichEdit.Model.PieceTable pieceTable, System.Collections.Hashtable jsonPieceTable, WebCaches webCaches, System.Collections.ArrayList jsonSections, Dictionary<int, DevExpress.XtraRichEdit.Model.PieceTable> allPieceTables) {
            // Everything inside BeginUpdate/EndUpdate is applied as one batch. The finally block
            // closes the update even when an import step throws.
            pieceTable.DocumentModel.BeginUpdate();
            try {
                // Text structure comes first. Fields, tables, bookmarks and range permissions that
                // follow are created against positions in this piece table, and those positions
                // exist only after the paragraphs and chunks are in place.
                new MainStructuresImporter(allPieceTables, pieceTable, webCaches).Import(jsonSections, JSONImportHelper.HtValue<System.Collections.ArrayList>(jsonPieceTable, JSONEnumLoadPieceTable.Paragraphs), JSONImportHelper.HtValue<System.Collections.ArrayList>(jsonPieceTable, JSONEnumLoadPieceTable.Chunks));
                foreach(System.Collections.Hashtable hashTable in JSONImportHelper.HtValue<System.Collections.ArrayList>(jsonPieceTable, JSONEnumLoadPieceTable.Fields))
                    FieldExporter.FromHashtable(hashTable, pieceTable);
                // After all fields are added, each field's Index is reset to its place in
                // pieceTable.Fields, counting 0, 1, 2 and so on. This keeps Index in step with the
                // collection order.
                int index = 0;
                foreach(DevExpress.XtraRichEdit.Model.Field field in pieceTable.Fields)
                    field.Index = index++;
                foreach(System.Collections.Hashtable hashTable in JSONImportHelper.HtValue<System.Collections.ArrayList>(jsonPieceTable, JSONEnumLoadPieceTable.Tables))
                    TableExporter.FromHashtable(hashTable, pieceTable, webCaches);
                foreach(System.Collections.Hashtable hashTable in JSONImportHelper.HtValue<System.Collections.ArrayList>(jsonPieceTable, JSONEnumLoadPieceTable.Bookmarks))
                    BookmarkExporter.FromHashtable(hashTable, pieceTable);
                foreach(System.Collections.Hashtable hashTable in JSONImportHelper.HtValue<System.Collections.ArrayList>(jsonPieceTable, JSONEnumLoadPieceTable.RangePermissions))
                    RangePermissionExporter.FromHashtable(hashTable, pieceTable);
            } finally {
                pieceTable.DocumentModel.EndUpdate();
            }
        }
        /// <summary>
        /// Rebuilds paragraphs, sections, runs and per-paragraph formatting from their JSON lists.
        /// It works in two passes over jsonParagraphs: the first creates the paragraphs and the
        /// second fills in their style, list, properties and tabs. Between the passes, sections and
        /// chunks are imported.
        /// </summary>
        internal static void ImportSectionsParagraphsAndChunks(DevExpress.XtraRichEdit.Model.DocumentModel documentModel, DevExpress.XtraRichEdit.Model.PieceTable pieceTable, System.Collections.ArrayList jsonParagraphs, System.Collections.ArrayList jsonChunks, System.Collections.ArrayList jsonSections, WebCaches webCaches, Dictionary<int, DevExpress.XtraRichEdit.Model.PieceTable> allPieceTables) {
            // Existing runs are dropped, so the imported chunks fully replace the text runs.
            pieceTable.Runs.Clear();
            foreach(System.Collections.Hashtable htParagraph in jsonParagraphs) {
                // paragraphStart and paragraphLength are read but not used here.
                DocumentLogPosition paragraphStart = new DocumentLogPosition(JSONImportHelper.HtValue<int>(htParagraph, JSONParagraphProperty.LogPosition));
                int paragraphLength = JSONImportHelper.HtValue<int>(htParagraph, JSONParagraphProperty.Length);
                // Creates one paragraph per JSON entry in list order. The second pass below
                // depends on this order and count.
                ParagraphExporter.FromHashtable(htParagraph, pieceTable, webCaches); 
            }
            foreach(System.Collections.Hashtable htSection in jsonSections) {
                DocumentLogPosition sectionStart = new DocumentLogPosition(JSONImportHelper.HtValue<int>(htSection, JSONSection.StartPos));
                int sectionLength = JSONImportHelper.HtValue<int>(htSection, JSONSection.Length);
                // Each section is built from its hashtable. Its paragraph range is set only for
                // the main document body.
                DevExpress.XtraRichEdit.Model.Section section = SectionExporter.SingleSectionFromHashTable(documentModel, htSection, webCaches);
                // Header, footer and text-box piece tables skip this step, because the indexes are
                // looked up in the main piece table. For example, a section with StartPos 0 and
                // Length 120 gets first and last paragraph indexes from positions 0 and 119.
                if(!pieceTable.IsHeaderFooter && !pieceTable.IsTextBox) {
                    section.FirstParagraphIndex = documentModel.MainPieceTable.FindParagraphIndex(sectionStart);
                    section.LastParagraphIndex = documentModel.MainPieceTable.FindParagraphIndex(sectionStart + sectionLength - 1);
                }
            }
            // Chunks are imported after paragraphs and sections exist. Each chunk receives
            // allPieceTables for links to other piece tables.
            if(jsonChunks.Count > 0)
                foreach(System.Collections.Hashtable htChunk in jsonChunks)
                    ChunkExporter.FromHashtable(htChunk, pieceTable, webCaches, allPieceTables);
            // counter pairs the i-th JSON paragraph with pieceTable.Paragraphs[i], which relies on
            // the first pass having created them in the same order.
            int counter = 0;
            foreach(System.Collections.Hashtable htParagraph in jsonParagraphs) {
                DevExpress.XtraRichEdit.Model.Paragraph paragraph = pieceTable.Paragraphs[new ParagraphIndex(counter++)];
                int paragraphStyleindex = JSONImportHelper.HtValue<int>(htParagraph, JSONParagraphProperty.ParagraphStyleIndex);
                int listIndex = JSONImportHelper.HtValue<int>(htParagraph, JSONParagraphProperty.ListIndex);
                int listLevelIndex = JSONImportHelper.HtValue<int>(htParagraph, JSONParagraphProperty.ListLevelIndex);
                int maskedParagraphPropertiesIndex = JSONImportHelper.HtValue<int>(htParagraph, JSONParagraphProperty.MaskedParagraphPropertiesIndex);
                ArrayList htTabs = JSONImportHelper.HtValue<System.Collections.ArrayList>(htParagraph, JSONParagraphProperty.Tabs);
                System.Collections.Hashtable htCacheParagraphProperties = null;
                // Paragraph properties arrive as a key into the paragraph formatting cache. The
                // cached hashtable is copied onto a modifiable info object, and that info is
                // swapped in with batch-update change actions.
                if(webCaches.ParagraphFormattingExporter.Cache.ContainsKey(maskedParagraphPropertiesIndex)) {
                    htCacheParagraphProperties = webCaches.ParagraphFormattingExporter.Cache[maskedParagraphPropertiesIndex];
                    ParagraphFormattingBase info = paragraph.ParagraphProperties.GetInfoForModification();
                    ParagraphFormattingExporter.RestoreInfo(htCacheParagraphProperties, info);
                    paragraph.ParagraphProperties.ReplaceInfo(info, ParagraphFormattingChangeActionsCalculator.CalculateChangeActions(ParagraphFormattingChangeType.BatchUpdate));
                } else {
                    // An unknown cache key aborts the whole import with an exception. When
                    // FromHashtable is the caller, its finally block still ends the model update.
                    throw new Exception("PieceTableExporter.ImportSectionsParagraphsAndChunks: maskedParagraphPropertiesIndex is wrong");
                }
                paragraph.ParagraphStyleIndex = paragraphStyleindex;
                // A negative listIndex means the paragraph is not in a numbering list. Otherwise
                // the paragraph is attached and the list is notified that it gained a paragraph.
                if(listIndex >= 0) {
                    NumberingListIndex numberingListIndex = new NumberingListIndex(listIndex);
                    paragraph.SetNumberingListIndex(numberingListIndex);
                    documentModel.NumberingLists[numberingListIndex].OnParagraphAdded();
                }
                // The list level is applied even when listIndex is negative.
                paragraph.SetListLevelIndex(listLevelIndex);
                TabPropertiesExporter.FromHashtableList(htTabs, paragraph.Tabs);
            }
        }
        #endregion
    }
    #endregion

    #region ProtectionPropertiesExporter
    /// <summary>
    /// Round-trips document protection settings through a hashtable. Both methods use the same
    /// eight keys.
    /// </summary>
    public static class ProtectionPropertiesExporter {
        /// <summary>
        /// Enum values are stored as ints, and byte arrays such as the password hashes go through
        /// HtBytes.
        /// </summary>
        public static System.Collections.Hashtable ToHashtable(DevExpress.XtraRichEdit.Model.DocumentProtectionProperties source) {
            System.Collections.Hashtable ht = new System.Collections.Hashtable();
            ExportHelper.HtBool(ht, JSONDocumentProtectionPropertiesProperty.EnforceProtection, source.EnforceProtection);
            ExportHelper.HtAdd(ht, JSONDocumentProtectionPropertiesProperty.ProtectionType, (int)source.ProtectionType);
            ExportHelper.HtAdd(ht, JSONDocumentProtectionPropertiesProperty.HashAlgorithmType, (int)source.HashAlgorithmType);
            ExportHelper.HtAdd(ht, JSONDocumentProtectionPropertiesProperty.HashIterationCount, source.HashIterationCount);
            ExportHelper.HtBytes(ht, JSONDocumentProtectionPropertiesProperty.PasswordHash, source.PasswordHash);
            ExportHelper.HtBytes(ht, JSONDocumentProtectionPropertiesProperty.PasswordPrefix, source.PasswordPrefix);
            ExportHelper.HtBytes(ht, JSONDocumentProtectionPropertiesProperty.Word2003PasswordHash, source.Word2003PasswordHash);
            ExportHelper.HtBytes(ht, JSONDocumentProtectionPropertiesProperty.OpenOfficePasswordHash, source.OpenOfficePasswordHash);
            return ht;
        }
        /// <summary>
        /// Reads the same keys back and overwrites every one of the eight properties on prop. The
        /// ints are converted back to their enum types.
        /// </summary>
        public static void FromHashtable(System.Collections.Hashtable source, DevExpress.XtraRichEdit.Model.DocumentProtectionProperties prop) {
            prop.EnforceProtection = JSONImportHelper.HtBool(source, JSONDocumentProtectionPropertiesProperty.EnforceProtection);
            prop.ProtectionType = JSONImportHelper.HtValue<DevExpress.XtraRichEdit.Model.DocumentProtectionType>(source, JSONDocumentProtectionPropertiesProperty.ProtectionType);
            prop.HashAlgorithmType = JSONImportHelper.HtValue<DevExpress.XtraRichEdit.Model.HashAlgorithmType>(source, JSONDocumentProtectionPropertiesProperty.HashAlgorithmType);
            prop.HashIterationCount = JSONImportHelper.HtValue<int>(source, JSONDocumentProtectionPropertiesProperty.HashIterationCount);
            prop.PasswordHash = JSONImportHelper.HtBytes(source, JSONDocumentProtectionPropertiesProperty.PasswordHash);
            prop.PasswordPrefix = JSONImportHelper.HtBytes(source, JSONDocumentProtectionPropertiesProperty.PasswordPrefix);
            prop.Word2003PasswordHash = JSONImportHelper.HtBytes(source, JSONDocumentProtectionPropertiesProperty.Word2003PasswordHash);
            prop.OpenOfficePasswordHash = JSONImportHelper.HtBytes(source, JSONDocumentProtectionPropertiesProperty.OpenOfficePasswordHash);
        }
    }
    #endregion
    #region RangePermissionExporter
    /// <summary>
    /// Stores a range permission as start and length. On import this is turned back into a start
    /// and end pair.
    /// </summary>
    public static class RangePermissionExporter {
        public static System.Collections.Hashtable ToHashtable(DevExpress.XtraRichEdit.Model.RangePermission rangePermission) {
            return new System.Collections.Hashtable {
                {(int)JSONRangePermissionProperty.Start, rangePermission.Start.ToInt()},
                {(int)JSONRangePermissionProperty.Length, rangePermission.Length},
                {(int)JSONRangePermissionProperty.UserName, rangePermission.UserName},
                {(int)JSONRangePermissionProperty.Group, rangePermission.Group}
            };
        }
        public static void FromHashtable(System.Collections.Hashtable hashtable, DevExpress.XtraRichEdit.Model.PieceTable pieceTable) {
            int start = JSONImportHelper.HtValue<int>(hashtable, JSONRangePermissionProperty.Start);
            int length = JSONImportHelper.HtValue<int>(hashtable, JSONRangePermissionProperty.Length);
            // The end position is computed as start + length. For example, Start 10 and Length 5
            // give a range from 10 to 15.
            DevExpress.XtraRichEdit.Model.RangePermission rangePermission = new DevExpress.XtraRichEdit.Model.RangePermission(pieceTable, new DocumentLogPosition(start), new DocumentLogPosition(start + length));
            rangePermission.UserName = JSONImportHelper.HtString(hashtable, JSONRangePermissionProperty.UserName, true);
            rangePermission.Group = JSONImportHelper.HtString(hashtable, JSONRangePermissionProperty.Group, true);
            // The permission is added to the piece table only after UserName and Group are set.
            pieceTable.RangePermissions.Add(rangePermission);
        }
    }
    #endregion
}
