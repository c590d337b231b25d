using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Works with AiController's Score and Front: Metric sums the values of a path's nodes plus the
/// score, and FindBiggestNeighbour returns the frontier node with the largest value.
/// </summary>
public class ActionChooser
{
    private AiController _parent;

    public ActionChooser(AiController parent)
    {
        _parent = parent;
    }

    public float Metric(List<Node> path)
    {
        float tmp = 0;

        foreach (var item in path)
        {
            tmp += item.value;
        }
        tmp += _parent.Score;
        return tmp;
    }

    public Node FindBiggestNeighbour()
    {
        Node biggest = null;
        foreach (var node in _parent.Front)
        {
            // The strict comparison keeps the first of several equal values; an empty Front
            // returns null.
            if (biggest == null || node.value > biggest.value)
            {
                biggest = node;
            }
        }
        return biggest;
    }
}
