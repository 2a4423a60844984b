// Stand-in for the shared Office library (Microsoft.Office.Core, office.dll), which cannot be had here:
// the shape and text-orientation types that the Word stand-in uses, and the 1-based collection that the
// Excel and Word stand-ins share.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    public enum MsoShapeType
    {
        msoAutoShape = 1,
        msoTextBox = 17,
    }

    public enum MsoTextOrientation
    {
        msoTextOrientationHorizontal = 1,
    }

    /// <summary>
    /// An Office collection: Count, 1-based items, and enumeration over a snapshot, so callers may
    /// remove items while they enumerate.
    /// </summary>
    public class OfficeCollection<T> : IEnumerable<T>
    {
        internal readonly List<T> Items;

        internal OfficeCollection(List<T> items)
        {
            Items = items;
        }

        public int Count => Items.Count;

        public T this[int Index] => Items[Index - 1];

        public IEnumerator<T> GetEnumerator() => Items.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
