/*
 * Base for input sources that report one InputState per GetInput call.
 */
using UnityEngine;

public abstract class InputManager : MonoBehaviour {
    public enum InputState
    {
        NONE = 0,
        UP,
        DOWN,
        TOUCH,
        QUIT
    }

    public InputState currentState;
    public abstract InputState GetInput();
}
