/*
 * When the player enters this trigger, it freezes time, releases the tutorial hold and moves
 * itself to (0, 20, 0) until initEnemy places it again.
 */
using UnityEngine;

public class TutorialTrap : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        string tagStr = other.gameObject.tag;

        if (tagStr == "Player")
        {
            TutorialManager.instance.pauseScreen();
            TutorialManager.instance.setUnHold();
            _hideMe();
        }
    }

    void _hideMe()
    { 
        transform.position = new Vector3(0F, 20F, 0F);
    }


}
