using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Analytics;
#if UNITY_ADS
using UnityEngine.Advertisements;
#endif
#if UNITY_PURCHASING
using UnityEngine.Purchasing;
#endif
public class MainMenuGUI : MonoBehaviour
{
    
    private const uint SANDBOX_INACTIVE_COLOR = 0xFFFFFF3Du;
    private const uint SANDBOX_ACTIVE_COLOR = 0x00FF37FFu;
    GameObject m_doors;
    GameObject m_back;
    GameObject m_mainMenuButtons;
    GameObject m_progressResetMenu;

    MainCamera m_mainCamera;

    Animator m_doorsAnimator;
    Animator m_backAnimator;

    GameObject m_options;
    bool m_isOptionOpen = false;

    Text m_playText;
    Text m_optionsText;
    Text m_exitText;
    Text m_sandboxText;
    Text m_SandboxHelpText;
    
    Text m_desertText;
    Text m_desertHelpText;

    Text m_totalVolume;
    Text m_music;
    Text m_sounds;
    Text m_language;
    Text m_resetGameText;
    Text m_yesText;
    Text m_noText;
    Text m_loadingText;
    Text m_vibration;
    Text m_controller;
    Text _restorePurchaiseIosText;

    bool m_inLoadGameMode = false;
    float m_loadWaitTime = 0.1f;
    int m_nextGameMode = 0;
    static int m_modeAfterAds = 0;
    static bool M_NEED_LOAD_MODE_AFTER_ADS = false;

    Slider m_mainSoundSlider;
    Slider m_sfxSlider;
    Slider m_musicSlider;
    Toggle m_vibrationToggle;

    Button m_authorButton;
    Animator m_authorAnim;
    bool m_showAuthors = false;

    GameObject m_currLangSelect;

    static bool BASE_SCENE_EASY_ADD = false;

    static bool CARTOON_WAS_CREATED = false;
    

    GameObject m_controllerOptions;
    private bool m_isControllerOptionsShow = false;
    
    Texture2D[] _cartoonTextures;
    GameObject _cartoonPrefab;
    GameObject _cartoonCurrent;

