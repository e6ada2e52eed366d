/*
 * The member order of each enum fixes its integer keys, because ExportHelper writes
 * Convert.ToInt32 of the member and JSONImportHelper reads either that int or its invariant text.
 * Inserting or reordering a member shifts every later key on both sides at once. Tables nest, so
 * each nested table is read with its own enum.
 */
namespace DevExpress.Web.ASPxRichEdit.Export {
    // The keys of the JSON tables that pass between the server and the client. The server writes a
    // key as the enum's value; the client sends it back as that value's text.
    public enum JSONEnumLoadPieceTable { Chunks, Paragraphs, Fields, Tables, Bookmarks, RangePermissions }
    public enum JSONChunkProperty { TextBuffer, Runs }
    public enum JSONRunProperty { Length, CharacterPropertiesIndex, CharacterStyleIndex }
    public enum JSONParagraphProperty { LogPosition, Length, ParagraphStyleIndex, ListIndex, ListLevelIndex, MaskedParagraphPropertiesIndex, Tabs }
    /// <summary>
    /// A section table such as {'0':0,'1':26} reads as StartPos 0 and Length 26.
    /// </summary>
    public enum JSONSection { StartPos, Length }
    public enum JSONCharacterFormattingProperty { FontName, FontSize, FontBold }
    public enum JSONParagraphFormattingProperty { LeftIndent, FirstLineIndent }
    public enum JSONListLevelProperty { Start, DisplayFormatString }
    public enum JSONTabProperty { Position }
    public enum JSONFieldProperty { StartPosition, SeparatorPosition, EndPosition }
    public enum JSONBookmarkProperty { Start, Length, Name }
    public enum JSONTableProperty { Index, NestedLevel, Rows }
    public enum JSONTableRowProperty { RowPropertiesIndex, Cells }
    public enum JSONTableRowPropertiesProperty { Height }
    public enum JSONTableCellProperty { CellPropertiesIndex, StartParagraphIndex, EndParagraphIndex }
    public enum JSONTableCellPropertiesProperty { PreferredWidth }
    public enum JSONRangePermissionProperty { Start, Length, UserName, Group }
    public enum JSONDocumentProtectionPropertiesProperty { EnforceProtection, ProtectionType, HashAlgorithmType, HashIterationCount, PasswordHash, PasswordPrefix, Word2003PasswordHash, OpenOfficePasswordHash }
    /// <summary>
    /// The numbering list commands use this enum too: 3 points a list at its abstract list, and 7
    /// and 8 carry OverrideStart and NewStart for a level.
    /// </summary>
    public enum JSONAddAbstractNumberingListCommandPropery { InnerId, Deleted, Levels, AbstractNumberingListIndex, CharacterProperties, ParagraphProperties, ListLevelProperties, OverrideStart, NewStart }
}
