// Stand-in for MvvmCross's view models, navigation requests and application start (Cirrious.MvvmCross.ViewModels).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.IoC;

namespace Cirrious.MvvmCross.ViewModels
{
    public interface IMvxViewModel
    {
    }

    /// <summary>
    /// A navigation request: the view model type and the navigation values by name, as strings.
    /// </summary>
    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, IDictionary<string, string> parameterValues)
        {
            ViewModelType = viewModelType;
            ParameterValues = parameterValues;
        }

        public Type ViewModelType { get; private set; }
        public IDictionary<string, string> ParameterValues { get; private set; }
    }

    /// <summary>
    /// The platform's navigation: shows the view of a requested view model and closes a view model's view.
    /// </summary>
    public interface IMvxViewDispatcher : IMvxMainThreadDispatcher
    {
        bool ShowViewModel(MvxViewModelRequest request);
        bool Close(IMvxViewModel viewModel);
    }

    public abstract class MvxNavigatingObject : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// The values object's public properties travel by name, as invariant strings.
        /// </summary>
        protected bool ShowViewModel<TViewModel>(object parameterValuesObject = null) where TViewModel : IMvxViewModel
        {
            var values = parameterValuesObject == null
                ? new Dictionary<string, string>()
                : parameterValuesObject.GetType().GetProperties()
                    .ToDictionary(p => p.Name, p => Convert.ToString(p.GetValue(parameterValuesObject), CultureInfo.InvariantCulture));
            return Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(typeof(TViewModel), values));
        }

        protected bool Close(IMvxViewModel viewModel)
        {
            return Mvx.Resolve<IMvxViewDispatcher>().Close(viewModel);
        }
    }

    public abstract class MvxViewModel : MvxNavigatingObject, IMvxViewModel
    {
        protected void InvokeOnMainThread(Action action)
        {
            Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(action);
        }
    }

    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request);
    }

    /// <summary>
    /// Builds the view model through IoC, then calls its public Init with the request's values
    /// matched to the parameters by name and converted to their types.
    /// </summary>
    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request)
        {
            var viewModel = (IMvxViewModel)Mvx.IocConstruct(request.ViewModelType);
            var init = request.ViewModelType.GetMethod("Init", BindingFlags.Public | BindingFlags.Instance);
            if (init != null)
            {
                init.Invoke(viewModel, init.GetParameters().Select(p => ValueFor(p, request.ParameterValues)).ToArray());
            }
            return viewModel;
        }

        private static object ValueFor(ParameterInfo parameter, IDictionary<string, string> values)
        {
            string text;
            var type = parameter.ParameterType;
            if (values == null || !values.TryGetValue(parameter.Name, out text) || text == null)
            {
                return parameter.HasDefaultValue ? parameter.DefaultValue : (type.IsValueType ? Activator.CreateInstance(type) : null);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            return Convert.ChangeType(text, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }
    }

    public interface IMvxApplication
    {
        void Initialize();
    }

    public interface IMvxAppStart
    {
        void Start(object hint = null);
    }

    public class MvxAppStart<TViewModel> : MvxNavigatingObject, IMvxAppStart where TViewModel : IMvxViewModel
    {
        public void Start(object hint = null)
        {
            ShowViewModel<TViewModel>();
        }
    }

    public abstract class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }

        protected IEnumerable<Type> CreatableTypes()
        {
            return GetType().GetTypeInfo().Assembly.CreatableTypes();
        }

        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
        {
            Mvx.RegisterSingleton<IMvxAppStart>(new MvxAppStart<TViewModel>());
        }
    }
}

namespace Cirrious.MvvmCross.Views
{
    /// <summary>
    /// A view shown for a view model.
    /// </summary>
    public interface IMvxView
    {
        Cirrious.MvvmCross.ViewModels.IMvxViewModel ViewModel { get; set; }
    }
}
