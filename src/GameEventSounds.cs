/*
 * An asset, created from the editor's asset menu, that holds sounds for game events.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Sounds/GameEventSounds")]
public class GameEventSounds : ScriptableObject
{
    public Sound mistakeAlert;
}
