/*
 * Keeps the player's power-up stock and shows it in UI text fields. Add raises a count, CanUse
 * decides whether a power-up may be spent, and Use lowers a count or marks Lock spent; both then
 * refresh every label. Capture is unlimited and shown as "∞". Lock can be used once, and only once
 * ScoreManager's score exceeds 1000.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupManager : MonoBehaviour, IManager
{
    [SerializeField]
    private Text _spyText;
    int _spystock = 0;
    [SerializeField]
    private Text _captureText;
    [SerializeField]
    private Text _genText;
    int _genstock = 0;
    [SerializeField]
    private Text _nukeText;
    int _nukestock = 0;
    [SerializeField]
    private Text _boostText;
    int _booststock = 0;
    [SerializeField]
    private Text _LockText;
    /// <summary>
    /// The Lock label shows !LockUsed, so "True" means Lock is still available.
    /// </summary>
    bool LockUsed = false;

    private void Awake()
    {
        Container.Register<PowerupManager>(this);
    }
    // Start is called before the first frame update
    void Start()
    {
        _spyText.text = $"{_spystock}";
        _captureText.text = $"∞";
        _LockText.text = $"{!LockUsed}";
        _genText.text = $"{_genstock}";
        _nukeText.text = $"{_nukestock}";
        _boostText.text = $"{_booststock}";
    }

    void Update_stock()
    {
        _spyText.text = $"{_spystock}";
        _captureText.text = $"∞";
        _LockText.text = $"{!LockUsed}";
        _genText.text = $"{_genstock}";
        _nukeText.text = $"{_nukestock}";
        _boostText.text = $"{_booststock}";
    }

    /// <summary>
    /// Capture and Lock have no count, so Add for them only refreshes the labels.
    /// </summary>
    public void Add(EPowerUp pw)
    {
        if (pw == EPowerUp.Nuke)
        {
            _nukestock++;
        }
        else if (pw == EPowerUp.Generator)
        {
            _genstock++;
        }
        else if (pw == EPowerUp.Spy)
        {
            _spystock++;
        }
        else if (pw == EPowerUp.Boost)
        {
            _booststock++;

        }
        Update_stock();
    }

    /// <summary>
    /// Example: Lock at score 1000 returns false because the test is strictly greater; at 1001 and
    /// unused it returns true.
    /// </summary>
    public bool CanUse(EPowerUp pw)
    {

        if (pw == EPowerUp.Capture)
        {
            return true;
        }
        if (pw == EPowerUp.Nuke)
        {
            return _nukestock > 0;
        }
        if (pw == EPowerUp.Generator)
        {
            return _genstock > 0;
        }
        if (pw == EPowerUp.Spy)
        {
            return _spystock > 0;
        }
        if (pw == EPowerUp.Boost)
        {
            return _booststock > 0;
        }
        if (pw == EPowerUp.Lock && Container.Get<ScoreManager>().Value() > 1000 && !LockUsed)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Use checks nothing itself; callers are expected to check CanUse first, since a count of 0
    /// would become -1.
    /// </summary>
    public void Use(EPowerUp pw)
    {
        if (pw == EPowerUp.Nuke)
        {
            _nukestock--;
        }
        else if (pw == EPowerUp.Generator)
        {
            _genstock--;
        }

        else if (pw == EPowerUp.Spy)
        {
            _spystock--;
        }
        else if (pw == EPowerUp.Boost)
        {
            _booststock--;
        }
        else if (pw == EPowerUp.Lock)
        {
            LockUsed = true;
        }
        Update_stock();
    }

    private void OnDestroy()
    {
        Container.Unregister<PowerupManager>();
    }
}
