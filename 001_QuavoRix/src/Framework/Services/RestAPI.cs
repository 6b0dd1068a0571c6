using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Calls to the web services. Each request is sent on a later frame; ok gets the reply text,
/// fail the error (connection or HTTP error).
/// </summary>
public static class RestAPI
{
    public class Get
    {
        public Get(string url, Action<string> ok, Action<string> fail) {
            ServiceRunner.Run(Send(UnityWebRequest.Get(url), ok, fail));
        }
    }

    public class Post
    {
        public Post(string url, WWWForm form, Action<string> ok, Action<string> fail) {
            ServiceRunner.Run(Send(UnityWebRequest.Post(url, form), ok, fail));
        }
    }

    /// <summary>
    /// Posts pass (field "pass") to the password service, which answers {"status", "message"}:
    /// ok gets the encrypted password (message) when status is true, else fail gets the message.
    /// </summary>
    public class EncryptedPassword
    {
        public EncryptedPassword(string url, string pass, Action<string> ok, Action<string> fail) {
            WWWForm form = new WWWForm();
            form.AddField("pass", pass);
            new Post(url, form, reply => {
                SimpleJSON.JSONNode data;
                try {
                    data = SimpleJSON.JSONNode.Parse(reply);
                } catch (Exception e) {
                    if (fail != null) fail(e.Message);
                    return;
                }
                if (data["status"].AsBool) {
                    if (ok != null) ok(data["message"].Value);
                } else if (fail != null) {
                    fail(data["message"].Value);
                }
            }, fail);
        }
    }

    static IEnumerator Send(UnityWebRequest req, Action<string> ok, Action<string> fail) {
        yield return null;
        yield return req.SendWebRequest();
        if (string.IsNullOrEmpty(req.error)) {
            if (ok != null) ok(req.downloadHandler.text);
        } else {
            Debug.Log("RestAPI: " + req.url + " " + req.error);
            if (fail != null) fail(req.error);
        }
    }
}
