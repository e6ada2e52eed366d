// Stand-in for the editor's document model: the piece table with its runs, paragraphs, fields, tables,
// bookmarks and range permissions, formatting, styles, numbering lists, sections and protection.
using System.Collections.Generic;

namespace DevExpress.XtraRichEdit.Model {
    public struct DocumentLogPosition {
        readonly int value;
        public DocumentLogPosition(int value) { this.value = value; }
        public int ToInt() { return value; }
        public static DocumentLogPosition operator +(DocumentLogPosition position, int offset) { return new DocumentLogPosition(position.value + offset); }
        public static DocumentLogPosition operator -(DocumentLogPosition position, int offset) { return new DocumentLogPosition(position.value - offset); }
        public static bool operator <=(DocumentLogPosition left, DocumentLogPosition right) { return left.value <= right.value; }
        public static bool operator >=(DocumentLogPosition left, DocumentLogPosition right) { return left.value >= right.value; }
    }
    public struct ParagraphIndex {
        readonly int value;
        public ParagraphIndex(int value) { this.value = value; }
        public int ToInt() { return value; }
        public static ParagraphIndex operator ++(ParagraphIndex index) { return new ParagraphIndex(index.value + 1); }
    }
    public struct NumberingListIndex {
        public static readonly NumberingListIndex ListIndexNotSetted = new NumberingListIndex(-1);
        readonly int value;
        public NumberingListIndex(int value) { this.value = value; }
        public int ToInt() { return value; }
        public static bool operator ==(NumberingListIndex left, NumberingListIndex right) { return left.value == right.value; }
        public static bool operator !=(NumberingListIndex left, NumberingListIndex right) { return left.value != right.value; }
    }
    public struct AbstractNumberingListIndex {
        readonly int value;
        public AbstractNumberingListIndex(int value) { this.value = value; }
        public int ToInt() { return value; }
    }

    public class DocumentModel {
        public DocumentModel() {
            MainPieceTable = new PieceTable(this);
            CharacterStyles.Add(new CharacterStyle("Default Paragraph Font"));
            ParagraphStyles.Add(new ParagraphStyle("Normal"));
        }
        public PieceTable MainPieceTable { get; private set; }
        public StyleCollection<CharacterStyle> CharacterStyles { get; } = new StyleCollection<CharacterStyle>();
        public StyleCollection<ParagraphStyle> ParagraphStyles { get; } = new StyleCollection<ParagraphStyle>();
        public StyleLinkManager StyleLinkManager { get; } = new StyleLinkManager();
        public List<AbstractNumberingList> AbstractNumberingLists { get; } = new List<AbstractNumberingList>();
        public NumberingListCollection NumberingLists { get; } = new NumberingListCollection();
        public List<Section> Sections { get; } = new List<Section>();
        public DocumentProtectionProperties ProtectionProperties { get; } = new DocumentProtectionProperties();
        // The model raises no change notifications, so an update has nothing to batch.
        public void BeginUpdate() { }
        public void EndUpdate() { }
    }

    public class PieceTable {
        public PieceTable(DocumentModel documentModel) {
            DocumentModel = documentModel;
        }
        public DocumentModel DocumentModel { get; private set; }
        public bool IsHeaderFooter { get; set; }
        public bool IsTextBox { get; set; }
        /// <summary>
        /// The text runs in document order; the paragraphs lie over their text.
        /// </summary>
        public List<TextRun> Runs { get; } = new List<TextRun>();
        public ParagraphCollection Paragraphs { get; } = new ParagraphCollection();
        public List<Field> Fields { get; } = new List<Field>();
        public List<Table> Tables { get; } = new List<Table>();
        public List<Bookmark> Bookmarks { get; } = new List<Bookmark>();
        public List<RangePermission> RangePermissions { get; } = new List<RangePermission>();

