/*
 * Keeps the score and money earned in one round and mirrors them into the optional text fields.
 * Every money addition also goes to PlayerWarehouse.PlayerMoney, so the round total and the stored
 * balance grow together.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameHUD : MonoBehaviour
{
    [SerializeField] private Text scoreText;
    [SerializeField] private Text moneyText;

    public int Score { get; private set; }

    public int Money { get; private set; }

    private void Start()
    {
        Score = 0;
        // Adding 0 only refreshes the text from the reset value.
        AddScore(0);
        Money = 0;
        AddMoney(0);
    }

    public void AddScore(int scoreAddition)
    {
        Score += scoreAddition;
        if (scoreText != null)
        {
            scoreText.text = Score.ToString();
        }
    }

    public void AddMoney(int moneyAddition)
    {
        Money += moneyAddition;
        PlayerWarehouse.PlayerMoney += moneyAddition;
        if (moneyText != null)
        {
            moneyText.text = Money.ToString();
        }
    }
}
