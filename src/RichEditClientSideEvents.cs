/*
 * Holds the client-side handler text for each rich-edit client event, with each property storing
 * or reading its value through the base class under a fixed event-name key. Nineteen events are
 * declared, and AddEventNames registers the same nineteen names after the base class's own names,
 * so the set of known events matches the set of properties. The attributes on each property shape
 * designer behavior only: which editor opens, which value counts as the default, and whether the
 * containing property is notified of a change. A new event needs a property whose getter and
 * setter use one key string, plus the same string in AddEventNames.
 */
using DevExpress.Web;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
namespace DevExpress.Web.ASPxRichEdit {
    /// <summary>
    /// Stores no handlers itself; every value goes through GetEventHandler and SetEventHandler,
    /// which it inherits.
    /// </summary>
    public class RichEditClientSideEvents : CallbackClientSideEventsBase {
        #region Events
        /// <summary>
        /// The Editor attribute names its designer editor by a type-name string, so this assembly
        /// does not need a compile-time reference to the design assembly.
        /// </summary>
        [
        Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v17.2.Design, Version=17.2.4.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Localizable(false),
        DevExpressWebASPxRichEditLocalizedDescription("RichEditClientSideEventsCustomCommandExecuted"),
        NotifyParentProperty(true)
        ]
        public string CustomCommandExecuted {
            // The key "CustomCommandExecuted" must match the setter's key and the name added in
            // AddEventNames, or a stored handler would not be found under that event.
            get { return GetEventHandler("CustomCommandExecuted"); }
            set { SetEventHandler("CustomCommandExecuted", value); }
        }
        /// <summary>
        /// DefaultValue("") makes an empty string the default, so the designer does not persist
        /// this property while no handler is set.
        /// </summary>
        [
        Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v17.2.Design, Version=17.2.4.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Localizable(false),
        DevExpressWebASPxRichEditLocalizedDescription("RichEditClientSideEventsBeginSynchronization"),
        NotifyParentProperty(true)
        ]
        public string BeginSynchronization {
            // The getter and setter share the key "BeginSynchronization", so a value set here is
            // the value read back.
            get { return GetEventHandler("BeginSynchronization"); }
            set { SetEventHandler("BeginSynchronization", value); }
        }
        /// <summary>
        /// Localizable(false) keeps the handler text out of localized resources, so every culture
        /// uses the same value.
        /// </summary>
        [
        Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v17.2.Design, Version=17.2.4.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Localizable(false),
        DevExpressWebASPxRichEditLocalizedDescription("RichEditClientSideEventsEndSynchronization"),
        NotifyParentProperty(true)
        ]
        public string EndSynchronization {
            // A rename here must change the getter key, the setter key and the AddEventNames entry
            // all together.
            get { return GetEventHandler("EndSynchronization"); }
            set { SetEventHandler("EndSynchronization", value); }
        }
        /// <summary>
        /// The trailing comma after the last attribute is allowed by C# and has no effect.
        /// </summary>
        [
        Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v17.2.Design, Version=17.2.4.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Localizable(false),
        DevExpressWebASPxRichEditLocalizedDescription("RichEditClientSideEventsDocumentChanged"),
        NotifyParentProperty(true),
        ]
        public string DocumentChanged {
            // The key "DocumentChanged" is registered in AddEventNames after DocumentLoaded, in a
            // different order from the declarations here.
            get { return GetEventHandler("DocumentChanged"); }
            set { SetEventHandler("DocumentChanged", value); }
        }
        /// <summary>
        /// NotifyParentProperty(true) makes the designer treat a change to this value as a change
        /// to the containing events property.
        /// </summary>
        [
        Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v17.2.Design, Version=17.2.4.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Localizable(false),
        DevExpressWebASPxRichEditLocalizedDescription("RichEditClientSideEventsDocumentLoaded"),
        NotifyParentProperty(true)
        ]
        public string DocumentLoaded {
            // The getter returns whatever the base class has stored under "DocumentLoaded", and it
            // defaults to an empty string per the DefaultValue attribute.
            get { return GetEventHandler("DocumentLoaded"); }
            set { SetEventHandler("DocumentLoaded", value); }
        }
        /// <summary>
        /// Holds the handler for the event named "ActiveSubDocumentChanged", using the same
        /// attribute set as the other events.
        /// </summary>
        [
        Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v17.2.Design, Version=17.2.4.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Localizable(false),
        DevExpressWebASPxRichEditLocalizedDescription("RichEditClientSideEventsActiveSubDocumentChanged"),
        NotifyParentProperty(true)
        ]
        public string ActiveSubDocumentChanged {
            get { return GetEventHandler("ActiveSubDocumentChanged"); }
            set { SetEventHandler("ActiveSubDocumentChanged", value); }
        }
        /// <summary>
        /// Holds the handler text under the key "PointerDown".
        /// </summary>
        [
        Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v17.2.Design, Version=17.2.4.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Localizable(false),
        DevExpressWebASPxRichEditLocalizedDescription("RichEditClientSideEventsPointerDown"),
        NotifyParentProperty(true)
        ]
        public string PointerDown {
            get { return GetEventHandler("PointerDown"); }
            set { SetEventHandler("PointerDown", value); }
        }
        /// <summary>
        /// Holds the handler text under the key "PointerUp".
        /// </summary>
        [
        Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v17.2.Design, Version=17.2.4.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Localizable(false),
        DevExpressWebASPxRichEditLocalizedDescription("RichEditClientSideEventsPointerUp"),
        NotifyParentProperty(true)
        ]
        public string PointerUp {
            // The getter and setter both use "PointerUp", matching the entry in AddEventNames.
            get { return GetEventHandler("PointerUp"); }
            set { SetEventHandler("PointerUp", value); }
        }
        /// <summary>
        /// Holds the handler text under the key "KeyDown".
        /// </summary>
        [
        Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v17.2.Design, Version=17.2.4.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Localizable(false),
        DevExpressWebASPxRichEditLocalizedDescription("RichEditClientSideEventsKeyDown"),
        NotifyParentProperty(true)
        ]
        public string KeyDown {
            get { return GetEventHandler("KeyDown"); }
            set { SetEventHandler("KeyDown", value); }
        }
        /// <summary>
        /// Holds the handler text under the key "KeyUp".
        /// </summary>
        [
        Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v17.2.Design, Version=17.2.4.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Localizable(false),
        DevExpressWebASPxRichEditLocalizedDescription("RichEditClientSideEventsKeyUp"),
        NotifyParentProperty(true)
        ]
        public string KeyUp {
            get { return GetEventHandler("KeyUp"); }
            set { SetEventHandler("KeyUp", value); }
        }
        /// <summary>
        /// Holds the handler text under the key "ContentInserted".
        /// </summary>
        [
        Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v17.2.Design, Version=17.2.4.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Localizable(false),
        DevExpressWebASPxRichEditLocalizedDescription("RichEditClientSideEventsContentInserted"),
        NotifyParentProperty(true)
        ]
        public string ContentInserted {
            get { return GetEventHandler("ContentInserted"); }
            set { SetEventHandler("ContentInserted", value); }
        }
        /// <summary>
        /// Holds the handler text under the key "ContentRemoved".
        /// </summary>
        [
        Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v17.2.Design, Version=17.2.4.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Localizable(false),
        DevExpressWebASPxRichEditLocalizedDescription("RichEditClientSideEventsContentRemoved"),
        NotifyParentProperty(true)
        ]
        public string ContentRemoved {
            get { return GetEventHandler("ContentRemoved"); }
            set { SetEventHandler("ContentRemoved", value); }
        }
        /// <summary>
        /// Holds the handler text under the key "CharacterPropertiesChanged".
        /// </summary>
        [
        Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v17.2.Design, Version=17.2.4.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Localizable(false),
        DevExpressWebASPxRichEditLocalizedDescription("RichEditClientSideEventsCharacterPropertiesChanged"),
        NotifyParentProperty(true)
        ]
        public string CharacterPropertiesChanged {
            get { return GetEventHandler("CharacterPropertiesChanged"); }
            set { SetEventHandler("CharacterPropertiesChanged", value); }
        }
        /// <summary>
        /// Holds the handler text under the key "ParagraphPropertiesChanged".
        /// </summary>
        [
        Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v17.2.Design, Version=17.2.4.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Localizable(false),
        DevExpressWebASPxRichEditLocalizedDescription("RichEditClientSideEventsParagraphPropertiesChanged"),
        NotifyParentProperty(true)
        ]
        public string ParagraphPropertiesChanged {
            get { return GetEventHandler("ParagraphPropertiesChanged"); }
            set { SetEventHandler("ParagraphPropertiesChanged", value); }
        }
        /// <summary>
        /// Holds the handler text under the key "PopupMenuShowing", which AddEventNames registers
        /// earlier than this position in the declarations.
        /// </summary>
        [
        Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v17.2.Design, Version=17.2.4.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Localizable(false),
        DevExpressWebASPxRichEditLocalizedDescription("RichEditClientSideEventsPopupMenuShowing"),
        NotifyParentProperty(true)
        ]
        public string PopupMenuShowing {
            get { return GetEventHandler("PopupMenuShowing"); }
            set { SetEventHandler("PopupMenuShowing", value); }
        }
        /// <summary>
        /// Holds the handler text under the key "HyperlinkClick".
        /// </summary>
        [
        Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v17.2.Design, Version=17.2.4.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Localizable(false),
        DevExpressWebASPxRichEditLocalizedDescription("RichEditClientSideEventsHyperlinkClick"),
        NotifyParentProperty(true)
        ]
        public string HyperlinkClick {
            get { return GetEventHandler("HyperlinkClick"); }
            set { SetEventHandler("HyperlinkClick", value); }
        }
        /// <summary>
        /// Holds the handler text under the key "SelectionChanged".
        /// </summary>
        [
        Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v17.2.Design, Version=17.2.4.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Localizable(false),
        DevExpressWebASPxRichEditLocalizedDescription("RichEditClientSideEventsSelectionChanged"),
        NotifyParentProperty(true)
        ]
        public string SelectionChanged {
            get { return GetEventHandler("SelectionChanged"); }
            set { SetEventHandler("SelectionChanged", value); }
        }
        /// <summary>
        /// These attributes are listed in a different order from the other properties, but
        /// attribute order has no effect in C#, so the designer treats this property the same way.
        /// </summary>
        [
        DefaultValue(""),
        Localizable(false),
        DevExpressWebASPxRichEditLocalizedDescription("RichEditClientSideEventsGotFocus"),
        NotifyParentProperty(true),
        Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v17.2.Design, Version=17.2.4.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(System.Drawing.Design.UITypeEditor))
        ]
        public string GotFocus {
            get { return GetEventHandler("GotFocus"); }
            set { SetEventHandler("GotFocus", value); }
        }
        /// <summary>
        /// Holds the handler text under the key "LostFocus"; it is the last event declared and the
        /// last name registered.
        /// </summary>
        [
        Editor("DevExpress.Web.Design.CommonDesignerEditor, DevExpress.Web.v17.2.Design, Version=17.2.4.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Localizable(false),
        DevExpressWebASPxRichEditLocalizedDescription("RichEditClientSideEventsLostFocus"),
        NotifyParentProperty(true)
        ]
        public string LostFocus {
            get { return GetEventHandler("LostFocus"); }
            set { SetEventHandler("LostFocus", value); }
        }
        #endregion
        /// <summary>
        /// Adds this class's nineteen event names after the base class's names, so the combined
        /// list covers both inherited and rich-edit events.
        /// </summary>
        protected override void AddEventNames(List<string> names) {
            // The base call comes first, so the inherited names are kept and the rich-edit names
            // are appended after them.
            base.AddEventNames(names);
            // Each string here must match, character for character, the key used by the
            // corresponding property's getter and setter.
            names.Add("CustomCommandExecuted");
            names.Add("BeginSynchronization");
            names.Add("EndSynchronization");
            names.Add("DocumentLoaded");
            names.Add("DocumentChanged");
            names.Add("ActiveSubDocumentChanged");
            names.Add("PointerDown");
            names.Add("PointerUp");
            names.Add("PopupMenuShowing");
            names.Add("HyperlinkClick");
            names.Add("KeyDown");
            names.Add("KeyUp");
            names.Add("ContentInserted");
            names.Add("ContentRemoved");
            names.Add("CharacterPropertiesChanged");
            names.Add("ParagraphPropertiesChanged");
            names.Add("SelectionChanged");
            names.Add("GotFocus");
            names.Add("LostFocus");
        }
    }
}
