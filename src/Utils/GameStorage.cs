using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;

namespace Words.Utils
{
    /// <summary>
    /// The player's progress over the word list in Content/Words.xml: the current word, the solved
    /// words, the coins and the flags of the dialogs. Every change is saved to the file at once.
    /// </summary>
    public class GameStorage
    {
        public const int StartCoints = 100;
        public const int WordComliteCoints = 10;
        public const int DialyBonusCoints = 25;
        public const int RateCoints = 50;
        public const int RemoveLetterPrice = 60;
        public const int ShowLetterPrice = 30;
        public const int SkipPrice = 90;
        /// <summary>The rating dialog shows once this many words are solved.</summary>
        public const int RateAfterWords = 3;

        public class WordInfo
        {
            public string Word;
            public string LevelName;
            public List<string> AuthorList;
        }

        /// <summary>What is saved.</summary>
        private class Progress
        {
            public int Coints { get; set; } = StartCoints;
            public int WordIndex { get; set; }
            public List<string> WordsComplite { get; set; } = new List<string>();
            public DateTime DialyBonusDay { get; set; }
            public bool TutorialClosed { get; set; }
            public bool Rated { get; set; }
        }

        private static GameStorage _instance;

        /// <summary>The player's own save, in the user's local application data folder.</summary>
        public static GameStorage Instance
        {
            get
            {
                return _instance ?? (_instance = new GameStorage(Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Words", "progress.json")));
            }
            set { _instance = value; }
        }

        private readonly string _path;
        private readonly Progress _progress;
        private readonly List<WordInfo> _words;

        public GameStorage(string path)
        {
            _path = path;
            _progress = File.Exists(path) ? JsonSerializer.Deserialize<Progress>(File.ReadAllText(path)) : new Progress();
            _words = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Content", "Words.xml")).Root.Elements("word")
                .Select(w => new WordInfo
                {
                    Word = (string)w.Attribute("text"),
                    LevelName = (string)w.Attribute("level"),
                    AuthorList = w.Elements("author").Select(a => a.Value).ToList()
                }).ToList();
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, JsonSerializer.Serialize(_progress));
        }

        /// <summary>The place of the current word in the list, from 1.</summary>
        public int CurrentLevel { get { return _progress.WordIndex + 1; } }

        public List<string> WordsComplite { get { return _progress.WordsComplite; } }

        /// <summary>
        /// false: the current word, or the first unsolved one when it is solved already. true: the
        /// first unsolved word after the current one. null when there is no such word.
        /// </summary>
        public WordInfo GetWord(bool next)
        {
            var index = _progress.WordIndex;
            if (next || index < 0 || index >= _words.Count || IsComplite(index))
            {
                index = next ? index + 1 : 0;
                while (index < _words.Count && IsComplite(index))
                {
                    index++;
                }
                if (index >= _words.Count)
                {
                    return null;
                }
                _progress.WordIndex = index;
                Save();
            }
            return _words[index];
        }

        private bool IsComplite(int index)
        {
            return _progress.WordsComplite.Contains(_words[index].LevelName);
        }

        /// <summary>The next GetWord(true) starts again at the first word.</summary>
        public void ResetWordIndex()
        {
            _progress.WordIndex = -1;
            Save();
        }

        public void WordComplite()
        {
            if (!IsComplite(_progress.WordIndex))
            {
                _progress.WordsComplite.Add(_words[_progress.WordIndex].LevelName);
                Save();
            }
        }

        public int CointCount
        {
            get { return _progress.Coints; }
            set
            {
                _progress.Coints = value;
                Save();
            }
        }

        public void AppendWordComliteCoint() { CointCount += WordComliteCoints; }

        public void AppendDialyBonus() { CointCount += DialyBonusCoints; }

        public void AppendWordRateCount() { CointCount += RateCoints; }

        /// <summary>True when the coins cover the price; with pay, the price is also taken.</summary>
        public bool CanShowLetter(bool pay) { return CanPay(ShowLetterPrice, pay); }

        public bool CanRemoveLetter(bool pay) { return CanPay(RemoveLetterPrice, pay); }

        private bool CanPay(int price, bool pay)
        {
            if (CointCount < price)
            {
                return false;
            }
            if (pay)
            {
                CointCount -= price;
            }
            return true;
        }

        /// <summary>True while no daily bonus was taken today; set to false, it records today.</summary>
        public bool NeedDailyBonus
        {
            get { return _progress.DialyBonusDay != DateTime.Today; }
            set
            {
                _progress.DialyBonusDay = value ? default(DateTime) : DateTime.Today;
                Save();
            }
        }

        public bool FirstLaunch
        {
            get { return !_progress.TutorialClosed; }
            set
            {
                _progress.TutorialClosed = !value;
                Save();
            }
        }

        public bool Rated
        {
            get { return _progress.Rated; }
            set
            {
                _progress.Rated = value;
                Save();
            }
        }

        public bool NeedRate { get { return !Rated && WordsComplite.Count >= RateAfterWords; } }
    }
}
