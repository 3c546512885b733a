/*
 * Singleton that sends a GET request to the configured url every refreshTime seconds,
 * indefinitely, and passes each successful response body as text to OnMessageReceived subscribers.
 * No request is made while nobody is subscribed, and failed requests are only logged.
 */
using System;
using System.Collections;
using Common.Unity.Utilities;
using UnityEngine;
using UnityEngine.Networking;

public class ContinuousDataDownloader : MonoBehaviourSingleton<ContinuousDataDownloader>
{
    public event Action<string> OnMessageReceived;

    [SerializeField]
    private string url = "http://203.0.113.75:8080/t";
    [SerializeField]
    private float refreshTime = 2f;

    private void Start()
    {
        StartCoroutine(DownloadText());
    }

    private IEnumerator DownloadText()
    {
        while (true)
        {
            yield return new WaitForSeconds(refreshTime);
            if (OnMessageReceived == null)
            {
                continue;
            }

            var www = UnityWebRequest.Get(url);
            yield return www.Send();
            if (www.isError)
            {
                Debug.Log(www.error);
            }
            else
            {
                var message = www.downloadHandler.text;
                // This is checked again because subscribers may have left while the request was in
                // flight.
                if (OnMessageReceived != null)
                {
                    OnMessageReceived(message);
                }
            }
        }
    }
}
