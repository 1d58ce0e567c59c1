/*
 * Plays the sndClick sound from its beginning whenever this left-mouse-button-down handler runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace tenStacks
{
    public partial class myButton : UserControl
    {
        public myButton()
        {
            InitializeComponent();
        }

        private void btnTop_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Resetting the position to zero makes each press start the sound from its beginning
            // rather than where it last stopped.
            sndClick.Position = new TimeSpan(0, 0, 0, 0);
            sndClick.Play();
        }
    }
}
