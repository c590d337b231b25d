/*
 * Controls the Player2 opponent. It keeps the nodes it owns and the frontier next to them, and
 * turns each apms value from a child APM into random capture attempts on the highest-value
 * frontier node. Start waits briefly, seeds Owned and Front from _startAI, and subscribes to
 * APM.Callback. ChangeAiNode rebuilds both lists from NodeManager's nodes, or ends the game if
 * Node_00 is not owned by Player1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AiController : MonoBehaviour
{
    private ActionChooser _aC;
    private NodeManager _nm;

    [SerializeField]
    private Node _startAI;

    public int Score { get; set; }
    public List<Node> Owned { get; set; }
    public List<Node> Front { get; set; }

    private void Awake()
    {
        _aC = new ActionChooser(this);
        Owned = new List<Node>();
        Front = new List<Node>();
        _nm = FindObjectOfType<NodeManager>();
    }

    private IEnumerator Start()
    {
        // _startAI's Links and the child APM are read only after this quarter-second wait.
        yield return new WaitForSeconds(0.25f);
        Owned.Add(_startAI);
        foreach (var item in _startAI.Links)
        {
            Front.Add(item.GetOther(_startAI));
        }

        var apm = GetComponentInChildren<APM>();
        apm.Callback = ApmChanged;
    }

    private void ApmChanged(float newApm)
    {
        Debug.LogWarningFormat("new apm: {0}", newApm);
        // A fractional value still gets a last pass: 2.3 runs for 2.3, 1.3 and 0.3, three tries.
        for (; newApm > 0; newApm--)
        {
            // On average, the AI will do one action every 3 clicks
            if (Random.Range(0, 10) > 6)
            {
                var n = _aC.FindBiggestNeighbour();
                n?.OnClick(EPossession.Player2, EPowerUp.Capture);
                // The node leaves Front whether or not the click captured it; a null n is a no-op
                // for Remove.
                Front.Remove(n);
            }
        }
    }

    IEnumerator WaitFive()
    {
        yield return new WaitForSecondsRealtime(5);
        Application.Quit();
    }


    public void ChangeAiNode(Node n)
    {
        if (n.name == "Node_00" && n.Status != EPossession.Player1)
        {
            // With timeScale at 0, scaled waits would stall, so WaitFive uses real time before
            // quitting.
            Time.timeScale = 0;
            GameObject fin = GameObject.Find("FIn");
            fin?.SetActive(true);
            StartCoroutine(WaitFive());
            return;
        }

        // Both lists are replaced rather than cleared, so a list reference taken earlier keeps the
        // old contents.
        Owned = new List<Node>();
        Front = new List<Node>();
        foreach (var node in _nm.Nodes)
        {
            if (node.Status == EPossession.Player2)
            {
                Owned.Add(node);
            }
        }
        foreach (var node in Owned)
        {
            foreach (var item in node.Links)
            {
                var neighbour = item.GetOther(node);
                // The Contains check stops a neighbour shared by two owned nodes from being added
                // twice.
                if (neighbour.Status != EPossession.Player2 && !Front.Contains(neighbour))
                {
                    Front.Add(neighbour);
                }
            }
        }
    }
}
