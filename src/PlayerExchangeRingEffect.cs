/*
 * On OnExchange, a ring sprite in the given color grows from zero to four times scale over 1 s
 * while it fades to transparent over 0.8 s, then hides, with a sound. OnSpawn hides the ring.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerExchangeRingEffect : MonoBehaviour
{
    [SerializeField] private SpriteRenderer exchangeEffectSprite;
    [SerializeField] private AudioClip soundEffect;

    private void OnExchange(Color color)
    {
        exchangeEffectSprite.transform.localScale = Vector3.zero;
        exchangeEffectSprite.color = color;
        Color endColor = color;
        endColor.a = 0;
        exchangeEffectSprite.gameObject.SetActive(true);
        exchangeEffectSprite.transform.DOScale(Vector3.one * 4, 1);
        // The fade ends before the scale tween, so the ring disappears at 0.8 s while it is still
        // growing.
        exchangeEffectSprite.DOColor(endColor, 0.8f).onComplete = () =>
          {
              exchangeEffectSprite.gameObject.SetActive(false);
          };
        AudioManager.PlayEffect(soundEffect, 1);
    }

    private void OnSpawn()
    {
        exchangeEffectSprite.gameObject.SetActive(false);
    }
}
