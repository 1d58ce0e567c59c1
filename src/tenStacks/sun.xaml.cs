/*
 * Code-behind for the sun control; its constructor only loads the control's XAML-defined content
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace tenStacks
{
    public partial class sun : UserControl
    {
        public sun()
        {
            InitializeComponent();
        }
    }
}
