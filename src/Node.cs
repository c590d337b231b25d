using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ths type represents the current possession of the node
/// </summary>
public enum EPossession
{
    None     = 0,
    Player1,
    Player2
}

public enum EPowerUp
{
    None = 0,
    Capture,
    Nuke,
    Generator,
    Spy,
    Boost,
    Lock
}

/// <summary>
/// Struct describing the data the node stores
/// </summary>
public struct ControlData
{
    public Color        color;
    public EPossession  status;
    public bool         Fix;
    public bool         active;
}

/// <summary>
/// Node component representing a node on our map. For now, it is just a test
/// node. We need to have :
///     1. A color component, representing which color is assigned to the node
///     (red, blue)
///     2. A status displaying wether or not the node is captured.
/// </summary>
public class Node : MonoBehaviour
{

    [SerializeField]
    private int     _value = 10;

    [SerializeField]
    private TextMesh _val;
    private EPowerUp _active_pw;

    // we can search for two different states in this class. the state where the
    // node is completely captured, and the state where the node is being sieged

    [SerializeField]
    private Collider    _coll;
    [SerializeField]
    private GameObject  _model;
    [SerializeField]
    private Renderer    _base;
    [SerializeField]
    private GameObject  _score;
    [SerializeField]
    private GameObject  Generateur;
    [SerializeField]
    private GameObject  Nuke;
    [SerializeField]
    private GameObject  Spy;
    [SerializeField]
    private GameObject  Boost;
    [SerializeField]
    private GameObject  Unknown;
    [SerializeField]
    private GameObject[]    _currentLab;
    [SerializeField]
    private AudioSource soundsource2;

    private int             _cost = -1000;
    private ControlData     _cachedData;
    private Action          onConquest;
    private Action<float>   onUpdate;
    private bool            _capturing;
    private bool            _discovered;

    [SerializeField]
    private Link[]          _links;

    [SerializeField]
    private UpdateColor     _colorer;

    // message to send on capture
    public const string ON_POSSESSION = "on possession";

    /// <summary>
    /// Property representing the node's status
    /// </summary>
    public EPossession  Status
    {
        get;
        set;
    }

    /// <summary>
    /// Property telling whether the node is active
    /// </summary>
    public bool         Active {
        get;
        set;
    }

    public bool         Fix
    {
        get;
        set;
    }

    public Link[]       Links {
        get {
            return _links;
        }
    }

    public int          value {
        get {
            return _value;
        }
    }

    [SerializeField]
    private EPowerUp    Bonus {
        get;
        set;
    }

    /// <summary>
    /// Start the node and update the node
    /// </summary>
    private void    Start()
    {
        // About half of the nodes hide a power-up; the rest get None.
        float chance = UnityEngine.Random.value;
        // Gives a whole number from -1 to 9. 0-2 is Spy, 3-4 Generator, 5-6 Nuke, 7-8 Boost, 9
        // Lock. For example 0.37 gives 3.7 - 0.51 = 3.19, which rounds to 3, a Generator.
        float chanceBonus = Mathf.Round(UnityEngine.Random.value * 10 - 0.51f);
        if (chance > 0.5)
        {
            Unknown.SetActive(true);
            if (chanceBonus == 0 || chanceBonus == 1 || chanceBonus == 2)
            {
              Bonus = EPowerUp.Spy;
            }   
            else if (chanceBonus == 3 || chanceBonus == 4)
            {
              Bonus = EPowerUp.Generator;
            }
            else if (chanceBonus == 5 || chanceBonus == 6)
            {
              Bonus = EPowerUp.Nuke;
            }
            else if (chanceBonus == 7 || chanceBonus == 8)
            {
              Bonus = EPowerUp.Boost;
            }
            else if (chanceBonus == 9)
            {
              Bonus = EPowerUp.Lock;
            }
        }        
        else
          Bonus = EPowerUp.None;
        // Starts with default data: status None, not active, not fixed.
        _cachedData = new ControlData();
        _val.text = String.Format(" {0}", _value);
        // Replaces the serialized links with those NodeManager holds for this node. If
        // Container.Get returns null, _links becomes null.
        _links = Container.Get<NodeManager>()?.GetLinks(this);
    }

