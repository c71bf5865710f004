// Stand-in for Xamarin.Forms (not the real library): {Binding} with dotted paths, converters, StringFormat and two-way updates.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
    }

    public sealed class Binding : BindingBase
    {
        public Binding() { }
        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null)
        { Path = path; Mode = mode; Converter = converter; ConverterParameter = converterParameter; StringFormat = stringFormat; }

        public string Path { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }

        internal void Attach(BindableObject target, string property)
        {
            var prop = target.GetType().GetProperty(property) ?? throw new XamlParseException($"No property {property} on {target.GetType().Name} to bind");
            var e = new BindingExpression(this, target, prop);
            target.Bindings.RemoveAll(b => b.Property.Name == property);
            target.Bindings.Add(e);
            e.Apply();
        }
    }

    /// <summary>One binding in force: follows the path from the source, listening to every object along it.</summary>
    sealed class BindingExpression
    {
        readonly Binding binding;
        readonly BindableObject target;
        internal readonly PropertyInfo Property;
        readonly List<(INotifyPropertyChanged obj, PropertyChangedEventHandler handler)> listened = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
        object leaf; PropertyInfo leafProperty;
        bool updating;

        public BindingExpression(Binding binding, BindableObject target, PropertyInfo property)
        {
            this.binding = binding; this.target = target; Property = property;
            if (IsTwoWay) target.PropertyChanged += (s, e) => { if (e.PropertyName == Property.Name) WriteBack(); };
        }

        /// <summary>A binding of BindingContext itself takes its source from the parent.</summary>
        public bool OnBindingContext => Property.Name == nameof(BindableObject.BindingContext);

        bool IsTwoWay
        {
            get
            {
                // Only TwoWay writes back in this stub. OneWayToSource still flows from source to
                // target, and OneTime keeps updating on every change; in Xamarin.Forms,
                // OneWayToSource only updates the source and OneTime does not follow changes.
                if (binding.Mode != BindingMode.Default) return binding.Mode == BindingMode.TwoWay;
                var t = target; var n = Property.Name;
                return (t is InputView && n == "Text") || (t is Switch && n == "IsToggled")
                    || ((t is Picker || t is ListView || t is CollectionView) && (n == "SelectedItem" || n == "SelectedIndex"));
            }
        }

        public void Apply()
        {
            foreach (var (obj, handler) in listened) obj.PropertyChanged -= handler;
            listened.Clear();
            leaf = null; leafProperty = null;
            object source = binding.Source ?? (OnBindingContext ? (target as Element)?.Parent?.BindingContext : target.BindingContext);
            if (source == null) return;
            object value = source;
            var parts = string.IsNullOrWhiteSpace(binding.Path) || binding.Path.Trim() == "." ? new string[0] : binding.Path.Split('.');
            for (int i = 0; i < parts.Length; i++)
            {
                var name = parts[i].Trim();
                if (value is INotifyPropertyChanged npc)
                {
                    PropertyChangedEventHandler h = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name) MainThread.Invoke(Apply);
                    };
                    npc.PropertyChanged += h;
                    listened.Add((npc, h));
                }
                var p = value.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                if (p == null) return;
                if (i == parts.Length - 1) { leaf = value; leafProperty = p; }
                value = p.GetValue(value);
                if (value == null && i < parts.Length - 1) return;
            }
            if (binding.Converter != null)
                value = binding.Converter.Convert(value, Property.PropertyType, binding.ConverterParameter, CultureInfo.CurrentUICulture);
            // This stub applies StringFormat whatever the target type, whereas Xamarin.Forms
            // applies it only when the target property is a string.
            if (binding.StringFormat != null) value = string.Format(binding.StringFormat, value);
            updating = true;
            try { Property.SetValue(target, Coerce(value, Property.PropertyType)); }
            finally { updating = false; }
        }

        void WriteBack()
        {
            if (updating || leaf == null || !leafProperty.CanWrite) return;
            object value = Property.GetValue(target);
            if (binding.Converter != null)
                value = binding.Converter.ConvertBack(value, leafProperty.PropertyType, binding.ConverterParameter, CultureInfo.CurrentUICulture);
            leafProperty.SetValue(leaf, Coerce(value, leafProperty.PropertyType));
        }

        internal static object Coerce(object value, Type type)
        {
            if (value == null) return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            if (value is string s) return XamlLoader.ConvertString(s, type);
            if (type == typeof(string)) return value.ToString();
            return Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }
    }
}
