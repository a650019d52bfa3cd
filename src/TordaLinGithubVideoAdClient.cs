/*
 * Fetches a JSON ad list, keeps it on disk for 12 hours, downloads the chosen content's image and
 * video into a cache folder, and decides what may show from a saved history of past shows. Init
 * hooks the client to TordaLin's one-second tick, which runs two retry countdowns, and to its own
 * ad events. OnAdWillStart starts a record, OnOpenAd marks it opened, and OnCloseAd saves it and
 * picks the next content. Only one content is ready at a time, and GetPlacement attaches it to
 * whichever placement is asked for.
 */
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using I2.Loc;

/// <summary>
/// Ad provider that reads a JSON ad list from TordaLinJsonUrl, caches media locally and applies
/// show limits using a persisted view history.
/// </summary>
public class TordaLinGithubVideoAdClient : IBTAdsProvider
{
    /// <summary>
    /// Media lives in the temporary cache, which the system may clear; CheckAdContentLoaded then
    /// finds the files missing and they are fetched again.
    /// </summary>
    static string AdContentLocalPath = Path.Combine(Application.temporaryCachePath, "TordaLinCaches");
    static string AdsJsonLocalPath = Path.Combine(Application.persistentDataPath, "TordaLinGithubVideoConfig.json");
    static string ShowAdsRecordJsonLocalPath = Path.Combine(Application.persistentDataPath, "TordaLinShowGithubVideoRecord.json");
    /// <summary>
    /// DownloadStorageFile writes the config here while it downloads, then moves it to
    /// AdsJsonLocalPath; ClearTmpFiles removes a leftover at Init.
    /// </summary>
    public static string AdsJsonLocalPathTmp { get { return AdsJsonLocalPath + ".tmp"; } }
    private AdsConfig adsConfig;
    private GithubVideoAdContent readyVideoAdContent;
    private ShowAdsRecords showAdsRecords;
    public string TordaLinJsonUrl { get; set; }
    public int ConfigVersion
    {
        get{
            return PlayerPrefs.GetInt("TordaLinGithubVideoAdClientConfigVersion", 0);
        }
        private set{
            PlayerPrefs.SetInt("TordaLinGithubVideoAdClientConfigVersion", value);
        }
    }
    /// <summary>
    /// AddShowAdsRecord drops the oldest records to keep the history at this size.
    /// </summary>
    private static int maxRecords = 200;
    private ShowAdsRecord showingAdRecord;
    /// <summary>
    /// Countdown in seconds for the next config download: -1 means none pending, 0 fires on the
    /// next tick, and a positive value counts down once per tick.
    /// </summary>
    private int retryLoadAdsAfterSec = -1;

    /// <summary>
    /// Same countdown for downloading the ready content's files; PrepareReadyAdContent sets it to 0
    /// when they are missing.
    /// </summary>
    private int retryLoadReadyAdContentAfterSec = -1;

    /// <summary>
    /// Returns the placement object from the config itself, after setting its AdContent to the
    /// current ready content, which may be null; returns null when there is no config or no id
    /// matches.
    /// </summary>
    public override TordaLinPlacement GetPlacement(string placementId)
    {
        if (this.adsConfig != null)
        {
            foreach (var placement in this.adsConfig.Placements)
            {
                if (placement.PlacementId == placementId)
                {
                    placement.AdContent = readyVideoAdContent;
                    return placement;
                }
            }
        }
        return null;
    }
    
    public override bool IsAdLoaded(string placementId)
    {
        var placement = this.GetPlacement(placementId) as GithubVideoPlacement;
        // Checks only the placement's limits here; the content's own limits were applied when it
        // was chosen as ready content.
        if (placement != null && this.SuitForShow(placement))
        {
            return this.readyVideoAdContent != null && this.CheckAdContentLoaded(readyVideoAdContent);
        }
        return false;
    }

    /// <summary>
    /// Both files must be on disk; because downloads land on a .tmp name and are moved only when
    /// complete, a path that exists holds a whole file.
    /// </summary>
    bool CheckAdContentLoaded(GithubVideoAdContent adContent)
    {
        return adContent != null
            && File.Exists(adContent.ImageLocalUrl)
            && File.Exists(adContent.VideoLocalUrl);
    }

