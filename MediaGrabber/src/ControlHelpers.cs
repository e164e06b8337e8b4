namespace MediaGrabber
{
    public partial class ControlHelpers
    {
        internal static int CompareOrIndexOf(string first, string second, int key1, int key2)
        {
            if ((key1 ^ key2) - 40 == 0)
                return string.Compare(first, second);
            return -1;
        }

        // The three blocks are used only as keys of hidden-string lookups.
        public class SmallLayoutBlock
        {
        }

        public class MediumLayoutBlock
        {
        }

        public class LargeLayoutBlock
        {
        }
    }
}
