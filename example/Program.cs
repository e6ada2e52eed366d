// The host page's part: it makes the editor's settings and client-side events, and hands the
// browser's callback parameters to the command manager and the piece table exporter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using DevExpress.Office.Utils;
using DevExpress.Web;
using DevExpress.Web.ASPxRichEdit;
using DevExpress.Web.ASPxRichEdit.Export;
using DevExpress.Web.ASPxRichEdit.Internal;
using DevExpress.XtraRichEdit.Model;

namespace RichEdit.Example {
    /// <summary>
    /// Serves as the owner the selector settings are built with; Changed only prints the type name
    /// of the properties it is given.
    /// </summary>
    class Program : IPropertiesOwner {
        public void Changed(PropertiesBase properties) {
            Console.WriteLine("  page told: {0} changed", properties.GetType().Name);
        }

        static void Main() {
            Console.WriteLine("Document selector settings:");
            RichEditDocumentSelectorCommonSettings selector = new RichEditDocumentSelectorCommonSettings(new Program());
            // The component-model descriptor answers whether the value should be serialized and
            // resets it to its default, without calling members of the settings by name.
            PropertyDescriptor extensions = TypeDescriptor.GetProperties(selector)["AllowedFileExtensions"];
            // The three prints show the extensions and their serialize flag at the default, after
            // an explicit value, and after ResetValue.
            Console.WriteLine("  {0}; serialize: {1}", string.Join(" ", selector.AllowedFileExtensions), extensions.ShouldSerializeValue(selector));
            selector.AllowedFileExtensions = new string[] { ".docx", ".rtf" };
            Console.WriteLine("  {0}; serialize: {1}", string.Join(" ", selector.AllowedFileExtensions), extensions.ShouldSerializeValue(selector));
            extensions.ResetValue(selector);
            Console.WriteLine("  reset: {0}; serialize: {1}", string.Join(" ", selector.AllowedFileExtensions), extensions.ShouldSerializeValue(selector));

            Console.WriteLine("Spell checker settings, restored from view state:");
            ASPxRichEditSpellCheckerSettings spellChecker = new ASPxRichEditSpellCheckerSettings();
            // Tracking starts before the values are set, so the assignments are made while state
            // is tracked. restored never has its properties set directly and gets them only from
            // the saved state through LoadViewState.
            spellChecker.TrackViewState();
            spellChecker.Enabled = true;
            spellChecker.LevenshteinDistance = 2;
            spellChecker.SuggestionCount = 8;
            spellChecker.Culture = new CultureInfo("de-DE");
            spellChecker.Dictionaries.Add("~/Dictionaries/de_DE.dic");
            spellChecker.Dictionaries.Add("~/Dictionaries/custom.dic");
            ASPxRichEditSpellCheckerSettings restored = new ASPxRichEditSpellCheckerSettings();
            restored.LoadViewState(spellChecker.SaveViewState());
            Console.WriteLine("  enabled {0}, distance {1}, suggestions {2}, culture {3}, dictionaries {4}", restored.Enabled, restored.LevenshteinDistance,
                restored.SuggestionCount, restored.Culture, string.Join(" ", restored.Dictionaries));
            // Only ArgumentOutOfRangeException is caught, and its ParamName is printed; any other
            // exception ends Main.
            try {
                restored.SuggestionCount = 0;
            } catch(ArgumentOutOfRangeException e) {
                Console.WriteLine("  refused: SuggestionCount 0 ({0})", e.ParamName);
            }

            Console.WriteLine("Client startup script:");
            RichEditClientSideEvents events = new RichEditClientSideEvents();
            events.DocumentLoaded = "function(s, e) { s.Focus(); }";
            events.ContentInserted = "onContentInserted";
            // Here the event is named by a string, while the lines above use typed properties; a
            // handler may be a function body or the name of a function.
            events.SetEventHandler("EndCallback", "onEndCallback");
            // Write adds no line break, so the output ends as the returned script ends.
            Console.Write(events.GetStartupScript("richEdit"));

            // The document that the page opened: two paragraphs, the second one in a list, with a
            // field, a bookmark, a table and a range permission.
            DocumentModel opened = new DocumentModel();
            PieceTable pieceTable = opened.MainPieceTable;
            // The nested initializer sets these values on the CharacterProperties object the run
            // already holds instead of assigning a new one. The 15 characters, \r included, are
            // what the first paragraph spans.
            pieceTable.Runs.Add(new TextRun("Dear customer,\r") { CharacterProperties = { FontName = "Arial", FontSize = 12 } });
            // 11 characters including \r, so the two runs give 26, the length the windows below
            // use.
            pieceTable.Runs.Add(new TextRun("Thank you.\r") { CharacterProperties = { FontName = "Arial", FontSize = 12, FontBold = true } });
            // The paragraph extents match the runs, 0 to 15 and 15 to 26. Tabs = { 720 } calls Add
            // on the paragraph's existing tab collection.
            pieceTable.Paragraphs.Add(new Paragraph(new DocumentLogPosition(0), 15) { Tabs = { 720 } });
            pieceTable.Paragraphs.Add(new Paragraph(new DocumentLogPosition(15), 11));
            opened.NumberingLists.Add(new NumberingList(opened, new AbstractNumberingListIndex(0)));
            // Only the second paragraph joins list 0, at level 0.
            pieceTable.AddNumberingListToParagraph(pieceTable.Paragraphs[1], new NumberingListIndex(0), 0);
            // The field and the bookmark lie between 5 and 13, inside the first paragraph, while
            // the range permission below runs from 5 to the end of the text at 26.
            pieceTable.Fields.Add(new Field(new DocumentLogPosition(5), new DocumentLogPosition(9), new DocumentLogPosition(13)));
            pieceTable.Bookmarks.Add(new Bookmark(pieceTable, new DocumentLogPosition(5), new DocumentLogPosition(13)) { Name = "customer" });
            // One row of one cell, whose start and end paragraph index of 1 place it on the second
            // paragraph alone.
            pieceTable.Tables.Add(new Table { Rows = { new TableRow { Height = 400, Cells = { new TableCell { PreferredWidth = 3000, StartParagraphIndex = new ParagraphIndex(1), EndParagraphIndex = new ParagraphIndex(1) } } } } });
            pieceTable.RangePermissions.Add(new RangePermission(pieceTable, new DocumentLogPosition(5), new DocumentLogPosition(26)) { UserName = "anna", Group = "Editors" });
            opened.ProtectionProperties.EnforceProtection = true;
            opened.ProtectionProperties.ProtectionType = DocumentProtectionType.ReadOnly;
            opened.ProtectionProperties.PasswordHash = new byte[] { 12, 34, 56 };
            // This session's WebCaches collect the formatting, row and cell indexes that the
            // exports below write, and the import reads them from there.
            WorkSession openedSession = new WorkSession(opened, new FontInfoCache("Arial"));

            Console.WriteLine("Sent to the browser, the window at 0 in chunks of 10:");
            // 26 characters in chunks of at most 10 make three chunks, of 10, 10 and 6 characters.
            string sent = ClientJson.ToJson(PieceTableExporter.ToHashtable(pieceTable, openedSession.WebCaches, 0, 26, 10));
            Console.WriteLine("  " + sent);
            // The window from 15 of length 11 covers exactly the text of the second paragraph.
            Console.WriteLine("  the window at 15: " + ClientJson.ToJson(PieceTableExporter.ToHashtable(pieceTable, openedSession.WebCaches, 15, 11, 10)));
            string sentProtection = ClientJson.ToJson(ProtectionPropertiesExporter.ToHashtable(opened.ProtectionProperties));
            Console.WriteLine("  protection: " + sentProtection);

            // The browser sends the document back; the page's callback reads it into a new session,
            // whose lists it has made first.
            DocumentModel document = new DocumentModel();
            // The new session's font cache knows two names, and its WebCaches start out apart from
            // the opened session's.
            CommandManager manager = new CommandManager(new WorkSession(document, new FontInfoCache("Arial", "Times New Roman")), new RichEditClient());
            // Keys follow JSONAddAbstractNumberingListCommandPropery: 0 InnerId, 1 Deleted and 2
            // Levels. In each level, 4, 5 and 6 hold character, paragraph and list level tables
            // with their own enums, so 0 and 1 under 5 are a left indent of 720 and a first line
            // indent of -360.
            Execute(manager, CommandType.AddAbstractNumberingList, "{'0':1,'1':false,'2':[{'4':{'0':'times new roman','1':12},'5':{'0':720,'1':-360},'6':{'0':1,'1':'{0}.'}},{'4':{},'5':{'0':1440},'6':{'0':1,'1':'{1})'}}]}");
            // Key 3 points the list at abstract list 0 made just before. The first level carries
            // only OverrideStart and NewStart 3, and the second carries full properties with a
            // left indent of 1080.
            Execute(manager, CommandType.AddNumberingList, "{'3':0,'0':1,'2':[{'7':true,'8':3},{'0':2,'4':{'0':'ARIAL','2':true},'5':{'0':1080},'6':{'0':5}}]}");
            // The sent JSON is read with the opened session's WebCaches because its runs, rows and
            // cells name properties by index into those caches, and an index missing from them
            // makes the Dictionary lookup throw KeyNotFoundException. The single section table is
            // StartPos 0, Length 26.
            PieceTableExporter.FromHashtable(document, document.MainPieceTable, ClientJson.Parse(sent), openedSession.WebCaches,
                new ArrayList { ClientJson.Parse("{'0':0,'1':26}") }, new Dictionary<int, PieceTable>());
            ProtectionPropertiesExporter.FromHashtable(ClientJson.Parse(sentProtection), document.ProtectionProperties);
            Execute(manager, CommandType.ApplyCharacterStyle, "{'0':0,'1':4,'2':'Strong'}");
            Execute(manager, CommandType.ApplyCharacterStyle, "{'0':15,'1':5,'2':'Heading 1 Char'}");
            Execute(manager, CommandType.ApplyNumberingList, "{'0':10,'1':10,'2':[0,1]}");
            NumberingList list = document.NumberingLists[0];
            // The casts require level 0 to be a NumberingListReferenceLevel and level 1 an
            // OverrideListLevel, or they throw InvalidCastException. Null levels of the abstract
            // list are filtered out before their indents are read.
            Console.WriteLine("  lists: abstract {0} with levels at {1}; list {2} with its level 0 starting at {3}, level 1 in {4}, paragraphs {5}",
                document.AbstractNumberingLists[0].Id, string.Join(" and ", document.AbstractNumberingLists[0].Levels.Where(level => level != null).Select(level => level.ParagraphProperties.Info.LeftIndent)),
                list.Id, ((NumberingListReferenceLevel)list.Levels[0]).NewStart, ((OverrideListLevel)list.Levels[1]).CharacterProperties.FontName, list.ParagraphCount);
            Console.WriteLine("  styles: {0}; paragraph styles: {1}", string.Join(", ", document.CharacterStyles.Select(style => style.StyleName)), string.Join(", ", document.ParagraphStyles.Select(style => style.StyleName)));

            Console.WriteLine("Read back and changed, sent again:");
            // Exported with the new session's own caches, so the indexes here come from that
            // session. A chunk length of 100 leaves all 26 characters in one chunk.
            Console.WriteLine("  " + ClientJson.ToJson(PieceTableExporter.ToHashtable(document.MainPieceTable, manager.WorkSession.WebCaches, 0, 26, 100)));
            Console.WriteLine("  protection: " + ClientJson.ToJson(ProtectionPropertiesExporter.ToHashtable(document.ProtectionProperties)));
        }
        /// <summary>
        /// ClientJson.Parse gives the command string keys, as the browser would send them, and the
        /// printed word follows the manager's boolean result.
        /// </summary>
        static void Execute(CommandManager manager, CommandType type, string parameters) {
            Console.WriteLine("Command {0} {1}: {2}", type, parameters, manager.ExecuteCommand(type, ClientJson.Parse(parameters)) ? "done" : "refused");
        }
    }
}
