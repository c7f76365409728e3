// Stand-in for MvvmCross's Android binding layer: binding contexts that inflate layouts through a factory seeing every view with its attributes, and target bindings.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Bindings;
using Cirrious.MvvmCross.Binding.Bindings.Target;
using Cirrious.MvvmCross.Binding.Droid.Binders;

namespace Cirrious.MvvmCross.Binding.Droid.Binders
{
    /// <summary>
    /// Binds each view of one inflation to the source, from the view's attributes (MvxBind, ...).
    /// </summary>
    public interface IMvxAndroidViewBinder
    {
        void BindView(View view, Context context, IAttributeSet attrs);

        /// <summary>
        /// The bindings made so far, with their target views.
        /// </summary>
        IList<KeyValuePair<object, IMvxUpdateableBinding>> CreatedBindings { get; }
    }

    /// <summary>
    /// Registered by the binding engine; without it layouts inflate unbound.
    /// </summary>
    public interface IMvxAndroidViewBinderFactory
    {
        IMvxAndroidViewBinder Create(object source);
    }
}

namespace Cirrious.MvvmCross.Binding.Droid.BindingContext
{
    public interface IMvxLayoutInflater
    {
        LayoutInflater LayoutInflater { get; }
    }

    public interface IMvxAndroidBindingContext : IMvxBindingContext
    {
        IMvxLayoutInflater LayoutInflater { get; set; }
        View BindingInflate(int resourceId, ViewGroup viewGroup);
        View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot);
    }

    /// <summary>
    /// Hands out the inflater of the moment, e.g. a fragment's once it has one.
    /// </summary>
    internal sealed class MvxLayoutInflaterHolder : IMvxLayoutInflater
    {
        private readonly Func<LayoutInflater> _inflater;

        internal MvxLayoutInflaterHolder(Func<LayoutInflater> inflater)
        {
            _inflater = inflater;
        }

        public LayoutInflater LayoutInflater
        {
            get { return _inflater(); }
        }
    }

    /// <summary>
    /// A view's data context and bindings; it inflates layouts with every view bound to the data
    /// context by the registered IMvxAndroidViewBinderFactory's binder.
    /// </summary>
    public class MvxAndroidBindingContext : MvxBindingContext, IMvxAndroidBindingContext
    {
        private readonly Context _context;

        public MvxAndroidBindingContext(Context context, IMvxLayoutInflater layoutInflater, object dataContext = null)
            : base(dataContext)
        {
            _context = context;
            LayoutInflater = layoutInflater;
        }

        public IMvxLayoutInflater LayoutInflater { get; set; }

        public View BindingInflate(int resourceId, ViewGroup viewGroup)
        {
            return BindingInflate(resourceId, viewGroup, viewGroup != null);
        }

        public virtual View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot)
        {
            var source = LayoutInflater.LayoutInflater;
            var inflater = source.CloneInContext(_context ?? source.Context);
            IMvxAndroidViewBinderFactory binderFactory;
            var binder = Mvx.TryResolve(out binderFactory) ? binderFactory.Create(DataContext) : null;
            inflater.Factory = new MvxBindingLayoutInflaterFactory(inflater, binder);
            var view = inflater.Inflate(resourceId, viewGroup, attachToRoot);
            if (binder != null)
            {
                foreach (var binding in binder.CreatedBindings)
                {
                    RegisterBinding(binding.Key, binding.Value);
                }
            }
            return view;
        }
    }

    /// <summary>
    /// Creates every view of a binding inflation ("Mvx.X" standing for the MvvmCross view X) and
    /// hands it, with its attributes, to the binder.
    /// </summary>
    public class MvxBindingLayoutInflaterFactory : Java.Lang.Object, LayoutInflater.IFactory
    {
        private const string Abbreviation = "Mvx.";
        private const string ViewsNamespace = "Cirrious.MvvmCross.Binding.Droid.Views.";
        private readonly LayoutInflater _inflater;
        private readonly IMvxAndroidViewBinder _binder;

        public MvxBindingLayoutInflaterFactory(LayoutInflater inflater, IMvxAndroidViewBinder binder)
        {
            _inflater = inflater;
            _binder = binder;
        }

        public View OnCreateView(string name, Context context, IAttributeSet attrs)
        {
            var view = name.StartsWith(Abbreviation, StringComparison.Ordinal)
                ? _inflater.CreateView(name.Substring(Abbreviation.Length), ViewsNamespace, attrs)
                : _inflater.CreateView(name, null, attrs);
            if (_binder != null)
            {
                _binder.BindView(view, context, attrs);
            }
            return view;
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        /// <summary>
        /// Inflates the layout bound to the owner's data context.
        /// </summary>
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
        {
            return ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup);
        }
    }
}

namespace Cirrious.MvvmCross.Binding.Droid.Target
{
    /// <summary>
    /// A binding that sets a value on an Android view in its own way; it reports user changes
    /// through FireValueChanged.
    /// </summary>
    public abstract class MvxAndroidTargetBinding : IMvxTargetBinding
    {
        protected MvxAndroidTargetBinding(object target)
        {
            Target = target;
        }

        public event EventHandler<MvxTargetChangedEventArgs> ValueChanged;

        public abstract Type TargetType { get; }

        public virtual MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.TwoWay; }
        }

        protected object Target { get; private set; }

        public void SetValue(object value)
        {
            var target = Target;
            if (target != null)
            {
                SetValueImpl(target, value);
            }
        }

        public virtual void SubscribeToEvents()
        {
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected abstract void SetValueImpl(object target, object value);

        protected virtual void Dispose(bool isDisposing)
        {
        }

        protected void FireValueChanged(object newValue)
        {
            var handler = ValueChanged;
            if (handler != null)
            {
                handler(this, new MvxTargetChangedEventArgs(newValue));
            }
        }
    }
}
