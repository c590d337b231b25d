/*
 * At start, sends a "HardSet" message carrying ControlData to two nodes. Node_00 becomes a fixed,
 * active, blue Player1 node and its neighbours are revealed. Node_40 becomes a fixed, active, red
 * Player2 node.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        var tmp = GameObject.Find("Node_00");

        // SendMessage calls a method named HardSet on the components of the object found, so the
        // data reaches the node without a typed reference.
        tmp.SendMessage(
            "HardSet",
            new ControlData
            {
                color = Color.blue,
                status = EPossession.Player1,
                Fix = true,
                active = true
            });
        // We reveal the neighbours
        tmp.GetComponent<Node>().DiscoverNeighbours();

        tmp = GameObject.Find("Node_40");
        tmp.SendMessage(
            "HardSet",
            new ControlData
            {
                color = Color.red,
                status = EPossession.Player2,
                Fix = true,
                active = true
            });
    }
}
