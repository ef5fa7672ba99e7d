/*
 * Asset naming each one-off tile sound so TileAudioManager and SwitchTileAudio can look them up.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Sounds/TileSpecificSounds")]
public class TileSpecificSounds : ScriptableObject
{
    public Sound switchTileSound;
    public Sound switchTileToggleClick;
    public Sound gearSound;
    public Sound gearStartSound;
    public Sound whoosh;
    public Sound growPool;
    public Sound puzzleExitSound;
}
