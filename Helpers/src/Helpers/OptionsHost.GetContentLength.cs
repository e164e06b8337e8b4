using System.Windows.Forms;

namespace Helpers
{
    public partial class OptionsHost
    {
        /// <summary>
        /// SettingsControl's controls and its owning dialog.
        /// </summary>
        public class GetContentLength
        {
            public System.ComponentModel.Container components;
            public FlatGroupBox pathPicker;
            public FlatGroupBox folderPicker;
            public Label pathLabel;
            public TextBox pathTextBox;
            public CheckBox loggingCheckBox;
            public CheckBox autoSaveCheckBox;
            public CheckBox enableCheckBox;
            public TreePickerForm statusIndicator;
        }
    }
}
