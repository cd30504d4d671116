// Stand-in for CocosDenshion, the sound engine: an effect must exist as Content/<name>.wav, and
// playing it prints its name.
using System;
using System.IO;

namespace CocosDenshion
{
    public class SimpleAudioEngine
    {
        private static readonly SimpleAudioEngine instance = new SimpleAudioEngine();

        public static SimpleAudioEngine sharedEngine() { return instance; }

        public void playEffect(string name)
        {
            if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Content", name + ".wav")))
                throw new FileNotFoundException("No sound " + name);
            Console.WriteLine("sound: " + name);
        }
    }
}
