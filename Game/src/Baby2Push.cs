/*
 * Keeps one persistent Baby2Push registered as the "push-push" proxy, which supplies the
 * orientation flag Baby2Cache reads. The first Awake in the process also activates the listed
 * objects. LoadScene remembers the current scene before switching to "Baby2Push", and CloseScene
 * returns to it.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class Baby2Push : MonoBehaviour
{
    public List<GameObject> firstActiveGameObjectList;

    [SerializeField]
    private bool landscapeOrportrait = true;

    /// <summary>
    /// Static, so the activation runs once per process even if instances are destroyed and
    /// recreated.
    /// </summary>
    static bool firstLoadOnlyOnce = true;

    static string preSceneName = string.Empty;

    void Awake ()
    {
        Baby2Push baby2Push = Proxy.getProxy<Baby2Push> ("push-push");
        // Whichever instance registered first stays; later copies remove themselves before
        // reaching the activation code.
        if (baby2Push != null) {
            Destroy (gameObject);
            return;
        }

        Proxy.addProxy ("push-push", this);

        DontDestroyOnLoad (gameObject);

        if (firstLoadOnlyOnce) {
            firstLoadOnlyOnce = false;
            if (firstActiveGameObjectList != null && firstActiveGameObjectList.Count > 0) {
                foreach (var item in firstActiveGameObjectList) {
                    if (item != null) {
                        item.SetActive (true);
                    }
                }   
            }
        }
    }

    public bool isLandscape ()
    {
        return landscapeOrportrait;
    }

    public static void LoadScene ()
    {
        preSceneName = Application.loadedLevelName;
        Application.LoadLevel ("Baby2Push");
    }

    public static void CloseScene ()
    {
        // Without a remembered scene nothing loads. The name is cleared after returning, so a
        // second call does nothing.
        if (string.IsNullOrEmpty (preSceneName)) {
            return;
        }

        Application.LoadLevel (preSceneName);
        preSceneName = string.Empty;
    }
}
