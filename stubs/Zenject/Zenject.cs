// Stand-in for the Zenject 4.x dependency-injection container, as the game's installers call it:
// bindings (Bind/To/AsSingle, BindAllInterfaces, BindInstance, FromGameObject), signals and their
// triggers, factories, constructor and [Inject] field injection, and a scene context that runs the
// installers, then calls Initialize, Tick every frame and Dispose when the scene goes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    public interface IInitializable { void Initialize(); }
    public interface ITickable { void Tick(); }

    /// <summary>
    /// Here [Inject] may mark only fields, which are all this stub fills, whereas Zenject's
    /// attribute also marks properties, methods and constructors.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class InjectAttribute : Attribute { }

    public class InjectableInfo { }

    /// <summary>
    /// Empty here: unlike Zenject's GameObjectContext, it takes no installers and builds no
    /// sub-container of its own.
    /// </summary>
    public class GameObjectContext : MonoBehaviour { }

    public class DiContainer
    {
        internal class Provider
        {
            public Type concrete;
            public object instance;
            public bool single, fromGameObject;
        }

        readonly Dictionary<Type, List<Provider>> bindings = new Dictionary<Type, List<Provider>>();
        readonly Dictionary<Type, object> singles = new Dictionary<Type, object>();
        readonly List<object> pendingFieldInjection = new List<object>();
        int depth;

        public class ConcreteBinder
        {
            readonly DiContainer container;
            readonly List<Provider> providers;
            internal ConcreteBinder(DiContainer container, List<Provider> providers) { this.container = container; this.providers = providers; }
            public ConcreteBinder To<TConcrete>() { foreach (var p in providers) p.concrete = typeof(TConcrete); return this; }
            public ConcreteBinder FromGameObject() { foreach (var p in providers) p.fromGameObject = true; return this; }
            public ConcreteBinder AsSingle() { foreach (var p in providers) p.single = true; return this; }
        }

        ConcreteBinder BindContracts(IEnumerable<Type> contracts, Type concrete)
        {
            var providers = new List<Provider>();
            foreach (var c in contracts)
            {
                var p = new Provider { concrete = concrete };
                if (!bindings.TryGetValue(c, out var list)) bindings[c] = list = new List<Provider>();
                list.Add(p);
                providers.Add(p);
            }
            return new ConcreteBinder(this, providers);
        }

        public ConcreteBinder Bind<TContract>() { return BindContracts(new[] { typeof(TContract) }, typeof(TContract)); }
        public ConcreteBinder BindAllInterfaces<T>() { return BindContracts(typeof(T).GetInterfaces(), typeof(T)); }
        public void BindInstance<T>(T instance) { BindContracts(new[] { typeof(T) }, typeof(T)); bindings[typeof(T)].Last().instance = instance; }
        public void BindSignal<TSignal>() { Bind<TSignal>().AsSingle(); }
        /// <summary>A trigger fires the signal it is nested in: the one instance its subscribers hold.</summary>
        public void BindTrigger<TTrigger>() { Bind<TTrigger>().AsSingle(); }
        public void BindFactory<T, TFactory>() where TFactory : Factory<T> { Bind<TFactory>().AsSingle(); }

        public object Resolve(Type contract)
        {
            if (!bindings.TryGetValue(contract, out var list) || list.Count == 0)
                throw new InvalidOperationException("Unable to resolve type " + contract.Name);
            // With several bindings under one contract this returns the first, whereas Zenject's
            // Resolve throws when it finds more than one match.
            return Provide(list[0]);
        }

        /// <summary>Every instance bound under the contract, once each, in binding order.</summary>
        public List<T> ResolveAll<T>()
        {
            if (!bindings.TryGetValue(typeof(T), out var list)) return new List<T>();
            return list.Select(Provide).Distinct().Cast<T>().ToList();
        }

        object Provide(Provider p)
        {
            if (p.instance != null) return p.instance;
            if (p.single && singles.TryGetValue(p.concrete, out var single)) return single;
            if (!p.fromGameObject) return Instantiate(p.concrete, p.single);
            var component = new GameObject(p.concrete.Name).AddComponent(p.concrete);
            if (p.single) singles[p.concrete] = component;
            return component;
        }

        internal object Instantiate(Type concrete, bool single)
        {
            depth++;
            object made;
            try { made = Construct(concrete, single); }
            finally { depth--; }
            if (depth == 0) InjectPendingFields();
            return made;
        }

        /// <summary>Constructor injection through the public constructor; [Inject] fields are filled
        /// once the whole resolve is done, so a field cycle resolves.</summary>
        object Construct(Type concrete, bool single)
        {
            var ctor = concrete.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var args = ctor.GetParameters().Select(a => Resolve(a.ParameterType)).ToArray();
            if (single && singles.TryGetValue(concrete, out var made)) return made;
            var obj = ctor.Invoke(args);
            if (single) singles[concrete] = obj;
            if (obj is IFactory f) f.Container = this;
            var outer = concrete.DeclaringType;
            if (obj is ITrigger t && outer != null) t.Signal = Resolve(outer);
            pendingFieldInjection.Add(obj);
            return obj;
        }

        void InjectPendingFields()
        {
            while (pendingFieldInjection.Count > 0)
            {
                var obj = pendingFieldInjection[0];
                pendingFieldInjection.RemoveAt(0);
                for (var t = obj.GetType(); t != null; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.IsDefined(typeof(InjectAttribute))) f.SetValue(obj, Resolve(f.FieldType));
            }
        }
    }

    public abstract class MonoInstaller : MonoBehaviour
    {
        public DiContainer Container { get; internal set; }
        public abstract void InstallBindings();
    }

    public abstract class ScriptableObjectInstaller : ScriptableObject
    {
        public DiContainer Container { get; internal set; }
        public abstract void InstallBindings();
    }

    /// <summary>The scene's container: installs in Awake, initializes in Start, ticks in Update,
    /// disposes when the scene's objects go.</summary>
    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> installers = new List<MonoInstaller>();
        public List<ScriptableObjectInstaller> scriptableObjectInstallers = new List<ScriptableObjectInstaller>();
        List<IInitializable> pending;
        List<ITickable> tickables;
        List<IDisposable> disposables;

        void Awake()
        {
            var container = new DiContainer();
            foreach (var i in installers) { i.Container = container; i.InstallBindings(); }
            foreach (var i in scriptableObjectInstallers) { i.Container = container; i.InstallBindings(); }
            pending = container.ResolveAll<IInitializable>();
            tickables = container.ResolveAll<ITickable>();
            disposables = container.ResolveAll<IDisposable>();
        }

        void Start() { foreach (var i in pending) i.Initialize(); }
        void Update() { foreach (var t in tickables) t.Tick(); }
        void OnDestroy() { foreach (var d in disposables) d.Dispose(); }
    }

    interface IFactory { DiContainer Container { set; } }

    public abstract class Factory<T> : IFactory
    {
        DiContainer container;
        DiContainer IFactory.Container { set { container = value; } }
        public T Create() { return (T)container.Instantiate(typeof(T), false); }
    }

    interface ITrigger { object Signal { set; } }

    public abstract class Signal
    {
        public event Action Event;

        public abstract class TriggerBase : ITrigger
        {
            Signal signal;
            object ITrigger.Signal { set { signal = (Signal)value; } }
            public void Fire() { signal.Event?.Invoke(); }
        }
    }

    public abstract class Signal<TParam1>
    {
        public event Action<TParam1> Event;

        public abstract class TriggerBase : ITrigger
        {
            Signal<TParam1> signal;
            object ITrigger.Signal { set { signal = (Signal<TParam1>)value; } }
            public void Fire(TParam1 p1) { signal.Event?.Invoke(p1); }
        }
    }
}

namespace ModestTree
{
    public static class Assert
    {
        public static void That(bool condition)
        {
            if (!condition) throw new Exception("Assert hit!");
        }
    }

    public static class TypeExtensions
    {
        public static MethodInfo Method(this Delegate del) { return del.Method; }
    }
}
