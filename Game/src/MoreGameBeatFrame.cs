/*
 * Cycles a SpriteRenderer through the recommended apps' icons from the cached main frame,
 * switching every maxChangedFrameTime seconds. The app list is looked up from the "push-cache"
 * proxy on each tick until one is found. Each app's iconUrl texture is shown as a sprite, and a
 * turn is skipped when that texture isn't cached yet.
 */
using UnityEngine;
using LitJson;

public class MoreGameBeatFrame : MonoBehaviour
{
    public SpriteRenderer moreGameSpriteRender;
    private float changedFrameTime;

    public float pixelsPerUnit = 100;

    public float maxChangedFrameTime = 4;

    void Start ()
    {
        // Starting at the maximum makes the first Update exceed it, so the first icon appears on
        // the first frame instead of after a full interval.
        changedFrameTime = maxChangedFrameTime;
    }

    /// <summary>
    /// Starts at -1 so the first increment shows app 0.
    /// </summary>
    int frameIndex = -1;

    JsonData apps;

    void Update ()
    {
        changedFrameTime += Time.deltaTime;
        if (changedFrameTime > maxChangedFrameTime) {
            changedFrameTime = 0;

            checkAppInfos ();

            if (apps == null || apps.Count == 0) {
                return;
            }

            if (moreGameSpriteRender == null) {
                return;
            }

            frameIndex++;
            // With 3 apps the index runs 0, 1, 2, 0 and so on.
            if (frameIndex >= apps.Count) {
                frameIndex = 0;
            }

            var url = Baby2Cache.GetJsonValue (apps [frameIndex], "iconUrl");
            if (url == null) {
                // frameIndex has already advanced, so an app with no URL or uncached texture is
                // skipped until its next turn.
                return;
            }
            var spriteFrame = GetSpriteFrame (url.ToString ());
            if (spriteFrame == null) {
                return;
            }
            moreGameSpriteRender.sprite = spriteFrame;
        }
    }

    void checkAppInfos ()
    {
        // Once found, the list is kept, and later changes to the cache's main frame are not picked
        // up.
        if (apps == null) {
            var baby2Cache = getCache ();
            var mainFrame = baby2Cache != null ? baby2Cache.GetMainFrame () : null;
            if (mainFrame != null) {
                var recommendJson = Baby2Cache.GetJsonValue (mainFrame, "recommendedApps");
                if (recommendJson != null) {
                    apps = Baby2Cache.GetJsonValue (recommendJson, "apps");
                }
            }
        }
    }


    Sprite GetSpriteFrame (string url)
    {
        var baby2Cache = getCache ();
        if (baby2Cache == null) {
            return null;
        }
        return baby2Cache.GetSpriteFrame (url, pixelsPerUnit);
    }

    Baby2Cache getCache ()
    {
        return Proxy.getProxy<Baby2Cache> ("push-cache");
    }
}
