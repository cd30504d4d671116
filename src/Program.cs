using System.Globalization;
using cocos2d;
using Device;
using Words.Classes.Scenes;
using Words.Properties;
using Words.Utils;

namespace Words
{
    public static class Program
    {
        /// <summary>Opens the main screen and hands the handset's taps and back key to the game.</summary>
        public static void Main()
        {
            // The game has English strings only; any other UI culture, the invariant one too, gets them.
            var culture = CultureInfo.CurrentUICulture;
            AppResources.Culture = culture.TwoLetterISOLanguageName == "en" ? culture : new CultureInfo("en-US");
            CCDirector.sharedDirector().runWithScene(MainScene.scene());
            Handset.run(BackButtonDelegate.Instance.OnBackButtonPressed);
        }
    }
}
