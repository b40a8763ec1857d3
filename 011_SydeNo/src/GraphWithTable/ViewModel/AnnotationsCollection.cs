/*
 * Keeps annotations in a private List<IAnnotation> and forwards each collection and indexed-list
 * member to it. Items stay in insertion order and follow the list's own rules: duplicates are
 * kept, and Contains, IndexOf and Remove compare items with their Equals.
 */
using System.Collections;
using System.Collections.Generic;

namespace SydeNo.GraphWithTable.ViewModel
{
    public class AnnotationsCollection : IAnnotationsCollection
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so enumerators and every member work
        /// on the same list.
        /// </summary>
        private readonly List<IAnnotation> _annotations;

        public AnnotationsCollection()
        {
            _annotations = new List<IAnnotation>();
        }

        public IEnumerator<IAnnotation> GetEnumerator()
        {
            return _annotations.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _annotations.GetEnumerator();
        }

        public void Add(IAnnotation item)
        {
            _annotations.Add(item);
        }

        public void Clear()
        {
            _annotations.Clear();
        }

        public bool Contains(IAnnotation item)
        {
            return _annotations.Contains(item);
        }

        public void CopyTo(IAnnotation[] array, int arrayIndex)
        {
            _annotations.CopyTo(array, arrayIndex);
        }


        /// <summary>
        /// Removes only the first matching occurrence and returns false when the item is not
        /// present.
        /// </summary>
        public bool Remove(IAnnotation item)
        {
            return _annotations.Remove(item);
        }

        public int Count => _annotations.Count;

        public bool IsReadOnly => false;

        public int IndexOf(IAnnotation item)
        {
            return _annotations.IndexOf(item);
        }

        public void Insert(int index, IAnnotation item)
        {
            _annotations.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            _annotations.RemoveAt(index);
        }

        /// <summary>
        /// An index outside 0 to Count - 1 throws ArgumentOutOfRangeException from the underlying
        /// list.
        /// </summary>
        public IAnnotation this[int index]
        {
            get => _annotations[index];
            set => _annotations[index] = value;
        }
    }
}
