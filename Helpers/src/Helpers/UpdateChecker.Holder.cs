namespace Helpers
{
    public partial class UpdateChecker
    {
        /// <summary>
        /// Holds ConfiguredWebClient's request timeout.
        /// </summary>
        public class Holder
        {
            public int Value;
        }
    }
}
