using System;

namespace RenmeTo
{
    /// <summary>
    /// Event data carrying one key / value / tag triple (KeyValue.Value is a Commands value,
    /// KeyValue.Tag its arguments, when a view asks for a new window).
    /// </summary>
    public class KeyValueEventArg : EventArgs
    {
        public KeyValueEventArg(string key, object value, object tag) { KeyValue = new MKeyValue(key, value, tag); }
        public MKeyValue KeyValue { get; private set; }
    }

    /// <summary>
    /// Event data carrying one object (the index of the picked crumb).
    /// </summary>
    public class MEventArgs : EventArgs
    {
        public MEventArgs(object tag) { Tag = tag; }
        public object Tag { get; private set; }
    }
}
