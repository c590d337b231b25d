/*
 * Shows the seconds since the level loaded, to one decimal, and keeps the whole-second count
 * returned by Timer(), which ScoreManager polls.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeManager : MonoBehaviour, IManager
{
    [SerializeField]
    private Text _timer;
    int _seconds;

    private void Awake()
    {
        Container.Register<TimeManager>(this);
    }
    // Update is called once per frame
    void Update()
    {
        // Truncation rather than rounding: 12.37 becomes 123, then 12.3 shown, and _seconds
        // becomes 12.
        var time = (int)(Time.timeSinceLevelLoad * 10) / 10f;
        _seconds = (int)time;
        if (_timer != null)
            _timer.text = $"Timer: {time}";
    }

    public int Timer()
    {
        return _seconds;
    }

    private void OnDestroy()
    {
        Container.Unregister<TimeManager>();
    }

}
