/*
 * Asset holding two pools of UI sounds, each able to hand out an element chosen by RandomElement.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Sounds/UISounds")]
public class UISounds : ScriptableObject
{
    public Sound[] clickSounds;
    public Sound[] alternateSounds;
    
    public Sound GetRandomClickSound()
    {
        return clickSounds.RandomElement();
    }
    
    public Sound GetRandomAlternateSound()
    {
        return alternateSounds.RandomElement();
    }
}
