namespace Helpers
{
    // Used only as a typeof key of hidden-string lookups (ExportForm, MainForm.4).
    public partial class ႣႥႰ
    {
    }
}
