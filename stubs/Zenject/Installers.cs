// Stand-in for Zenject's installers: InstallerBase/Installer<..> (plain classes, Install(container) makes and runs one)
// and MonoInstaller (a MonoBehaviour listed on a Context); each gets its Container injected and declares bindings in InstallBindings.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public interface IInstaller
    {
        bool IsEnabled { get; }
        void InstallBindings();
    }

    public abstract class InstallerBase : IInstaller
    {
        [Inject] DiContainer _container = null;

        protected DiContainer Container => _container;

        public virtual bool IsEnabled => true;

        public abstract void InstallBindings();
    }

    public abstract class Installer<TDerived> : InstallerBase where TDerived : Installer<TDerived>
    {
        /// <summary>Makes the installer with the container (injecting it) and runs its InstallBindings.</summary>
        public static void Install(DiContainer container)
        {
            container.Instantiate<TDerived>().InstallBindings();
        }
    }

    public abstract class Installer<TParam1, TDerived> : InstallerBase where TDerived : Installer<TParam1, TDerived>
    {
        /// <summary>As Installer&lt;T&gt;.Install; the parameter goes to the installer's constructor or [Inject] members.</summary>
        public static void Install(DiContainer container, TParam1 p1)
        {
            container.Instantiate<TDerived>(new List<object> { p1 }).InstallBindings();
        }
    }

    public abstract class MonoInstallerBase : MonoBehaviour, IInstaller
    {
        [Inject] protected DiContainer Container { get; set; }

        public virtual bool IsEnabled => enabled;

        public virtual void InstallBindings()
        {
            throw new NotImplementedException(GetType().Name + " does not override InstallBindings.");
        }
    }

    public class MonoInstaller : MonoInstallerBase
    {
    }
}
