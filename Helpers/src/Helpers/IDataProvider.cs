/*
 * Contract for a source that yields a value as object and can be reset.
 */
namespace Helpers
{
    #region Using directives.
    #endregion

    #region IDataProvider
    public interface IDataProvider
	{
		object GetValue();
        void Reset();
	}
    #endregion
}
