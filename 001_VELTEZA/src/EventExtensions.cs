using System;

namespace VELTEZA
{
    /// <summary>
    /// Extensions for making event invocations thread safe, so you can skip checking for null: 
    /// </summary>
    public static class EventExtensions
    {
        /// <summary>
        /// Raises the event (on the current thread) if there are any subscribers
        /// </summary>
        public static void Invoke<T>(this EventHandler<EventArgs<T>> handler, object sender, T value)
        {
            // Copy to a temporary variable to be thread-safe.
            var copy = handler;
            // The copy keeps the null check and the call on the same delegate even if another
            // thread unsubscribes in between.
            if (copy != null)
                copy(sender, new EventArgs<T>(value));
        }

        /// <summary>
        /// Raises an event (on the current thread) if there are any subscribes, returning true if the event was raised.
        /// </summary>
        public static bool TryInvoke<T>(this EventHandler<T> handler, object sender, T args) where T : EventArgs
        {
            // Copy to a temporary variable to be thread-safe.
            var copy = handler;
            if (copy != null)
            {
                // Handlers run synchronously here, so an exception from one propagates to the
                // caller.
                copy(sender, args);
                return true;
            }
            // False means no subscriber, letting the caller fall back to its own handling.
            return false;
        }

    }
}