    // Use this for initialization
    void Start ()
    {
        if (GameObject.Find("Main Camera"))
        {
            m_mainCamera = GameObject.Find("Main Camera").GetComponent<MainCamera>();
            GetComponent<Canvas>().worldCamera = m_mainCamera.GetComponent<Camera>();
        }

        m_doors = transform.Find("doors_holder").Find("doors_mobile").gameObject;
        transform.Find("doors_holder").Find("doors_pc").gameObject.SetActive(false);

        GameObject.Find("GAv4").GetComponent<GoogleAnalyticsV4>().LogScreen("Main Menu");

        Debug.Log(m_doors.activeInHierarchy);

        m_doors.SetActive(true);


        Debug.Log("m_doors.activeInHierarchy: " + m_doors.activeInHierarchy);
        
        m_back = transform.Find("back").gameObject;

        m_doorsAnimator = m_doors.GetComponent<Animator>();
        m_backAnimator = m_back.GetComponent<Animator>();

        m_mainMenuButtons = m_doors.transform.Find("doorLeft").Find("mainMenuButtons").gameObject;
        
        m_progressResetMenu = m_doors.transform.Find("confirm_reset_progress").gameObject;

        m_options = m_doors.transform.Find("doorRight").Find("options").gameObject;

        GameObject langIos = m_options.transform.Find("lang_ios").gameObject;
        GameObject langAndroid = m_options.transform.Find("lang_android").gameObject;
        langIos.SetActive(false);
        langAndroid.SetActive(false);
        m_currLangSelect = langAndroid;
        Destroy(langIos);
        m_currLangSelect.SetActive(true);



        m_playText = m_mainMenuButtons.transform.Find("play").Find("Text").gameObject.GetComponent<Text>();
        m_optionsText = m_mainMenuButtons.transform.Find("option").Find("Text").gameObject.GetComponent<Text>();
        m_exitText = m_mainMenuButtons.transform.Find("exit").Find("Text").gameObject.GetComponent<Text>();
        m_sandboxText = m_mainMenuButtons.transform.Find("sandbox").Find("Text").gameObject.GetComponent<Text>();
        m_SandboxHelpText = m_mainMenuButtons.transform.Find("sandbox_help_text").GetComponent<Text>();
        m_desertText = m_mainMenuButtons.transform.Find("desert").Find("Text").gameObject.GetComponent<Text>();
        m_desertHelpText = m_mainMenuButtons.transform.Find("desert").Find("sandbox_help_text").GetComponent<Text>();
        m_SandboxHelpText.gameObject.SetActive(false);
        m_desertHelpText.gameObject.SetActive(false);
        m_mainMenuButtons.transform.Find("sandbox").GetComponent<Button>().interactable = GameSave.IsSandboxAvaible();
        m_mainMenuButtons.transform.Find("desert").GetComponent<Button>().interactable = GameSave.IsDesertModeAvailable();
        m_resetGameText = m_doors.transform.Find("confirm_reset_progress").Find("Text").gameObject.GetComponent<Text>();
        m_yesText = m_doors.transform.Find("confirm_reset_progress").Find("yes").Find("Text").gameObject.GetComponent<Text>();
        m_noText = m_doors.transform.Find("confirm_reset_progress").Find("no").Find("Text").gameObject.GetComponent<Text>();
        m_loadingText = m_doors.transform.Find("loading_text").GetComponent<Text>();

        Transform settings = m_doors.transform.Find("doorRight").Find("options");
        m_totalVolume = settings.Find("t_general").gameObject.GetComponent<Text>();
        m_music = settings.Find("t_music").gameObject.GetComponent<Text>();
        m_sounds = settings.Find("t_sounds").gameObject.GetComponent<Text>();
        m_language = settings.Find("t_language").gameObject.GetComponent<Text>();
        m_controllerOptions = transform.Find("ControllerOptions").gameObject;
        HideController();

        GameObject restorePurchasesios = settings.Find("restore_purchases").gameObject;
        if (restorePurchasesios != null)
        {
            Destroy(restorePurchasesios);
        }

        m_authorAnim = m_doors.transform.Find("doorRight").Find("authors").Find("Scroll View").GetComponent<Animator>();

        SetSliders(settings.Find("allSound").GetComponent<Slider>(), settings.Find("effects").GetComponent<Slider>(), settings.Find("music").GetComponent<Slider>());

        Localization.Instance.OnChangeLang += UpdateText;

        m_loadingText.gameObject.SetActive(false);

        UpdateText();
        BaseAchievement.InitNEXT_ID();

        if (MusicController.IsGameMusic())
            MusicController.PlayMenuMusic();
		
      	UpdateButtonsProgress();

        if (!CARTOON_WAS_CREATED)
        {
            CARTOON_WAS_CREATED = true;
        }
        m_authorButton = transform.Find("doors_holder").Find("doors_pc").Find("doorRight").Find("authors").Find("Button").GetComponent<Button>();

    }

    public void SetSelectedElement(string _element)
    {
        EventSystem.current.SetSelectedGameObject(m_mainMenuButtons.transform.Find(_element).gameObject);
    }

    public void OnDestroy()
    {
        Localization.Instance.OnChangeLang -= UpdateText;
        UnloadCartoon();

    }

    public void SetSliders(Slider mainSound, Slider sfx, Slider  music)
    {
        m_mainSoundSlider = mainSound;
        m_sfxSlider = sfx;
        m_musicSlider = music;
    }

    // Update is called once per frame
    void Update ()
    {
        if (M_NEED_LOAD_MODE_AFTER_ADS)
        {// если был показ рекламы и надо после рекламы загрузить выбранный режим
            M_NEED_LOAD_MODE_AFTER_ADS = false;
            if (m_modeAfterAds == GameMode.M_LAB_STORY)
                PlayButtonClickNew();
            else if (m_modeAfterAds == GameMode.M_LAB_SANDBOX)
                SandboxButtonClick();
            else if (m_modeAfterAds == GameMode.M_LAB_DESTROYER)
                DestroyerModeButtonClick();
        }

        if (m_inLoadGameMode)
        {
            m_loadWaitTime -= Time.deltaTime;
            if (m_loadWaitTime < 0)
            {
                GameMode.SetGameMode(m_nextGameMode);
                m_inLoadGameMode = false;               
            }
        }
	
	}

