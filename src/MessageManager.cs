/*
 * String-keyed event hub registered in Container. Register merges handlers under a key into one
 * multicast Action<object>, Unregister removes them, and FireEvent calls every handler under a key
 * with one payload. Unknown keys are ignored. _dict is created in Awake, so callers must register
 * no earlier than their own Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class MessageManager : MonoBehaviour, IManager
{
    private Dictionary<string, Action<object>> _dict;

    private void Awake()
    {
        _dict = new Dictionary<string, Action<object>>();
        Container.Register<MessageManager>(this);
    }

    private void OnDestroy()
    {
        Container.Unregister<MessageManager>();
    }

    public void Register(string key, Action<object> action)
    {
        // Registering the same delegate twice adds it twice, so it then runs twice per event.
        if (_dict.ContainsKey(key))
        {
            _dict[key] += action;
            return;
        }
        _dict.Add(key, action);
    }

    public void Unregister(string key, Action<object> action)
    {
        if (_dict.ContainsKey(key))
        {
            // Removing the last handler removes the key, so FireEvent on it does nothing.
            _dict[key] -= action;
            if (_dict[key] == null)
            {
                _dict.Remove(key);
            }
        }
    }

    public void FireEvent(string key, object parameters)
    {
        if (_dict.ContainsKey(key))
        {
            // Handlers run in the order they were added; an exception in one stops the rest.
            _dict[key](parameters);
        }
    }
}
