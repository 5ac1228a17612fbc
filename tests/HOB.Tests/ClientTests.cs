/*
 * Checks that Encryptor.XOR changes a string and gives it back when applied twice, and that
 * Language answers a key in the language last switched to and returns an unknown key unchanged.
 * The language test puts back the language it found, because Language is shared state.
 */
using HOB.Domain;
using HOB.Security;
using Xunit;

namespace HOB.Tests
{
    public class ClientTests
    {
        [Fact]
        public void XorTwiceGivesTheInputBack()
        {
            const string kText = "player@example.com";
            Assert.NotEqual(kText, Encryptor.XOR(kText));
            Assert.Equal(kText, Encryptor.XOR(Encryptor.XOR(kText)));
        }

        [Fact]
        public void LanguageAnswersInTheSwitchedLanguage()
        {
            var previous = Language.CurrentLanguage();
            try
            {
                Language.SwitchLanguage(LanguageCode.Norwegian);
                Assert.Equal(LanguageCode.Norwegian, Language.CurrentLanguage());
                Assert.Equal("Din tur", Language.Get("YourTurn"));
                Language.SwitchLanguage(LanguageCode.English);
                Assert.Equal("Your turn", Language.Get("YourTurn"));
                Assert.Equal("NoSuchKey", Language.Get("NoSuchKey"));
            }
            finally
            {
                // Runs even when an assertion fails, so later tests do not start in Norwegian;
                // tests in this assembly run one at a time, so none sees the switch midway.
                Language.SwitchLanguage(previous);
            }
        }
    }
}
