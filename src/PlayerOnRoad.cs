/*
 * When the player enters a Road trigger, it reports readiness to GameController and stops physics
 * motion by turning off gravity and zeroing both velocities. With invincible set, it also disables
 * the player's collider.
 */
using UnityEngine;

public class PlayerOnRoad : MonoBehaviour
{
    [SerializeField] private bool invincible;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Road"))
        {
            GameController.Instance.SetPlayerReady();
            var rb = GetComponent<Rigidbody>();
            rb.useGravity = false;
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            if (invincible)
            {
                GetComponent<Collider>().enabled = false;
            }
        }
    }
}
