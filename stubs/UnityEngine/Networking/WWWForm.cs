// Stand-in for Unity's UnityEngine.WWWForm: text fields sent as application/x-www-form-urlencoded.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Keeps text fields in the order they were added and encodes them as percent-escaped UTF-8
    /// pairs joined by ampersands, so fields a=1 and b="x y" give a=1&amp;b=x%20y.
    /// </summary>
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        // A new dictionary on every get, as Unity's does: writes to it change nothing.
        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }

        public byte[] data
        {
            get
            {
                var body = new StringBuilder();
                foreach (var pair in fields)
                {
                    if (body.Length > 0)
                    {
                        body.Append('&');
                    }
                    body.Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value));
                }
                return Encoding.UTF8.GetBytes(body.ToString());
            }
        }
    }
}
