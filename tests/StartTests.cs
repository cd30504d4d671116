/*
 * Tests cover the step from the main screen to the SUN word screen, with its pictures, slots,
 * tiles, level, coins and ad, and how the back button walks back to the main screen before
 * reporting false.
 */
using System.Linq;
using System.Threading;
using AdRotatorXNA;
using cocos2d;
using Words.Classes;
using Words.Classes.Buttons;
using Words.Classes.Scenes;
using Words.Utils;
using Xunit;
using static Words.Tests.Game;

namespace Words.Tests
{
    public class StartTests
    {
        [Fact]
        public void PlayOpensTheWordScreen()
        {
            Start(s => s.NeedDailyBonus = false);
            Assert.Single(Find<MainScene>());

            Tap(Find<Button>().Single());

            Assert.Empty(Find<MainScene>());
            // For SUN: 4 pictures, 3 slots, 13 tiles and the 100 start coins.
            Assert.Equal(4, Find<ImageSprite>().Count);
            Assert.Equal(3, Find<Letter>().Count);
            Assert.Equal(13, Find<LetterButton>().Count);
            Assert.Contains("Level 1", Labels());
            Assert.Contains("100", Labels());
            Assert.True(AdRotatorXNAComponent.Current.Enabled && AdRotatorXNAComponent.Current.Visible);
        }

        [Fact]
        public void BackReturnsToMainAndThenCloses()
        {
            Play();
            Assert.True(BackButtonDelegate.Instance.OnBackButtonPressed());
            Wait(0);
            Assert.Single(Find<WordsScene>());

            // Real time, not game frames, passes here, so the second press comes a second after
            // the first.
            Thread.Sleep(1000);
            Assert.True(BackButtonDelegate.Instance.OnBackButtonPressed());
            Wait(0);
            Assert.Single(Find<MainScene>());
            // On the main screen back is not handled, so it returns false.
            Assert.False(BackButtonDelegate.Instance.OnBackButtonPressed());
        }
    }
}
