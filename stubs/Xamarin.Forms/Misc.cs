// Stand-in for Xamarin.Forms (not the real library): Device, DependencyService, Command, value types, image sources, XAML attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Platform.Console;

namespace Xamarin.Forms
{
    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string UWP = "UWP";
        /// <summary>
        /// Always reports Android in this stub, unlike Xamarin.Forms, which reports the platform
        /// the app is actually running on.
        /// </summary>
        public static string RuntimePlatform => Android;
        public static IReadOnlyList<string> Flags { get; private set; } = new string[0];
        public static void SetFlags(IReadOnlyList<string> flags) => Flags = flags;
        /// <summary>
        /// When no console platform is current, the action runs at once on the calling thread;
        /// Xamarin.Forms always queues it on the UI thread.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action) => MainThread.Post(action);
    }

    /// <summary>Runs work on the console platform's main loop (inline when no platform runs).</summary>
    static class MainThread
    {
        public static void Post(Action action)
        {
            var p = ConsolePlatform.Current;
            if (p != null) p.Post(action); else action();
        }

        /// <summary>Runs now when on the main thread (or with no platform), else posts.</summary>
        public static void Invoke(Action action)
        {
            var p = ConsolePlatform.Current;
            if (p == null || p.IsMainThread) action(); else p.Post(action);
        }

        public static Task<T> RunAsync<T>(Func<T> func)
        {
            var p = ConsolePlatform.Current;
            if (p == null || p.IsMainThread) return Task.FromResult(func());
            var tcs = new TaskCompletionSource<T>();
            p.Post(() => { try { tcs.SetResult(func()); } catch (Exception e) { tcs.SetException(e); } });
            return tcs.Task;
        }
    }

    public enum DependencyFetchTarget { GlobalInstance, NewInstance }

    public static class DependencyService
    {
        static readonly List<Type> types = new List<Type>();
        static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static void Register<T>() where T : class => Register(typeof(T));
        public static void Register<T, TImpl>() where T : class where TImpl : class, T => Register(typeof(TImpl));

        /// <summary>
        /// Registering a type puts it at the front of the list and drops its cached instance, so
        /// the latest registration wins in Get and a new shared instance is built on the next
        /// request. Unlike Xamarin.Forms, this stub does not scan assemblies for Dependency
        /// attributes, so only explicitly registered types are found.
        /// </summary>
        static void Register(Type impl) { lock (types) { types.Remove(impl); types.Insert(0, impl); instances.Remove(impl); } }

        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            lock (types)
            {
                var impl = types.FirstOrDefault(t => typeof(T).IsAssignableFrom(t));
                if (impl == null) return null;
                if (fetchTarget == DependencyFetchTarget.NewInstance) return (T)Activator.CreateInstance(impl);
                if (!instances.TryGetValue(impl, out var o)) instances[impl] = o = Activator.CreateInstance(impl);
                return (T)o;
            }
        }
    }

    public class Command : ICommand
    {
        readonly Action<object> execute;
        readonly Func<object, bool> canExecute;
        /// <summary>
        /// A null execute is accepted here and only fails when Execute is called; Xamarin.Forms
        /// throws ArgumentNullException in the constructor.
        /// </summary>
        public Command(Action<object> execute, Func<object, bool> canExecute = null) { this.execute = execute; this.canExecute = canExecute; }
        public Command(Action execute) : this(_ => execute()) { }
        public Command(Action execute, Func<bool> canExecute) : this(_ => execute(), _ => canExecute()) { }
        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter) => canExecute?.Invoke(parameter) ?? true;
        public void Execute(object parameter) => execute(parameter);
        public void ChangeCanExecute() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public class Command<T> : Command
    {
        /// <summary>
        /// The parameter is cast straight to T, so a parameter of the wrong type throws
        /// InvalidCastException. Xamarin.Forms checks the parameter type first: CanExecute returns
        /// false and Execute does nothing for such a parameter.
        /// </summary>
        public Command(Action<T> execute) : base(o => execute((T)o)) { }
        public Command(Action<T> execute, Func<T, bool> canExecute) : base(o => execute((T)o), o => canExecute((T)o)) { }
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public class TappedEventArgs : EventArgs
    {
        public TappedEventArgs(object parameter) { Parameter = parameter; }
        public object Parameter { get; }
    }

    public struct Color
    {
        public Color(double r, double g, double b, double a = 1) { R = r; G = g; B = b; A = a; IsDefault = false; }
        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }
        public bool IsDefault { get; private set; }

        public static Color FromRgb(int r, int g, int b) => new Color(r / 255.0, g / 255.0, b / 255.0);
        public static Color FromRgba(int r, int g, int b, int a) => new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0);

        public static Color FromHex(string hex)
        {
            hex = hex.TrimStart('#');
            if (hex.Length == 3 || hex.Length == 4) hex = string.Concat(hex.Select(c => new string(c, 2)));
            var v = uint.Parse(hex, NumberStyles.HexNumber);
            return hex.Length == 8
                ? FromRgba((int)(v >> 16) & 255, (int)(v >> 8) & 255, (int)v & 255, (int)(v >> 24))
                : FromRgb((int)(v >> 16) & 255, (int)(v >> 8) & 255, (int)v & 255);
        }

        /// <summary>A colour name (Red, DarkGray…) or #hex.</summary>
        public static Color Parse(string s)
        {
            s = s.Trim();
            if (s.StartsWith("#")) return FromHex(s);
            var f = typeof(Color).GetField(s.StartsWith("Color.") ? s.Substring(6) : s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (f == null) throw new FormatException("Unknown colour " + s);
            return (Color)f.GetValue(null);
        }

        public static bool operator ==(Color a, Color b) => a.Equals(b);
        public static bool operator !=(Color a, Color b) => !a.Equals(b);
        public override bool Equals(object o) => o is Color c && c.R == R && c.G == G && c.B == B && c.A == A && c.IsDefault == IsDefault;
        public override int GetHashCode() => (R, G, B, A).GetHashCode();
        /// <summary>
        /// Gives "Default" or "#AARRGGBB", which Parse and FromHex read back; Xamarin.Forms'
        /// Color.ToString gives a bracketed list of A, R, G, B, hue, saturation and luminosity
        /// values instead.
        /// </summary>
        public override string ToString() => IsDefault ? "Default" : $"#{(int)(A * 255):X2}{(int)(R * 255):X2}{(int)(G * 255):X2}{(int)(B * 255):X2}";

        public static readonly Color Default = new Color(-1, -1, -1, -1) { IsDefault = true };
        public static readonly Color Transparent = FromRgba(255, 255, 255, 0);
        public static readonly Color Black = FromRgb(0, 0, 0);
        public static readonly Color White = FromRgb(255, 255, 255);
        public static readonly Color WhiteSmoke = FromRgb(245, 245, 245);
        public static readonly Color Red = FromRgb(255, 0, 0);
        public static readonly Color Green = FromRgb(0, 128, 0);
        public static readonly Color Blue = FromRgb(0, 0, 255);
        public static readonly Color Gray = FromRgb(128, 128, 128);
        public static readonly Color DarkGray = FromRgb(169, 169, 169);
        public static readonly Color LightGray = FromRgb(211, 211, 211);
        public static readonly Color Orange = FromRgb(255, 165, 0);
        public static readonly Color Yellow = FromRgb(255, 255, 0);
    }

    public struct Thickness
    {
        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public Thickness(double horizontal, double vertical) : this(horizontal, vertical, horizontal, vertical) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }
        public static implicit operator Thickness(double uniform) => new Thickness(uniform);

        public static Thickness Parse(string s)
        {
            var v = s.Split(',').Select(x => double.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToArray();
            return v.Length == 1 ? new Thickness(v[0]) : v.Length == 2 ? new Thickness(v[0], v[1]) : new Thickness(v[0], v[1], v[2], v[3]);
        }
    }

    public enum GridUnitType { Absolute, Star, Auto }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type = GridUnitType.Absolute) { Value = value; GridUnitType = type; }
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public static readonly GridLength Auto = new GridLength(1, GridUnitType.Auto);
        public static readonly GridLength Star = new GridLength(1, GridUnitType.Star);
        public static implicit operator GridLength(double value) => new GridLength(value);

        public static GridLength Parse(string s)
        {
            s = s.Trim();
            if (s.Equals("Auto", StringComparison.OrdinalIgnoreCase)) return Auto;
            if (s.EndsWith("*")) return new GridLength(s.Length == 1 ? 1 : double.Parse(s.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star);
            return new GridLength(double.Parse(s, CultureInfo.InvariantCulture));
        }
    }

    public enum LayoutAlignment { Start, Center, End, Fill }

    public struct LayoutOptions
    {
        public LayoutOptions(LayoutAlignment alignment, bool expands) { Alignment = alignment; Expands = expands; }
        public LayoutAlignment Alignment { get; }
        public bool Expands { get; }
        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);
    }

    public class Keyboard
    {
        readonly string name;
        Keyboard(string name) { this.name = name; }
        public override string ToString() => name;
        public static Keyboard Default { get; } = new Keyboard("Default");
        public static Keyboard Text { get; } = new Keyboard("Text");
        public static Keyboard Numeric { get; } = new Keyboard("Numeric");
        public static Keyboard Telephone { get; } = new Keyboard("Telephone");
        public static Keyboard Email { get; } = new Keyboard("Email");
        public static Keyboard Url { get; } = new Keyboard("Url");
        public static Keyboard Chat { get; } = new Keyboard("Chat");
        public static Keyboard Plain { get; } = new Keyboard("Plain");
    }

    public abstract class ImageSource : Element
    {
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };
        public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = stream };
        /// <summary>
        /// Every non-null string becomes a file source here, whereas Xamarin.Forms turns an
        /// absolute URI that is not a file URI into a URI image source.
        /// </summary>
        public static implicit operator ImageSource(string source) => source == null ? null : FromFile(source);
    }

    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }
        public override string ToString() => File;
    }

    public sealed class StreamImageSource : ImageSource
    {
        internal string SavedPath;
        public Func<Stream> Stream { get; set; }
    }
}

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { XamlCompilationOptions = xamlCompilationOptions; }
        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute(string filePath = "") { FilePath = filePath; }
        public string FilePath { get; }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message, Exception inner = null) : base(message, inner) { }
    }
}

namespace Xamarin.Forms.Internals
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed class Android { }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    public enum ImeFlags { Default, None, Go, Search, Send, Next, Done, Previous }
}
