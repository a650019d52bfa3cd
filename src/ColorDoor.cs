using UnityEngine;

public class ColorDoor : MonoBehaviour
{
	public static int scoreAddition = 1;

	[SerializeField] private PlayerColorMark.MarkInfo colorMark;

	private void OnTriggerEnter(Collider other)
	{
		if (!GameController.Instance.IsGaming || !other.CompareTag("Player"))
		{
			return;
		}
		var playerColorMark = other.GetComponentInChildren<PlayerColorMark>();
		if (playerColorMark.ColorMark.colorMark == colorMark.colorMark)
		{
			scoreAddition++;
		}
		else
		{
			playerColorMark.ColorMark = colorMark;
			other.BroadcastMessage("OnExchange", colorMark.PlayerMatColor, SendMessageOptions.DontRequireReceiver);
			scoreAddition = 1;
		}
		CurvyMainGameController.Instance.gameHUD.AddScore(scoreAddition);
		PlayerWarehouse.BestComboRecord = scoreAddition;
	}
}
