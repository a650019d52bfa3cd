/*
 * Connects Unity to the hosting web page: static methods call page functions through
 * Application.ExternalCall, and public instance methods receive JSON replies, parse them with
 * JsonUtility and raise static events. Score reports arrive through FromH5ReportScoreCallback and
 * rank lists through FromH5GetRankCallback. Because the events are static, subscribers must remove
 * themselves, as the leaderboard panel does.
 */
using UnityEngine;
using System;

public class Game4399Bridge : MonoBehaviour
{
    /// <summary>
    /// Field names must match the JSON keys, because JsonUtility maps by name.
    /// </summary>
    [Serializable]
    public class Game4399JsonParam
    {
        public int code;
        public string message;
    }
    [Serializable]
    public class ReportScoreResult:Game4399JsonParam
    {
        public RankInfo data;
    }
    [Serializable]
    public class GetRankResult:Game4399JsonParam
    {
        public RankInfo[] data;
    }
    [Serializable]
    public class RankInfo
    {
        public int rank;
        public long score;
    }
    public delegate void ReportScoreCallback(bool suc, ReportScoreResult result);
    public static event ReportScoreCallback reportScoreCallback;

    public delegate void GetRankingCallback(bool suc, GetRankResult result);
    public static event GetRankingCallback getRankingCallback;
    
    void Awake()
    {
        Destroy(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        Application.ExternalCall("FromUnityMessage", "Hello H5, I am Unity!");
    }

    public void FromH5ReportScoreCallback(string json)
    {
        if (reportScoreCallback != null)
        {
            ReportScoreResult result = null;
            bool suc = false;
            try
            {
                // An empty reply still raises the event, with suc false and a null result.
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonUtility.FromJson<ReportScoreResult>(json);
                    // Only code 10000 counts as success; any other code passes the parsed result
                    // with suc false.
                    suc = result.code == 10000;
                }
                reportScoreCallback(suc, result);
            }
            catch(Exception ex)
            {
                // Parse failures and exceptions thrown by subscribers are written to the page's
                // console.log, not to the Unity log.
                Application.ExternalCall("console.log", ex.Message);
            }
        }
        else
        {
            Application.ExternalCall("console.log", "null report score callback");
        }
    }

    public void FromH5GetRankCallback(string json)
    {
        if (getRankingCallback != null)
        {
            GetRankResult result = null;
            bool suc = false;
            try
            {
                if (!string.IsNullOrEmpty(json))
                {
                    result = JsonUtility.FromJson<GetRankResult>(json);
                    suc = result.code == 10000;
                }
                getRankingCallback(suc, result);
            }
            catch (Exception ex)
            {
                Application.ExternalCall("console.log", ex.Message);
            }
        }
        else
        {
            Application.ExternalCall("console.log", "null get rank callback");
        }
    }


    public void FromH5Message(string message)
    {
        Debug.Log("From H5:"+message);
    }
    

    public static void Report4399Score(bool newRecord, long best)
    {
        // The score is cast to int, so a best above int.MaxValue wraps around before it reaches
        // the page.
        Application.ExternalCall("reportScore", (int)best);
    }

    public static void GetRank()
    {
        Application.ExternalCall("getRank");
    }

    public static void MoreGame()
    {
        Application.ExternalCall("moreGame");
    }
}
