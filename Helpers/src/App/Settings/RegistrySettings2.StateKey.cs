namespace App.Settings
{
	public partial class RegistrySettings2
	{
		/// <summary>
		/// The after-download system action, in the order of the options combo box: shut down,
		/// restart, log off, lock, stand by, hibernate.
		/// </summary>
		public enum StateKey
		{
			Window,
			Files,
			Panels,
			Location,
			Font,
			Colors,
		}
	}
}
