using System;
using System.Collections.Generic;

/// <summary>
/// Holds one manager per type, so that every script reaches the managers with Get.
/// </summary>
public static class Container
{
    private static readonly Dictionary<Type, IManager> _managers = new Dictionary<Type, IManager>();

    public static void Register<T>(T manager) where T : IManager
    {
        _managers[typeof(T)] = manager;
    }

    public static void Unregister<T>() where T : IManager
    {
        _managers.Remove(typeof(T));
    }

    /// <summary>
    /// Gives the registered manager of type T, or null when none is registered.
    /// </summary>
    public static T Get<T>() where T : class, IManager
    {
        return _managers.TryGetValue(typeof(T), out IManager manager) ? (T)manager : null;
    }
}
