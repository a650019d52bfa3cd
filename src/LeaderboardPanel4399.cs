/*
 * Shows the web leaderboard as text: on start it subscribes to the bridge's rank event and
 * requests ranks, then unsubscribes on the first reply or on close.
 */
using UnityEngine;
using UnityEngine.UI;


public class LeaderboardPanel4399 : MonoBehaviour
{
    public Text rankListText;
    void Start()
    {
        rankListText.text = "Loading...";
        GetRanking();
    }

    void GetRanking()
    {
        Game4399Bridge.getRankingCallback += Game4399Bridge_getRankingCallback;
        Game4399Bridge.GetRank();
    }

    void Game4399Bridge_getRankingCallback(bool suc, Game4399Bridge.GetRankResult result)
    {
        Game4399Bridge.getRankingCallback -= Game4399Bridge_getRankingCallback;
        if (suc && result != null && result.data != null && result.data.Length>0)
        {
            var ranklist = string.Empty;
            foreach (var info in result.data)
            {
                // Two entries give Score:120,Rank:1 and Score:90,Rank:2 on separate lines; a
                // successful reply with no entries shows No Data instead.
                ranklist += string.Format("Score:{0},Rank:{1}\n", info.score, info.rank);
            }
            rankListText.text = ranklist;
        }
        else if (!suc)
        {
            rankListText.text = "Fail To Load Data";
        }
        else
        {
            rankListText.text = "No Data";
        }
    }

    public void OnClickClose()
	{
		Game4399Bridge.getRankingCallback -= Game4399Bridge_getRankingCallback;
		Destroy (gameObject);
	}

	public void OnClickPanel()
	{

	}

	public static void ShowLeaderboardPanel()
	{
		// Parents the panel under whichever active Canvas FindObjectOfType returns first.
		var root = GameObject.FindObjectOfType<Canvas> ();
        Instantiate(Game4399.Instance.leaderBoardPrefab, root.transform);
    }
}
