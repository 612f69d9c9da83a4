using UnityEngine;

/// <summary>
/// Moves its object, stopped by the solid colliders that rays from its box's edges hit, and
/// records which sides touched something.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class Controller2D : MonoBehaviour
{
    public struct CollisionInfo
    {
        public bool above, below, left, right;

        public void Reset()
        {
            above = below = left = right = false;
        }
    }

    public CollisionInfo collisions;
    public bool HandlePhysic = true;

    // Rays start this far inside the box, so they never count the hero's own collider.
    private const float _skinWidth = 0.015f;
    private const int _rayCount = 4;

    private BoxCollider2D _collider;

    void Awake()
    {
        _collider = GetComponent<BoxCollider2D>();
    }

    public void Move(Vector3 amount, Vector2 input)
    {
        collisions.Reset();

        if (HandlePhysic)
        {
            Bounds bounds = _collider.bounds;
            Vector2 min = new Vector2(bounds.min.x + _skinWidth, bounds.min.y + _skinWidth);
            Vector2 max = new Vector2(bounds.max.x - _skinWidth, bounds.max.y - _skinWidth);

            _horizontalCollisions(ref amount, input, min, max);
            if (amount.y != 0f)
            {
                _verticalCollisions(ref amount, min, max);
            }
        }

        transform.Translate(amount, Space.World);
    }

    /// <summary>
    /// Standing still, the rays still feel a skin's width ahead in the input's direction, so a wall
    /// that the hero pushes against keeps counting as touched.
    /// </summary>
    private void _horizontalCollisions(ref Vector3 amount, Vector2 input, Vector2 min, Vector2 max)
    {
        float dirX = (amount.x != 0f) ? amount.x : input.x;
        if (dirX == 0f)
        {
            return;
        }
        dirX = (dirX > 0f) ? 1f : -1f;

        float rayLength = Mathf.Abs(amount.x) + _skinWidth;
        if (rayLength < 2 * _skinWidth)
        {
            rayLength = 2 * _skinWidth;
        }

        for (int i = 0; i < _rayCount; i++)
        {
            Vector2 origin = new Vector2((dirX > 0f) ? max.x : min.x, min.y + (max.y - min.y) * i / (_rayCount - 1));
            RaycastHit2D hit = Physics2D.Raycast(origin, Vector2.right * dirX, rayLength);
            if (hit)
            {
                // Later rays only look as far as the nearest hit so far.
                rayLength = hit.distance;
                if (amount.x * dirX > hit.distance - _skinWidth)
                {
                    amount.x = (hit.distance - _skinWidth) * dirX;
                }
                collisions.left = dirX < 0f;
                collisions.right = dirX > 0f;
            }
        }
    }

    private void _verticalCollisions(ref Vector3 amount, Vector2 min, Vector2 max)
    {
        float dirY = (amount.y > 0f) ? 1f : -1f;
        float rayLength = Mathf.Abs(amount.y) + _skinWidth;

        for (int i = 0; i < _rayCount; i++)
        {
            // Cast from where the horizontal move has already taken the box.
            Vector2 origin = new Vector2(min.x + amount.x + (max.x - min.x) * i / (_rayCount - 1), (dirY > 0f) ? max.y : min.y);
            RaycastHit2D hit = Physics2D.Raycast(origin, Vector2.up * dirY, rayLength);
            if (hit)
            {
                rayLength = hit.distance;
                amount.y = (hit.distance - _skinWidth) * dirY;
                collisions.below = dirY < 0f;
                collisions.above = dirY > 0f;
            }
        }
    }
}
