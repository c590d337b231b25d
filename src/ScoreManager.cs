/*
 * Keeps and shows the player's score by adding every Node.ON_POSSESSION payload. Once
 * TimeManager's whole-second timer passes 120, it shows the win text and quits five seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour, IManager
{
    [SerializeField]
    private Text _scoreText;
    [SerializeField]
    private GameObject _winText;
    private int _scoreValue = 0;

    private void Awake()
    {
        Container.Register<ScoreManager>(this);
    }

    void Start()
    {
        // The handler is added in Start, after MessageManager has registered and built its table
        // in Awake.
        Container.Get<MessageManager>().Register(Node.ON_POSSESSION, UpdateScore);
    }

    private void UpdateScore(object obj)
    {
        // The payload must be a boxed int, as NodeManager sends.
        _scoreValue += (int)obj;
        _scoreText.text = $"  Score: {_scoreValue}";
    }

    // Update is called once per frame
    void Update()
    {
        // Timer() first exceeds 120 at 121 whole seconds, and from then on the condition holds
        // every frame, starting another EndInFive each time; the first to finish quits.
        if (Container.Get<TimeManager>().Timer() > 120)
        {
            _winText.SetActive(true);
            StartCoroutine(EndInFive());
        }
    }

    IEnumerator EndInFive()
    {
        yield return new WaitForSeconds(5);
        Application.Quit();
    }

    public int Value()
    {
        return _scoreValue;
    }

    private void OnDestroy()
    {
        Container.Unregister<ScoreManager>();
    }

}