    public void Show()
    {

    }

    public void Hide()
    {

    }

    public void ShowResetProgressMenu()
    {
        m_progressResetMenu.SetActive(true);
    }

    public void HideResetProgressMenu()
    {
        m_progressResetMenu.SetActive(false);
        SetSelectedElement("clear_progress1");
    }
    
    //New
    public void PlayButtonClickNew()
    {
        if (m_inLoadGameMode == false)
        {            
            {
                ShowLoadingText();
                m_inLoadGameMode = true;
                m_nextGameMode = GameMode.M_LAB_STORY;
                UISounds.PlayGuiButton();
            }
        }
    }

    public void SandboxButtonClick()
    {
        if (m_inLoadGameMode == false)
        {
            ShowLoadingText();
            m_inLoadGameMode = true;
            m_nextGameMode = GameMode.M_LAB_SANDBOX;
        }
    }

    public void DestroyerModeButtonClick()
    { 
        if (m_inLoadGameMode == false)
        {
            {
                ShowLoadingText();
                m_inLoadGameMode = true;
                m_nextGameMode = GameMode.M_LAB_DESTROYER;
            }
        }
    }
    
    void DestroyCamera()
    {
        Destroy(GameObject.Find("Main Camera"));
    }

    public void PlayButtonClick()
    {
    }

    public void ReturnToGame()
    {
        m_doorsAnimator.SetTrigger("open");
        UISounds.PlayGuiButton();
    }

    public void ExitToMainMenu()
    {

    }

    public void OptionsShow()
    {
        if (m_isOptionOpen)
        {
            ShowOptions(false);
        }
        else
        {
            UpdateSoundSettings();
            ShowOptions(true);
        }
    }

    public void ShowController()
    {
        m_controllerOptions.SetActive(true);
        
        m_isControllerOptionsShow = true;
    }

    public void HideController()
    {
        if (m_isControllerOptionsShow)
        {
            EventSystem.current.SetSelectedGameObject(m_options.transform.Find("allSound").gameObject);
        }

        m_controllerOptions.SetActive(false);

        m_isControllerOptionsShow = false;
    }

    public void SetOptionsCloseOffset()
    {
        m_options.GetComponent<OptionsControllerInput>().SetButtonBPressed(true);
    }

    public void UpdateSoundSettings()
    {
        
        if (m_mainSoundSlider != null)
        {
            m_mainSoundSlider.minValue = SoundManager.DecibelToLinear(SoundManager.MIN_DB);
            m_mainSoundSlider.maxValue = SoundManager.DecibelToLinear(0.0f);
            m_mainSoundSlider.value = SoundManager.DecibelToLinear(SoundManager.mainVolume);
        }
        
        if (m_sfxSlider != null)
        {
            m_sfxSlider.minValue = SoundManager.DecibelToLinear(SoundManager.MIN_DB);
            m_sfxSlider.maxValue = SoundManager.DecibelToLinear(+5.0f);
            m_sfxSlider.value = SoundManager.DecibelToLinear(SoundManager.sfxVolume);
        }

        if (m_musicSlider != null)
        {
            m_musicSlider.minValue = SoundManager.DecibelToLinear(SoundManager.MIN_DB);
            m_musicSlider.maxValue = SoundManager.DecibelToLinear(-5.0f);
            m_musicSlider.value = SoundManager.DecibelToLinear(SoundManager.musicVolume);
        }
    }

    public void SetLanguage(Dropdown _dropDown)
    {
        int id = _dropDown.value;
        Localization.currentLanguage = (Language)id;

        UISounds.PlayGuiButton();
    }

    void ShowLoadingText()
    {
        m_loadingText.gameObject.SetActive(true);
        m_options.SetActive(false);
        m_authorAnim.gameObject.SetActive(false);
        m_mainMenuButtons.SetActive(false);
    }

