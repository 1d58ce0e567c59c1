/*  A simple game where the player is given 10 stacks of bricks.  Each random brick that pops up above a stack is dropped onto that stack on the next tick.  
 * When a stack holds more than the maximum number of bricks the game is over. 
 * 
 * To start the player merely has to select the "Play" button
 * 
 * To play the game the player moves the ufo that follows the mouse cursor around, the stack nearest to the cursor is selected. 
 * Left clicking toggles the selection of the top most brick of that stack.  If the selected bricks add up to exactly 10 they are removed 
 * and the player gets a point for each of them, if the sum is ever greater than 10 all the bricks will be de-selected.
 * Right click de-selects all bricks.
 * 
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace tenStacks
{
    public partial class brick : UserControl
    {
        public brick()
        {
            InitializeComponent();
            // Each brick gets its colour once, at construction.
            paintRandomColor();
        }

        private void paintRandomColor()
        {
            // The range 0 to 5 matches the six colors values by position, so adding a colour needs
            // the upper bound raised.
            paintColor((colors)myRandom.getRandomInt(0, 5));
        }

        // this is the one indicating wether or not a number is flipped.
        private bool myUpsideDown = false;

        // A flipped brick will be rotated 180 degrees
        public bool isUpsideDown
        {
            get { return myUpsideDown; }
            set
            {
                myUpsideDown = value;

                if (value)
                {
                    rotationAngle.Rotation = 180; // flips brick

                }
                else
                {
                    rotationAngle.Rotation = 0;
                }

            }
        }

        // this is the one indicating wether or not a brick is selected or not
        private bool mySelected = false;

        // A selected brick will have a glow to it
        public bool isSelected
        {
            get { return mySelected; }
            set
            {

                mySelected = value;
                // Showing the ring and starting its animation go together, and clearing the flag
                // reverses both.
                if (value)
                {
                    // set visibility
                    recSelected.Visibility = Visibility.Visible; 

                    // begin the ring's animation.
                    selectedAnim.Begin();
                }
                else
                {

                    // hide it if it's not selected
                    recSelected.Visibility = Visibility.Collapsed;

                    // stop the ring animation
                    selectedAnim.Stop();
                   
                }

            }
        }

        // each color represents a set of gradients
        private enum colors
        {
            /// <summary>
            /// The order matters, because paintRandomColor casts 0 to 5 onto these values.
            /// </summary>
            red,
            blue,
            green,
            yellow,
            cyan,
            purple
        }

        private void paintColor(colors clr)
        {
            // Sets the dark and light gradient stops. An undefined value leaves them as they were.
            switch (clr)
            {
                case colors.red:
                    colorDark.Color = Color.FromArgb(255, 114, 53, 53);

                    colorLight.Color = Color.FromArgb(255, 204, 159, 159);

                    break;
                case colors.blue:
                    colorDark.Color = Color.FromArgb(255, 53, 68, 114);
                    colorLight.Color = Color.FromArgb(255, 162, 159, 204);

                    break;
                case colors.green:
                    colorDark.Color = Color.FromArgb(255, 60, 114, 53);
                    colorLight.Color = Color.FromArgb(255, 167, 204, 159);

                    break;
                case colors.yellow:
                    colorDark.Color = Color.FromArgb(255, 178, 148, 42);
                    colorLight.Color = Color.FromArgb(255, 175, 170, 125);

                    break;
                case colors.cyan:
                    colorDark.Color = Color.FromArgb(255, 53, 110, 114);
                    colorLight.Color = Color.FromArgb(255, 159, 201, 204);

                    break;

                case colors.purple:
                    colorDark.Color = Color.FromArgb(255, 99, 53, 114);
                    colorLight.Color = Color.FromArgb(255, 183, 159, 204);

                    break;

            }
        }

        private int myNumber = 0; // stores number of brick

        // Gives brick it's number
        public int number
        {
            get { return myNumber; }
            set
            {
                myNumber = value;
                // Clamped to 0 to 9. A value of 0 leaves the displayed text unchanged.
                if (myNumber < 0) myNumber = 0;
                if (myNumber > 9) myNumber = 9;

                // if something other than 0 it'll display.
                if (myNumber > 0) txtNumber.Text = myNumber.ToString();

            }
        }

        /// <summary>
        /// Writes the label only. number keeps its value, and sums use number.
        /// </summary>
        public string Text
        {
            get { return txtNumber.Text; }
            set { txtNumber.Text = value; }
        }

    }
}
