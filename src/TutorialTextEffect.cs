/*
 * Pulses a UI element by growing its scale by stepVector each frame until x passes maxScaleX, then
 * shrinking it until x drops below 1, and repeating. stopEffect freezes the element at scale 1.
 */
using UnityEngine;

public class TutorialTextEffect : MonoBehaviour
{
    public float maxScaleX = 1.2F;
    public float maxScaleY = 1.2F;
    public Vector3 stepVector = new Vector3(0.01F, 0.01F, 0F);
    private bool _direction = true;
    private bool _doingEffect = true;

    // Use this for initialization
    void Start()
    {
        _resetTransform();
    }

    // Update is called once per frame
    void Update()
    {
        if (!_doingEffect)
        {
            return;
        }

        if (_direction)
        {
            // The step is applied per frame, not per second, so the pulse speed depends on frame
            // rate.
            GetComponent<RectTransform>().localScale += stepVector;
        }
        else
        {
            GetComponent<RectTransform>().localScale -= stepVector;
        }

        // With the defaults, 21 frames of growth take x from 1 to 1.21 and reverse the direction.
        if (GetComponent<RectTransform>().localScale.x > maxScaleX)
        {
            _direction = false;
        }
        else if (GetComponent<RectTransform>().localScale.x < 1F)
        {
            _direction = true;
        }
    }

    public void stopEffect()
    {
        _doingEffect = false;
        GetComponent<RectTransform>().localScale = new Vector3(1F, 1F, 1F);
    }

    void _resetTransform()
    {
        GetComponent<RectTransform>().localScale = new Vector3(1F, 1F, 1F);
    }
}