    public void ShowOptions(bool _val)
    {
        if (m_isOptionOpen == _val)
            return;

        if (_val == true)
        {
            m_options.GetComponent<Animator>().SetTrigger("show");
            m_currLangSelect.GetComponent<Dropdown>().value = (int)Localization.currentLanguage;
            if (m_showAuthors)
                AutorsShow(false);

            if (MyInputManager.instance.currentInput == InputType.GAMEPAD)
            {
                EventSystem.current.SetSelectedGameObject(m_options.transform.Find("allSound").gameObject);
                m_options.transform.Find("allSound").Find("selection").gameObject.SetActive(true);
            }
            else
            {
                EventSystem.current.SetSelectedGameObject(null);
            }
        }
        else
            m_options.GetComponent<Animator>().SetTrigger("hide");


        m_isOptionOpen = _val;

        UISounds.PlayGuiButton();
    }

    public void AllSoundLevel(float val)
    {
        if (m_isOptionOpen)
        {
            val = m_mainSoundSlider.value;
            SoundManager.SetMainVolume(val);
        }
    }

    public void MusicLEvel(float val)
    {
        if (m_isOptionOpen)
        {
            val = m_musicSlider.value;
            SoundManager.SetMusicVolume(val);
        }
    }

    public void EffectsLevel(float val)
    {
        if (m_isOptionOpen)
        {
            val = m_sfxSlider.value;
            SoundManager.SetSFXVolume(val);
        }
    }

    void StartPlayNew()
    {
    }

    void ShowMainMenu(bool _val)
    {
        m_doors.SetActive(_val);
    }

    void UpdateText()
    {
        m_playText.text = Localization.GetText("play", Localization.currentLanguage).ToUpper();
        m_optionsText.text = Localization.GetText("options", Localization.currentLanguage).ToUpper();
        m_exitText.text = Localization.GetText("exit", Localization.currentLanguage).ToUpper();
        m_sandboxText.text = Localization.GetText("sandbox", Localization.currentLanguage).ToUpper();
        m_desertText.text = Localization.GetText("desert", Localization.currentLanguage).ToUpper();
        m_SandboxHelpText.text = Localization.GetText("sandbox_help_text", Localization.currentLanguage).ToUpper();
        m_desertHelpText.text = Localization.GetText("desert_help_text", Localization.currentLanguage).ToUpper();
        m_totalVolume.text = Localization.GetText("general_sound", Localization.currentLanguage).ToUpper();
        m_music.text = Localization.GetText("music_text", Localization.currentLanguage).ToUpper();
        m_sounds.text = Localization.GetText("sound_text", Localization.currentLanguage).ToUpper();
        m_language.text = Localization.GetText("t_language", Localization.currentLanguage).ToUpper();
        m_resetGameText.text = Localization.GetText("game_progress_msg", Localization.currentLanguage).ToUpper();
        m_yesText.text = Localization.GetText("yes_txt", Localization.currentLanguage).ToUpper();
        m_noText.text = Localization.GetText("no_txt", Localization.currentLanguage).ToUpper();
        m_loadingText.text = Localization.GetText("loading_text", Localization.currentLanguage).ToUpper();
        if (_restorePurchaiseIosText != null)
        {
            _restorePurchaiseIosText.text = Localization.GetText("restore_purchases", Localization.currentLanguage).ToUpper();
        }
    }

    public void ExitToDesktop()
    {
        UISounds.PlayGuiButton();
        Application.Quit();
    }
    
    public void AuthorsClick()
    {
        if (m_showAuthors)
            AutorsShow(false);
        else
        {
            if (m_isOptionOpen)
                ShowOptions(false);

            AutorsShow(true); 
        }
    }

    public void AutorsShow(bool _val)
    {
        if (_val)
        {
            m_authorAnim.SetBool("visible", true);
            
            if (MyInputManager.instance.currentInput == InputType.GAMEPAD)
            {
                
                EventSystem.current.SetSelectedGameObject(m_authorAnim.gameObject.transform.Find("Scrollbar Vertical").gameObject);
                m_authorAnim.gameObject.transform.Find("Scrollbar Vertical").Find("Sliding Area").Find("Handle").GetComponent<Image>().color = new Color(0, 1, 0.8039216f, 1);
            }
            
        }
        else
        {
            m_authorAnim.SetBool("visible", false);
            m_authorAnim.gameObject.transform.Find("Scrollbar Vertical").Find("Sliding Area").Find("Handle").GetComponent<Image>().color = Color.white;
        }
        m_showAuthors = _val;

        UISounds.PlayGuiButton();
    }

