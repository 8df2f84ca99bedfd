/*
 * Builds each server call as a JSON body, starts an asynchronous POST and keeps the request in a
 * dictionary under an increasing handle. The caller polls getStatus until it leaves SENDING, then
 * reads the answer through getResponse, getErrorMessage or getResponseCode, and finally calls
 * Close, which disposes the request. Handles start at 1 and are never reused. After Close, each
 * method that takes that handle, except Close, throws KeyNotFoundException.
 */
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.UserManagement;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Calls the game's server: each call POSTs {"APP", "USR", "FUNC", "ARGS"} as JSON to SERVICE_URL
/// and is followed through a handle until it is closed. Sits on the controller's object.
/// </summary>
public class NetCommunicator : MonoBehaviour
{
    public enum COMM_STATUS
    {
        SENDING,
        OK,
        RECEIVE_ERROR,
        SEND_ERROR
    }

    private class AcceptAllCertificates : CertificateHandler
    {
        protected override bool ValidateCertificate(byte[] certificateData)
        {
            return true;
        }
    }

    private Dictionary<int, UnityWebRequest> requests = new Dictionary<int, UnityWebRequest>();
    private int lastHandle = 0;

    private Dictionary<string, object> getUSR()
    {
        // Needs the ArithmeticConstructorGameController on this same object, with its
        // UserManagerGO holding a UserManager.
        ArithmeticConstructorGameController ctr = GetComponent<ArithmeticConstructorGameController>();
        return ctr.UserManagerGO.GetComponent<UserManager>().getUSR();
    }

    /// <summary>
    /// Sends the call and returns its handle.
    /// </summary>
    public int callRemoteFunction(string name, Dictionary<string, object> args)
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        body.Add("APP", MyData.getMyData().getAPP());
        body.Add("USR", getUSR());
        body.Add("FUNC", name);
        body.Add("ARGS", args);

        UnityWebRequest req = new UnityWebRequest(MyConfig.getMyConfig().SERVICE_URL, "POST");
        req.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(MyJsonUtil.ToJson(body)));
        req.downloadHandler = new DownloadHandlerBuffer();
        req.SetRequestHeader("Content-Type", "application/json");
        if (!MyConfig.getMyConfig().DO_CHECK_SSL_CERTIFIACTE)
        {
            req.certificateHandler = new AcceptAllCertificates();
        }
        // Returns at once; the request runs in the background, and its progress shows only through
        // getStatus.
        req.SendWebRequest();
        requests.Add(++lastHandle, req);
        return lastHandle;
    }

    public COMM_STATUS getStatus(int handle)
    {
        UnityWebRequest req = requests[handle];
        if (!req.isDone)
        {
            return COMM_STATUS.SENDING;
        }
        if (req.result == UnityWebRequest.Result.Success)
        {
            return COMM_STATUS.OK;
        }
        // ProtocolError means the server answered with an HTTP error status and maps to
        // RECEIVE_ERROR. Connection and data-processing failures map to SEND_ERROR.
        return req.result == UnityWebRequest.Result.ProtocolError ? COMM_STATUS.RECEIVE_ERROR : COMM_STATUS.SEND_ERROR;
    }

    /// <summary>
    /// The answer's JSON object, or null when there is none.
    /// </summary>
    public Dictionary<string, object> getResponse(int handle)
    {
        string text = requests[handle].downloadHandler.text;
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        try
        {
            // An answer whose root is an array or a scalar also gives null through the cast, as
            // does text that is not valid JSON.
            return MyJsonUtil.FromJson(text) as Dictionary<string, object>;
        }
        catch (System.Text.Json.JsonException)
        {
            return null;
        }
    }

    public long getResponseCode(int handle)
    {
        return requests[handle].responseCode;
    }

    /// <summary>
    /// The answer's "ERROR" text, else the transport's message.
    /// </summary>
    public string getErrorMessage(int handle)
    {
        Dictionary<string, object> response = getResponse(handle);
        object error;
        // The server's ERROR value wins even when the transport succeeded; a number such as 42
        // becomes "42".
        if (response != null && response.TryGetValue("ERROR", out error) && error != null)
        {
            return error.ToString();
        }
        return requests[handle].error;
    }

    public void Close(int handle)
    {
        UnityWebRequest req;
        // Unknown or already closed handles are ignored, so a second Close does nothing.
        if (requests.TryGetValue(handle, out req))
        {
            req.Dispose();
            requests.Remove(handle);
        }
    }
}
