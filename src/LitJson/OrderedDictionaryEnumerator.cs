/*
 * Adapts a generic enumerator over string-keyed JsonData pairs to the non-generic dictionary
 * enumerator interface. MoveNext and Reset are forwarded, and Key, Value and Entry are read from
 * the wrapped enumerator's current pair.
 */
using System;
using System.Security.Permissions;
using System.Collections;
using System.Collections.Generic;


namespace LitJson
{
    internal class OrderedDictionaryEnumerator : IEnumerator,
                                               IDictionaryEnumerator
    {
        IEnumerator<KeyValuePair<string, JsonData>> list_enumerator;


        /// <summary>
        /// Returns the pair boxed as a DictionaryEntry, which is what non-generic dictionary
        /// iteration expects.
        /// </summary>
        public Object Current {
            get { return Entry; }
        }

        public DictionaryEntry Entry {
            get {
                KeyValuePair<string, JsonData> curr = list_enumerator.Current;
                // A new entry is built from the current pair on each read.
                return new DictionaryEntry (curr.Key, curr.Value);
            }
        }

        public Object Key {
            get {
                return list_enumerator.Current.Key;
            }
        }

        public Object Value {
            get {
                return list_enumerator.Current.Value;
            }
        }


        public OrderedDictionaryEnumerator (IEnumerator<KeyValuePair<string, JsonData>> enumerator) {
            list_enumerator = enumerator;
        }


        public bool MoveNext () {
            return list_enumerator.MoveNext ();
        }

        public void Reset () {
            list_enumerator.Reset ();
        }
    }
}
