namespace App.Settings
{
    public partial class SettingsMarker
    {
    }
}
