/*
 * Gives the player an upward impulse of jumpForce when it collides with an object tagged Jumper,
 * and disables itself on OnGameOver.
 */
using UnityEngine;

public class PlayerJump : MonoBehaviour
{
    private Rigidbody rb;
    public float jumpForce = 15;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.collider.CompareTag("Jumper"))
        {
            rb.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
        }
    }

    private void OnGameOver()
    {
        this.enabled = false;
    }
}
