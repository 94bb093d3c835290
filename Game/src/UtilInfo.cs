/*
 * Turns the language Unity reports for the device into a two-letter language code, using one
 * switch with a case for each supported language. Any language without a case, including
 * SystemLanguage.Unknown, gets the default "en". The method reads Application.systemLanguage on
 * every call and keeps no state, so calling it again after the device language changes gives the
 * new code.
 */
using UnityEngine;
public class UtilInfo  {
	    public static string GetLanguage () {
    // The default covers every enum value that has no case below, so the result is never null or
    // empty.
    string language = "en";
    switch (Application.systemLanguage) {
        case SystemLanguage.Afrikaans:
        language = "af";
				break;
			case SystemLanguage.Arabic:
        language = "ar";
				break;
			case SystemLanguage.Basque:
        language = "eu";
				break;
			case SystemLanguage.Belarusian:
        language = "be";
				break;
			case SystemLanguage.Bulgarian:
        language = "bg";
				break;
			case SystemLanguage.Catalan:
        language = "ca";
				break;
			// Chinese and ChineseSimplified both give "zh", so a caller cannot tell them apart
			// from the returned code.
			case SystemLanguage.Chinese:
        language = "zh";
				break;
			case SystemLanguage.Czech:
        language = "cs";
				break;
			case SystemLanguage.Danish:
        language = "da";
				break;
			case SystemLanguage.Dutch:
        language = "nl";
				break;
			case SystemLanguage.English:
        language = "en";
				break;
			case SystemLanguage.Estonian:
        language = "et";
				break;
			case SystemLanguage.Faroese:
        language = "fo";
				break;
			case SystemLanguage.Finnish:
        language = "fi";
				break;
			case SystemLanguage.French:
        language = "fr";
				break;
			case SystemLanguage.German:
        language = "de";
				break;
			case SystemLanguage.Greek:
        language = "el";
				break;
			case SystemLanguage.Hebrew:
        language = "he";
				break;
			case SystemLanguage.Hungarian:
        language = "hu";
				break;
			case SystemLanguage.Icelandic:
        language = "is";
				break;
			case SystemLanguage.Indonesian:
        language = "id";
				break;
			case SystemLanguage.Italian:
        language = "it";
				break;
			case SystemLanguage.Japanese:
        language = "ja";
				break;
			case SystemLanguage.Korean:
        language = "ko";
				break;
			case SystemLanguage.Latvian:
        language = "lv";
				break;
			case SystemLanguage.Lithuanian:
        language = "lt";
				break;
			// Norwegian gives "nn" rather than "no" or "nb", so any text or asset lookup keyed by
			// this code must use "nn".
			case SystemLanguage.Norwegian:
        language = "nn";
				break;
			case SystemLanguage.Polish:
        language = "pl";
				break;
			case SystemLanguage.Portuguese:
        language = "pt";
				break;
			case SystemLanguage.Romanian:
        language = "ro";
				break;
			case SystemLanguage.Russian:
        language = "ru";
				break;
			// SerboCroatian gives "sr", the same code a caller would use for Serbian alone.
			case SystemLanguage.SerboCroatian:
        language = "sr";
				break;
			case SystemLanguage.Slovak:
        language = "sk";
				break;
			case SystemLanguage.Slovenian:
        language = "sl";
				break;
			case SystemLanguage.Spanish:
        language = "es";
				break;
			case SystemLanguage.Swedish:
        language = "sv";
				break;
			case SystemLanguage.Thai:
        language = "th";
				break;
			case SystemLanguage.Turkish:
        language = "tr";
				break;
			case SystemLanguage.Ukrainian:
        language = "uk";
				break;
			case SystemLanguage.Vietnamese:
        language = "vi";
				break;
			case SystemLanguage.ChineseSimplified:
        language = "zh";
				break;
			}
			return language;
	}
}
