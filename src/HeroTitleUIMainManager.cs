/*
 * Runs the title screen. Start picks the button and title sprites from stored PlayerPrefs flags,
 * fades in, and turns input on half a second later through EnableUI. The button handlers and the
 * Escape check in Update all test bUIEnabled_ first, so nothing reacts during fades. Starting a
 * game clears the flag, fades out, plays both box tweens, sets FirstStart to 1 and calls
 * GoGameScene one second later. The popup calls are given OnNewGameConfirm, OnConfirmButton and
 * OnCancelButton as name strings, so renaming those methods breaks the popup answers.
 */
using UnityEngine;

public class HeroTitleUIMainManager : MonoBehaviour {
    public HeroTitleManager     titleManager_;
    public FadeControl          fadeControl_;    
    public PopupControl         popupControl_;
    public GameObject           newGameButton_;             // 새로하기 버튼
    public GameObject           continueButton_;            // 이어하기 버튼
    public UISprite             newGameButtonImage_;
    public UISprite             continueButtonImage_;
    public UISprite             titleImage_;
    public UIPlayTween          topBoxTween_;
    public UIPlayTween          bottomBoxTween_;

    public UILabel              newGameText_;
    public UILabel              continueGameText_;

    /// <summary>
    /// Input gate: false until EnableUI runs, and set false again once a scene change starts, so a
    /// second click cannot start the game twice.
    /// </summary>
    bool                        bUIEnabled_;

    // Use this for initialization
    void Start () {
        topBoxTween_.gameObject.SetActive(false);
        bottomBoxTween_.gameObject.SetActive(false);

        // 클릭등록
        UIEventListener.Get(newGameButton_).onClick = null;
        UIEventListener.Get(newGameButton_).onClick += OnNewGameButton;
        UIEventListener.Get(continueButton_).onClick = null;
        UIEventListener.Get(continueButton_).onClick += OnContinueButton;
        
        // GetInt returns 0 for a missing key, so a first launch reads as 0. The title_bt sprite
        // marks the usable button: new game unless CompleteGame is 1, and then continue.
        int firstStart = PlayerPrefs.GetInt("FirstStart");
        if (firstStart == 0)
        {
            newGameButtonImage_.spriteName = "title_bt";
            continueButtonImage_.spriteName = "title_bt2";
        }
        else
        {
            int completeGame = PlayerPrefs.GetInt("CompleteGame");
            if (completeGame == 1)
            {
                newGameButtonImage_.spriteName = "title_bt2";
                continueButtonImage_.spriteName = "title_bt";
            }
            else
            {
                newGameButtonImage_.spriteName = "title_bt";
                continueButtonImage_.spriteName = "title_bt2";
            }
        }


        bUIEnabled_ = false;

        // The value is read under the key as spelled here. 0 follows the device language (Korean
        // gets title, others title_en), 1 always uses title, and any other value uses title_en.
        int lang = PlayerPrefs.GetInt("Lanuage");
        if (lang == 0)
        {
            //폰의 언어 설정 확인해서 
            if (Application.systemLanguage.ToString().CompareTo("Korean") == 0)
            {
                titleImage_.spriteName = "title";
            }
            else
            {
                titleImage_.spriteName = "title_en";
            }
        }
        else if (lang == 1)
        {
            titleImage_.spriteName = "title";
        }
        else
        {
            titleImage_.spriteName = "title_en";
        }

        fadeControl_.FadeIn();
        Invoke("EnableUI", 0.5f);

    }

    void Update()
    {
        if (bUIEnabled_ == false)
            return;


        // Escape closes an open popup, or else asks to quit; confirming calls OnConfirmButton,
        // which quits.
        if (Input.GetKeyDown( KeyCode.Escape ) == true )
        {
            if (popupControl_.bShow_ == true)
            {
                popupControl_.DismissUI();
            }
            else
            {
                popupControl_.SetShowPopup(HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_GAME_EXIT), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_GAME_EXIT_CONFIRM), gameObject, false,
                    HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CANCEL), "OnConfirmButton", "OnCancelButton");
            }
        }
    }

    public void OnNewGameButton(GameObject button)
    {
        if (bUIEnabled_ == false)
            return;

        int firstStart = PlayerPrefs.GetInt("FirstStart");
        // After a finished game, new game only shows a confirmation popup and OnNewGameConfirm
        // does the start; otherwise it starts at once unless a popup is open.
        if (firstStart == 1)
        {
            //게임이 끝났던 적이 있다면 
            int completeGame = PlayerPrefs.GetInt("CompleteGame");
            if (completeGame == 1)
            {
                //이어서는 기능이 잠겼고 새로하기는 이중확인
                popupControl_.SetShowPopup(HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_RESTART), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_RESTART_CONFIRM), gameObject, false,
                    HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CONFIRM), HeroGlobal.Instance.GetLocalText(HeroGlobal.TEXT_CANCEL), "OnNewGameConfirm", "OnCancelButton");
                return;
            }
            
        }

        if (popupControl_.bShow_ == false)
        {
            bUIEnabled_ = false;
            fadeControl_.FadeOut(0.5f);
            topBoxTween_.Play(true);
            bottomBoxTween_.Play(true);
            PlayerPrefs.SetInt("FirstStart", 1);
            Invoke("GoGameScene", 1.0f);
        }
    }

    public void OnContinueButton(GameObject button)
    {
        if (bUIEnabled_ == false)
            return;

        // Continue does nothing before the first start or while CompleteGame is 0.
        int firstStart = PlayerPrefs.GetInt("FirstStart");
        if (firstStart == 0)
        {
            return;
        }
        
        int completeGame = PlayerPrefs.GetInt("CompleteGame");
        if (completeGame == 0)
        {
            return;
        }

        if (popupControl_.bShow_ == false)
        {
            bUIEnabled_ = false;
            fadeControl_.FadeOut(0.5f);
            topBoxTween_.Play(true);
            bottomBoxTween_.Play(true);
            PlayerPrefs.SetInt("FirstStart", 1);
            Invoke("GoGameScene", 1.0f);
        }
    }

    public void OnNewGameConfirm()
    {
        bUIEnabled_ = false;
        fadeControl_.FadeOut(0.5f);
        topBoxTween_.Play(true);
        bottomBoxTween_.Play(true);

        // Clearing CompleteGame makes later launches treat the game as unfinished.
        PlayerPrefs.SetInt("CompleteGame", 0);

        PlayerPrefs.SetInt("FirstStart", 1);
        Invoke("GoGameScene", 1.0f);
    }
    public void OnConfirmButton()
    {
        Application.Quit();
    }

    public void OnCancelButton()
    {

    }

    void  GoGameScene()
    {
        titleManager_.GoSceneGame();
    }

    /// <summary>
    /// Called by Invoke from Start, 0.5 seconds after the fade-in begins.
    /// </summary>
    void  EnableUI()
    {
        bUIEnabled_ = true;
    }

}
