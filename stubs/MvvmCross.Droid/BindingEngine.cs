// Stand-in for MvvmCross's binding engine on Android: MvxBind descriptions ("Target Path[, Converter=Name][, ConverterParameter=Value][, Mode=TwoWay]; ..."), source paths followed through their property changes, and targets on view properties, view events (commands), spinner selection and the app's own target bindings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Android.Content;
using Android.Database;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.Exceptions;
using Cirrious.CrossCore.UI;
using Cirrious.MvvmCross.Binding.Bindings;
using Cirrious.MvvmCross.Binding.Bindings.Target;
using Cirrious.MvvmCross.Binding.Bindings.Target.Construction;
using Cirrious.MvvmCross.Binding.Droid.Views;

namespace Cirrious.MvvmCross.Binding.Droid.Binders
{
    public class MvxAndroidViewBinderFactory : IMvxAndroidViewBinderFactory
    {
        private readonly MvxTargetBindingFactoryRegistry _targets;
        private readonly IMvxValueConverterLookup _converters;

        public MvxAndroidViewBinderFactory(MvxTargetBindingFactoryRegistry targets, IMvxValueConverterLookup converters)
        {
            _targets = targets;
            _converters = converters;
        }

        public IMvxAndroidViewBinder Create(object source)
        {
            return new MvxAndroidViewBinder(source, _targets, _converters);
        }
    }

    /// <summary>
    /// Makes a binding for each description in a view's MvxBind attribute.
    /// </summary>
    public class MvxAndroidViewBinder : IMvxAndroidViewBinder
    {
        private readonly object _source;
        private readonly MvxTargetBindingFactoryRegistry _targets;
        private readonly IMvxValueConverterLookup _converters;

        public MvxAndroidViewBinder(object source, MvxTargetBindingFactoryRegistry targets, IMvxValueConverterLookup converters)
        {
            _source = source;
            _targets = targets;
            _converters = converters;
            CreatedBindings = new List<KeyValuePair<object, IMvxUpdateableBinding>>();
        }

        public IList<KeyValuePair<object, IMvxUpdateableBinding>> CreatedBindings { get; private set; }

        public void BindView(View view, Context context, IAttributeSet attrs)
        {
            var text = attrs == null ? null : attrs.GetAttributeValue(null, "MvxBind");
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            foreach (var description in MvxBindingDescription.Parse(text))
            {
                IMvxValueConverter converter = null;
                if (description.ConverterName != null)
                {
                    converter = _converters.Find(description.ConverterName);
                    if (converter == null)
                    {
                        throw new MvxException("No value converter named " + description.ConverterName);
                    }
                }
                var target = _targets.Create(view, description.TargetName);
                CreatedBindings.Add(new KeyValuePair<object, IMvxUpdateableBinding>(view, new MvxFullBinding(description, target, converter, _source)));
            }
        }
    }

    public class MvxBindingDescription
    {
        public string TargetName { get; private set; }
        public string SourcePath { get; private set; }
        public string ConverterName { get; private set; }
        public string ConverterParameter { get; private set; }
        public MvxBindingMode Mode { get; private set; }

        public static IEnumerable<MvxBindingDescription> Parse(string text)
        {
            foreach (var part in Split(text, ';').Select(p => p.Trim()).Where(p => p.Length > 0))
            {
                var space = part.IndexOf(' ');
                var pieces = Split(space < 0 ? string.Empty : part.Substring(space + 1), ',');
                var description = new MvxBindingDescription
                {
                    TargetName = space < 0 ? part : part.Substring(0, space),
                    SourcePath = pieces[0].Trim()
                };
                foreach (var piece in pieces.Skip(1))
                {
                    var equals = piece.IndexOf('=');
                    var value = piece.Substring(equals + 1).Trim().Trim('\'', '"');
                    // Only Converter, ConverterParameter and Mode are read. Any other key, such as
                    // FallbackValue, which MvvmCross's binding syntax accepts, is silently ignored
                    // here.
                    switch (piece.Substring(0, equals).Trim())
                    {
                        case "Converter":
                            description.ConverterName = value;
                            break;
                        case "ConverterParameter":
                            description.ConverterParameter = value;
                            break;
                        case "Mode":
                            description.Mode = (MvxBindingMode)Enum.Parse(typeof(MvxBindingMode), value);
                            break;
                    }
                }
                yield return description;
            }
        }

