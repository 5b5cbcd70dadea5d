/*
 * Each physics step, eases the camera toward the player's position with z fixed at -10; if there
 * is no player, the target is the camera's own position, so it stays still.
 */
using UnityEngine;

public class CamerFollowPlayer : MonoBehaviour
{
    [Range(1, 10)]
    public float speed = 3f;

    void FixedUpdate()
    {
        Vector3 pos = LevelManager.Instance.player != null ? LevelManager.Instance.player.transform.position : transform.position;
        pos.z = -10;
        // The step fraction is deltaTime × speed: with speed 3 and a 0.02 s step, the camera
        // closes 6% of the remaining gap.
        transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * speed);
    }
}
