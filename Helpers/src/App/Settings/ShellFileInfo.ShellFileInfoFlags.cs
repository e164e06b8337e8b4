namespace App.Settings
{
    public partial class ShellFileInfo
    {
        /// <summary>
        /// The SHGFI_ flags, as in Helpers.ShellFileHelper.
        /// </summary>
        [System.Flags]
        public enum ShellFileInfoFlags : uint
        {
            SmallIcon = 0x1,
            UseFileAttributes = 0x10,
            Icon = 0x100,
            TypeName = 0x400
        }
    }
}
