/*
 * Builds the panel for one defect group: the constructor shows the group's number and name and
 * turns each defect in the given list into a check box that carries its model in Tag, and ticking
 * a box raises TransfEventCheck with that model.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using UtilityDiagnosticTool.Common.Model;

namespace UtilityDiagnosticTool
{
    /// <summary>
    /// One defect group: its number and name, and a check box for each of its defects.
    /// </summary>
    public partial class Uc_unphenomenonac : UserControl
    {
        /// <summary>
        /// Raised with the defect whose box is ticked.
        /// </summary>
        public event DelegateCheck TransfEventCheck;
        public delegate void DelegateCheck(Unphenomenonac1Model unphenomenonac1Model);

        public Uc_unphenomenonac(UnphenomenonacModel unphenomenonacModel, List<Unphenomenonac1Model> unphenomenonac1Models)
        {
            InitializeComponent();
            txt_unphenomenonac_no.Text = unphenomenonacModel.unphenomenonac_no;
            txt_unphenomenonac.Text = unphenomenonacModel.unphenomenonac;
            // Every item in the list gets a box, so the caller's list alone decides which defects
            // appear under this group.
            foreach (var item in unphenomenonac1Models)
            {
                CheckBox checkBox = new CheckBox
                {
                    Content = item.unphenomenonac_no1 + item.unphenomenonac1,
                    Margin = new Thickness(5, 3, 10, 3),
                    Tag = item
                };
                // Only Checked is handled, so unticking a box raises nothing.
                checkBox.Checked += CheckBox_Checked;
                wp_unphenomenonac1.Children.Add(checkBox);
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (TransfEventCheck != null)
            {
                TransfEventCheck((Unphenomenonac1Model)((CheckBox)sender).Tag);
            }
        }
    }
}
