// Stand-in for Xamarin.Forms (not the real library): bindable objects, elements, pages, application and navigation.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms.Platform.Console;

namespace Xamarin.Forms
{
    public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

    public sealed class BindableProperty
    {
        public string PropertyName { get; private set; }
        public Type ReturnType { get; private set; }
        public Type DeclaringType { get; private set; }
        public object DefaultValue { get; private set; }
        public BindingMode DefaultBindingMode { get; private set; }
        internal string Key;

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay)
            => new BindableProperty { PropertyName = propertyName, ReturnType = returnType, DeclaringType = declaringType,
                DefaultValue = defaultValue, DefaultBindingMode = defaultBindingMode, Key = propertyName };

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay)
        {
            var p = Create(propertyName, returnType, declaringType, defaultValue, defaultBindingMode);
            p.Key = declaringType.Name + "." + propertyName;
            return p;
        }
    }

    /// <summary>Property values by name, PropertyChanged, and a BindingContext inherited down the element tree.</summary>
    public class BindableObject : INotifyPropertyChanged
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal readonly List<BindingExpression> Bindings = new List<BindingExpression>();
        object context;
        bool contextSet;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => contextSet ? context : InheritedContext;
            set
            {
                if (contextSet && ReferenceEquals(context, value)) return;
                context = value; contextSet = true;
                ContextChanged();
            }
        }

        internal virtual object InheritedContext => null;
        internal virtual IEnumerable<BindableObject> ContextChildren => Enumerable.Empty<BindableObject>();

        /// <summary>Called when the context this object inherits may have changed.</summary>
        internal void ParentContextChanged()
        {
            foreach (var b in Bindings.ToArray()) if (b.OnBindingContext) b.Apply();
            if (!contextSet) ContextChanged();
        }

        void ContextChanged()
        {
            foreach (var b in Bindings.ToArray()) if (!b.OnBindingContext) b.Apply();
            OnBindingContextChanged();
            foreach (var c in ContextChildren.ToArray()) c?.ParentContextChanged();
        }

        protected virtual void OnBindingContextChanged() => BindingContextChanged?.Invoke(this, EventArgs.Empty);

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public object GetValue(BindableProperty property) => values.TryGetValue(property.Key, out var v) ? v : property.DefaultValue;

        public void SetValue(BindableProperty property, object value)
        {
            // Stores the value and raises PropertyChanged even when the value is unchanged.
            // Xamarin.Forms raises it only when the value actually changes.
            values[property.Key] = value;
            OnPropertyChanged(property.PropertyName);
        }

        /// <summary>
        /// Accepts only a Binding and throws InvalidCastException for any other BindingBase.
        /// Xamarin.Forms takes any BindingBase, such as a TemplateBinding.
        /// </summary>
        public void SetBinding(BindableProperty targetProperty, BindingBase binding) => ((Binding)binding).Attach(this, targetProperty.PropertyName);

        protected T Get<T>(T defaultValue = default, [CallerMemberName] string name = null)
            => values.TryGetValue(name, out var v) ? (T)v : defaultValue;

        /// <summary>Stores a value; returns true (and raises PropertyChanged) when it changed.</summary>
        protected bool Set<T>(T value, [CallerMemberName] string name = null)
        {
            if (values.TryGetValue(name, out var old) && Equals(old, value)) return false;
            values[name] = value;
            OnPropertyChanged(name);
            ConsolePlatform.Current?.MarkDirty();
            return true;
        }
    }

    public class Element : BindableObject
    {
        Element parent;
        NavigationProxy navigation;

        public Element Parent
        {
            get => parent;
            set { if (parent == value) return; parent = value; ParentContextChanged(); }
        }

        internal override object InheritedContext => parent?.BindingContext;
        internal override IEnumerable<BindableObject> ContextChildren => LogicalChildren;
        internal virtual IEnumerable<Element> LogicalChildren => Enumerable.Empty<Element>();

        public INavigation Navigation => navigation ?? (navigation = new NavigationProxy(this));

        internal T Adopt<T>(T child) where T : Element
        {
            if (child != null) child.Parent = this;
            ConsolePlatform.Current?.MarkDirty();
            return child;
        }
    }

    /// <summary>A list whose items get this element as their parent.</summary>
    public class ElementCollection<T> : ObservableCollection<T> where T : Element
    {
        readonly Element owner;
        internal ElementCollection(Element owner) { this.owner = owner; }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); owner.Adopt(item); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); owner.Adopt(item); }
    }

    [ContentProperty("Setters")]
    public class Style
    {
        public Style() { }
        public Style(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }

    public class Setter
    {
        public object Property { get; set; }
        public object Value { get; set; }
    }

    public class ResourceDictionary : Dictionary<string, object>
    {
        /// <summary>
        /// Keys an implicit style by "implicit:" plus the target type's full name. Xamarin.Forms
        /// uses the full type name alone as the key.
        /// </summary>
        public void Add(Style style) => this["implicit:" + style.TargetType?.FullName] = style;
    }

    public class VisualElement : Element
    {
        ResourceDictionary resources;
        public bool IsVisible { get => Get(true); set => Set(value); }
        public bool IsEnabled { get => Get(true); set => Set(value); }
        public double Opacity { get => Get(1.0); set => Set(value); }
        public Color BackgroundColor { get => Get(Color.Default); set => Set(value); }
        public double WidthRequest { get => Get(-1.0); set => Set(value); }
        public double HeightRequest { get => Get(-1.0); set => Set(value); }
        /// <summary>
        /// Assigning a style here only stores it. Xamarin.Forms applies the style's setters to the
        /// element.
        /// </summary>
        public Style Style { get; set; }
        public ResourceDictionary Resources { get => resources ?? (resources = new ResourceDictionary()); set => resources = value; }
        internal bool HasResources => resources != null;
    }

    public class View : VisualElement
    {
        public View() { GestureRecognizers = new ElementCollection<GestureRecognizer>(this); }
        public Thickness Margin { get; set; }
        public LayoutOptions HorizontalOptions { get; set; } = LayoutOptions.Fill;
        public LayoutOptions VerticalOptions { get; set; } = LayoutOptions.Fill;
        public IList<GestureRecognizer> GestureRecognizers { get; }
        internal override IEnumerable<Element> LogicalChildren => GestureRecognizers;
    }

    public class GestureRecognizer : Element { }

    public class TapGestureRecognizer : GestureRecognizer
    {
        public System.Windows.Input.ICommand Command { get => Get<System.Windows.Input.ICommand>(); set => Set(value); }
        public object CommandParameter { get => Get<object>(); set => Set(value); }
        public int NumberOfTapsRequired { get; set; } = 1;
        public event EventHandler Tapped;
        internal void SendTapped(View sender)
        {
            Tapped?.Invoke(sender, new TappedEventArgs(CommandParameter));
            if (Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
        }
    }

    public class ToolbarItem : Element
    {
        public string Text { get => Get<string>(); set => Set(value); }
        public System.Windows.Input.ICommand Command { get => Get<System.Windows.Input.ICommand>(); set => Set(value); }
        public object CommandParameter { get => Get<object>(); set => Set(value); }
        public ImageSource IconImageSource { get; set; }
        public int Priority { get; set; }
        public event EventHandler Clicked;
        internal void Activate()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
            if (Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
        }
    }

    public class Page : VisualElement
    {
        public Page() { ToolbarItems = new ElementCollection<ToolbarItem>(this); }
        public string Title { get => Get<string>(); set => Set(value); }
        public Thickness Padding { get; set; }
        public ImageSource IconImageSource { get; set; }
        public IList<ToolbarItem> ToolbarItems { get; }
        internal override IEnumerable<Element> LogicalChildren => ToolbarItems;

        public event EventHandler Appearing, Disappearing;
        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }
        protected virtual bool OnBackButtonPressed() => false;
        internal void SendAppearing() { OnAppearing(); Appearing?.Invoke(this, EventArgs.Empty); }
        internal void SendDisappearing() { OnDisappearing(); Disappearing?.Invoke(this, EventArgs.Empty); }
        public bool SendBackButtonPressed() => OnBackButtonPressed();

        public Task DisplayAlert(string title, string message, string cancel) => DisplayAlert(title, message, null, cancel);

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            var platform = ConsolePlatform.Current;
            if (platform != null) return platform.ShowAlert(title, message, accept, cancel);
            System.Console.WriteLine($"ALERT {title}: {message}");
            return Task.FromResult(false);
        }
    }

    [ContentProperty("Content")]
    public class ContentPage : Page
    {
        public View Content { get => Get<View>(); set => Set(Adopt(value)); }
        internal override IEnumerable<Element> LogicalChildren => base.LogicalChildren.Append(Content);
    }

    public class MasterDetailPage : Page
    {
        /// <summary>
        /// This stub accepts a page with no Title. Xamarin.Forms throws InvalidOperationException
        /// when the master page's Title is null.
        /// </summary>
        public Page Master { get => Get<Page>(); set => Set(Adopt(value)); }
        public Page Detail { get => Get<Page>(); set => Set(Adopt(value)); }
        public bool IsPresented { get => Get<bool>(); set => Set(value); }
        internal override IEnumerable<Element> LogicalChildren => base.LogicalChildren.Append(Master).Append(Detail);
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Page page) { Page = page; }
        public Page Page { get; }
    }

    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        Task PushAsync(Page page);
        Task<Page> PopAsync();
        Task PopToRootAsync();
    }

    public class NavigationPage : Page, INavigation
    {
        readonly List<Page> stack = new List<Page>();
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty BackButtonTitleProperty = BindableProperty.CreateAttached("BackButtonTitle", typeof(string), typeof(NavigationPage));

        public NavigationPage() { }
        public NavigationPage(Page root) { Push(root); }

        public event EventHandler<NavigationEventArgs> Pushed, Popped;
        public Color BarBackgroundColor { get; set; }
        public Color BarTextColor { get; set; }
        public Page CurrentPage => stack.LastOrDefault();
        public Page RootPage => stack.FirstOrDefault();
        public IReadOnlyList<Page> NavigationStack => stack.ToList();
        internal override IEnumerable<Element> LogicalChildren => base.LogicalChildren.Concat(stack);

        public static void SetHasNavigationBar(Page page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public static bool GetHasNavigationBar(Page page) => (bool)page.GetValue(HasNavigationBarProperty);
        public static void SetHasBackButton(Page page, bool value) => page.SetValue(HasBackButtonProperty, value);
        public static bool GetHasBackButton(Page page) => (bool)page.GetValue(HasBackButtonProperty);
        public static void SetBackButtonTitle(BindableObject page, string value) => page.SetValue(BackButtonTitleProperty, value);

        void Push(Page page) { stack.Add(Adopt(page)); OnPropertyChanged(nameof(CurrentPage)); }

        public Task PushAsync(Page page) => MainThread.RunAsync(() =>
        {
            Push(page);
            Pushed?.Invoke(this, new NavigationEventArgs(page));
            return 0;
        });

        public Task<Page> PopAsync() => MainThread.RunAsync(() =>
        {
            if (stack.Count < 2) return null;
            var page = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            OnPropertyChanged(nameof(CurrentPage));
            ConsolePlatform.Current?.MarkDirty();
            Popped?.Invoke(this, new NavigationEventArgs(page));
            return page;
        });

        public Task PopToRootAsync() => MainThread.RunAsync(() =>
        {
            // Removes the pages above the root without raising any event. Xamarin.Forms raises
            // PoppedToRoot for this.
            if (stack.Count > 1) stack.RemoveRange(1, stack.Count - 1);
            OnPropertyChanged(nameof(CurrentPage));
            ConsolePlatform.Current?.MarkDirty();
            return 0;
        });
    }

    /// <summary>An element's Navigation: resolved at each call to the NavigationPage that holds the element.</summary>
    sealed class NavigationProxy : INavigation
    {
        readonly Element owner;
        public NavigationProxy(Element owner) { this.owner = owner; }

        INavigation Target
        {
            get
            {
                for (var e = owner; e != null; e = e.Parent)
                {
                    if (e is NavigationPage n) return n;
                    if (e is MasterDetailPage m && m.Detail is NavigationPage d) return d;
                }
                throw new InvalidOperationException("The page is not inside a NavigationPage.");
            }
        }

        public IReadOnlyList<Page> NavigationStack => Target.NavigationStack;
        public Task PushAsync(Page page) => Target.PushAsync(page);
        public Task<Page> PopAsync() => Target.PopAsync();
        public Task PopToRootAsync() => Target.PopToRootAsync();
    }

    public class Application : Element
    {
        static Application current;
        ResourceDictionary resources;

        public Application() { current = this; }

        public static Application Current { get => current; set => current = value; }
        public Page MainPage { get => Get<Page>(); set => Set(Adopt(value)); }
        public ResourceDictionary Resources { get => resources ?? (resources = new ResourceDictionary()); set => resources = value; }
        internal override IEnumerable<Element> LogicalChildren => new[] { MainPage };

        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }
        internal void SendStart() => OnStart();
        internal void SendSleep() => OnSleep();
    }
}
