/*
 * Horizontal or vertical direction, stored in a byte, with explicit values 0 and 1.
 */
namespace Helpers
{
	#region Using directives.

	using System.Windows.Forms;
	using System.Web;
	using System.Data.SqlClient;
	using System.Management;
	using System.IO.Compression;

	#endregion

	#region Orientation
    public enum Orientation : byte 
	{
		Horizontal = 0,
		Vertical = 1,
	}
	#endregion
}
