/*
 * Calls static methods of the Java class org.roid.sharp.ILBridge to load native ads and banners,
 * and to read a media flag once. MyGameManagerController is a persistent singleton whose Start
 * begins a banner reload loop. Video results arrive at VideoCallBack or VideoFailCallBack and are
 * passed as true or false to the shared static action.
 */
using System;
using System.Collections;
using UnityEngine;

public class GGManager
{
    public static void showAD(int placement)
    {
        UnityEngine.Debug.Log("showAD" + placement);
        // Random.Range(0, 10) yields 0 to 9, so a chance of 10 always passes, and placement 4 with
        // a chance of 8 passes 80% of the time.
        int chance = 10;
        if (placement == 4)
        {
            chance = 8;
        }
        if (UnityEngine.Random.Range(0, 10) < chance)
        {
            new AndroidJavaClass("org.roid.sharp.ILBridge").CallStatic("mediaLoadNative", new object[0]);
        }
    }

    public static void getwudian()
    {
        // Only the first call queries Java; later calls return early and keep the cached wudian.
        if (!GGManager.isFirst)
        {
            return;
        }
        GGManager.isFirst = false;
        int wudian = new AndroidJavaClass("org.roid.sharp.ILBridge").CallStatic<int>("getMediaFlag", new object[0]);
        UnityEngine.Debug.Log("getFlag." + wudian);
        GGManager.wudian = wudian;
    }

    public static void Log(string message)
    {
        UnityEngine.Debug.Log("ly --------------" + message);
    }

    public static int wudian;

    public static bool isFirst = true;
}

public class MyGameManagerController : MonoBehaviour
{
    private void Start()
    {
        Debug.Log("sasa--MyGameManagerController--Start");
        MyGameManagerController.instance = this;
        base.StartCoroutine(this.OnShowBannerAds());
    }

    public static MyGameManagerController GetInstance()
    {
        // instance is set only when Start runs, so this branch returns the new component while
        // instance is still null.
        if (MyGameManagerController.instance == null)
        {
            Debug.Log("sasa--MyGameManagerController--创建控制类");
            GameObject gameObject = new GameObject();
            gameObject.AddComponent<MyGameManagerController>();
            gameObject.name = "MyGameManagerController";
            gameObject.SetActive(true);
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
            return gameObject.GetComponent<MyGameManagerController>();
        }
        return MyGameManagerController.instance;
    }

    private IEnumerator OnShowBannerAds()
    {
        new AndroidJavaClass("org.roid.sharp.ILBridge").CallStatic("mediaLoadBanner", new object[]
        {
            false
        });
        // A realtime wait ignores Time.timeScale; the coroutine then restarts itself, so the
        // banner reloads every 60 seconds while this object lives.
        yield return new WaitForSecondsRealtime(60f);
        base.StartCoroutine(this.OnShowBannerAds());
        yield break;
    }

    public void VideoCallBack() {
        GGManager.Log("videocallback");
        if(action!=null)
        {
            action(true);
        }
    }

    public void VideoFailCallBack() {

        GGManager.Log("VideoFailCallBack");
        if(action!=null)
        {
            action(false);
        }
    }

    public static MyGameManagerController instance;

    public static Action<bool> action;
}
