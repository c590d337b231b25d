using System.Collections.Generic;
using UnityEngine;

public class PathFinder : MonoBehaviour
{
    [SerializeField]
    private AiController        parentAi;

    private void    Start()
    {

    }

    private void    Update()
    {

    }

    /// <summary>
    /// Returns a one-element list holding only target; no route is searched.
    /// </summary>
    public List<Node>   FindPath(Node target)
    {
        // Our list containing paths to AI: will contain only one Node
        List<Node>           pathFinderList = new List<Node>();

        pathFinderList.Add(target);

        return pathFinderList;
    }
}
