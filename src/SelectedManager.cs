/*
 * Tracks the selected power-up and shows its name in a UI text. UpdateSelected picks the matching
 * label constant and stores the value in Selected, which ClickManager reads when a node is
 * clicked. Both the label and Selected start at Capture.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedManager : MonoBehaviour, IManager
{
    private const string CAPTURE = "CAPTURE";
    private const string NUKE = "NUKE";
    private const string GENERATOR = "GENERATOR";
    private const string SPY = "SPY";
    private const string BOOST = "BOOST";
    private const string LOCK = "LOCK";

    [SerializeField]
    private Text _selectedText;
    /// <summary>
    /// Being a public field, Selected can be set directly, which leaves the label unchanged.
    /// </summary>
    public EPowerUp Selected = EPowerUp.Capture;

    private void Awake()
    {
        Selected = EPowerUp.Capture;
        Container.Register<SelectedManager>(this);
    }

    // Start is called before the first frame update
    void Start()
    {
        _selectedText.text = CAPTURE;
    }

    /// <summary>
    /// Each check stands alone: a value outside the six leaves the label as it was but is still
    /// stored in Selected.
    /// </summary>
    public void UpdateSelected(EPowerUp pw)
    {
        if (pw == EPowerUp.Capture)
        {
            _selectedText.text = CAPTURE;
        }
        if (pw == EPowerUp.Nuke)
        {
            _selectedText.text = NUKE;
        }
        if (pw == EPowerUp.Generator)
        {
            _selectedText.text = GENERATOR;
        }
        if (pw == EPowerUp.Spy)
        {
            _selectedText.text = SPY;
        }
        if (pw == EPowerUp.Boost)
        {
            _selectedText.text = BOOST;
        }
        if (pw == EPowerUp.Lock)
        {
            _selectedText.text = LOCK;
        }
        Selected = pw;
    }

    private void OnDestroy()
    {
        Container.Unregister<SelectedManager>();
    }
}
