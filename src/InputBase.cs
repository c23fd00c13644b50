/*
 * An abstract input source whose subclasses supply the horizontal axis and the jump press that
 * CollectorMove reads each frame.
 */
using UnityEngine;

public abstract class InputBase : MonoBehaviour
{
    public abstract float GetXInput() ;
    public abstract bool GetJumpInput() ;
}
