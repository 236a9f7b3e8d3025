using UnityEngine;

/// <summary>
/// Has no fields and its methods do nothing, so attaching it changes nothing.
/// </summary>
public class NewBehaviourScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
