/*
 * Tests drive the hint, tutorial and review dialogs by tapping the live scene graph, then check
 * coins, visible tiles, slots and the save flags. Each test builds a fresh save and scene with
 * Game's Play or Start. Hint taps the one enabled, shown button, and Choose then picks a dialog
 * button by its localized text.
 */
using System.Linq;
using cocos2d;
using Words.Classes;
using Words.Classes.Buttons;
using Words.Classes.Dialogs;
using Words.Utils;
using Xunit;
using static Words.Tests.Game;

namespace Words.Tests
{
    public class DialogTests
    {
        /// <summary>Taps the dialog's button whose text starts like the string of key.</summary>
        private static void Choose<T>(string key) where T : Dialog
        {
            // Only the text before the first '{' is kept, so a button whose label has a number
            // formatted into it still matches by prefix; a string without '{' is used whole.
            var text = LocalizedStrings.GetResourceString(key).Split('{')[0];
            // Each Single throws when there is no match or more than one: one dialog of type T,
            // one matching button, one label per button. This makes ambiguous text fail the test.
            Tap(Find<T>().Single().children.OfType<Button>().Single(b => b.children.OfType<CCLabelTTF>().Single().getString().StartsWith(text)));
        }

        private static void Hint(string key)
        {
            // The hint button is the only enabled and shown Button while a word is unsolved. Once
            // another such button appears, for example Next, this Single throws.
            Tap(Find<Button>().Single(b => b.Enabled && Shown(b)));
            Choose<HintDialog>(key);
        }

        [Fact]
        public void RemoveLeavesOnlyTheWordsTiles()
        {
            var s = Play();
            Spell("N");
            Hint("hint_remove");
            // Spelling N first shows that remove works with a slot already filled.
            Assert.Equal(GameStorage.StartCoints - GameStorage.RemoveLetterPrice, s.CointCount);
            Assert.Equal("NSU", new string(Find<LetterButton>().Where(Shown).Select(b => b.Char).OrderBy(c => c).ToArray()));
            Assert.Empty(Find<HintDialog>());

            Hint("hint_remove");
            // With only the word's tiles left, a second remove is expected to cost nothing.
            Assert.Equal(GameStorage.StartCoints - GameStorage.RemoveLetterPrice, s.CointCount);

            // A second S beside the one a hint revealed is extra too.
            Play();
            // The first tile whose letter is not in SUN becomes S, so the board holds two S tiles
            // while the word needs one.
            Find<LetterButton>().First(b => "SUN".IndexOf(b.Char) < 0).SetLetter('S');
            Hint("hint_show");
            Hint("hint_remove");
            // After show places S and remove runs, neither S tile is shown, so only N and U
            // remain.
            Assert.Equal("NU", new string(Find<LetterButton>().Where(Shown).Select(b => b.Char).OrderBy(c => c).ToArray()));
        }

        [Fact]
        public void ShowFillsTheFirstSlotAndLocksIt()
        {
            var s = Play();
            Hint("hint_show");
            Assert.Equal(GameStorage.StartCoints - GameStorage.ShowLetterPrice, s.CointCount);
            var first = Find<Letter>()[0];
            Assert.Equal('S', first.Char);

            // Unlike a slot filled by tapping a tile, a slot filled by show keeps its letter when
            // tapped.
            Tap(first);
            Assert.Equal('S', first.Char);
        }

        [Fact]
        public void SkipNeedsItsPrice()
        {
            var s = Play();
            Hint("hint_skip");
            Assert.Equal(GameStorage.StartCoints - GameStorage.SkipPrice, s.CointCount);
            // The slot count of 4 is TREE, the word after SUN.
            Assert.Equal(4, Find<Letter>().Count);

            // The refused second skip relies on StartCoints - SkipPrice being below SkipPrice.
            // Without that, a second charge would be taken and the word would change.
            Hint("hint_skip");
            Assert.Equal(GameStorage.StartCoints - GameStorage.SkipPrice, s.CointCount);
            Assert.Equal(4, Find<Letter>().Count);
        }

        [Fact]
        public void TutorialShowsUntilClosed()
        {
            // FirstLaunch keeps the new save's value, which brings the tutorial up.
            var s = Start(st => st.NeedDailyBonus = false);
            Tap(Find<Button>().Single());
            var dialog = Find<TuturialDialog>().Single();
            Tap(Find<LetterButton>()[0]);
            // While the tutorial is open, tapping a tile puts no letter into any slot.
            Assert.DoesNotContain(Find<Letter>(), l => l.Char != default(char));

            Tap(dialog.children.OfType<Button>().Single());
            Assert.Empty(Find<TuturialDialog>());
            Assert.False(s.FirstLaunch);
            // The scene is rebuilt to check that closing was stored and not just hidden.
            CCDirector.sharedDirector().replaceScene(WordsScene.scene());
            Wait(0);
            Assert.Empty(Find<TuturialDialog>());
        }

        [Fact]
        public void RatingDialogShowsOnceWordsAreSolved()
        {
            // On the first pass, GetWord(false) takes the current word without moving; later
            // passes advance with GetWord(true). Together this completes RateAfterWords words in
            // list order.
            void SolveWords(GameStorage st)
            {
                for (var i = 0; i < GameStorage.RateAfterWords; i++)
                {
                    st.GetWord(i > 0);
                    st.WordComplite();
                }
            }

            var s = Play(SolveWords);
            Choose<ReviewDialog>("rate");
            Assert.Equal(GameStorage.StartCoints + GameStorage.RateCoints, s.CointCount);
            Assert.False(s.NeedRate);

            s = Play(SolveWords);
            // Declining gives no coins, and a fresh word scene then shows no review dialog.
            Choose<ReviewDialog>("dont_show");
            Assert.Equal(GameStorage.StartCoints, s.CointCount);
            CCDirector.sharedDirector().replaceScene(WordsScene.scene());
            Wait(0);
            Assert.Empty(Find<ReviewDialog>());
        }
    }
}
