/*
 * Builds AudioSource components on its own GameObject from Resources clips: three shared book
 * sounds and a per-theme set of thunder, item and looping stage music. Each load adds new
 * components and reassigns the fields, leaving earlier sources attached.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public AudioSource bgmStage;
    public AudioSource seThunder;
    public AudioSource seItem;
    public AudioSource seBookSelect;
    public AudioSource seBookOpen;
    public AudioSource seBookChange;

    void Start()
    {
    }

    void Update()
    {
    }

    public void loadBookSound()
    {
        seBookSelect = loadSound("Sounds/seBookSelect", false);
        seBookOpen = loadSound("Sounds/seBookOpen", false);
        seBookChange = loadSound("Sounds/seBookChange", false);
    }

    public void loadThemeSound(ItemInfo chapter)
    {
        // The theme picks the folder, e.g. theme "Dot" loads "Sounds/Dot/se_thunder".
        string dir = "Sounds/" + chapter.theme;
        seThunder = loadSound(dir + "/se_thunder", false);
        bgmStage = loadSound(dir + "/bgm_stage", true);
        seItem = loadSound(dir + "/se_item", false);
    }

    public AudioSource loadSound(string filename, bool loop)
    {
        var clip = Resources.Load<AudioClip>(filename);
        var result = this.gameObject.AddComponent<AudioSource>();
        result.clip = clip;
        result.loop = loop;
        return result;
    }
}
