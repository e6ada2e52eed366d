/*
 * Keeps the target piece table, its WebCaches and the table of all piece tables from construction,
 * and hands them to PieceTableExporter with each batch of JSON sections, paragraphs and chunks.
 */
namespace DevExpress.Web.ASPxRichEdit.Import {
    using System.Collections;
    using System.Collections.Generic;
    using DevExpress.Web.ASPxRichEdit.Export;
    using DevExpress.XtraRichEdit.Model;

    public class MainStructuresImporter {
        readonly Dictionary<int, PieceTable> allPieceTables;
        readonly PieceTable pieceTable;
        readonly WebCaches webCaches;
        public MainStructuresImporter(Dictionary<int, PieceTable> allPieceTables, PieceTable pieceTable, WebCaches webCaches) {
            this.allPieceTables = allPieceTables;
            this.pieceTable = pieceTable;
            this.webCaches = webCaches;
        }
        public void Import(ArrayList jsonSections, ArrayList jsonParagraphs, ArrayList jsonChunks) {
            // The callee takes paragraphs and chunks before sections, which is a different order
            // from Import's own parameters.
            PieceTableExporter.ImportSectionsParagraphsAndChunks(pieceTable.DocumentModel, pieceTable, jsonParagraphs, jsonChunks, jsonSections, webCaches, allPieceTables);
        }
    }
}
