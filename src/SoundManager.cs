/*
 * Publishes sound assets set in the inspector as static properties so static code such as
 * TileAudioManager can reach them without a reference. The shared soundState and currentMode also
 * live here.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundState soundState;
	public static TileSoundMode currentMode;

	public TileSoundMode mode;
	
	public static AudioSet PoolClickSounds { get; private set; }
	public static AudioSet UndoSounds { get; private set; }
	public static TileSpecificSounds OtherTileSounds { get; private set; }
	public static MusicalNoteSet TileClickNotes { get; private set; }
	public static MusicalNoteSet JiggleNotes { get; private set; }

	private static bool initialized;
	
	public AudioSet poolClickSounds;
	public AudioSet undoSounds;
	public TileSpecificSounds otherTileSounds;
	public MusicalNoteSet tileClickNotes;
	public MusicalNoteSet jiggleNotes;
	
	private void Awake()
	{
		// The static flag means only the first SoundManager to wake fills the asset properties.
		// Every instance still writes its own mode into currentMode.
		if (!initialized) Initialize();
		currentMode = mode;
	}
	
	private void Initialize()
	{
		PoolClickSounds = poolClickSounds;
		UndoSounds = undoSounds;
		OtherTileSounds = otherTileSounds;
		TileClickNotes = tileClickNotes;
		JiggleNotes = jiggleNotes;
		
		initialized = true;
	}
}
