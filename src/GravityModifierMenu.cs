/*
 * Every two seconds, sets the child particle system's gravity modifier to a random value between
 * -2 and 2, for as long as the object lives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GravityModifierMenu : MonoBehaviour
{
    public ParticleSystem  sparkle;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Gravityswap());

        sparkle = GetComponentInChildren<ParticleSystem>();
    }

    private IEnumerator     Gravityswap()
    {
        while (true)
        {
            // The wait comes first, so Start has set sparkle before the loop reads it.
            yield return new WaitForSeconds(2);

            sparkle.gravityModifier = Random.Range(-2f, 2f);
        }

    }
}