    /// <summary>
    /// Downloads the ready content only when its files are missing; with no ready content there is
    /// nothing to load.
    /// </summary>
    public override void LoadPlacement(string placementId)
    {
        var placement = this.GetPlacement(placementId);
        if (placement != null && this.readyVideoAdContent != null && !this.CheckAdContentLoaded(this.readyVideoAdContent))
        {
            // Raises OnAdLoaded or OnAdFailedToLoad once LoadVideoAdContent finishes, after at
            // most three attempts. When the files already exist nothing is raised.
            LoadVideoAdContent(this.readyVideoAdContent, 0, (suc)=>{
                this.RaiseTordaLinEvent(new TordaLinEventArgs(){
                    AdsEventType = suc ? TordaLinEventArgs.EventType.OnAdLoaded : TordaLinEventArgs.EventType.OnAdFailedToLoad,
                    Placement = placement,
                    State = "AdVideo"
                });
            });
        }
    }

    /// <summary>
    /// A version above the stored one is saved and deletes the cached list, so LoadAdsConfig
    /// downloads afresh; for example, stored 2 and passed 3 gives 3 and no file. An equal or lower
    /// version changes nothing.
    /// </summary>
    void UpdateConfigVersion(int newVersion)
    {
        try
        {
            if (this.ConfigVersion < newVersion)
            {
                this.ConfigVersion = newVersion;
                if (File.Exists(AdsJsonLocalPath))
                {
                    File.Delete(AdsJsonLocalPath);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Needs TordaLin.InitTordaLin to have run first; with no instance, Init fails on the tick
    /// subscription and the error is only logged.
    /// </summary>
    public TordaLinGithubVideoAdClient(string tordalinJsonUrl, int configVersion)
    {
        this.TordaLinJsonUrl = tordalinJsonUrl;
        UpdateConfigVersion(configVersion);
        try
        {
            Init();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public void Init()
    {
        if (!Directory.Exists(AdContentLocalPath))
        {
            Directory.CreateDirectory(AdContentLocalPath);
        }
        this.retryLoadAdsAfterSec = -1;
        this.retryLoadReadyAdContentAfterSec = -1;
        TordaLin.Instance.OnOneSecTicking += this.OnOneSecTicking;
        this.OnTordaLinEvent += this.OnTordaLin;
        // Leftover .tmp files would make DownloadStorageFile treat those paths as downloading and
        // never call back, so they are removed first.
        this.ClearTmpFiles();
        // The history is loaded before the config because parsing the config picks ready content,
        // and SuitForShow reads the history.
        this.LoadShowAdsRecord();
        this.LoadAdsConfig();
    }

    /// <summary>
    /// A missing or unreadable file leaves a fresh, empty history in place.
    /// </summary>
    void LoadShowAdsRecord()
    {
        if (File.Exists(ShowAdsRecordJsonLocalPath))
        {
            try{
                var json = File.ReadAllText(ShowAdsRecordJsonLocalPath);
                this.showAdsRecords = JsonUtility.FromJson<ShowAdsRecords>(json);
            }catch(Exception e){
                Debug.LogException(e);
            }
        }
        if (this.showAdsRecords == null)
        {
            this.showAdsRecords = new ShowAdsRecords();
            this.showAdsRecords.Records = new List<ShowAdsRecord>();
        }
    }

    void StoreShowAdsRecord()
    {
        try{
            var json = JsonUtility.ToJson(this.showAdsRecords);
            File.WriteAllText(ShowAdsRecordJsonLocalPath, json);
        }catch(Exception e){
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Appends, trims from the front and writes the whole history to disk on every call. With 200
    /// records, adding one gives 201 and the loop removes the oldest, back to 200.
    /// </summary>
    void AddShowAdsRecord(ShowAdsRecord record)
    {
        this.showAdsRecords.Records.Add(record);
        for(int i=0;i<this.showAdsRecords.Records.Count - maxRecords; i++)
        {
            this.showAdsRecords.Records.RemoveAt(0);
        }
        this.StoreShowAdsRecord();
    }

    /// <summary>
    /// Fetches the image, then the video; a failure at either step starts over with retry + 1, and
    /// an image already on disk passes straight through. After three failed attempts (retry 0, 1,
    /// 2) completion gets false.
    /// </summary>
    void LoadVideoAdContent(GithubVideoAdContent adContent, int retry = 0, Action<bool> completion = null)
    {
        if (retry == 3)
        {
            if (completion != null)
            {
                completion(false);
            }
            return;
        }
        DownloadStorageFile(adContent.ImageUrl, adContent.ImageLocalUrl, (suc, dest) =>{
            if (suc)
            {
                adContent.ImageLocalUrl = dest;
                DownloadStorageFile(adContent.VideoUrl, adContent.VideoLocalUrl, (suc2, dest2) => {
                    if (suc2)
                    {
                        adContent.VideoLocalUrl = dest2;
                        if (completion != null)
                        {
                            completion(true);
                        }
                    }
                    else
                    {
                        LoadVideoAdContent(adContent, retry + 1, completion);
                    }
                });
            }
            else
            {
                LoadVideoAdContent(adContent, retry + 1, completion);
            }
        });
    }

    /// <summary>
    /// A file already at destPath counts as success without any network call. Otherwise the data
    /// goes to destPath + ".tmp" and is moved into place only on success; a failed download deletes
    /// the partial file and reports false with a null path.
    /// </summary>
    void DownloadStorageFile(string srcUrl, string destPath, Action<bool, string> callback)
    {
        if (File.Exists(destPath))
        {
            callback(true, destPath);
            return;
        }
        string tmpFileName = destPath + ".tmp";
        if (File.Exists(tmpFileName))
        {
            // A .tmp at this path means a download to it is already under way, so no second one
            // starts and this callback is not called.
            return;
        }
        WWWDownloader.StartDownloadFile(srcUrl, tmpFileName, (suc, dl)=>{
            if (suc)
            {
                File.Move(tmpFileName, destPath);
                callback(true, destPath);
            }
            else
            {
                File.Delete(tmpFileName);
                callback(false, null);
            }
        });
    }

    /// <summary>
    /// Names the cache file from the MD5 of the URL plus the URL's extension, so the same URL
    /// always reuses one file. A URL whose last part has no '.' gives a name with no extension.
    /// </summary>
    public string GetLocalFileName(string srcUrl)
    {
        string ext = Path.GetExtension(srcUrl);
        return Path.Combine(AdContentLocalPath, Crypto.Md5Sum(srcUrl) + ext);
    }

    /// <summary>
    /// OnOpenAd and OnCloseAd update the record created by the last OnAdWillStart, so an ad's
    /// events must arrive in that order.
    /// </summary>
    void OnTordaLin(object sender, TordaLinEventArgs args)
    {
        switch (args.AdsEventType)
        {
            case TordaLinEventArgs.EventType.OnAdWillStart:
            {
                showingAdRecord = new ShowAdsRecord();
                showingAdRecord.PId = args.Placement.PlacementId;
                showingAdRecord.AdCId = args.Placement.GetAdContent().ContentId;
                showingAdRecord.Opened = false;
                showingAdRecord.Tk = System.DateTime.Now.Ticks;
                break;
            }
            case TordaLinEventArgs.EventType.OnOpenAd:
            {
                showingAdRecord.Opened = true;
                break;
            }
            case TordaLinEventArgs.EventType.OnCloseAd:
            {
                AddShowAdsRecord(this.showingAdRecord);
                this.PrepareReadyAdContent();
                break;
            }
            default:
                break;
        }
    }	

    void ClearTmpFiles()
    {
        string[] tmpFiles = Directory.GetFiles(AdContentLocalPath, "*.tmp");
        foreach (var tmpFile in tmpFiles)
        {
            File.Delete(tmpFile);
        }
        if (File.Exists(AdsJsonLocalPathTmp))
        {
            File.Delete(AdsJsonLocalPathTmp);
        }
    }
    /// <summary>
    /// Uses the saved list if it parses and fetches a new one if it is empty or unparsable.
    /// Separately, a missing list or one written more than 12 hours ago is downloaded, while a
    /// parsed stale list stays in use until the new one arrives.
    /// </summary>
    void LoadAdsConfig()
    {
        FileInfo adsConfigFileInfo = new FileInfo(AdsJsonLocalPath);
        if (adsConfigFileInfo.Exists)
        {
            string json = File.ReadAllText(AdsJsonLocalPath);
            if (string.IsNullOrEmpty(json) || !PraseAdsConfig(json))
            {
                DownloadAdsConfig();
            }
        }
        // FileInfo read its state on first access above, so this check sees the file as it was
        // before any download started.
        if (!adsConfigFileInfo.Exists || adsConfigFileInfo.LastWriteTime + TimeSpan.FromHours(12) < System.DateTime.Now)
        {
            DownloadAdsConfig();
        }
    }

    void DownloadAdsConfig()
    {
        try
        {
            // Deleting the old list stops DownloadStorageFile from returning it as done; when a
            // .tmp exists a download is running, so the file is left alone. The parsed adsConfig
            // stays in memory meanwhile.
            if (File.Exists(AdsJsonLocalPath) && !File.Exists(AdsJsonLocalPathTmp))
            {
                File.Delete(AdsJsonLocalPath);
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        DownloadStorageFile(this.TordaLinJsonUrl, AdsJsonLocalPath, (suc, dl) => {
            if (suc)
            {
                string json = File.ReadAllText(AdsJsonLocalPath);
                if (string.IsNullOrEmpty(json) || !PraseAdsConfig(json))
                {
                    // An empty or unparsable download is retried in 30 seconds; the retry deletes
                    // the bad file before fetching.
                    this.RetryDownLoadAdsConfig(30);
                }
            }
            else
            {
                this.RetryDownLoadAdsConfig(30);
            }
        });
    }

    void RetryDownLoadAdsConfig(int sec)
    {
        this.retryLoadAdsAfterSec = sec;
    }
    /// <summary>
    /// Each countdown drops by one per tick and fires when it reaches 0, then returns to -1. Set to
    /// 30, the config download fires on the 31st tick.
    /// </summary>
    void OnOneSecTicking()
    {
        if (this.retryLoadAdsAfterSec > 0)
        {
            this.retryLoadAdsAfterSec --;
        }
        else if (this.retryLoadAdsAfterSec == 0)
        {
            this.retryLoadAdsAfterSec = -1;
            Debug.Log("TordaLin: Retry Download Ads Config");
            this.DownloadAdsConfig();
        }
        if (this.retryLoadReadyAdContentAfterSec > 0)
        {
            this.retryLoadReadyAdContentAfterSec --;
        }
        else if (this.retryLoadReadyAdContentAfterSec == 0)
        {
            this.retryLoadReadyAdContentAfterSec = -1;
            if (this.readyVideoAdContent != null)
            {
                Debug.Log("TordaLin: Retry Load Ready Video Ad Content");
                // No completion is passed, so this background load raises no event; it still makes
                // up to three attempts.
                this.LoadVideoAdContent(this.readyVideoAdContent);
            }
        }
    }

    /// <summary>
    /// False when the text is no config, e.g. an error page, so the caller fetches it again.
    /// </summary>
    bool PraseAdsConfig(string json)
    {
        try
        {
            // The new config replaces the old one only when parsing succeeds; a failure leaves
            // adsConfig as it was.
            this.adsConfig = JsonUtility.FromJson<AdsConfig>(json);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return false;
        }
        PrepareReadyAdContent();
        return true;
    }

    /// <summary>
    /// With equal priority the earlier entry stays, because SuitForShow only accepts strictly
    /// higher priority. The choice starts afresh each time, so content that has reached its limit
    /// gives way.
    /// </summary>
    void PrepareReadyAdContent()
    {
        if (this.adsConfig == null || this.adsConfig.VideoAdContents == null) { return;}
        
        // Cleared first because SuitForShow compares each candidate with the current pick. With
        // priorities 2, 5 and 4 all passing their checks, 2 is taken, 5 replaces it and 4 is
        // turned down.
        this.readyVideoAdContent = null;
        foreach (var content in this.adsConfig.VideoAdContents)
        {
            // Local paths are set on every content in the list, chosen or not, before the check.
            if (!string.IsNullOrEmpty(content.VideoUrl))
            {
                content.VideoLocalUrl = GetLocalFileName(content.VideoUrl);
            }
            if (!string.IsNullOrEmpty(content.ImageUrl))
            {
                content.ImageLocalUrl = GetLocalFileName(content.ImageUrl);
            }
            if (this.SuitForShow(content))
            {
                this.readyVideoAdContent = content;
            }
        }
        if (this.readyVideoAdContent != null && !this.CheckAdContentLoaded(this.readyVideoAdContent))
        {
            this.retryLoadReadyAdContentAfterSec = 0;
        }
    }

    bool SuitForShow(GithubVideoPlacement placement)
    {
        return !IsPlacementLimited(placement);
    }

    /// <summary>
    /// Rejects content that links to this app or is limited. Of the rest, only content with a
    /// non-empty AndroidPackageId that AppInstallStatus does not report installed, and a higher
    /// priority than the current pick, is accepted.
    /// </summary>
    bool SuitForShow(GithubVideoAdContent content)
    {
        // self app link
        if (Application.identifier == content.Link.GetAppIdentifier() || IsAdContentLimited(content)) { return false;}

        if (this.readyVideoAdContent == null || readyVideoAdContent.Priority < content.Priority)
        {
            if (!string.IsNullOrEmpty(content.Link.AndroidPackageId) && !AppInstallStatus.IsAndroidAppInstalled(content.Link.AndroidPackageId))
            {
                return true;
            }
        }
        return false;
    }

    bool IsAdContentLimited(GithubVideoAdContent content)
    {
        // An IntervalLimit such as "30m" blocks the content until that long after its last show: a
        // last record at 10:00 blocks it until 10:30.
        if (!string.IsNullOrEmpty(content.IntervalLimit))
        {
            var last = this.showAdsRecords.GetLastAdContentRecord(content.ContentId);
            if (last != null)
            {
                if (last.Tk + TordaLinGithubVideoAdClient.GetTimeSpanFromString(content.IntervalLimit).Ticks > System.DateTime.Now.Ticks)
                {
                    return true;
                }
            }
        }
        // Limit is count/span: "3/1d" blocks once the content has 3 or more records in the past
        // day. Text without '/' or with a non-number count throws here.
        if (!string.IsNullOrEmpty(content.Limit))
        {
            string[] parts = content.Limit.Split('/');
            int maxTimes = int.Parse(parts[0]);
            TimeSpan timespan = GetTimeSpanFromString(parts[1]);
            int showTimes = this.showAdsRecords.GetAdContentShowTimesIn(content.ContentId, System.DateTime.Now - timespan, System.DateTime.Now);
            return showTimes >= maxTimes;
        }
        return false;
    }

    /// <summary>
    /// Same rules as IsAdContentLimited, matched on the placement id instead of the content id.
    /// </summary>
    bool IsPlacementLimited(GithubVideoPlacement placement)
    {
        if (!string.IsNullOrEmpty(placement.IntervalLimit))
        {
            var last = this.showAdsRecords.GetLastPlacementRecord(placement.PlacementId);
            if (last != null)
            {
                if (last.Tk + TordaLinGithubVideoAdClient.GetTimeSpanFromString(placement.IntervalLimit).Ticks > System.DateTime.Now.Ticks)
                {
                    return true;
                }
            }
        }
        if (!string.IsNullOrEmpty(placement.Limit))
        {
            string[] parts = placement.Limit.Split('/');
            int maxTimes = int.Parse(parts[0]);
            TimeSpan timespan = GetTimeSpanFromString(parts[1]);
            int showTimes = this.showAdsRecords.GetPlacementShowTimesIn(placement.PlacementId, System.DateTime.Now - timespan, System.DateTime.Now);
            return showTimes >= maxTimes;
        }
        return false;
    }

    /// <summary>
    /// Reads a number with one suffix: s, m, h, d, or t for raw ticks; "90s" gives 90 seconds. Any
    /// other ending gives zero, so an interval never blocks and a count window holds no past
    /// record. A non-number before the suffix throws.
    /// </summary>
    static TimeSpan GetTimeSpanFromString(string formmatedTimeSpanString)
    {
        if (formmatedTimeSpanString.EndsWith("s"))
        {
            return System.TimeSpan.FromSeconds(int.Parse(formmatedTimeSpanString.TrimEnd("s".ToCharArray())));
        }
        else if (formmatedTimeSpanString.EndsWith("m"))
        {
            return System.TimeSpan.FromMinutes(int.Parse(formmatedTimeSpanString.TrimEnd("m".ToCharArray())));
        }
        else if (formmatedTimeSpanString.EndsWith("h"))
        {
            return System.TimeSpan.FromHours(int.Parse(formmatedTimeSpanString.TrimEnd("h".ToCharArray())));
        }
        else if (formmatedTimeSpanString.EndsWith("d"))
        {
            return System.TimeSpan.FromDays(int.Parse(formmatedTimeSpanString.TrimEnd("d".ToCharArray())));
        }
        else if (formmatedTimeSpanString.EndsWith("t"))
        {
            return System.TimeSpan.FromTicks(long.Parse(formmatedTimeSpanString.TrimEnd("t".ToCharArray())));
        }
        else
        {
            return System.TimeSpan.Zero;
        }
    }
}

[System.Serializable]
class GithubVideoPlacement : VideoAdPlacement
{
    public string IntervalLimit;
    public string Limit;
}

[System.Serializable]
class GithubVideoAdContent : VideoAdContent
{
    public string Limit;
    public string IntervalLimit;
    public int Priority;
    public string ImageUrl;
    public string VideoUrl;
}

[System.Serializable]
class AdsConfig
{
    public int ConfigVersion;
    public GithubVideoAdContent[] VideoAdContents = new GithubVideoAdContent[0];
    public GithubVideoPlacement[] Placements = new GithubVideoPlacement[0];
}

/// <summary>
/// One show, built in OnTordaLin: placement id, content id, whether the link was opened, and local
/// DateTime ticks at the start.
/// </summary>
[System.Serializable]
internal class ShowAdsRecord
{
    public string PId;
    public string AdCId;
    public bool Opened;
    public long Tk;
}

[System.Serializable]
internal class ShowAdsRecords
{
    public List<ShowAdsRecord> Records;
    public ShowAdsRecord GetLastPlacementRecord(string placementId)
    {
        for (int i = this.Records.Count - 1; i >= 0; i --)
        {
            ShowAdsRecord record = this.Records[i];
            if (record.PId == placementId)
            {
                return record;
            }
        }
        return null;
    }

    public ShowAdsRecord GetLastAdContentRecord(string adContentId)
    {
        for (int i = this.Records.Count - 1; i >= 0; i --)
        {
            ShowAdsRecord record = this.Records[i];
            if (record.AdCId == adContentId)
            {
                return record;
            }
        }
        return null;
    }

    /// <summary>
    /// Walks newest to oldest and stops at the first record before start, which holds because
    /// records are appended in time order; records after end are skipped. Counting the past day
    /// therefore never reads older records.
    /// </summary>
    public int GetPlacementShowTimesIn(string placementId, System.DateTime start, System.DateTime end)
    {
        int times = 0;
        var sTicks = start.Ticks;
        for (int i = this.Records.Count - 1; i >= 0; i --)
        {
            ShowAdsRecord record = this.Records[i];
            if (record.Tk < sTicks)
            {
                break;
            }

            if (record.Tk > end.Ticks) { continue; }

            if (record.PId == placementId)
            {
                times ++;
            }
        }
        return times;
    }

    public int GetAdContentShowTimesIn(string adContentId, System.DateTime start, System.DateTime end)
    {
        int times = 0;
        var sTicks = start.Ticks;
        for (int i = this.Records.Count - 1; i >= 0; i --)
        {
            ShowAdsRecord record = this.Records[i];
            if (record.Tk < sTicks)
            {
                break;
            }

            if (record.Tk > end.Ticks) { continue; }

            if (record.AdCId == adContentId)
            {
                times ++;
            }
        }
        return times;
    }
}
