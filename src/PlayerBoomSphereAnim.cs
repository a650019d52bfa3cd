/*
 * Plays a one-shot burst: the sphere takes the player's mark color at 0.6 alpha, then over
 * disappearTime fades to transparent while growing to ten times unit scale, and it deactivates
 * itself when the fade ends.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerBoomSphereAnim : MonoBehaviour
{
    private Renderer sphereRenderer;
    [SerializeField] private PlayerColorMark playerColorMark;
    [SerializeField] private string colorName = "_TintColor";
    [SerializeField] private float disappearTime = 0.6f;

    private void Awake()
    {
        sphereRenderer = GetComponent<Renderer>();
        // An explicit per-object copy, so the fade does not recolor other objects that share the
        // material.
        sphereRenderer.material = new Material(sphereRenderer.material);
    }

    private void Start()
    {
        var color = playerColorMark.ColorMark.PlayerMatColor;
        color.a = 0.6f;
        sphereRenderer.material.SetColor(colorName, color);
        color.a = 0;
        sphereRenderer.material.DOColor(color, colorName, disappearTime).onComplete = () =>
        {
            gameObject.SetActive(false);
        };
        transform.DOScale(Vector3.one * 10, disappearTime);
    }
}
