/*
 * Spins the object each frame by rotateSpeed scaled by the current spline speed over the initial
 * speed, so at double speed it turns twice as fast.
 */
using UnityEngine;

public class PlayerRotate : MonoBehaviour
{
    [SerializeField] private Vector3 rotateSpeed;
    [SerializeField] private Playermovement playermovement;
    private float basePlayerSpeed = -1;

    private void Update()
    {
        // -1 means the base speed has not been read yet; the first Update fetches it.
        if (basePlayerSpeed < 0)
        {
            basePlayerSpeed = CurvyMainGameController.Instance.initPlayerSpeed;
        }
        var playerSpeed = playermovement.PlayerSplineSpeed;
        if (playerSpeed > 0)
        {
            transform.Rotate(rotateSpeed * Time.deltaTime * playerSpeed / basePlayerSpeed);
        }
    }
}
