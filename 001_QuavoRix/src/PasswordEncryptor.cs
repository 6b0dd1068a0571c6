/*
 * Posts a password to the pass_encrypt web service in a coroutine the caller must start. When the
 * reply's status is true, its message goes to the callback; a request error or a false status
 * passes null instead. inst holds the last instance to run Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class PasswordEncryptor: MonoBehaviour{
  public static PasswordEncryptor inst;
  string URL = "http://" + ServerConfig.webServicesAddress + "/index.php/Web_service/pass_encrypt";

  private void Awake() {
    inst = this;
  }

  internal IEnumerator GetEncryptedPass(string pass, Action<string> action) {
    WWWForm form = new WWWForm();
    form.AddField("pass", pass);
    WWW www = new WWW(URL, form);
    yield return www;
    if(www.error == null) {
      print(www.text);
      SimpleJSON.JSONNode data = SimpleJSON.JSONNode.Parse(www.text);
      if(data["status"].AsBool) {
        action.Invoke(data["message"].Value);
        yield break;
      }
    }
    action.Invoke(null);
  }
}
