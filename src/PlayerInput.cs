/*
 * Polls Unity's legacy Input each frame with configurable axis and button names and turns the
 * results into events, so controllers subscribe instead of reading input themselves. The start
 * button event is static, so any listener gets it without a reference to a player.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour 
{
    public event FloatDelegate OnXAxisChanged;
    public event StandardDelegate OnJumpButtonDown;
    public event StandardDelegate OnJumpButtonUp;
    public event StandardDelegate OnAttackButtonDown;

    public static event StandardDelegate OnStartButtonDown;

    float horizontal;

    [SerializeField]
    private string horizontalAxisName = "Horizontal";
    [SerializeField]
    private string jumpButtonName = "Jump";
    [SerializeField]
    private string attackButtonName = "Fire1";
    [SerializeField]
    private string startButtonName = "Cancel";

    public void Update () 
    {
        float newHorizontal = Input.GetAxis(horizontalAxisName);
        // The axis event fires only when the value differs from last frame's, so a stick held at 1
        // fires once; the stored value updates even with no listener.
        if (newHorizontal != horizontal)
        {
            if (OnXAxisChanged != null)
                OnXAxisChanged(newHorizontal);

            horizontal = newHorizontal;
        }

        //Jump
        if (Input.GetButtonDown(jumpButtonName) && OnJumpButtonDown != null)
            OnJumpButtonDown();

        if (Input.GetButtonUp(jumpButtonName) && OnJumpButtonUp != null)
            OnJumpButtonUp();

        //Attack
        if (Input.GetButtonDown(attackButtonName) && OnAttackButtonDown != null)
            OnAttackButtonDown();

        //Press Start Button
        if (Input.GetButtonDown(startButtonName) && OnStartButtonDown != null)
            OnStartButtonDown();
    }
}
