// Stands in for the Silverlight browser plug-in: starts tenStacks.App, then plays it from commands,
// one a line: move X Y, down X Y, up X Y, right X Y (page pixels), wait MS, show.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

public class host
{
    private static Dictionary<string, string> mouseEvents = new Dictionary<string, string>
    {
        ["move"] = "MouseMove", ["down"] = "MouseLeftButtonDown", ["up"] = "MouseLeftButtonUp", ["right"] = "MouseRightButtonDown"
    };

    public Application app;
    public FrameworkElement root;
    private List<UIElement> underMouse = new List<UIElement>();

    public host()
    {
        Deployment.Current = new Deployment();
        app = new tenStacks.App();
        app.run(app.start);
        root = (FrameworkElement)app.RootVisual;
        root.arrange(0, 0, root.Width, root.Height);
        app.run(() => root.raise("Loaded", new RoutedEventArgs()));
        // AutoPlay sounds start only here at start-up; later ones do not, unlike Silverlight,
        // which plays them once their source opens.
        foreach (MediaElement m in all(root).OfType<MediaElement>().Where(m => m.AutoPlay)) m.Play();
    }

    public static void Main()
    {
        host h = new host();
        for (string line; (line = Console.ReadLine()) != null; ) Console.Write(h.command(line));
        h.app.run(h.app.exit);
    }

    // runs a command and returns what it prints
    public string command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Layout runs only here, before each command, where Silverlight lays out again after
        // changes on its own.
        root.arrange(0, 0, root.Width, root.Height);
        if (w.Length == 3 && mouseEvents.TryGetValue(w[0], out string name) && double.TryParse(w[1], out double x) && double.TryParse(w[2], out double y))
            mouse(name, new Point(x, y));
        else if (w.Length == 2 && w[0] == "wait" && int.TryParse(w[1], out int ms))
            Deployment.Current.Dispatcher.advance(TimeSpan.FromMilliseconds(ms));
        else if (line.Trim() == "show")
            return show(root, "");
        else if (w.Length > 0)
            return "unknown command: " + line + " (move X Y, down X Y, up X Y, right X Y, wait MS, show)\n";
        return "";
    }

    private static IEnumerable<UIElement> all(UIElement e)
    {
        return e.kids.SelectMany(all).Prepend(e);
    }

    // the front element at the point; a panel or shape only where it is painted
    private static UIElement hit(UIElement e, Point p)
    {
        FrameworkElement f = (FrameworkElement)e;
        if (e.Visibility != Visibility.Visible || p.X < f.X || p.Y < f.Y || p.X >= f.X + f.ActualWidth || p.Y >= f.Y + f.ActualHeight) return null;
        UIElement front = e.kids.Reverse().Select(k => hit(k, p)).FirstOrDefault(k => k != null);
        return front ?? (e is Panel panel && panel.Background == null || e is Shape shape && shape.Fill == null ? null : e);
    }

    // enter and leave as the pointer crosses elements, then the event on the element hit and each of its parents
    private void mouse(string name, Point p)
    {
        List<UIElement> path = new List<UIElement>();
        for (UIElement e = hit(root, p); e != null; e = e.parent) path.Add(e);
        MouseEventArgs args = name == "MouseMove" ? new MouseEventArgs(p) : new MouseButtonEventArgs(p);
        // Every element on the path gets the event, since the args carry no Handled flag, whereas
        // Silverlight stops bubbling once a handler sets Handled.
        foreach ((IEnumerable<UIElement> elements, string eventName) in new[] { (underMouse.Except(path), "MouseLeave"), (path.Except(underMouse), "MouseEnter"), (path, name) })
            app.run(() => elements.ToList().ForEach(e => e.raise(eventName, args)));
        underMouse = path;
    }

    private static string show(UIElement e, string indent)
    {
        if (e.Visibility != Visibility.Visible) return "";
        FrameworkElement f = (FrameworkElement)e;
        string s = indent + e.GetType().Name + " " + (f.Name ?? "-") + " " + f.X + "," + f.Y + " " + f.ActualWidth + "x" + f.ActualHeight;
        if (e is TextBlock t) s += " \"" + t.Text + "\"";
        if (e is Panel panel && panel.Background is SolidColorBrush b) s += " background " + b.Color;
        if (e.RenderTransform is CompositeTransform r) s += " rotation " + r.Rotation;
        if (e is MediaElement m) s += m.playing ? " playing" : " stopped";
        if (e is Control c && c.state != null) s += " state " + c.state;
        return s + "\n" + string.Concat(e.kids.Select(k => show(k, indent + "  ")));
    }
}
