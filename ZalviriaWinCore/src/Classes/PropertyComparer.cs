using System;
using System.Collections.Generic;
using System.Reflection;

namespace Zalviria.Win.Core.Classes
{
    /// <summary>
    /// Comparator class used to compare two objects using a property of the objects.
    /// (Usually used to Distinct List of complex type on a certain field.)
    /// </summary>
    /// <typeparam name="T">Generic Type</typeparam>
    public class PropertyComparer<T> : IEqualityComparer<T>
    {
        private PropertyInfo propertyInfo;

        public PropertyComparer(string propertyName)
        {
            // Only public instance properties are matched, case-sensitively. An unknown name fails
            // here rather than on each comparison.
            propertyInfo = typeof(T).GetProperty(
                propertyName, BindingFlags.GetProperty |
                              BindingFlags.Instance |
                              BindingFlags.Public);

            if (propertyInfo == null)
            {
                throw new ArgumentException(
                   String.Format("{0} is not a property of type {1}.",
                   propertyName, typeof(T)));
            }
        }

        public bool Equals(T x, T y)
        {
            // A null x or y throws, because the property is read from an instance.
            object valX = propertyInfo.GetValue(x, null);
            object valY = propertyInfo.GetValue(y, null);

            // Two null values count as equal and both hash to 0, matching GetHashCode.
            if (valX == null)
                return (valY == null);

            // Relies on the value type's own Equals and GetHashCode agreeing.
            return valX.Equals(valY);
        }

        public int GetHashCode(T obj)
        {
            object val = propertyInfo.GetValue(obj, null);
            if (val == null)
                return 0;

            return val.GetHashCode();
        }
    }
}
