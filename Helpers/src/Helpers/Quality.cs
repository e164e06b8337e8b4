/*
 * Four quality levels, Draft through Best, with default int values 0 to 3.
 */
namespace Helpers
{
    #region Using directives.
    #endregion

    #region Quality
    public enum Quality : int 
	{
		Draft,
		Normal,
		Fine,
		Best,
	}
    #endregion
}
