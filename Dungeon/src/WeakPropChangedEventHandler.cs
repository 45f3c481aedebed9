using System;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Dungeon
{
    /// <summary>
    /// WeakEventHandler for PropertyChanged events: the listener is held only weakly and the handler
    /// deregisters itself on the first event after the listener has been collected. The
    /// PropertyChangedEventHandler given to the source wraps the weak EventHandler; event removal
    /// matches delegates by target and method, so a second wrapper of the same handler removes it.
    /// </summary>
    public static class WeakPropChangedEventHandler
    {
        public static WeakEventHandler Register<TListener>(INotifyPropertyChanged source, TListener listener,
            Action<TListener, object, PropertyChangedEventArgs> forwarder)
            where TListener : class
        {
            return Register(source, (s, eh) => s.PropertyChanged += eh, (s, eh) => s.PropertyChanged -= eh, listener, forwarder);
        }

        public static WeakEventHandler Register<TSource, TListener>(TSource source,
            Action<TSource, PropertyChangedEventHandler> register, Action<TSource, PropertyChangedEventHandler> deregister,
            TListener listener, Action<TListener, object, PropertyChangedEventArgs> forwarder)
            where TSource : class
            where TListener : class
        {
            return WeakEventHandler<PropertyChangedEventArgs>.Register(source,
                (s, eh) => register(s, new PropertyChangedEventHandler(eh)),
                (s, eh) => deregister(s, new PropertyChangedEventHandler(eh)),
                listener, forwarder);
        }
    }

    /// <summary>
    /// The same for CollectionChanged events.
    /// </summary>
    public static class CollectionWeakEventHandler
    {
        public static WeakEventHandler Register<TSource, TListener>(TSource source,
            Action<TSource, NotifyCollectionChangedEventHandler> register, Action<TSource, NotifyCollectionChangedEventHandler> deregister,
            TListener listener, Action<TListener, object, NotifyCollectionChangedEventArgs> forwarder)
            where TSource : class
            where TListener : class
        {
            return WeakEventHandler<NotifyCollectionChangedEventArgs>.Register(source,
                (s, eh) => register(s, new NotifyCollectionChangedEventHandler(eh)),
                (s, eh) => deregister(s, new NotifyCollectionChangedEventHandler(eh)),
                listener, forwarder);
        }
    }
}
