/*
 * Keeps one shared instance per type in a static dictionary. The instance is built on first
 * request by calling the type's parameterless constructor, public or not, through reflection.
 * Lookup, creation and removal all run under one lock, so concurrent first requests build a type
 * only once. Dispose<T> takes the instance out of the registry and disposes it, and the next Get
 * then builds a fresh one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PelneZa
{
    /// <summary>
    /// 单列处理相关名项目
    /// </summary>
    public abstract class Singleton : ISingleton, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Keyed by the exact type passed to Get, so an instance registered under a class is not
        /// found by asking for its interface.
        /// </summary>
        static readonly Dictionary<Type, ISingleton> instances = new Dictionary<Type, ISingleton>();

        static readonly Object syncRoot = new Object();

        #region 映射关系,资源管理

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        protected Singleton() { }
        /// <summary>
        /// 获取实例对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T Get<T>() where T : class, ISingleton
        {
            return Get(typeof(T)) as T;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasInstace<T>() where T : ISingleton
        {
            lock (syncRoot)
                return instances.ContainsKey(typeof(T));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Dispose<T>() where T : ISingleton
        {
            ISingleton instance;
            lock (syncRoot)
            {
                if (!instances.TryGetValue(typeof(T), out instance))
                    return;
                // The instance is removed under the lock but disposed after the lock is released,
                // so other threads are not kept waiting while Dispose runs.
                instances.Remove(typeof(T));
            }
            (instance as IDisposable)?.Dispose();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object Get(Type type)
        {
            lock (syncRoot)
            {
                // Only a missed lookup constructs; a null or throwing construction stores nothing,
                // so the next call tries again.
                if (instances.TryGetValue(type, out var instace) == false)
                {
                    try
                    {
                        // An interface, or a type with no parameterless constructor, yields no
                        // constructor here, and Get then returns null.
                        var constructor = type
                            .GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                            .FirstOrDefault(t => t.GetParameters().Length == 0);
                        instace = constructor?.Invoke(null) as ISingleton;
                        if (instace == null)
                        {
                            return null;
                        }

                        instances.Add(type, instace);
                    }
                    catch (Exception ex)
                    {
                        // A constructor failure is rethrown as a plain Exception whose message is
                        // the type's full name, with the caught exception as InnerException.
                        throw new Exception(type.FullName, ex);
                    }
                }

                return instace;
            }
        }
        #endregion
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Dispose()
        {
        }

        #region 属性改变
        public event PropertyChangedEventHandler PropertyChanged;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
