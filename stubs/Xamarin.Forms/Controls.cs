// Stand-in for Xamarin.Forms (not the real library): layouts, controls, lists and templates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public abstract class Layout : View
    {
        public Thickness Padding { get; set; }
        public bool IsClippedToBounds { get; set; }
    }

    [ContentProperty("Children")]
    public abstract class Layout<T> : Layout where T : View
    {
        protected Layout() { Children = new ElementCollection<T>(this); }
        public IList<T> Children { get; }
        internal override IEnumerable<Element> LogicalChildren => base.LogicalChildren.Concat(Children);
    }

    public enum StackOrientation { Vertical, Horizontal }

    public class StackLayout : Layout<View>
    {
        public StackOrientation Orientation { get; set; }
        public double Spacing { get; set; } = 6;
    }

    public class RowDefinition { public GridLength Height { get; set; } = GridLength.Star; }
    public class ColumnDefinition { public GridLength Width { get; set; } = GridLength.Star; }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1);
        public IList<RowDefinition> RowDefinitions { get; set; } = new List<RowDefinition>();
        public IList<ColumnDefinition> ColumnDefinitions { get; set; } = new List<ColumnDefinition>();
        public double RowSpacing { get; set; } = 6;
        public double ColumnSpacing { get; set; } = 6;
        public static void SetRow(BindableObject b, int value) => b.SetValue(RowProperty, value);
        public static int GetRow(BindableObject b) => (int)b.GetValue(RowProperty);
        public static void SetColumn(BindableObject b, int value) => b.SetValue(ColumnProperty, value);
        public static int GetColumn(BindableObject b) => (int)b.GetValue(ColumnProperty);
        public static void SetRowSpan(BindableObject b, int value) => b.SetValue(RowSpanProperty, value);
        public static void SetColumnSpan(BindableObject b, int value) => b.SetValue(ColumnSpanProperty, value);
    }

    public static class CompressedLayout
    {
        /// <summary>
        /// Does nothing in this stub, so the value is lost. Xamarin.Forms stores it in the attached
        /// IsHeadless property, which GetIsHeadless reads back.
        /// </summary>
        public static void SetIsHeadless(BindableObject b, bool value) { }
    }

    [ContentProperty("Content")]
    public class ContentView : Layout
    {
        public View Content { get => Get<View>(); set => Set(Adopt(value)); }
        internal override IEnumerable<Element> LogicalChildren => base.LogicalChildren.Append(Content);
    }

    public class Frame : ContentView
    {
        public float CornerRadius { get; set; }
        public bool HasShadow { get; set; }
        public Color BorderColor { get; set; }
    }

    public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }
    public enum TextAlignment { Start, Center, End }
    public enum LineBreakMode { NoWrap, WordWrap, CharacterWrap, HeadTruncation, TailTruncation, MiddleTruncation }
    public enum NamedSize { Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption }
    public enum EditorAutoSizeOption { Disabled, TextChanges }
    public enum Aspect { AspectFit, AspectFill, Fill }
    public enum SeparatorVisibility { Default, None }
    public enum SelectionMode { None, Single, Multiple }

    public class Label : View
    {
        public string Text { get => Get<string>(); set => Set(value); }
        public Color TextColor { get => Get(Color.Default); set => Set(value); }
        public double FontSize { get; set; } = 14;
        public FontAttributes FontAttributes { get; set; }
        public TextAlignment HorizontalTextAlignment { get; set; }
        public TextAlignment VerticalTextAlignment { get; set; }
        public LineBreakMode LineBreakMode { get; set; } = LineBreakMode.WordWrap;
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue) { OldTextValue = oldTextValue; NewTextValue = newTextValue; }
        public string OldTextValue { get; }
        public string NewTextValue { get; }
    }

    public abstract class InputView : View
    {
        public string Text
        {
            get => Get<string>();
            set
            {
                var old = Text;
                if (value != null && value.Length > MaxLength) value = value.Substring(0, MaxLength);
                if (Set(value) && old != value) TextChanged?.Invoke(this, new TextChangedEventArgs(old, value));
            }
        }
        public string Placeholder { get => Get<string>(); set => Set(value); }
        public Color PlaceholderColor { get; set; }
        public Color TextColor { get; set; }
        public Keyboard Keyboard { get; set; } = Keyboard.Default;
        public int MaxLength { get; set; } = int.MaxValue;
        public event EventHandler<TextChangedEventArgs> TextChanged;
    }

    public class Entry : InputView
    {
        public bool IsPassword { get; set; }
        public event EventHandler Completed;
    }

    public class Editor : InputView
    {
        public EditorAutoSizeOption AutoSize { get; set; }
    }

    public class Button : View
    {
        public string Text { get => Get<string>(); set => Set(value); }
        public ICommand Command { get => Get<ICommand>(); set => Set(value); }
        public object CommandParameter { get => Get<object>(); set => Set(value); }
        public Color TextColor { get; set; }
        public event EventHandler Clicked;
        /// <summary>
        /// This stub raises Clicked first and then runs Command, and it never looks at IsEnabled.
        /// Xamarin.Forms ignores a click on a disabled button, and it runs the command before it
        /// raises Clicked.
        /// </summary>
        internal void SendClicked()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
            if (Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
        }
    }

    public class ToggledEventArgs : EventArgs
    {
        public ToggledEventArgs(bool value) { Value = value; }
        public bool Value { get; }
    }

    public class Switch : View
    {
        public bool IsToggled { get => Get<bool>(); set { var old = IsToggled; if (Set(value) && old != value) Toggled?.Invoke(this, new ToggledEventArgs(value)); } }
        public Color OnColor { get; set; }
        public event EventHandler<ToggledEventArgs> Toggled;
    }

    public class Picker : View
    {
        public string Title { get => Get<string>(); set => Set(value); }
        public IList ItemsSource { get => Get<IList>(); set => Set(value); }
        public object SelectedItem
        {
            get => Get<object>();
            set { var old = SelectedItem; if (Set(value) && !Equals(old, value)) SelectedIndexChanged?.Invoke(this, EventArgs.Empty); }
        }
        public int SelectedIndex
        {
            // The index is worked out from SelectedItem with IndexOf. For items ["a","b","a"]
            // after SelectedIndex = 2, this gives 0. Xamarin.Forms keeps SelectedIndex as its own
            // property and would still give 2.
            get => ItemsSource == null || SelectedItem == null ? -1 : ItemsSource.IndexOf(SelectedItem);
            set => SelectedItem = ItemsSource != null && value >= 0 && value < ItemsSource.Count ? ItemsSource[value] : null;
        }
        public Color TextColor { get; set; }
        public event EventHandler SelectedIndexChanged;
    }

    public class Image : View
    {
        public ImageSource Source { get => Get<ImageSource>(); set => Set(value); }
        public Aspect Aspect { get; set; }
    }

    public class BoxView : View
    {
        public Color Color { get; set; }
    }

    public class ActivityIndicator : View
    {
        public bool IsRunning { get => Get<bool>(); set => Set(value); }
        public Color Color { get; set; }
    }

    /// <summary>Creates the content of a list item. Inline in XAML, with a type, or with a factory.</summary>
    public class DataTemplate
    {
        readonly Func<object> factory;
        /// <summary>
        /// With this constructor, CreateContent returns null in this stub. Xamarin.Forms throws
        /// InvalidOperationException when a template has nothing to load.
        /// </summary>
        public DataTemplate() { }
        public DataTemplate(Type type) { factory = () => Activator.CreateInstance(type); }
        public DataTemplate(Func<object> loadTemplate) { factory = loadTemplate; }
        public object CreateContent() => factory?.Invoke();
    }

    public abstract class DataTemplateSelector : DataTemplate
    {
        public DataTemplate SelectTemplate(object item, BindableObject container)
        {
            var t = OnSelectTemplate(item, container);
            while (t is DataTemplateSelector s) t = s.OnSelectTemplate(item, container);
            return t;
        }
        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }

    public class Cell : Element { }

    [ContentProperty("View")]
    public class ViewCell : Cell
    {
        public View View { get => Get<View>(); set => Set(Adopt(value)); }
        internal override IEnumerable<Element> LogicalChildren => new[] { View };
    }

    /// <summary>What ListView and CollectionView share: items realised through the template, one view per item.</summary>
    public abstract class ItemsView : View
    {
        List<(object item, View view)> realized;
        INotifyCollectionChanged observed;

        public IEnumerable ItemsSource
        {
            get => Get<IEnumerable>();
            set
            {
                if (!Set(value)) return;
                if (observed != null) observed.CollectionChanged -= OnCollectionChanged;
                observed = value as INotifyCollectionChanged;
                if (observed != null) observed.CollectionChanged += OnCollectionChanged;
                realized = null;
            }
        }

        public DataTemplate ItemTemplate { get => Get<DataTemplate>(); set { if (Set(value)) realized = null; } }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            => MainThread.Post(() => { realized = null; Platform.Console.ConsolePlatform.Current?.MarkDirty(); });

        internal IReadOnlyList<(object item, View view)> Items
        {
            get
            {
                if (realized != null) return realized;
                realized = new List<(object, View)>();
                foreach (var item in ItemsSource?.Cast<object>().ToList() ?? new List<object>())
                {
                    var template = ItemTemplate is DataTemplateSelector s ? s.SelectTemplate(item, this) : ItemTemplate;
                    var content = template?.CreateContent();
                    View view;
                    if (content is ViewCell cell) { cell.BindingContext = item; cell.Parent = this; view = cell.View; }
                    else
                    {
                        view = content as View ?? new Label { Text = item?.ToString() };
                        view.BindingContext = item;
                        view.Parent = this;
                    }
                    realized.Add((item, view));
                }
                return realized;
            }
        }

        internal override IEnumerable<Element> LogicalChildren
            => base.LogicalChildren.Concat(realized?.Select(r => (Element)r.view.Parent == this ? r.view : r.view.Parent) ?? Enumerable.Empty<Element>());

        internal abstract void Select(object item, int index);
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object group, object item, int itemIndex) { Group = group; Item = item; ItemIndex = itemIndex; }
        public object Group { get; }
        public object Item { get; }
        public int ItemIndex { get; }
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex) { SelectedItem = selectedItem; SelectedItemIndex = selectedItemIndex; }
        public object SelectedItem { get; }
        public int SelectedItemIndex { get; }
    }

    public class ListView : ItemsView
    {
        public object Header { get => Get<object>(); set => Set(value is Element e ? Adopt(e) : value); }
        public object SelectedItem
        {
            get => Get<object>();
            // The event always carries index -1 in this stub. In Xamarin.Forms it carries the
            // item's position in the list.
            set { var old = SelectedItem; if (Set(value) && !Equals(old, value)) ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(value, -1)); }
        }
        public SeparatorVisibility SeparatorVisibility { get; set; }
        public bool HasUnevenRows { get; set; }
        public int RowHeight { get; set; } = -1;
        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        internal override IEnumerable<Element> LogicalChildren => Header is Element h ? base.LogicalChildren.Append(h) : base.LogicalChildren;

        internal override void Select(object item, int index)
        {
            SelectedItem = item;
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item, index));
        }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IReadOnlyList<object> previousSelection, IReadOnlyList<object> currentSelection)
        { PreviousSelection = previousSelection; CurrentSelection = currentSelection; }
        public IReadOnlyList<object> PreviousSelection { get; }
        public IReadOnlyList<object> CurrentSelection { get; }
    }

    public class CollectionView : ItemsView
    {
        public object EmptyView { get => Get<object>(); set => Set(value is Element e ? Adopt(e) : value); }
        public SelectionMode SelectionMode { get; set; }
        public ICommand SelectionChangedCommand { get; set; }
        public object SelectedItem
        {
            get => Get<object>();
            set
            {
                var old = SelectedItem;
                if (!Set(value) || Equals(old, value)) return;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(old == null ? new object[0] : new[] { old }, value == null ? new object[0] : new[] { value }));
                // This stub runs the command with null and does not check CanExecute.
                // Xamarin.Forms passes SelectionChangedCommandParameter and runs the command only
                // if CanExecute allows it.
                SelectionChangedCommand?.Execute(null);
            }
        }
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        internal override IEnumerable<Element> LogicalChildren => EmptyView is Element v ? base.LogicalChildren.Append(v) : base.LogicalChildren;
        internal override void Select(object item, int index) => SelectedItem = item;
    }
}
