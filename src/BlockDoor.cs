/*
 * While a game is running, a Player entering this trigger ends the round through
 * CurvyMainGameController and plays the player's own AudioSource.
 */
using UnityEngine;
using DG.Tweening;

public class BlockDoor : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (!GameController.Instance.IsGaming)
        {
            return;
        }
        if (other.CompareTag("Player"))
        {
            CurvyMainGameController.Instance.GameOver();
            AudioManager.PlayEffect(other.GetComponent<AudioSource>());
        }
    }
}
