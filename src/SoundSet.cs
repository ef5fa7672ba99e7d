/*
 * Asset holding a list of sounds and handing out one chosen by RandomElement.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Sounds/SoundCollection")]
public class SoundSet : ScriptableObject
{
    public Sound[] sounds;
    
    public Sound GetRandomSound()
    {
        return sounds.RandomElement();
    }
}
