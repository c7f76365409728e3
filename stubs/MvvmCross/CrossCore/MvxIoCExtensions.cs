// Stand-in for MvvmCross's type-scanning registration helpers (Cirrious.CrossCore.IoC).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Cirrious.CrossCore.IoC
{
    public class ServiceTypeAndImplementationTypePair
    {
        public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
        {
            ServiceTypes = serviceTypes;
            ImplementationType = implementationType;
        }

        public List<Type> ServiceTypes { get; private set; }
        public Type ImplementationType { get; private set; }
    }

    public static class MvxTypeExtensions
    {
        /// <summary>
        /// The concrete public classes of the assembly that have a public constructor.
        /// </summary>
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
        {
            return assembly.ExportedTypes.Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructors().Any());
        }

        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string suffix)
        {
            return types.Where(t => t.Name.EndsWith(suffix, StringComparison.Ordinal));
        }

        public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
        {
            return types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));
        }

        /// <summary>
        /// Each implementation is built once, on the first resolve of any of its interfaces.
        /// </summary>
        public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            foreach (var pair in pairs)
            {
                var implementationType = pair.ImplementationType;
                var instance = new Lazy<object>(() => Mvx.IocConstruct(implementationType));
                foreach (var serviceType in pair.ServiceTypes)
                {
                    Mvx.RegisterLazy(serviceType, () => instance.Value);
                }
            }
        }
    }
}

namespace Cirrious.CrossCore.IoC
{
    /// <summary>
    /// Only its constructor is named (by the app's linker list); nothing injects through it here.
    /// </summary>
    public class MvxPropertyInjector
    {
    }
}
