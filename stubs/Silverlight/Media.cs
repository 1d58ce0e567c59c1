// Stands in for Silverlight's brushes, transforms, storyboards and clock, and the Blend SDK's interactivity.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Expression.Interactivity.Core;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public override string ToString()
        {
            return $"#{A:X2}{R:X2}{G:X2}{B:X2}";
        }
    }

    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class LinearGradientBrush : Brush
    {
        public List<GradientStop> GradientStops { get; } = new List<GradientStop>();
    }

    public class GradientStop
    {
        public Color Color { get; set; }
    }

    public class Transform
    {
    }

    public class CompositeTransform : Transform
    {
        /// <summary>
        /// Only Rotation is kept, not Silverlight's scale, skew and translation.
        /// </summary>
        public double Rotation { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    // keeps only whether it runs
    public class Storyboard
    {
        internal bool running;

        public void Begin()
        {
            running = true;
        }

        public void Stop()
        {
            running = false;
        }
    }
}

namespace System.Windows.Threading
{
    // what falls due at a time of the clock
    internal interface clocked
    {
        TimeSpan due { get; }
        void fire();
    }

    // time passes only when the plug-in says so
    public class Dispatcher
    {
        internal TimeSpan now;
        internal List<clocked> clocks = new List<clocked>();
        private Queue<Action> begun = new Queue<Action>();

        public void BeginInvoke(Action a)
        {
            // Queued actions run only when Application.run flushes after a handler, not on their
            // own as in Silverlight.
            begun.Enqueue(a);
        }

        internal void flush()
        {
            while (begun.Count > 0) begun.Dequeue()();
        }

        // fires each timer and sound in the order they fall due
        internal void advance(TimeSpan time)
        {
            TimeSpan end = now + time;
            for (clocked c; (c = clocks.Where(k => k.due <= end).OrderBy(k => k.due).FirstOrDefault()) != null; )
            {
                now = c.due;
                Application.Current.run(c.fire);
            }
            now = end;
        }
    }

    public class DispatcherTimer : clocked
    {
        private TimeSpan next = TimeSpan.MaxValue; // the next tick

        public DispatcherTimer()
        {
            Deployment.Current.Dispatcher.clocks.Add(this);
        }

        public TimeSpan Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            next = Deployment.Current.Dispatcher.now + Interval;
        }

        public void Stop()
        {
            next = TimeSpan.MaxValue;
        }

        TimeSpan clocked.due
        {
            get { return next; }
        }

        void clocked.fire()
        {
            next += Interval;
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace System.Windows.Interactivity
{
    public static class Interaction
    {
        private static readonly DependencyProperty TriggersProperty = new DependencyProperty(null);

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            if (obj.GetValue(TriggersProperty) == null) obj.SetValue(TriggersProperty, new TriggerCollection((UIElement)obj));
            return (TriggerCollection)obj.GetValue(TriggersProperty);
        }
    }

    public class TriggerCollection : Collection<EventTrigger>
    {
        private UIElement owner;

        internal TriggerCollection(UIElement owner)
        {
            this.owner = owner;
        }

        // a trigger added runs its actions on its element's event
        protected override void InsertItem(int index, EventTrigger item)
        {
            base.InsertItem(index, item);
            owner.addHandler(item.EventName, (sender, e) => item.Actions.ForEach(a => a.invoke(owner)));
        }
    }

    public class EventTrigger
    {
        public string EventName { get; set; }
        /// <summary>
        /// Only GoToStateAction is held, where Blend's triggers take any TriggerAction.
        /// </summary>
        public List<GoToStateAction> Actions { get; } = new List<GoToStateAction>();
    }
}

namespace Microsoft.Expression.Interactivity.Core
{
    public class GoToStateAction
    {
        public string StateName { get; set; }

        // the control that holds the element goes to the state
        internal void invoke(UIElement element)
        {
            while (!(element is Control)) element = element.parent;
            VisualStateManager.GoToState((Control)element, StateName, true);
        }
    }
}
