// Stand-in for MvvmCross's IoC container (Cirrious.CrossCore.Mvx): singletons, lazy singletons, types, and construction by constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cirrious.CrossCore.Exceptions;

namespace Cirrious.CrossCore
{
    public static class Mvx
    {
        private static readonly Dictionary<Type, Func<object>> Resolvers = new Dictionary<Type, Func<object>>();

        public static void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
        {
            Register(typeof(TInterface), () => instance);
        }

        public static void RegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class
        {
            RegisterLazy(typeof(TInterface), () => constructor());
        }

        public static void LazyConstructAndRegisterSingleton<TInterface, TType>()
            where TInterface : class
            where TType : class, TInterface
        {
            RegisterLazy(typeof(TInterface), () => IocConstruct(typeof(TType)));
        }

        public static void RegisterType<TInterface, TType>()
            where TInterface : class
            where TType : class, TInterface
        {
            Register(typeof(TInterface), () => IocConstruct(typeof(TType)));
        }

        public static bool CanResolve<T>() where T : class
        {
            return CanResolve(typeof(T));
        }

        public static T Resolve<T>() where T : class
        {
            return (T)Resolve(typeof(T));
        }

        public static bool TryResolve<T>(out T resolved) where T : class
        {
            resolved = CanResolve<T>() ? Resolve<T>() : null;
            return resolved != null;
        }

        public static T GetSingleton<T>() where T : class
        {
            return Resolve<T>();
        }

        public static T IocConstruct<T>() where T : class
        {
            return (T)IocConstruct(typeof(T));
        }

        /// <summary>
        /// Builds the type through the public constructor with the most parameters that can all be
        /// resolved.
        /// </summary>
        public static object IocConstruct(Type type)
        {
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType)));
            if (constructor == null)
            {
                throw new MvxIoCResolveException("Failed to construct " + type.FullName + ": no constructor whose parameters can all be resolved");
            }
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }

        internal static void RegisterLazy(Type serviceType, Func<object> constructor)
        {
            var lazy = new Lazy<object>(constructor, LazyThreadSafetyMode.ExecutionAndPublication);
            Register(serviceType, () => lazy.Value);
        }

        private static void Register(Type serviceType, Func<object> resolver)
        {
            lock (Resolvers)
            {
                Resolvers[serviceType] = resolver;
            }
        }

        private static bool CanResolve(Type type)
        {
            lock (Resolvers)
            {
                return Resolvers.ContainsKey(type);
            }
        }

        private static object Resolve(Type type)
        {
            Func<object> resolver;
            lock (Resolvers)
            {
                if (!Resolvers.TryGetValue(type, out resolver))
                {
                    throw new MvxIoCResolveException("Failed to resolve type " + type.FullName);
                }
            }
            return resolver();
        }
    }
}
