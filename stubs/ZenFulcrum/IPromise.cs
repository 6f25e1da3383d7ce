// Stand-in for ZenFulcrum Embedded Browser's IPromise<T>: the result of an asynchronous browser call.
using System;

namespace ZenFulcrum.EmbeddedBrowser
{
    public interface IPromise<T>
    {
        IPromise<T> Then(Action<T> onResolved);
    }
}