        /// <summary>
        /// Splits at the separator outside quotes.
        /// </summary>
        private static List<string> Split(string text, char separator)
        {
            var parts = new List<string>();
            var start = 0;
            var quote = '\0';
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (quote != '\0')
                {
                    quote = c == quote ? '\0' : quote;
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                }
                else if (c == separator)
                {
                    parts.Add(text.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(text.Substring(start));
            return parts;
        }
    }

    /// <summary>
    /// The app's target bindings first, then a spinner's SelectedItem, then a view property, then
    /// a view event that runs the bound command.
    /// </summary>
    public class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        private readonly List<Tuple<Type, string, Func<object, IMvxTargetBinding>>> _factories = new List<Tuple<Type, string, Func<object, IMvxTargetBinding>>>();

        public void RegisterCustomBindingFactory<TView>(string customName, Func<TView, IMvxTargetBinding> creator) where TView : class
        {
            _factories.Add(Tuple.Create<Type, string, Func<object, IMvxTargetBinding>>(typeof(TView), customName, view => creator((TView)view)));
        }

        public IMvxTargetBinding Create(object view, string name)
        {
            var custom = _factories.FirstOrDefault(f => f.Item2 == name && f.Item1.IsInstanceOfType(view));
            if (custom != null)
            {
                return custom.Item3(view);
            }
            if (view is MvxSpinner && name == "SelectedItem")
            {
                return new MvxSpinnerSelectedItemBinding((MvxSpinner)view);
            }
            var property = MvxSourcePath.FindProperty(view.GetType(), name);
            if (property != null && property.CanWrite)
            {
                return new MvxPropertyTargetBinding(view, property);
            }
            var @event = view.GetType().GetEvent(name);
            if (@event != null)
            {
                return new MvxEventCommandTargetBinding(view, @event);
            }
            // A name with no matching target throws here. MvvmCross instead logs a warning and
            // leaves that binding without a target.
            throw new MvxException("No binding target " + name + " on " + view.GetType().Name);
        }
    }

    /// <summary>
    /// A source path bound to a target: the source's value, converted, goes to the target whenever
    /// the path changes; in two-way mode the user's changes go back to the source.
    /// </summary>
    public class MvxFullBinding : IMvxUpdateableBinding
    {
        private readonly MvxBindingDescription _description;
        private readonly IMvxTargetBinding _target;
        private readonly IMvxValueConverter _converter;
        private readonly MvxBindingMode _mode;
        private MvxSourcePath _source;
        private bool _updatingTarget;

        public MvxFullBinding(MvxBindingDescription description, IMvxTargetBinding target, IMvxValueConverter converter, object dataContext)
        {
            _description = description;
            _target = target;
            _converter = converter;
            _mode = description.Mode == MvxBindingMode.Default ? target.DefaultMode : description.Mode;
            if (_mode == MvxBindingMode.TwoWay || _mode == MvxBindingMode.OneWayToSource)
            {
                target.SubscribeToEvents();
                target.ValueChanged += OnTargetChanged;
            }
            DataContext = dataContext;
        }

        public object DataContext
        {
            set
            {
                if (_source != null)
                {
                    _source.Dispose();
                }
                _source = new MvxSourcePath(value, _description.SourcePath, UpdateTarget);
                UpdateTarget();
            }
        }

