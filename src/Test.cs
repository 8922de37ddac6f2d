/*
 * Starts an asset bundle download through the cache with version 25 and logs progress every 0.1 s.
 * When the request finishes it logs the error or success, then disposes the request;
 * OnStopDownload cancels it early.
 */
using System.Security.Cryptography;
using UnityEngine;

public class Test : MonoBehaviour
{
    private WWW www;

    public void OnStartDownload()
    {
        www = WWW.LoadFromCacheOrDownload("http://203.0.113.18/bundles/v1.70/0room2", 25);
        // Started by name so that StopCoroutine with the same name can stop it.
        StartCoroutine("Download", www);
    }

    public void OnStopDownload()
    {
        StopCoroutine("Download");
        if (www != null)
        {
            www.Dispose();
        }
    }

    System.Collections.IEnumerator Download(WWW www)
    {
        while (!www.isDone)
        {
            Debug.Log(string.Format("Downloaded {0:P1}", www.progress));
            yield return new WaitForSeconds(0.1f);
        }

        yield return www;

        // check for errors
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("Success");
        }

        www.Dispose();
    }
}
