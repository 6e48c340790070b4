/*
 * Serializable string key and string value pair, usable where Unity cannot serialize a Dictionary.
 */
using System;

namespace QuavoVan
{
    [Serializable]
    public struct KeyValuePairData
    {
        public string key;
        public string value;

        public KeyValuePairData(string key, string value)
        {
            this.key = key;
            this.value = value;
        }
    }
}
