// Stands in for Silverlight's XAML loader: builds a component from the page embedded in its assembly.
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class xamlReader
    {
        private static readonly XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";

        // where an element's children go when no property element names it
        private static readonly string[] contentProperties = { "Children", "Content", "GradientStops", "States", "Actions" };

        internal static void load(object component, string page)
        {
            using (Stream xaml = component.GetType().Assembly.GetManifestResourceStream(page))
            {
                fill(component, XElement.Load(xaml), component);
            }
        }

        // a type of this stand-in or of the component's assembly, by its name
        private static Type type(object root, string name)
        {
            return typeof(xamlReader).Assembly.GetTypes().Concat(root.GetType().Assembly.GetTypes()).First(t => t.Name == name);
        }

        private static object create(XElement e, object root)
        {
            object o = Activator.CreateInstance(type(root, e.Name.LocalName));
            fill(o, e, root);
            return o;
        }

        private static void fill(object o, XElement e, object root)
        {
            foreach (XAttribute a in e.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name != x + "Class"))
            {
                string[] name = a.Name.LocalName.Split('.');
                PropertyInfo p = o.GetType().GetProperty(name[0]);
                if (a.Name == x + "Name")
                {
                    ((FrameworkElement)root).names[a.Value] = o;
                    p?.SetValue(o, a.Value);
                }
                else if (name.Length == 2)
                {
                    // an attached property such as Grid.Row
                    DependencyProperty dp = (DependencyProperty)type(root, name[0]).GetField(name[1] + "Property").GetValue(null);
                    ((DependencyObject)o).SetValue(dp, convert(a.Value, dp.defaultValue.GetType()));
                }
                else if (p != null)
                {
                    p.SetValue(o, convert(a.Value, p.PropertyType));
                }
                else
                {
                    // an event, handled by the root's method of that name
                    MethodInfo handler = root.GetType().GetMethod(a.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    ((UIElement)o).addHandler(name[0], (sender, args) => handler.Invoke(root, BindingFlags.DoNotWrapExceptions, null, new[] { sender, args }, null));
                }
            }
            foreach (XElement c in e.Elements())
            {
                string[] name = c.Name.LocalName.Split('.');
                PropertyInfo p = name.Length == 1 ? contentProperties.Select(n => o.GetType().GetProperty(n)).First(n => n != null) : o.GetType().GetProperty(name[1]);
                // an attached collection, such as VisualStateManager.VisualStateGroups, comes from its Get method
                object value = p != null ? p.GetValue(o) : type(root, name[0]).GetMethod("Get" + name[1]).Invoke(null, new[] { o });
                foreach (XElement k in name.Length == 1 ? new[] { c } : c.Elements())
                {
                    if (value is IList list) list.Add(create(k, root));
                    else p.SetValue(o, create(k, root));
                }
            }
        }

        // numbers, enums and Uris as .NET converts them; colours and brushes as #AARRGGBB; grid sizes as pixels or stars
        private static object convert(string s, Type t)
        {
            if (t == typeof(GridLength))
            {
                // "Auto" throws a FormatException here, while Silverlight sizes such a row or
                // column to its content.
                string number = s.TrimEnd('*');
                return new GridLength(number == "" ? 1 : double.Parse(number, CultureInfo.InvariantCulture), number == s ? GridUnitType.Pixel : GridUnitType.Star);
            }
            if (t != typeof(Color) && t != typeof(Brush)) return TypeDescriptor.GetConverter(t).ConvertFromInvariantString(s);
            // A six-digit #RRGGBB gets alpha 0 here, where Silverlight makes it opaque, and colour
            // names are not looked up.
            uint argb = Convert.ToUInt32(s.Substring(1), 16);
            Color color = Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
            return t == typeof(Color) ? color : new SolidColorBrush(color);
        }
    }
}
