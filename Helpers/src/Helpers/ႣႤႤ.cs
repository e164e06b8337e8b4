namespace Helpers
{
    public partial class ႣႤႤ
    {
    }
}
