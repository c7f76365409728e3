// Stand-in for MvvmCross's property-change base (Cirrious.MvvmCross.ViewModels.MvxNotifyPropertyChanged).
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;

namespace Cirrious.MvvmCross.ViewModels
{
    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var body = property.Body as UnaryExpression;
            var member = (MemberExpression)(body != null ? body.Operand : property.Body);
            RaisePropertyChanged(member.Member.Name);
        }

        /// <summary>
        /// Raised on the main thread when a main-thread dispatcher is registered, otherwise at once.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler == null)
            {
                return;
            }
            var args = new PropertyChangedEventArgs(propertyName);
            IMvxMainThreadDispatcher dispatcher;
            if (Mvx.TryResolve(out dispatcher))
            {
                dispatcher.RequestMainThreadAction(() => handler(this, args));
            }
            else
            {
                handler(this, args);
            }
        }
    }
}
