using System.Windows.Forms;

namespace App.Settings
{
    public partial class TextBundle
    {
        /// <summary>
        /// ProgressDialog's designer controls and the download it shows (MainForm holds the item).
        /// </summary>
        public class DesignerControls
        {
            public System.ComponentModel.Container Components;
            public DownloadItem MainForm;
            public Label StatusLabel;
            public Label TitleLabel;
            public Label DescriptionLabel;
            public ColumnHeader NameColumn;
        }
    }
}
