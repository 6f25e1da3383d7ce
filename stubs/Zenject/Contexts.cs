// Stand-in for Zenject's contexts: SceneContext (a MonoBehaviour the host adds and runs) makes the scene's DiContainer,
// runs its installers, resolves NonLazy bindings, injects the scene's MonoBehaviours and initializes the IInitializables;
// its SceneKernel then ticks them. ZenjectSceneLoader loads a scene and hands extra bindings / parent containers to the next SceneContext.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    public abstract class Context : MonoBehaviour
    {
        /// <summary>MonoInstallers run by Install, in order (each injected first).</summary>
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        /// <summary>Plain installers run after the MonoInstallers (each injected first).</summary>
        public List<InstallerBase> NormalInstallers = new List<InstallerBase>();

        public abstract DiContainer Container { get; }

        protected void InstallInstallers(DiContainer container)
        {
            foreach (var installer in Installers.ToList())
            {
                if (installer == null || !installer.IsEnabled) continue;
                container.Inject(installer);
                installer.InstallBindings();
            }

            foreach (var installer in NormalInstallers.ToList())
            {
                if (installer == null || !installer.IsEnabled) continue;
                container.Inject(installer);
                installer.InstallBindings();
            }
        }
    }

    public class SceneContext : Context
    {
        /// <summary>Run once by the next SceneContext's Install (then cleared): extra bindings, e.g. from ZenjectSceneLoader.</summary>
        public static Action<DiContainer> ExtraBindingsInstallMethod;

        /// <summary>Parents for the next SceneContext's container (then cleared), e.g. from ZenjectSceneLoader.</summary>
        public static IEnumerable<DiContainer> ParentContainers;

        /// <summary>When true, Awake calls Run (set it while the GameObject is inactive, then activate).</summary>
        public bool autoRun;

        /// <summary>An explicit parent container for this context (used when the static ParentContainers is not set).</summary>
        public DiContainer ParentContainer;

        /// <summary>Runs after the installers, with the container (a hook for the host's own bindings).</summary>
        public Action<DiContainer> ExtraBindings;

        DiContainer container;
        SceneKernel kernel;

        public override DiContainer Container => container;
        public bool HasInstalled { get; private set; }
        public bool HasResolved { get; private set; }
        public bool IsInitialized { get; private set; }

        void Awake()
        {
            if (autoRun && !HasInstalled) Run();
        }

        /// <summary>Install, Resolve, Initialize.</summary>
        public void Run()
        {
            Install();
            Resolve();
            Initialize();
        }

        /// <summary>Makes the container (binding SceneContext, Context, ZenjectSceneLoader and the kernel), then runs the installers.</summary>
        public void Install()
        {
            if (HasInstalled) throw new ZenjectException("SceneContext '" + name + "' was already installed.");
            HasInstalled = true;
            var parents = ParentContainers?.ToList() ?? (ParentContainer != null ? new List<DiContainer> { ParentContainer } : null);
            ParentContainers = null;
            container = new DiContainer(parents);
            container.Bind(typeof(Context), typeof(SceneContext)).FromInstance(this);
            container.Bind<ZenjectSceneLoader>().AsSingle();
            kernel = gameObject.GetComponent<SceneKernel>() ?? gameObject.AddComponent<SceneKernel>();
            kernel.Lifecycle = container.Lifecycle;
            container.Bind(typeof(MonoKernel), typeof(SceneKernel)).FromInstance(kernel);

            var extra = ExtraBindingsInstallMethod;
            ExtraBindingsInstallMethod = null;
            extra?.Invoke(container);
            InstallInstallers(container);
            ExtraBindings?.Invoke(container);
        }

        /// <summary>Injects the bound instances, resolves NonLazy bindings, injects every MonoBehaviour in the scene not injected yet
        /// (inactive ones included), then resolves the lifecycle bindings.</summary>
        public void Resolve()
        {
            if (!HasInstalled) throw new ZenjectException("SceneContext.Resolve called before Install.");
            if (HasResolved) throw new ZenjectException("SceneContext '" + name + "' was already resolved.");
            HasResolved = true;
            container.InjectBoundInstances();
            container.ResolveNonLazy();
            foreach (var mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(true))
            {
                if (mb is Context || mb is MonoKernel || DiContainer.WasInjected(mb)) continue;
                container.Inject(mb);
            }

            container.ResolveLifecycleBindings();
        }

        /// <summary>Calls Initialize on the resolved IInitializable singletons, in binding order.</summary>
        public void Initialize()
        {
            if (!HasResolved) throw new ZenjectException("SceneContext.Initialize called before Resolve.");
            if (IsInitialized) return;
            IsInitialized = true;
            container.InitializeLifecycle();
        }
    }

    public enum LoadSceneRelationship
    {
        /// <summary>The new scene's container has no parent.</summary>
        None,
        /// <summary>The new scene's container is a child of this scene's container.</summary>
        Child,
        /// <summary>The new scene's container gets this scene's container's parents.</summary>
        Sibling,
    }

    /// <summary>Loads scenes through SceneManager, leaving the extra bindings and parent containers for the SceneContext the host runs for the new scene.</summary>
    public class ZenjectSceneLoader
    {
        readonly DiContainer container;

        public ZenjectSceneLoader(DiContainer container)
        {
            this.container = container;
        }

        public void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public void LoadScene(string sceneName, LoadSceneMode loadMode, Action<DiContainer> extraBindings = null, LoadSceneRelationship containerMode = LoadSceneRelationship.None)
        {
            Prepare(extraBindings, containerMode);
            SceneManager.LoadScene(sceneName, loadMode);
        }

        public AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode loadMode, Action<DiContainer> extraBindings = null, LoadSceneRelationship containerMode = LoadSceneRelationship.None)
        {
            Prepare(extraBindings, containerMode);
            return SceneManager.LoadSceneAsync(sceneName, loadMode);
        }

        void Prepare(Action<DiContainer> extraBindings, LoadSceneRelationship containerMode)
        {
            switch (containerMode)
            {
                case LoadSceneRelationship.Child:
                    SceneContext.ParentContainers = new[] { container };
                    break;
                case LoadSceneRelationship.Sibling:
                    SceneContext.ParentContainers = container.ParentContainers.ToList();
                    break;
                default:
                    SceneContext.ParentContainers = null;
                    break;
            }

            SceneContext.ExtraBindingsInstallMethod = extraBindings;
        }
    }
}