    public GameObject CreateCartoon()
    {
        string path = "cartoon/mobile/textures";
        _cartoonTextures = Resources.LoadAll<Texture2D>(path);

        path = "cartoon/mobile/CARTOON_mobile";
        _cartoonPrefab = Resources.Load(path, typeof(GameObject)) as GameObject;
        _cartoonCurrent = Instantiate(_cartoonPrefab, GameObject.Find("cartoon_holder").transform);


        return _cartoonCurrent;
    }

    void UnloadCartoon()
    {       
        try
        {
            if (_cartoonCurrent != null)
            {
                Destroy(_cartoonCurrent);
                _cartoonCurrent = null;
            }
            _cartoonPrefab = null;
            if (_cartoonTextures != null)
            {
                for (int i = 0; i < _cartoonTextures.Length; i++)
                {
                    Resources.UnloadAsset(_cartoonTextures[i]);
                }
                _cartoonTextures = null;
            }
        }
        catch
        {
            Debug.Log("error to unload asset cartoon");
        }
        Resources.UnloadUnusedAssets();
    }

    void UpdateButtonsProgress()
    {
        //play button    
        MenuButtonProgress playProg = m_mainMenuButtons.transform.Find("play").GetComponent<MenuButtonProgress>();
        if(playProg != null)
        {
            playProg.SetProgress((int)GameSave.GetCompletedAchievementNum(), BaseAchievement.STORY_ACHIEVEMENTS);
        }
        
        //sandbox button
        MenuButtonProgress sandboxProg = m_mainMenuButtons.transform.Find("sandbox").GetComponent<MenuButtonProgress>();

        if (GameSave.IsSandboxAvaible())
        {
            sandboxProg.SetBarColor(SANDBOX_ACTIVE_COLOR);
            sandboxProg.SetProgress(GameSave.GetDamageRecordSandbox(), 80500);
            m_mainMenuButtons.transform.Find("sandbox_help").gameObject.SetActive(false);
        }
        else
        {
            sandboxProg.SetBarColor(SANDBOX_INACTIVE_COLOR);
            sandboxProg.SetProgress(GameSave.GetDamageRecord(), HealthGUI.SANDBOX_OPEN_RECORD);
        }

        MenuButtonProgress desertProg = m_mainMenuButtons.transform.Find("desert").GetComponent<MenuButtonProgress>();

        if (GameSave.IsDesertModeAvailable())
        {
            desertProg.SetBarColor(SANDBOX_ACTIVE_COLOR);
            desertProg.SetFProgress(DestroyerModeRecords.maxDistRecord, 100.0f);
            m_mainMenuButtons.transform.Find("desert").Find("sandbox_help").gameObject.SetActive(false);
            string type = DestroyerModeRecords.maxDistType;
            m_mainMenuButtons.transform.Find("desert").Find("icon").Find(type).gameObject.SetActive(true);
        }
        else
        {
            desertProg.SetBarColor(SANDBOX_INACTIVE_COLOR);
            desertProg.SetProgress(GameSave.GetDamageRecord(), 16100);
        }
    }

    public void ShowSanboxHelpText()
    {
        m_SandboxHelpText.gameObject.SetActive(true);
    }
    public void HideSandboxHelpText()
    {
        m_SandboxHelpText.gameObject.SetActive(false);
    }

    public void ShowDesertHelpText()
    {
        m_desertHelpText.gameObject.SetActive(true);
    }
    public void HideDesertHelpText()
    {
        m_desertHelpText.gameObject.SetActive(false);
    }

    public void ResetStoryProgress()
    {
        GameSave.ResetStoryProgress();
        UpdateButtonsProgress();
        HideResetProgressMenu();
    }

    public bool isOptionShow { get { return m_isOptionOpen; } }
    public bool isAuthorShow { get { return m_showAuthors; } }
    public bool isControllerOptionsShow { get { return m_isControllerOptionsShow; } }


    public void OnRestorePurchaseClick()
    {
    }

    public static void SetLoadModeAfterAds(int mode)
    {
        m_modeAfterAds = mode;
    }

    public static void LoadModeAfterAdsWhenReady()
    {
        M_NEED_LOAD_MODE_AFTER_ADS = true;
    }	
	
    public void SetVibreation()
    {
        
    }


}
