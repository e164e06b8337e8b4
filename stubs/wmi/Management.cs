// Stand-in for WMI, the Windows management service (System.Management), which Mono leaves
// unimplemented: only the members the programs call. It answers as a machine whose WMI has no
// instance of any class, and whose event watchers start and stop but never deliver an event.
using System;
using System.Collections;
using System.Collections.Generic;

namespace System.Management
{
    public class ManagementPath
    {
        public string ClassName { get; set; }
    }

    public class ManagementBaseObject : ICloneable
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public ManagementPath ClassPath { get; } = new ManagementPath();

        public object this[string propertyName] => properties[propertyName];

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
    }

    public class ManagementClass
    {
        public ManagementClass(string path)
        {
        }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectCollection();
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        readonly List<ManagementObject> instances = new List<ManagementObject>();

        internal ManagementObjectCollection()
        {
        }

        public ManagementObjectEnumerator GetEnumerator()
        {
            return new ManagementObjectEnumerator(instances.GetEnumerator());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            List<ManagementObject>.Enumerator inner;

            internal ManagementObjectEnumerator(List<ManagementObject>.Enumerator inner)
            {
                this.inner = inner;
            }

            public ManagementBaseObject Current => inner.Current;

            object IEnumerator.Current => inner.Current;

            public bool MoveNext()
            {
                return inner.MoveNext();
            }

            public void Reset()
            {
                throw new NotSupportedException();
            }

            public void Dispose()
            {
                inner.Dispose();
            }
        }
    }

    public class EventQuery
    {
        public EventQuery(string query)
        {
            QueryString = query;
        }

        public string QueryString { get; set; }
    }

    public class EventArrivedEventArgs : EventArgs
    {
        public ManagementBaseObject NewEvent { get; internal set; }
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public class ManagementEventWatcher : IDisposable
    {
        public ManagementEventWatcher(string scope, string query)
        {
            Query = new EventQuery(query);
        }

        public EventQuery Query { get; set; }

        // No event class or query can be matched here, so nothing is ever raised.
        public event EventArrivedEventHandler EventArrived;

        public void Start()
        {
        }

        public void Stop()
        {
        }

        public void Dispose()
        {
        }
    }
}
