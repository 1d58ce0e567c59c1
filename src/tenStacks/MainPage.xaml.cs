using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace tenStacks
{
    public partial class MainPage : UserControl
    {
        // constants
        private const int MAX_STACK_SIZE = 13; // max value of stacks.
        /// <summary>
        /// Thresholds are relative. Each level-up sets the next one this many points above the
        /// score reached.
        /// </summary>
        private const int POINTS_PER_LEVEL = 25; // used to define amnt of points required before next level up
        private const int SPEED_INCREASE_PER_LEVEL = 100; // used to define how much faster the next level will go
        /// <summary>
        /// Timer intervals are in milliseconds. MAX_SPEED is the shortest interval allowed, reached
        /// at level 11: 2000 - 100 * 10 = 1000.
        /// </summary>
        private const int START_SPEED = 2000; // used to define the starting speed
        private const int MAX_SPEED = 1000; // Used to see max speed

        private int selectedStack = 0; // indicated which stack is active (highlighted) 
        /// <summary>
        /// Filled in UserControl_Loaded. Every handler that indexes this array assumes that has
        /// run.
        /// </summary>
        private StackPanel[] stacks = new StackPanel[10]; // array containing 10 stacks

        private brick nextBrick = null; // used to display next brick that'll pop up

        private int playerScore = 0; // stores the players score
        
        private int playerLevelUpScore = POINTS_PER_LEVEL; // used to compare with player's score to see if he's eligible to increase level
        private int playerLevel = 1; // stores the player's current level

        // timer
        DispatcherTimer gameTimer; // used to initiate random popups

        // page reference
        public static MainPage mainPageRef = null;

        // constructor
        public MainPage()
        {
            InitializeComponent();
            // Holds the most recently constructed page.
            mainPageRef = this;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // load stacks into array

            stacks[0] = stack1;
            stacks[1] = stack2;
            stacks[2] = stack3;
            stacks[3] = stack4;
            stacks[4] = stack5;
            stacks[5] = stack6;
            stacks[6] = stack7;
            stacks[7] = stack8;
            stacks[8] = stack9;
            stacks[9] = stack10;
        }

        // Starts the game
        private void beginGame()
        {
            // clear the nexts panel
            if (nextBrick != null && LayoutRoot.Children.Contains(nextBrick)) LayoutRoot.Children.Remove(nextBrick);

            gameOver.Visibility = Visibility.Collapsed; // hides the game over panel

            emptyAllStacks(); // hides all stacks

            // sets up the timers
            gameTimer = new DispatcherTimer();

            // sets item indexes to 0
            stacks[selectedStack].Background = null; // the last game's highlight goes
            // The old highlight is cleared before the index is reset, so it comes off the stack it
            // was actually on.
            selectedStack = 0;
            nextBrick = null;

            // reset scores
            score = 0;

            // reset level stuff
            playerLevelUpScore = POINTS_PER_LEVEL;
            // The level setter writes gameTimer.Interval, so this must follow the timer's
            // creation. Level 1 gives 2000 ms.
            level = 1;

            // initate the timer events
            gameTimer.Tick += new EventHandler(gameEvents);

            gameTimer.Start();


        }
        
        /// <summary>
        /// Child 0 of each stack is kept and never treated as a brick. Removal runs from the end
        /// down to index 1, so the remaining indices stay valid.
        /// </summary>
        private void emptyAllStacks()
        {
            for (int i = 0; i < stacks.Length; i++)
            {
                for (int j = stacks[i].Children.Count - 1; j > 0; j--)
                {
                    stacks[i].Children.RemoveAt(j);
                }
            }
        }

        // Logic and processing delay here
        private void gameEvents(object sender, EventArgs e)
        {
            // popup a new one
            if (nextBrick != null) popup(nextBrick); // popup the next brick
            int num;



            // With no bricks on any stack the average is 0/0 = NaN, which compares false, so a
            // number from 6 to 9 is drawn. Both bounds are inclusive.
            if (getAverageOfStackTops() > 5)
                num = myRandom.getRandomInt(1, 5); // favors small numbers when stack is full
            else
                num = myRandom.getRandomInt(6, 9); // favors large numbers when stack is empty



            // resets next brick to a random one
            nextBrick = new brick() { number = num };

            // The column doubles as the target stack index, and popup reads it back on the next
            // tick.
            int stackIndex = myRandom.getRandomInt(0, 9); // gets a random stack number to display this brick too

            nextBrick.SetValue(Grid.ColumnProperty, stackIndex);
            nextBrick.SetValue(Grid.RowProperty, 1);

            nextBrick.Width = 45;
            nextBrick.Height = 45;


            LayoutRoot.Children.Add(nextBrick);
        }

        private void popup(brick b)
        {
            // Read before the column is overwritten below.
            int stackIndex = (int)b.GetValue(Grid.ColumnProperty);

            // Taken off the layout root first, since an element can have only one parent. Count -
            // 1 is the brick count, so a stack already holding 13 bricks ends the game and this
            // brick is dropped.
            LayoutRoot.Children.Remove(b);

            // checks to see if the stack that this will be added to is at maximum capacity
            if ((stacks[stackIndex].Children.Count - 1) >= MAX_STACK_SIZE)
            {
                // Max stack size reached
                endGame();
            }
            else
            {

                b.isUpsideDown = true; // makes sure brick is flipped

                b.SetValue(Grid.ColumnProperty, 0); // hide this brick in the stacking area
                b.SetValue(Grid.RowProperty, 0);

                stacks[stackIndex].Children.Add(b); // add it to the stack.

            }

        }

        // Stops the game
        private void endGame()
        {
            // stop the timer
            gameTimer.Stop();

            // display a game over message
            txtWelcome.Text = "Game Over!";
            gameOver.Visibility = Visibility.Visible;

        }


        // returns a number that's relevant to a stack of bricks, in here, we're using it to make the next
        // upcoming brick relevant to what's being played.
        private double getAverageOfStackTops()
        {
            int sum = 0;
            int numOfStacks = 0;

            for (int i = 0; i < stacks.Length; i++)
            {
                int index = stacks[i].Children.Count - 1;

                // Child 0 is skipped, and only stacks with at least one brick count. Example: tops
                // of 3 and 8 give 5.5. With no bricks at all the result is NaN.
                if (index > 0)
                {
                    numOfStacks++; // counts how many stacks that have numbers.

                    // get all the values of the tops of the stacks
                    brick b = stacks[i].Children[index] as brick;

                    // add them up
                    sum += b.number;
                }
            }

            // returns an average of stack totals based on the sum of the tops.
            return (double)sum / numOfStacks;

        }


        /// <summary>
        /// Moves the highlight and the UFO to stackNum, which must be 0 to 9.
        /// </summary>
        private void selectStack(int stackNum)
        {
            // asserts a prerequisite to make sure the stackNumber matches the selected index.
            System.Diagnostics.Debug.Assert(stackNum >= 0 && stackNum <= 9);

            // to display activated stack
            stacks[selectedStack].Background = null;

            // select a new stack
            selectedStack = stackNum;

            // to display activated stack
            stacks[selectedStack].Background = selectedStackTemplate.Background;

            // moves ufo to selected stack's column
            myUFO.SetValue(Grid.ColumnProperty, stackNum);
            myUFO.Visibility = Visibility.Visible;
        }

        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            // only follow the mouse while the game is running
            if (gameOver.Visibility == Visibility.Visible) return;

            // select a stack based on where the mouse is in conjuction with the stacks.
            selectStack(locateNearestStack(e));
        }

        // finds the closest stack to the mouse's cursor
        private int locateNearestStack(MouseEventArgs e)
        {
            // Distances are measured in each stack's own coordinates from its horizontal centre.
            // On a tie the lower index wins, because the comparison is strict.
            int stackNum = 0;
            // initially get the distance of the first stack from mouse
            double dist = Math.Abs(e.GetPosition(stacks[0]).X - (stacks[0].ActualWidth / 2));

            for (int i = 1; i < stacks.Length; i++)
            {
                // calculate distances of mouse from stacks centerline (x axis)
                double stackDist = Math.Abs(e.GetPosition(stacks[i]).X - (stacks[i].ActualWidth / 2));

                // store whichever distance is shorter, and select it
                if (stackDist < dist)
                {
                    dist = stackDist;
                    stackNum = i;
                }

            }
            return stackNum;
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Toggle the selected stack and of fire when needed.
            // checks if game is running first

            if (gameOver.Visibility == Visibility.Visible) return;

            // make sure we're not at the top of the screen, if we are don't process anything.

            if (e.GetPosition(stack1).Y > 0)
            {
                // Only clicks below the top edge of stack1 get here.
                playSoundEffect(sndFire);
                // The active background stays until mouse up, which restores the normal selected
                // highlight.
                stacks[selectedStack].Background = activeStackTemplate.Background; // displays highlight to the brick selection area

                selectTop(selectedStack);
            }

        }

        // processes right mouse click to deselect bricks
        private void UserControl_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            unselectAll();
        }

        // selects the top brick on a stack
        private void selectTop(int stackNum)
        {
            // An out-of-range index toggles nothing but still recalculates the sum.
            if ((stackNum >= 0) && (stackNum < stacks.Length))
            {

                int index = stacks[stackNum].Children.Count - 1;

                // Index 0 is never a brick, so an index below 1 means the stack is empty.
                if (index < 1) return; // no bricks on this stack

                // find the selected one
                brick b = stacks[stackNum].Children[index] as brick;

                // toggle it
                b.isSelected = !b.isSelected;
            }

            // calculate summations
            calcSum();
        }

        /// <summary>
        /// Calling calcSum from here cannot loop, because with nothing selected the sum is 0.
        /// </summary>
        private void unselectAll()
        {
            // To de-select everything
            for (int i = 0; i < stacks.Length; i++)
            {

                foreach (brick b in stacks[i].Children)
                {
                    if (b.isSelected) b.isSelected = false;
                }
            }

            // calculate summations
            calcSum();
        }

        private void btnUnselect_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // de-select all bricks in here
            unselectAll();

        }

        /// <summary>
        /// A total over 10 clears every selection, and exactly 10 removes the selected bricks.
        /// Example: 3 + 7 scores 2 points, while 6 + 5 deselects both.
        /// </summary>
        private void calcSum()
        {
            // sums bricks
            int sum = 0; // stores our calculation

            // loop through all stacks and get their sums
            for (int i = 0; i < stacks.Length; i++)
            {

                foreach (brick b in stacks[i].Children)
                {
                    if (b.isSelected) sum += b.number;
                }
            }

            // Into here means the sum is too high
            if (sum > 10)
            {
                playSoundEffect(sndOverSum);
                unselectAll(); // de-select all bricks
            }
            else if (sum == 10)
            {
                // remove the selected bricks
                destroySelected();
                // The display shows 0 once a set of bricks is cleared.
                sum = 0;

            }

            txtSum.Text = "Sum: " + sum.ToString();
        }

        // removes the selected bricks from the screen
        private void destroySelected()
        {
            // stores a count of how many bricks we need to destroy
            int numToDestroy = 0;

            // stores a collection of stacks and their bricks to be destroyed.
            List<KeyValuePair<int, brick>> kvp = new List<KeyValuePair<int, brick>>();

            // calculates how many bricks we need to remove, and builds a collection of stacknumbers and the bricks to be removed.
            for (int i = 0; i < stacks.Length; i++)
            {

                foreach (brick b in stacks[i].Children)
                {
                    if (b.isSelected)
                    {
                        numToDestroy++;

                        kvp.Add(new KeyValuePair<int, brick>(i, b));
                    }
                }
            }

            // awards a point per brick, then removes the bricks
            score += numToDestroy;

            // Bricks are collected first and removed afterwards, so no Children collection changes
            // while it is being enumerated.
            foreach (KeyValuePair<int, brick> item in kvp)
                stacks[item.Key].Children.Remove(item.Value);

        }

        // returns or sets the value of the score
        private int score
        {
            get { return playerScore; }
            // Each set can raise the level at most once. Example: 24 plus 3 gives 27, which passes
            // 25, so the next threshold becomes 52.
            set
            {
                playerScore = value;
                txtScore.Text = "Score: " + playerScore.ToString() + " Points";

                // level up once the score reaches the next threshold
                if (playerScore >= playerLevelUpScore)
                {
                    // level up
                    playerLevelUpScore = playerScore + POINTS_PER_LEVEL;

                    // increment player's level
                    level += 1;

                }
            }
        }

        // returns or sets the player's level
        private int level
        {
            get { return playerLevel; }
            set
            {
                playerLevel = value;
                txtLevel.Text = "Level: " + playerLevel.ToString();
                // This changes gameTimer's interval, so the timer must exist before level is set.
                setGameSpeed(playerLevel);
            }
        }

        /// <summary>
        /// Example: level 1 gives 2000 ms, level 5 gives 1600 ms, and level 11 and above stay at
        /// 1000 ms.
        /// </summary>
        private void setGameSpeed(int multiplier)
        {
            // change the game speed based on the player level
            int speedLevel = START_SPEED - SPEED_INCREASE_PER_LEVEL * (multiplier - 1);
            if (speedLevel < MAX_SPEED) speedLevel = MAX_SPEED;

            // sets speed level
            gameTimer.Interval = new TimeSpan(0, 0, 0, 0, speedLevel);
        }


        private void btnPlay_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // begin the game
            beginGame();
        }

        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Restores the normal highlight after the active one set on mouse down.
            stacks[selectedStack].Background = selectedStackTemplate.Background; // displays highlight to the selected stack.
        }


        // plays a sound effect from its start
        private void playSoundEffect(MediaElement sound)
        {

            // Rewound first, so a sound that has already played, or is still playing, starts over.
            sound.Position = new TimeSpan(0);

            sound.Play();
        }

        // music triggers in here when it ends so it can repeat ad-infinitum
        private void sndMusic_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Rewinding on MediaEnded makes the music loop.
            sndMusic.Position = new TimeSpan(0, 0, 0, 0);
            sndMusic.Play();
        }
    }
}
