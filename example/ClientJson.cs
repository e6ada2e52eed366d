using System.Collections;
using System.Linq;
using System.Web.Script.Serialization;

namespace RichEdit.Example {
    /// <summary>
    /// JSON as it passes between the page and the browser, which sends the key enums' values as text
    /// and whose objects and arrays arrive as Hashtables and ArrayLists.
    /// </summary>
    static class ClientJson {
        static readonly JavaScriptSerializer serializer = new JavaScriptSerializer();
        public static Hashtable Parse(string json) {
            return (Hashtable)AsClientSends(serializer.DeserializeObject(json));
        }
        public static string ToJson(object value) {
            return serializer.Serialize(AsClientSends(value));
        }
        static object AsClientSends(object value) {
            IDictionary table = value as IDictionary;
            if(table != null) {
                Hashtable result = new Hashtable();
                foreach(DictionaryEntry entry in table)
                    result[entry.Key.ToString()] = AsClientSends(entry.Value);
                return result;
            }
            IList list = value as IList;
            return list == null ? value : new ArrayList(list.Cast<object>().Select(AsClientSends).ToArray());
        }
    }
}
