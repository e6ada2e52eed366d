using System.Collections;
using System.Linq;
using System.Web.Script.Serialization;

namespace RichEdit.Tests {
    /// <summary>
    /// Tables as the browser sends them: JSON whose keys are the key enums' values as text.
    /// </summary>
    static class ClientJson {
        static readonly JavaScriptSerializer serializer = new JavaScriptSerializer();
        public static Hashtable Parse(string json) {
            return (Hashtable)AsClientSends(serializer.DeserializeObject(json));
        }
        /// <summary>
        /// What the server wrote, after its way to the client and back.
        /// </summary>
        public static Hashtable RoundTrip(Hashtable serverTable) {
            return Parse(serializer.Serialize(AsClientSends(serverTable)));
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
