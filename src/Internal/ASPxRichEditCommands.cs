/*
 * Applies edits that arrive from the rich-edit client to the server-side document model, with each
 * command reading its arguments from a parameter hashtable. The two Add commands build numbering
 * definitions level by level from nested hashtables and append them to the model's list
 * collections. The two Apply commands act on a position and length taken from an interval state
 * object: one applies a character style by name and the other puts paragraphs into a numbering
 * list. The commands with an IsValidOperation override check it against the client's document
 * capability options, and CanModifyModel decides whether the target may be edited.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web;
using DevExpress.Office.Utils;
using DevExpress.XtraRichEdit.Model;
using DevExpress.Web.ASPxRichEdit.Export;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Utils;
namespace DevExpress.Web.ASPxRichEdit.Internal {
    /// <summary>
    /// Creates an abstract numbering list, the shared definition that concrete numbering lists
    /// point to by index.
    /// </summary>
    public class AddAbstractNumberingListCommand : WebRichEditUpdateModelCommandBase {
        public AddAbstractNumberingListCommand(CommandManager commandManager, Hashtable parameters)
            : base(commandManager, parameters) {
        }
        public override CommandType Type { get { return CommandType.AddAbstractNumberingList; } }
        protected override bool IsEnabled() {
            return true;
        }
        /// <summary>
        /// Reads the id, the deleted flag and the level array from ServerParameters, then fills one
        /// ListLevel per array entry.
        /// </summary>
        protected override void PerformModifyModel() {
            AbstractNumberingList abstractNumberingList = new AbstractNumberingList(DocumentModel);
            abstractNumberingList.SetId(JSONImportHelper.HtValue<int>(ServerParameters, JSONAddAbstractNumberingListCommandPropery.InnerId));
            abstractNumberingList.Deleted = JSONImportHelper.HtBool(ServerParameters, JSONAddAbstractNumberingListCommandPropery.Deleted);
            ArrayList levels = JSONImportHelper.HtValue<ArrayList>(ServerParameters, JSONAddAbstractNumberingListCommandPropery.Levels);
            // A level's position in the array becomes its level index, so entry 0 is level 0. An
            // empty array still adds the list, with no levels set by this loop.
            for (int i = 0; i < levels.Count; i++) {
                Hashtable currentLevel = (Hashtable)levels[i];
                ListLevel level = new ListLevel(DocumentModel);
                Hashtable paragraphPropertiesHashtable = JSONImportHelper.HtValue<Hashtable>(currentLevel, JSONAddAbstractNumberingListCommandPropery.ParagraphProperties);
                Hashtable listLevelPropertiesHashtable = JSONImportHelper.HtValue<Hashtable>(currentLevel, JSONAddAbstractNumberingListCommandPropery.ListLevelProperties);
                Hashtable characterPropertiesHashtable = JSONImportHelper.HtValue<Hashtable>(currentLevel, JSONAddAbstractNumberingListCommandPropery.CharacterProperties);
                // Each entry carries three sub-hashtables (character, list-level and paragraph
                // properties), and each is written onto the matching property object of a fresh
                // ListLevel.
                CharacterFormattingExporter.ApplyHashtableToCharacterProperties(level.CharacterProperties, characterPropertiesHashtable, WorkSession.FontInfoCache, DocumentModel);
                ListLevelPropertiesExporter.FromHashtable(listLevelPropertiesHashtable, level.ListLevelProperties);
                ParagraphFormattingExporter.ApplyHashtableToParagraphProperties(level.ParagraphProperties, paragraphPropertiesHashtable);
                abstractNumberingList.SetLevel(i, level);
            }
            // The list is added to the model only after every level has been filled.
            DocumentModel.AbstractNumberingLists.Add(abstractNumberingList);
        }
        protected override bool IsValidOperation() {
            ControlOptions options = Manager.Client.DocumentCapabilitiesOptions;
            // The command is valid if the client allows at least one kind of numbering: bulleted,
            // multilevel or simple.
            return options.Numbering.BulletedAllowed || options.Numbering.MultiLevelAllowed || options.Numbering.SimpleAllowed;
        }
        /// <summary>
        /// No range check is made here because the command adds a list definition and touches no
        /// document text.
        /// </summary>
        protected override bool CanModifyModel() { return true; }
    }
    /// <summary>
    /// Creates a concrete numbering list that is tied to an existing abstract list by index. Each
    /// level either refers to that abstract list's level or overrides it with its own formatting.
    /// </summary>
    public class AddNumberingListCommand : WebRichEditUpdateModelCommandBase {
        public AddNumberingListCommand(CommandManager commandManager, Hashtable parameters)
            : base(commandManager, parameters) {
        }
        public override CommandType Type { get { return CommandType.AddNumberingList; } }
        protected override bool CanModifyModel() { return true; }
        protected override bool IsEnabled() { return true; }
        protected override void PerformModifyModel() {
            // The AbstractNumberingListIndex parameter selects the abstract list, for example one
            // created earlier by AddAbstractNumberingListCommand.
            NumberingList numberingList = new NumberingList(DocumentModel, new AbstractNumberingListIndex(JSONImportHelper.HtValue<int>(ServerParameters, JSONAddAbstractNumberingListCommandPropery.AbstractNumberingListIndex)));
            numberingList.SetId(JSONImportHelper.HtValue<int>(ServerParameters, JSONAddAbstractNumberingListCommandPropery.InnerId));
            ArrayList levels = JSONImportHelper.HtValue<ArrayList>(ServerParameters, JSONAddAbstractNumberingListCommandPropery.Levels);
            for (int i = 0; i < levels.Count; i++) {
                Hashtable currentLevel = (Hashtable)levels[i];
                string key = JSONImportHelper.StringKey(JSONAddAbstractNumberingListCommandPropery.InnerId);
                // A level entry without an InnerId key becomes a reference level, and one with the
                // key becomes a full override level.
                if (currentLevel[key] == null) {
                    bool overrideStart = JSONImportHelper.HtBool(currentLevel, JSONAddAbstractNumberingListCommandPropery.OverrideStart);
                    // The reference level points at level i of this list and can only change where
                    // the numbering starts.
                    NumberingListReferenceLevel numberingListReferenceLevel = new NumberingListReferenceLevel(numberingList, i);
                    numberingListReferenceLevel.SetOverrideStart(overrideStart);
                    // NewStart is stored whatever value overrideStart has.
                    numberingListReferenceLevel.NewStart = JSONImportHelper.HtValue<int>(currentLevel, JSONAddAbstractNumberingListCommandPropery.NewStart);
                    numberingList.SetLevel(i, numberingListReferenceLevel);
                } else {
                    // An override level carries its own formatting, filled from the entry's
                    // sub-hashtables in the same way as an abstract list level.
                    OverrideListLevel level = new OverrideListLevel(DocumentModel);
                    Hashtable paragraphPropertiesHashtable = JSONImportHelper.HtValue<Hashtable>(currentLevel, JSONAddAbstractNumberingListCommandPropery.ParagraphProperties);
                    Hashtable listLevelPropertiesHashtable = JSONImportHelper.HtValue<Hashtable>(currentLevel, JSONAddAbstractNumberingListCommandPropery.ListLevelProperties);
                    // The character formatting is read from the character-properties key, as in
                    // the abstract list command.
                    Hashtable characterPropertiesHashtable = JSONImportHelper.HtValue<Hashtable>(currentLevel, JSONAddAbstractNumberingListCommandPropery.CharacterProperties);
                    CharacterFormattingExporter.ApplyHashtableToCharacterProperties(level.CharacterProperties, characterPropertiesHashtable, WorkSession.FontInfoCache, DocumentModel);
                    ListLevelPropertiesExporter.FromHashtable(listLevelPropertiesHashtable, level.ListLevelProperties);
                    ParagraphFormattingExporter.ApplyHashtableToParagraphProperties(level.ParagraphProperties, paragraphPropertiesHashtable);
                    numberingList.SetLevel(i, level);
                }
            }
            DocumentModel.NumberingLists.Add(numberingList);
        }
    }
    /// <summary>
    /// Applies a character style, given by name, to a range of text. A preset style is copied into
    /// the document first if the document does not have it yet.
    /// </summary>
    public class ApplyCharacterStyleCommand : WebRichEditStateBasedCommand<IntervalCommandState> {
        public ApplyCharacterStyleCommand(CommandManager commandManager, Hashtable parameters)
            : base(commandManager, parameters) {
        }
        public override CommandType Type { get { return CommandType.ApplyCharacterStyle; } }
        protected override bool IsEnabled() {
            return true;
        }
        protected override void PerformModifyModelCore(IntervalCommandState stateObject) {
            // A zero or negative length leaves the document unchanged.
            if (stateObject.Length <= 0)
                return;
            int styleIndex;
            {
                string styleName = (string)stateObject.Value;
                styleIndex = DocumentModel.CharacterStyles.GetStyleIndexByName(styleName);
                // A negative index means the document has no style with this name, so the preset
                // styles are searched next.
                if (styleIndex < 0) {
                    ReadOnlyCollection<DevExpress.XtraRichEdit.Model.CharacterStyle> presetStyles = RichEditPresetStylesHelper.PresetCharacterStyles;
                    DevExpress.XtraRichEdit.Model.CharacterStyle newStyle = presetStyles.FirstOrDefault(s => s.StyleName == styleName);
                    if (newStyle != null) {
                        // Copy adds the preset style to the document and returns its index in the
                        // document's CharacterStyles.
                        styleIndex = newStyle.Copy(DocumentModel);
                        if (newStyle.HasLinkedStyle) {
                            // The linked style's copy is looked up in ParagraphStyles and linked
                            // to the new character style, so the pair stays connected inside the
                            // document.
                            int newLinkedIndex = newStyle.LinkedStyle.Copy(DocumentModel);
                            this.DocumentModel.StyleLinkManager.CreateLink(this.DocumentModel.ParagraphStyles[newLinkedIndex], this.DocumentModel.CharacterStyles[styleIndex]);
                        }
                    }
                }
            }
            PieceTable.ApplyCharacterStyle(stateObject.Position, stateObject.Length, styleIndex, false);
        }
        protected override bool IsValidOperation() {
            return Manager.Client.DocumentCapabilitiesOptions.CharacterStyleAllowed;
        }
        /// <summary>
        /// The style is applied only if the whole range [Position, Position + Length) may be
        /// edited.
        /// </summary>
        protected override bool CanModifyModel(IntervalCommandState stateObject) {
            return PieceTable.CanEditRange(stateObject.Position, stateObject.Length);
        }
    }
    /// <summary>
    /// Puts every paragraph that touches the interval into a numbering list at a given level.
    /// Sending the not-set list index removes numbering from those paragraphs instead.
    /// </summary>
    public class ApplyNumberingListCommand : WebRichEditStateBasedCommand<IntervalCommandState> {
        public ApplyNumberingListCommand(CommandManager commandManager, Hashtable parameters)
            : base(commandManager, parameters) {
        }
        public override CommandType Type { get { return CommandType.ApplyNumberingList; } }
        protected override bool IsEnabled() {
            return true;
        }
        protected override void PerformModifyModelCore(IntervalCommandState stateObject) {
            // Value is a two-element list: the numbering list index, then the level index.
            ArrayList parameters = (ArrayList)stateObject.Value;
            NumberingListIndex listIndex = new NumberingListIndex(Convert.ToInt32(parameters[0]));
            int listLevelIndex = Convert.ToInt32(parameters[1]);
            ParagraphIndex paragraphIndex = PieceTable.FindParagraphIndex(stateObject.Position);
            DocumentLogPosition finishPosition = stateObject.Position + stateObject.Length;
            // The loop starts at the paragraph that holds Position, so it runs at least once, even
            // for a zero length. For example, Position 10 and Length 25 give a finish of 35. A
            // paragraph at 0 with length 20 ends at 20, below 35, so the loop goes on. The next
            // paragraph, at 20 with length 20, ends at 40, which is at least 35, so the loop stops
            // after two paragraphs.
            while (true) {
                Paragraph paragraph = this.PieceTable.Paragraphs[paragraphIndex];
                // Any existing numbering is removed first, so each paragraph ends up in the
                // requested list only, or in none.
                if (paragraph.IsInList())
                    this.PieceTable.RemoveNumberingFromParagraph(paragraph);
                if (listIndex != NumberingListIndex.ListIndexNotSetted)
                    this.PieceTable.AddNumberingListToParagraph(paragraph, listIndex, listLevelIndex);
                // The loop stops once the current paragraph reaches or passes the end of the
                // interval.
                if (paragraph.LogPosition + paragraph.Length >= finishPosition)
                    break;
                ++paragraphIndex;
            }
        }
        protected override bool IsValidOperation() {
            ControlOptions options = Manager.Client.DocumentCapabilitiesOptions;
            return options.Numbering.BulletedAllowed || options.Numbering.MultiLevelAllowed || options.Numbering.SimpleAllowed;
        }
        protected override bool CanModifyModel(IntervalCommandState stateObject) {
            return PieceTable.CanEditRange(stateObject.Position, stateObject.Length);
        }
    }
}
