/*
 * Maps each chord type to a set of semitone offsets from a root note, then builds a note by adding
 * one randomly chosen offset to the root and wrapping the sum into a single octave of 12
 * semitones.
 */
using UnityEngine;

public static class Chords {
    /// <summary>
    /// Each array lists semitone offsets from the root, and every one includes 0 so the root itself
    /// can be picked; order does not matter because one element is drawn at random.
    /// </summary>
    private static int[] major    = new int[] { 0, 5, 9 };
    private static int[] squash   = new int[] { 0, 3, 5, 7 };
    private static int[] inclusive = new int[] { 0, 2, 7, 9 };
    private static int[] seesaw   = new int[] { 0, 5, 7 };
    private static int[] dark     = new int[] { 0, 10, 5, 6 };
    private static int[] sunny    = new int[] { 0, 5, 9 };
    private static int[] future   = new int[] { 0, 2, 4, 5, 7 };
    private static int[] fancy    = new int[] { 0, 8, 6, 3 };
    private static int[] klondike = new int[] { 0, 2, 9 };
    private static int[] slingshot = new int[] { 0, 5, 8 };
    private static int[] maj       = new int[] { 0, 4, 7 };
    private static int[] main      = new int[] { 0, 5, 7, 9 };
    private static int[] transition = new int[] { 0, 1, 5, 8 };
    private static int[] secondary = new int[] { 0, 2, 5, 7 };
    private static int[] trio      = new int[] { 0, 4, 7, 9 };
    private static int[] quiet     = new int[] { 0, 2, 5, 8 };
    private static int[] noir      = new int[] { 0, 4, 5, 10 };

    static int[] GetIntervals(ChordType type) {
        switch (type) {
            case ChordType.BubbzMajor: return major;
            case ChordType.Inclusive: return inclusive;
            case ChordType.Seesaw: return seesaw;
            case ChordType.Squash: return squash;
            case ChordType.Dark: return dark;
            case ChordType.Future: return future;
            case ChordType.Sunny: return sunny;
            case ChordType.Fancy: return fancy;
            case ChordType.Maj: return maj;
            case ChordType.Klondike: return klondike;
            case ChordType.Slingshot: return slingshot;
            case ChordType.Main: return main;
            case ChordType.Transition: return transition;
            case ChordType.Secondary: return secondary;
            case ChordType.Trio: return trio;
            case ChordType.Quiet: return quiet;
            case ChordType.Noir: return noir;
        }

        // Any chord type without a case here gets null rather than an interval array.
        return null;
    }

    public static MusicalNote GetRandomNoteFromChord(MusicalNote baseNote, ChordType type) {
        int interval = GetIntervals(type).RandomElement();
        // Adding the offset and taking the result modulo 12 wraps it back into the octave, e.g.
        // root 10 with offset 5 gives 15 % 12 = 3.
        return (MusicalNote)(((int)baseNote + interval) % 12);
    }
}
