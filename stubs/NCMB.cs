// Stand-in for the NCMB mobile backend, its SDK and its server: a small working replacement that
// keeps the stored objects in one JSON file, at NCMB_STORE or else "ncmb-store.json" in the save
// data's folder. A new store holds the one "world" record, with score 0, that the backend's
// operators keep. Callbacks run at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace NCMB
{
    public class NCMBException : Exception
    {
        public NCMBException(string message) : base(message)
        {
        }
    }

    public class NCMBObject
    {
        internal readonly string className;
        internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public NCMBObject(string className)
        {
            this.className = className;
        }

        public object this[string key]
        {
            get { return fields[key]; }
            set { fields[key] = value; }
        }

        public string ObjectId { get; set; }

        /// <summary>
        /// Stores a new object under a fresh ObjectId, or replaces the stored one with this
        /// ObjectId.
        /// </summary>
        public void SaveAsync(Action<NCMBException> callback)
        {
            NCMBException error = Store.change(store =>
            {
                if (ObjectId == null)
                {
                    // The objectId is made here from a GUID, whereas with NCMB the server gives it
                    // when the object is first saved.
                    ObjectId = Guid.NewGuid().ToString("N").Substring(0, 16);
                }
                var stored = store.TryGetValue(className, out var objects) ? objects : store[className] = new List<Dictionary<string, object>>();
                stored.RemoveAll(o => (string)o["objectId"] == ObjectId);
                stored.Add(new Dictionary<string, object>(fields) { ["objectId"] = ObjectId });
            });
            callback(error);
        }
    }

    public class NCMBQuery<T> where T : NCMBObject
    {
        readonly string className;
        readonly Dictionary<string, object> greaterThan = new Dictionary<string, object>();

        public NCMBQuery(string className)
        {
            this.className = className;
        }

        /// <summary>
        /// Greater-than is the only condition this stub's query knows; NCMB's query also has
        /// equal-to, less-than and other conditions.
        /// </summary>
        public void WhereGreaterThan(string key, object value)
        {
            greaterThan[key] = value;
        }

        public void CountAsync(Action<int, NCMBException> callback)
        {
            List<T> found = null;
            var error = Store.change(store => found = find(store));
            callback(found == null ? 0 : found.Count, error);
        }

        public void FindAsync(Action<List<T>, NCMBException> callback)
        {
            List<T> found = null;
            var error = Store.change(store => found = find(store));
            callback(found, error);
        }

        List<T> find(Dictionary<string, List<Dictionary<string, object>>> store)
        {
            var objects = store.TryGetValue(className, out var stored) ? stored : new List<Dictionary<string, object>>();
            return objects.Where(o => greaterThan.All(w => o.TryGetValue(w.Key, out var v) && compare(v, w.Value) > 0)).Select(o =>
            {
                var found = new NCMBObject(className) { ObjectId = (string)o["objectId"] };
                foreach (var pair in o.Where(pair => pair.Key != "objectId"))
                {
                    found[pair.Key] = pair.Value;
                }
                return (T)found;
            }).ToList();
        }

        // Numbers are compared as numbers, anything else as text.
        static int compare(object a, object b)
        {
            if (a is string || b is string)
            {
                return string.CompareOrdinal(a.ToString(), b.ToString());
            }
            return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
        }
    }

    static class Store
    {
        static string path => Environment.GetEnvironmentVariable("NCMB_STORE") ?? Path.Combine(Application.persistentDataPath, "ncmb-store.json");

        /// <summary>
        /// Reads the store, lets the action work on it and writes it back; the error when the
        /// store can't be read or written.
        /// </summary>
        internal static NCMBException change(Action<Dictionary<string, List<Dictionary<string, object>>>> action)
        {
            try
            {
                var folder = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!Directory.Exists(folder))
                {
                    throw new DirectoryNotFoundException("no folder " + folder);
                }
                var store = new Dictionary<string, List<Dictionary<string, object>>>();
                if (File.Exists(path))
                {
                    foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, List<Dictionary<string, JsonElement>>>>(File.ReadAllText(path)))
                    {
                        store[pair.Key] = pair.Value.Select(o => o.ToDictionary(f => f.Key, f => value(f.Value))).ToList();
                    }
                }
                else
                {
                    store["world"] = new List<Dictionary<string, object>> { new Dictionary<string, object> { ["objectId"] = "world", ["score"] = 0L } };
                }
                action(store);
                File.WriteAllText(path, JsonSerializer.Serialize(store));
                return null;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException)
            {
                return new NCMBException("the store can't be reached: " + e.Message);
            }
        }

        static object value(JsonElement element)
        {
            if (element.ValueKind == JsonValueKind.Number)
            {
                return element.TryGetInt64(out var whole) ? whole : (object)element.GetDouble();
            }
            return element.ValueKind == JsonValueKind.String ? element.GetString() : element.ToString();
        }
    }
}
