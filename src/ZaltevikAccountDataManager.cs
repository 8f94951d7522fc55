/*
 * Keeps per-level star counts stored in PlayerPrefs in step with a server profile keyed by the
 * device UDID. getProfile downloads the profile, splits each worldN field into per-level counts
 * and passes each one to updateData. When the server has more stars, updateData raises the local
 * totals; when the device has more, it sends the local value back through updateProfile. The level
 * and world menus must be registered through the two setters before StartGetProfile, because
 * status updates and screen refreshes go to them. The dataUpdated flag, set while merging, decides
 * whether those screens are redrawn afterwards.
 */
using UnityEngine;
using System.Collections;
using zaltevik;

/// <summary>
/// This class is a singleton that keeps the player's star profile in sync
/// with the online profile of the device.
/// </summary>
public class ZaltevikAccountDataManager : MonoBehaviour {

	//
	// CONSTANTS

	public enum STATUS {
		/// <summary>
		/// Passed to the level menu's setStatusTextAndTexture. NO_ACCOUNT is shown both when no
		/// account exists locally and when the server answers with code 401.
		/// </summary>
		LOADING,
		DONE,
		ERROR,
		NO_ACCOUNT
	}

	//
	// PRIVATE VARIABLES

	private ZaltevikMenuLevel levelSelection;
	private ZaltevikMenuWorld worldSelection;
	/// <summary>
	/// Set by updateData or getMaxLevelFromWorld when server data beats local data; getProfile
	/// reads it and clears it before refreshing the menus.
	/// </summary>
	private bool dataUpdated;

	//
	// DEFINITION OF SINGLETON

	private static ZaltevikAccountDataManager accountData_Instance = null;
	/// <summary>
	/// Lazily resolves the single instance: a cached or scene object first, otherwise the component
	/// is added to the GameObject named UIManager, and a new GameObject is created only when none
	/// exists.
	/// </summary>
	public static ZaltevikAccountDataManager instance {
		get {
			if(accountData_Instance == null) {
				accountData_Instance = FindObjectOfType(typeof(ZaltevikAccountDataManager)) as ZaltevikAccountDataManager;

				if(accountData_Instance == null) {
					ZaltevikUtil.showLog("Could not locate an ZaltevikAccountDataManager object. Creating one...");

					GameObject accountData_Container;
					accountData_Container = GameObject.Find("UIManager");
					if(accountData_Container == null)
						accountData_Container = new GameObject("ZaltevikAccountDataManager");
					accountData_Instance = accountData_Container.AddComponent(typeof(ZaltevikAccountDataManager)) as ZaltevikAccountDataManager;
				}
			}
			return accountData_Instance;
		}
	}

	/// Setter

	public void setMenuLevelSelection(ZaltevikMenuLevel _levelSelection) {
		levelSelection = _levelSelection;
	}

	public void setMenuWorldSelection(ZaltevikMenuWorld _worldSelection) {
		worldSelection = _worldSelection;
	}

	//
	// START: public functions

	public void StartUpdateProfile(int world, int level, int nbStar) {
		// Fire-and-forget: the caller gets no result, and a failure is only logged.
		StartCoroutine(updateProfile(world, level, nbStar));
	}

	private IEnumerator updateProfile(int world, int level, int nbStar) {
		// The update parameter is world,level,stars; for example, world 2, level 5 with 3 stars
		// sends update=2,5,3.
		WWW www = new WWW("https://api.example/crazyshuttle/update/profile?udid=" + ZaltevikWrapper.getInstance().getDeviceUDID() + "&update=" + world + "," + level + "," + nbStar);
		yield return www;
		if (www.error == null) {
			ZaltevikUtil.showLog("Score saved to server");
			
		} else {
			ZaltevikUtil.showLog("ERROR: " + www.error, 2);
			yield return null;
		}
	}

	/// Get profile

	/// <summary>
	/// Starts the coroutine that fetches the profile from the server
	/// </summary>
	public void StartGetProfile() {
		// Both menus are required because getProfile calls them without null checks.
		if(levelSelection == null) {
			ZaltevikUtil.showLog("You have to call ZaltevikAccountDataManager.instance.setMenuLevelSelection in MenuLevel defineScreen", 1);
			return;
		}

		if(worldSelection == null) {
			ZaltevikUtil.showLog("You have to call ZaltevikAccountDataManager.instance.setMenuWorldSelection in MenuWorld defineScreen", 1);
			return;
		}

		StartCoroutine(getProfile());
	}

