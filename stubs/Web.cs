// Stand-in for the web framework base that the editor's settings and client-side events build on:
// properties kept in a StateBag with their view state, change notification and the client script.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Web.UI;

namespace DevExpress.Web {
    public interface IPropertiesOwner {
        void Changed(PropertiesBase properties);
    }

    public class PropertiesBase : IStateManager {
        readonly StateBag viewState = new StateBag();
        readonly IPropertiesOwner owner;
        int updateLevel;
        bool changedInUpdate;

        public PropertiesBase() { }
        public PropertiesBase(IPropertiesOwner owner) {
            this.owner = owner;
        }
        protected bool GetBoolProperty(string key, bool defaultValue) { return (bool)GetObjectProperty(key, defaultValue); }
        protected void SetBoolProperty(string key, bool defaultValue, bool value) { SetObjectProperty(key, defaultValue, value); }
        protected int GetIntProperty(string key, int defaultValue) { return (int)GetObjectProperty(key, defaultValue); }
        protected void SetIntProperty(string key, int defaultValue, int value) { SetObjectProperty(key, defaultValue, value); }
        protected object GetObjectProperty(string key, object defaultValue) {
            return viewState[key] ?? defaultValue;
        }
        protected void SetObjectProperty(string key, object defaultValue, object value) {
            if(Equals(value, GetObjectProperty(key, defaultValue)))
                return;
            if(Equals(value, defaultValue))
                viewState.Remove(key);
            else
                viewState[key] = value;
            Changed();
        }
        protected void Changed() {
            if(updateLevel > 0)
                changedInUpdate = true;
            else if(owner != null)
                owner.Changed(this);
        }
        public void BeginUpdate() {
            updateLevel++;
        }
        public void EndUpdate() {
            if(--updateLevel == 0 && changedInUpdate) {
                changedInUpdate = false;
                Changed();
            }
        }
        public virtual void Assign(PropertiesBase source) { }
        protected virtual IStateManager[] GetStateManagedObjects() { return new IStateManager[0]; }

        public bool IsTrackingViewState { get { return ((IStateManager)viewState).IsTrackingViewState; } }
        public void TrackViewState() {
            ((IStateManager)viewState).TrackViewState();
            foreach(IStateManager nested in GetStateManagedObjects())
                nested.TrackViewState();
        }
        public object SaveViewState() {
            return new object[] { ((IStateManager)viewState).SaveViewState() }.Concat(GetStateManagedObjects().Select(nested => nested.SaveViewState())).ToArray();
        }
        public void LoadViewState(object state) {
            object[] states = (object[])state;
            ((IStateManager)viewState).LoadViewState(states[0]);
            IStateManager[] nestedObjects = GetStateManagedObjects();
            for(int i = 0; i < nestedObjects.Length; i++)
                nestedObjects[i].LoadViewState(states[i + 1]);
        }
    }

    public class CallbackClientSideEventsBase : PropertiesBase {
        public string GetEventHandler(string eventName) {
            return (string)GetObjectProperty(eventName, string.Empty);
        }
        public void SetEventHandler(string eventName, string handler) {
            SetObjectProperty(eventName, string.Empty, handler);
        }
        protected virtual void AddEventNames(List<string> names) {
            names.Add("BeginCallback");
            names.Add("EndCallback");
            names.Add("CallbackError");
        }
        /// <summary>
        /// The script that attaches, on the client object of the given name, each registered event
        /// whose handler is set.
        /// </summary>
        public string GetStartupScript(string clientName) {
            List<string> names = new List<string>();
            AddEventNames(names);
            StringBuilder script = new StringBuilder();
            foreach(string name in names) {
                string handler = GetEventHandler(name);
                if(!string.IsNullOrEmpty(handler))
                    script.AppendFormat("{0}.{1}.AddHandler({2});\n", clientName, name, handler);
            }
            return script.ToString();
        }
    }
}

namespace DevExpress.Web.Internal {
    public static class CommonUtils {
        public static void CheckNegativeValue(int value, string propertyName) {
            if(value < 0)
                throw new ArgumentOutOfRangeException(propertyName);
        }
        public static void CheckNegativeOrZeroValue(int value, string propertyName) {
            if(value <= 0)
                throw new ArgumentOutOfRangeException(propertyName);
        }
    }
}

namespace DevExpress.Web.ASPxSpellChecker {
    /// <summary>
    /// The file paths of the spell checker's dictionaries.
    /// </summary>
    public class SpellCheckerDictionaryCollection : Collection<string>, IStateManager {
        bool isTrackingViewState;
        public void Assign(SpellCheckerDictionaryCollection source) {
            LoadViewState(source.ToArray());
        }
        public bool IsTrackingViewState { get { return isTrackingViewState; } }
        public void TrackViewState() {
            isTrackingViewState = true;
        }
        public object SaveViewState() { return this.ToArray(); }
        public void LoadViewState(object state) {
            Clear();
            foreach(string path in (string[])state)
                Add(path);
        }
    }
}

namespace DevExpress.Utils {
    [AttributeUsage(AttributeTargets.Property)]
    public class AutoFormatDisableAttribute : Attribute { }
}
