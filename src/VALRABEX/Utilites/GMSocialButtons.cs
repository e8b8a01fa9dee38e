/*
 * Wires a privacy button that opens a policy page chosen from the application's bundle identifier.
 * Start reads the bundle first, because GetPrivacyURL reads its length and would fail on a null
 * string. Two helpers build share links from a fixed store prefix, the bundle, and optional title
 * and description.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace VALRABEX.Utilites
{
public class GMSocialButtons : MonoBehaviour
{

    static private Dictionary<string, int> miscMarkID;

 // ссылка на приложение для iOS
    [Tooltip("Ссылка на приложение для iOS")]
	public string ios_identifier;
// заголовок приложения
    [Tooltip("Заголовок приложения")]
    public string title;
// описание приложения
    [Tooltip("Описание приложения")]
    public string description;

    [Header("Button refs")]
    public Button privacyButton;

    public static GMSocialButtons instance;

    private string bundle;
    private string privacyButtonURL;
// префиксы для ссылок
	private const string IOS_URL_CONSTANT_PART = "https://itunes.apple.com/ru/app/id";
	private const string ANDROID_URL_CONSTANT_PART = @"http://www.onestore.co.kr/userpoc/game/view?pid=0000725989";
   
	void Start()
	{
		bundle = Application.identifier;
        SetUpButton(privacyButton, GetPrivacyURL());
    }

    /// <summary>
    /// Each call adds another listener; the URL is captured when the button is set up.
    /// </summary>
    private void SetUpButton(Button button, string url)
{
        button.onClick.AddListener(() =>
        {
            Application.OpenURL(url);
        });
    }

	/// <summary>
	/// Title and description are appended only when non-empty, so an empty inspector field adds no
	/// parameter.
	/// </summary>
	private string GetVkURL()
	{
		string url = "http://vkontakte.ru/share.php?";
		url += ANDROID_URL_CONSTANT_PART + bundle;		
		if (!string.IsNullOrEmpty(title))
		{
			url += "&title=" + title;
		}
		if (!string.IsNullOrEmpty(description))
		{
			url += "&description=" + description;
		}
		
		return url;
	}

	private string GetFacebookURL()
	{
		string url = "http://m.facebook.com/sharer.php?u=";		
		url += ANDROID_URL_CONSTANT_PART + bundle;		
		return url;
	}

    /// <summary>
    /// Compares the first ten characters of the bundle with known prefixes; a shorter bundle is
    /// compared whole. Some prefixes share the same page.
    /// </summary>
    private string GetPrivacyURL()
    {
        string marketUrl = string.Empty;
        string prefix = bundle.Length >= 10 ? bundle.Substring(0, 10) : bundle;
        switch (prefix)
        {
            case "com.gamema":
                marketUrl += "http://publisher-a.example/privacy/";
                break;
            case "com.wildan":
                marketUrl += "http://publisher-b.example/privacy/";
                break;
            case "com.blocky":
                marketUrl += "http://publisher-c.example/privacy/";
                break;
            case "com.games3":
                marketUrl += "http://publisher-d.example/privacy/";
                break;
            case "com.jackpo":
                marketUrl += "http://publisher-e.example/privacy/";
                break;
            case "com.sample":
                marketUrl += "http://publisher-d.example/privacy/";
                break;
            case "com.pocket":
                marketUrl += "http://publisher-f.example/privacy/";
                break;
            case "com.mypock":
                marketUrl += "http://publisher-f.example/privacy/";
                break;
            case "com.girlyg":
                marketUrl += "http://www.publisher-g.example/privacy";
                break;
            case "com.simula":
                marketUrl += "http://www.publisher-h.example/privacy";
                break;
            case "com.animal":
                marketUrl += "http://www.publisher-i.example/privacy/";
                break;
        default:
                // An unmatched prefix logs a warning and returns an empty string, which the button
                // is still given.
                Debug.LogWarning("VelneTix.Utilites.GMSocialButtons: Unknown account");
                marketUrl = string.Empty;
                break;
        }
        return marketUrl;
    }
}
}
