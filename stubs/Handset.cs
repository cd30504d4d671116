// Stand-in for the handset: the phone's 480x800 screen, its touch panel, back key and clock. It reads
// commands from standard input, one a line, and prints the screen after each:
//   tap X Y   a touch at X,Y (pixels from the bottom-left corner), pressed and released; then a frame
//   back      the back key, handed to the game; then a frame
//   wait S    S seconds pass, on the wall clock too, in frames of 1/60 s
using System;
using System.Diagnostics;
using System.Threading;
using cocos2d;

namespace Device
{
    public static class Handset
    {
        private const float Frame = 1f / 60;

        /// <summary>Runs until the input ends or back answers false, which closes the game.</summary>
        public static void run(Func<bool> back)
        {
            var director = CCDirector.sharedDirector();
            director.mainLoop(Frame);
            print();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 3 && words[0] == "tap")
                {
                    CCTouchDispatcher.sharedDispatcher().touch(new CCTouch(float.Parse(words[1]), director.getWinSize().height - float.Parse(words[2])));
                    director.mainLoop(Frame);
                }
                else if (words.Length == 1 && words[0] == "back")
                {
                    if (!back()) return;
                    director.mainLoop(Frame);
                }
                else if (words.Length == 2 && words[0] == "wait")
                {
                    var frames = Math.Round(float.Parse(words[1]) / Frame);
                    var clock = Stopwatch.StartNew();
                    for (var i = 1; i <= frames; i++)
                    {
                        Thread.Sleep(TimeSpan.FromSeconds(Math.Max(0, i * Frame - clock.Elapsed.TotalSeconds)));
                        director.mainLoop(Frame);
                    }
                }
                print();
            }
        }

        /// <summary>Each visible node in drawing order, indented by its depth: its class, the screen point at its centre, its image or text.</summary>
        private static void print() { print(CCDirector.sharedDirector().runningScene, ""); Console.WriteLine(); }

        private static void print(CCNode node, string indent)
        {
            if (!node.visible) return;
            foreach (var child in node.children) if (child.zOrder < 0) print(child, indent + "  ");
            var centre = node.convertToWorldSpace(new CCPoint(node.contentSize.width / 2, node.contentSize.height / 2));
            Console.WriteLine("{0}{1} {2:0},{3:0}{4}", indent, node.GetType().Name, centre.x, centre.y, node.describe());
            foreach (var child in node.children) if (child.zOrder >= 0) print(child, indent + "  ");
        }
    }
}
