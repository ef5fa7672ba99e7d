/*
 * After a delay, plays a menu track chosen by how many stages in a row are unlocked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MenuMusic : MyMonoBehaviour {
    public AudioSource aSource;
    public SoundSet musicTracks;
    public float delay = 1f;

    private void Start() {
        StartCoroutine(StartMusic());
    }

    int ChooseMusicIndex() {
        var unlockedStageNumber = 0;
        for (; unlockedStageNumber < LevelDatabase.NumberOfStages(); unlockedStageNumber += 1) {
            if (!LevelDatabase.GetStage(unlockedStageNumber).Unlocked) { break; }
        }
        // Steps back to the last unlocked stage; halving maps two stages to each track, e.g.
        // stages 0 to 4 unlocked gives 4 / 2 = 2, and none unlocked gives -1 / 2 = 0.
        unlockedStageNumber -= 1;
        return unlockedStageNumber / 2;
    }

    void SelectTrack(int i) {
        aSource.PlayMySound(musicTracks.sounds[i]);
    }

    IEnumerator StartMusic() {
        yield return new WaitForSeconds(delay);
        SelectTrack(ChooseMusicIndex());
    }
}
