/*
 * Draws and links the edge between two nodes, which Awake resolves from the object's name: a name
 * ending "_03_17" links Node_03 and Node_17, two word characters per capture. Each end has a
 * LineRenderer. LnkUpdate grows the far end's line toward the calling node over time. SetBridge
 * and DelBridge draw or collapse both lines, and UpdateLinks and the reset methods clear state.
 * GetOther and GetOtherValue let nodes walk the graph.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class Link : MonoBehaviour
{
    [SerializeField]
    private Node[] _linked;
    [SerializeField]
    private LineRenderer[] _liner;
    private float _linebgWidth = 0.25f;
    [SerializeField]
    private GameObject _canal;
    [SerializeField]
    private float _speed = 1f;
    private float[] _progresses;
    private bool[] _done;
    private EPossession[] _ids;
    private const string MATCHING = ".*_([\\w]{2})_([\\w]{2})";

    private void Awake()
    {
        Match match = Regex.Match(name, MATCHING);
        // Only when both captures are found is the serialized _linked replaced by the nodes found
        // by name.
        if (match.Groups.Count == 3)
        {
            _linked = new Node[] {
                GameObject.Find(string.Format("Node_{0}", match.Groups[1].Value)).GetComponent<Node>(),
                GameObject.Find(string.Format("Node_{0}", match.Groups[2].Value)).GetComponent<Node>()


            };
        }
        // Both lines start collapsed, beginning and ending at their own node.
        SetLiner(_liner[0], _linked[0].transform.position, _linked[0].transform.position);
        SetLiner(_liner[1], _linked[1].transform.position, _linked[1].transform.position);
        Vector3 tmp;
        // The canal's x scale grows with the node distance and everything is later scaled by
        // 0.015: x scale 1 and distance 10 give 0.15.
        tmp.x = (_canal.transform.localScale.x) * (_linked[1].transform.position - _linked[0].transform.position).magnitude;
        tmp.y = (_canal.transform.localScale.y);
        tmp.z = (_canal.transform.localScale.z);
        // Turning the look rotation by 90° about up lays the canal's local x axis along the link,
        // matching the x-only length scaling.
        _canal.transform.rotation = Quaternion.AngleAxis(90, Vector3.up) * Quaternion.LookRotation((_linked[1].transform.position - _linked[0].transform.position), Vector3.up);

        // The canal is centred at the midpoint of the two nodes.
        _canal.transform.position = _linked[0].transform.position
            + ((_linked[1].transform.position - _linked[0].transform.position) / 2);

        _canal.transform.localScale = tmp * 0.015f ;

        // Index 0 and 1 of each array belong to the matching entry of _linked: growth progress
        // from 0 to 1, a finished flag, and the owner recorded by LnkUpdate.
        _progresses = new float[2];
        _done = new bool[2];
        _ids = new EPossession[2];
    }

    public void UpdateLinks(EPossession owner)
    {
        // Each end whose recorded owner equals owner has its line collapsed and its record reset
        // to None.
        if (_ids[0] == owner)
        {
            _liner[0].SetPosition(1, Vector3.zero);
            _ids[0] = EPossession.None;
        }
        if (_ids[1] == owner)
        {

            _liner[1].SetPosition(1, Vector3.zero);
            _ids[1] = EPossession.None;
        }
    }

    public void ResetAll()
    {
        ResetProgress();
        SetLiner(_liner[0], _linked[0].transform.position, _linked[0].transform.position);
        SetLiner(_liner[1], _linked[1].transform.position, _linked[1].transform.position);
    }

    /// <summary>
    /// Clears progress and finished flags only; ResetAll also collapses both lines.
    /// </summary>
    internal void ResetProgress()
    {
        _progresses[0] = 0;
        _progresses[1] = 0;
        _done[0] = false;
        _done[1] = false;
    }

    public void SetBridge(EPossession owner)
    {
        // Any owner other than Player1, None included, is drawn red.
        Color c = owner == EPossession.Player1 ? Color.blue : Color.red;
        _liner[0].startColor = c;
        _liner[0].endColor = c;
        _liner[1].startColor = c;
        _liner[1].endColor = c;

        // Expressing the far node in each line's own local space puts point 1 on the far node, so
        // both lines span the whole edge.
        _liner[0].SetPosition(1, _linked[0].transform.InverseTransformPoint(_linked[1].transform.position));
        _liner[1].SetPosition(1, _linked[1].transform.InverseTransformPoint(_linked[0].transform.position));
    }

    public void DelBridge()
    {
        Color c = Color.grey;
        _liner[0].startColor = c;
        _liner[0].endColor = c;
        _liner[1].startColor = c;
        _liner[1].endColor = c;

        // A node's own position in its own local space is the origin, so both lines shrink to zero
        // length.
        _liner[0].SetPosition(1, _linked[0].transform.InverseTransformPoint(_linked[0].transform.position));
        _liner[1].SetPosition(1, _linked[1].transform.InverseTransformPoint(_linked[1].transform.position));
    }

    internal bool LnkUpdate(Node node, float dt)
    {
        // Any node that is not _linked[0] is treated as index 1.
        int idx = _linked[0] == node ? 0 : 1;
        // The far node's owner is recorded on every call, even after the growth has finished.
        _ids[idx] = _linked[idx ^ 1].Status;
        if (_done[idx])
            return true;
        Vector3 orientation;
        Color c = _linked[idx ^ 1].Status == EPossession.Player1 ? Color.blue : Color.red;
        _liner[idx ^ 1].startColor = c;
        _liner[idx ^ 1].endColor = c;
        // With _speed 1 and dt 0.02, progress passes 1 after about 50 calls and is then clamped to
        // 1.
        _progresses[idx] += dt * _speed;
        if (_progresses[idx] > 1)
        {
            _done[idx] = true;
            _progresses[idx] = 1;
        }
        orientation = _linked[idx ^ 1].transform.position - _linked[idx].transform.position;
        orientation *= _progresses[idx];

        // The grown line belongs to the far node, so its end point is the negated offset, pointing
        // back toward the calling node and reaching it at progress 1.
        _liner[idx ^ 1].SetPosition(1, -orientation);
        // True once fully grown; later calls return true at the early exit without redrawing.
        return _done[idx];

    }

    public bool IsLinked(Node n)
    {
        return _linked[0] == n || _linked[1] == n;
    }

    public EPossession GetOtherValue(Node n)
    {
        if (_linked[0] == n)
        {
            return _linked[1].Status;
        }
        if (_linked[1] == n)
        {
            return _linked[0].Status;
        }
        // A node this link does not join throws, naming the link object.
        throw new Exception($"Link error on {name}");
    }

    public Node GetOther(Node n)
    {
        if (_linked[0] == n)
        {
            return _linked[1];
        }
        if (_linked[1] == n)
        {
            return _linked[0];
        }
        throw new Exception($"Link error on {name}");

    }

    private void SetLiner(LineRenderer tar, Vector3 beg, Vector3 end)
    {
        tar.transform.position = beg;
        tar.SetPosition(0, Vector3.zero);
        tar.SetPosition(1, tar.transform.InverseTransformPoint(end));
    }
}
