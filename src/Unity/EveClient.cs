/*
 * Unity component forwarding Awake, OnDestroy, application pause and each frame's Update to an
 * EveClientController. co_server_data requests the given url with the escaped serial as its query,
 * waits for the reply and parses it as JSON. It calls the data's callback with license, local ip
 * and remote ip only when all three keys are present; a request error is written to the console.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace syvelin.Unity
{
    public class EveClient : UnityEngine.MonoBehaviour
    {
        EveClientController _controller = new EveClientController();

        public IEveClientController syvelinController
        {
            get { return _controller; }
        }

        void Awake()
        {
            useGUILayout = false;
            _controller.Init(this);
        }

        void OnDestroy()
        {
            _controller.Term();
        }

        void OnApplicationPause(bool bPause)
        {
            _controller.Pause(bPause);
        }

        void Update()
        {
            _controller.Update();
        }

        // Asks the vendor server for the license and the addresses of a gateway serial.
        IEnumerator co_server_data(EveClientController.JalrovexServerData oServerData)
        {
            // Escaping keeps a serial with spaces or ampersands as one parameter value, for
            // example "A B" becomes "A%20B".
            WWW www = new WWW(oServerData.url + "?serial=" + System.Uri.EscapeDataString(oServerData.serverSerial));
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                Dictionary<string, object> o = fastJSON.JSON.Parse(www.text) as Dictionary<string, object>;
                // A reply that is not a JSON object, or that lacks a key, ends the coroutine with
                // no callback and no log line.
                if (o != null && o.ContainsKey("license") && o.ContainsKey("localip") && o.ContainsKey("remoteip"))
                {
                    oServerData.onJalrovexServerDataCallback(o["license"].ToString(), o["localip"].ToString(), o["remoteip"].ToString());
                }
            }
            else
            {
                syvelin.Console.WriteLine(www.error);
            }
        }
    }
}
