using UnityEngine;
using UnityEngine.EventSystems;

public class ResetSelected : MonoBehaviour {

    EventSystem es;

    GameObject go;

	// Use this for initialization
	void Awake () {
        es = GetComponent<EventSystem>();
    }
	
	// Update is called once per frame
	void Update () {
        // Remembers the last selected object and restores it when selection is cleared, for
        // example by a mouse click on empty space.
        if(es.currentSelectedGameObject != null )
        {
            go = es.currentSelectedGameObject;
        }
        else
        {
            es.SetSelectedGameObject(go);
        }
    }
}
