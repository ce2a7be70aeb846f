/*
 * Connects game code through static delegates, one per event type. StartListening adds a handler,
 * StopListening removes it, and TriggerEvent calls a type's handlers in the order they were added,
 * with one untyped parameter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum EVENT_TYPE
{
    OnCoinChanged,
    OnCoinChangeTextAnimation,
    OnCoinChangeFlyAnimation,
    OnHitCoin,
    OnGameStart,
    OnRefreshMainBtnNew
}

/// <summary>
/// The game's events. Listeners are kept statically, so they work before any EventManager is awake.
/// </summary>
public class EventManager : MonoBehaviour
{
    public static EventManager instance;
    public Animator jiObj;
    public GameObject defObj;
    public GameObject skillObj;
    static Dictionary<EVENT_TYPE, Action<object>> listeners = new Dictionary<EVENT_TYPE, Action<object>>();

    void Awake()
    {
        instance = this;
    }

    public static void StartListening(EVENT_TYPE type, Action<object> listener)
    {
        listeners.TryGetValue(type, out Action<object> current);
        // A missing type gives null, and null plus the listener is the listener. Adding the same
        // handler twice makes it run twice.
        listeners[type] = current + listener;
    }

    public static void StopListening(EVENT_TYPE type, Action<object> listener)
    {
        if (listeners.ContainsKey(type))
        {
            listeners[type] -= listener;
        }
    }

    public static void TriggerEvent(EVENT_TYPE type, object param = null)
    {
        // Removing every handler leaves a null entry, hence this check.
        if (listeners.TryGetValue(type, out Action<object> listener) && listener != null)
        {
            listener(param);
        }
    }
}
