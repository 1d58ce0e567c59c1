/*
 * xUnit tests that play tenStacks.App through the host's text commands and then read the page's
 * named elements. Helpers turn game moves into commands: start presses the play button, click
 * presses at the foot of a stack, and put adds a brick straight onto a stack without a drop. Time
 * passes only through wait commands, so drop timings are counted in 100 ms steps.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using tenStacks;
using Xunit;

// Each test starts App as the host does and plays it with the host's commands.
public class gameTests
{
    /// <summary>
    /// xUnit builds a new gameTests for each test, so each gets its own host, whose constructor
    /// also replaces the static Deployment.Current and so starts a fresh clock with no timers left
    /// over.
    /// </summary>
    private host h = new host();

    /// <summary>
    /// An unknown name gives null, and a name of another type throws on the cast.
    /// </summary>
    private T find<T>(string name)
    {
        return (T)h.root.FindName(name);
    }

    private void play(params string[] commands)
    {
        foreach (string c in commands) h.command(c);
    }

    private void start()
    {
        // A move and an up at the play button's point, with no down.
        play("move 280 170", "up 280 170");
    }

    private StackPanel stack(int i)
    {
        return find<StackPanel>("stack" + i);
    }

    /// <summary>
    /// Children.Add sets the brick's parent to the stack; the last child is the stack's top.
    /// </summary>
    private brick put(int i, int number)
    {
        brick b = new brick { number = number };
        stack(i).Children.Add(b);
        return b;
    }

    private void click(int i)
    {
        // Stack i spans an 80-pixel column, so 80i-40 is its middle: stack 1 at x 40, stack 10 at
        // 760.
        play($"move {80 * i - 40} 600", $"down {80 * i - 40} 600", $"up {80 * i - 40} 600");
    }

    private brick waiting()
    {
        // The waiting brick is the last brick child of LayoutRoot, or null when there is none.
        return find<Grid>("LayoutRoot").Children.OfType<brick>().LastOrDefault();
    }

    // the time between two drops, once the drop timed before has passed
    private int interval()
    {
        // The first loop waits out the drop already due, so counting starts just after a drop; at
        // a 2000 ms interval the second loop takes 20 steps, giving 2000. If no brick drops again,
        // it never returns.
        int ms = 0;
        brick b = waiting();
        while (waiting() == b) play("wait 100");
        for (b = waiting(); waiting() == b; ms += 100) play("wait 100");
        return ms;
    }

    private string text(string name)
    {
        return find<TextBlock>(name).Text;
    }

    [Fact]
    public void startShowsTheWelcomePanelAndPlaysTheMusic()
    {
        string show = h.command("show");
        Assert.Equal(Visibility.Visible, find<StackPanel>("gameOver").Visibility);
        Assert.Contains("myButton btnPlay", show);
        Assert.Contains("sun", show);
        Assert.Contains("cloud", show);
        Assert.Equal("Score: 0 Points", text("txtScore"));
        Assert.Equal("Level: 1", text("txtLevel"));
        Assert.True(find<MediaElement>("sndMusic").playing);
        Assert.All(Enumerable.Range(1, 10), i => Assert.IsType<brick>(stack(i).Children.Single()));
    }

    [Fact]
    public void playHidesThePanelAndDropsEveryTwoSeconds()
    {
        start();
        Assert.Equal(Visibility.Collapsed, find<StackPanel>("gameOver").Visibility);
        play("wait 1900");
        Assert.Null(waiting());
        play("wait 100");
        Assert.Equal(1, waiting().GetValue(Grid.RowProperty));
        Assert.Equal(2000, interval());
    }

    [Fact]
    public void eachTickDropsTheWaitingBrickFlippedOntoItsStack()
    {
        start();
        play("wait 2000");
        brick b = waiting();
        // Columns count from 0 and stacks from 1, so the brick lands on stack column + 1.
        int column = (int)b.GetValue(Grid.ColumnProperty);
        Assert.InRange(b.number, 6, 9);
        play("wait 2000");
        Assert.Same(b, stack(column + 1).Children.Last());
        Assert.Equal(180, ((CompositeTransform)b.FindName("rotationAngle")).Rotation);
        Assert.NotSame(b, waiting());
    }

    [Fact]
    public void newBricksAreSmallOnlyWhileTheStackTopsAverageOverFive()
    {
        start();
        // Fives everywhere make the tops average exactly 5, not over five; nines then lift it to
        // 9.
        for (int i = 1; i <= 10; i++) put(i, 5);
        play("wait 2000");
        Assert.InRange(waiting().number, 6, 9);
        for (int i = 1; i <= 10; i++) put(i, 9);
        play("wait 2000");
        Assert.InRange(waiting().number, 1, 5);
    }

    [Fact]
    public void movingInAGameAimsAtTheNearestStack()
    {
        // x 290 falls in 240 to 320, the fourth column: stack 4, grid column 3.
        play("move 290 600");
        Assert.Equal(Visibility.Collapsed, find<ufo>("myUFO").Visibility);
        start();
        play("move 290 600");
        Assert.Same(find<Grid>("selectedStackTemplate").Background, stack(4).Background);
        Assert.Null(stack(1).Background);
        Assert.Equal(3, find<ufo>("myUFO").GetValue(Grid.ColumnProperty));
        Assert.Equal(Visibility.Visible, find<ufo>("myUFO").Visibility);
    }

    [Fact]
    public void clickingAStackTogglesItsTopBrick()
    {
        start();
        brick b = put(3, 4);
        // x 200 is stack 3; a down without an up shows the active highlight.
        play("move 200 600", "down 200 600");
        Assert.True(find<MediaElement>("sndFire").playing);
        Assert.Same(find<Grid>("activeStackTemplate").Background, stack(3).Background);
        Assert.Equal(Visibility.Visible, ((UIElement)b.FindName("recSelected")).Visibility);
        Assert.True(((Storyboard)b.FindName("selectedAnim")).running);
        Assert.Equal("Sum: 4", text("txtSum"));
        play("up 200 600");
        Assert.Same(find<Grid>("selectedStackTemplate").Background, stack(3).Background);
        click(3);
        Assert.False(b.isSelected);
        Assert.Equal("Sum: 0", text("txtSum"));
    }

    [Fact]
    public void clicksAboveTheStacksOrOnABareStackSelectNothing()
    {
        start();
        brick b = put(3, 4);
        // y 60 is above the stacks; stack 1 holds only its starting brick, which a click leaves
        // unselected.
        play("move 200 60", "down 200 60");
        Assert.False(b.isSelected);
        Assert.False(find<MediaElement>("sndFire").playing);
        click(1);
        Assert.False(((brick)stack(1).Children[0]).isSelected);
        Assert.Equal("Sum: 0", text("txtSum"));
    }

    [Fact]
    public void tenVanishesForAPointABrickAndOverTenDeselects()
    {
        start();
        // 4 + 6 = 10 removes both for 2 points; 7 + 5 = 12 goes over ten, so both stay.
        brick four = put(2, 4), six = put(5, 6), seven = put(7, 7), five = put(8, 5);
        click(2);
        click(5);
        Assert.DoesNotContain(four, stack(2).Children);
        Assert.DoesNotContain(six, stack(5).Children);
        Assert.Equal("Score: 2 Points", text("txtScore"));
        click(7);
        click(8);
        Assert.True(find<MediaElement>("sndOverSum").playing);
        Assert.False(seven.isSelected || five.isSelected);
        Assert.Same(five, stack(8).Children.Last());
        Assert.Equal("Score: 2 Points", text("txtScore"));
    }

    [Fact]
    public void rightClickOrUnselectDeselectsEveryBrick()
    {
        start();
        brick three = put(2, 3), four = put(6, 4);
        click(2);
        click(6);
        play("right 400 400");
        Assert.False(three.isSelected || four.isSelected);
        Assert.Equal("Sum: 0", text("txtSum"));
        click(2);
        // (660,20) is btnUnselect.
        play("move 660 20", "down 660 20");
        Assert.False(three.isSelected);
    }

    [Fact]
    public void everyTwentyFivePointsRaiseTheLevelAndSpeedUpDownToOneSecond()
    {
        start();
        // Each round's tenth click makes ten ones, so a round is 10 points: after round 2 the 20
        // points are still under 25. interval() plays waits, so bricks drop meanwhile and put adds
        // on top of them.
        for (int round = 1; round <= 33; round++)
        {
            // ten ones, ten points
            for (int i = 1; i <= 10; i++)
            {
                put(i, 1);
                click(i);
            }
            if (round == 2) Assert.Equal("Level: 1", text("txtLevel"));
            if (round == 3) Assert.Equal(1900, interval());
        }
        Assert.Equal("Level: 12", text("txtLevel"));
        Assert.Equal(1000, interval());
    }

    [Fact]
    public void aBrickOnAFullStackEndsTheGameAndPlayStartsAgainClean()
    {
        start();
        // Thirteen children a stack survive two drops; topping up to fourteen and aiming at stack
        // 9 (x 680) lets the next drop end the game.
        for (int i = 1; i <= 10; i++) while (stack(i).Children.Count < 13) put(i, 5);
        play("wait 4000");
        Assert.Equal(Visibility.Collapsed, find<StackPanel>("gameOver").Visibility);
        for (int i = 1; i <= 10; i++) if (stack(i).Children.Count < 14) put(i, 5);
        play("move 680 600", "wait 2000");
        Assert.Equal(Visibility.Visible, find<StackPanel>("gameOver").Visibility);
        Assert.Equal("Game Over!", text("txtWelcome"));
        brick b = waiting();
        // The same waiting brick after ten seconds shows drops have stopped.
        play("wait 10000");
        Assert.Same(b, waiting());
        start();
        Assert.Null(waiting());
        Assert.All(Enumerable.Range(1, 10), i => Assert.Single(stack(i).Children));
        Assert.Null(stack(9).Background);
        Assert.Equal("Score: 0 Points", text("txtScore"));
        Assert.Equal(2000, interval());
    }

    [Fact]
    public void theMusicStartsAgainWhenItEnds()
    {
        play("wait 3500");
        Assert.True(find<MediaElement>("sndMusic").playing);
    }

    [Fact]
    public void theButtonFollowsThePointerAndClicks()
    {
        myButton b = find<myButton>("btnUnselect");
        play("move 660 20");
        Assert.Equal("hover", b.state);
        play("down 660 20");
        Assert.Equal("down", b.state);
        Assert.True(((MediaElement)b.FindName("sndClick")).playing);
        play("up 660 20");
        Assert.Equal("hover", b.state);
        play("move 20 20");
        Assert.Equal("normal", b.state);
    }

    [Fact]
    public void anUnhandledErrorIsReportedToThePageAndTheGameGoesOn()
    {
        StringWriter console = new StringWriter();
        // The stub's HtmlWindow.Eval writes to standard error, so this catches what the game
        // reports to the page.
        Console.SetError(console);
        start();
        // Not a brick; the right click then throws inside the game, and Application.run rethrows
        // unless UnhandledException marks it Handled.
        TextBlock notABrick = new TextBlock();
        stack(1).Children.Add(notABrick);
        play("right 400 400");
        stack(1).Children.Remove(notABrick);
        Assert.Contains("throw new Error(\"Unhandled Error in Silverlight Application", console.ToString());
        // A drop two seconds later shows the timer still runs.
        play("wait 2000");
        Assert.NotNull(waiting());
    }
}
