/*
 * Reads mouse and number-key input each frame. Left click applies SelectedManager's current
 * power-up to the clicked node as Player1. Right click fires a "selected" message and applies the
 * same power-up as Player2. Keys 1 to 6 change the selection. The component registers itself in
 * Container so APM can read and zero apmsPlayer. apmsPlayer counts left clicks and key presses but
 * not right clicks.
 */
using UnityEngine;

public class ClickManager : MonoBehaviour, IManager
{
    public bool IsCapturing { get; set; }

    private RaycastHit _hit;
    private Ray _ray;
    private EPowerUp _selected = EPowerUp.Capture;
    public int apmsPlayer = 0;

    private void Awake()
    {
        _selected = EPowerUp.Capture;
        Container.Register<ClickManager>(this);
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Only a hit within 256 units that carries a Node component gets OnClick.
            if (Physics.Raycast(_ray, out _hit, 256))
            {
                var node = _hit.transform.GetComponent<Node>();
                node?.OnClick(EPossession.Player1, Container.Get<SelectedManager>().Selected);
            }
            // The click counts even when the ray hits nothing.
            apmsPlayer++;
        }
        if (Input.GetMouseButtonDown(1))
        {
            // The payload is _selected, which this class only ever sets to Capture.
            Container.Get<MessageManager>().FireEvent("selected", _selected);
            _ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(_ray, out _hit, 256))
            {
                var node = _hit.transform.GetComponent<Node>();
                node?.OnClick(EPossession.Player2, Container.Get<SelectedManager>().Selected);
            }
        }

        // Each key both changes the selection and counts as an action; several keys pressed in the
        // same frame are each handled.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Container.Get<SelectedManager>().UpdateSelected(EPowerUp.Spy);
            apmsPlayer++;
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Container.Get<SelectedManager>().UpdateSelected(EPowerUp.Capture);
            apmsPlayer++;
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            Container.Get<SelectedManager>().UpdateSelected(EPowerUp.Generator);
            apmsPlayer++;
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            Container.Get<SelectedManager>().UpdateSelected(EPowerUp.Nuke);
            apmsPlayer++;
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            Container.Get<SelectedManager>().UpdateSelected(EPowerUp.Boost);
            apmsPlayer++;
        }
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            Container.Get<SelectedManager>().UpdateSelected(EPowerUp.Lock);
            apmsPlayer++;
        }
    }

    private void OnDestroy()
    {
        Container.Unregister<ClickManager>();
    }
}
