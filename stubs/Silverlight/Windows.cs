// Stands in for Silverlight's System.Windows: the application, elements, layout, events and visual states.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        // builds the component from its page, embedded in the component's assembly
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            // Only the URI's file name is used, where Silverlight resolves the whole component
            // path.
            xamlReader.load(component, Path.GetFileName(resourceLocator.OriginalString));
        }

        internal void start()
        {
            Startup?.Invoke(this, new StartupEventArgs());
        }

        internal void exit()
        {
            Exit?.Invoke(this, EventArgs.Empty);
        }

        // calls a handler; what it leaves unhandled goes to UnhandledException, then what it began runs
        internal void run(Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception ex)
            {
                ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs(ex);
                UnhandledException?.Invoke(this, e);
                if (!e.Handled) throw;
            }
            Deployment.Current.Dispatcher.flush();
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex)
        {
            ExceptionObject = ex;
        }

        public Exception ExceptionObject { get; }

        public bool Handled { get; set; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class Deployment
    {
        public static Deployment Current { get; internal set; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public record struct Point(double X, double Y);

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public class DependencyProperty
    {
        internal object defaultValue;

        internal DependencyProperty(object defaultValue)
        {
            this.defaultValue = defaultValue;
        }
    }

    public class DependencyObject
    {
        private Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            return values.TryGetValue(dp, out object value) ? value : dp.defaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            values[dp] = value;
        }
    }

    public class UIElement : DependencyObject
    {
        internal UIElement parent;

        private Dictionary<string, Action<object, RoutedEventArgs>> handlers = new Dictionary<string, Action<object, RoutedEventArgs>>();

        public Visibility Visibility { get; set; }

        public Transform RenderTransform { get; set; }

        // the elements it holds, front last
        internal virtual IEnumerable<UIElement> kids
        {
            get { return new UIElement[0]; }
        }

        internal void addHandler(string eventName, Action<object, RoutedEventArgs> handler)
        {
            handlers.TryGetValue(eventName, out Action<object, RoutedEventArgs> before);
            handlers[eventName] = before + handler;
        }

        internal void raise(string eventName, RoutedEventArgs e)
        {
            if (handlers.TryGetValue(eventName, out Action<object, RoutedEventArgs> handler)) handler(this, e);
        }
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> names = new Dictionary<string, object>(); // the page's x:Names, on its root
        internal double X, Y; // position on the page

        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public double ActualWidth { get; private set; }
        public double ActualHeight { get; private set; }
        public string Name { get; set; }
        public List<object> Resources { get; } = new List<object>();

        public object FindName(string name)
        {
            // Names live only on the root of the page that declared them, so FindName on any other
            // element gives null, where Silverlight searches the element's namescope.
            return names.GetValueOrDefault(name);
        }

        // takes its Width and Height, else the box it is given, and lays out what it holds
        internal void arrange(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            ActualWidth = double.IsNaN(Width) ? width : Width;
            ActualHeight = double.IsNaN(Height) ? height : Height;
            arrangeKids();
        }

        internal virtual void arrangeKids()
        {
            // Each child fills the whole box; margins and alignment, which Silverlight applies,
            // are not.
            foreach (FrameworkElement k in kids) k.arrange(X, Y, ActualWidth, ActualHeight);
        }
    }

    public class VisualState
    {
        public string Name { get; set; }
    }

    public class VisualStateGroup
    {
        public List<VisualState> States { get; } = new List<VisualState>();
    }

    public static class VisualStateManager
    {
        private static readonly DependencyProperty VisualStateGroupsProperty = new DependencyProperty(null);

        public static IList GetVisualStateGroups(FrameworkElement obj)
        {
            if (obj.GetValue(VisualStateGroupsProperty) == null) obj.SetValue(VisualStateGroupsProperty, new List<VisualStateGroup>());
            return (IList)obj.GetValue(VisualStateGroupsProperty);
        }

        // the states are those of the control's content
        public static bool GoToState(Control control, string stateName, bool useTransitions)
        {
            foreach (VisualStateGroup group in GetVisualStateGroups((FrameworkElement)control.kids.First()))
            {
                if (group.States.Any(s => s.Name == stateName))
                {
                    // Only the name is stored; Silverlight also runs the state's storyboard, and
                    // useTransitions is ignored here.
                    control.state = stateName;
                    return true;
                }
            }
            return false;
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public class HtmlWindow
    {
        // standard error is the page's console
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}

namespace System.Windows.Ink
{
    internal class Stroke
    {
    }
}

namespace System.Windows.Documents
{
    internal class Run
    {
    }
}
