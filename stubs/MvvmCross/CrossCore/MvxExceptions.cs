// Stand-in for MvvmCross's exception types (Cirrious.CrossCore.Exceptions).
using System;

namespace Cirrious.CrossCore.Exceptions
{
    public class MvxException : Exception
    {
        /// <summary>
        /// This stub takes only a message, while MvvmCross's MvxException also has overloads for
        /// format arguments and an inner exception.
        /// </summary>
        public MvxException(string message)
            : base(message)
        {
        }
    }

    public class MvxIoCResolveException : MvxException
    {
        public MvxIoCResolveException(string message)
            : base(message)
        {
        }
    }
}
