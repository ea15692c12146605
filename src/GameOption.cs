/*
 * Holds the audio and recording options as static values mirrored in PlayerPrefs, with flags
 * stored as 1 or 0 and the track id stored as the number itself. Awake calls Initialize, which
 * first writes defaults for any missing key and then loads the stored values into the statics.
 * After that, each property setter writes its change straight to PlayerPrefs without calling
 * PlayerPrefs.Save.
 */
using UnityEngine;

public class GameOption : MonoBehaviour {
	private static bool _OptionBGM;
	public static bool OptionBGM {
		get { return GameOption._OptionBGM; }
		set {
			GameOption._OptionBGM = value;
			if(value == true) {
				PlayerPrefs.SetInt("GameOptionBGM", 1);
			} else {
				PlayerPrefs.SetInt("GameOptionBGM", 0);
			}
		}
	}

	private static bool _OptionSFX;
	public static bool OptionSFX {
		get { return GameOption._OptionSFX; }
		set {
			GameOption._OptionSFX = value;
			if(value == true) {
				PlayerPrefs.SetInt("GameOptionSFX", 1);
			} else {
				PlayerPrefs.SetInt("GameOptionSFX", 0);
			}
		}
	}

	private static bool _OptionEveryplay;
	public static bool OptionEveryplay {
		get { return GameOption._OptionEveryplay; }
		set {
			GameOption._OptionEveryplay = false;
		}
	}

	private static int _OptionBGMID;
	public static int OptionBGMID {
		// With random BGM on, every read rolls a new track from 1 to 3 until it differs from the
		// last one (the upper bound of Random.Range for ints is exclusive). After track 2, for
		// example, the result is 1 or 3. The rolled id is kept in memory but not written to
		// PlayerPrefs.
		get {
			if(GameOption._OptionEnableRandomBGM) {
				int lastID = GameOption._OptionBGMID;
				while(lastID == GameOption._OptionBGMID) {
					GameOption._OptionBGMID = Random.Range(1, 4);
				}
			}
				return GameOption._OptionBGMID;
				
		} 
		set {
			GameOption._OptionBGMID = value;
			PlayerPrefs.SetInt("GameOptionBGMID", value);
		}
	}


	private static bool _OptionEnableRandomBGM;
	public static bool OptionEnableRandomBGM {
		get { return GameOption._OptionEnableRandomBGM; }
		set {
			GameOption._OptionEnableRandomBGM = value;
			if(value == true) {
				PlayerPrefs.SetInt("GameOptionEnableRandomBGM", 1);
			} else {
				PlayerPrefs.SetInt("GameOptionEnableRandomBGM", 0);
			}
		}
	}

	void Awake() {
		this.Initialize();
	}

	public void Initialize() {
		if(PlayerPrefs.HasKey("GameOptionBGM") == false) {
			PlayerPrefs.SetInt("GameOptionBGM", 1);
		}

		if(PlayerPrefs.HasKey("GameOptionSFX") == false) {
			PlayerPrefs.SetInt("GameOptionSFX", 1);
		}

		if(PlayerPrefs.HasKey("GameOptionEveryplay") == false) {
			PlayerPrefs.SetInt("GameOptionEveryplay", 0);
		}

		if(PlayerPrefs.HasKey("GameOptionBGMID") == false) {
			PlayerPrefs.SetInt("GameOptionBGMID", 1);
		}

		if(PlayerPrefs.HasKey("GameOptionEnableRandomBGM") == false) {
			PlayerPrefs.SetInt("GameOptionEnableRandomBGM", 0);
		}

		// The defaults passed to GetInt from here on never apply, because the block above made
		// sure every key exists.
		if(PlayerPrefs.GetInt("GameOptionBGM", 1) == 1) {
			GameOption._OptionBGM = true;
		} else {
			GameOption._OptionBGM = false;
		}

		if(PlayerPrefs.GetInt("GameOptionSFX", 1) == 1) {
			GameOption._OptionSFX = true;
		} else {
			GameOption._OptionSFX = false;
		}

		PlayerPrefs.SetInt("GameOptionEveryplay", 0);
		GameOption._OptionEveryplay = false;

		GameOption._OptionBGMID = PlayerPrefs.GetInt("GameOptionBGMID", 1);

		if(PlayerPrefs.GetInt("GameOptionEnableRandomBGM", 1) == 1){
			GameOption._OptionEnableRandomBGM = true;
		} else {
			GameOption._OptionEnableRandomBGM = false;
		}
	
		
	}
}