    /// <summary>
    /// Clears the bonus and hides every bonus icon, so a collected bonus is neither shown nor added
    /// again.
    /// </summary>
    private void    UpdateBonus()
    {
      Bonus = EPowerUp.None;
      Generateur.SetActive(false);
      Spy.SetActive(false);
      Nuke.SetActive(false);
      Unknown.SetActive(false);
      Boost.SetActive(false);
    }


    /// <summary>
    /// MonoBehaviour update function
    /// </summary>
    private void    Update()
    {
        int connection = 0;
        // Redrawn every frame so a Boost added to _value shows up.
        _val.text = String.Format(" {0}", _value);

        // if onUpdate is not null, we update the state of the node
        if (onUpdate != null)
            onUpdate(Time.deltaTime);

        // node with power up can't be disconnected
        if (Fix == true)
          return;

        // Disconnection of the node
        foreach (Link link in _links)
        {
          // A node keeps its Status only while at least one linked node has the same Status. This
          // also applies to neutral nodes.
          if (link.GetOtherValue(this) == Status)
          {
            connection = 1;
          }
        }
        // This reset runs on every frame the condition holds, not just once.
        if (connection == 0)
          Disconnect();
    }

    /// <summary>
    /// Called when the node has finished being captured
    /// </summary>
    internal void   EndOfCapture()
    {
        // Called by UpdateColor when a colour fade ends. Until then CanPossess and CanUse refuse
        // this node.
        _capturing = false;
    }

    /// <summary>
    /// Disconnect the node
    /// </summary>
    private void    Disconnect()
    {
           // Status goes back to None, with its house, and Fix is cleared. _capturing and any
           // bound capture callbacks are left as they are.
           _colorer.Activate(Color.white);
           Active = false;
           Fix = false;
           Status = EPossession.None;
           SwapHouses();
    }

    /// <summary>
    /// Conquest of the node
    /// </summary>
    /// <param name="data"></param>
    private void    OnConquest(ControlData data)
    {
        soundsource2.Play();
        _colorer.Activate(data.color);

        // we update the object's data internally
        Active = data.active;
        Fix =  data.Fix;
        // Status is set here, before the event, SwapHouses and the AI notice below, because all of
        // them read it.
        Status = data.status;
        // Only Player1 conquests fire ON_POSSESSION, and the payload is the node's value.
        if (Status == EPossession.Player1)
        {
            Container.Get<MessageManager>().FireEvent(ON_POSSESSION, _value);
        }

        // finally, swap the node's houses
        SwapHouses();
        // Only Player1 conquests reveal neighbouring nodes.
        if (data.status == EPossession.Player1)
        {
            DiscoverNeighbours();
        }
        // The AI is told about every conquest, whichever side made it.
        GameObject.FindObjectOfType<AiController>().ChangeAiNode(this);
    }

    /// <summary>
    /// Swaps the house to display according to the node's possession
    /// </summary>
    private void    SwapHouses()
    {
        // Expects exactly three houses in the order None, Player1, Player2. Any other length
        // leaves them untouched.
        if (_currentLab.Length != 3)
            return;
        _currentLab[0].SetActive(Status == EPossession.None);
        _currentLab[1].SetActive(Status == EPossession.Player1);
        _currentLab[2].SetActive(Status == EPossession.Player2);
    }

    /// <summary>
    /// Hard sets the node's data (which is already present on the node, used for
    /// for example when adding a node on the map
    /// </summary>
    /// <param name="data"></param>
    public void     HardSet(ControlData data)
    {
        // Applies the data with no sound, event, neighbour reveal or AI notice, and without
        // checking the capture state.
        _colorer.Activate(data.color);
        Status = data.status;
        Fix = data.Fix;
        Active = data.active;

        // swap homes according to the new status
        SwapHouses();
    }

    /// <summary>
    /// Changes the node's visible state according to its visible neighbours
    /// </summary>
    public void     DiscoverNeighbours()
    {
        // Reveals every linked node, whatever its owner.
        foreach (Link link in _links)
        {
            Node other = link.GetOther(this);
            other.ToggleVisibility(true);
        }
    }

