namespace Helpers
{
    public partial class SettingsStore
    {
        // The category list itself is App.Settings.ProgramList; this is its IsSystemEntry check.
        internal static bool IsPathMatch(string path) => App.Settings.ProgramList.IsSystemEntry(path);

        internal static string DecodeString(object key1, object key2, object key3, object key4) => Helpers.StringDecoder.LookupString(key1, key2, key3, key4);

        internal static int NextRandom(System.Random random, int minValue, int maxValue, int key1, int key2)
        {
            if ((key1 ^ key2) != 122)
            {
                return 0;
            }
            return random.Next(minValue, maxValue);
        }
    }
}
