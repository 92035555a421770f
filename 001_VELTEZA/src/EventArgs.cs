/*
 * Generic EventArgs carrying one value, set only through the constructor.
 */
using System;

namespace VELTEZA
{
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T value) { Value = value; }
        public T Value { get; private set; }
    }
}
