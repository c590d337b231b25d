/*
 * Collects every Node and Link once in Awake, registers itself in Container, and lets other code
 * look up the nodes and a node's links. Start hides all nodes, then shows Node_00 and reveals its
 * neighbours. A coroutine started in Awake loops for the object's lifetime. Every five seconds it
 * fires Node.ON_POSSESSION with the total value of Player1's nodes, which ScoreManager adds to its
 * score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NodeManager : MonoBehaviour, IManager
{
    public Node[] Nodes { get; private set; }
    private Link[] _links;

    private void Awake()
    {
        // Only nodes and links present at Awake are captured; later ones are never seen by Nodes
        // or GetLinks.
        Nodes = FindObjectsOfType<Node>();
        _links = FindObjectsOfType<Link>();
        Container.Register<NodeManager>(this);
        StartCoroutine(nameof(RefreshScore));
    }

    private void Start()
    {
        foreach (var item in Nodes)
        {
            item.ToggleVisibility(false);
        }

        // Node_00 is shown only after the loop, so it is the one node left visible along with its
        // revealed neighbours.
        var tmp = GameObject.Find("Node_00").GetComponent<Node>();
        tmp.ToggleVisibility(true);
        tmp.DiscoverNeighbours();
    }

    IEnumerator RefreshScore()
    {
        while (true)
        {
            yield return new WaitForSeconds(5f);
            int tmp = 0;
            foreach (var node in Nodes)
            {
                if (node.Status == EPossession.Player1)
                {
                    tmp += node.value;
                }
            }
            // The null-conditional call skips the event when Container.Get returns null.
            Container.Get<MessageManager>()?.FireEvent(Node.ON_POSSESSION, tmp);
        }
    }

    /// <summary>
    /// Each call scans all links and returns a new array, empty for an unlinked node.
    /// </summary>
    public Link[] GetLinks(Node n)
    {
        var tmp = new List<Link>();
        foreach (var link in _links)
        {
            if (link.IsLinked(n))
            {
                tmp.Add(link);
            }
        }
        return tmp.ToArray();
    }

    private void OnDestroy()
    {
        Container.Unregister<NodeManager>();
    }
}
