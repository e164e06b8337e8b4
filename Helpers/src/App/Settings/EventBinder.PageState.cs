using System.Windows.Forms;

namespace App.Settings
{
    public partial class EventBinder
    {
        /// <summary>
        /// The controls and pages of TreePickerForm.
        /// </summary>
        public class PageState
        {
            public MainForm MainForm;
            public Control[] Pages;
            public TreeView Tree;
            public Panel TreePanel;
            public Panel PagePanel;
            public Panel HeaderPanel;
            public Button CancelButton;
        }
    }
}
