using System;

namespace Dungeon {
    /// <summary>
    /// Holds the listener only through a WeakReference, so a subscription does not keep the
    /// listener alive; the event source still holds the handler delegate strongly.
    /// </summary>
    public sealed class WeakEventHandler {
        /// <summary>
        /// A WeakReference to "the object on which the event handler is invoked".
        /// That is, the forwarderAction argument's target.
        /// </summary>
        public readonly WeakReference listeningReference;

        /// <summary>
        /// The code needed to deregister the event handler from its event source.
        /// Set to null after it has been used, to indicate that this handler has been deregistered.
        /// </summary>
        public Action deregisterCode;

        /// <summary>
        ///assert <i>TEventListener</i> == forwarderAction.Method.DeclaringType
        ///or <i>TEventListener</i> is a base of forwarderAction.Method.DeclaringType
        /// </summary>
        ///<example>
        /// <code>
        /// WeakEventHandler weh = WeakEventHandler.Register(
        ///     eventSource,
        ///     (EventSourceType src, EventHandler eh ) => src.Event += eh,
        ///     (src, eh) => src.Event -= eh,
        ///     this,
        ///     (listener, arg2, arg3) => listener.OnTimer( (SrcType)arg2, (EventArgsType)arg3 ) );
        /// </code>
        ///</example>
        ///<remarks>
        ///Notice that forwarderAction has been set up so that
        ///the normal sender and event-args arguments to a standard event handler delegate are passed though 
        ///to "the object on which the event handler is invoked" i.e. an object that has an OnTimer method.
        ///
        /// The method referenced by the forwarderAction argument need not be public, but all delegates that refer to it should
        /// have compatible target object types. That is so that if the target object is collected by the garbage collector,
        /// it is valid to deregister the method from the event source.
        ///</remarks>
        public static WeakEventHandler Register<TEventSource, TEventListener>(
                TEventSource senderObject,
                Action<TEventSource, EventHandler> registerEvent,
                Action<TEventSource, EventHandler> deregisterEvent,
                TEventListener listeningObject,
                Action<TEventListener, object, EventArgs> forwarderAction
                )
            where TEventSource : class
            where TEventListener : class
        {
            if (senderObject == null)
                throw new ArgumentNullException("senderObject");
            if (listeningObject == null)
                throw new ArgumentNullException("listeningObject");

            VerifyDelegate(registerEvent, "registerEvent");
            VerifyDelegate(deregisterEvent, "deregisterEvent");
            VerifyDelegate(forwarderAction, "forwarderAction");

            // The handler closes over weh and not the listener; a closure that captured
            // listeningObject would keep the listener reachable from the event source.
            WeakEventHandler weh = new WeakEventHandler(listeningObject);
            EventHandler eh = weh.MakeDeregisterCodeAndWeakEventHandler(senderObject, deregisterEvent, forwarderAction);
            // Registration comes last so that deregisterCode is already set when the event first
            // fires.
            registerEvent(senderObject, eh);

            return weh;
        }

        public static void VerifyDelegate(Delegate d, string parameterName) {
            if (d == null) {
                throw new ArgumentNullException(parameterName);
            }
        }

        /// <summary>
        /// Only a weak reference is taken; the caller must keep the listener reachable for as long
        /// as events should arrive.
        /// </summary>
        public WeakEventHandler(object listeningObject) {
            this.listeningReference = new WeakReference(listeningObject);
        }

        EventHandler MakeDeregisterCodeAndWeakEventHandler<TEventSource, TEventListener>(
                TEventSource senderObject,
                Action<TEventSource, EventHandler> deregisterEvent,
                Action<TEventListener, object, EventArgs> forwarderAction)
            where TEventSource : class
            where TEventListener: class
        {

            // forwarderAction must not capture the listener itself; otherwise the weak reference
            // never clears and the listener is never collected.
            EventHandler eventHandler = (object sender, EventArgs args) => {
                TEventListener listener = (TEventListener) this.listeningReference.Target;
                if (listener != null) {
                    forwarderAction(listener, sender, args);
                } else {
                    // Once the listener has been collected, the next event unsubscribes this
                    // handler, so dead handlers are removed lazily and only when an event fires.
                    Deregister();
                }
            };

            // The same delegate instance must be passed to the deregister action, because event
            // removal matches by delegate equality.
            deregisterCode = () => deregisterEvent(senderObject, eventHandler);

            return eventHandler;
        }

