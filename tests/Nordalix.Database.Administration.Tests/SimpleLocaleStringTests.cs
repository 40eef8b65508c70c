/*
 * Checks the Simple LocaleString built by Text: reading and setting a string per language, the
 * state changes this causes, case-insensitive searching across chosen languages, and a language
 * outside the known list.
 */
using Nordalix.Database.Administration.Core;
using Xunit;
using static Nordalix.Database.Administration.Tests.SimpleItems;

namespace Nordalix.Database.Administration.Tests
{
    public class SimpleLocaleStringTests
    {
        [Fact]
        public void StringsArePerLanguage()
        {
            var text = Text(1001, "Customer", "Kund");
            // A string built with a positive id starts Refreshed, while one built with id -1
            // starts New, as UnknownLanguage shows.
            Assert.Equal(ItemState.Refreshed, text.State);

            text.SetString("sv", "Klient");
            Assert.Equal(ItemState.Modified, text.State);
            Assert.Equal("Klient", text["sv"]);
            Assert.Equal("Customer", text.GetString("en_us"));
            Assert.Equal(new[] { "Customer", "Klient" }, text.GetStrings(Languages));
            // ContainsString ignores case and looks only in the languages given, so "Klient" is
            // not found when only en_us is searched.
            Assert.True(text.ContainsString(Languages, "klient"));
            Assert.False(text.ContainsString(new[] { "en_us" }, "Klient"));

            // SetStrings writes the one value into each listed language.
            text.SetStrings(Languages, "Client");
            Assert.Equal("Client", text["sv"]);
        }

        [Fact]
        public void AnotherStoredStringMarksTheItemModified()
        {
            var table = Table(1, "company", "Company");

            // Replacing the localname attribute with another LocaleString marks the owning table
            // Modified.
            table.SetAttribute("localname", Text(1002, "Customer"));
            Assert.Equal(ItemState.Modified, table.State);
        }

        [Fact]
        public void UnknownLanguage()
        {
            var text = Text(-1, "Customer");

            // For an unknown language the indexer returns an empty string, while GetString throws.
            // Once "de" is set through the indexer, GetString can read it, and the string stays
            // New.
            Assert.Equal("", text["de"]);
            Assert.Throws<LanguageNotSupportedException>(() => text.GetString("de"));
            text["de"] = "Kunde";
            Assert.Equal("Kunde", text.GetString("de"));
            Assert.Equal(ItemState.New, text.State);
        }
    }
}