    /// <summary>
    /// Called to determine whether or not the node should revert to conquest
    /// </summary>
    /// <param name="dt"></param>
    private void    OnUpdate(List<Link> others, float dt)
    {
        // Conquest needs every link to report done in the same frame. With no links the flag stays
        // true, so conquest happens on the first update.
        bool    allDone = true;

        // iterate through the linked nodes
        foreach (Link other in others)
        {
            // &= on bool evaluates every LnkUpdate, so all links advance each frame even after one
            // returns false.
            allDone &= other.LnkUpdate(this, dt);
        }

        // resetting the current node if all of the nodes are completed
        if (allDone == true)
        {
            // we conquer the node
            onConquest();
            // Progress is cleared after conquest so the next capture through these links starts
            // from zero.
            foreach (Link other in others)
            {
                // we conquer the neighbours
                other.ResetProgress();
            }

            // we remove the connected events
            onUpdate    = null;
            // Cleared only after onConquest has run, so the capture stops being updated from the
            // next frame.
            onConquest  = null;
        }
    }

    /// <summary>
    /// Changes the current possession of the node with respect to the bonus
    /// </summary>
    /// <param name="data"></param>
    private void    ChangePossession(ControlData data, List<Link> others)
    {
        // we don't capture a node that might already be capturing
        if (_capturing == false)
        {
            // Earlier progress on these links is dropped before the new capture is bound.
            foreach (Link other in others)
            {
                // we reset their progress (should be handled by link)
                other.ResetProgress();
            }

            // we keep track that the node is being captured
            _capturing = true;

            // we bind an update function
            onUpdate = (_) =>
            {
                OnUpdate(others, _);
            };

            // we bind the conquest function
            onConquest = () =>
            {
                // Order matters here. OnConquest sets Status before RefreshNode reads it, and the
                // bonus goes to PowerupManager before UpdateBonus clears it. As in PutGen, only a
                // Player1 capture gets the bonus.
                OnConquest(data);
                RefreshNode();
                if (Status == EPossession.Player1)
                {
                    Container.Get<PowerupManager>().Add(Bonus);
                }
                UpdateBonus();
            };
        }
    }

    /// <summary>
    /// Gets the node's current color
    /// </summary>
    /// <returns></returns>
    public Color    GetColor()
    {
        return _colorer.GetColor();
    }

