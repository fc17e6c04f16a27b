using System;
using System.Diagnostics.CodeAnalysis;

namespace GarneTo.Common.Patterns.Creational
{
    /// <summary>
    /// One shared instance of T, created on first use through T's private constructor.
    /// </summary>
    public abstract class SingletonBase<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicParameterlessConstructor | DynamicallyAccessedMemberTypes.NonPublicConstructors)] T>
        where T : SingletonBase<T>
    {
        private static readonly Lazy<T> _instance = new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), true));

        public static T Instance
        {
            get { return _instance.Value; }
        }
    }
}
