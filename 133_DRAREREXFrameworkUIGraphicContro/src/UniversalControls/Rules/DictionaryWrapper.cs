/*
 * Presents a UInt16-keyed dictionary as an ordered, index-based list. Assigning Dictionary copies
 * its values, sorted by key, into _objects. After that, each Add, RemoveAt or indexer set rebuilds
 * that same dictionary from the list. The rebuilt keys run from 0 and null entries are left out,
 * so the dictionary can be shorter than Count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class DictionaryWrapper : IEnumerable<object>
    {
        private List<object> _objects = new List<object>();
        private IDictionary<UInt16, object> _dictionary;

        public IDictionary<UInt16, object> Dictionary
        {
            set
            {
                _dictionary = value;
                // A null assignment keeps the current list.
                if (_dictionary != null)
                {
                    // Keys {5: a, 2: b} give the list [b, a], so gaps in the keys are lost.
                    _objects = _dictionary.OrderBy(pair => pair.Key)
                        .Select(pair => pair.Value)
                        .ToList();
                }
            }
        }

        public IEnumerator<object> GetEnumerator()
        {
            for (int i = 0; i < _objects.Count; i++)
            {
                yield return _objects[i];
            }
        }

        public void Add(object o)
        {
            _objects.Add(o);
            updateDictionary();
        }

        public void RemoveAt(int index)
        {
            _objects.RemoveAt(index);
            updateDictionary();
        }

        public object this[int index]
        {
            get => _objects[index];
            set
            {
                _objects[index] = value;
                updateDictionary();
            }
        }

        public int Count => _objects.Count;

        private void updateDictionary()
        {
            // The dictionary is refilled in place, so its supplier sees the change. The list [a,
            // null, c] becomes {0: a, 1: c} while Count stays 3.
            _dictionary.Clear();

            var objects = _objects.Where(o => o != null).ToList();
            for (int i = 0; i < objects.Count; i++)
            {
                _dictionary.Add((UInt16)i, objects[i]);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
