// Stand-in for UnityEngine.Pool.ObjectPool<T> (Unity engine): a stack-based pool of reusable objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.Pool
{
    /// <summary>
    /// Unlike Unity's ObjectPool, this stub has no CountAll, CountActive or CountInactive
    /// properties and no Get overload that hands out a PooledObject handle.
    /// </summary>
    public class ObjectPool<T> : IDisposable, IObjectPool<T> where T : class
    {
        private readonly Stack<T> inactive;
        private readonly Func<T> createFunc;
        private readonly Action<T> actionOnGet;
        private readonly Action<T> actionOnRelease;
        private readonly Action<T> actionOnDestroy;
        private readonly bool collectionCheck;
        private readonly int maxSize;

        public ObjectPool(Func<T> createFunc, Action<T> actionOnGet = null, Action<T> actionOnRelease = null,
            Action<T> actionOnDestroy = null, bool collectionCheck = true, int defaultCapacity = 10, int maxSize = 10000)
        {
            if (createFunc == null)
            {
                throw new ArgumentNullException(nameof(createFunc));
            }
            if (maxSize <= 0)
            {
                throw new ArgumentException("Max Size must be greater than 0", nameof(maxSize));
            }
            inactive = new Stack<T>(defaultCapacity);
            this.createFunc = createFunc;
            this.actionOnGet = actionOnGet;
            this.actionOnRelease = actionOnRelease;
            this.actionOnDestroy = actionOnDestroy;
            this.collectionCheck = collectionCheck;
            this.maxSize = maxSize;
        }

        // A pooled object if one is free, else a new one.
        public T Get()
        {
            T element;
            if (inactive.Count == 0)
            {
                element = createFunc();
            }
            else
            {
                element = inactive.Pop();
            }
            actionOnGet?.Invoke(element);
            return element;
        }

        // Takes the object back; beyond maxSize free objects it is destroyed instead.
        public void Release(T element)
        {
            if (collectionCheck && inactive.Count > 0 && inactive.Contains(element))
            {
                throw new InvalidOperationException("Trying to release an object that has already been released to the pool.");
            }
            actionOnRelease?.Invoke(element);
            if (inactive.Count < maxSize)
            {
                inactive.Push(element);
            }
            else
            {
                actionOnDestroy?.Invoke(element);
            }
        }

        // Destroys every free object.
        public void Clear()
        {
            while (inactive.Count > 0)
            {
                actionOnDestroy?.Invoke(inactive.Pop());
            }
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
