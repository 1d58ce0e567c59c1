/*
 * Code-behind for the ufo control; its constructor only loads the control's XAML-defined content
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace tenStacks
{
    public partial class ufo : UserControl
    {
        public ufo()
        {
            InitializeComponent();
        }
    }
}
