// Stands in for Silverlight's controls, panels, shapes and mouse input.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        internal string state; // its visual state
    }

    public class UserControl : Control
    {
        private UIElement content;

        public UIElement Content
        {
            get { return content; }
            set
            {
                content = value;
                content.parent = this;
            }
        }

        internal override IEnumerable<UIElement> kids
        {
            get { return new[] { content }; }
        }
    }

    public class UIElementCollection : Collection<UIElement>
    {
        private UIElement owner;

        internal UIElementCollection(UIElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            item.parent = owner;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].parent = null;
            base.RemoveItem(index);
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; }

        public Brush Background { get; set; }

        internal override IEnumerable<UIElement> kids
        {
            get { return Children; }
        }
    }

    // children one under another
    public class StackPanel : Panel
    {
        internal override void arrangeKids()
        {
            double y = Y;
            foreach (FrameworkElement k in Children)
            {
                // A child without a set Height gets height 0, where Silverlight's StackPanel sizes
                // it to its content.
                k.arrange(X, y, ActualWidth, 0);
                y += k.ActualHeight;
            }
        }
    }

    public enum GridUnitType
    {
        Pixel,
        Star
    }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type)
        {
            Value = value;
            IsStar = type == GridUnitType.Star;
        }

        public double Value { get; }
        public bool IsStar { get; }
    }

    public class RowDefinition
    {
        public GridLength Height { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    public class ColumnDefinition
    {
        public GridLength Width { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty = new DependencyProperty(0);
        public static readonly DependencyProperty ColumnProperty = new DependencyProperty(0);
        public static readonly DependencyProperty ColumnSpanProperty = new DependencyProperty(1);

        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();

        internal override void arrangeKids()
        {
            double[] rows = split(RowDefinitions.Select(r => r.Height), ActualHeight);
            double[] columns = split(ColumnDefinitions.Select(c => c.Width), ActualWidth);
            foreach (FrameworkElement k in Children)
            {
                int row = (int)k.GetValue(RowProperty), column = (int)k.GetValue(ColumnProperty);
                // Only ColumnSpan is read; RowSpan and Auto sizes, which Silverlight's Grid
                // supports, are not.
                k.arrange(X + columns.Take(column).Sum(), Y + rows.Take(row).Sum(), columns.Skip(column).Take((int)k.GetValue(ColumnSpanProperty)).Sum(), rows[row]);
            }
        }

        // pixel sizes first, then the stars share what is left
        private static double[] split(IEnumerable<GridLength> lengths, double total)
        {
            GridLength[] all = lengths.DefaultIfEmpty(new GridLength(1, GridUnitType.Star)).ToArray();
            double pixels = all.Where(l => !l.IsStar).Sum(l => l.Value);
            double stars = all.Where(l => l.IsStar).Sum(l => l.Value);
            return all.Select(l => l.IsStar ? (total - pixels) * l.Value / stars : l.Value).ToArray();
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    // plays a WAV file beside the program, in time only
    public class MediaElement : FrameworkElement, clocked
    {
        private TimeSpan end = TimeSpan.MaxValue; // when the sound playing ends

        public MediaElement()
        {
            Deployment.Current.Dispatcher.clocks.Add(this);
        }

        public Uri Source { get; set; }
        public bool AutoPlay { get; set; } = true;
        /// <summary>
        /// Position stays as set, where Silverlight's advances while the sound plays.
        /// </summary>
        public TimeSpan Position { get; set; }

        internal bool playing
        {
            get { return end != TimeSpan.MaxValue; }
        }

        public void Play()
        {
            // the samples follow a 44 byte header that gives their rate in bytes a second
            byte[] wav = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, Source.OriginalString));
            end = Deployment.Current.Dispatcher.now + TimeSpan.FromSeconds((wav.Length - 44) / (double)BitConverter.ToInt32(wav, 28)) - Position;
        }

        TimeSpan clocked.due
        {
            get { return end; }
        }

        void clocked.fire()
        {
            end = TimeSpan.MaxValue;
            raise("MediaEnded", new RoutedEventArgs());
        }
    }
}

namespace System.Windows.Shapes
{
    public class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
    }

    public class Rectangle : Shape
    {
    }

    public class Ellipse : Shape
    {
    }
}

namespace System.Windows.Input
{
    public class MouseEventArgs : RoutedEventArgs
    {
        private Point point; // on the page

        internal MouseEventArgs(Point point)
        {
            this.point = point;
        }

        public Point GetPosition(UIElement relativeTo)
        {
            FrameworkElement e = (FrameworkElement)relativeTo;
            // A null relativeTo throws here, where Silverlight gives the position on the plug-in;
            // transforms are not applied.
            return new Point(point.X - e.X, point.Y - e.Y);
        }
    }

    public class MouseButtonEventArgs : MouseEventArgs
    {
        /// <summary>
        /// There is no Handled property here, unlike Silverlight's MouseButtonEventArgs.
        /// </summary>
        internal MouseButtonEventArgs(Point point) : base(point)
        {
        }
    }
}
