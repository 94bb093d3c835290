/*
 * In Awake, activates only the direct child named after the device language code, "es" when the
 * system language is Spanish and "en" otherwise, and deactivates every other child;
 * IsSystemLanguageSpanish repeats the same check for other callers.
 */
using UnityEngine;

public class AppLanguage : MonoBehaviour
{
    void Awake()
    {
        string language = "en";     //默认为英语

        if (SystemLanguage.Spanish.Equals(Application.systemLanguage))
        {
            language = "es";
        }

        foreach (Transform trans in transform)
        {
            if (trans == transform)//排除根节点
                continue;
            if (trans.name.Equals(language)) 
            {
                trans.gameObject.SetActive(true);
            } 
            else 
            {
                trans.gameObject.SetActive(false);
            }

        }
        Debug.Log("AppLanguage first");
    }

    public static bool IsSystemLanguageSpanish()
    {
        return SystemLanguage.Spanish.Equals(Application.systemLanguage);
    }
}