        /// <summary>
        /// Calling Deregister again does nothing, because deregisterCode is cleared after its first
        /// use.
        /// </summary>
        public void Deregister() 
        {
            if (this.deregisterCode != null) {
                // The code is run before the field is cleared, so if the deregister action throws,
                // a later call tries again.
                this.deregisterCode();
                this.deregisterCode = null;
            }
        }

    } // end of class WeakEventHandler

    /// <summary>
    /// WeakEventHandler specialized for use with the generic EventHandler{E} delegate.
    /// </summary>
    public static class WeakEventHandler<TEventArgs>
    where TEventArgs : EventArgs
    {
        /// <summary>
        ///assert <i>TEventListener</i> == forwarderAction.Method.DeclaringType
        ///or <i>TEventListener</i> is a base of forwarderAction.Method.DeclaringType
        /// </summary>
        ///<example>
        /// <code>
        /// WeakEventHandler weh = WeakEventHandler&lt;MyEventArgsType&gt;.Register(
        ///     eventSource,
        ///     (EventSourceType src, EventHandler&lt;MyEventArgsType&gt; eh ) => src.Event += eh,
        ///     (src, eh) => src.Event -= eh,
        ///     this,
        ///     (listener, arg2, arg3) => listener.OnTimer( (SrcType)arg2, (MyEventArgsType)arg3 ) );
        /// </code>
        ///</example>
        ///<remarks>
        ///Notice that forwarderAction has been set up so that
        ///the normal sender and event-args arguments to a standard event handler delegate are passed though 
        ///to "the object on which the event handler is invoked" i.e. an object that has an OnTimer method.
        ///
        /// The method referenced by the forwarderAction argument need not be public, but all delegates that refer to it should
        /// have compatible target object types. That is so that if the target object is collected by the garbage collector,
        /// it is valid to deregister the method from the event source.
        ///</remarks>
        public static WeakEventHandler Register<TEventSource, TEventListener>(
                TEventSource senderObject,
                Action<TEventSource, EventHandler<TEventArgs>> registerEvent,
                Action<TEventSource, EventHandler<TEventArgs>> deregisterEvent,
                TEventListener listeningObject,
                Action<TEventListener, object, TEventArgs> forwarderAction
                )
            where TEventSource : class
            where TEventListener : class
        {
            if (senderObject == null)
                throw new ArgumentNullException("senderObject");
            if (listeningObject == null)
                throw new ArgumentNullException("listeningObject");

            WeakEventHandler.VerifyDelegate(registerEvent, "registerEvent");
            WeakEventHandler.VerifyDelegate(deregisterEvent, "deregisterEvent");
            WeakEventHandler.VerifyDelegate(forwarderAction, "forwarderAction");

            WeakEventHandler weh = new WeakEventHandler(listeningObject);
            // Same scheme as the non-generic Register, except that the handler is typed as
            // EventHandler<TEventArgs> so that no casts are needed on the event arguments.
            EventHandler<TEventArgs> eh = MakeDeregisterCodeAndWeakEventHandler<TEventSource, TEventListener>(weh, senderObject, deregisterEvent, forwarderAction);
            registerEvent(senderObject, eh);

            return weh;
        }

        static EventHandler<TEventArgs> MakeDeregisterCodeAndWeakEventHandler<TEventSource, TEventListener>(
                WeakEventHandler weh,
                TEventSource senderObject,
                Action<TEventSource, EventHandler<TEventArgs>> deregisterEvent,
                Action<TEventListener, object, TEventArgs> forwarderAction)
            where TEventSource : class
            where TEventListener : class
        {

            EventHandler<TEventArgs> eventHandler = (object sender, TEventArgs args) => {
                TEventListener listener = (TEventListener) weh.listeningReference.Target;
                if (listener != null) {
                    forwarderAction(listener, sender, args);
                } else {
                    // Clears weh.deregisterCode after use, so a later Deregister call from outside
                    // is harmless.
                    weh.Deregister();
                }
            };

            weh.deregisterCode = () => deregisterEvent(senderObject, eventHandler);

            return eventHandler;
        }

    }

}
