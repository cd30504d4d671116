/*
 * These helpers play the game headless. Start gives each test its own GameStorage on a new temp
 * JSON file, sets it as the shared instance, forces en-US, runs the main scene and steps one
 * frame. Wait steps the director in 1/60 s frames, Tap sends a touch at a node's centre, and Find
 * searches the running scene. GameStorage.Instance, the director and SavePath are shared static
 * state, which is why the assembly attribute turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using cocos2d;
using Words.Classes.Buttons;
using Words.Classes.Scenes;
using Words.Properties;
using Words.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Words.Tests
{
    /// <summary>Plays the game as the handset does, on a save of its own.</summary>
    public static class Game
    {
        /// <summary>
        /// Holds the file of the most recent Start, so a test can reload the same save.
        /// </summary>
        public static string SavePath;

        /// <summary>A new player's save, changed by setup, and the main screen.</summary>
        public static GameStorage Start(Action<GameStorage> setup)
        {
            // A Guid file name means no progress carries over between starts.
            SavePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            GameStorage.Instance = new GameStorage(SavePath);
            setup(GameStorage.Instance);
            // Pinning en-US makes label checks such as "Level 1" and "Next" match.
            AppResources.Culture = new CultureInfo("en-US");
            CCDirector.sharedDirector().runWithScene(MainScene.scene());
            Wait(0);
            return GameStorage.Instance;
        }

        /// <summary>The word screen of a player who closed the tutorial and took today's bonus.</summary>
        public static GameStorage Play(Action<GameStorage> setup = null)
        {
            var storage = Start(s =>
            {
                s.FirstLaunch = false;
                s.NeedDailyBonus = false;
                if (setup != null) setup(s);
            });
            // The main screen must have exactly one button. A daily bonus or tutorial that adds
            // another would make Single throw, so both are switched off above.
            Tap(Find<Button>().Single());
            return storage;
        }

        public static void Wait(float seconds)
        {
            // The loop runs while t <= seconds, so Wait(0) runs exactly one frame and Wait(s) runs
            // about s*60+1 frames, subject to float rounding.
            for (var t = 0f; t <= seconds; t += 1f / 60)
            {
                CCDirector.sharedDirector().mainLoop(1f / 60);
            }
        }

        public static void Tap(CCNode node)
        {
            var p = node.convertToWorldSpace(new CCPoint(node.contentSize.width / 2, node.contentSize.height / 2));
            // The centre's y is flipped against 800 to turn scene coordinates, which start at the
            // bottom, into touch coordinates, which start at the top. This takes the screen as 800
            // points tall.
            CCTouchDispatcher.sharedDispatcher().touch(new CCTouch(p.x, 800 - p.y));
            // One frame lets the touch's effects take hold before the caller checks them.
            Wait(0);
        }

        public static List<T> Find<T>()
        {
            var found = new List<T>();
            Collect(CCDirector.sharedDirector().runningScene, found);
            return found;
        }

        private static void Collect<T>(CCNode node, List<T> found)
        {
            if (node is T t) found.Add(t);
            // The walk is depth-first with parents first, so results follow child order; tests
            // rely on this when they treat Find<Letter>()[0] as the first slot.
            foreach (var child in node.children) Collect(child, found);
        }

        /// <summary>True when the node and all its parents are visible.</summary>
        public static bool Shown(CCNode node)
        {
            for (; node != null; node = node.parent)
            {
                if (!node.visible) return false;
            }
            return true;
        }

        public static List<string> Labels()
        {
            return Find<CCLabelTTF>().Where(Shown).Select(l => l.getString()).ToList();
        }

        /// <summary>Taps a visible tile for each letter.</summary>
        public static void Spell(string word)
        {
            foreach (var ch in word)
            {
                // Only the tile's own visible flag is checked. Placed tiles are hidden, so a
                // repeated letter picks a different tile, and First throws if none is left.
                Tap(Find<LetterButton>().First(b => b.visible && b.Char == ch));
            }
        }
    }
}
