/*
 * Process-wide publish/subscribe hub keyed by event name, created lazily on the first GetInstance
 * call. Emit and EmitOnce invoke a snapshot copy of the listener list, so listeners can add or
 * remove handlers during dispatch without changing the current pass. EmitOnce then drops every
 * listener for that name.
 */
using System;
using System.Collections.Generic;

public class EventBus
{
    private static EventBus _instance = null;
    private EventBus()
    {
    }

    public static EventBus GetInstance()
    {
        if (_instance == null)
        {
            _instance = new EventBus();
        }
        return _instance;
    }

    readonly Dictionary<string, List<Action<object>>> _dic = new Dictionary<string, List<Action<object>>>();

    public void Emit(string eventName, object eventData = null)
    {
        if (_dic.ContainsKey(eventName))
        {
            // Handlers added during this emit wait for the next one, and handlers removed during
            // it still run this time.
            new List<Action<object>>(_dic[eventName]).ForEach((x) =>
            {
                x?.Invoke(eventData);
            });
        }
    }

    public void EmitOnce(string eventName, object eventData = null)
    {
        if (_dic.ContainsKey(eventName))
        {
            new List<Action<object>>(_dic[eventName]).ForEach((x) =>
            {
                x?.Invoke(eventData);
            });
            RemoveAllListener(eventName);
        }
    }

    /// <summary>
    /// Only prevents registering the same delegate twice; the listener is not removed after firing
    /// unless the event is raised through EmitOnce.
    /// </summary>
    public void AddOnceListener(string eventName, Action<object> listener)
    {
        if (!_dic.ContainsKey(eventName))
        {
            _dic.Add(eventName, new List<Action<object>>());
        }
        if (!_dic[eventName].Contains(listener))
        {
            _dic[eventName].Add(listener);
        }
    }

    public void AddListener(string eventName, Action<object> listener)
    {
        if (!_dic.ContainsKey(eventName))
        {
            _dic.Add(eventName, new List<Action<object>>());
        }
        // Duplicates are allowed and each registration runs once per emit, while RemoveListener
        // takes out one occurrence at a time.
        _dic[eventName].Add(listener);
    }

    public void RemoveListener(string eventName, Action<object> listener)
    {
        if (_dic.ContainsKey(eventName))
        {
            _dic[eventName].Remove(listener);
        }
    }

    public void RemoveAllListener(string eventName)
    {
        if (_dic.ContainsKey(eventName))
        {
            _dic.Remove(eventName);
        }
    }
}
