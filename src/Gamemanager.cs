/*
 * Runs the flow of a gameplay session. On Awake it pauses time, shows the objective for the saved
 * level, turns on the chosen helicopter and spawns that level's prefab. Starting, pausing,
 * resuming and the end dialogs each set Time.timeScale and the audio mixer snapshot together.
 * GameCondition acts only on the first win or loss it receives; a win unlocks the next level and
 * adds that level's coin reward to the saved cash. The other buttons load scenes for the main
 * menu, the next level or a restart.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class Gamemanager : MonoBehaviour
{
	[SerializeField]
	AudioClip _clickSound;

	[SerializeField]
	private AudioMixerSnapshot _dialogSnapShot;
	[SerializeField]
	private AudioMixerSnapshot _gameplaySnapShot;

	[SerializeField]
	private GameObject _objectiveDialog;
	[SerializeField]
	private string[] _objectives;
	[SerializeField]
	private Text _gameObjectives;
	[SerializeField]
	private GameObject[] _levels;

	[SerializeField]
	public int[] _smallMissiles;
	[SerializeField]
	public int[] _bigMissiles;
	[SerializeField]
	private int[] _coinsToAdd;
	[SerializeField]
	private GameObject[] _activateHelicopter;
	[SerializeField]
	private GameObject _winDialog;
	[SerializeField]
	private GameObject _loseDialog;
	[SerializeField]
	private GameObject _pauseDialog;
	[SerializeField]
	private GameObject _next;



	AudioSource _localInterfaceAudio;
	bool _gameDecision;
	/// <summary>
	/// Static, so the value outlives the scene load that OnNext starts; each Gamemanager's Awake
	/// sets it back to false.
	/// </summary>
	public static bool afterWin;

	void Awake ()
	{
		afterWin = false;
		_localInterfaceAudio = gameObject.AddComponent<AudioSource> ();
		loadGameData ();
	}

	void loadGameData ()
	{
		Time.timeScale = 0;

		_objectiveDialog.SetActive (true);
		_gameObjectives.text = _objectives [PlayerPrefs.GetInt ("Level", 1) - 1];
		_activateHelicopter [PlayerPrefs.GetInt ("Active Helicopter", 0)].SetActive (true);
		Instantiate (_levels [PlayerPrefs.GetInt ("Level", 1) - 1], Vector3.zero, Quaternion.identity);
		// Hides the next-level button from level 20 on.
		_next.SetActive (PlayerPrefs.GetInt ("Level", 1) >= 20 ? false : true);
	}

	public void GameCondition (GameStatus _localStatus)
	{
		// Only the first call decides; later win or lose reports in the same session are ignored.
		if (!_gameDecision) {
			if (_localStatus == GameStatus.Win) {

				AdsManager.Instance.ShowUnityAdd ();
				OnWinDialog ();

			} else {
				OnLoseDialog ();
			}

			_gameDecision = true;
		}
	}

	void OnWinDialog ()
	{
		Time.timeScale = 0;
		_dialogSnapShot.TransitionTo (0);

		_winDialog.SetActive (true);
		 
		// Unlocks one more level only when the level just won is the highest one unlocked: with 3
		// unlocked, winning level 3 gives 4, while winning level 2 keeps 3.
		PlayerPrefs.SetInt ("Unlocked Levels", PlayerPrefs.GetInt ("Unlocked Levels", 1) <= PlayerPrefs.GetInt ("Level", 1) ? PlayerPrefs.GetInt ("Unlocked Levels", 1) + 1 : PlayerPrefs.GetInt ("Unlocked Levels", 1));
		PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash", 0) + _coinsToAdd [PlayerPrefs.GetInt ("Level", 1) - 1]);
	}

	void OnLoseDialog ()
	{
		Time.timeScale = 0;
		_dialogSnapShot.TransitionTo (0);

		_loseDialog.SetActive (true);
	}

	public void OnStartGame ()
	{
		_localInterfaceAudio.PlayOneShot (_clickSound);
		_gameplaySnapShot.TransitionTo (0);


	
		_objectiveDialog.SetActive (false);
		Time.timeScale = 1;
	}

	public void OnPause ()
	{
		_localInterfaceAudio.PlayOneShot (_clickSound);
		_dialogSnapShot.TransitionTo (0);

		Time.timeScale = 0;
		_pauseDialog.SetActive (true);

		AdsManager.Instance.ShowInterstitial ();
		AdsManager.Instance.ShowUnityAdd ();
	}

	public void OnResume ()
	{
		_localInterfaceAudio.PlayOneShot (_clickSound);
		_gameplaySnapShot.TransitionTo (0);
		Time.timeScale = 1;
		_pauseDialog.SetActive (false);
	}

	public void OnMainMenu ()
	{
		_localInterfaceAudio.PlayOneShot (_clickSound);
		Time.timeScale = 1;
		Application.LoadLevel ("Splash");
	}

	public void OnNext ()
	{
		afterWin = true;
		_localInterfaceAudio.PlayOneShot (_clickSound);
		PlayerPrefs.SetInt ("Level", PlayerPrefs.GetInt ("Level", 1) + 1);
		Application.LoadLevel (1);
	}

	public void OnRestart ()
	{
		_localInterfaceAudio.PlayOneShot (_clickSound);
		Time.timeScale = 1;
		Application.LoadLevel ("Gameplay");
	}

	public enum GameStatus
	{
		Win,
		Lose
	}
}
