// Stand-in for Android's fragments, native (Android.App) and Support v4: their managers and transactions run the fragment lifecycle on the main thread.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// What a fragment manager needs of a fragment of either kind.
    /// </summary>
    internal interface IFragment
    {
        int ContainerId { get; }
        string Tag { get; }
        View View { get; }
        void Attach(Activity activity, Java.Lang.Object manager, int containerId, string tag);
        View PerformCreateView(LayoutInflater inflater, ViewGroup container);
        void PerformStart();
        void PerformDestroy();
    }

    /// <summary>
    /// The fragments one manager has added, and its committed transactions, which run on the main
    /// thread after the current message (or at once through ExecutePendingTransactions). A
    /// fragment's child manager finds its containers in that fragment's view.
    /// </summary>
    internal sealed class FragmentHost
    {
        private readonly Activity _activity;
        private readonly Java.Lang.Object _manager;
        private readonly Func<View> _parentView;
        private readonly List<IFragment> _added = new List<IFragment>();
        private readonly Queue<List<Action>> _pending = new Queue<List<Action>>();
        private int _commits;
        private bool _executing;

        internal FragmentHost(Activity activity, Java.Lang.Object manager, Func<View> parentView = null)
        {
            _activity = activity;
            _manager = manager;
            _parentView = parentView;
            if (parentView == null)
            {
                activity.FragmentHosts.Add(this);
            }
        }

        internal IFragment FindById(int id)
        {
            return _added.LastOrDefault(f => f.ContainerId == id);
        }

        internal IFragment FindByTag(string tag)
        {
            // A null tag matches any fragment added without a tag in this stub, unlike Android,
            // whose findFragmentByTag returns null when the tag is null.
            return _added.LastOrDefault(f => f.Tag == tag);
        }

        internal Action AddOp(IFragment fragment, int containerId, string tag)
        {
            return () => AddNow(fragment, containerId, tag);
        }

        internal Action ReplaceOp(IFragment fragment, int containerId, string tag)
        {
            return () =>
            {
                foreach (var old in _added.Where(f => f.ContainerId == containerId).ToList())
                {
                    RemoveNow(old);
                }
                AddNow(fragment, containerId, tag);
            };
        }

        internal Action RemoveOp(IFragment fragment)
        {
            return () => RemoveNow(fragment);
        }

        /// <summary>
        /// Committing the same transaction twice queues its operations twice here, unlike Android,
        /// which throws IllegalStateException on a second commit. The returned number also differs:
        /// this counts commits from 1, while Android returns a negative value unless the
        /// transaction was added to the back stack.
        /// </summary>
        internal int Commit(List<Action> ops)
        {
            lock (_pending)
            {
                _pending.Enqueue(ops);
            }
            Looper.PostToMain(() => ExecutePending());
            return ++_commits;
        }

        /// <summary>
        /// Runs every pending transaction, including those committed while running them.
        /// </summary>
        internal bool ExecutePending()
        {
            // A nested call returns false in this stub, unlike Android, which throws
            // IllegalStateException on recursive entry to executePendingTransactions.
            if (_executing)
            {
                return false;
            }
            var any = false;
            _executing = true;
            try
            {
                while (true)
                {
                    List<Action> ops;
                    lock (_pending)
                    {
                        if (_pending.Count == 0)
                        {
                            return any;
                        }
                        ops = _pending.Dequeue();
                    }
                    any = true;
                    ops.ForEach(op => op());
                }
            }
            finally
            {
                _executing = false;
            }
        }

        internal void DestroyAll()
        {
            foreach (var fragment in _added.ToList())
            {
                RemoveNow(fragment);
            }
        }

        private void AddNow(IFragment fragment, int containerId, string tag)
        {
            ViewGroup container = null;
            if (containerId != 0)
            {
                container = (_parentView == null ? _activity.FindViewById(containerId) : _parentView().FindViewById(containerId)) as ViewGroup;
                if (container == null)
                {
                    throw new ArgumentException("No view found for id 0x" + containerId.ToString("x") + " for fragment " + fragment);
                }
            }
            _added.Add(fragment);
            fragment.Attach(_activity, _manager, containerId, tag);
            var view = fragment.PerformCreateView(LayoutInflater.From(_activity), container);
            if (view != null && container != null)
            {
                container.AddView(view);
            }
            fragment.PerformStart();
        }

        private void RemoveNow(IFragment fragment)
        {
            if (!_added.Remove(fragment))
            {
                return;
            }
            var view = fragment.View;
            fragment.PerformDestroy();
            var parent = view == null ? null : view.Parent as ViewGroup;
            if (parent != null)
            {
                parent.RemoveView(view);
            }
        }
    }

    public class Fragment : Java.Lang.Object, IFragment
    {
        public Activity Activity { get; private set; }
        public FragmentManager FragmentManager { get; private set; }
        public View View { get; private set; }
        public string Tag { get; private set; }
        public int Id { get; private set; }

        public bool IsAdded
        {
            get { return Activity != null; }
        }

        int IFragment.ContainerId
        {
            get { return Id; }
        }

        public virtual void OnAttach(Activity activity) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }

        void IFragment.Attach(Activity activity, Java.Lang.Object manager, int containerId, string tag)
        {
            Activity = activity;
            FragmentManager = (FragmentManager)manager;
            Id = containerId;
            Tag = tag;
            OnAttach(activity);
        }

        View IFragment.PerformCreateView(LayoutInflater inflater, ViewGroup container)
        {
            return PerformCreateView(inflater, container);
        }

        void IFragment.PerformStart()
        {
            PerformStart();
        }

        void IFragment.PerformDestroy()
        {
            PerformDestroy();
        }

        internal virtual View PerformCreateView(LayoutInflater inflater, ViewGroup container)
        {
            // Every lifecycle callback gets a null Bundle because this stub saves and restores no
            // state, unlike Android, which passes the saved state when a fragment is recreated.
            OnCreate(null);
            View = OnCreateView(inflater, container, null);
            return View;
        }

        internal virtual void PerformStart()
        {
            if (View != null)
            {
                OnViewCreated(View, null);
            }
            OnActivityCreated(null);
            OnStart();
            OnResume();
        }

        internal virtual void PerformDestroy()
        {
            OnPause();
            OnStop();
            if (View != null)
            {
                OnDestroyView();
            }
            OnDestroy();
            OnDetach();
            View = null;
            Activity = null;
            FragmentManager = null;
        }
    }

    /// <summary>
    /// Shows the dialog OnCreateDialog makes while the fragment is added; dismissing either one
    /// ends both.
    /// </summary>
    public class DialogFragment : Fragment
    {
        private bool _dismissed;

        public DialogFragment()
        {
            Cancelable = true;
        }

        public Dialog Dialog { get; private set; }
        public bool Cancelable { get; set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new Dialog(Activity);
        }

        public void Show(FragmentManager manager, string tag)
        {
            _dismissed = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public void Dismiss()
        {
            if (_dismissed)
            {
                return;
            }
            _dismissed = true;
            if (Dialog != null)
            {
                Dialog.Dismiss();
            }
            if (FragmentManager != null)
            {
                FragmentManager.BeginTransaction().Remove(this).Commit();
            }
        }

        internal override View PerformCreateView(LayoutInflater inflater, ViewGroup container)
        {
            var view = base.PerformCreateView(inflater, null);
            Dialog = OnCreateDialog(null);
            Dialog.SetCancelable(Cancelable);
            if (view != null)
            {
                Dialog.SetContentView(view);
            }
            Dialog.DismissEvent += (sender, args) => Dismiss();
            return null;
        }

        internal override void PerformStart()
        {
            Dialog.Show();
            base.PerformStart();
        }

        internal override void PerformDestroy()
        {
            base.PerformDestroy();
            Dialog.Dismiss();
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentHost _host;

        internal FragmentManager(Activity activity)
        {
            _host = new FragmentHost(activity, this);
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(_host);
        }

        public Fragment FindFragmentById(int id)
        {
            return (Fragment)_host.FindById(id);
        }

        public Fragment FindFragmentByTag(string tag)
        {
            return (Fragment)_host.FindByTag(tag);
        }

        public bool ExecutePendingTransactions()
        {
            return _host.ExecutePending();
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentHost _host;
        private readonly List<Action> _ops = new List<Action>();

        internal FragmentTransaction(FragmentHost host)
        {
            _host = host;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) { return Add(containerViewId, fragment, null); }
        public FragmentTransaction Add(Fragment fragment, string tag) { return Add(0, fragment, tag); }
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { return With(_host.AddOp(fragment, containerViewId, tag)); }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) { return Replace(containerViewId, fragment, null); }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) { return With(_host.ReplaceOp(fragment, containerViewId, tag)); }
        public FragmentTransaction Remove(Fragment fragment) { return With(_host.RemoveOp(fragment)); }

        public int Commit()
        {
            return _host.Commit(_ops);
        }

        private FragmentTransaction With(Action op)
        {
            _ops.Add(op);
            return this;
        }
    }
}

