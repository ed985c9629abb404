/*
 * Tests language.gettranslation, which takes a French source text from language.langitems and
 * returns the text for newlang. The constructor resets the engine loop and sets both oldlang and
 * newlang to fr before each test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests
{
    public LanguageTests()
    {
        EngineLoop.reset();
        language.oldlang = "fr";
        language.newlang = "fr";
    }

    [Fact]
    public void english_gives_the_english_text_and_french_the_source()
    {
        language.newlang = "en";
        Assert.Equal("Click or touch the screen", language.gettranslation("Cliquez ou touchez l'écran"));
        language.newlang = "fr";
        // fr is the source column, so the key itself comes back.
        Assert.Equal("Cliquez ou touchez l'écran", language.gettranslation("Cliquez ou touchez l'écran"));
    }

    [Fact]
    public void an_unknown_text_comes_back_unchanged()
    {
        language.newlang = "en";
        // A text with no row comes back as given, whatever the language.
        Assert.Equal("pas dans la table", language.gettranslation("pas dans la table"));
    }

    [Fact]
    public void a_missing_cell_falls_back_to_english()
    {
        // langitems documents that item 8 has no cr cell
        language.langitem item = System.Array.Find(language.langitems, i => i._i == 8);
        // The test first proves that the cr cell is empty, so the fallback is what gets checked.
        Assert.True(string.IsNullOrEmpty(item.cr));
        language.newlang = "cr";
        Assert.Equal(item.en, language.gettranslation(item.fr));
    }

    [Fact]
    public void starting_the_component_translates_the_texts_on_screen()
    {
        Text shown = new GameObject("label").AddComponent<Text>();
        shown.text = "Cliquez ou touchez l'écran";
        language.newlang = "en";
        // Adding the component and stepping once makes it rewrite the Text already on screen.
        new GameObject("language").AddComponent<language>();
        EngineLoop.step();
        Assert.Equal("Click or touch the screen", shown.text);
    }

    [Fact]
    public void the_palette_holds_the_communication_blocks_in_every_language()
    {
        // Each language rebuilds the palette, and all three block ids must be present with a
        // category above 0.
        foreach (string lang in new[] { "fr", "en", "cn", "sp", "cl", "cr", "pt", "it", "ru", "jp" })
        {
            language.newlang = lang;
            talsaromain.initblockandcats(new GameObject("robot", typeof(msystem)));
            foreach (uint id in new uint[] { 0xfff0020, 0xfff0021, 0xfff0022 })
                Assert.True(iscratch.iSis.Exists(b => b.id == id && b.cat > 0), lang + " " + id.ToString("x"));
        }
    }
}
