namespace Helpers
{
    public partial class PageListForm
    {
    }
}
