/*
 * Drives CommandManager with client JSON parsed into a Hashtable, then checks the document model
 * it changed. xUnit builds a new instance for each test, so every test starts from the same three
 * single-run paragraphs and one numbering list. The tests cover building abstract and concrete
 * numbering lists, applying a character style with its run splits and preset copies, and applying
 * or removing numbering over a range. They also cover the refusals that come from the numbering
 * options, the character-style option and range permissions under document protection.
 */
using System.Linq;
using DevExpress.Office.Utils;
using DevExpress.Web.ASPxRichEdit.Internal;
using DevExpress.XtraRichEdit.Model;
using RichEdit.Example;
using Xunit;

namespace RichEdit.Tests {
    public class CommandTests {
        readonly DocumentModel model = new DocumentModel();
        readonly RichEditClient client = new RichEditClient();
        readonly CommandManager manager;

        // Three paragraphs, "First\r" from 0, "Second\r" from 6 and "Third\r" from 13, a run each.
        public CommandTests() {
            // The cache knows only "Arial", and the tests expect every client spelling of that
            // font to come back in this casing.
            manager = new CommandManager(new WorkSession(model, new FontInfoCache("Arial")), client);
            foreach(string text in new string[] { "First\r", "Second\r", "Third\r" }) {
                // The start is the sum of the run lengths before this run is added, so each
                // paragraph begins where the earlier texts end.
                model.MainPieceTable.Paragraphs.Add(new Paragraph(new DocumentLogPosition(model.MainPieceTable.Runs.Sum(run => run.Text.Length)), text.Length));
                model.MainPieceTable.Runs.Add(new TextRun(text));
            }
            // This list sits at index 0, which the ApplyNumberingList requests refer to, so the
            // list that AddNumberingList adds lands at index 1.
            model.NumberingLists.Add(new NumberingList(model, new AbstractNumberingListIndex(0)));
        }
        bool Execute(CommandType type, string json) {
            return manager.ExecuteCommand(type, ClientJson.Parse(json));
        }
        string[] RunTexts() {
            // Each run appears as text, a colon and its style index. Style 0 is "Default Paragraph
            // Font", which the DocumentModel constructor adds.
            return model.MainPieceTable.Runs.Select(run => run.Text + ":" + run.CharacterStyleIndex).ToArray();
        }

        // Keys: 0 id, 1 deleted, 2 levels, 3 abstract list index, 4 character, 5 paragraph and
        // 6 list-level properties, 7 override start, 8 new start.
        const string AbstractList = "{'0':7,'1':true,'2':[{'4':{'0':'arial','1':10,'2':true},'5':{'0':720,'1':-360},'6':{'0':1,'1':'{0}.'}},{'4':{},'5':{},'6':{'0':3}}]}";

        [Fact]
        public void AddAbstractNumberingListBuildsTheListFromTheClientsLevels() {
            Assert.True(Execute(CommandType.AddAbstractNumberingList, AbstractList));
            AbstractNumberingList list = model.AbstractNumberingLists.Single();
            Assert.Equal(7, list.Id);
            Assert.True(list.Deleted);
            // The client sent 'arial', but the expected "Arial" is the casing the session's font
            // cache holds.
            Assert.Equal(new object[] { "Arial", 10, true, 720, -360, 1, "{0}." }, new object[] { list.Levels[0].CharacterProperties.FontName, list.Levels[0].CharacterProperties.FontSize,
                list.Levels[0].CharacterProperties.FontBold, list.Levels[0].ParagraphProperties.Info.LeftIndent, list.Levels[0].ParagraphProperties.Info.FirstLineIndent,
                list.Levels[0].ListLevelProperties.Start, list.Levels[0].ListLevelProperties.DisplayFormatString });
            // The second level sets only its start, 3, with empty character and paragraph objects.
            Assert.Equal(3, list.Levels[1].ListLevelProperties.Start);
        }

        [Fact]
        public void ListCommandsAreRefusedOnlyWhenEveryNumberingKindIsOff() {
            client.DocumentCapabilitiesOptions.Numbering.BulletedAllowed = false;
            client.DocumentCapabilitiesOptions.Numbering.MultiLevelAllowed = false;
            client.DocumentCapabilitiesOptions.Numbering.SimpleAllowed = false;
            // With all three numbering kinds off, both list commands return false and leave no
            // list and no list paragraph. Turning any one kind back on is enough for the next
            // command to succeed.
            Assert.False(Execute(CommandType.AddAbstractNumberingList, AbstractList));
            Assert.False(Execute(CommandType.ApplyNumberingList, "{'0':0,'1':6,'2':[0,0]}"));
            Assert.Empty(model.AbstractNumberingLists);
            Assert.False(model.MainPieceTable.Paragraphs[0].IsInList());
            client.DocumentCapabilitiesOptions.Numbering.SimpleAllowed = true;
            Assert.True(Execute(CommandType.AddAbstractNumberingList, AbstractList));
        }

        [Fact]
        public void AddNumberingListTakesReferenceLevelsAndOverrideLevels() {
            // '3':2 becomes the abstract list index and '0':5 the id. The first level object,
            // holding only override-start keys, becomes a reference level; the second, with its
            // own properties and 'ARIAL', becomes an override level.
            Assert.True(Execute(CommandType.AddNumberingList, "{'3':2,'0':5,'2':[{'7':true,'8':4},{'0':1,'4':{'0':'ARIAL'},'5':{'0':360},'6':{'0':9}}]}"));
            // Index 1, because the constructor already added the list at index 0.
            NumberingList list = model.NumberingLists[new NumberingListIndex(1)];
            Assert.Equal(new int[] { 2, 5 }, new int[] { list.AbstractNumberingListIndex.ToInt(), list.Id });
            NumberingListReferenceLevel reference = Assert.IsType<NumberingListReferenceLevel>(list.Levels[0]);
            Assert.True(reference.OverrideStart);
            Assert.Equal(4, reference.NewStart);
            OverrideListLevel level = Assert.IsType<OverrideListLevel>(list.Levels[1]);
            Assert.Equal(new object[] { "Arial", 360, 9 }, new object[] { level.CharacterProperties.FontName, level.ParagraphProperties.Info.LeftIndent, level.ListLevelProperties.Start });
        }

