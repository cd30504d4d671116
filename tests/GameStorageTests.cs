/*
 * Tests call GameStorage directly, with no taps. They check that words come in list order and
 * skipped ones come back, that the Can* methods charge only when asked and covered, and that a
 * second instance on SavePath reads back the stored progress.
 */
using Words.Utils;
using Xunit;
using static Words.Tests.Game;

namespace Words.Tests
{
    public class GameStorageTests
    {
        [Fact]
        public void WordsComeInOrderAndSkippedOnesComeBack()
        {
            var s = Start(_ => { });
            // GetWord(false) returns the current word without moving, and GetWord(true) moves on,
            // so one advance gives level 2.
            Assert.Equal("SUN", s.GetWord(false).Word);
            Assert.Equal("TREE", s.GetWord(true).Word);
            Assert.Equal(2, s.CurrentLevel);
            s.WordComplite();
            // After TREE is completed, the current word falls back to the skipped SUN. Advancing
            // from it passes over the solved TREE to WATER.
            Assert.Equal("SUN", s.GetWord(false).Word);
            foreach (var word in new[] { "WATER", "GARDEN", "MOUNTAIN" })
            {
                Assert.Equal(word, s.GetWord(true).Word);
                s.WordComplite();
            }
            // Past MOUNTAIN there is no word left, even though SUN is still unsolved.
            Assert.Null(s.GetWord(true));

            s.ResetWordIndex();
            Assert.Equal("SUN", s.GetWord(true).Word);
            s.WordComplite();
            Assert.Null(s.GetWord(true));
            s.ResetWordIndex();
            // Once every word is solved, both calls return null, even after a reset.
            Assert.Null(s.GetWord(true));
            Assert.Null(s.GetWord(false));
        }

        [Fact]
        public void PriceIsTakenOnlyWithPayAndWhenCovered()
        {
            var s = Start(_ => { });
            // With pay false the call only checks coverage.
            Assert.True(s.CanRemoveLetter(false));
            Assert.Equal(GameStorage.StartCoints, s.CointCount);
            Assert.True(s.CanRemoveLetter(true));
            Assert.Equal(GameStorage.StartCoints - GameStorage.RemoveLetterPrice, s.CointCount);
            s.CointCount = GameStorage.ShowLetterPrice - 1;
            // An uncovered price returns false and leaves the coins untouched.
            Assert.False(s.CanShowLetter(true));
            Assert.Equal(GameStorage.ShowLetterPrice - 1, s.CointCount);
        }

        [Fact]
        public void ProgressSurvivesARestart()
        {
            var s = Start(_ => { });
            Assert.True(s.NeedDailyBonus);
            s.NeedDailyBonus = false;
            s.GetWord(true);
            s.WordComplite();
            s.GetWord(true);
            s.CointCount = 42;
            s.FirstLaunch = false;

            // No save call is made before this reload, so every value set above is expected to be
            // written to the file at once.
            var reloaded = new GameStorage(SavePath);
            Assert.False(reloaded.NeedDailyBonus);
            // Completed words are stored in lower case.
            Assert.Equal(new[] { "tree" }, reloaded.WordsComplite);
            Assert.Equal("WATER", reloaded.GetWord(false).Word);
            Assert.Equal(42, reloaded.CointCount);
            Assert.False(reloaded.FirstLaunch);
        }
    }
}
