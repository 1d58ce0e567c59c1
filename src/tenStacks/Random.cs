using System;
using System.Windows.Controls;

namespace tenStacks
{
    public static class myRandom
    {

        /// <summary>
        /// Seeded from the current millisecond, so the seed is always 0 to 999.
        /// </summary>
        private static Random rnd = new Random(System.DateTime.Now.Millisecond); //Create a new Random Number that can easily be accessed.

        public static int getRandomInt(int low, int high)
        {
            // Next excludes its upper bound. The +1 makes high inclusive, so (0, 9) can return 9.
            return rnd.Next(low, high+1); //Return a random number between our upper and lower bounds
        }

     
    }
}
