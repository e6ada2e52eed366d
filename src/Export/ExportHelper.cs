namespace DevExpress.Web.ASPxRichEdit.Export {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using DevExpress.XtraRichEdit.Model;

    public static class JSONImportHelper {
        public static string StringKey(Enum key) {
            return Convert.ToInt32(key).ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// The value under the key, which the client sends as text and the exporters write as an int,
        /// converted to T; T's default when the table holds none.
        /// </summary>
        public static T HtValue<T>(Hashtable ht, Enum key) {
            object value = ht[StringKey(key)] ?? ht[Convert.ToInt32(key)];
            if(value == null)
                return default(T);
            if(value is T)
                return (T)value;
            if(typeof(T).IsEnum)
                return (T)Enum.ToObject(typeof(T), Convert.ToInt32(value, CultureInfo.InvariantCulture));
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
        public static bool HtBool(Hashtable ht, Enum key) {
            return HtValue<bool>(ht, key);
        }
        public static string HtString(Hashtable ht, Enum key, bool emptyIfMissing) {
            string value = HtValue<string>(ht, key);
            return value == null && emptyIfMissing ? string.Empty : value;
        }
        public static byte[] HtBytes(Hashtable ht, Enum key) {
            string value = HtValue<string>(ht, key);
            return value == null ? null : Convert.FromBase64String(value);
        }
    }

    public static class ExportHelper {
        public static ArrayList ToArrayList<T>(IEnumerable<T> items, Func<T, Hashtable> toHashtable) {
            return new ArrayList(items.Select(toHashtable).ToArray());
        }
        public static void HtAdd(Hashtable ht, Enum key, object value) {
            ht[Convert.ToInt32(key)] = value;
        }
        public static void HtBool(Hashtable ht, Enum key, bool value) {
            HtAdd(ht, key, value);
        }
        /// <summary>
        /// Bytes go to the client as base64 text; none are written for a null array.
        /// </summary>
        public static void HtBytes(Hashtable ht, Enum key, byte[] value) {
            if(value != null)
                HtAdd(ht, key, Convert.ToBase64String(value));
        }
    }

    /// <summary>
    /// Properties tables sent to the client once and named after that by their index: maps a table
    /// to its index and an index back to its table.
    /// </summary>
    public class PropertiesCache : Dictionary<int, Hashtable> {
        readonly Dictionary<string, int> indexes = new Dictionary<string, int>();
        public int GetIndex(Hashtable properties) {
            string key = string.Join(";", properties.Keys.Cast<object>().OrderBy(k => k.ToString()).Select(k => k + "=" + properties[k]));
            int index;
            if(!indexes.TryGetValue(key, out index)) {
                index = Count;
                indexes.Add(key, index);
                Add(index, properties);
            }
            return index;
        }
    }

    /// <summary>
    /// What a work session keeps between its exports and imports.
    /// </summary>
    public class WebCaches {
        public CharacterFormattingExporter CharacterFormattingExporter { get; } = new CharacterFormattingExporter();
        public ParagraphFormattingExporter ParagraphFormattingExporter { get; } = new ParagraphFormattingExporter();
        public PropertiesCache TableRowPropertiesCache { get; } = new PropertiesCache();
        public PropertiesCache TableCellPropertiesCache { get; } = new PropertiesCache();
        public Dictionary<int, PieceTable> AdditionalPieceTables { get; } = new Dictionary<int, PieceTable>();
    }
}
