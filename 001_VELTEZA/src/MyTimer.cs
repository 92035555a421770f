/*
 * Runs a callback on a repeating Xamarin.Forms timer until Stop is called.
 */
using System;
using System.Threading;
using Xamarin.Forms;

namespace VELTEZA
{
    public class MyTimer
    {
        readonly TimeSpan _timespan;
        readonly Action _callback;
        CancellationTokenSource _cancellation;

        public MyTimer(TimeSpan timespan, Action callback)
        {
            _timespan = timespan;
            _callback = callback;
            _cancellation = new CancellationTokenSource();
        }
        /// <summary>
        /// Captures the current token source, so this timer ends at its next tick after Stop
        /// cancels that source. A Start after Stop uses the fresh source.
        /// </summary>
        public void Start()
        {
            var cts = _cancellation; // safe copy
            Device.StartTimer(_timespan, () =>
            {
                if (cts.IsCancellationRequested)
                    return false;
                _callback.Invoke();
                return true;
            });
        }

        public void Stop()
        {
            Interlocked.Exchange(ref _cancellation, new CancellationTokenSource()).Cancel();
        }
    }
}
