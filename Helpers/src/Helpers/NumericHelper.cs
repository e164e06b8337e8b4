namespace Helpers
{
    public partial class NumericHelper
    {
    }
}
