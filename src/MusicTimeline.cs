/*
 * Maps a playback time to the chord sounding at that moment and returns a random note from it.
 * FindNode picks the node list: the override list when overrideTimeline is on and the current
 * DynamicMusic layer equals overrideTimelineLayer, otherwise the base list. GetHarmonizedNote then
 * uses that node's chord type, unless the current layer's chord-type override flag is set.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Sounds/MusicTimeline")]
public class MusicTimeline : ScriptableObject
{
    public MusicTimepoint[] timelineNodes;
    [Header("Optional Overrides")]
    public bool[] overrideChordTypes;
    public ChordType[] chordOverrides;
    [Space]
    public bool overrideTimeline;
    public int overrideTimelineLayer;
    public MusicTimepoint[] overrideTimelineNodes;
    
    
    public MusicalNote GetHarmonizedNote(float time)
    {
        var node = FindNode(time);
        // Both override arrays are indexed by the current layer, so each needs an entry for every
        // layer index used.
        if (overrideChordTypes[DynamicMusic.CurrentLayer])
        {
            return Chords.GetRandomNoteFromChord(node.chord, chordOverrides[DynamicMusic.CurrentLayer]);
        }
        return Chords.GetRandomNoteFromChord(node.chord, node.chordType);
    }

    private MusicTimepoint FindNode(float time)
    {
        var nodes = overrideTimeline && DynamicMusic.CurrentLayer == overrideTimelineLayer ? overrideTimelineNodes : timelineNodes;
        var index = 0;
        
        // Nodes must be sorted by ascending endTime. With end times 4, 8 and 12, time 5 skips
        // index 0 and returns node 1.
        while (time >= nodes[index].endTime)
        {
            index++;
        }

        return nodes[index];
    }
}

[Serializable]
public class MusicTimepoint
{
    public float endTime;
    public MusicalNote chord;
    public ChordType chordType;
}
