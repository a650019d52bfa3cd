/*
 * Downloads a URL straight into a local file on a temporary GameObject that survives scene loads,
 * reports success to a callback, then destroys itself.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public sealed class WWWDownloader : MonoBehaviour
{
    private WWWDownloader()
    {
    }

    public static WWWDownloader StartDownloadFile(string url, string destLocalFilePath, Action<bool, WWWDownloader> callback)
    {

        // A MonoBehaviour must come from a GameObject rather than new, so the worker is created as
        // a component of a fresh object.
        var worker = new GameObject("WWWDownloader", new Type[] { typeof(WWWDownloader) }).GetComponent<WWWDownloader>();

        worker.StartCoroutine(worker.DownFile(url, destLocalFilePath, callback));
        GameObject.DontDestroyOnLoad(worker);
        return worker;
    }

    IEnumerator DownFile(string url, string destLocalFilePath, Action<bool, WWWDownloader> callback = null)
    {

        UnityWebRequest req = UnityWebRequest.Get(url);
        req.downloadHandler = new DownloadHandlerFile(destLocalFilePath);
        yield return req.SendWebRequest();

        if (callback != null)
        {
            try
            {
                // Success means neither a network error nor an HTTP error. Callback exceptions are
                // logged, so the request is still disposed and the object destroyed.
                callback(!req.isNetworkError && !req.isHttpError, this);
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogException(ex);
            }
        }

        req.Dispose();
        Destroy(gameObject);
    }
}