        public ParagraphIndex FindParagraphIndex(DocumentLogPosition position) {
            return new ParagraphIndex(System.Math.Max(0, Paragraphs.FindLastIndex(paragraph => paragraph.LogPosition <= position)));
        }
        /// <summary>
        /// Any range may be edited while protection is not enforced; then only a range that lies
        /// inside one range permission.
        /// </summary>
        public bool CanEditRange(DocumentLogPosition start, int length) {
            return !DocumentModel.ProtectionProperties.EnforceProtection || RangePermissions.Exists(permission => permission.Start <= start && start + length <= permission.End);
        }
        public void ApplyCharacterStyle(DocumentLogPosition position, int length, int styleIndex, bool resetDirectFormatting) {
            int firstRun = SplitRunAt(position.ToInt());
            int endRun = SplitRunAt(position.ToInt() + length);
            for(int i = firstRun; i < endRun; i++)
                Runs[i].CharacterStyleIndex = styleIndex;
        }
        /// <summary>
        /// Splits the run that holds the position, so that a run starts there, and gives that run's index.
        /// </summary>
        int SplitRunAt(int position) {
            int runStart = 0;
            for(int i = 0; i < Runs.Count; i++) {
                TextRun run = Runs[i];
                if(position <= runStart)
                    return i;
                if(position < runStart + run.Text.Length) {
                    Runs.Insert(i + 1, new TextRun(run.Text.Substring(position - runStart)) { CharacterProperties = run.CharacterProperties.Clone(), CharacterStyleIndex = run.CharacterStyleIndex });
                    run.Text = run.Text.Substring(0, position - runStart);
                    return i + 1;
                }
                runStart += run.Text.Length;
            }
            return Runs.Count;
        }
        public void AddNumberingListToParagraph(Paragraph paragraph, NumberingListIndex listIndex, int listLevelIndex) {
            paragraph.SetNumberingListIndex(listIndex);
            paragraph.SetListLevelIndex(listLevelIndex);
            DocumentModel.NumberingLists[listIndex].OnParagraphAdded();
        }
        public void RemoveNumberingFromParagraph(Paragraph paragraph) {
            DocumentModel.NumberingLists[paragraph.NumberingListIndex].OnParagraphRemoved();
            paragraph.SetNumberingListIndex(NumberingListIndex.ListIndexNotSetted);
            paragraph.SetListLevelIndex(0);
        }
    }

    public class TextRun {
        public TextRun(string text) {
            Text = text;
        }
        public string Text { get; set; }
        public CharacterProperties CharacterProperties { get; set; } = new CharacterProperties();
        public int CharacterStyleIndex { get; set; }
    }
    public class CharacterProperties {
        public string FontName { get; set; }
        public int FontSize { get; set; }
        public bool FontBold { get; set; }
        public CharacterProperties Clone() { return (CharacterProperties)MemberwiseClone(); }
    }

    public class Paragraph {
        public Paragraph(DocumentLogPosition logPosition, int length) {
            LogPosition = logPosition;
            Length = length;
        }
        public DocumentLogPosition LogPosition { get; private set; }
        public int Length { get; private set; }
        public ParagraphProperties ParagraphProperties { get; } = new ParagraphProperties();
        public int ParagraphStyleIndex { get; set; }
        public TabProperties Tabs { get; } = new TabProperties();
        public NumberingListIndex NumberingListIndex { get; private set; } = NumberingListIndex.ListIndexNotSetted;
        public int ListLevelIndex { get; private set; }
        public void SetNumberingListIndex(NumberingListIndex index) { NumberingListIndex = index; }
        public void SetListLevelIndex(int index) { ListLevelIndex = index; }
        public bool IsInList() { return NumberingListIndex != NumberingListIndex.ListIndexNotSetted; }
    }
    public class ParagraphCollection : List<Paragraph> {
        public Paragraph this[ParagraphIndex index] { get { return this[index.ToInt()]; } }
    }
    public class ParagraphProperties {
        public ParagraphFormattingBase Info { get; private set; } = new ParagraphFormattingBase();
        public ParagraphFormattingBase GetInfoForModification() { return Info.Clone(); }
        public void ReplaceInfo(ParagraphFormattingBase info, ParagraphFormattingChangeType changeActions) { Info = info; }
    }
    public class ParagraphFormattingBase {
        public int LeftIndent { get; set; }
        public int FirstLineIndent { get; set; }
        public ParagraphFormattingBase Clone() { return (ParagraphFormattingBase)MemberwiseClone(); }
    }
    // The model lays nothing out, so a change of formatting calls for no other action than itself.
    public enum ParagraphFormattingChangeType { BatchUpdate }
    public static class ParagraphFormattingChangeActionsCalculator {
        public static ParagraphFormattingChangeType CalculateChangeActions(ParagraphFormattingChangeType changeType) { return changeType; }
    }
    /// <summary>
    /// The positions of a paragraph's tab stops.
    /// </summary>
    public class TabProperties : List<int> { }

