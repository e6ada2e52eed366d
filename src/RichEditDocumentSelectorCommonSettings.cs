/*
 * Gives the document selector a fixed list of document formats as its default allowed extensions.
 * The designer hooks compare the current list against that same list and can restore it.
 */
using System.Linq;
namespace DevExpress.Web.ASPxRichEdit {
	public class RichEditDocumentSelectorCommonSettings : RichEditFileManagerCommonSettings {
		static string[] DefaultAllowedExtensions = new string[] { ".doc", ".docx", ".epub", ".html", ".htm", ".mht", ".mhtml", ".odt", ".txt", ".rtf", ".xml" };
		public RichEditDocumentSelectorCommonSettings(IPropertiesOwner owner) : base(owner) { }
		[DevExpressWebASPxRichEditLocalizedDescription("RichEditDocumentSelectorCommonSettingsAllowedFileExtensions")]
		public override string[] AllowedFileExtensions {
			get { return base.AllowedFileExtensions; }
			set { base.AllowedFileExtensions = value; }
		}
		/// <summary>
		/// The comparison checks order too, so the same extensions listed in another order still
		/// count as changed and get serialized.
		/// </summary>
		protected bool ShouldSerializeAllowedFileExtensions() { return !AllowedFileExtensions.SequenceEqual(DefaultAllowedExtensions); }
		/// <summary>
		/// Restores the default list through the overridden setter.
		/// </summary>
		protected void ResetAllowedFileExtensions() { AllowedFileExtensions = DefaultAllowedExtensions; }
		protected override string[] GetDefaultAllowedFileExtensions() {
			return DefaultAllowedExtensions;
		}
	}
}
