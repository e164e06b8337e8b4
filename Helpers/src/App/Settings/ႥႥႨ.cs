namespace App.Settings
{
	/// <summary>
	/// Referenced only as a type: ConnectionForm.DialState.Options and hidden-string type keys.
	/// </summary>
	public partial class ႥႥႨ
	{
	}
}
