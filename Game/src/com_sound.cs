/*
 * Plays a clip loaded by name from Resources/sound on a new, short-lived GameObject, through a
 * lazily created single instance. The static common_PlaySound returns the clip length, or 0 when
 * no clip is found.
 */
using System;
using UnityEngine;

public class com_sound
{
    public com_sound()
    {
    }
    static com_sound single = null;
    public static com_sound getSingleton()
    {
        if (single == null)
        {
            single = new com_sound();
        }
        return single;
    }
    /// <summary>
    /// 内部声音播放,受静音开关影响
    /// </summary>
    private float PlaySound(String file, bool des)
    {
        AudioClip aclip = getSoundClip(file);
        if (aclip != null)
        {
            GameObject sObj = new GameObject("common_sound");
            sObj.transform.position = new Vector3(0f, 0f, 0f);
            AudioSource aSource = sObj.AddComponent<AudioSource>();
            aSource.PlayOneShot(aclip);
            // With des set, the sound object survives a level load, so a sound started just before
            // LoadLevel keeps playing. In every case the object is destroyed one second after the
            // clip's length.
            if (des)
                GameObject.DontDestroyOnLoad(sObj);
            GameObject.Destroy(sObj, aclip.length + 1f);
            return aclip.length;
        }
        return 0;
    }
    private AudioClip getSoundClip(String str)
    {
        return Resources.Load("sound/"+str, typeof(AudioClip)) as AudioClip;
    }

    //-----------方法
    public static float common_PlaySound(String sound_file_name, bool des = false)
    {
        com_sound sgc = getSingleton();
        return sgc.PlaySound(sound_file_name, des);
    }
    
}
