/*
 * Checks that editor settings hold their defaults, copy and persist correctly, and reject
 * out-of-range values. The document selector's AllowedFileExtensions is tested through its
 * TypeDescriptor property, so serialisation and reset act the way a designer would see them.
 * Spell-checker settings go through Assign and through a view-state save and load, with one shared
 * helper comparing every property and the dictionary list. Client-side events are checked by
 * reading the startup script they generate for a given editor name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DevExpress.Web.ASPxRichEdit;
using Xunit;

namespace RichEdit.Tests {
    public class SettingsTests {
        [Fact]
        public void DocumentSelectorSettingsKeepDefaultsUntilAListIsSetAndResetBringsThemBack() {
            RichEditDocumentSelectorCommonSettings settings = new RichEditDocumentSelectorCommonSettings(null);
            PropertyDescriptor extensions = TypeDescriptor.GetProperties(settings)["AllowedFileExtensions"];
            Assert.Equal(11, settings.AllowedFileExtensions.Length);
            // ShouldSerializeValue stays false while the 11 default extensions are in place, so
            // designers do not persist them.
            Assert.False(extensions.ShouldSerializeValue(settings));
            settings.AllowedFileExtensions = new string[] { ".rtf", ".docx" };
            Assert.Equal(new string[] { ".rtf", ".docx" }, settings.AllowedFileExtensions);
            Assert.True(extensions.ShouldSerializeValue(settings));
            // ResetValue brings back the default list, whose first entry is ".doc", and turns
            // serialisation off again.
            extensions.ResetValue(settings);
            Assert.Equal(".doc", settings.AllowedFileExtensions[0]);
            Assert.False(extensions.ShouldSerializeValue(settings));
        }

        static ASPxRichEditSpellCheckerSettings CreateSpellCheckerSettings() {
            ASPxRichEditSpellCheckerSettings settings = new ASPxRichEditSpellCheckerSettings();
            // Tracking starts before the values are set, so every change counts as dirty and is
            // included by SaveViewState.
            settings.TrackViewState();
            settings.Enabled = true;
            settings.LevenshteinDistance = 2;
            settings.SuggestionCount = 8;
            settings.Culture = new CultureInfo("de-DE");
            settings.Dictionaries.Add("~/Dictionaries/de.dic");
            settings.Dictionaries.Add("~/Dictionaries/custom.dic");
            return settings;
        }
        static void AssertSameSpellCheckerSettings(ASPxRichEditSpellCheckerSettings expected, ASPxRichEditSpellCheckerSettings actual) {
            Assert.Equal(new object[] { expected.Enabled, expected.LevenshteinDistance, expected.SuggestionCount, expected.Culture },
                new object[] { actual.Enabled, actual.LevenshteinDistance, actual.SuggestionCount, actual.Culture });
            Assert.Equal(expected.Dictionaries, actual.Dictionaries);
        }

        [Fact]
        public void SpellCheckerSettingsAssignCopiesEveryPropertyAndTheDictionaries() {
            ASPxRichEditSpellCheckerSettings target = new ASPxRichEditSpellCheckerSettings();
            // The defaults are false, 4, 5 and null.
            Assert.Equal(new object[] { false, 4, 5, null }, new object[] { target.Enabled, target.LevenshteinDistance, target.SuggestionCount, target.Culture });
            // "~/old.dic" is absent after Assign, so Assign replaces the dictionary list instead
            // of appending to it.
            target.Dictionaries.Add("~/old.dic");
            ASPxRichEditSpellCheckerSettings source = CreateSpellCheckerSettings();
            target.Assign(source);
            AssertSameSpellCheckerSettings(source, target);
        }

        [Fact]
        public void SpellCheckerSettingsViewStateRestoresTheNestedDictionaries() {
            ASPxRichEditSpellCheckerSettings source = CreateSpellCheckerSettings();
            ASPxRichEditSpellCheckerSettings restored = new ASPxRichEditSpellCheckerSettings();
            // A new instance loads the saved state, so the dictionaries must travel inside the
            // saved state along with the plain properties.
            restored.LoadViewState(source.SaveViewState());
            AssertSameSpellCheckerSettings(source, restored);
        }

        [Fact]
        public void SpellCheckerSettingsRefuseANegativeDistanceAndANonPositiveCount() {
            ASPxRichEditSpellCheckerSettings settings = new ASPxRichEditSpellCheckerSettings();
            // A distance of 0 is allowed, so only negative values are refused. A suggestion count
            // must be at least 1.
            settings.LevenshteinDistance = 0;
            Assert.Equal(0, settings.LevenshteinDistance);
            Assert.Equal("LevenshteinDistance", Assert.Throws<ArgumentOutOfRangeException>(() => settings.LevenshteinDistance = -1).ParamName);
            Assert.Throws<ArgumentOutOfRangeException>(() => settings.SuggestionCount = 0);
            // After the rejected assignment, SuggestionCount still holds its default of 5.
            Assert.Equal(5, settings.SuggestionCount);
        }

        [Fact]
        public void EveryRegisteredEventWithAHandlerReachesTheStartupScript() {
            RichEditClientSideEvents events = new RichEditClientSideEvents();
            // DeclaredOnly limits the count to the 19 handler properties declared on this class.
            // EndCallback is not among them and is added through SetEventHandler.
            PropertyInfo[] handlers = typeof(RichEditClientSideEvents).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            Assert.Equal(19, handlers.Length);
            foreach(PropertyInfo handler in handlers)
                handler.SetValue(events, "on" + handler.Name);
            events.SetEventHandler("EndCallback", "onEndCallback");
            string script = events.GetStartupScript("editor");
            foreach(string name in handlers.Select(handler => handler.Name).Concat(new string[] { "EndCallback" }))
                Assert.Contains("editor." + name + ".AddHandler(on" + name + ");", script);
            Assert.Equal("onKeyUp", events.KeyUp);
        }

        [Fact]
        public void AnEmptyHandlerStaysOutOfTheStartupScript() {
            RichEditClientSideEvents events = new RichEditClientSideEvents();
            events.GotFocus = "onGotFocus";
            events.LostFocus = "onLostFocus";
            // Setting an empty string drops the handler, so only the GotFocus line remains, ending
            // in "\n".
            events.LostFocus = "";
            Assert.Equal("editor.GotFocus.AddHandler(onGotFocus);\n", events.GetStartupScript("editor"));
        }
    }
}
