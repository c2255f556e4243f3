using UnityEngine;
using System;
using System.Collections;
using ProCore.UtilityBelt;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using AppodealAds.Unity.Common;
using AppodealAds.Unity.Api;

public class AdSystem : MonoBehaviour, IInterstitialAdListener, IRewardedVideoAdListener
{
    static Action RewardedVideoComplete;
    static Action RewardedVideoFailed;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        Init();
    }

    void Init()
    {
        Appodeal.setInterstitialCallbacks(this);
        Appodeal.setRewardedVideoCallbacks(this);
        Appodeal.disableNetwork("startapp");
        Appodeal.disableNetwork("inmobi");
        Appodeal.disableNetwork("vungle");
        Appodeal.initialize("YOUR_APPODEAL_APP_KEY", Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO);
    }

    public static void ShowInterstitial()
    {
        if (Appodeal.isLoaded(Appodeal.INTERSTITIAL)) {
            Appodeal.show(Appodeal.INTERSTITIAL);
        }
    }

    public static void ShowRewardedVideo(Action complete, Action failed)
    {
        RewardedVideoComplete = complete;
        RewardedVideoFailed = failed;
        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO)) {
            Appodeal.show(Appodeal.REWARDED_VIDEO);
        } else {
            RewardedVideoFinished(false);
        }
    }

    static void RewardedVideoFinished(bool isComplete)
    {
        vp_Timer.In(0.5f, () => {
            if (isComplete) {
                if (RewardedVideoComplete != null) RewardedVideoComplete();
            } else {
                if (RewardedVideoFailed != null) RewardedVideoFailed();
            }
            RewardedVideoComplete = null;
            RewardedVideoFailed = null;
        });
    }

    void Print(string text)
    {
        vp_Timer.In(0.1f, delegate() { UnityEngine.Debug.Log(text); });
    }

    #region Appodeal

     public void onRewardedVideoLoaded(bool isPrecache)
    {
        Print("Rewarded Video loaded");
    }

    public void onRewardedVideoFailedToLoad()
    {
        RewardedVideoFinished(false);
        Print("Rewarded Video failed");
    }

    public void onRewardedVideoShown()
    {
        Print("Rewarded Video shown");
    }

    public void onRewardedVideoClosed(bool isFinished)
    {
        Print("Rewarded Video closed");
        RewardedVideoFinished(isFinished);
    }

    public void onRewardedVideoFinished(double amount, string name)
    {
        RewardedVideoFinished(true);
        Print("Rewarded Video finished");
    }

    public void onRewardedVideoExpired()
    {
        Print("Rewarded Video Expired");
    }

    public void onRewardedVideoClicked()
    {
        Print("Rewarded Video Clicked");
    }

    public void onInterstitialLoaded(bool isPrecache)
    {
        Print("Interstitial loaded");
    }

    public void onInterstitialFailedToLoad()
    {
        Print("Interstitial failed");
    }

    public void onInterstitialShown()
    {
        Print("Interstitial opened");
    }

    public void onInterstitialClosed()
    {
        Print("Interstitial closed");
    }

    public void onInterstitialClicked()
    {
        Print("Interstitial clicked");
    }

    public void onInterstitialExpired()
    {
    }
    #endregion

    void OnApplicationFocus(bool focus)
    {
        vp_Timer.In(0.2f, () => {
            StopAllCoroutines();
            StartCoroutine("Test");
        });
    }

    public void Detected()
    {
        AndroidNativeFunctions.ShowToast("Detected");
        vp_Timer.In(0.5f, () => {
            if (PhotonNetwork.inRoom) {
                PhotonNetwork.LeaveRoom();
            }
            Application.Quit();
        });
    }

    IEnumerator Test()
    {
        string path = new AndroidJavaClass("android.os.Environment").CallStatic<AndroidJavaObject>("getExternalStorageDirectory").Call<string>("getAbsolutePath");
        if (!PhotonNetwork.inRoom) {
            yield return new WaitForSeconds(0.02f);

            if (File.Exists("/system/lib/libxposed_art.so") || File.Exists("/system/bin/app_process32_xposed") || File.Exists("/system/framework/XposedBridge.jar") || File.Exists("/system/xposed.prop")) {
                AndroidNativeFunctions.ShowToast("Xposed detected");
                Detected();
                yield return new WaitForSeconds(2);
            }

            yield return new WaitForSeconds(0.02f);

            string maps = File.ReadAllText("/proc/" + Process.GetCurrentProcess().Id + "/maps");
            if (maps.Contains("libxposed_art") || maps.Contains("XposedBridge")) {
                AndroidNativeFunctions.ShowToast("Xposed detected");
                Detected();
                yield return new WaitForSeconds(2);
            }

            yield return new WaitForSeconds(0.02f);

            yield return new WaitForSeconds(0.02f);
            if (File.Exists("/sbin/magiskpolicy") || File.Exists("/magisk")) {
                AndroidNativeFunctions.ShowToast("Magisk detected");
                Detected();
                yield return new WaitForSeconds(2);
            }

            if (File.Exists(path + "/cache_list.tmp")) {
                AndroidNativeFunctions.ShowToast("Game Guardian detected");
                Detected();
                yield return new WaitForSeconds(2);
            }

            yield return new WaitForSeconds(0.02f);

            if (File.Exists("system/xbin/sm")) {
                AndroidNativeFunctions.ShowToast("Scan Memory detected");
                Detected();
                yield return new WaitForSeconds(2);
            }

            string[] apps = AndroidNativeFunctions.GetInstalledApps2();
            for (int i = 0; i < apps.Length; i++) {
                yield return new WaitForSeconds(0.02f);
                if ((FileExists(apps[i], "lib0.so") && FileExists(apps[i], "lib1.so")) || (FileExists(apps[i], "lib2.so") && FileExists(apps[i], "lib3.so")) || 
                    FileExists(apps[i], "lib4.so") || FileExists(apps[i], "lib7.so") || FileExists(apps[i], "lib8.so")) {
                    AndroidNativeFunctions.ShowToast(AndroidNativeFunctions.GetAppName(apps[i]) + " detect");
                    Detected();
                    yield return new WaitForSeconds(2);
                } else if (FileExists(apps[i], "libgg_time.so")) {
                    AndroidNativeFunctions.ShowToast(AndroidNativeFunctions.GetAppName(apps[i]) + " detect");
                    Detected();
                    yield return new WaitForSeconds(2);
                } else if (FileExists(apps[i], "lib-bulldog-daemon-exe.so")) {
                    AndroidNativeFunctions.ShowToast(AndroidNativeFunctions.GetAppName(apps[i]) + " detect");
                    Detected();
                    yield return new WaitForSeconds(2);
                } else if (File.Exists("data/data/" + apps[i] + "/files/version.gg")) {
                    AndroidNativeFunctions.ShowToast(AndroidNativeFunctions.GetAppName(apps[i]) + " detect");
                    Detected();
                    yield return new WaitForSeconds(2);
                } else if (FileExists(apps[i], "libgltools.so")) {
                    AndroidNativeFunctions.ShowToast(AndroidNativeFunctions.GetAppName(apps[i]) + " detect");
                    Detected();
                    yield return new WaitForSeconds(2);
                } else if (FileExists(apps[i], "liblbs.so") && FileExists(apps[i], "libmarsxlog.so")) {
                    AndroidNativeFunctions.ShowToast(AndroidNativeFunctions.GetAppName(apps[i]) + " detect");
                    Detected();
                    yield return new WaitForSeconds(2);
                } else if (FileExists(apps[i], "libexec.so")) {
                    if (!FileExists(apps[i], "libunrar.so")) {
                        AndroidNativeFunctions.ShowToast(AndroidNativeFunctions.GetAppName(apps[i]) + " detect");
                        Detected();
                        yield return new WaitForSeconds(2);
                    }
                } else if (FileExists(apps[i], "libencode.so")) {
                    AndroidNativeFunctions.ShowToast(AndroidNativeFunctions.GetAppName(apps[i]) + " detect");
                    Detected();
                    yield return new WaitForSeconds(2);
                } else if (FileExists(apps[i], "libgamekiller.so")) {
                    AndroidNativeFunctions.ShowToast(AndroidNativeFunctions.GetAppName(apps[i]) + " detect");
                    Detected();
                    yield return new WaitForSeconds(2);
                } else if (FileExists(apps[i], "libcecore.so")) {
                    AndroidNativeFunctions.ShowToast(AndroidNativeFunctions.GetAppName(apps[i]) + " detect");
                    Detected();
                    yield return new WaitForSeconds(2);
                } else if (FileExists(apps[i], "libipadjust.so")) {
                    AndroidNativeFunctions.ShowToast(AndroidNativeFunctions.GetAppName(apps[i]) + " detect");
                    Detected();
                    yield return new WaitForSeconds(2);
                } else if (FileExists(apps[i], "libMacro.so")) {
                    AndroidNativeFunctions.ShowToast(AndroidNativeFunctions.GetAppName(apps[i]) + " detect");
                    Detected();
                    yield return new WaitForSeconds(2);
                }
                yield return new WaitForSeconds(0.02f);
            }
        }

        string[] paths = Directory.GetDirectories(path + "/Android/data/");
        for (int i = 0; i < paths.Length; i++) {
            yield return new WaitForSeconds(0.02f);
            string[] files = new string[0];
            if (Directory.Exists(paths[i] + "/files/")) {
                files = Directory.GetFiles(paths[i] + "/files/", "last_run.log");
            }
            if (Directory.Exists(paths[i] + "/cache/")) {
                files = Directory.GetFiles(paths[i] + "/cache/", "last_run.log");
            }
            if (files.Length > 0) {
                yield return new WaitForSeconds(0.02f);
                string bundle = VersionManager.bundleIdentifier;
                for (int f = 0; f < files.Length; f++) {
                    string file = File.ReadAllText(files[f]);
                    if (file.Contains(bundle)) {
                        int index = file.LastIndexOf("ProcessInfo");
                        int index2 = file.LastIndexOf(bundle);
                        int index3 = file.LastIndexOf("Instrumentation onDestroy");
                        if (index3 == -1 && index2 > index) {
                            AndroidNativeFunctions.ShowToast("Game Guardian detected");
                            Detected();
                            yield return new WaitForSeconds(2);
                        }
                    }
                }
            }
        }
    }

    bool FileExists(string app, string lib)
    {
        if (File.Exists("data/data/" + app + "/lib/" + lib)) {
            return true;
        }
        if (File.Exists("system/lib/" + lib)) {
            return true;
        }
        if (File.Exists("system/priv-app/" + app + "/lib/arm/" + lib) || File.Exists("system/priv-app/" + app + "/lib/x86/" + lib)) {
            return true;
        }
        return false;
    }
}
