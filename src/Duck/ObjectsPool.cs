/*
 * Holds objects in a list and hands them out in a fixed cycle through one shared cursor.
 */
using System;
using System.Collections.Generic;

namespace Duck
{
    public class ObjectsPool<T>
    {
        private List<T> pool = new List<T>();
        private int lastUsed = -1;

        public void Push(T newObject)
        {
            pool.Add(newObject);
        }

        public T Get()
        {
            if (pool.Count == 0)
            {
                throw new IndexOutOfRangeException("Pool is empty.");
            }
            
            // Get never removes or checks the item; with 3 items the cursor goes 0, 1, 2, 0.
            lastUsed = (lastUsed + 1) % pool.Count;
            return pool[lastUsed];
        }

        public void ClearPool()
        {
            pool.Clear();
        }

        public T Pop()
        {
            if (pool.Count == 0)
            {
                throw new IndexOutOfRangeException("Pool is empty.");
            }
            
            // Pop advances the same cursor and then removes that item, so the items after it shift
            // down.
            lastUsed = (lastUsed + 1) % pool.Count;
            T retObj = pool[lastUsed];
            pool.RemoveAt(lastUsed);
            return retObj;
        }
    }
}
