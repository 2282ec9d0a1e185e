/*
 * Holds login values in a string dictionary, with named properties as shortcuts to fixed keys such
 * as "top_appkey" and "refresh_token".
 */
using System.Collections.Generic;

namespace PRIDEZO.Entity
{
    public class LoginParams
    {
        /// <summary>
        /// Setting a value replaces an existing one or adds the key, so it never throws for a
        /// duplicate. Getting a missing key returns null, because TryGetValue leaves the out value
        /// at its default.
        /// </summary>
        public string this[string name]
        {
            set
            {
                if (parameters.ContainsKey(name))
                {
                    parameters[name] = value;
                }
                else
                {
                    parameters.Add(name, value);
                }
            }
            get
            {
                string Value;
                parameters.TryGetValue(name, out Value);
                return Value;
            }
        }

        public string AppKey
        {
            get { return this["top_appkey"]; }
            set { this["top_appkey"] = value; }
        }

        public string SessionKey
        {
            get { return this["top_session"]; }
            set { this["top_session"] = value; }
        }

        public string Signature
        {
            get { return this["top_sign"]; }
            set { this["top_sign"] = value; }
        }

        public string UserNick
        {
            get { return this["visitor_nick"]; }
            set { this["visitor_nick"] = value; }
        }

        public string Refresh_Token
        {
            get { return this["refresh_token"]; }
            set { this["refresh_token"] = value; }
        }

        private IDictionary<string, string> parameters = new Dictionary<string, string>();

        /// <summary>
        /// Uses Dictionary.Add, so a name that is already present throws ArgumentException, unlike
        /// the indexer setter, which overwrites.
        /// </summary>
        public void AddParameter(string name, string value)
        {
            this.parameters.Add(name, value);
        }

        /// <summary>
        /// Null or empty input is ignored. Pairs are copied one at a time through AddParameter, so
        /// the first key that already exists throws and the pairs copied before it remain.
        /// </summary>
        public void AddParameters(IDictionary<string, string> parameters)
        {
            if (parameters != null && parameters.Count > 0)
            {
                IEnumerator<KeyValuePair<string, string>> pInter = parameters.GetEnumerator();
                while (pInter.MoveNext())
                {
                    this.AddParameter(pInter.Current.Key, pInter.Current.Value);
                }
            }
        }
    }
}
