// Stand-in for MvvmCross's main-thread dispatcher contract (Cirrious.CrossCore.Core).
using System;

namespace Cirrious.CrossCore.Core
{
    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action);
    }
}