	/// <summary>
	/// Fetches the device's profile from the server and
	/// merges it with the local data
	/// </summary>
	private IEnumerator getProfile() {
		// Without an account no request is made; the level menu just shows NO_ACCOUNT.
		if(!ZaltevikWrapper.getInstance().isAccountCreated()) {
			levelSelection.setStatusTextAndTexture(STATUS.NO_ACCOUNT);
			yield return null;
		} else {
			levelSelection.setStatusTextAndTexture(STATUS.LOADING);

			WWW www = new WWW("https://api.example/crazyshuttle/profile?udid=" + ZaltevikWrapper.getInstance().getDeviceUDID());
			yield return www;
			if (www.error == null) {
				JSONObject json = new JSONObject(www.text);
				// Only a JSON body whose code field is 200 is merged; any other body falls to the
				// error branch below.
				if(json.HasField("code") && json.GetField("code").n == 200) {
					if(json.GetField("world1") != null) {
						// Entry i holds the stars of level i+1; for example, "3,0,99" gives level
						// 1 three stars, level 2 none, and 99, which updateData treats as 0. A
						// non-numeric entry makes Convert.ToInt16 throw.
						string[] world1 = json.GetField("world1").str.Split(',');
						for(int i=0; i<world1.Length; i++) {
							updateData(1, i+1, System.Convert.ToInt16(world1[i]));
						}

						// Stores the larger of the saved maximum level and the highest server
						// level that has stars.
						PlayerPrefs.SetInt("WORLD1MAX_LEVEL", getMaxLevelFromWorld(1, world1));
					}

					if(json.GetField("world2") != null) {
						string[] world2 = json.GetField("world2").str.Split(',');
						for(int i=0; i<world2.Length; i++) {
							updateData(2, i+1, System.Convert.ToInt16(world2[i]));
						}

						PlayerPrefs.SetInt("WORLD2MAX_LEVEL", getMaxLevelFromWorld(2, world2));
					}

					if(json.GetField("world3") != null) {
						string[] world3 = json.GetField("world3").str.Split(',');
						for(int i=0; i<world3.Length; i++) {
							updateData(3, i+1, System.Convert.ToInt16(world3[i]));
						}

						PlayerPrefs.SetInt("WORLD3MAX_LEVEL", getMaxLevelFromWorld(3, world3));
					}

					if(json.GetField("world4") != null) {
						string[] world4 = json.GetField("world4").str.Split(',');
						for(int i=0; i<world4.Length; i++) {
							updateData(4, i+1, System.Convert.ToInt16(world4[i]));
						}

						PlayerPrefs.SetInt("WORLD4MAX_LEVEL", getMaxLevelFromWorld(4, world4));	
					}

					// Runs after every world has been merged, because updateData may have raised
					// GAME_NB_STAR.
					updateMaxWorldFromGameNbStar();

					// WaitForSeconds counts scaled time, so this wait does not elapse while
					// Time.timeScale is 0.
					yield return new WaitForSeconds(1);

					if(dataUpdated) {
						dataUpdated = false;
						worldSelection.updateWorldSelectionScreen();

						// The level screen is redrawn only if it is the screen currently shown.
						if(levelSelection == ZaltevikGUIMenu.instance.getCurrentScreen()) {
							levelSelection.updateLevelSelectionScreen();
						}
					}

					levelSelection.setStatusTextAndTexture(STATUS.DONE);
				} else {
					ZaltevikUtil.showLog("ZaltevikAccountDataManager error:" + www.text, 2);

					// code 401 means the server knows no account, so NO_ACCOUNT is shown rather
					// than ERROR.
					if(json.HasField("code") && json.GetField("code").n == 401) {
						levelSelection.setStatusTextAndTexture(STATUS.NO_ACCOUNT);
					} else {
						levelSelection.setStatusTextAndTexture(STATUS.ERROR);
					}
					yield return null;
				}
			} else {
				ZaltevikUtil.showLog("ERROR: " + www.error, 2);

				levelSelection.setStatusTextAndTexture(STATUS.ERROR);
				yield return null;
			}
		}
	}

	//
	// START: private functions

	private int getMaxLevelFromWorld(int _worldNumber, string [] _world) {
		// val becomes the highest 1-based index with a positive entry; "3,0,2,0" gives 3. Here 99
		// counts as positive, unlike in updateData.
		int val = 0;
		for(int i=0; i<_world.Length; i++) {
			if(System.Convert.ToInt16(_world[i]) > 0) {
				val = i+1;
			}
		}

		// Flags a refresh only when the server shows progress beyond the saved maximum.
		if(PlayerPrefs.GetInt("WORLD" + _worldNumber + "MAX_LEVEL", 0) < val) {
			dataUpdated = true;
		}

		val = Mathf.Max(PlayerPrefs.GetInt("WORLD" + _worldNumber + "MAX_LEVEL", 0), val);

		// Any progress in world N unlocks at least world N-1; for example, progress in world 3
		// raises MAX_WORLD to at least 2.
		if(val != 0) {
			if(PlayerPrefs.GetInt("MAX_WORLD", 0) < _worldNumber-1) {
				PlayerPrefs.SetInt("MAX_WORLD", _worldNumber-1);
			}
		}

		return val;
	}

