// Stand-in for AndroidX.Lifecycle: a lifecycle that moves through its states in order and tells its observers
// each event (ILifecycleEventObserver, or methods marked [Lifecycle.Event.OnX]).
using System.Reflection;

namespace AndroidX.Lifecycle
{
    public interface ILifecycleObserver : IDisposable { }

    public interface ILifecycleEventObserver : ILifecycleObserver
    {
        void OnStateChanged(ILifecycleOwner source, Lifecycle.Event e);
    }

    public interface ILifecycleOwner
    {
        Lifecycle Lifecycle { get; }
    }

    public abstract class Lifecycle : Java.Lang.Object
    {
        public abstract State CurrentState { get; }
        public abstract void AddObserver(ILifecycleObserver observer);
        public abstract void RemoveObserver(ILifecycleObserver observer);

        public sealed class State : Java.Lang.Object
        {
            private readonly int _order;
            private readonly string _name;
            private State(int order, string name) => (_order, _name) = (order, name);

            public static State Destroyed { get; } = new(0, "DESTROYED");
            public static State Initialized { get; } = new(1, "INITIALIZED");
            public static State Created { get; } = new(2, "CREATED");
            public static State Started { get; } = new(3, "STARTED");
            public static State Resumed { get; } = new(4, "RESUMED");

            public bool IsAtLeast(State state) => _order >= state._order;
            public override string ToString() => _name;
        }

        public sealed class Event : Java.Lang.Object
        {
            private Event(string name, State target, Type attribute) => (Name, TargetState, Attribute) = (name, target, attribute);

            public string Name { get; }
            public State TargetState { get; }
            internal Type Attribute { get; }

            public static Event OnCreate { get; } = new("ON_CREATE", State.Created, typeof(OnCreateAttribute));
            public static Event OnStart { get; } = new("ON_START", State.Started, typeof(OnStartAttribute));
            public static Event OnResume { get; } = new("ON_RESUME", State.Resumed, typeof(OnResumeAttribute));
            public static Event OnPause { get; } = new("ON_PAUSE", State.Started, typeof(OnPauseAttribute));
            public static Event OnStop { get; } = new("ON_STOP", State.Created, typeof(OnStopAttribute));
            public static Event OnDestroy { get; } = new("ON_DESTROY", State.Destroyed, typeof(OnDestroyAttribute));

            public override string ToString() => Name;

            [AttributeUsage(AttributeTargets.Method)] public sealed class OnCreateAttribute : System.Attribute { }
            [AttributeUsage(AttributeTargets.Method)] public sealed class OnStartAttribute : System.Attribute { }
            [AttributeUsage(AttributeTargets.Method)] public sealed class OnResumeAttribute : System.Attribute { }
            [AttributeUsage(AttributeTargets.Method)] public sealed class OnPauseAttribute : System.Attribute { }
            [AttributeUsage(AttributeTargets.Method)] public sealed class OnStopAttribute : System.Attribute { }
            [AttributeUsage(AttributeTargets.Method)] public sealed class OnDestroyAttribute : System.Attribute { }
        }
    }

    public class LifecycleRegistry : Lifecycle
    {
        private static readonly Event[] Up = [Event.OnCreate, Event.OnStart, Event.OnResume];
        private static readonly Event[] Down = [Event.OnPause, Event.OnStop, Event.OnDestroy];
        private readonly ILifecycleOwner _owner;
        private readonly List<ILifecycleObserver> _observers = new();
        private State _state = State.Initialized;

        public LifecycleRegistry(ILifecycleOwner owner) => _owner = owner;

        public override State CurrentState => _state;

        /// <summary>Adds the observer and brings it up to the current state, event by event.</summary>
        public override void AddObserver(ILifecycleObserver observer)
        {
            _observers.Add(observer);
            foreach (var e in Up.Where(e => _state.IsAtLeast(e.TargetState) && _state != State.Destroyed))
                Dispatch(observer, e);
        }

        public override void RemoveObserver(ILifecycleObserver observer) => _observers.Remove(observer);

        /// <summary>Moves to the state the event leads to and tells every observer.</summary>
        public void HandleLifecycleEvent(Event e)
        {
            if (_state == State.Destroyed)
                return;
            // The state jumps straight to the target and observers get only this one event, so
            // ON_RESUME from INITIALIZED sends just ON_RESUME, where AndroidX would first send
            // ON_CREATE and ON_START.
            _state = e.TargetState;
            foreach (var observer in _observers.ToList())
                Dispatch(observer, e);
        }

        /// <summary>Moves step by step (ON_CREATE, ON_START... or ON_PAUSE, ON_STOP...) until the state is reached.</summary>
        public void SetCurrentState(State state)
        {
            while (!(_state.IsAtLeast(state) && state.IsAtLeast(_state)))
            {
                var next = state.IsAtLeast(_state)
                    ? Up.First(e => !_state.IsAtLeast(e.TargetState))
                    : Down.First(e => !e.TargetState.IsAtLeast(_state));
                HandleLifecycleEvent(next);
            }
        }

        private void Dispatch(ILifecycleObserver observer, Event e)
        {
            if (observer is ILifecycleEventObserver eventObserver)
            {
                eventObserver.OnStateChanged(_owner, e);
                return;
            }
            // Only parameterless methods are called, unlike AndroidX, whose annotated methods may
            // also take the owner, and the event for ON_ANY.
            foreach (var method in observer.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (method.GetCustomAttribute(e.Attribute) != null && method.GetParameters().Length == 0)
                    method.Invoke(observer, null);
        }
    }
}