    /// <summary>
    /// Updates node possession
    /// </summary>
    /// <param name="player"></param>
    /// <returns></returns>
    public bool     CanPossess(EPossession player)
    {
        // A node that is being captured cannot be taken. A neutral node needs one linked node
        // owned by player. An opponent's node falls only when player owns more of its linked nodes
        // than the opponent does, with neutral neighbours not counted: 2 against 1 succeeds, 1
        // against 1 fails. A node player already owns returns false.
        int         ownCnt = 0;
        int         othCnt = 0;

        // the node is currently capturing, we can't capture it
        if (_capturing)
            return false;

        // Gets the other player 'team'
        EPossession otherPlayer = player == EPossession.Player1
            ? EPossession.Player2 : EPossession.Player1;

        if (Status == EPossession.None)
        {
            // foreach node, we check if one can capture the node
            foreach (Link link in _links)
            {
                EPossession value = link.GetOtherValue(this);

                // if the link is caputred by the player, we return true
                if (value == player)
                    return true;
            }
        }
        else if (Status == otherPlayer)
        {

            // we check if the player is next to this one.
            foreach (Link link in _links)
            {
                // ownCnt counts the owner's side and othCnt the other side, which is player.
                EPossession value = link.GetOtherValue(this);
                if (value == otherPlayer)
                    ownCnt += 1;
                else if (value != EPossession.None)
                    othCnt += 1;
            }

            // if there are more nodes in the player's possession, we capture 
            // the current region
            if (othCnt > ownCnt)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Gets the current player's nodes, those which may be captured.
    /// </summary>
    /// <param name="pw"></param>
    /// <param name="player"></param>
    /// <returns></returns>
    private List<Link>  GetOthLinks(EPowerUp pw, EPossession player)
    {
        // Capture and Generator draw on links to player's nodes. Nuke targets links to the
        // opponent's nodes, and only when this node is not Fix. Any other power-up gets an empty
        // list.
        List<Link>  links = new List<Link>();
        EPossession otherPlayer = player == EPossession.Player1
            ? EPossession.Player2 : EPossession.Player1;

        // capture and generator powerup use current player nodes
        if (pw == EPowerUp.Capture || pw == EPowerUp.Generator)
        {
            // foreach other node, we check if they are the current player, and
            // we add it
            foreach (Link link in _links)
            {
                if (link.GetOtherValue(this) == player)
                    links.Add(link);
            }
        }

        // nuke powerup uses the other player nodes. we omit node with powerups
        // on it (they won't disconnect)
        if (pw == EPowerUp.Nuke && !Fix)
        {
            foreach (Link link in _links)
            {
                if (link.GetOtherValue(this) == otherPlayer)
                    links.Add(link);
            }
        }
        return links;
    }

    /// <summary>
    /// Sets or removes the bridges of the node's links according to its status
    /// </summary>
    private void    RefreshNode()
    {
        // Links whose other end shares this node's Status get a bridge, and all others lose
        // theirs. A neutral node therefore bridges to its neutral neighbours.
        foreach (Link link in _links)
        {
            if (link.GetOtherValue(this) == Status)
            {
                link.SetBridge(Status);
            }
            else
            {
                link.DelBridge();
            }
        }
    }

    /// <summary>
    /// Puts the generator for the given node
    /// </summary>
    /// <param name="data"></param>
    /// <param name="others"></param>
    private void    PutGen(ControlData data, List<Link> others)
    {
        // we don't capture a node that might already be capturing
        if (_capturing == false)
        {
            // we keep track that the node is being captured
            _capturing = true;

            // we bind an update function
            onUpdate = (_) =>
            {
                OnUpdate(others, _);
            };

            // we bind the conquest function
            onConquest = () =>
            {
                OnConquest(data);
                RefreshNode();
                // Unlike ChangePossession, _capturing is cleared at conquest here, and link
                // progress was not reset before binding.
                _capturing = false;
                // The hidden bonus is added only when Player1 takes the node, but it is cleared
                // either way.
                if (Status == EPossession.Player1)
                {
                    Container.Get<PowerupManager>().Add(Bonus);
                }
                Bonus = EPowerUp.None;
            };
        }
        // Runs on every call, even when a capture is already bound, using the node's current
        // Status.
        RefreshNode();
    }

    /// <summary>
    /// Puts a nuke on the given node
    /// </summary>
    /// <param name="data"></param>
    /// <param name="others"></param>
    private void    PutNuke(ControlData data, List<Link> others)
    {
        // we don't capture a node that might already be capturing
        if (_capturing == false)
        {
            // we reset all of the nodes.
            foreach (Link link in others)
            {
                // Resets every link to an opponent's node. The list is empty when this node is
                // Fix.
                link.ResetAll();
            }

            //we reset the current node right away, since it is quite simple
            _colorer.SetColor(Color.white);
            // The colour is set without a fade, so EndOfCapture is never called and _capturing
            // stays false. Fix is left as it is.
            Status = EPossession.None;
            Active = false;
            SwapHouses();
        }
    }

    /// <summary>
    /// Tells if the current node can be used by the given player with the given
    /// powerup
    /// </summary>
    /// <param name="pw"></param>
    /// <param name="player"></param>
    /// <returns></returns>
    private bool    CanUse(EPowerUp pw, EPossession player)
    {
        // The checks below read the node's Status. PowerupManager must also allow the power-up.
        if (_capturing == true)
            return false;
        // gets the other player "team"
        EPossession otherPlayer = player == EPossession.Player1
            ? EPossession.Player2 : EPossession.Player1;


        if (Container.Get<PowerupManager>().CanUse(pw))
        {
            // generator can only be used on nodes that are not free
            if (pw == EPowerUp.Generator && Status != EPossession.None)
            {
                return true;
            }

            // nuke can only be used in other's nodes
            if (pw == EPowerUp.Nuke && Status == otherPlayer)
            {
                return true;
            }

            // spy can be used anywhere
            if (pw == EPowerUp.Spy)
            {
                // Spy has no ownership check.
                return true;
            }

            // booster can be used anywhere player has node
            if (pw == EPowerUp.Boost && Status == player)
            {
                return true;
            }

            // lock can only be used on the player's own nodes
            if (pw == EPowerUp.Lock && Status == player)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Clicks on the node with a certain powerup
    /// </summary>
    /// <param name="player"></param>
    /// <param name="pw"></param>
    /// <returns></returns>
    public bool     OnClick(EPossession player, EPowerUp pw)
    {
        // link power ups
        List<Link>  othLinks;

        // user can't be none (and never will be)
        if (player == EPossession.None)
            return false;

        // here, we capture the node. there are two cases, the first one is when
        // we did not possess the node we click.
        if (pw == EPowerUp.Capture && CanPossess(player))
        {
            // we don't capture the node if we are already capturing another
            // node
            if (Container.Get<ClickManager>()?.IsCapturing == true)
                return false;
            // If Container.Get returns null, the check above is false and the capture goes ahead.
            _cachedData.active = true;
            _cachedData.status = player;

            // player1 gets the blue color, player2 gets red
            _cachedData.color = player == EPossession.Player1
                ? Color.blue : Color.red;

            // getting the nodes from which we may retrieve energy
            othLinks = GetOthLinks(pw, player);

            // we change the possession of the node
            ChangePossession(_cachedData, othLinks);
            return true;
        }
        if (pw == EPowerUp.Generator && CanUse(pw, player))
        {
            _cachedData.active = true;
            _cachedData.status = player;
            _cachedData.color = player == EPossession.Player1
                ? Color.blue : Color.red;
            othLinks = GetOthLinks(pw, player);
            PutGen(_cachedData, othLinks);
            Container.Get<PowerupManager>().Use(pw);
        }
        else if (pw == EPowerUp.Nuke && CanUse(pw, player))
        {
            _cachedData.active = true;
            // Nuke caches a neutral white state before its links are gathered.
            _cachedData.status = EPossession.None;
            _cachedData.color = Color.white;
            othLinks = GetOthLinks(pw, player);
            PutNuke(_cachedData, othLinks);
            Container.Get<PowerupManager>().Use(pw);
        }
        else if (pw == EPowerUp.Spy && CanUse(pw, player))
        {
            Debug.Log("I've seen evreything");
            DiscoverNeighbours();
            Container.Get<PowerupManager>().Use(pw);
        }
        else if (pw == EPowerUp.Boost && CanUse(pw, player))
        {
            // Adds 50 permanently; for example, 10 becomes 60.
            _value += 50; 
            Container.Get<PowerupManager>().Use(pw);
        }
        else if (pw == EPowerUp.Lock && CanUse(pw, player))
        {
            // Fix makes Update skip the disconnection check until a conquest or HardSet writes Fix
            // again.
            Fix = true;
            _colorer.Activate(Color.yellow);
            Container.Get<PowerupManager>().Use(pw);
            // Fires the same event as a Player1 conquest, with _cost (-1000) as the payload,
            // whichever player used the lock.
            Container.Get<MessageManager>()?.FireEvent(ON_POSSESSION, _cost); 
        }

        // Power-up uses also end here and return false. Only a started capture returns true.
        return false;
    }

    /// <summary>
    /// Changes the node's visiblity according to a boolean value
    /// </summary>
    /// <param name="value"></param>
    public void     ToggleVisibility(bool value)
    {
        // The collider is switched with the model, so a hidden node has no collider.
        _coll.enabled = value;
        _model.SetActive(value);
        _base.enabled = value;
        _score.SetActive(value);

        // hide and display correct bonus
        Generateur.SetActive(false);
        Spy.SetActive(false);
        Nuke.SetActive(false);
        Boost.SetActive(false);
        // Only the four bonuses that have an icon swap Unknown for it. Lock and None leave Unknown
        // as it is.
        if (Bonus == EPowerUp.Nuke)
        {
            Unknown.SetActive(!value);
            Nuke.SetActive(value);
        }
        else if (Bonus == EPowerUp.Generator)
        {
            Unknown.SetActive(!value);
            Generateur.SetActive(value);
        }
        else if (Bonus == EPowerUp.Spy)
        {
            Unknown.SetActive(!value);
            Spy.SetActive(value);
        }
        else if (Bonus == EPowerUp.Boost)
        {
            Boost.SetActive(value);
            Unknown.SetActive(!value);
        }
    }
}
