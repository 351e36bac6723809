/*
 * Binds Lua functions to Unity EventTrigger events, one function per event type. Adding a handler
 * creates an EventTrigger entry whose listener forwards the event data and this GameObject to the
 * Lua function. The entry and function are kept in a dictionary keyed by event type, so they can
 * later be unhooked and the function disposed, per type or all together in OnDestroy.
 */
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using LuaFramework;

[RequireComponent(typeof(EventTrigger))]
public class EventTriggerBehaviour : MonoBehaviour
{
    EventTrigger trigger;
    struct TriggerFunction
    {
        public EventTriggerType eventID;
        public EventTrigger.Entry eventEntry;
        public LuaFunction luaf;
    }
    Dictionary<EventTriggerType, TriggerFunction> TriggerHandlers = new Dictionary<EventTriggerType, TriggerFunction>();


    /// <summary>
    /// Starting at -100 lets the first click pass the interval check, because Time.time is never
    /// negative.
    /// </summary>
    float lastTriggerTime = -100;
    protected void Awake()
    {
        trigger = this.gameObject.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = this.gameObject.AddComponent<EventTrigger>();
        }
    }
    public void AddEventTriggerHandler(EventTriggerType eventID, LuaFunction luaf)
    {
        // Replacing a type first unhooks and disposes the old function, and it also keeps
        // Dictionary.Add below from throwing on a duplicate key.
        if (TriggerHandlers.ContainsKey(eventID))
        {
            RemoveEventTriggerHandler(eventID);
        }
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = eventID;
        entry.callback = new EventTrigger.TriggerEvent();
        // The lambda captures luaf and eventID, so each entry calls back with its own function and
        // type.
        entry.callback.AddListener((eventData) => OnTrigger(luaf, eventData, eventID));
        // Removal later clears this entry's listeners but leaves the entry itself in
        // trigger.triggers.
        trigger.triggers.Add(entry);

        TriggerFunction func = new TriggerFunction();
        func.eventID = eventID;
        func.luaf = luaf;
        func.eventEntry = entry;
        TriggerHandlers.Add(eventID, func);
    }
    /// <summary>
    /// Only PointerClick is throttled, and not while paused (timeScale 0). Clicks within
    /// AppConst.clickInterval of the last accepted click are dropped without moving the window.
    /// For example, with 0.5s, clicks at 10.0, 10.3 and 10.6 give 10.0 and 10.6.
    /// </summary>
    void OnTrigger(LuaFunction luaf, BaseEventData eventData, EventTriggerType eventID)
    {
        if (eventID == EventTriggerType.PointerClick)
        {
            Debug.Log("lastTriggerTime:" + lastTriggerTime);
            if (Time.time - lastTriggerTime < AppConst.clickInterval && Time.timeScale > 0)
            {
                return;
            }
            else
            {
                lastTriggerTime = Time.time;
            }
        }
        if (luaf != null)
        {
             luaf.Call<BaseEventData,GameObject>(eventData,gameObject);
        }
    }
    public void RemoveEventTriggerHandler(EventTriggerType eventID)
    {
        // Must run before Remove, because RemoveTriggerHandler finds the entry and function
        // through the dictionary.
        RemoveTriggerHandler(eventID);
        TriggerHandlers.Remove(eventID);
    }
    void RemoveTriggerHandler(EventTriggerType eventID)
    {
        TriggerFunction func;
        if (TriggerHandlers.TryGetValue(eventID, out func))
        {
            EventTrigger.Entry entry = func.eventEntry;
            LuaFunction luaf = func.luaf;
            entry.callback.RemoveAllListeners();
            if (luaf != null)
            {
                // The function is disposed here, so a caller must not use it after removing or
                // replacing its handler.
                luaf.Dispose();
            }
        }
    }
    protected void OnDestroy()
    {
        // Calls the inner method, which leaves the dictionary unchanged, because removing keys
        // during foreach would throw InvalidOperationException.
        foreach (KeyValuePair<EventTriggerType, TriggerFunction> kvp in TriggerHandlers)
        {
            RemoveTriggerHandler(kvp.Key);
        }
        TriggerHandlers.Clear();
        TriggerHandlers = null;
        // Clears every entry on the component, including any that were not added through this
        // class.
        trigger.triggers.Clear();
        trigger = null;
    }
}