namespace Android.Support.V4.App
{
    using View = global::Android.Views.View;

    /// <summary>
    /// An activity that also hosts Support v4 fragments.
    /// </summary>
    public class FragmentActivity : Activity
    {
        private FragmentManager _supportFragmentManager;

        public FragmentManager SupportFragmentManager
        {
            get { return _supportFragmentManager ?? (_supportFragmentManager = new FragmentManager(this)); }
        }
    }

    public class Fragment : Java.Lang.Object, IFragment
    {
        private FragmentManager _childFragmentManager;

        public FragmentActivity Activity { get; private set; }
        public FragmentManager FragmentManager { get; private set; }
        public View View { get; private set; }
        public string Tag { get; private set; }
        public int Id { get; private set; }

        /// <summary>
        /// Places fragments inside this fragment's view; they are destroyed with it.
        /// </summary>
        public FragmentManager ChildFragmentManager
        {
            get { return _childFragmentManager ?? (_childFragmentManager = new FragmentManager(Activity, () => View)); }
        }

        public bool IsAdded
        {
            get { return Activity != null; }
        }

        int IFragment.ContainerId
        {
            get { return Id; }
        }

        public virtual void OnAttach(global::Android.App.Activity activity) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }

        void IFragment.Attach(global::Android.App.Activity activity, Java.Lang.Object manager, int containerId, string tag)
        {
            Activity = (FragmentActivity)activity;
            FragmentManager = (FragmentManager)manager;
            Id = containerId;
            Tag = tag;
            OnAttach(activity);
        }

