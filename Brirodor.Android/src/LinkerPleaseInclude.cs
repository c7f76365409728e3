/*
 * Keeps members of Android widgets and .NET binding interfaces from being stripped by the Xamarin
 * linker. Each Include method subscribes to an event, or reads and writes a property, that
 * MvvmCross bindings reach only by reflection, so the linker sees it used. Only these references
 * matter, not what the bodies would do at run time.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Content;
using System.Collections.Specialized;
using Android.Text;
using System.Windows.Input;
using Cirrious.CrossCore.IoC;
using System.ComponentModel;
using Cirrious.CrossCore.Platform;

namespace Brirodor.Android
{
    public class LinkerPleaseInclude
    {
        public void Include(Button button)
        {
            // Keeps the Click event and Text property that button bindings use.
            button.Click += (s, e) => button.Text = button.Text ?? "";
        }

        public void Include(CheckBox checkBox)
        {
            // CheckedChange and Checked cover two-way binding of the checked state; the Switch and
            // CompoundButton methods do the same.
            checkBox.CheckedChange += (sender, args) => checkBox.Checked = !checkBox.Checked;
        }

        public void Include(Switch @switch)
        {
            @switch.CheckedChange += (sender, args) => @switch.Checked = !@switch.Checked;
        }

        public void Include(View view)
        {
            view.Click += (sender, e) => view.ContentDescription = view.ContentDescription ?? "";
        }

        public void Include(TextView text)
        {
            text.TextChanged += (sender, args) => text.Text = text.Text ?? "";
            // Touching Hint keeps both its getter and its setter for hint bindings.
            text.Hint = text.Hint ?? "";
        }

        public void Include(CheckedTextView text)
        {
            text.TextChanged += (sender, args) => text.Text = text.Text ?? "";
            text.Hint = text.Hint ?? "";
        }

        public void Include(CompoundButton cb)
        {
            cb.CheckedChange += (sender, args) => cb.Checked = !cb.Checked;
        }

        public void Include(SeekBar sb)
        {
            // ProgressChanged and Progress support SeekBar value bindings.
            sb.ProgressChanged += (sender, args) => sb.Progress = sb.Progress + 1;
        }

        public void Include(Activity act)
        {
            act.Title = act.Title ?? "";
        }

        public void Include(INotifyCollectionChanged changed)
        {
            // The format call reads every property of the event args, so all their getters are
            // kept for adapters bound to collections.
            changed.CollectionChanged += (s, e) => { var f = string.Format("{0}{1}{2}{3}{4}", e.Action, e.NewItems, e.NewStartingIndex, e.OldItems, e.OldStartingIndex); };
        }

        public void Include(ICommand command)
        {
            // CanExecuteChanged, CanExecute and Execute are the members a command binding calls.
            command.CanExecuteChanged += (s, e) => { if (command.CanExecute(null)) command.Execute(null); };
        }

        public void Include(MvxPropertyInjector injector)
        {
            // Constructing MvxPropertyInjector keeps its parameterless constructor, so it can
            // still be created by type.
            injector = new MvxPropertyInjector();
        }

        private static NotifyCollectionChangedEventHandler collectionChangedHandler;

        private static PropertyChangedEventHandler propertyChangedHandler;

        public void Include(INotifyPropertyChanged changed)
        {
            // Reading PropertyName keeps its getter, which property change bindings need.
            changed.PropertyChanged += delegate(object sender, PropertyChangedEventArgs e)
            {
                var s = e.PropertyName;
            };
        }
    }
}
