// Stand-in for MvvmCross's Android views: MvxActivity, MvxFragmentActivity, MvxFragment and MvxDialogFragment with their view models and binding contexts.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;

namespace Cirrious.CrossCore.Droid.Platform
{
    /// <summary>
    /// The activity on top, for services that show dialogs; the platform's setup supplies it.
    /// </summary>
    public interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }
}

namespace Cirrious.MvvmCross.Droid.Views
{
    /// <summary>
    /// Makes the view model an activity shows from the intent that started it; the platform's
    /// setup registers it.
    /// </summary>
    public interface IMvxAndroidViewModelLoader
    {
        IMvxViewModel Load(Intent intent, Type viewModelTypeHint);
    }

    internal static class MvxViewModelLoading
    {
        /// <summary>
        /// An activity created without a view model gets one from the registered loader, typed
        /// after its MvxActivity&lt;TViewModel&gt; base, if any.
        /// </summary>
        internal static void EnsureViewModel(IMvxView view, Intent intent)
        {
            IMvxAndroidViewModelLoader loader;
            if (view.ViewModel != null || intent == null || !Mvx.TryResolve(out loader))
            {
                return;
            }
            Type hint = null;
            for (var type = view.GetType(); type != null && hint == null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(MvxActivity<>))
                {
                    hint = type.GetGenericArguments()[0];
                }
            }
            view.ViewModel = loader.Load(intent, hint);
        }
    }

    /// <summary>
    /// An activity whose layout is bound to its view model (the data context).
    /// </summary>
    public class MvxActivity : Activity, IMvxView, IMvxBindingContextOwner
    {
        protected MvxActivity()
        {
            BindingContext = new MvxAndroidBindingContext(this, new MvxLayoutInflaterHolder(() => LayoutInflater));
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get { return BindingContext.DataContext; }
            set { BindingContext.DataContext = value; }
        }

        public IMvxViewModel ViewModel
        {
            get { return DataContext as IMvxViewModel; }
            set { DataContext = value; }
        }

        public override void SetContentView(int layoutResID)
        {
            SetContentView(this.BindingInflate(layoutResID, null));
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            MvxViewModelLoading.EnsureViewModel(this, Intent);
        }

        protected override void OnResume()
        {
            base.OnResume();
            MvxAndroidCurrentTopActivity.Instance.Resumed(this);
        }

        protected override void OnDestroy()
        {
            MvxAndroidCurrentTopActivity.Instance.Destroyed(this);
            BindingContext.ClearAllBindings();
            base.OnDestroy();
        }
    }

    public class MvxActivity<TViewModel> : MvxActivity where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }
}

namespace Cirrious.MvvmCross.Droid.Fragging
{
    /// <summary>
    /// MvxActivity for an activity that hosts Support v4 fragments too.
    /// </summary>
    public class MvxFragmentActivity : FragmentActivity, IMvxView, IMvxBindingContextOwner
    {
        protected MvxFragmentActivity()
        {
            BindingContext = new MvxAndroidBindingContext(this, new MvxLayoutInflaterHolder(() => LayoutInflater));
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get { return BindingContext.DataContext; }
            set { BindingContext.DataContext = value; }
        }

        public IMvxViewModel ViewModel
        {
            get { return DataContext as IMvxViewModel; }
            set { DataContext = value; }
        }

        public override void SetContentView(int layoutResID)
        {
            SetContentView(this.BindingInflate(layoutResID, null));
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            MvxViewModelLoading.EnsureViewModel(this, Intent);
        }

        protected override void OnResume()
        {
            base.OnResume();
            MvxAndroidCurrentTopActivity.Instance.Resumed(this);
        }

        protected override void OnDestroy()
        {
            MvxAndroidCurrentTopActivity.Instance.Destroyed(this);
            BindingContext.ClearAllBindings();
            base.OnDestroy();
        }
    }
}

namespace Cirrious.MvvmCross.Droid.Fragging.Fragments
{
    public class MvxSimpleLayoutInflater : IMvxLayoutInflater
    {
        public MvxSimpleLayoutInflater(LayoutInflater layoutInflater)
        {
            LayoutInflater = layoutInflater;
        }

        public LayoutInflater LayoutInflater { get; private set; }
    }
}

namespace Cirrious.MvvmCross.Droid.FullFragging.Fragments
{
    using Fragment = global::Android.App.Fragment;

    /// <summary>
    /// A native fragment whose layouts (BindingInflate) are bound to its view model, which is set
    /// before it is added.
    /// </summary>
    public class MvxFragment : Fragment, IMvxView, IMvxBindingContextOwner
    {
        private LayoutInflater _inflater;

        public MvxFragment()
        {
            BindingContext = new MvxAndroidBindingContext(null, new MvxLayoutInflaterHolder(() => _inflater ?? LayoutInflater.From(Activity)));
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get { return BindingContext.DataContext; }
            set { BindingContext.DataContext = value; }
        }

        public IMvxViewModel ViewModel
        {
            get { return DataContext as IMvxViewModel; }
            set { DataContext = value; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _inflater = inflater;
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnDestroyView()
        {
            BindingContext.ClearAllBindings();
            base.OnDestroyView();
        }
    }

    public class MvxFragment<TViewModel> : MvxFragment where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }

    /// <summary>
    /// A dialog fragment whose layouts (BindingInflate) are bound to its view model.
    /// </summary>
    public class MvxDialogFragment : DialogFragment, IMvxView, IMvxBindingContextOwner
    {
        public MvxDialogFragment()
        {
            EnsureBindingContextSet(null);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get { return BindingContext.DataContext; }
            set { BindingContext.DataContext = value; }
        }

        public IMvxViewModel ViewModel
        {
            get { return DataContext as IMvxViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Gives the fragment a binding context, inflating with its activity's inflater, unless it
        /// has one.
        /// </summary>
        public void EnsureBindingContextSet(Bundle savedInstanceState)
        {
            if (BindingContext == null)
            {
                BindingContext = new MvxAndroidBindingContext(null, new MvxLayoutInflaterHolder(() => LayoutInflater.From(Activity)));
            }
        }
    }
}
