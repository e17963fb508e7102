using UnityEngine;

/// <summary>
/// Plays the voices on the cards and the question panel, and the sound effects. Clips come from
/// Resources by name.
/// </summary>
public class AudioSourceControl : MSingleton<AudioSourceControl>
{
    private GameObject effectObj;

    /// <summary>
    /// Stops the voices playing on the cards.
    /// </summary>
    public void AudioPlay(GameObject[] cards)
    {
        foreach (GameObject card in cards)
        {
            AudioSource source = card.GetComponent<AudioSource>();
            if (source != null)
            {
                source.Stop();
            }
        }
    }

    /// <summary>
    /// Stops the voices on the other cards and plays the clip on this one.
    /// </summary>
    public void AudioPlay(GameObject[] others, GameObject card, string clip)
    {
        AudioPlay(others);
        AudioPlay(card, clip);
    }

    public void AudioPlay(GameObject go, string clip)
    {
        GetSource(go, clip).Play();
    }

    /// <summary>
    /// Plays the clip after the delay in seconds.
    /// </summary>
    public void AudioPlay(GameObject go, string clip, int seconds)
    {
        GetSource(go, clip).PlayDelayed(seconds);
    }

    /// <summary>
    /// Plays go's last clip again.
    /// </summary>
    public void AudioPlayAgain(GameObject go)
    {
        go.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Plays a sound effect on a child of its own, so it does not replace the voice of this
    /// object.
    /// </summary>
    public void PlayEffectsound(string name)
    {
        if (effectObj == null)
        {
            effectObj = new GameObject("EffectSound");
            effectObj.transform.SetParent(transform, false);
        }
        AudioPlay(effectObj, name);
    }

    /// <summary>
    /// go's AudioSource, added when missing, holding the clip.
    /// </summary>
    private AudioSource GetSource(GameObject go, string clip)
    {
        AudioSource source = go.GetComponent<AudioSource>();
        if (source == null)
        {
            source = go.AddComponent<AudioSource>();
        }
        source.clip = Resources.Load<AudioClip>(clip);
        return source;
    }
}
