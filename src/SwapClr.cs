/*
 * Switches between the neutral, red and blue models on the N, R and B keys, and plays smoke,
 * sparkle and both sounds on each press.
 */
using UnityEngine;

public class SwapClr : MonoBehaviour
{

    public GameObject   neutral;
    public GameObject   red;
    public GameObject   blue;
    public ParticleSystem   smoke;
    public ParticleSystem   sparkle;
    public AudioSource morse;
    public AudioSource capture;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Each key turns on one model and turns off the other two, so only the chosen one shows
        // afterwards.
        if (Input.GetKeyDown(KeyCode.B))
        {
            neutral.SetActive(false);
            blue.SetActive(true);
            red.SetActive(false);
            smoke.Play();
            sparkle.Play();
            morse.Play();
            capture.Play();
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            neutral.SetActive(false);
            red.SetActive(true);
            blue.SetActive(false);
            smoke.Play();
            sparkle.Play();
            morse.Play();
            capture.Play();
        }


        // Going back to neutral plays the same effects and sounds as a capture.
        if (Input.GetKeyDown(KeyCode.N))
        {
            neutral.SetActive(true);
            red.SetActive(false);
            blue.SetActive(false);

            smoke.Play();
            sparkle.Play();
            morse.Play();
            capture.Play();
        }
    }
}