    public abstract class StyleBase {
        protected StyleBase(string styleName) {
            StyleName = styleName;
        }
        public string StyleName { get; private set; }
    }
    public class StyleCollection<T> : List<T> where T : StyleBase {
        public int GetStyleIndexByName(string styleName) { return FindIndex(style => style.StyleName == styleName); }
        internal int AddIfMissing(T style) {
            int index = GetStyleIndexByName(style.StyleName);
            if(index >= 0)
                return index;
            Add(style);
            return Count - 1;
        }
    }
    public class CharacterStyle : StyleBase {
        public CharacterStyle(string styleName) : base(styleName) { }
        public ParagraphStyle LinkedStyle { get; internal set; }
        public bool HasLinkedStyle { get { return LinkedStyle != null; } }
        /// <summary>
        /// The index of the style of this name in the model, where it is added when missing.
        /// </summary>
        public int Copy(DocumentModel documentModel) { return documentModel.CharacterStyles.AddIfMissing(new CharacterStyle(StyleName)); }
    }
    public class ParagraphStyle : StyleBase {
        public ParagraphStyle(string styleName) : base(styleName) { }
        public CharacterStyle LinkedStyle { get; internal set; }
        public int Copy(DocumentModel documentModel) { return documentModel.ParagraphStyles.AddIfMissing(new ParagraphStyle(StyleName)); }
    }
    public class StyleLinkManager {
        public void CreateLink(ParagraphStyle paragraphStyle, CharacterStyle characterStyle) {
            paragraphStyle.LinkedStyle = characterStyle;
            characterStyle.LinkedStyle = paragraphStyle;
        }
    }

    public class ListLevelProperties {
        public int Start { get; set; }
        public string DisplayFormatString { get; set; }
    }
    public class ListLevel {
        public ListLevel(DocumentModel documentModel) { }
        public CharacterProperties CharacterProperties { get; } = new CharacterProperties();
        public ParagraphProperties ParagraphProperties { get; } = new ParagraphProperties();
        public ListLevelProperties ListLevelProperties { get; } = new ListLevelProperties();
    }
    /// <summary>
    /// A level of a numbering list: a reference to its abstract list's level, or an override level.
    /// </summary>
    public interface IOverrideListLevel { }
    public class OverrideListLevel : ListLevel, IOverrideListLevel {
        public OverrideListLevel(DocumentModel documentModel) : base(documentModel) { }
    }
    public class NumberingListReferenceLevel : IOverrideListLevel {
        public NumberingListReferenceLevel(NumberingList owner, int levelIndex) { }
        public bool OverrideStart { get; private set; }
        public void SetOverrideStart(bool overrideStart) { OverrideStart = overrideStart; }
        public int NewStart { get; set; }
    }
    public class AbstractNumberingList {
        public AbstractNumberingList(DocumentModel documentModel) { }
        public int Id { get; private set; }
        public void SetId(int id) { Id = id; }
        public bool Deleted { get; set; }
        public ListLevel[] Levels { get; } = new ListLevel[9];
        public void SetLevel(int levelIndex, ListLevel level) { Levels[levelIndex] = level; }
    }
    public class NumberingList {
        public NumberingList(DocumentModel documentModel, AbstractNumberingListIndex abstractNumberingListIndex) {
            AbstractNumberingListIndex = abstractNumberingListIndex;
        }
        public AbstractNumberingListIndex AbstractNumberingListIndex { get; private set; }
        public int Id { get; private set; }
        public void SetId(int id) { Id = id; }
        public IOverrideListLevel[] Levels { get; } = new IOverrideListLevel[9];
        public void SetLevel(int levelIndex, IOverrideListLevel level) { Levels[levelIndex] = level; }
        public int ParagraphCount { get; private set; }
        public void OnParagraphAdded() { ParagraphCount++; }
        public void OnParagraphRemoved() { ParagraphCount--; }
    }
    public class NumberingListCollection : List<NumberingList> {
        public NumberingList this[NumberingListIndex index] { get { return this[index.ToInt()]; } }
    }

