/*
 * Asks for ad-personalisation consent at first launch, but only when the device's public IPv4
 * address falls inside one of the numeric ranges in the countries text asset. Start checks the
 * stored "GDPR" flag, CheckInternet loops an alert until the device is online, and the GetIP
 * coroutine fetches the address. CheckID then scans the ranges, and ShowGDPR asks for consent.
 * Matching no range or agreeing stores the flag as 1 and loads "Logo". Declining quits without
 * storing it, so the check runs again on the next launch.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.Networking;

public class GDPR : MonoBehaviour
{
    public TextAsset countries;

    string mainText = "Prop Hunt Portable personalizes your \nadvertising experience using Appodeal.\nAppodeal and its partners may collect\nand process personal data such as\ndevice identifiers, location data, and\ndemographic and interest data to provide\nother advertising experience tailored to\nyou. By consenting to this improved ad\nexperience, you'll see ads that Appodeal\nand its partners believe are more\nrelevant to you.";
    string additionalText = "By agreeing, you confirm that you are\nover the age of 16 and would like a\npersonalized ad experience.";

    void Start()
    {
        // Zero means not yet settled. Once the flag is 1, every later launch goes straight to
        // "Logo".
        if (PlayerPrefs.GetInt("GDPR", 0) == 0)
        CheckInternet();
        else
        Application.LoadLevel("Logo");
    }

    void CheckInternet()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
            AndroidNativeFunctions.ShowAlert(Localization.Get("Please connect to the Internet"), "Block Strike", "Ok", Localization.Get("Exit"), string.Empty, delegate (DialogInterface result)
            {
                // Positive runs the reachability check again, and any other button quits.
                if (result == DialogInterface.Positive)
                    CheckInternet(); else
                    Application.Quit();
            });
        else
            StartCoroutine(GetIP());
    }

    IEnumerator GetIP()
    {
        WWW www = new WWW("https://api.ipify.org/");
        yield return www;
        // On a failed request the device is checked again: if it is offline the flow restarts,
        // otherwise consent is skipped without storing the flag.
        if (string.IsNullOrEmpty(www.error))
        {
            string[] split = www.text.Split('.');
            uint id = 16777216 * uint.Parse(split[0]) + 65536 * uint.Parse(split[1]) + 256 * uint.Parse(split[2]) + uint.Parse(split[3]);
            CheckID(id);
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
            CheckInternet();
        else
            Application.LoadLevel("Logo");
    }

    void CheckID(uint id)
    {
        string countries = this.countries.text;
        // Each non-empty line is "low-high" with inclusive bounds, in the same packed form as id.
        string[] countriesList = countries.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < countriesList.Length; i++)
        {
            string[] ranges = countriesList[i].Split('-');

            if (uint.Parse(ranges[0]) <= id && id <= uint.Parse(ranges[1]))
            {
                ShowGDPR();
                return;
            }
        }

        // Reached only when no range matched, so consent is treated as not needed.
        PlayerPrefs.SetInt("GDPR", 1);
        Application.LoadLevel("Logo");
    }

    void ShowGDPR()
    {
        AndroidNativeFunctions.ShowAlert(mainText + additionalText, "Info", "YES, I AGREE", "NO, THANKS", string.Empty, delegate (DialogInterface result)
        {
            if (result == DialogInterface.Positive)
            {
                PlayerPrefs.SetInt("GDPR", 1);
                Application.LoadLevel("Logo");
            }
            else
                Application.Quit();
        });
    }
}
