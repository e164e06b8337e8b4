/*
 * Six zoom choices, Fit through Custom, with default int values 0 to 5.
 */
namespace Helpers
{
	#region Using directives.

	using System;
	
	#endregion

	#region ZoomLevel
    public enum ZoomLevel : int 
	{
		Fit,
		Quarter,
        Half,
		Full,
		Double,
		Custom,
	}
	#endregion
}