    /// <summary>
    /// A field: its code lies between the start and the separator, its result between the separator and the end.
    /// </summary>
    public class Field {
        public Field(DocumentLogPosition startPosition, DocumentLogPosition separatorPosition, DocumentLogPosition endPosition) {
            StartPosition = startPosition;
            SeparatorPosition = separatorPosition;
            EndPosition = endPosition;
        }
        public int Index { get; set; }
        public DocumentLogPosition StartPosition { get; private set; }
        public DocumentLogPosition SeparatorPosition { get; private set; }
        public DocumentLogPosition EndPosition { get; private set; }
    }
    public abstract class BookmarkBase {
        protected BookmarkBase(PieceTable pieceTable, DocumentLogPosition start, DocumentLogPosition end) {
            Start = start;
            End = end;
        }
        public DocumentLogPosition Start { get; private set; }
        public DocumentLogPosition End { get; private set; }
        public int Length { get { return End.ToInt() - Start.ToInt(); } }
    }
    public class Bookmark : BookmarkBase {
        public Bookmark(PieceTable pieceTable, DocumentLogPosition start, DocumentLogPosition end) : base(pieceTable, start, end) { }
        public string Name { get; set; }
    }
    public class RangePermission : BookmarkBase {
        public RangePermission(PieceTable pieceTable, DocumentLogPosition start, DocumentLogPosition end) : base(pieceTable, start, end) { }
        public string UserName { get; set; }
        public string Group { get; set; }
    }
    public class Table {
        public int Index { get; set; }
        public int NestedLevel { get; set; }
        public List<TableRow> Rows { get; } = new List<TableRow>();
    }
    public class TableRow {
        public int Height { get; set; }
        public List<TableCell> Cells { get; } = new List<TableCell>();
    }
    public class TableCell {
        public int PreferredWidth { get; set; }
        public ParagraphIndex StartParagraphIndex { get; set; }
        public ParagraphIndex EndParagraphIndex { get; set; }
    }
    public class Section {
        public ParagraphIndex FirstParagraphIndex { get; set; }
        public ParagraphIndex LastParagraphIndex { get; set; }
    }

    public enum DocumentProtectionType { None, ReadOnly, AllowComments, TrackedChanges }
    public enum HashAlgorithmType { None, Sha1, Sha256, Sha512 }
    public class DocumentProtectionProperties {
        public bool EnforceProtection { get; set; }
        public DocumentProtectionType ProtectionType { get; set; }
        public HashAlgorithmType HashAlgorithmType { get; set; }
        public int HashIterationCount { get; set; }
        public byte[] PasswordHash { get; set; }
        public byte[] PasswordPrefix { get; set; }
        public byte[] Word2003PasswordHash { get; set; }
        public byte[] OpenOfficePasswordHash { get; set; }
    }
}
