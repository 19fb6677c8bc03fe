/*
 * Serves canned API responses from JSON text before falling back to base.PostInternal. The source
 * strings stay unparsed until the first request or GetDummy call. At that point AddDummySource
 * scans them with a small character state machine into a map from method name to raw JSON, and
 * publishes the finished dictionary in one assignment. Each record deserializes its text on demand
 * into the type named by the method name plus "Response".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using GeneratedCommon.Reflection;

namespace GeneratedCommon.Api
{
    using GeneratedCommon.Serialization;
    using GeneratedCommon.Serialization.Json;

    public class DummyJsonApiClient : RecursiveApiClient
    {
        readonly string[] _dummySources;
        /// <summary>
        /// Null until the first parse; volatile so that a dictionary published by a thread-pool
        /// parse is seen by later callers.
        /// </summary>
        volatile Dictionary<string, DummyRecord> _dummyData;

        public DummyJsonApiClient(string json, ApiClientBase inner = null) : base(inner)
        {
            _dummySources = new string[] { json };
        }

        public DummyJsonApiClient(IEnumerable<string> jsons, ApiClientBase inner = null)
            : base(inner)
        {
            _dummySources = jsons.ToArray();
        }

        protected override async Task<object> PostInternal(string methodName, string url, object request, Type requestType,
            Type responseType, bool isSecure, Dictionary<string, string> headers, System.Threading.CancellationToken ct,
            IProgress<float> progress)
        {
            // The dictionary is assigned only after the parse finishes, so a second call arriving
            // during the await parses again instead of seeing it partly filled.
            if (_dummyData == null)
            {
                await Task.Run(() => AddDummySource(_dummySources)).ConfigureAwait(false);
            }

            // A null task means there is no record for this method name, which sends the call on
            // to base.PostInternal.
            var task = GetDummyOrNull(methodName);
            if (task != null)
                return await task;

            return await base.PostInternal(methodName, url, request, requestType, responseType, isSecure, headers,
                ct, progress);
        }

        void AddDummySource(params string[] jsons)
        {
            // Later sources and later pairs win on duplicate names, because the indexer
            // overwrites.
            var data = new Dictionary<string, DummyRecord>();
            foreach (var json in jsons)
            {
                foreach (var pair in ParseMockJson(json))
                {
                    // A value seen before any "key" field has no name to file under. An empty
                    // source also yields one pair with a null name, and that pair is skipped here.
                    if (pair.Key == null) continue;
                    data[pair.Key] = new DummyRecord(pair.Value);
                }
            }

            _dummyData = data;
        }

        /// <summary>
        /// Expects objects such as {"key":"Login","body":{...}}. The '{' moves state 0 to 1, and a
        /// quote opens a field name in state 2. The name "key" leads through states 10, 11 and 12,
        /// which collect Login; the ',' returns to 1. The name "body" leads to 20 and then 21,
        /// which gathers the value text until a ',' or '}' at depth 0 and yields ("Login",
        /// "{...}").
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> ParseMockJson(string json)
        {
            var sb = new StringBuilder();

            int m = 0;
            string key = null;
            string val = null;
            // Nesting level of braces and brackets inside a value, so that commas and closing
            // braces within nested objects or arrays do not end it.
            int depth = 0;

            foreach (var c in json)
            {
                switch (m)
                {
                    case 0: // start
                        if (c == '{') m = 1;
                        break;
                    case 1: // find key start
                        if (c == '\"')
                        {
                            sb = new StringBuilder();
                            m = 2;
                        }

                        break;
                    case 2: // find key
                        if (c == '\"')
                        {
                            var name = sb.ToString();
                            // Any field name other than "key" is treated as the payload field.
                            if (name == "key")
                                m = 10;
                            else
                                m = 20;
                        }
                        else
                        {
                            sb.Append(c);
                        }

                        break;

                    case 10: // find :
                        if (c == ':')
                        {
                            sb = new StringBuilder();
                            m = 11;
                        }

                        break;

                    case 11: // found key
                        if (c == '\"')
                        {
                            sb = new StringBuilder();
                            m = 12;
                        }

                        break;

                    case 12: // enum key
                        if (c == '\"')
                        {
                            key = sb.ToString();
                            m = 13;
                        }
                        else
                        {
                            sb.Append(c);
                        }

                        break;

                    case 13: // next
                        if (c == ',')
                        {
                            m = 1;
                        }

                        break;

                    case 20: // found :
                        if (c == ':')
                        {
                            sb = new StringBuilder();
                            m = 21;
                        }

                        break;

                    case 21:

                        // The terminating ',' or '}' is not appended, and the current name stays
                        // in key for any later field.
                        if (depth == 0 && (c == ',' || c == '}'))
                        {
                            val = sb.ToString();
                            yield return new KeyValuePair<string, string>(key, val);
                            m = 1;
                        }
                        else
                        {
                            sb.Append(c);

                            // }なのか{なのかでやってくる...
                            if (c == '}' || c == ']') depth--;
                            // A closing character is appended and decremented only after the
                            // depth-0 test, so a nested value's final '}' brings depth back from 1
                            // to 0 while still belonging to the value.
                            if (c == '{' || c == '[') depth++;
                        }

                        break;
                }
            }

            // The builder still holds the last collected text here, so the final pair is yielded a
            // second time, or an unterminated value is flushed; the dictionary overwrite turns a
            // repeat into the same entry.
            val = sb.ToString();
            yield return new KeyValuePair<string, string>(key, val);
        }

        public Task<object> GetDummyOrNull(string methodName)
        {
            // Requires _dummyData to be built; PostInternal and GetDummy build it first.
            if (_dummyData.TryGetValue(methodName, out var val))
            {
                return val.GetObjectAsync(JsonSerializerFactory.Instance, methodName);
            }

            return null;
        }

        public T GetDummy<T>(string methodName)
        {
            // Parses synchronously on the calling thread, unlike PostInternal.
            if (_dummyData == null)
            {
                AddDummySource(_dummySources);
            }

            var t = GetDummyOrNull(methodName);
            // Blocks on the deserialization task, so a failure such as a missing response type
            // surfaces from Result wrapped in an AggregateException; a missing record yields
            // default(T).
            return t != null ? (T)t.Result : default(T);
        }

        struct DummyRecord
        {
            /// <summary>
            /// Holds the raw JSON string until GetObjectAsync runs on this value, and the
            /// deserialization task after that.
            /// </summary>
            object _cache;

            public DummyRecord(string json)
            {
                _cache = json;
            }

            public Task<object> GetObjectAsync(ISerializerFactory serializer, string methodName)
            {
                if (_cache is string json)
                {
                    // For example, the method name Login looks up the type LoginResponse.
                    var typeName = $"{methodName}Response";
                    var info = TypeRepository.Find(typeName);
                    if (info == null)
                        return Task.FromException<object>(new NotSupportedException());

                    var task = Task.Run(() => serializer.DeserializeFromString(json, info.Type));
                    _cache = task;
                    return task;
                }

                return _cache as Task<object>;
            }
        }
    }
}
