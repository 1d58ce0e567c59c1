using System.Windows.Controls;

namespace tenStacks
{
public partial class cloud : UserControl
{
/// <summary>
/// Builds the visual tree declared in this control's XAML; nothing else happens here.
/// </summary>
public cloud()
{
// Required to initialize variables
InitializeComponent();
}
}
}
