/*
 * Keeps reusable objects in a thread-safe ConcurrentBag: Get takes a stored item or builds a new
 * one with the generator, Return stores an item, and Empty or Dispose clears the bag and drops it.
 */
using System;
using System.Collections.Concurrent;

namespace CloudRenderWindows.OctaneEngine
{
    public class ObjectPool<T> : IDisposable
    {
        private ConcurrentBag<T> _objects;
        private readonly Func<T> _objectGenerator;

        public ObjectPool(Func<T> objectGenerator)
        {
            _objectGenerator = objectGenerator ?? throw new ArgumentNullException("objectGenerator");
            _objects = new ConcurrentBag<T>();
        }

        public T Get() 
        {
            if (_objects!=null&& _objects.TryTake(out T item))
            {  
                return item;  
            }
            return _objectGenerator();
        }

        public void Return(T item) 
        {
            _objects?.Add(item);
        }

        public void Empty() 
        {
            if (_objects != null) 
            { 
                while (_objects.TryTake(out _)) { }
                // Once the bag is null, Get always calls the generator and Return discards items,
                // so the pool never refills.
                _objects = null;
            }
        }

        public void Dispose()
        {
            Empty();
        }
    }
}
