using System.Collections;
using UnityEngine;

/// <summary>
/// Applies a color to a renderer's object material with an update function.
/// </summary>
public class UpdateColor : MonoBehaviour
{
    private Material    _material;
    private Renderer    _renderer;

    [SerializeField]
    private float       _progress;
    [SerializeField]
    private float       _speed = 0.5f;

    [SerializeField]
    private Color       beg = Color.white;
    [SerializeField]
    private Color       end = Color.blue;
    private Coroutine   _coroutine;

    private void    Awake()
    {
        _renderer = GetComponent<Renderer>();
        // Renderer.material gives this renderer its own material copy, so recolouring one node
        // leaves others that share the asset untouched.
        _material = _renderer.material;
    }

    /// <summary>
    /// Gets the current material's color
    /// </summary>
    /// <returns></returns>
    public Color    GetColor()
    {
        return _material.color;
    }

    /// <summary>
    /// Activates the color changing
    /// </summary>
    /// <param name="color"></param>
    public void     Activate(Color color)
    {
        // Earlier fades are not stopped. If several run at once, each writes the colour every
        // frame.
        _coroutine = StartCoroutine(ChangeColor(color));
    }

    /// <summary>
    /// Sets a color to the material
    /// </summary>
    /// <param name="color"></param>
    public void     SetColor(Color color)
    {
        _material.color = color;
    }

    /// <summary>
    /// Animates the color changing
    /// </summary>
    /// <returns></returns>
    private IEnumerator ChangeColor(Color color)
    {
        float progress = 0;
        while (progress < 1)
        {
            // Always fades from beg, not from the current colour. At _speed 0.5 a fade takes about
            // 2 seconds.
            progress += Time.deltaTime * _speed;
            _material.color = Color.Lerp(beg, color, progress);
            yield return null;
        }
        // The parent must carry a Node. Every finished fade, including one started by a
        // disconnection, ends its capture state.
        transform.parent.GetComponent<Node>().EndOfCapture();
    }
}
