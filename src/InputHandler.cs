/*
 * Fixed key bindings wrapped as InputKey objects. Their checks report a key only while TakeInput
 * allows gameplay input, which it refuses during the god camera, the escape menu, the
 * waiting-for-players UI and chat.
 */
using UnityEngine;

public static class InputHandler
{
    public static InputKey WalkForward = new InputKey(KeyCode.W);
    public static InputKey WalkBack = new InputKey(KeyCode.S);
    public static InputKey WalkRight = new InputKey(KeyCode.D);
    public static InputKey WalkLeft = new InputKey(KeyCode.A);
    public static InputKey Jump = new InputKey(KeyCode.Space);
    public static InputKey Sprint = new InputKey(KeyCode.LeftShift);
    public static InputKey Reload = new InputKey(KeyCode.R);
    public static InputKey Interact = new InputKey(KeyCode.E);
    public static InputKey Kick = new InputKey(KeyCode.F);
    public static InputKey Crouch = new InputKey(KeyCode.LeftControl);

    public static InputKey LeftMouseButton = new InputKey(KeyCode.Mouse0);
    public static InputKey RightMouseButton = new InputKey(KeyCode.Mouse1);

    public static bool TakeInput()
    {
        if (MainCamGodCam.godCam)
        {
            return false;
        }
        if (Landfall.EscapeMenu.Open())
        {
            return false;
        }
        if (Landfall.WaitingForPlayersUI.Open())
        {
            return false;
        }
        if (Pl_ChatHandler.IsChatting())
        {
            return false;
        }
        return true;
    }
}

public abstract class InputBase
{

}

public class InputKey : InputBase
{
    public KeyCode KeyCode;
    public InputKey(KeyCode keyCode)
    {
        this.KeyCode = keyCode;
    }

    /// <summary>
    /// &amp;&amp; short-circuits, so TakeInput runs only while the key is active. GetKeyDown is
    /// true only on the press frame, so a press made while input is blocked is never reported.
    /// </summary>
    public bool GetKeyDown()
    {
        return Input.GetKeyDown(KeyCode) && InputHandler.TakeInput();
    }
    public bool GetKey()
    {
        return Input.GetKey(KeyCode) && InputHandler.TakeInput();
    }
}
