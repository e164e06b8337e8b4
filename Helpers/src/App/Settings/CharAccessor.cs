namespace App.Settings
{
    public partial class CharAccessor
    {
    }
}
