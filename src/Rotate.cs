using UnityEngine;

public class Rotate : MonoBehaviour
{
    private float   speed;

    // Start is called before the first frame update
    void Start()
    {
        speed = 30f;
    }

    // Update is called once per frame
    void Update()
    {
        // 30 degrees per second about the local x axis.
        transform.Rotate(Time.deltaTime * speed, 0f, 0f);
    }
}
