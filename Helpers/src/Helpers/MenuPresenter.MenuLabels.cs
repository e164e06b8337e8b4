using System.Collections.Generic;

namespace Helpers
{
    public partial class MenuPresenter
    {
        // The title and entries behind UserSettings.
        public class MenuLabels
        {
            public string Title;
            public List<string> Items;
        }
    }
}
