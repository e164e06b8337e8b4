/*
 * Adds a parameterless Commit to IDataProvider's GetValue and Reset members.
 */
namespace Helpers
{
    #region Using directives.
    #endregion

    #region ISeriesEditor
    public interface ISeriesEditor : IDataProvider
	{
		void Commit();
	}
    #endregion
}
