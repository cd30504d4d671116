/*
 * Plays a sound effect by name through the shared CocosDenshion engine.
 */
using CocosDenshion;

namespace Words.Utils
{
    public static class Sounds
    {
        public const string CORRECT = "Sounds/correct";

        public static void PlaySound(string name)
        {
            SimpleAudioEngine.sharedEngine().playEffect(name);
        }
    }
}
