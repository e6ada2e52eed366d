/*
 * Converts character formatting, paragraph formatting, list level properties and tab stops to and
 * from hashtables whose keys are the int values of the JSON enums. The two formatting exporters
 * each own a PropertiesCache, so equal formatting is sent once and runs or paragraphs refer to it
 * by index. Import goes through the static RestoreInfo and Apply methods, which read every value
 * with JSONImportHelper. Those helpers accept keys as ints or as the text the client sends.
 */
namespace DevExpress.Web.ASPxRichEdit.Export {
    using System.Collections;
    using DevExpress.Office.Utils;
    using DevExpress.XtraRichEdit.Model;

    public class CharacterFormattingExporter {
        public PropertiesCache Cache { get; } = new PropertiesCache();
        /// <summary>
        /// Only font name, size and bold form the cached table, so runs that agree on these three
        /// get one index. The first distinct table gets 0 and the next 1, for example Arial 12
        /// plain, then Arial 12 bold.
        /// </summary>
        public int GetCacheIndex(CharacterProperties properties) {
            return Cache.GetIndex(new Hashtable {
                {(int)JSONCharacterFormattingProperty.FontName, properties.FontName},
                {(int)JSONCharacterFormattingProperty.FontSize, properties.FontSize},
                {(int)JSONCharacterFormattingProperty.FontBold, properties.FontBold}
            });
        }
        /// <summary>
        /// Takes the client's formatting; its font name resolves to the name the session knows.
        /// </summary>
        public static void ApplyHashtableToCharacterProperties(CharacterProperties properties, Hashtable ht, FontInfoCache fontInfoCache, DocumentModel documentModel) {
            // RestoreInfo must run first, because the name that GetFontName resolves is the one it
            // has just read from the table.
            RestoreInfo(ht, properties);
            properties.FontName = fontInfoCache.GetFontName(properties.FontName);
        }
        public static void RestoreInfo(Hashtable ht, CharacterProperties properties) {
            // A missing font name stays null, since emptyIfMissing is false, while a missing size
            // reads as 0 and a missing bold flag as false.
            properties.FontName = JSONImportHelper.HtString(ht, JSONCharacterFormattingProperty.FontName, false);
            properties.FontSize = JSONImportHelper.HtValue<int>(ht, JSONCharacterFormattingProperty.FontSize);
            properties.FontBold = JSONImportHelper.HtBool(ht, JSONCharacterFormattingProperty.FontBold);
        }
    }

    public class ParagraphFormattingExporter {
        public PropertiesCache Cache { get; } = new PropertiesCache();
        public int GetCacheIndex(ParagraphProperties properties) {
            return Cache.GetIndex(new Hashtable {
                {(int)JSONParagraphFormattingProperty.LeftIndent, properties.Info.LeftIndent},
                {(int)JSONParagraphFormattingProperty.FirstLineIndent, properties.Info.FirstLineIndent}
            });
        }
        public static void ApplyHashtableToParagraphProperties(ParagraphProperties properties, Hashtable ht) {
            // The values are written into the info that GetInfoForModification returns and take
            // effect only when ReplaceInfo stores it, with the change actions of a batch update.
            ParagraphFormattingBase info = properties.GetInfoForModification();
            RestoreInfo(ht, info);
            properties.ReplaceInfo(info, ParagraphFormattingChangeActionsCalculator.CalculateChangeActions(ParagraphFormattingChangeType.BatchUpdate));
        }
        public static void RestoreInfo(Hashtable ht, ParagraphFormattingBase info) {
            info.LeftIndent = JSONImportHelper.HtValue<int>(ht, JSONParagraphFormattingProperty.LeftIndent);
            info.FirstLineIndent = JSONImportHelper.HtValue<int>(ht, JSONParagraphFormattingProperty.FirstLineIndent);
        }
    }

    public static class ListLevelPropertiesExporter {
        public static void FromHashtable(Hashtable ht, ListLevelProperties properties) {
            properties.Start = JSONImportHelper.HtValue<int>(ht, JSONListLevelProperty.Start);
            // A missing format string becomes empty rather than null, unlike the font name above.
            properties.DisplayFormatString = JSONImportHelper.HtString(ht, JSONListLevelProperty.DisplayFormatString, true);
        }
    }

    public static class TabPropertiesExporter {
        public static ArrayList ToHashtableList(TabProperties tabs) {
            // Each tab stop becomes a one-key table holding its position.
            return ExportHelper.ToArrayList(tabs, delegate(int position) { return new Hashtable { {(int)JSONTabProperty.Position, position} }; });
        }
        public static void FromHashtableList(ArrayList htTabs, TabProperties tabs) {
            // Clearing first makes the received list replace the paragraph's tabs rather than add
            // to them. Every item must be a Hashtable, or the foreach cast throws.
            tabs.Clear();
            foreach(Hashtable htTab in htTabs)
                tabs.Add(JSONImportHelper.HtValue<int>(htTab, JSONTabProperty.Position));
        }
    }
}