	private void updateData(int world, int level, int val) {
		int local = PlayerPrefs.GetInt("WORLD" + world + "LEVEL" + level + "_NB_STAR");


		// 99 is read as zero stars on both sides before comparing.
		val = (val==99) ? 0 : val;
		local = (local==99) ? 0 : local;


		// For example, local 1 and server 3 gives diff 2, which is added to the world and game
		// totals before the level is stored as 3.
		if(local < val) {
			int diff = val - local;
			PlayerPrefs.SetInt("WORLD" + world + "_NB_STAR", PlayerPrefs.GetInt("WORLD" + world + "_NB_STAR", 0) + diff);
			PlayerPrefs.SetInt("GAME_NB_STAR", PlayerPrefs.GetInt("GAME_NB_STAR", 0) + diff);

			PlayerPrefs.SetInt("WORLD" + world + "LEVEL" + level + "_NB_STAR", val);

			dataUpdated = true;
		} else if(local > val) {
			// The device has more stars than the server, so the stored count is sent back to the
			// server.
			StartUpdateProfile(world, level, PlayerPrefs.GetInt("WORLD" + world + "LEVEL" + level + "_NB_STAR"));
		}
	}

	public void updateNbStarForLevel(int _currentWorld, int _currentLevel, int _nbStarTaken) {
		// Only an improvement counts; for example, stored 1 and taken 3 sends 3 to the server and
		// adds 2 to the world and game totals.
		if(PlayerPrefs.GetInt("WORLD" + _currentWorld + "LEVEL" + _currentLevel + "_NB_STAR") < _nbStarTaken) {
			ZaltevikAccountDataManager.instance.StartUpdateProfile(_currentWorld, _currentLevel, _nbStarTaken);
			int diff = _nbStarTaken - PlayerPrefs.GetInt("WORLD" + _currentWorld + "LEVEL" + _currentLevel + "_NB_STAR");
			PlayerPrefs.SetInt("WORLD" + _currentWorld + "_NB_STAR", PlayerPrefs.GetInt("WORLD" + _currentWorld + "_NB_STAR", 0) + diff);
			PlayerPrefs.SetInt("GAME_NB_STAR", PlayerPrefs.GetInt("GAME_NB_STAR", 0) + diff);
			PlayerPrefs.SetInt("WORLD" + _currentWorld + "LEVEL" + _currentLevel + "_NB_STAR", _nbStarTaken);
		}	

		// A zero-star result on a level with no stored stars still sends a 0 update to the server.
		if(_nbStarTaken == 0 && PlayerPrefs.GetInt("WORLD" + _currentWorld + "LEVEL" + _currentLevel + "_NB_STAR") == 0) {
			ZaltevikAccountDataManager.instance.StartUpdateProfile(_currentWorld, _currentLevel, _nbStarTaken);
		}
	}

	public void updateMaxLevel(int _currentWorld, int _currentLevel) {
		// The stored maximum only ever rises.
		if(PlayerPrefs.GetInt("WORLD" + _currentWorld + "MAX_LEVEL", 0) < _currentLevel) {
			PlayerPrefs.SetInt("WORLD" + _currentWorld + "MAX_LEVEL", _currentLevel);
		}
	}

	public void updateMaxWorldAfterWorldWon(int _currentWorld, int _currentLevel) {
		// A world counts as won only on its last level, which also sets the game state to
		// WON_WORLD.
		if(_currentLevel == ZaltevikGameManager.NB_LEVEL_PER_WORLD) {
			if(PlayerPrefs.GetInt("MAX_WORLD", 0) < _currentWorld) {
				PlayerPrefs.SetInt("MAX_WORLD", _currentWorld);
			}

			ZaltevikGameManager.gameState = ZaltevikGameManager.GAME_STATE.WON_WORLD;
		}
	}

	public void updateMaxWorldFromGameNbStar() {
		// NB_STAR_TO_UNLOCK starts at one step and rises by one step per pass, and each pass
		// unlocks world threshold/step. For example, with a step of 20 and 45 stars: threshold 20
		// unlocks world 1, threshold 40 unlocks world 2, then the threshold becomes 60 and the
		// loop stops.
		while (PlayerPrefs.GetInt("GAME_NB_STAR", 0) >= PlayerPrefs.GetInt("NB_STAR_TO_UNLOCK", ZaltevikGameManager.NB_STAR_TO_UNLOCK_WORLD)) {
			if(PlayerPrefs.GetInt("MAX_WORLD", 0) < PlayerPrefs.GetInt("NB_STAR_TO_UNLOCK", ZaltevikGameManager.NB_STAR_TO_UNLOCK_WORLD)/ZaltevikGameManager.NB_STAR_TO_UNLOCK_WORLD) {
				PlayerPrefs.SetInt("MAX_WORLD", PlayerPrefs.GetInt("NB_STAR_TO_UNLOCK", ZaltevikGameManager.NB_STAR_TO_UNLOCK_WORLD)/ZaltevikGameManager.NB_STAR_TO_UNLOCK_WORLD);
			}

			PlayerPrefs.SetInt("NB_STAR_TO_UNLOCK", PlayerPrefs.GetInt("NB_STAR_TO_UNLOCK", ZaltevikGameManager.NB_STAR_TO_UNLOCK_WORLD) + ZaltevikGameManager.NB_STAR_TO_UNLOCK_WORLD);
		}
	}
}
