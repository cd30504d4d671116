/*
 * Looks up a string by key in AppResources.Culture; an unknown key gives null.
 */
using Words.Properties;

namespace Words.Utils
{
    public static class LocalizedStrings
    {
        public static string GetResourceString(string key)
        {
            return AppResources.ResourceManager.GetString(key, AppResources.Culture);
        }
    }
}
