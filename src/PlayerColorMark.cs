/*
 * Pairs a color mark name with a player material, and applies that material to the player renderer
 * on Awake and whenever ColorMark is set. PlayerMatColor reads the material's color under
 * playerMatColorName, and PlayerBoomSphereAnim uses it for its tint.
 */
using UnityEngine;

public class PlayerColorMark : MonoBehaviour
{
    [System.Serializable]
    public class MarkInfo
    {
        [SerializeField] public string colorMark;
        [SerializeField] public Material playerMat;
        [SerializeField] private string playerMatColorName = "_EmissionColor";

        public Color PlayerMatColor
        {
            get
            {
                return playerMat.GetColor(playerMatColorName);
            }
        }
    }
    [SerializeField] private Renderer playerRenderer;
    [SerializeField] private MarkInfo colorMark;

    private void Awake()
    {
        UpdatePlayerColor();
    }

    public MarkInfo ColorMark
    {
        get
        {
            return colorMark;
        }
        set
        {
            colorMark = value;
            UpdatePlayerColor();
        }
    }

    private void UpdatePlayerColor()
    {
        // Assigns the configured material asset itself, so changing ColorMark swaps the player's
        // whole material.
        playerRenderer.material = colorMark.playerMat;
    }
}