        View IFragment.PerformCreateView(LayoutInflater inflater, ViewGroup container)
        {
            // As in the native fragment, OnCreate and OnCreateView always get a null Bundle here,
            // even where Android would pass restored state.
            OnCreate(null);
            View = OnCreateView(inflater, container, null);
            return View;
        }

        void IFragment.PerformStart()
        {
            if (View != null)
            {
                OnViewCreated(View, null);
            }
            OnActivityCreated(null);
            OnStart();
            OnResume();
        }

        void IFragment.PerformDestroy()
        {
            if (_childFragmentManager != null)
            {
                _childFragmentManager.DestroyAll();
                _childFragmentManager = null;
            }
            OnPause();
            OnStop();
            if (View != null)
            {
                OnDestroyView();
            }
            OnDestroy();
            OnDetach();
            View = null;
            Activity = null;
            FragmentManager = null;
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentHost _host;

        internal FragmentManager(FragmentActivity activity, Func<View> parentView = null)
        {
            _host = new FragmentHost(activity, this, parentView);
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(_host);
        }

        public Fragment FindFragmentById(int id)
        {
            return (Fragment)_host.FindById(id);
        }

        public Fragment FindFragmentByTag(string tag)
        {
            return (Fragment)_host.FindByTag(tag);
        }

        public bool ExecutePendingTransactions()
        {
            return _host.ExecutePending();
        }

        internal void DestroyAll()
        {
            _host.DestroyAll();
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentHost _host;
        private readonly List<Action> _ops = new List<Action>();

        internal FragmentTransaction(FragmentHost host)
        {
            _host = host;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) { return Add(containerViewId, fragment, null); }
        public FragmentTransaction Add(Fragment fragment, string tag) { return Add(0, fragment, tag); }
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { return With(_host.AddOp(fragment, containerViewId, tag)); }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) { return Replace(containerViewId, fragment, null); }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) { return With(_host.ReplaceOp(fragment, containerViewId, tag)); }
        public FragmentTransaction Remove(Fragment fragment) { return With(_host.RemoveOp(fragment)); }

        public int Commit()
        {
            return _host.Commit(_ops);
        }

        private FragmentTransaction With(Action op)
        {
            _ops.Add(op);
            return this;
        }
    }
}