        /// <summary>
        /// A path that cannot be followed to its end gives the target null; a converter that fails
        /// gives it null too.
        /// </summary>
        private void UpdateTarget()
        {
            // Only OneWayToSource stops updates. OneTime falls through like OneWay, so the target
            // keeps following every source change, whereas MvvmCross sets a OneTime target only
            // once.
            if (_mode == MvxBindingMode.OneWayToSource)
            {
                return;
            }
            object value;
            if (_source.TryGetValue(out value) && _converter != null)
            {
                try
                {
                    value = _converter.Convert(value, _target.TargetType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
                }
                catch (Exception)
                {
                    value = null;
                }
            }
            _updatingTarget = true;
            try
            {
                _target.SetValue(value);
            }
            finally
            {
                _updatingTarget = false;
            }
        }

        private void OnTargetChanged(object sender, MvxTargetChangedEventArgs e)
        {
            if (_updatingTarget)
            {
                return;
            }
            var value = e.Value;
            if (_converter != null)
            {
                value = _converter.ConvertBack(value, _source.LeafType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
            }
            _source.SetValue(value);
        }

        public void Dispose()
        {
            _source.Dispose();
            _target.ValueChanged -= OnTargetChanged;
            _target.Dispose();
        }
    }

    /// <summary>
    /// A dotted property path from a root object ("." or empty: the root itself), re-followed when
    /// any object along it raises a change of the next property.
    /// </summary>
    internal sealed class MvxSourcePath : IDisposable
    {
        private readonly object _root;
        private readonly string[] _names;
        private readonly Action _changed;
        private readonly List<INotifyPropertyChanged> _subscribed = new List<INotifyPropertyChanged>();

        public MvxSourcePath(object root, string path, Action changed)
        {
            _root = root;
            // Only plain dotted property names are followed. Indexed steps such as Items[0], which
            // MvvmCross paths allow, are not parsed here.
            _names = string.IsNullOrEmpty(path) || path == "." ? new string[0] : path.Split('.');
            _changed = changed;
            Subscribe();
        }

        public Type LeafType
        {
            get
            {
                object parent;
                return Parent(out parent) && _names.Length > 0 ? FindProperty(parent.GetType(), _names.Last()).PropertyType : typeof(object);
            }
        }

        public static PropertyInfo FindProperty(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    return property;
                }
            }
            return null;
        }

        public bool TryGetValue(out object value)
        {
            object parent;
            value = null;
            if (!Parent(out parent))
            {
                return false;
            }
            value = _names.Length == 0 ? parent : FindProperty(parent.GetType(), _names.Last()).GetValue(parent);
            return true;
        }

        public void SetValue(object value)
        {
            object parent;
            if (_names.Length > 0 && Parent(out parent))
            {
                var property = FindProperty(parent.GetType(), _names.Last());
                property.SetValue(parent, MvxPropertyTargetBinding.Coerce(value, property.PropertyType));
            }
        }

        public void Dispose()
        {
            foreach (var source in _subscribed)
            {
                source.PropertyChanged -= OnPropertyChanged;
            }
            _subscribed.Clear();
        }

        /// <summary>
        /// The object holding the path's last property (the root for an empty path), if no object
        /// on the way is null.
        /// </summary>
        private bool Parent(out object parent)
        {
            parent = _root;
            for (var i = 0; i < _names.Length - 1 && parent != null; i++)
            {
                parent = FindProperty(parent.GetType(), _names[i]).GetValue(parent);
            }
            return parent != null;
        }

        private void Subscribe()
        {
            var current = _root;
            for (var i = 0; i < _names.Length && current != null; i++)
            {
                var notifying = current as INotifyPropertyChanged;
                if (notifying != null)
                {
                    notifying.PropertyChanged += OnPropertyChanged;
                    _subscribed.Add(notifying);
                }
                current = FindProperty(current.GetType(), _names[i]).GetValue(current);
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var index = _subscribed.IndexOf((INotifyPropertyChanged)sender);
            if (index >= 0 && (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == _names[index]))
            {
                Dispose();
                Subscribe();
                _changed();
            }
        }
    }

    /// <summary>
    /// A view property; a text box's Text and a check box's Checked report the user's changes.
    /// </summary>
    public class MvxPropertyTargetBinding : IMvxTargetBinding
    {
        private readonly object _view;
        private readonly PropertyInfo _property;

        public MvxPropertyTargetBinding(object view, PropertyInfo property)
        {
            _view = view;
            _property = property;
        }

        public event EventHandler<MvxTargetChangedEventArgs> ValueChanged;

        public Type TargetType
        {
            get { return _property.PropertyType; }
        }

        public MvxBindingMode DefaultMode
        {
            get
            {
                return (_view is EditText && _property.Name == "Text") || (_view is CompoundButton && _property.Name == "Checked")
                    ? MvxBindingMode.TwoWay
                    : MvxBindingMode.OneWay;
            }
        }

        public void SetValue(object value)
        {
            _property.SetValue(_view, Coerce(value, _property.PropertyType));
        }

