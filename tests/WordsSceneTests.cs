/*
 * Tests play the word screen by tapping. They cover filling and emptying slots, wrong and right
 * answers, the daily bonus counter, skipped words coming back up to the end screen, picture zoom
 * and the hint button's jump. Slots turns the slot row into text with '_' for an empty slot, so
 * "U__" means U is in the first of three slots.
 */
using System.Linq;
using cocos2d;
using Words.Classes;
using Words.Classes.Buttons;
using Words.Classes.Scenes;
using Words.Utils;
using Xunit;
using static Words.Tests.Game;

namespace Words.Tests
{
    public class WordsSceneTests
    {
        private static string Slots()
        {
            return new string(Find<Letter>().Select(l => l.Char == default(char) ? '_' : l.Char).ToArray());
        }

        [Fact]
        public void TilesHoldTheWordAndFillerLetters()
        {
            // Advancing before the scene is built makes TREE the word. Remove takes out one match
            // per call, so the loop also proves there are two E tiles.
            Play(s => s.GetWord(true));
            var tiles = Find<LetterButton>().Select(b => b.Char).ToList();
            Assert.All(tiles, c => Assert.InRange(c, 'A', 'Z'));
            foreach (var c in "TREE")
            {
                Assert.True(tiles.Remove(c));
            }
        }

        [Fact]
        public void DailyBonusLandsOnceADay()
        {
            Start(s => s.FirstLaunch = false);
            Tap(Find<Button>().Single());
            // The bonus counter has not landed by 1.5 s and shows 125 by 1.7 s, a bonus of 25.
            Wait(1.5f);
            Assert.Contains("100", Labels());
            Wait(0.2f);
            Assert.Contains("125", Labels());

            CCDirector.sharedDirector().replaceScene(WordsScene.scene());
            // A new word scene does not pay the bonus a second time.
            Wait(2);
            Assert.Equal(125, GameStorage.Instance.CointCount);

            // Leaving before the counter lands keeps the bonus.
            Start(s => s.FirstLaunch = false);
            Tap(Find<Button>().Single());
            // Here the scene is left at 1.2 s, before the counter lands, and the stored coins
            // still reach 125.
            Wait(1.2f);
            CCDirector.sharedDirector().replaceScene(MainScene.scene());
            Wait(1);
            Assert.Equal(125, GameStorage.Instance.CointCount);
        }

        [Fact]
        public void TappedTileFillsTheFirstSlotAndComesBack()
        {
            Play();
            Spell("U");
            Assert.Equal("U__", Slots());
            // A slot records the tile that filled it, so emptying the slot can show that tile
            // again.
            var tile = Find<Letter>()[0].Button;
            Assert.False(tile.visible);

            Tap(Find<Letter>()[0]);
            Assert.Equal("___", Slots());
            Assert.True(tile.visible);
        }

        [Fact]
        public void WrongWordBlinks()
        {
            Play();
            // NUS has SUN's letters in the wrong order.
            Spell("NUS");
            var blinked = false;
            // The blink toggles visibility, so 40 single frames are checked for any hidden slot.
            for (var i = 0; i < 40; i++)
            {
                Wait(0);
                blinked |= Find<Letter>().Any(l => !l.visible);
            }
            Assert.True(blinked);
            Assert.Empty(GameStorage.Instance.WordsComplite);
        }

        [Fact]
        public void RightWordWins()
        {
            Play();
            Spell("SUN");
            Wait(0.4f);
            // 110 is the 100 start coins plus a reward of 10 for the word.
            Assert.Contains("110", Labels());
            Assert.Equal(new[] { "sun" }, GameStorage.Instance.WordsComplite);
            // The praise label is one of the strings excellent0 to excellent4.
            Assert.Contains(Labels(), l => Enumerable.Range(0, 5).Any(i => l == LocalizedStrings.GetResourceString("excellent" + i)));
            Assert.DoesNotContain(Find<LetterButton>(), Shown);
            Assert.Contains("Next", Labels());
        }

        [Fact]
        public void NextBringsSkippedWordsBackAndThenTheEnd()
        {
            // SUN is skipped, the three after it are solved, and MOUNTAIN is the current word.
            Play(s =>
            {
                s.Rated = true;
                for (var i = 0; i < 3; i++)
                {
                    s.GetWord(true);
                    s.WordComplite();
                }
                s.GetWord(true);
            });
            // Four advances from level 1 make this level 5.
            Assert.Contains("Level 5", Labels());
            foreach (var word in new[] { "MOUNTAIN", "SUN" })
            {
                Assert.Equal(word.Length, Find<Letter>().Count);
                Spell(word);
                Wait(0.4f);
                // After a solve, Next is the only shown, enabled button. Solving MOUNTAIN brings
                // SUN back, and solving SUN leads to the end screen.
                Tap(Find<Button>().Single(b => Shown(b) && b.Enabled));
                Wait(1);
            }
            Assert.Contains(LocalizedStrings.GetResourceString("end_game_congrat"), Labels());
            // The end screen keeps the last level shown and has no slots.
            Assert.Contains("Level 5", Labels());
            Assert.Empty(Find<Letter>());
        }

        [Fact]
        public void TappedPictureGrowsAndAnotherTapBringsItBack()
        {
            Play();
            var images = Find<ImageSprite>();
            Tap(images[0]);
            // A tapped picture grows to scale 2 and an attribution label appears.
            Assert.Equal(2, images[0].scale);
            Assert.Contains("Anna Berg", Labels());

            Tap(images[3]);
            // Tapping another picture puts the first back at 0.95.
            Assert.Equal(0.95f, images[0].scale);
        }

        [Fact]
        public void HintButtonJumpsEvery15Seconds()
        {
            Play();
            var hint = Find<Button>().Single(b => b.Enabled && Shown(b));
            var y = hint.position.y;
            Wait(15.1f);
            // By 15.1 s the hint button has risen above its start, and by 15.4 s it is back at its
            // exact starting y.
            Assert.True(hint.position.y > y);
            Wait(0.3f);
            Assert.Equal(y, hint.position.y);
        }
    }
}
