namespace Helpers
{
    public partial class PageEditorControl
    {
    }
}
