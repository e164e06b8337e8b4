/*
 * Five job states, Pending through Finished, given the default values 0 to 4.
 */
namespace Helpers
{
	#region Using directives.
	
	using System.Windows.Forms;
	
	#endregion

    #region JobState
    public enum JobState 
	{
		Pending,
		Active,
		Paused,
		Stopped,
		Finished,
	}
	#endregion
}
