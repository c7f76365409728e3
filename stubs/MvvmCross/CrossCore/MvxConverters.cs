// Stand-in for MvvmCross's value converters and their registry (Cirrious.CrossCore.Converters).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Cirrious.CrossCore.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter : IMvxValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // In this stub an unoverridden Convert or ConvertBack throws NotImplementedException,
            // while MvvmCross's base returns MvxBindingConstant.UnsetValue.
            throw new NotImplementedException();
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Casts the bound value to TFrom; the result may be of any type.
    /// </summary>
    public abstract class MvxValueConverter<TFrom> : MvxValueConverter
    {
        public sealed override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert((TFrom)value, targetType, parameter, culture);
        }

        protected virtual object Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Casts the bound value to TFrom going to the view and to TTo coming back from it.
    /// </summary>
    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A failed cast or a throw from the typed Convert escapes to the binding here, whereas
            // MvvmCross catches it and returns MvxBindingConstant.UnsetValue.
            return Convert((TFrom)value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertBack((TTo)value, targetType, parameter, culture);
        }

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public interface IMvxValueConverterRegistry
    {
        void AddOrOverwrite(string name, IMvxValueConverter converter);
    }

    public interface IMvxValueConverterLookup
    {
        IMvxValueConverter Find(string name);
    }

    /// <summary>
    /// The converters bindings name, by name.
    /// </summary>
    public class MvxValueConverterRegistry : IMvxValueConverterRegistry, IMvxValueConverterLookup
    {
        private readonly Dictionary<string, IMvxValueConverter> _converters = new Dictionary<string, IMvxValueConverter>();

        public void AddOrOverwrite(string name, IMvxValueConverter converter)
        {
            _converters[name] = converter;
        }

        public IMvxValueConverter Find(string name)
        {
            IMvxValueConverter converter;
            return _converters.TryGetValue(name, out converter) ? converter : null;
        }
    }
}