        public void SubscribeToEvents()
        {
            var text = _view as TextView;
            var check = _view as CompoundButton;
            if (_property.Name == "Checked" && check != null)
            {
                check.CheckedChange += OnChanged;
            }
            else if (_property.Name == "Text" && text != null)
            {
                text.AfterTextChanged += OnChanged;
            }
        }

        public void Dispose()
        {
            var text = _view as TextView;
            var check = _view as CompoundButton;
            if (text != null)
            {
                text.AfterTextChanged -= OnChanged;
            }
            if (check != null)
            {
                check.CheckedChange -= OnChanged;
            }
        }

        /// <summary>
        /// A value made fit for the property: the portable visibility as the view's, anything as
        /// text for a text, text as an enum member, or a plain conversion.
        /// </summary>
        public static object Coerce(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (value is MvxVisibility && type == typeof(ViewStates))
            {
                return (MvxVisibility)value == MvxVisibility.Visible ? ViewStates.Visible : ViewStates.Gone;
            }
            if (type == typeof(string))
            {
                return Convert.ToString(value, CultureInfo.CurrentCulture);
            }
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (underlying.IsEnum)
            {
                return Enum.Parse(underlying, value.ToString());
            }
            return Convert.ChangeType(value, underlying, CultureInfo.CurrentCulture);
        }

        private void OnChanged(object sender, EventArgs e)
        {
            var handler = ValueChanged;
            if (handler != null)
            {
                handler(this, new MvxTargetChangedEventArgs(_property.GetValue(_view)));
            }
        }
    }

    /// <summary>
    /// A view event (Click, ...) that runs the bound command when it can execute.
    /// </summary>
    public class MvxEventCommandTargetBinding : IMvxTargetBinding
    {
        private readonly object _view;
        private readonly EventInfo _event;
        private readonly Delegate _handler;
        private ICommand _command;

        public MvxEventCommandTargetBinding(object view, EventInfo @event)
        {
            _view = view;
            _event = @event;
            _handler = Delegate.CreateDelegate(@event.EventHandlerType, this, "OnEvent");
            @event.AddEventHandler(view, _handler);
        }

        public event EventHandler<MvxTargetChangedEventArgs> ValueChanged;

        public Type TargetType
        {
            get { return typeof(ICommand); }
        }

        public MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }

        public void SetValue(object value)
        {
            _command = value as ICommand;
        }

        public void SubscribeToEvents()
        {
        }

        public void Dispose()
        {
            _event.RemoveEventHandler(_view, _handler);
        }

        private void OnEvent(object sender, EventArgs e)
        {
            if (_command != null && _command.CanExecute(null))
            {
                _command.Execute(null);
            }
        }
    }

    /// <summary>
    /// The spinner's selected item: the source's item is selected, also when the items arrive
    /// after it, and the user's pick goes back to the source.
    /// </summary>
    public class MvxSpinnerSelectedItemBinding : DataSetObserver, IMvxTargetBinding
    {
        private readonly MvxSpinner _spinner;
        private object _value;

        public MvxSpinnerSelectedItemBinding(MvxSpinner spinner)
        {
            _spinner = spinner;
            spinner.Adapter.RegisterDataSetObserver(this);
        }

        public event EventHandler<MvxTargetChangedEventArgs> ValueChanged;

        public Type TargetType
        {
            get { return typeof(object); }
        }

        public MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.TwoWay; }
        }

        public void SetValue(object value)
        {
            _value = value;
            var index = _spinner.ItemsSource == null ? -1 : _spinner.ItemsSource.Cast<object>().ToList().IndexOf(value);
            if (index >= 0)
            {
                _spinner.SetSelection(index);
            }
        }

        public override void OnChanged()
        {
            SetValue(_value);
        }

        public void SubscribeToEvents()
        {
            _spinner.ItemSelected += OnItemSelected;
        }

        public new void Dispose()
        {
            _spinner.ItemSelected -= OnItemSelected;
            _spinner.Adapter.UnregisterDataSetObserver(this);
        }

        private void OnItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            _value = _spinner.MvxAdapter.GetRawItem(e.Position);
            var handler = ValueChanged;
            if (handler != null)
            {
                handler(this, new MvxTargetChangedEventArgs(_value));
            }
        }
    }
}
