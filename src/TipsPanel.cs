/*
 * A tip overlay that GetPanel instantiates from a prefab under a canvas and ShowPanel makes
 * visible. Any key press or touch closes it: the overlay hides, runs the optional callback once
 * and destroys itself.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TipsPanel : MonoBehaviour
{
    private Action closeCallback;
    private void Update()
    {
        if (Input.anyKeyDown || Input.touchCount > 0)
        {
            ClosePanel();
        }
    }

    private void ClosePanel()
    {
        this.gameObject.SetActive(false);
        // The callback runs before Destroy, and the object stays alive until the end of the frame.
        closeCallback?.Invoke();
        Destroy(this.gameObject);
    }

    public void ShowPanel(Action closeCallback = null)
    {
        this.closeCallback = closeCallback;
        this.gameObject.SetActive(true);
    }

    public static TipsPanel GetPanel(GameObject tipsPanelPrefab,Canvas canvas)
    {
        return GameObject.Instantiate(tipsPanelPrefab, canvas.transform).GetComponent<TipsPanel>();
    }
}
