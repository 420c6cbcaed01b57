/*
 * Drives the menu's three panels (main, helicopter selection, level selection) by switching their
 * GameObjects on and off. All progress lives in PlayerPrefs: Cash, each helicopter's owned flag
 * stored under its index as the key, the upgrade tier under upgradeH1, Unlocked Levels, Sound and
 * the chosen Level. Start loads this saved state into the UI. Button handlers then change the
 * saved values and call the shared check methods so that buttons, prices and icons match again.
 * _localSelectionNumber and _locallevelSelectionNumber are cursors read by every handler, so they
 * must change before those checks run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using DG.Tweening;

public class MainMenuManager : MonoBehaviour
{

    #region Audio Mixer Refrences Method
    [SerializeField] AudioMixerSnapshot _heliSelection;
    [SerializeField] AudioMixerSnapshot _otherSounds;
    [SerializeField] AudioClip _onClickSound;
    /// <summary>
    /// Indexed directly by the saved Sound value, so it needs at least two entries: 0 for muted and
    /// 1 for on.
    /// </summary>
    [SerializeField] Sprite[] _soundSprites;
    [SerializeField] Image _soundButton;
    #endregion
    #region Scenes Method
    [SerializeField] GameObject _mainScene;
    [SerializeField] GameObject _levelSelectionScene;
    [SerializeField] GameObject _heliSelectionScene;
    #endregion
    #region Heli_Selection_Method
    [SerializeField] GameObject _nextButton;
    [SerializeField] GameObject _previousButton;
    [SerializeField] GameObject _lockedIcon;
    [SerializeField] Text _helicopterPriceText;
    [SerializeField] Text _currentCashText;
    /// <summary>
    /// One price per helicopter, indexed by _localSelectionNumber (0 to 2); it needs an entry for
    /// each child of _helicopterContainer that can be selected.
    /// </summary>
    [SerializeField] int[] _helicopterPrices;
    [SerializeField] Transform _helicopterContainer;
    [SerializeField] GameObject _purchaseButton;
    #endregion

    [SerializeField] Image _levelSelectionBackground;
    [SerializeField] Sprite[] _levelsBackgroundSprite;

    [SerializeField] GameObject _levelSelectionContainer;
    [SerializeField] GameObject _levelSelectionNext;
    [SerializeField] GameObject _levelSelectionBack;

    [SerializeField] Button _battle;
    [SerializeField] GameObject _loading;
    [SerializeField] GameObject _quitGame;
    AudioSource _localAudioSource;

    /// <summary>
    /// Index of the helicopter shown in the selection panel, kept between 0 and 2 by the next and
    /// previous handlers.
    /// </summary>
    int _localSelectionNumber;
    /// <summary>
    /// Current page of the level selection; each page shows five level buttons.
    /// </summary>
    int _locallevelSelectionNumber;



    /// <summary>
    /// Weapon objects shown on helicopter 0: element 0 for upgrade tier 1 and element 1 for tier 2.
    /// </summary>
    public GameObject[] machineGuns;
    /// <summary>
    /// Open or closed state of the upgrade panel, flipped by pressUpgradeBtn.
    /// </summary>
    bool _upgradePanelOpen;
    public GameObject notEnoughCoins;
    public GameObject UpgradePanal, upgradedImg1, upgradedImg2, UpgradeBtn;
    /// <summary>
    /// Prices of the two upgrade tiers for helicopter 0: element 0 for tier 1 and element 1 for
    /// tier 2.
    /// </summary>
    public int[] heli1Price;
    public GameObject videoNotAvailable;
    public GameObject congrats;
    public GameObject rYouSurePanal;
    /// <summary>
    /// True while a rewarded video has been started and the follow-up message is still pending; it
    /// blocks a second start.
    /// </summary>
    bool oneTime;
    /// <summary>
    /// Upgrade tier (1 or 2) waiting for confirmation in the are-you-sure panel.
    /// </summary>
    int _pendingUpgradeTier;

    private void Start()
    {
        AdsManager.Instance.ShowBannerAtBottom();
        // When Gamemanager.afterWin is set, the menu opens directly on level selection; otherwise
        // it opens on the main panel.
        if (Gamemanager.afterWin)
        {
            _levelSelectionScene.SetActive(true);
            _mainScene.SetActive(false);
            _heliSelectionScene.SetActive(false);
        }
        else
        {
            _mainScene.SetActive(true);
            _levelSelectionScene.SetActive(false);
            _heliSelectionScene.SetActive(false);

        }

        // Resets the time scale in case the previous scene left the game paused or slowed.
        Time.timeScale = 1.0f;
        _localAudioSource = gameObject.AddComponent<AudioSource>();
        setDefaultVariables();
        setSoundDefaults();
        getLockedLevels();
        // Reread here because the code below depends on whether helicopter 0 is the saved choice.
        _localSelectionNumber = PlayerPrefs.GetInt("Active Helicopter", 0);
        if (_localSelectionNumber==0)
        {
            UpgradeBtn.SetActive(true);
        }

        // Restores the upgrade tier: 0 hides every gun, 1 shows gun 0, and 2 shows both guns and
        // both upgraded badges.
        if (PlayerPrefs.GetInt("upgradeH1") == 0)
        {
            for(int i=0;i<machineGuns.Length;i++)
            {
                machineGuns[i].SetActive(false);
            }
        }

        if(PlayerPrefs.GetInt("upgradeH1")==1)
        {
            machineGuns[0].SetActive(true);
            upgradedImg1.SetActive(true);
        }

        if (PlayerPrefs.GetInt("upgradeH1") == 2)
        {
            machineGuns[1].SetActive(true);
            machineGuns[0].SetActive(true);
            upgradedImg2.SetActive(true);
            upgradedImg1.SetActive(true);
        }


        // With helicopter 0 selected, OnPurchase marks it owned so Battle becomes usable. It also
        // subtracts _helicopterPrices[0] from Cash.
        if (_localSelectionNumber == 0)
        {
            OnPurchase();
        }
    }

    private void Update()
    {
        // Escape opens the quit confirmation only while neither the level panel nor the helicopter
        // panel is open.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!_levelSelectionScene.activeSelf && !_heliSelectionScene.activeSelf)
            {
                _quitGame.SetActive(true);
            }
        }
    }

    private void setSoundDefaults()
    {
        // Sound is stored as 0 or 1, and that same number is used both as the global volume and as
        // the sprite index.
        AudioListener.volume = PlayerPrefs.GetInt("Sound", 1);
        _soundButton.sprite = _soundSprites[PlayerPrefs.GetInt("Sound", 1)];
    }

    private void setDefaultVariables()
    {
        _currentCashText.text = "$" + PlayerPrefs.GetInt("Cash", 0).ToString();
        // Shows the saved helicopter before the lock check reads its price and owned flag.
        _helicopterContainer.transform.GetChild(PlayerPrefs.GetInt("Active Helicopter", 0)).gameObject.SetActive(true);
        _localSelectionNumber = PlayerPrefs.GetInt("Active Helicopter", 0);
        localLockStatusCheck();
        localSelectionStatusCheck();
        localLevelSelectionStatusCheck();
    }

    public void onStart()
    {
        _currentCashText.text = "$" + PlayerPrefs.GetInt("Cash", 0).ToString();
        _heliSelection.TransitionTo(.1f);
        _mainScene.SetActive(false);
        _heliSelectionScene.SetActive(true);
        PlayerPrefs.SetInt("Activate Helicopter", _localSelectionNumber);
        congrats.SetActive(false);
    }

    public void onMoreGames(string _localUrl)
    {
        Application.OpenURL(_localUrl);
        congrats.SetActive(false);
    }

    public void onSound()
    {
        // Flips the stored Sound value between 1 and 0; a missing key counts as 1, so the first
        // press mutes.
        PlayerPrefs.SetInt("Sound", (PlayerPrefs.GetInt("Sound", 1) == 1) ? 0 : 1);
        setSoundDefaults();
        congrats.SetActive(false);
    }

    public void OnNextHeliCopter()
    {
        // Stops at index 2. Example: from 1 the cursor moves to 2, and the next button is then
        // hidden.
        if (_localSelectionNumber < 2)
        {

            _helicopterContainer.transform.GetChild(_localSelectionNumber).gameObject.SetActive(false);
            _localSelectionNumber++;
            _helicopterContainer.transform.GetChild(_localSelectionNumber).gameObject.SetActive(true);
        }
        _nextButton.SetActive((_localSelectionNumber < 2) ? true : false);
        localSelectionStatusCheck();
        localLockStatusCheck();
        // The upgrade button appears only for helicopter 0, the only one with upgrades.
        if (_localSelectionNumber == 0)
        {
            UpgradeBtn.SetActive(true);
        }
        else
        {
            UpgradeBtn.SetActive(false);
        }
    }

    public void OnPreviousHelicopter()
    {
        if (_localSelectionNumber > 0)
        {
            _helicopterContainer.transform.GetChild(_localSelectionNumber).gameObject.SetActive(false);
            _localSelectionNumber--;
            _helicopterContainer.transform.GetChild(_localSelectionNumber).gameObject.SetActive(true);
        }
        _previousButton.SetActive((_localSelectionNumber > 0) ? true : false);
        localSelectionStatusCheck();
        localLockStatusCheck();
        if (_localSelectionNumber == 0)
        {
            UpgradeBtn.SetActive(true);
        }
        else
        {
            UpgradeBtn.SetActive(false);
        }
    }

    public void OnNextLevelSelection()
    {
        // Stops at page 3, which shows levels 15 to 19.
        if (_locallevelSelectionNumber < 3)
        {
            _locallevelSelectionNumber++;
            _levelSelectionBackground.sprite = _levelsBackgroundSprite[_locallevelSelectionNumber];
        }
        _levelSelectionNext.SetActive((_locallevelSelectionNumber < 3) ? true : false);
        localLevelSelectionStatusCheck();
    }

    public void OnPreviousLevelSelection()
    {
        if (_locallevelSelectionNumber > 0)
        {
            _locallevelSelectionNumber--;
            _levelSelectionBackground.sprite = _levelsBackgroundSprite[_locallevelSelectionNumber];
        }
        _levelSelectionBack.SetActive((_locallevelSelectionNumber > 0) ? true : false);
        localLevelSelectionStatusCheck();
    }

    void localLevelSelectionStatusCheck()
    {
        displayLevels();
        _levelSelectionBack.SetActive((_locallevelSelectionNumber == 0) ? false : true);
        // Hides the next button on the last page, 3, past which OnNextLevelSelection refuses to go.
        _levelSelectionNext.SetActive((_locallevelSelectionNumber == 3) ? false : true);
    }

    void displayLevels()
    {
        hideLevels();
        // Page p shows children 5p to 5p+4. Example: page 2 gives 10 to 14. When the end index
        // passes 20, only child 20 is shown.
        int _localLevelCounter = 5 * (_locallevelSelectionNumber + 1);
        int _locallevelStart = _localLevelCounter - 5;
        int _localmaxLevelCounter = 20;

        if (_localLevelCounter <= _localmaxLevelCounter)
        {
            for (int i = _locallevelStart; i < _localLevelCounter; i++)
            {
                _levelSelectionContainer.transform.GetChild(i).gameObject.SetActive(true);
            }
        }else{

             _levelSelectionContainer.transform.GetChild(_localmaxLevelCounter).gameObject.SetActive(true);

        }
    }

    void hideLevels()
    {
        // Turns every level button off first, so only the current page's five stay visible.
        for (int i = 0; i < _levelSelectionContainer.transform.childCount; i++)
        {
            if (_levelSelectionContainer.transform.GetChild(i).gameObject.activeSelf)
                _levelSelectionContainer.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void OnPurchase()
    {
        // Writing 0 under the helicopter's index marks it owned; localLockStatusCheck reads a
        // missing key as 1, which means locked.
        PlayerPrefs.SetInt(_localSelectionNumber.ToString(), 0);
        // Has no cash check of its own. The purchase button is shown only when
        // localLockStatusCheck finds that Cash covers the price.
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash", 0) - _helicopterPrices[_localSelectionNumber]);
        _currentCashText.text = "$" + PlayerPrefs.GetInt("Cash", 0).ToString();
        localLockStatusCheck();
        localSelectionStatusCheck();
    }

    public void OnBattle()
    {
        // Saves the current selection as the helicopter used in gameplay.
        PlayerPrefs.SetInt("Active Helicopter", _localSelectionNumber);
        _levelSelectionScene.SetActive(true);
        _otherSounds.TransitionTo(.1f);
    }

    public void OnHeliSelectionBack()
    {
        _otherSounds.TransitionTo(.1f);
        _heliSelectionScene.SetActive(false);
        UpgradePanal.SetActive(false);
        _mainScene.SetActive(true);
    }

    public void onLevelSelectionBack()
    {
        _levelSelectionScene.SetActive(false);
        _heliSelection.TransitionTo(.1f);
        _heliSelectionScene.SetActive(true);
    }

    void localSelectionStatusCheck()
    {
        _previousButton.SetActive((_localSelectionNumber == 0) ? false : true);
        _nextButton.SetActive((_localSelectionNumber == 2) ? false : true);
    }

    void getLockedLevels()
    {

        // Makes the first N level buttons clickable, with N from Unlocked Levels (default 1).
        // Buttons past N are left as they are.
        for (int i = 0; i < PlayerPrefs.GetInt("Unlocked Levels", 1); i++)
        {
            _levelSelectionContainer.transform.GetChild(i).GetComponent<Button>().interactable = true;
        }
    }

    void localLockStatusCheck()
    {
        // A locked helicopter shows its price, shows the purchase button only if affordable, and
        // disables Battle.
        if (PlayerPrefs.GetInt(_localSelectionNumber.ToString(), 1) == 1)
        {
            _lockedIcon.SetActive(true);
            _helicopterPriceText.text = "$" + _helicopterPrices[_localSelectionNumber].ToString();
            if (PlayerPrefs.GetInt("Cash", 0) >= _helicopterPrices[_localSelectionNumber])
                _purchaseButton.SetActive(true);
            else
                _purchaseButton.SetActive(false);
            _battle.interactable = false;
        }
        else
        {
            _lockedIcon.SetActive(false);
            _purchaseButton.SetActive(false);
            _battle.interactable = true;
        }
    }
    public void OnLevelSelection(int _level)
    {
        AdsManager.Instance.ShowInterstitial();
        AdsManager.Instance.HideBanner();
        _loading.SetActive(true);
        // Saves the chosen level before the Gameplay scene loads, so it can be read there.
        PlayerPrefs.SetInt("Level",_level);
        Application.LoadLevel("Gameplay");
    }

    public void OnYes()
    {
        _localAudioSource.PlayOneShot(_onClickSound);
        Application.Quit();
    }

    public void OnNo()
    {
        _quitGame.SetActive(false);
    }

    public void UpgradeHeli(int _tier)
    {
        // Only helicopter 0 has upgrades; for any other selection the call does nothing.
        if (_localSelectionNumber==0)
        {
            // Tier 1 needs enough Cash, no upgrade yet, and a request for tier 1.
            if (PlayerPrefs.GetInt("Cash", 0) >= heli1Price[0] && PlayerPrefs.GetInt("upgradeH1", 0) == 0 && _tier == 1)
            {
                PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash", 0) - heli1Price[0]);
                _currentCashText.text = "$" + PlayerPrefs.GetInt("Cash", 0).ToString();
                machineGuns[0].SetActive(true);
                PlayerPrefs.SetInt("upgradeH1", 1);
                upgradedImg1.SetActive(true);
            }
            else
            {
                if (PlayerPrefs.GetInt("upgradeH1", 0) == 1 && _tier == 1)
                {

                }
                else
                {
                    if (_tier == 1)
                    {
                        // The message appears only while tier 1's badge is off, so it also covers
                        // a failed purchase. It hides after 3 seconds.
                        if (!upgradedImg1.activeInHierarchy)
                        {
                            notEnoughCoins.SetActive(true);
                            Invoke("reset", 3);
                        }
                    }
                }
               
            }

            // upgarde 2nd

            if (PlayerPrefs.GetInt("Cash", 0) >= heli1Price[1] && PlayerPrefs.GetInt("upgradeH1", 0) == 1 && _tier == 2)
            {
                PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash", 0) - heli1Price[1]);
                _currentCashText.text = "$" + PlayerPrefs.GetInt("Cash", 0).ToString();
                machineGuns[1].SetActive(true);
                PlayerPrefs.SetInt("upgradeH1", 2);
                upgradedImg2.SetActive(true);
            }
            else
            {
                // Tier 2 needs tier 1 already bought. For example, asking for tier 2 at upgradeH1
                // 0 lands here and shows the not-enough-coins message even when Cash is high.
                if (PlayerPrefs.GetInt("upgradeH1", 0) == 2 && _tier == 2)
                {

                }
                else
                {
                    if (_tier == 2)
                    {
                        if (!upgradedImg2.activeInHierarchy)
                        {
                            notEnoughCoins.SetActive(true);
                            Invoke("reset", 3);
                        }
                    }
                }

            }

        }
    }

    void reset()
    {
        notEnoughCoins.SetActive(false);
    }

    public void pressUpgradeBtn()
    {
        _upgradePanelOpen = !_upgradePanelOpen;
        if (_upgradePanelOpen)
        {
            UpgradePanal.SetActive(true);
        }
        else
        {
            UpgradePanal.SetActive(false);
        }
    }

    public void WatchVideo()
    {
        // A second press within the 5-second window falls through to the not-available message.
        if (AdsManager.Instance.IsUnityReady()&&!oneTime)
        {
            AdsManager.Instance.ShowUnityRewardedVideo();
            oneTime = true;
            // The reward message appears after a fixed 5-second delay, not after a callback from
            // the ad, and that also clears the oneTime guard.
            Invoke("showmsg", 5);
        }
        else
        {
            videoNotAvailable.SetActive(true);
            Invoke("hideVideoNotAvailable", 3);
        }
    }

    void showmsg()
    {
        congrats.SetActive(true);
        oneTime = false;
    }

    void hideVideoNotAvailable()
    {
        videoNotAvailable.SetActive(false);
    }

    public void Rate()
    {
        Application.OpenURL("market://details?id=com.beta.gunship.helicopter.strike.war");
        congrats.SetActive(false);
    }

    public void Share()
    {
        // Builds an Android send intent with a subject and a store link, then starts it from
        // Unity's current activity. It uses Java classes, so it works only on an Android device.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Gunship Air Helicopter War 3D");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "market://details?id=com.beta.gunship.helicopter.strike.war");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    public void crossBtn()
    {
        congrats.SetActive(false);
    }

    public void buyGuns(int _tier)
    {
       
            // Opens the confirmation panel. Values other than 1 or 2 leave the earlier pending tier
            // unchanged.
            rYouSurePanal.SetActive(true);
        if (_tier == 1)
            _pendingUpgradeTier = 1;
        if (_tier == 2)
            _pendingUpgradeTier = 2;
    }

    public void buyGunYes()
    {
        // Applies the tier remembered by buyGuns; UpgradeHeli does its own cash and order checks.
        UpgradeHeli(_pendingUpgradeTier);
        rYouSurePanal.SetActive(false);
    }

    public void buyGunNo()
    {
        rYouSurePanal.SetActive(false);
    }

}
