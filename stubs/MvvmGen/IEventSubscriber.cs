// Stand-in for MvvmGen's IEventSubscriber interfaces (one to seven event types).
namespace MvvmGen.Events
{
    /// <summary>Receives events of type T1 from an IEventAggregator it is registered with.</summary>
    public interface IEventSubscriber<T1>
    {
        void OnEvent(T1 eventData);
    }

    public interface IEventSubscriber<T1, T2>
    {
        void OnEvent(T1 eventData);
        void OnEvent(T2 eventData);
    }

    public interface IEventSubscriber<T1, T2, T3>
    {
        void OnEvent(T1 eventData);
        void OnEvent(T2 eventData);
        void OnEvent(T3 eventData);
    }

    public interface IEventSubscriber<T1, T2, T3, T4>
    {
        void OnEvent(T1 eventData);
        void OnEvent(T2 eventData);
        void OnEvent(T3 eventData);
        void OnEvent(T4 eventData);
    }

    public interface IEventSubscriber<T1, T2, T3, T4, T5>
    {
        void OnEvent(T1 eventData);
        void OnEvent(T2 eventData);
        void OnEvent(T3 eventData);
        void OnEvent(T4 eventData);
        void OnEvent(T5 eventData);
    }

    public interface IEventSubscriber<T1, T2, T3, T4, T5, T6>
    {
        void OnEvent(T1 eventData);
        void OnEvent(T2 eventData);
        void OnEvent(T3 eventData);
        void OnEvent(T4 eventData);
        void OnEvent(T5 eventData);
        void OnEvent(T6 eventData);
    }

    public interface IEventSubscriber<T1, T2, T3, T4, T5, T6, T7>
    {
        void OnEvent(T1 eventData);
        void OnEvent(T2 eventData);
        void OnEvent(T3 eventData);
        void OnEvent(T4 eventData);
        void OnEvent(T5 eventData);
        void OnEvent(T6 eventData);
        void OnEvent(T7 eventData);
    }
}
