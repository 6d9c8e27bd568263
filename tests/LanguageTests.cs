/*
 * Checks that picking an entry in the configuration window's language list retranslates that
 * window and the open sign-in window at once. It also checks that a sign-in window created
 * afterwards starts in the chosen language.
 */
using DesktopClient2021;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The language list of the configuration window, through SigninForm and Translator.
    /// </summary>
    public class LanguageTests
    {
        [Fact]
        public void ChoosingALanguageTranslatesTheWindowsAndHoldsAtTheNextStart()
        {
            Ui.Run(() =>
            {
                SigninForm vForm = Client.SignIn();
                ComboBox vLanguage = Client.Find<ComboBox>(vForm.mConfigurationForm, "comboBoxLanguage");
                try
                {
                    // Index 1 is asserted as Dutch and index 2 as French. The finally block sets
                    // index 0, so tests that run later start in the first language.
                    vLanguage.SelectedIndex = 1;
                    Assert.Equal("Klik om te bellen: niet actief", Client.Find<Label>(vForm.mConfigurationForm, "labelLicenceClickToDial").Text);
                    Assert.Equal("Algemene informatie", Client.Find<Button>(vForm.mConfigurationForm, "buttonMenuGeneralInformation").Text);
                    // A newly built SigninForm must read the language choice kept from the change
                    // above, which is the next-start case this test names.
                    using (SigninForm vNext = new SigninForm())
                    {
                        Assert.Equal("Wachtwoord", Client.Find<Label>(vNext, "labelPassword").Text);
                    }

                    vLanguage.SelectedIndex = 2;
                    Assert.Equal("Cliquer pour appeler: non actif", Client.Find<Label>(vForm.mConfigurationForm, "labelLicenceClickToDial").Text);
                    Assert.Equal("Mot de passe", Client.Find<Label>(vForm, "labelPassword").Text);
                }
                finally
                {
                    vLanguage.SelectedIndex = 0;
                    Client.Close(vForm);
                }
            });
        }
    }
}
