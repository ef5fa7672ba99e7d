/*
 * Mutes and unmutes all audio through AudioListener.volume and strikes through the label while
 * muted.
 */
using TMPro;
using UnityEngine;

public class SoundToggle : MonoBehaviour
{
    public TextMeshProUGUI soundUI;
    private string soundOnText = "sound";
    /// <summary>
    /// The TextMeshPro rich-text s tag draws the word struck through.
    /// </summary>
    private string soundOffText = "<s>sound</s>";
    
    /// <summary>
    /// Static, so the mute state outlives this component. Awake restores the struck label on a new
    /// instance while muted.
    /// </summary>
    private static bool toggle = true;


    private void Awake()
    {
        if (!toggle) ChangeText(false);
    }

    public void ToggleSound()
    {
        toggle = !toggle;
        
        if (toggle)
            AudioListener.volume = 1f;
        else
            AudioListener.volume = 0f;
            
        ChangeText(toggle);
    }

    private void ChangeText(bool soundToggled)
    {
        if (soundToggled)
            soundUI.text = soundOnText;
        else
            soundUI.text = soundOffText;
    }
}
