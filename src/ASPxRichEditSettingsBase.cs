using System.ComponentModel;
namespace DevExpress.Web.ASPxRichEdit {
	public class ASPxRichEditSettingsBase : PropertiesBase {
		public ASPxRichEditSettingsBase() : base() { }
		public ASPxRichEditSettingsBase(IPropertiesOwner owner) : base(owner) { }
	}
	/// <summary>
	/// Spelling options of the editor; it adds none of its own to the settings base.
	/// </summary>
	public class ASPxRichEditOptionsSpelling : ASPxRichEditSettingsBase {
	}
	public abstract class RichEditFileManagerCommonSettings : ASPxRichEditSettingsBase {
		public RichEditFileManagerCommonSettings(IPropertiesOwner owner) : base(owner) { }
		public virtual string[] AllowedFileExtensions {
			get { return (string[])GetObjectProperty("AllowedFileExtensions", GetDefaultAllowedFileExtensions()); }
			set { SetObjectProperty("AllowedFileExtensions", GetDefaultAllowedFileExtensions(), value); }
		}
		protected abstract string[] GetDefaultAllowedFileExtensions();
	}
	/// <summary>
	/// Describes a property by the name of its description in the resources.
	/// </summary>
	public class DevExpressWebASPxRichEditLocalizedDescriptionAttribute : DescriptionAttribute {
		public DevExpressWebASPxRichEditLocalizedDescriptionAttribute(string resourceName) : base(resourceName) { }
	}
}
