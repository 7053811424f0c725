/*
 * Lets pointer down, up and click on this object reach target1 beneath it: each handler raycasts
 * at the pointer and, if target1 is among the hits, runs the same kind of handler on it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;


public class EventPermeate : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    [HideInInspector]
    public GameObject target1;

    [HideInInspector]
    public GameObject target2;

    public void OnPointerDown(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerDownHandler);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerUpHandler);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerClickHandler);
    }

    public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function)
    where T : IEventSystemHandler
    {
        List<RaycastResult> results = new List<RaycastResult>();

        EventSystem.current.RaycastAll(data, results);

        GameObject current = data.pointerCurrentRaycast.gameObject;

        // Only an exact match with target1 is served, and return stops after the first one; with
        // no match the event goes nowhere else.
        for (int i = 0; i < results.Count; i++)
        {
            if (target1 == results[i].gameObject)
            {
                //控制穿透的对象
                ExecuteEvents.Execute(results[i].gameObject, data, function);
                return;
            }
        }
    }
}
