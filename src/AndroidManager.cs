/*
 * Thin bridge from C# to the Android Java side. The UnityPlayer class and its current activity are
 * looked up on first use and cached. Every send overload forwards its arguments to the activity's
 * Java send method, which needs a matching signature for each argument list. Country, language and
 * device UUID come from static Java helper classes that are created per call and disposed
 * afterwards.
 */
using UnityEngine;
using System;

public class AndroidManager
{
    private AndroidJavaClass _jc;
    private AndroidJavaObject _jo;

    private AndroidJavaClass jc
    {
        get
        {
            if (_jc == null)
                _jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            return _jc;
        }
    }

    private AndroidJavaObject jo
    {
        get
        {
            if (_jo == null)
                _jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

            return _jo;
        }
    }

    public void send(int type)
    {
        jo.Call("send", type);
    }

    public void send(int type, int data)
    {
        jo.Call("send", type, data);
    }

    public void send(int type, string data)
    {
        jo.Call("send", type, data);
    }

    public void send(int type, string strData, int intData)
    {
        jo.Call("send", type, strData, intData);
    }

    public void send(int type, byte[] data)
    {
        jo.Call("send", type, data);
    }

    public void send(int type, int data, byte[] byteArray)
    {
        jo.Call("send", type, data, byteArray);
    }

    public void send(int type, string strData0, string strData1, string strData2)
    {
        jo.Call("send", type, strData0, strData1, strData2);
    }

    public string getNationalCode()
    {
        // The using block releases the Java class reference as soon as the call returns.
        using (AndroidJavaClass crossClass = new AndroidJavaClass("com.velrovo.util.CrossManager"))
        {
            return crossClass.CallStatic<string>("cross_getCountry");
        }
    }

    public string getLanguageCode()
    {
        using (AndroidJavaClass crossClass = new AndroidJavaClass("com.velrovo.util.CrossManager"))
        {
            return crossClass.CallStatic<string>("cross_getLanguage");
        }
    }

    public string getUUID()
    {
        string uuid = string.Empty;

        using (AndroidJavaClass rewardClass = new AndroidJavaClass("com.velrovo.plugins.Reward"))
        {
            string temp = rewardClass.CallStatic<string>("getDeviceUuid", jo);

            // A null or empty answer from Java becomes an empty string, so callers never receive
            // null.
            if (string.IsNullOrEmpty(temp) == false)
                uuid = temp;
        }

        return uuid;
    }

    public string getVersionName()
    {
        // Returns a fixed string; nothing is read from the Android package.
        return "1.0.0";
    }
}
