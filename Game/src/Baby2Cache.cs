/*
 * Native iOS calls are wrapped behind platform checks, input reads can fall back to Unity's Input,
 * and a promotion JSON frame and its images are cached on disk and in memory. Baby2Cache registers
 * itself as the "push-cache" proxy, reads the saved frame from disk, then requests it from the
 * web, preferring and re-saving the web copy. Once a frame exists it walks icon URLs one at a time
 * through a shared enumerator, loading each from disk or web into the texture dictionary. Then it
 * walks interstitial thumbnails, only saving missing ones to disk. cacheComplete turns true when
 * that second pass ends.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Each public method forwards to the same-named native function only in the iOS player. Elsewhere
/// it returns 0, or false for headset detection, so callers on other platforms get neutral values
/// without touching native code.
/// </summary>
public class ComWireSDK
{
	/// <summary>
	/// The "__Internal" library name binds to symbols linked statically into the iOS app binary
	/// rather than to a separate library.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern int _StartComWire ();

	[DllImport ("__Internal")]
	private static extern int _StopComWire ();

	[DllImport ("__Internal")]
	private static extern bool _DidHeadSetDetected ();

	[DllImport ("__Internal")]
	private static extern int _SetComWireTxMode (int mode);

	[DllImport ("__Internal")]
	private static extern int _SetComWireRxMode (int mode);

	[DllImport ("__Internal")]
	private static extern int _SendCommand (int command);

	[DllImport ("__Internal")]
	private static extern int _GetCommand (int index);

	[DllImport ("__Internal")]
	private static extern int _GetCommandCount ();

	[DllImport ("__Internal")]
	private static extern int _GetCommandLost ();

	[DllImport ("__Internal")]
	private static extern int _GetPeakDistortion ();

	[DllImport ("__Internal")]
	private static extern float _GetAvgDistortion ();

	[DllImport ("__Internal")]
	private static extern int _GetEnergy ();

	public static int StartComWire ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return _StartComWire ();
		}
		return 0;
	}

	public static int StopComWire ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return _StopComWire ();
		}
		return 0;
	}

	public static bool DidHeadSetDetected ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return _DidHeadSetDetected ();
		}
		return false;
	}

	public static int SetComWireTxMode (int mode)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return _SetComWireTxMode (mode);
		}
		return 0;
	}

	public static int SetComWireRxMode (int mode)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return _SetComWireRxMode (mode);
		}
		return 0;
	}

	public static int SendCommand (int command)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return _SendCommand (command);
		}
		return 0;
	}

	public static int GetCommand (int index)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return _GetCommand (index);
		}
		return 0;
	}

	public static int GetCommandCount ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return _GetCommandCount ();
		}
		return 0;
	}

	public static int GetCommandLost ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return _GetCommandLost ();
		}
		return 0;
	}

	public static int GetPeakDistortion ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return _GetPeakDistortion ();
		}
		return 0;
	}

	public static float GetAvgDistortion ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return _GetAvgDistortion ();
		}
		return 0;
	}

	public static int GetEnergy ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return _GetEnergy ();
		}
		return 0;
	}
}

/// <summary>
/// This is a static input facade. The property getters read stored fields instead of Unity's Input
/// on iOS while a headset is detected. The method getters require InitLORVEVIK_Input to have
/// created the component first.
/// </summary>
public class LORVEVIK_Input : MonoBehaviour
{
    #region other
    private static bool _anyKey;
    private static bool _anyKeyDown;
    private static bool isInit;
    #endregion

    #region empty

    /// <summary>
    /// Creates one GameObject hosting the component. isInit blocks duplicates, so repeated calls do
    /// nothing until OnDestroy clears the flag.
    /// </summary>
    public static void InitLORVEVIK_Input ()
    {
        if (!isInit) {
            GameObject go = new GameObject ("LORVEVIK_Input");
            go.AddComponent<LORVEVIK_Input> ();
            isInit = true;
        }
    }

    #endregion

    #region keyboard automatic

    public static bool anyKey
    {
        get {
            // DidHeadSetDetected is queried on every read, so the source can switch between frames
            // when a headset is plugged in or removed.
            if (Application.platform == RuntimePlatform.IPhonePlayer && ComWireSDK.DidHeadSetDetected ()) {
                return _anyKey;
            }
            return Input.anyKey;
        }
    }

    public static bool anyKeyDown
    {
        get {
            if (Application.platform == RuntimePlatform.IPhonePlayer && ComWireSDK.DidHeadSetDetected ()) {
                return _anyKeyDown;
            }
            return Input.anyKeyDown;
        }
    }

    public static string inputString
    {
        get {
            if (Application.platform == RuntimePlatform.IPhonePlayer && ComWireSDK.DidHeadSetDetected ()) {
                return _inputString;
            }
            return Input.inputString;
        }
    }

    /// <summary>
    /// Starts as an empty string, so inputString returns "" rather than null in headset mode until
    /// the field is set.
    /// </summary>
    private static string _inputString = string.Empty;
    /// <summary>
    /// Clears the flag so a later InitLORVEVIK_Input call can recreate the object after this one is
    /// destroyed.
    /// </summary>
    private void OnDestroy ()
    {
        isInit = false;
    }

    #endregion

    #region keyboard manual

    /// <summary>
    /// The manual getters refuse to answer until InitLORVEVIK_Input has run, logging an error and
    /// returning false, or null for InputString.
    /// </summary>
    public static bool GetKey(KeyCode key)
    {
        if (!isInit) {
            Debug.LogError ("must call the function: LORVEVIK_Input.InitLORVEVIK_Input()");
            return false;
        }

        return Input.GetKey (key);
    }

    public static bool GetKeyDown(KeyCode key)
    {
        if (!isInit) {
            Debug.LogError ("must call the function: LORVEVIK_Input.InitLORVEVIK_Input()");
            return false;
        }

        return Input.GetKeyDown (key);
    }

    public static bool GetKeyUp(KeyCode key)
    {
        if (!isInit) {
            Debug.LogError ("must call the function: LORVEVIK_Input.InitLORVEVIK_Input()");
            return false;
        }
        
        return Input.GetKeyUp (key);
    }

    public static bool AnyKey()
    {
        if (!isInit) {
            Debug.LogError ("must call the function: LORVEVIK_Input.InitLORVEVIK_Input()");
            return false;
        }
        // Unlike the anyKey property, this has no headset branch and always reads Unity's Input
        // once initialised.
        return Input.anyKey;
    }

    public static bool AnyKeyDown()
    {
        if (!isInit) {
            Debug.LogError ("must call the function: LORVEVIK_Input.InitLORVEVIK_Input()");
            return false;
        }
        return Input.anyKeyDown;
    }

    public static string InputString()
    {
        if (!isInit) {
            Debug.LogError ("must call the function: LORVEVIK_Input.InitLORVEVIK_Input()");
            return null;
        }

        return Input.inputString;
    }

    #endregion
}

/// <summary>
/// A persistent MonoBehaviour that survives scene loads. Other components find it through Proxy
/// under "push-cache" and read the frame, textures and completion flag from it.
/// </summary>
public class Baby2Cache : MonoBehaviour
{
    #region Consts

    /// <summary>
    /// GetWebUrl appends the language code from UtilInfo to this query to form the request URL.
    /// </summary>
    private const string baby2WebUrl = "https://api.promo.example/promotion/v0/moregame?lang=";

    #endregion

    #region Private Field

    private string localPath;
    private string localLoadPath;

    /// <summary>
    /// The two sources are kept apart so the web callback can choose between them: web first, then
    /// local.
    /// </summary>
    private JsonData localJsonData;
    private JsonData webJsonData;

    /// <summary>
    /// Null until the first load finishes, and it stays null if neither source parsed, so readers
    /// must check for null.
    /// </summary>
    private JsonData mainFrame;

    public JsonData GetMainFrame ()
    {
        return mainFrame;
    }

    /// <summary>
    /// Shared enumerator over the current URL batch. The two walkers advance it one step per
    /// finished download and null it when exhausted, so only one batch can run at a time.
    /// </summary>
    IEnumerator readFileRang;

    /// <summary>
    /// Keyed by the remote URL as it appears in the JSON, not by the local file name.
    /// </summary>
    private Dictionary<string, Texture2D> spriteFrameCache = new Dictionary<string, Texture2D>();

    private bool cacheComplete = false;

    public bool IsCacheComplete ()
    {
        return cacheComplete;
    }


    #endregion

    #region Get Texture

    /// <summary>
    /// Returns null for a URL not yet cached, for example before the icon pass reaches it or when
    /// its download failed.
    /// </summary>
    public Texture2D GetTextureFrame (string url)
    {
        if (spriteFrameCache.ContainsKey (url)) {
            return spriteFrameCache [url];
        }
        return null;
    }

    public Sprite GetSpriteFrame (string url, float pixelsPerUnit = 100)
    {
        var tex2d = GetTextureFrame (url);
        if (tex2d == null) {
            return null;
        }
        // A new Sprite is made on each call, covering the whole texture with a centred pivot. At
        // 100 pixels per unit, a 200x100 icon spans 2x1 world units.
        return Sprite.Create (tex2d, new Rect (0, 0, tex2d.width, tex2d.height), new Vector2 (0.5f, 0.5f), pixelsPerUnit);
    }

    #endregion

    string GetWebUrl ()
    {
        return baby2WebUrl + GetLanguage ();
    }

    /// <summary>
    /// Keeps the first instance registered under "push-cache". A later copy destroys its own
    /// GameObject and returns before registering or touching the disk.
    /// </summary>
    void Awake ()
    {
        Debug.Log ("Baby2Cache Awake");

        Baby2Cache baby2Cache = Proxy.getProxy<Baby2Cache> ("push-cache");
        if (baby2Cache != null && baby2Cache != this) {
            Debug.LogWarning ("Baby2Cache had exist");
            Destroy (gameObject);
            return;
        }
        Proxy.addProxy ("push-cache", this);

        DontDestroyOnLoad (gameObject);

        localPath = Application.persistentDataPath + "/image/";
        // Creating the image directory here lets every later read and write assume it exists.
        if (!System.IO.Directory.Exists (localPath)) {
            System.IO.Directory.CreateDirectory (localPath);
        }
        localLoadPath = "file:///" + localPath;
    }

    /// <summary>
    /// File name of the saved frame, joined with localPath for both reading and writing.
    /// </summary>
    string localMainFrameUrl = "WebMainFrame.json";

    // Use this for initialization
    void Start ()
    {
        // onDownloadIconComplete reads the orientation flag from this Baby2Push, so one must be
        // registered under "push-push" by the time the icon pass ends.
        baby2Push = Proxy.getProxy<Baby2Push> ("push-push");

        // Textures are fetched only when some frame was obtained. If both sources fail,
        // cacheComplete stays false.
        DownLoadMainFrame (() => {
            if (GetMainFrame () != null) {
                DownLoadAllTexture ();
            }
        });
    }

    /// <summary>
    /// Collects iconUrl values from recommendedApps and then editorApps into one list, in that
    /// order, and starts the caching pass. The indexer lookups assume both sections and their
    /// "apps" keys exist in the frame.
    /// </summary>
    private void DownLoadAllTexture ()
    {
        List<string> list = new List<string> ();
        JsonData jsonData = GetMainFrame () ["recommendedApps"] ["apps"];
        if (jsonData != null && jsonData.IsArray) {
            for (int i = 0; i < jsonData.Count; i++) {
                JsonData jd = jsonData [i];
                list.Add (jd ["iconUrl"].ToString ());
            }
        }

        JsonData jsonData2 = GetMainFrame () ["editorApps"] ["apps"];
        if (jsonData2 != null && jsonData2.IsArray) {
            for (int i = 0; i < jsonData2.Count; i++) {
                JsonData jd = jsonData2 [i];
                list.Add (jd ["iconUrl"].ToString ());
            }
        }
        // Replaces the shared enumerator; DownLoadTexture then drains it one download at a time.
        readFileRang = list.GetEnumerator ();

        DownLoadTexture (onDownloadIconComplete);
    }


    /// <summary>
    /// Second pass: takes one thumbnail per interstitial app, thumbnailUrl when Baby2Push reports
    /// landscape and portraitThumbnailUrl otherwise.
    /// </summary>
    void onDownloadIconComplete ()
    {
        List<string> list = new List<string> ();
        JsonData jsonData = GetMainFrame () ["interstitialApps"] ["apps"];
        if (jsonData != null && jsonData.IsArray) {
            for (int i = 0; i < jsonData.Count; i++) {
                JsonData jd = jsonData [i];
                if (baby2Push.isLandscape ()) {
                    list.Add (jd ["thumbnailUrl"].ToString ());
                } else {
                    list.Add (jd ["portraitThumbnailUrl"].ToString ());
                }
            }
        }
        readFileRang = list.GetEnumerator ();
        // These images go to disk only and are never added to spriteFrameCache.
        // readLocalTextureFromUrl is the way to read them back.
        DownloadToLoadNoCache (onDownLoadTextureComplete);
    }

    void onDownLoadTextureComplete ()
    {
        Debug.Log ("read cache complete");
        cacheComplete = true;
    }

    private Baby2Push baby2Push;

    /// <summary>
    /// The local copy is read synchronously first, so it is ready as a fallback before the web
    /// request starts. Offline with a saved file, mainFrame becomes the local JSON. With a good
    /// response, the web JSON wins and overwrites the file.
    /// </summary>
    private void DownLoadMainFrame (System.Action completeCallback)
    {
        string localFile = localPath + localMainFrameUrl;
        if (System.IO.File.Exists (localFile)) {
            try {
                // A read or parse error is logged and leaves localJsonData null.
                localJsonData = JsonMapper.ToObject (System.IO.File.ReadAllText (localFile));
                Debug.Log ("本地读取mainframe成功");
            } catch (System.Exception ex) {
                Debug.Log (ex.ToString ());
                Debug.Log ("本地读取mainframe失败");
            }
        } else {
            Debug.Log ("本地读取mainframe失败");
        }

        DownLoadMainFrame (GetWebUrl (), (bool result1, JsonData json1) => {
            if (result1) {
                Debug.Log ("WEB读取mainframe成功");
                webJsonData = json1;
                SaveMainFrameToLocal (webJsonData);
            } else {
                Debug.Log ("WEB读取mainframe失败");
            }

            if (webJsonData != null) {
                mainFrame = webJsonData;
            } else if (localJsonData != null) {
                mainFrame = localJsonData;
            }

            // Runs whether or not either source succeeded; the caller checks GetMainFrame.
            completeCallback ();
        });
    }

    private void DownLoadMainFrame (string url, System.Action<bool, JsonData> callback)
    {
        // A destroyed UnityEngine.Object compares as false, so a destroyed cache reports failure
        // instead of starting a coroutine on itself.
        if (this) {
            StartCoroutine (DownloadMainframeProcess (url, callback));
        } else {
            callback (false, null);
        }
    }

    IEnumerator DownloadMainframeProcess (string url, System.Action<bool, JsonData> callback)
    {
        WWW www = new WWW (url);
        yield return www;

        // A non-null error string marks a failed request, which reaches the caller as (false,
        // null).
        if (www == null || www.error != null) {
            callback (false, null);
        } else {
            // Malformed text fails the download like a web error, so the local copy is used.
            JsonData json;
            try {
                json = JsonMapper.ToObject (RemoveBom (www.text));
            } catch (System.Exception) {
                callback (false, null);
                yield break;
            }
            callback (true, json);
        }
    }

    private void DownLoadTexture (System.Action downloadComplete)
    {
        // The enumerator is nulled before the callback runs, so the callback can install the next
        // batch.
        if (readFileRang == null || !readFileRang.MoveNext ()) {
            readFileRang = null;
            downloadComplete ();
            return;
        }

        // The cast relies on the batch holding strings, as both list builders provide.
        string url = (string)readFileRang.Current;

        // Null or empty URLs are skipped without a request.
        if (string.IsNullOrEmpty (url)) {
            DownLoadTexture (downloadComplete);
            return;
        }

        string fileName = convertMD5FileName (url);
        var localName = localPath + fileName;

        if (System.IO.File.Exists (localName)) {
            DownLoadTexture (localLoadPath + fileName, (result, texture2D) => {
                // A failed local load is skipped and the web is not tried for that URL.
                if (result) {
                    AddCache (url, texture2D);
                }
                DownLoadTexture (downloadComplete);
            });
        } else {
            DownLoadTexture (url, (result, texture2D) => {
                if (result) {
                    Debug.Log ("download:" + url);
                    AddCache (url, texture2D);
                    // 保存
                    SaveTexture2DToLocal (localName, texture2D);
                }
                DownLoadTexture (downloadComplete);
            });
        }

    }

    /// <summary>
    /// Follows the same one-at-a-time walk as DownLoadTexture. Files already on disk are skipped
    /// entirely, and new downloads are written to disk without entering spriteFrameCache.
    /// </summary>
    private void DownloadToLoadNoCache (System.Action complete)
    {
        if (readFileRang == null || !readFileRang.MoveNext ()) {
            readFileRang = null;
            complete ();
            return;
        }

        string url = (string)readFileRang.Current;

        if (string.IsNullOrEmpty (url)) {
            DownloadToLoadNoCache (complete);
            return;
        }

        string fileName = convertMD5FileName (url);
        var localName = localPath + fileName;
        if (System.IO.File.Exists (localName)) {
            DownloadToLoadNoCache (complete);
        } else {
            DownLoadTexture (url, (result, texture2D) => {
                if (result) {
                    Debug.Log ("download:" + url);
                    SaveTexture2DToLocal (localName, texture2D);
                }
                DownloadToLoadNoCache (complete);
            });
        }
    }

    /// <summary>
    /// Reads only the disk copy and never fetches from the web, reporting (false, null) when no
    /// file exists. When the file exists the callback gets true whatever the load result, so the
    /// texture can still be null.
    /// </summary>
    public void readLocalTextureFromUrl (string url, System.Action<bool, Texture2D> callback)
    {
        string fileName = convertMD5FileName (url);
        var localName = localPath + fileName;

        if (System.IO.File.Exists (localName)) {
            DownLoadTexture (localLoadPath + fileName, (result, texture2D) => {
                callback (true, texture2D);
            });
        } else {
            callback (false, null);
        }
    }

    private string convertLocalPathFromUrl (string url)
    {
        return localPath + convertMD5FileName (url);
    }

    private string convertLocalLoadPathFromUrl (string url)
    {
        return localLoadPath + convertMD5FileName (url);
    }

    private string convertMD5FileName (string url)
    {
        return EncryptWithMD5 (url) + (url.IndexOf (".png") > -1 ? ".png" : ".jpg");
    }

    void DownLoadTexture (string url, System.Action<bool, Texture2D> callback)
    {
        StartCoroutine (DownLoadTextureProcess (url, callback));
    }

    IEnumerator DownLoadTextureProcess (string url, System.Action<bool, Texture2D> callback)
    {
        WWW www = new WWW (url);
        yield return www;

        if (www == null || www.error != null) {
            callback (false, null);
        } else {
            callback (true, www.texture);
        }
    }

    static string RemoveBom (string p)
    {
        // The UTF-8 preamble decodes to the single U+FEFF character, so only a leading BOM is
        // removed; every NUL character anywhere in the text is then deleted.
        string bom = System.Text.Encoding.UTF8.GetString (System.Text.Encoding.UTF8.GetPreamble ());
        if (p.StartsWith (bom)) {
            p = p.Remove (0, bom.Length);
        }
        return p.Replace ("\0", string.Empty);
    }

    static string GetLanguage ()
    {
        return UtilInfo.GetLanguage ();
    }


    void SaveMainFrameToLocal (JsonData json)
    {
        string path = localPath + localMainFrameUrl;
        // The JSON is re-serialised by LitJson, so the saved text can differ in formatting from
        // the response.
        System.IO.File.WriteAllText (path, JsonMapper.ToJson (json));
        Debug.Log ("mainframe保存成功");
    }

    void SaveTexture2DToLocal (string filePath, Texture2D texture2D)
    {
        // Always stores PNG-encoded bytes, whatever extension convertMD5FileName chose.
        byte[] bytes = texture2D.EncodeToPNG ();
        System.IO.File.WriteAllBytes (filePath, bytes);
    }

    string EncryptWithMD5 (string source)
    {
        byte[] sor = System.Text.Encoding.UTF8.GetBytes (source);
        System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create ();
        byte[] result = md5.ComputeHash (sor);
        // A capacity of 40 covers the 32 hex characters that 16 hash bytes produce as "x2" pairs.
        System.Text.StringBuilder strbul = new System.Text.StringBuilder (40);
        for (int i = 0; i < result.Length; i++) {
            strbul.Append (result [i].ToString ("x2"));
        }
        return strbul.ToString ();
    }

    /// <summary>
    /// Null textures are ignored. An existing entry for the URL is replaced, so the last load wins.
    /// </summary>
    private void AddCache (string url, Texture2D texture2D)
    {
        if (texture2D == null) {
            return;
        }
        if (spriteFrameCache.ContainsKey (url)) {
            spriteFrameCache [url] = texture2D;
        } else {
            spriteFrameCache.Add (url, texture2D);
        }   
    }

    /// <summary>
    /// A lookup that returns null for a null object or a missing key instead of going through the
    /// throwing indexer.
    /// </summary>
    public static JsonData GetJsonValue (JsonData data, string key)
    {
        if (data == null) {
            return null;
        }

        if (data.Keys.Contains (key)) {
            return data [key];
        }

        return null;
    }


    /// <summary>
    /// Chains two GetJsonValue lookups, so a missing frame, section or list yields null.
    /// </summary>
    public JsonData getInterstitialApps ()
    {
        if (GetMainFrame () == null) {
            return null;
        }
        JsonData jsonData = GetJsonValue (GetMainFrame (), "interstitialApps");
        if (jsonData == null) {
            return null;
        }
        return  GetJsonValue (jsonData, "apps");
    }
}
