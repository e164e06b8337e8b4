namespace Helpers
{
    public partial class ItemTypeHelper
    {
        // What to do with a handed-over download (ParseMode2 casts to it; Start must be 0).
        public enum ItemKind
        {
            Start = 0,
            Open
        }
    }
}
