/*
 * Drives the main menu. Each navigation method swaps the active panel and fades the shown panel
 * in; the character and car screens also switch the matching preview box and move the menu camera.
 * OnRaceStart loads the tutorial scene until the tutorial is complete, and after that the scene
 * for the chosen game mode. Start applies the saved volume, keeps Android screens awake and
 * requests ads, and Escape on the main panel toggles the exit prompt.
 */
using UnityEngine;
using System.Collections;
using System;

public class UIManager : MonoBehaviour
{
    
    public static UIManager self;// 实例化
	// Use this for initialization
	void Awake () 
    { 
        self = this;
        // Time scale is reset to 1 so time runs normally in the menu even if an earlier scene
        // changed it.
        Time.timeScale = 1;//设置时间比例
	}

    void Start()
    {
        //设置声音
        AudioListener.volume = Data.Self.Volumn;
        if (Application.platform == RuntimePlatform.Android)
        {
            // NeverSleep stops Android from dimming and locking the screen when there is no touch
            // input.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        QuestAds();
    }

    public void QuestAds()
    {
        // Both ad kinds are preloaded, then the banner is shown.
        Adunion4Unity.Instance.preloadBannerAd();
        Adunion4Unity.Instance.preloadInterstitialAd();
        Adunion4Unity.Instance.showBannerAd(7);

        // The start interstitial shows only while the launch count is at most 1 and the open flag
        // is set. The flag is cleared first, so later calls do not show it again until it is set
        // again.
        if (Data.Self.AppOpenTime <= 1 && Data.Self.isOpenApp)
        {
            Data.Self.isOpenApp = false;
            Adunion4Unity.Instance.showInterstitialAd("gamestart");
        }
    }
	
	
	// Update is called once per frame
	void Update () 
    {
        //ESC键退出
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape acts only while the main panel is active. ShowExit toggles the prompt, so a
            // second Escape hides it.
            if (m_MainPanel.activeSelf)
            {
                ShowExit();
            }     
        }
	}

    #region 界面
    public GameObject m_MainPanel;	//首页
    public GameObject m_CharacterPanel;	//角色游戏模式
    public GameObject m_CarPanel;	//摩托车游戏模式
    public GameObject m_OptionPanel;	//选项对话框
    public GameObject m_ShopPanel; //百宝箱对话框
    public GameObject m_ChanllengePanel;	//挑战模式对话框
    public GameObject m_statPanel;	//状态对话框
    public GameObject exitPanel;	//退出提示框
    public GameObject aboutPanel;	//关于
    public GameObject helpPanel;	//帮助
    public GameObject moreGamePanel;	//更多游戏界面
    public GameObject m_LoadingPanel;	//加载界面

    public GameObject carBox;
    public GameObject characterBox;

    /// <summary>
    /// 退出
    /// </summary>
    public void ShowExit() 
    {
        // The interstitial shows only when the prompt opens, not when it closes.
        exitPanel.SetActive(!exitPanel.activeSelf);
        if (exitPanel.activeSelf)
        {
            Adunion4Unity.Instance.showInterstitialAd("gameexit");
        }
    }

    /// <summary>
    /// 开始游戏，跳转到正式关卡
    /// </summary>
    public void OnRaceStart() 
    {
        // The loading panel covers the asynchronous scene load started below.
        m_CarPanel.SetActive(false);
        m_LoadingPanel.SetActive(true);
        // Until the tutorial is complete, the tutorial scene loads whatever the mode. After that,
        // mode 0 loads build index 1 and any other mode loads build index 2.
        if (!Data.Self.IsTutorialComplete)
        {
            Application.LoadLevelAsync("teach");
        }
        else
        {
            if(Data.Self.GameMode == 0)
            {
                Application.LoadLevelAsync(1);
            }
            else
            {
                Application.LoadLevelAsync(2);
            }   

        }

        // The banner is closed as the race scene starts loading.
        Adunion4Unity.Instance.closeBannerAd();
    }

    /// <summary>
    /// 角色边摩托车边
    /// </summary>
    public void MainToCharacter()
    {
        m_MainPanel.SetActive(false);
        m_CharacterPanel.SetActive(true);

        // Character selection shows the rider preview and hides the bike preview; the car screen
        // does the reverse.
        characterBox.SetActive(true);
        carBox.SetActive(false);

        // The fade waits one second on the character and car screens and no time on the other
        // panels.
        FadeInPanel(m_CharacterPanel, 1);

        UICameraController.self.MainToCharacter();

        // Entering from the main panel sets mode 0 and ChallengeToCharacter sets mode 1;
        // OnRaceStart uses the mode to pick the scene.
        Data.Self.GameMode = 0;

        if (Data.Self.RemoveAdDay == System.DateTime.Now.DayOfYear)
        {
            return;
        }
    }

    public void ChallengeToCharacter()
    {
        m_ChanllengePanel.SetActive(false);
        m_CharacterPanel.SetActive(true);

        characterBox.SetActive(true);
        carBox.SetActive(false);

        FadeInPanel(m_CharacterPanel, 1);

        UICameraController.self.MainToCharacter();

        Data.Self.GameMode = 1;
    }

    /// <summary>
    /// 回到首页
    /// </summary>
    public void CharacterToMain()
    {
        m_MainPanel.SetActive(true);
        m_CharacterPanel.SetActive(false);

        FadeInPanel(m_MainPanel, 1);

        UICameraController.self.CharacterToMain();
    }

