/*
 * Holds the rich edit control's spell-checking configuration. Scalar options live in the base
 * class's property store, read and written through the Get/Set helpers, with defaults that match
 * the DefaultValue attributes. The dictionary collection and spelling options are nested objects
 * created once in the constructor. Assign copies all of these from another instance inside one
 * update batch. GetStateManagedObjects hands the nested objects to the base class so their state
 * is tracked along with the scalar values.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Globalization;
using DevExpress.Utils;
using DevExpress.Web.ASPxSpellChecker;
using DevExpress.Web.Internal;
namespace DevExpress.Web.ASPxRichEdit {
	public class ASPxRichEditSpellCheckerSettings : ASPxRichEditSettingsBase {
		SpellCheckerDictionaryCollection dictionaries;
		ASPxRichEditOptionsSpelling optionsSpelling;
		public ASPxRichEditSpellCheckerSettings()
			: base() {
			// The nested objects are built here and exposed only through getters, so callers
			// change their contents instead of replacing them.
			this.dictionaries = new SpellCheckerDictionaryCollection();
			this.optionsSpelling = new ASPxRichEditOptionsSpelling();
		}
		[NotifyParentProperty(true), AutoFormatDisable, DevExpressWebASPxRichEditLocalizedDescription("ASPxRichEditSpellCheckerSettingsEnabled"), DefaultValue(false)]
		public bool Enabled {
			get { return GetBoolProperty("Enabled", false); }
			set { SetBoolProperty("Enabled", false, value); }
		}
		[DevExpressWebASPxRichEditLocalizedDescription("ASPxRichEditSpellCheckerSettingsLevenshteinDistance"), NotifyParentProperty(true), DefaultValue(4), AutoFormatDisable]
		public int LevenshteinDistance {
			get { return GetIntProperty("LevenshteinDistance", 4); }
			set {
				// Zero is allowed here; only values below zero fail the check before anything is
				// stored.
				CommonUtils.CheckNegativeValue(value, "LevenshteinDistance");
				SetIntProperty("LevenshteinDistance", 4, value);
			}
		}
		[DevExpressWebASPxRichEditLocalizedDescription("ASPxRichEditSpellCheckerSettingsSuggestionCount"), NotifyParentProperty(true), DefaultValue(5), AutoFormatDisable]
		public int SuggestionCount {
			get { return GetIntProperty("SuggestionCount", 5); }
			set {
				// Unlike LevenshteinDistance, zero is rejected as well, so at least one suggestion
				// is always requested.
				CommonUtils.CheckNegativeOrZeroValue(value, "SuggestionCount");
				SetIntProperty("SuggestionCount", 5, value);
			}
		}
		[NotifyParentProperty(true), AutoFormatDisable, DevExpressWebASPxRichEditLocalizedDescription("ASPxRichEditSpellCheckerSettingsCulture"), DefaultValue(null)]
		public CultureInfo Culture {
			get {
				// Returns null until a culture has been set, because null is the stored default.
				return (CultureInfo)GetObjectProperty("Culture", null);
			}
			set {
				SetObjectProperty("Culture", null, value);
			}
		}
		[AutoFormatDisable, MergableProperty(false), NotifyParentProperty(true), 
#pragma warning disable DX0037
		DevExpressWebASPxRichEditLocalizedDescription("ASPxRichEditSpellCheckerSettingsDictionaries"),
#pragma warning restore
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.InnerProperty)]
		public SpellCheckerDictionaryCollection Dictionaries { get { return dictionaries; } }
		[DevExpressWebASPxRichEditLocalizedDescription("ASPxRichEditSpellCheckerSettingsOptionsSpelling"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.InnerProperty), MergableProperty(false), NotifyParentProperty(true), AutoFormatDisable]
		public ASPxRichEditOptionsSpelling OptionsSpelling { get { return optionsSpelling; } }
		public override void Assign(PropertiesBase source) {
			// Batching the copies makes them count as one change, and the finally block ensures
			// EndUpdate runs even if a copy throws.
			BeginUpdate();
			try {
				base.Assign(source);
				// When the source is some other settings type, only the part copied by base.Assign
				// is applied.
				ASPxRichEditSpellCheckerSettings src = source as ASPxRichEditSpellCheckerSettings;
				if(src != null) {
					Enabled = src.Enabled;
					SuggestionCount = src.SuggestionCount;
					LevenshteinDistance = src.LevenshteinDistance;
					Culture = src.Culture;
					// The nested objects copy their contents through their own Assign, so this
					// instance keeps its own collection and options objects.
					Dictionaries.Assign(src.Dictionaries);
					OptionsSpelling.Assign(src.OptionsSpelling);
				}
			} finally {
				EndUpdate();
			}
		}
		protected override IStateManager[] GetStateManagedObjects() {
			// Without this, changes made inside the dictionaries or spelling options would not be
			// tracked with the scalar properties.
			return new IStateManager[] { OptionsSpelling, Dictionaries };
		}
	}
}
