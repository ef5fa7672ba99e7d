/*
 * Checks which notes GetHarmonizedNote returns for a MusicTimeline at a given time, as its chord
 * nodes, the per-chord type overrides and a whole override node list each take effect in turn.
 * Each assertion compares the full set of notes a time can yield, so an extra or missing note
 * fails it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static MusicalNote;

// The notes that clicks and solves play: chosen from the chord that the music plays at that time.
public class MusicTests {
    static MusicTimepoint Node(float endTime, MusicalNote chord, ChordType type) =>
        new MusicTimepoint { endTime = endTime, chord = chord, chordType = type };

    /// <summary>
    /// Repeated calls at one time can return different notes, so 200 calls are gathered, duplicates
    /// dropped and the result sorted to compare as a set.
    /// </summary>
    static MusicalNote[] NotesAt(MusicTimeline timeline, float time) =>
        Enumerable.Range(0, 200).Select(i => timeline.GetHarmonizedNote(time)).Distinct().OrderBy(n => n).ToArray();

    [Fact]
    public void HarmonizedNotesComeFromTheChordAtThatTimeOrItsOverrides() {
        var timeline = ScriptableObject.CreateInstance<MusicTimeline>();
        timeline.timelineNodes = new[] { Node(4, C, ChordType.Maj), Node(8, A, ChordType.Sunny) };
        // All three override flags start false, so the nodes' own chord types apply.
        timeline.overrideChordTypes = new bool[3];
        timeline.chordOverrides = new ChordType[3];
        Assert.Equal(new[] { C, E, G }, NotesAt(timeline, 1));
        // The first node ends at 4, so at time 4 the A node applies.
        Assert.Equal(new[] { D, Fs, A }, NotesAt(timeline, 4));

        timeline.overrideChordTypes = new[] { true, true, true };
        timeline.chordOverrides = new[] { ChordType.Seesaw, ChordType.Seesaw, ChordType.Seesaw };
        Assert.Equal(new[] { C, F, G }, NotesAt(timeline, 1));

        timeline.overrideTimeline = true;
        timeline.overrideTimelineLayer = DynamicMusic.CurrentLayer;
        timeline.overrideTimelineNodes = new[] { Node(8, D, ChordType.Maj) };
        // With overrideTimeline on for the current layer, the override nodes replace
        // timelineNodes, so time 1 now falls in the D node.
        Assert.Equal(new[] { D, G, A }, NotesAt(timeline, 1));
    }
}
