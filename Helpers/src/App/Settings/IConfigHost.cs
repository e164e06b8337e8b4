namespace App.Settings
{
    // TreePickerForm's pages are the Helpers option pages, which implement IDataProvider
    // (GetValue = read the page into its settings, Reset = reload the page).
    public interface IConfigHost : IDataProvider
    {
    }
}
