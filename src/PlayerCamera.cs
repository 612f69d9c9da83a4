/*
 * Follows the hero horizontally in LateUpdate, after the frame's movement, keeping the camera's
 * own y and z; changeFace flips the lead side.
 */
using UnityEngine;

/// <summary>
/// Keeps the camera on the hero's x, aheadDistance ahead of where the hero faces.
/// </summary>
public class PlayerCamera : MonoBehaviour
{
    public static PlayerCamera instance = null;

    public float aheadDistance = 3f;

    private bool _isFacingRight = true;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void LateUpdate()
    {
        if (Player.instance != null)
        {
            // With the default 3, a hero at x 10 facing left puts the camera at 7.
            float ahead = _isFacingRight ? aheadDistance : -aheadDistance;
            transform.position = new Vector3(Player.instance.getX() + ahead, transform.position.y, transform.position.z);
        }
    }

    public void changeFace(bool right)
    {
        _isFacingRight = right;
    }

    public float getX()
    {
        return transform.position.x;
    }
}
