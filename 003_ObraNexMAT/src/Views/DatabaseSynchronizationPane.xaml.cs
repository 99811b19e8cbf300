/*
 * Code-behind for the DatabaseSychronizationPane user control, which only initializes its
 * XAML-defined content and adds no behavior.
 */
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for DatabaseSychronizationPane.xaml
    /// </summary>
    public partial class DatabaseSychronizationPane : UserControl
    {
        public DatabaseSychronizationPane()
        {
            InitializeComponent();
        }
    }
}
