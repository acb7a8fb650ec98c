/*
 * Stand-in for Windows' WMI service (System.Management), which this machine lacks. Instances come
 * from a plain text device table whose path is in the environment variable WMI_DEVICES, one
 * instance a line: "<Class>|Property=Value|Property=Value...". A searcher answers the queries the
 * code makes (SELECT * FROM <class> [where Description Like "%x%" | = 'x']); an event watcher
 * (__InstanceCreationEvent / __InstanceDeletionEvent WITHIN n WHERE TargetInstance ISA '<class>')
 * re-reads the table every n seconds and raises EventArrived for each line that appeared or went
 * away. Only the members the code calls.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace System.Management
{
    public class PropertyData
    {
        public PropertyData(string name, object value) { Name = name; Value = value; }
        public string Name { get; }
        public object Value { get; }
    }

    public class PropertyDataCollection : IEnumerable<PropertyData>
    {
        private readonly Dictionary<string, PropertyData> _items = new Dictionary<string, PropertyData>(StringComparer.OrdinalIgnoreCase);

        internal void Add(string name, object value) => _items[name] = new PropertyData(name, value);

        // A property the table does not give has no value, as an empty WMI property.
        public PropertyData this[string name] => _items.TryGetValue(name, out var p) ? p : new PropertyData(name, null);

        public IEnumerator<PropertyData> GetEnumerator() => _items.Values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ManagementBaseObject : IDisposable
    {
        public ManagementBaseObject(string className) { ClassName = className; }
        public string ClassName { get; }
        public PropertyDataCollection Properties { get; } = new PropertyDataCollection();
        /// <summary>
        /// Any name reads without error here, a missing one as null, whereas System.Management
        /// throws a ManagementException when the object has no property of that name.
        /// </summary>
        public object this[string name] => Properties[name].Value;
        /// <summary>
        /// Dispose does nothing here, while System.Management releases the underlying WMI object.
        /// </summary>
        public void Dispose() { }

        internal string Line { get; set; }

        // "Win32_PnPEntity|Name=...|Status=OK" -> an instance of that class.
        internal static ManagementObject Parse(string line)
        {
            var parts = line.Split('|');
            var obj = new ManagementObject(parts[0].Trim()) { Line = line };
            foreach (var part in parts.Skip(1))
            {
                int eq = part.IndexOf('=');
                if (eq > 0)
                    obj.Properties.Add(part.Substring(0, eq).Trim(), part.Substring(eq + 1));
            }
            return obj;
        }

        internal static List<ManagementObject> ReadTable()
        {
            var path = Environment.GetEnvironmentVariable("WMI_DEVICES");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return new List<ManagementObject>();
            string[] lines;
            try { lines = File.ReadAllLines(path); }
            catch (IOException) { return new List<ManagementObject>(); }
            return lines.Where(l => l.Trim().Length > 0).Select(Parse).ToList();
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        public ManagementObject(string className) : base(className) { }
    }

    public class ObjectGetOptions
    {
        public bool UseAmendedQualifiers { get; set; }
    }

    public class ManagementClass : ManagementObject
    {
        public ManagementClass(string path) : base(path) { }
        public ObjectGetOptions Options { get; } = new ObjectGetOptions();
    }

    public class ManagementObjectCollection : IEnumerable<ManagementBaseObject>, IDisposable
    {
        private readonly List<ManagementObject> _items;
        internal ManagementObjectCollection(List<ManagementObject> items) { _items = items; }
        public int Count => _items.Count;
        public IEnumerator<ManagementBaseObject> GetEnumerator() => _items.Cast<ManagementBaseObject>().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private static readonly Regex Select = new Regex(
            @"^\s*SELECT\s+\*\s+FROM\s+(\w+)(?:\s+WHERE\s+(\w+)\s+(LIKE|=)\s+[""'](.*)[""'])?\s*$",
            RegexOptions.IgnoreCase);

        private readonly string _query;

        public ManagementObjectSearcher(string query) { _query = query; }
        /// <summary>
        /// The scope is ignored and the query always runs against the one device table, whereas
        /// System.Management runs it in the namespace the scope names.
        /// </summary>
        public ManagementObjectSearcher(string scope, string query) : this(query) { }

        public ManagementObjectCollection Get()
        {
            var m = Select.Match(_query);
            if (!m.Success)
                throw new ManagementException("Invalid query");
            var found = ManagementBaseObject.ReadTable()
                .Where(o => string.Equals(o.ClassName, m.Groups[1].Value, StringComparison.OrdinalIgnoreCase))
                .Where(o => !m.Groups[2].Success || Matches(o.Properties[m.Groups[2].Value].Value as string, m.Groups[3].Value, m.Groups[4].Value))
                .ToList();
            return new ManagementObjectCollection(found);
        }

        // WQL compares without case; in LIKE, % stands for any run of characters.
        private static bool Matches(string value, string op, string pattern)
        {
            if (value == null)
                return false;
            if (op == "=")
                return string.Equals(value, pattern, StringComparison.OrdinalIgnoreCase);
            // Only % is a wildcard here, so _ and bracketed character sets, which WQL's LIKE also
            // treats as patterns, match only themselves.
            var regex = "^" + string.Join(".*", pattern.Split('%').Select(Regex.Escape)) + "$";
            return Regex.IsMatch(value, regex, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        public void Dispose() { }
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message) { }
    }

    public class WqlEventQuery
    {
        public WqlEventQuery(string queryString) { QueryString = queryString; }
        public string QueryString { get; }
    }

    public class EventArrivedEventArgs : EventArgs
    {
        internal EventArrivedEventArgs(ManagementBaseObject newEvent) { NewEvent = newEvent; }
        public ManagementBaseObject NewEvent { get; }
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public class ManagementEventWatcher : IDisposable
    {
        private static readonly Regex EventQuery = new Regex(
            @"FROM\s+(__Instance\w+Event)\s+WITHIN\s+(\d+)\s+WHERE\s+TargetInstance\s+ISA\s+'(\w+)'",
            RegexOptions.IgnoreCase);

        private readonly string _eventClass;
        private readonly int _seconds;
        private readonly string _targetClass;
        private Timer _timer;
        private HashSet<string> _seen;

        public event EventArrivedEventHandler EventArrived;

        public ManagementEventWatcher(WqlEventQuery query)
        {
            var m = EventQuery.Match(query.QueryString);
            if (!m.Success)
                throw new ManagementException("Invalid query");
            _eventClass = m.Groups[1].Value;
            _seconds = int.Parse(m.Groups[2].Value);
            _targetClass = m.Groups[3].Value;
        }

        private List<ManagementObject> Instances() => ManagementBaseObject.ReadTable()
            .Where(o => string.Equals(o.ClassName, _targetClass, StringComparison.OrdinalIgnoreCase)).ToList();

        public void Start()
        {
            lock (this)
            {
                if (_timer != null)
                    return;
                _seen = new HashSet<string>(Instances().Select(o => o.Line));
                _timer = new Timer(_ => Poll(), null, _seconds * 1000, _seconds * 1000);
            }
        }

        private void Poll()
        {
            List<ManagementObject> changed;
            lock (this)
            {
                if (_timer == null)
                    return;
                var now = Instances();
                var lines = new HashSet<string>(now.Select(o => o.Line));
                changed = string.Equals(_eventClass, "__InstanceCreationEvent", StringComparison.OrdinalIgnoreCase)
                    ? now.Where(o => !_seen.Contains(o.Line)).ToList()
                    : _seen.Where(l => !lines.Contains(l)).Select(ManagementBaseObject.Parse).ToList();
                _seen = lines;
            }
            foreach (var instance in changed)
            {
                var newEvent = new ManagementBaseObject(_eventClass);
                newEvent.Properties.Add("TargetInstance", instance);
                try { EventArrived?.Invoke(this, new EventArrivedEventArgs(newEvent)); }
                catch (Exception) { }
            }
        }

        public void Stop()
        {
            lock (this)
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        public void Dispose() => Stop();
    }
}
