/*
 * Keeps a UI element selected. Whenever the EventSystem's selection becomes null, it reselects the
 * last selected object, starting from firstSelectedGameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventFix : MonoBehaviour
{
    public EventSystem es;
    GameObject selectedt;
    void Start()
    {
        selectedt = es.firstSelectedGameObject;
    }
    void Update()
    {
        if (es.currentSelectedGameObject != selectedt)
        {
            if (es.currentSelectedGameObject == null)
                es.SetSelectedGameObject(selectedt);
            else
                selectedt = es.currentSelectedGameObject;
        }
    }
}
