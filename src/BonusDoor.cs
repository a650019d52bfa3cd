/*
 * A trigger door that, when the player enters it while a game runs, handles the hit once and
 * broadcasts OnPlayerTrigDoor to every object under its parent, where handlers such as
 * BonusHandler react. Awake caches the starting scale and tint so OnReset can restore the door for
 * reuse. ScaleDisappear tweens the door to twice its original size and zero alpha over
 * disappearTime.
 */
using UnityEngine;
using DG.Tweening;

public class BonusDoor : MonoBehaviour
{
    public enum BonusType
    {
        GameOver,
        Money,
        Score
    }
    public BonusType bonusType;
    public int bonus;
    public string bonusInfo;
    private Renderer rb;
    [SerializeField] private GameObject questionMark;
    private Color originColor;
    private Vector3 originScale;
    public string colorName = "_TintColor";
    public float disappearTime = 0.2f;

    private void Awake()
    {
        rb = GetComponent<Renderer>();
        originScale = transform.localScale;
        // The colorName property must exist on the material, since both the reset and the fade
        // tweens rely on this cached value.
        originColor = rb.material.GetColor(colorName);
    }

    private void OnReset()
    {
        GetComponent<Collider>().enabled = true;
        transform.localScale = originScale;
        rb.material.SetColor(colorName, originColor);
        ShowQuestionMark(true);
    }

    public void ShowQuestionMark(bool value)
    {
        questionMark.SetActive(value);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!GameController.Instance.IsGaming)
        {
            return;
        }
        if (other.CompareTag("Player"))
        {
            this.TrigDoor();
        }
    }


    public void TrigDoor(bool trigCenter = false)
    {
        Collider collider = GetComponent<Collider>();
        // A disabled collider marks the door as already triggered, so repeated calls do nothing
        // until OnReset enables it again.
        if (!collider.enabled)
        {
            return;
        }
        collider.enabled = false;
        ShowQuestionMark(false);
        transform.parent.BroadcastMessage("OnPlayerTrigDoor", SendMessageOptions.DontRequireReceiver);
    }

    public void ScaleDisappear()
    {
        Color color = originColor;
        color.a = 0;
        transform.DOScale(originScale * 2, disappearTime);
        DoColor(color);
    }

    public void DoColor(Color color)
    {
        rb.material.DOColor(color, colorName, disappearTime);
    }
}
