/*
 * Contract for anything drawn through one parameterless Render call that returns nothing.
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

	#region IRenderable
    public interface IRenderable 
	{
		void Render();
	}
	#endregion
}
