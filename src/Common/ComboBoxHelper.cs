using System.Windows.Forms;

namespace CymeRel.Common
{
    class ComboBoxHelper
    {
        /// <summary>
        /// Updates the data bindings for combo box after updating the underlying list data objects
        /// </summary>
        /// See https://stackoverflow.com/a/12808852
        public static void RebindDataSource(ComboBox combo)
        {
            // Setting DataSource to null and back forces the combo box to reread a list changed in
            // place; DisplayMember is reset as the null assignment clears it.
            object dataSource = combo.DataSource;
            string displayMember = combo.DisplayMember;

            combo.DataSource = null;
            combo.DataSource = dataSource;
            combo.DisplayMember = displayMember;
        }
    }
}
