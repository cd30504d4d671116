using System;
using System.Collections.Generic;

namespace Words.Utils
{
    /// <summary>The capital letters of each language that the game ships, by its two-letter prefix.</summary>
    public static class Letters
    {
        private static readonly Dictionary<string, string> Alphabets = new Dictionary<string, string>
        {
            { "en", "ABCDEFGHIJKLMNOPQRSTUVWXYZ" }
        };

        private static readonly Random random = new Random();

        public static char GetRandomChar(string prefix)
        {
            var alphabet = Alphabets[prefix];
            return alphabet[random.Next(alphabet.Length)];
        }
    }
}
