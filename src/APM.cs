/*
 * Once per second, turns the player's click count from ClickManager into a smoothed, randomly
 * jittered actions-per-second figure and sets apms with it, which passes the figure to Callback.
 * Awake derives the weights from _beta. Start fetches ClickManager from Container. Update blends
 * the count into apmsEWA, scales and jitters it, then zeroes the shared counter so each one-second
 * window starts fresh.
 */
using System;
using UnityEngine;

public class APM : MonoBehaviour
{
    private float _beta = 0.78f;
    private float _sampleWeight;
    private int _biasCorrection;
    private float _similarityPercent = 0.95f;
    private float _diSimPercent;
    private float _eccentricityPercent = 0.15f;
    private ClickManager _cM;
    public float timeLastCheck = 0f;

    public Action<float> Callback { get; set; }

    private float _apms;

    public float apms
    {
        get { return _apms; }
        set
        {
            _apms = value;
            Callback?.Invoke(value);
        }
    }

    public int index = 0;

    public float apmsEWA = 1f;

    private void Awake()
    {
        _sampleWeight = 1f - _beta;
        // With beta 0.78 the sample weight is 0.22, and 1 / 0.22 ≈ 4.55 truncates to 4; the Min
        // caps the value at 100 as beta approaches 1.
        _biasCorrection = (int)(Mathf.Min((1f / _sampleWeight), 100)); // time of initialisation
        _diSimPercent = 1 - _similarityPercent;
        Debug.LogFormat("{0} {1} {2}", _sampleWeight, _biasCorrection, _diSimPercent);
    }

    private void Start()
    {
        _cM = Container.Get<ClickManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_cM == null)
        {
            Debug.Log("no CM");
        }
        float timeActual = Time.time;
        float elapsedTime = timeActual - timeLastCheck;
        // The block runs only once at least one second has passed since timeLastCheck, and
        // timeLastCheck then moves to the current time.
        if (elapsedTime >= 1)
        {
            index++;

            // Formula we are using :
            // apmsEWA(t) = beta * apmsEWA(t-1) + ( 1 - beta ) * apmsPlayer(t)

            apmsEWA = _beta * apmsEWA + _sampleWeight * _cM.apmsPlayer;
            // Example: apmsEWA 2 gives 2 × 1.15 = 2.3, then a random factor between 0.95 and 1.05
            // makes roughly 2.19 to 2.42.
            float sample = apmsEWA * (1f + _eccentricityPercent);
            sample *= UnityEngine.Random.Range(_similarityPercent, 1f + _diSimPercent);
            // Each assignment to apms fires Callback, so the sample is clamped first and assigned
            // once.
            if (sample <= 1f)
            {
                sample = 1f;
            }
            apms = sample;
            // The floor at 1 is applied after apms is computed, so it only shapes the next
            // second's blend and keeps the average from sinking toward zero while the player
            // idles.
            if (apmsEWA <= 1f)
            {
                apmsEWA = 1f;
            }
            Debug.LogFormat("EWA {1} amps {0} player {2}", apms, apmsEWA, _cM.apmsPlayer);
            // The counter is a field of ClickManager, so zeroing it here makes apmsPlayer a
            // per-second count.
            _cM.apmsPlayer = 0;
            timeLastCheck = timeActual;
        }
    }
}
