// Stand-in for Zenject's factories: the IFactory interfaces src implements, and Factory<..> base classes whose Create
// builds the value through the container (as bound with BindFactory, else by constructing it / adding it to a new GameObject).
using System;
using UnityEngine;

namespace Zenject
{
    public interface IFactory
    {
    }

    public interface IFactory<TValue> : IFactory
    {
        TValue Create();
    }

    public interface IFactory<TParam1, TValue> : IFactory
    {
        TValue Create(TParam1 param);
    }

    public interface IFactory<TParam1, TParam2, TValue> : IFactory
    {
        TValue Create(TParam1 param1, TParam2 param2);
    }

    public interface IFactory<TParam1, TParam2, TParam3, TValue> : IFactory
    {
        TValue Create(TParam1 param1, TParam2 param2, TParam3 param3);
    }

    public interface IFactory<TParam1, TParam2, TParam3, TParam4, TValue> : IFactory
    {
        TValue Create(TParam1 param1, TParam2 param2, TParam3 param3, TParam4 param4);
    }

    internal interface IFactoryProvider
    {
        void SetProvider(Func<DiContainer, object[], object> provider);
    }

    /// <summary>Creates TValue with the container that made the factory; the Create arguments are matched by type.</summary>
    public abstract class FactoryBase<TValue> : IFactoryProvider
    {
        [Inject] DiContainer _container = null;
        Func<DiContainer, object[], object> provider;

        protected DiContainer Container => _container;

        void IFactoryProvider.SetProvider(Func<DiContainer, object[], object> value) => provider = value;

        protected TValue CreateInternal(params object[] args)
        {
            if (_container == null) throw new ZenjectException("Factory '" + ZenTypeInfo.Name(GetType()) + "' was not made by a DiContainer (bind it, e.g. Container.Bind<" + GetType().Name + ">().AsSingle()).");
            if (provider != null) return (TValue)provider(_container, args);
            if (typeof(Component).IsAssignableFrom(typeof(TValue)))
            {
                var go = new GameObject(typeof(TValue).Name);
                go.SetActive(false);
                var component = _container.InstantiateComponent(typeof(TValue), go, args);
                go.SetActive(true);
                return (TValue)(object)component;
            }

            return (TValue)_container.Instantiate(typeof(TValue), args);
        }
    }

    public class Factory<TValue> : FactoryBase<TValue>, IFactory<TValue>
    {
        public virtual TValue Create() => CreateInternal();
    }

    public class Factory<TParam1, TValue> : FactoryBase<TValue>, IFactory<TParam1, TValue>
    {
        public virtual TValue Create(TParam1 param) => CreateInternal(param);
    }

    public class Factory<TParam1, TParam2, TValue> : FactoryBase<TValue>, IFactory<TParam1, TParam2, TValue>
    {
        public virtual TValue Create(TParam1 param1, TParam2 param2) => CreateInternal(param1, param2);
    }
}
