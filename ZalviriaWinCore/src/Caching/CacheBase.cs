using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Caching;

namespace Zalviria.Win.Core.Caching
{
    /// <summary>
    /// Base class for all cache
    /// </summary>
    [Serializable]
    public abstract class CacheBase
    {
        /// <summary>
        /// Static, so every cache instance of every subclass shares this one lock.
        /// </summary>
        private static readonly object padlock = new object();

        protected MemoryCache cache;

        public CacheBase(string name)
        {
            cache = new MemoryCache(name, null);
        }

        /// <summary>
        /// The exposed expression helper will allow you to easily extract the
        /// name of the cache value you are wanting to get/add/remove.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="expression"></param>
        /// <returns></returns>
        public string BuildKey<T>(Expression<Func<T>> expression)
        {
            // The body must be a field or property access, or the cast throws. Only the member
            // name is kept, so () => a.Name and () => b.Name share the key "Name".
            MemberExpression memberExpression = (MemberExpression)expression.Body;
            return memberExpression.Member.Name;
        }

        public bool Contains<T>(Expression<Func<T>> expression)
        {
            return Contains(BuildKey(expression));
        }

        public T GetItem<T>(Expression<Func<T>> expression)
        {
            return this.GetItem<T>(BuildKey(expression));
        }

        public void AddItem<T>(Expression<Func<T>> expression, T value)
        {
            this.AddItem(BuildKey(expression), value);
        }

        public void RemoveItem<T>(Expression<Func<T>> expression)
        {
            RemoveItem(BuildKey(expression));
        }

        public bool Contains(String key)
        {
            bool ret;

            lock (padlock)
            {
                ret = cache.Contains(key);
            }

            return ret;
        }

        public T GetItem<T>(String key)
        {
            object ret;

            lock (padlock)
            {
                ret = cache.Get(key);
            }

            // A missing key gives null, and casting that to a value type throws.
            return (T)ret;
        }

        public void AddItem<T>(String key, T value)
        {
            lock (padlock)
            {
                // MemoryCache.Add does not overwrite an existing key, so the old entry is removed
                // first. The lock keeps the remove and add together.
                if (cache.Contains(key))
                {
                    cache.Remove(key);
                }

                // Not removable, so no memory-pressure trim drops an entry before it is removed or
                // replaced here (Mono's monitor reads free memory as pressure and trims a cache
                // every few seconds when memory is plentiful). A null value throws.
                cache.Add(key, value, new CacheItemPolicy { Priority = CacheItemPriority.NotRemovable });
            }
        }

        public void RemoveItem(string key)
        {
            lock (padlock)
            {
                cache.Remove(key);
            }
        }
    }
}
