// Stand-in for the editor's control options, its session font cache and its preset styles.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.XtraRichEdit.Model;

namespace DevExpress.XtraRichEdit {
    public class NumberingOptions {
        public bool BulletedAllowed { get; set; } = true;
        public bool MultiLevelAllowed { get; set; } = true;
        public bool SimpleAllowed { get; set; } = true;
    }
    public class ControlOptions {
        public NumberingOptions Numbering { get; } = new NumberingOptions();
        public bool CharacterStyleAllowed { get; set; } = true;
    }
}

namespace DevExpress.Office.Utils {
    /// <summary>
    /// The font names known to the session.
    /// </summary>
    public class FontInfoCache {
        readonly string[] fontNames;
        public FontInfoCache(params string[] fontNames) {
            this.fontNames = fontNames;
        }
        /// <summary>
        /// The known name that matches the given one but for case; a name not known stays as it is.
        /// </summary>
        public string GetFontName(string fontName) {
            return fontNames.FirstOrDefault(name => string.Equals(name, fontName, StringComparison.OrdinalIgnoreCase)) ?? fontName;
        }
    }
}

namespace DevExpress.XtraRichEdit.Utils {
    public static class RichEditPresetStylesHelper {
        public static ReadOnlyCollection<CharacterStyle> PresetCharacterStyles { get; } = CreatePresetCharacterStyles();
        static ReadOnlyCollection<CharacterStyle> CreatePresetCharacterStyles() {
            CharacterStyle headingCharacterStyle = new CharacterStyle("Heading 1 Char");
            new StyleLinkManager().CreateLink(new ParagraphStyle("Heading 1"), headingCharacterStyle);
            return new ReadOnlyCollection<CharacterStyle>(new CharacterStyle[] { new CharacterStyle("Strong"), new CharacterStyle("Emphasis"), headingCharacterStyle });
        }
    }
}