    /// <summary>
    /// 到摩托车界面
    /// </summary>
    public void CharacterToCar()
    {
        m_CharacterPanel.SetActive(false);
        m_CarPanel.SetActive(true);

        characterBox.SetActive(false);
        carBox.SetActive(true);

        FadeInPanel(m_CarPanel, 1);

        UICameraController.self.CharacterToCar();
    }

    /// <summary>
    /// 回到角色界面
    /// </summary>
    public void CarToCharacter()
    {
        m_CharacterPanel.SetActive(true);
        m_CarPanel.SetActive(false);

        carBox.SetActive(false);
        characterBox.SetActive(true);

        FadeInPanel(m_CharacterPanel, 1);

        UICameraController.self.CarToCharacter();
    }
    /// <summary>
    /// 到挑战模式界面
    /// </summary>
    public void MainToChallenge()
    {
        m_MainPanel.SetActive(false);
        m_ChanllengePanel.SetActive(true);

        FadeInPanel(m_ChanllengePanel, 0);
    }
    
    /// <summary>
    /// 回到首页
    /// </summary>
    public void ChallengeToMain()
    {
        m_MainPanel.SetActive(true);
        m_ChanllengePanel.SetActive(false);

        FadeInPanel(m_MainPanel, 0);
        if (Data.Self.RemoveAdDay == System.DateTime.Now.DayOfYear)
        {
            return;
        }
    }

    /// <summary>
    /// 打开主页
    /// </summary>
    public void OpenHomePage()
    {
        Application.OpenURL("http://www.obvanex.com");
    }

    public void RateUs()
    {
        Application.OpenURL("market://details?id=com.obvanex.motostriker");
    }

    /// <summary>
    /// 界面
    /// </summary>
    public void MainToOption()
    {
        m_MainPanel.SetActive(false);
        m_OptionPanel.SetActive(true);

        FadeInPanel(m_OptionPanel, 0);
    }

    /// <summary>
    /// 界面
    /// </summary>
    public void OptionToMain()
    {
        m_MainPanel.SetActive(true);
        m_OptionPanel.SetActive(false);

        FadeInPanel(m_MainPanel, 0);
    }

    /// <summary>
    /// 界面
    /// </summary>
    public void MainToShop()
    {
        m_MainPanel.SetActive(false);
        m_ShopPanel.SetActive(true);

        FadeInPanel(m_ShopPanel, 0);
    }
    
    /// <summary>
    /// 界面
    /// </summary>
    public void ShopToMain()
    {
        m_ShopPanel.SetActive(false);
        m_MainPanel.SetActive(true);

        FadeInPanel(m_MainPanel, 0);
    }

    /// <summary>
    /// 状态界面
    /// </summary>
    public void MainToStat()
    {
        m_MainPanel.SetActive(false);
        m_statPanel.SetActive(true);

        FadeInPanel(m_statPanel, 0);
    }

    /// <summary>
    /// 回到主界面
    /// </summary>
    public void StatToMain()
    {
        m_statPanel.SetActive(false);
        m_MainPanel.SetActive(true);

        FadeInPanel(m_MainPanel, 0);
    }

    public void MainToHelp()
    {
        m_MainPanel.SetActive(false);
        helpPanel.SetActive(true);

        FadeInPanel(helpPanel, 0);
    }

    public void HelpToMain()
    {
        m_MainPanel.SetActive(true);
        helpPanel.SetActive(false);

        FadeInPanel(m_MainPanel, 0);
    }

    /// <summary>
    /// 打开“关于”界面
    /// </summary>
    public void MainToAbout()
    {
        m_MainPanel.SetActive(false);
        aboutPanel.SetActive(true);

        FadeInPanel(aboutPanel, 0);
    }

    public void AboutToMain()
    {
        m_MainPanel.SetActive(true);
        aboutPanel.SetActive(false);

        FadeInPanel(m_MainPanel, 0);
    }

    /// <summary>
    /// 到更多游戏
    /// </summary>
    public void MainToMoreGame()
    {
        Application.OpenURL("http://apps.elderel.com/");
    }

    public void MoreGameToMain()
    {
        m_MainPanel.SetActive(true);
        moreGamePanel.SetActive(false);

        FadeInPanel(m_MainPanel, 0);
    }


    /// <summary>
    /// 面板渐显效果
    /// </summary>
    /// <param name="panelObj"></param>
    /// <param name="waitTime"></param>
    private void FadeInPanel(GameObject panelObj, float waitTime)
    {
        // The coroutine runs on this component, so the fade stops if this object is deactivated or
        // destroyed.
        StartCoroutine(ExecuteFadeInPanel(panelObj, waitTime));
    }

    /// <summary>
    /// Needs a UIPanel on panelObj. Sets alpha to 0, waits waitTime seconds, then adds deltaTime
    /// each frame until alpha reaches 1, so the fade takes about one second; at 60 fps that is
    /// about 60 frames.
    /// </summary>
    private IEnumerator ExecuteFadeInPanel(GameObject panelObj, float waitTime)
    {
        UIPanel panel = panelObj.GetComponent<UIPanel>();
        // Alpha is cleared before the wait, so the panel stays invisible during the delay.
        panel.alpha = 0f;
        yield return new WaitForSeconds(waitTime);
        while (panel.alpha < 1f) 
        {
            panel.alpha += Time.deltaTime;
            // Yielding a plain value resumes the loop on the next frame.
            yield return 1;
        }
    }
    #endregion	// UI 界面



    #region Tapjoy
    private void ShowTapjoyOffer()
    {
    }

    #endregion	// Tapjoy

    void OnApplicationFocus(bool focus)
    {
    }
}
