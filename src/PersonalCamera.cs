using System;
using UnityEngine;
using UnityEngine.UI;

public class PersonalCamera : MonoBehaviour
{
    public const string horizontalAxis = "Horizontal";
    public const string verticalAxis = "Vertical";
    [SerializeField]
    private float       _keyboardMoveSpeed = 50.0f;
    [SerializeField]
    private float       _screenEdgeBorder = 50.0f;
    [SerializeField]
    private float       _screenEdgeMoveSpeed = 50.0f;

    private void    Update()
    {
        Move();
    }

    private void    Move()
    {
        float horizontal = Input.GetAxis(horizontalAxis);
        float vertical = Input.GetAxis(verticalAxis);

        // if there is a key command, we execute it, else we move with the
        // mouse
        if (horizontal != 0 || vertical != 0)
        {
            KeyboardMove(horizontal, vertical);
        }
        else
        {
            MouseMove();
        }
    }

    private void    KeyboardMove(float h, float v)
    {
        // we create a vec3 out of the input
        Vector3 movement = new Vector3(h, 0, v);

        // the result is then computed relative to the speed
        movement *= _keyboardMoveSpeed;
        // Scaling by deltaTime makes the speed units per second. At 50 and 0.02 s per frame, that
        // is 1 unit per frame.
        movement *= Time.deltaTime;

        // we rotate the 2d vector so that we can use it with Translate
        movement = Quaternion.Euler(new Vector3(0, transform.eulerAngles.y, 0)) * movement;

        // reference: look up "orthographic"
        movement = transform.InverseTransformDirection(movement);

        // finally, we move the camera by this movement
        transform.Translate(movement, Space.World);
    }

    private void    MouseMove()
    {
        // the position we will be moving the camera to
        Vector3         movement;

        // The current mouse position in pixels
        Vector2         pos = Input.mousePosition;

        // the future translation will be a 3d vector, we compute it.
        movement = new Vector3();

        // (left bottom has [0;0] coordinates)
        // we create four rectangles on the screen, one for each border of the
        // screen. If none of them contains the mouse, the camera doesn't move.
        Rect    detectLeft      = new Rect(0, 0, _screenEdgeBorder, Screen.height);
        // Screen y grows upward from the bottom-left, so detectBottom covers the top strip and
        // detectTop the bottom strip, each _screenEdgeBorder pixels tall.
        Rect    detectRight     = new Rect(Screen.width - _screenEdgeBorder, 0, _screenEdgeBorder, Screen.height);
        Rect    detectBottom    = new Rect(0, Screen.height - _screenEdgeBorder, Screen.width, _screenEdgeBorder);
        Rect    detectTop       = new Rect(0, 0, Screen.width, _screenEdgeBorder);

        // x axis moving and z axis moving use ternary operator to return 1 if
        // it contains the mouse, -1 if it is the other border, and zero
        // otherwise
        movement.x = detectLeft.Contains(pos)
            ? -1 : detectRight.Contains(pos) ? 1 : 0;
        // The top strip gives +z and the bottom strip -z. In a corner both x and z are set, so the
        // camera moves diagonally.
        movement.z = detectBottom.Contains(pos)
            ? 1 : detectTop.Contains(pos) ? -1 : 0;

        // the result is then computed relative to the speed
        movement *= _screenEdgeMoveSpeed;
        // Same per-second scaling as the keyboard move.
        movement *= Time.deltaTime;

        // we rotate the 2d vector so that we can use it with Translate
        movement = Quaternion.Euler(new Vector3(0, transform.eulerAngles.y, 0)) * movement;

        // reference: look up "orthographic"
        movement = transform.InverseTransformDirection(movement);

        // finally, we move the camera by this movement
        transform.Translate(movement, Space.World);
    }
}