        [Fact]
        public void ApplyCharacterStyleSplitsTheRunsAndCopiesAMissingStyleFromThePresets() {
            // Position 2 and length 6 cover 2 to 8. The split at 2 cuts "First\r" into "Fi" and
            // "rst\r"; the split at 8 falls inside "Second\r", which starts at 6, and cuts it into
            // "Se" and "cond\r". Runs 1 and 2 take the style. "Strong" is copied from the presets
            // to index 1, after the default style.
            Assert.True(Execute(CommandType.ApplyCharacterStyle, "{'0':2,'1':6,'2':'Strong'}"));
            int strong = model.CharacterStyles.GetStyleIndexByName("Strong");
            Assert.Equal(1, strong);
            Assert.Equal(new string[] { "Fi:0", "rst\r:1", "Se:1", "cond\r:0", "Third\r:0" }, RunTexts());
        }

        [Fact]
        public void ApplyCharacterStyleBringsTheLinkedParagraphStyleOfAPreset() {
            // "Heading 1 Char" is linked to "Heading 1" among the presets, so copying it must also
            // bring that paragraph style into the model and link the two copies both ways.
            Assert.True(Execute(CommandType.ApplyCharacterStyle, "{'0':0,'1':5,'2':'Heading 1 Char'}"));
            CharacterStyle style = model.CharacterStyles[model.CharacterStyles.GetStyleIndexByName("Heading 1 Char")];
            ParagraphStyle linked = model.ParagraphStyles[model.ParagraphStyles.GetStyleIndexByName("Heading 1")];
            Assert.Same(linked, style.LinkedStyle);
            Assert.Same(style, linked.LinkedStyle);
        }

        [Fact]
        public void ApplyCharacterStyleOnAnEmptyRangeChangesNothing() {
            // With length 0, Execute still returns true, but "Strong" is not copied and no run is
            // split, although a split at 2 would have cut "First\r".
            Assert.True(Execute(CommandType.ApplyCharacterStyle, "{'0':2,'1':0,'2':'Strong'}"));
            Assert.Equal(-1, model.CharacterStyles.GetStyleIndexByName("Strong"));
            Assert.Equal(new string[] { "First\r:0", "Second\r:0", "Third\r:0" }, RunTexts());
        }

        [Fact]
        public void ApplyCharacterStyleIsRefusedOutsideTheRangePermissionsOfAProtectedDocument() {
            model.ProtectionProperties.EnforceProtection = true;
            // The permission spans 6 to 13, exactly the paragraph "Second\r".
            model.MainPieceTable.RangePermissions.Add(new RangePermission(model.MainPieceTable, new DocumentLogPosition(6), new DocumentLogPosition(13)));
            // The range 2 to 8 starts before 6 and is refused; 6 to 13 fits because both bounds of
            // the check include their ends.
            Assert.False(Execute(CommandType.ApplyCharacterStyle, "{'0':2,'1':6,'2':'Strong'}"));
            Assert.True(Execute(CommandType.ApplyCharacterStyle, "{'0':6,'1':7,'2':'Strong'}"));
            // Both split points fall on run boundaries, so "Second\r" takes the style whole and no
            // run is split.
            Assert.Equal(new string[] { "First\r:0", "Second\r:1", "Third\r:0" }, RunTexts());
            client.DocumentCapabilitiesOptions.CharacterStyleAllowed = false;
            // With the character-style option off, even a range inside the permission is refused.
            Assert.False(Execute(CommandType.ApplyCharacterStyle, "{'0':6,'1':7,'2':'Emphasis'}"));
        }

        [Fact]
        public void ApplyNumberingListCoversEveryParagraphTheRangeTouchesAndNotSettedOnlyRemoves() {
            // The range 3 to 8 touches paragraph 0 (0 to 6) and paragraph 1 (6 to 13) but not
            // paragraph 2. The value [0,2] puts both paragraphs in list 0 at level 2, so the list
            // counts 2 paragraphs.
            Assert.True(Execute(CommandType.ApplyNumberingList, "{'0':3,'1':5,'2':[0,2]}"));
            Assert.Equal(new bool[] { true, true, false }, model.MainPieceTable.Paragraphs.Select(paragraph => paragraph.IsInList()).ToArray());
            Assert.Equal(2, model.MainPieceTable.Paragraphs[1].ListLevelIndex);
            Assert.Equal(2, model.NumberingLists[0].ParagraphCount);
            // List index -1 is NumberingListIndex.ListIndexNotSetted. Over the whole range 0 to
            // 19, it removes the two list paragraphs, brings the count back to 0 and leaves
            // paragraph 2, never in a list, as it was.
            Assert.True(Execute(CommandType.ApplyNumberingList, "{'0':0,'1':19,'2':[-1,0]}"));
            Assert.DoesNotContain(model.MainPieceTable.Paragraphs, paragraph => paragraph.IsInList());
            Assert.Equal(0, model.NumberingLists[0].ParagraphCount);
        }
    }
}
