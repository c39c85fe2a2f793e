// Stand-in for StrangeIoC's strange.framework.api (IInstanceProvider).
using System;

namespace strange.framework.api
{
    public interface IInstanceProvider
    {
        T GetInstance<T>();

        object GetInstance(Type key);
    }
}
