/*
 * Supplies jump and horizontal movement input for one player. At Awake it decides whether to read
 * an Xbox controller through XCI, based on how many controllers are plugged in. Otherwise it falls
 * back to Unity's keyboard axis and key.
 */
using UnityEngine;
using XboxCtrlrInput;

public class InputTwo : InputBase
{
    [SerializeField] private XboxController _controller;

    [SerializeField] private XboxAxis _moveAxis;
    [SerializeField] private XboxButton _jumpButton;

    [Header("Keyboard")]
    [SerializeField] private string _horizontalAxis = "Horizontal";
    [SerializeField] private KeyCode _jumpKey;

    private bool _useJoystick;

    private void Awake()
    {
        int availableControllers = XCI.GetNumPluggedCtrlrs();

        // Compares the controller enum's integer value with the plugged count. The choice is made
        // only once, so a controller connected later is not picked up.
        _useJoystick = (int)_controller <= availableControllers;
    }

    public override bool GetJumpInput()
    {
        if (_useJoystick)
        {
            return XCI.GetButtonDown(_jumpButton, _controller);
        }

        return Input.GetKeyDown(_jumpKey);
    }


    public override float GetXInput()
    {
        if (_useJoystick)
        {
            return XCI.GetAxis(_moveAxis, _controller);
        }
            
        return Input.GetAxis(_horizontalAxis);
    }
}
