namespace Helpers
{
    // Used only as a typeof key of hidden-string lookups (ExportForm, MainForm.PathsAndMenus).
    public partial class ႣႥႰ
    {
    }
}
