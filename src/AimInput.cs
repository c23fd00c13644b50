/*
 * Picks one input source per player in Awake, either an Xbox controller or the keyboard, and
 * answers Aimer's per-frame queries for the shoot press, the shoot release and the aim axis from
 * that source.
 */
using UnityEngine;
using XboxCtrlrInput;

public class AimInput : MonoBehaviour
{
    [SerializeField] private XboxController _controller;
    [SerializeField] private XboxAxis _aimAxis;
    [SerializeField] private XboxButton _shootButton;

    [Header("Keyboard")]
    [SerializeField] private string _aimAxisKeyboard = "Horizontal";
    [SerializeField] private KeyCode _shootKey;

    private bool _useJoystick;
    
    private void Awake()
    {
        int count = XCI.GetNumPluggedCtrlrs();
        // The controller's enum value is compared with the number of plugged controllers. This
        // runs once, so a controller plugged in later is not picked up until the object wakes
        // again.
        _useJoystick = (int) _controller <= count;  
    }

    public bool GetForceButtonDown()
    {
        if(_useJoystick)
            return XCI.GetButtonDown(_shootButton, _controller);

        return Input.GetKeyDown(_shootKey);
    }
    public bool GetForceButtonUp()
    {
        if(_useJoystick)
            return XCI.GetButtonUp(_shootButton, _controller);

        return Input.GetKeyUp(_shootKey);
    }
    public float GetAim()
    {
        if(_useJoystick)
            return XCI.GetAxis(_aimAxis, _controller);

        return Input.GetAxis(_aimAxisKeyboard);
    }
}
