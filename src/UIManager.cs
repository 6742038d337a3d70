/*
 * Switches between the menu panels found under this object and drives the new-player guidance
 * overlay. Awake registers the static instance and collects the panels. ChangeUI records the
 * previous and current UIIndex, can hide the panels first, and shows the target; the back-key
 * handler in Update picks a target from the current index. The guidance and shop methods forward
 * to the ShopMenu and NoviceGuidanceMenu panels without null checks, so those panels must exist
 * before they are called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using OBTETIA.Util;

/// <summary>
/// 游戏UI管理器
/// </summary>
public class UIManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake by each instance that wakes; the Instance getter returns it as is, so it
    /// is null before any Awake.
    /// </summary>
    private static UIManager _Instance;

    [HideInInspector]
    public MainMenu MainMenu;

    [HideInInspector]
    public LevelSelect LevelSelect;

    [HideInInspector]
    public ShopMenu ShopMenu;

    [HideInInspector]
    public TestToolMenu TestMenu;

    [HideInInspector]
    public UserInfoMenu UserInfoMenu;

    [HideInInspector]
    public NoviceGuidance NoviceGuidanceMenu;

    [HideInInspector]
    public ResourceLoading ResourceLoadingMenu;

    [HideInInspector]
    public QuitConfirmMenu QuitConfirmMenu;

    [HideInInspector]
    public GameObject DeepBackground;


    /// <summary>
    /// 当前UI的index
    /// </summary>
    private UIIndex currUIIndex;
    
    /// <summary>
    /// 前一个UI的index
    /// </summary>
    private UIIndex preUIIndex;

    public static UIManager Instance
    {
        get
        {
            if(null == _Instance)
            {
                return null;
            }

            return _Instance;
        }
    }

    private void Awake()
    {
        _Instance = this;
        Init();
    }

    /// <summary>
    /// Panels are searched with includeInactive true, so hidden panels are found too; a panel type
    /// absent from the hierarchy leaves its field null, which the show and hide code checks for.
    /// </summary>
    public void Init()
    {
        MainMenu = GetComponentInChildren<MainMenu>(true);
        LevelSelect = GetComponentInChildren<LevelSelect>(true);
        ShopMenu = GetComponentInChildren<ShopMenu>(true);
        TestMenu = GetComponentInChildren<TestToolMenu>(true);
        UserInfoMenu = GetComponentInChildren<UserInfoMenu>(true);
        NoviceGuidanceMenu = GetComponentInChildren<NoviceGuidance>(true);
        ResourceLoadingMenu = GetComponentInChildren<ResourceLoading>(true);
        QuitConfirmMenu = GetComponentInChildren<QuitConfirmMenu>(true);
        // Takes the first Image found on this object or below it, searched depth first, so at
        // least one Image must be present before gameObject can be read.
        DeepBackground = GetComponentInChildren<Image>(true).gameObject;

        if (null != NoviceGuidanceMenu)
        {
            // The guidance overlay starts hidden and is shown only through ShowNoviceGuidance.
            NoviceGuidanceMenu.gameObject.SetActive(false);
        }
	}

    void Start()
    {
    }
    /// <summary>
    /// Makes the returned-from-game check run once, on the first frame where the GameManager
    /// singleton exists.
    /// </summary>
    bool hasSet;

    void Update()
    {
        if (!hasSet &&  UnityAllScenesSingleton<GameManager>.GetInstance() != null)
        {
            hasSet = true;
            // Returning from the game scene opens the shop, together with the user info panel, in
            // place of the current panel.
            if (UnityAllScenesSingleton<GameManager>.Instance.HasReturnFormGameScene)
            {
                UIManager.Instance.ChangeUI( UIIndex.ShopMenu,true );
            }
        }
        MainMenuAndroidApplicationUpdate();
    }

    /// <summary>
    /// 安卓返回键处理
    /// </summary>
    private void MainMenuAndroidApplicationUpdate()
    {
        //Android返回键推出
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.F1))
        {
            switch (currUIIndex)
            {
                case UIIndex.MainMenu:
                    // needHide false leaves the main menu visible under the confirm dialog, and
                    // preUIIndex keeps MainMenu so BackFromQuitConfirmMenu can return to it.
                    ChangeUI(UIIndex.QuitConfirmMenu, false);
                    break;
                case UIIndex.LevelSelect:
                    ChangeUI(UIIndex.ShopMenu);
                    break;
                case UIIndex.ShopMenu:
                    // While the guidance step is BUY_GUN the back key does nothing on the shop, so
                    // the player stays there for that step.
                    if (UnityAllScenesSingleton<NoviceGuidanceManager>.Instance.GetCurrState() != NoviceGuidanceState.BUY_GUN)
                        ChangeUI(UIIndex.MainMenu);
                    break;
                case UIIndex.TestMenu:
                    ChangeUI(UIIndex.MainMenu);
                    break;
                case UIIndex.ResourceLoadingMenu:
                    break;
                case UIIndex.QuitConfirmMenu:
                    BackFromQuitConfirmMenu();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 从退出菜单返回 
    /// </summary>
    public void BackFromQuitConfirmMenu()
    {
        // Restores the previous index directly instead of calling ChangeUI, so only the dialog
        // closes and the panel beneath keeps its state; if the dialog is not current the call does
        // nothing.
        if (UIIndex.QuitConfirmMenu == currUIIndex)
        {

            currUIIndex = preUIIndex;
            if (null != QuitConfirmMenu)
            {
                QuitConfirmMenu.gameObject.SetActive(false);
            }
        }
    }



    /// <summary>
    /// 切换UI
    /// </summary>
    /// <param name="index">目标UI index</param>
    /// <param name="needHide">是否先隐藏所有UI</param>
    public void ChangeUI(UIIndex index ,bool needHide=true)
    {
        // Only one step of history is kept: each call overwrites preUIIndex, so two calls in a row
        // lose the older index.
        preUIIndex = currUIIndex;
        currUIIndex = index;

        if(needHide)
            HideAllUI();

        switch (index)
        {
            case UIIndex.MainMenu:
                if (null != MainMenu)
                {
                    MainMenu.gameObject.SetActive(true);
                }
                break;

            case UIIndex.LevelSelect:
                if (null != LevelSelect)
                {
                    LevelSelect.gameObject.SetActive(true);
                }
                break;
          
            case UIIndex.ShopMenu:
                // The shop index shows two panels, the shop and the user info panel.
                if(null != ShopMenu)
                {
                    ShopMenu.gameObject.SetActive(true);
                }
                if(null != UserInfoMenu)
                {
                    UserInfoMenu.gameObject.SetActive(true);
                }
                break;

            case UIIndex.TestMenu:
                if (null != TestMenu)
                {
                    TestMenu.gameObject.SetActive(true);
                }
                break;
            case UIIndex.ResourceLoadingMenu:
                if (null != ResourceLoadingMenu)
                {
                    ResourceLoadingMenu.gameObject.SetActive(true);
                    // Init is called after activation, so it runs on an already active object.
                    ResourceLoadingMenu.Init();
                }
                break;

            case UIIndex.QuitConfirmMenu:
                if (null != QuitConfirmMenu)
                {
                    QuitConfirmMenu.gameObject.SetActive(true);
                }
                break;

            default:
                break;
        }
    }



    /// <summary>
    /// 隐藏所有UI
    /// </summary>
    public void HideAllUI()
    {
        // Hides every panel except QuitConfirmMenu and DeepBackground, so a quit dialog stays up
        // across later ChangeUI calls until BackFromQuitConfirmMenu closes it.
        if (null != MainMenu)
        {
            MainMenu.gameObject.SetActive(false);
        }
        if (null != LevelSelect)
        {
            LevelSelect.gameObject.SetActive(false);
        }
        if (null != ShopMenu)
        {
            ShopMenu.gameObject.SetActive(false);
        }
        if (null != TestMenu)
        {
            TestMenu.gameObject.SetActive(false);
        }
        if (null != UserInfoMenu)
        {
            UserInfoMenu.gameObject.SetActive(false);
        }
        if (null != NoviceGuidanceMenu)
        {
            NoviceGuidanceMenu.gameObject.SetActive(false);
        }
        if (null != ResourceLoadingMenu)
        {
            ResourceLoadingMenu.gameObject.SetActive(false);
        }


    }

    public void HideStartNG()
    {
        // Shows the shop's start button before telling the overlay to hide its start-game prompt.
        SetStartButtonActive();
        NoviceGuidanceMenu.HideStartNG();
    }
    public void SetStartButtonActive()
    {
        ShopMenu.ShowStart();
    }

    public void SetStartButtonUnactive()
    {
        ShopMenu.HideStart();
    }
    public bool GetStartButtonActive()
    {
        return ShopMenu.GetStartButtonActive();
    }
    public void HidelEVELUp()
    {
        NoviceGuidanceMenu.HidelEVELUp();
    }

    public void ShowNoviceGuidance(NoviceGuidanceState state,int index =1)
    {
        // Each handled state activates the overlay, sets its state, calls Init, sets position 1
        // and plays the hand animation; a state not listed here does nothing.
        if(state == NoviceGuidanceState.BUY_GUN)
        {
            // The shop back button is hidden during the buy and level-up steps; HideNoviceGuidance
            // shows it again.
            ShopMenu.HideBack();
            NoviceGuidanceMenu.gameObject.SetActive(true);
            NoviceGuidanceMenu.SetcCurrState(NoviceGuidanceState.BUY_GUN);
            NoviceGuidanceMenu.Init();
            NoviceGuidanceMenu.SetPos(1);
            NoviceGuidanceMenu.PlayAnima(NoviceGuidance.HandTouchName);
        }
        else if(state == NoviceGuidanceState.LEVEL_UP)
        {
            ShopMenu.HideBack();
            NoviceGuidanceMenu.gameObject.SetActive(true);
            NoviceGuidanceMenu.SetcCurrState(NoviceGuidanceState.LEVEL_UP);
            // The level-up index is stored before Init runs; NoviceGuidanceLevelUpClick later
            // reads it back through LevelUpIndex and passes it to the shop's level-up handler.
            NoviceGuidanceMenu.SetLevelUpIndex(index);
            NoviceGuidanceMenu.Init();
            NoviceGuidanceMenu.SetPos(1);
            NoviceGuidanceMenu.PlayAnima(NoviceGuidance.HandTouchName);
        }
        else if (state == NoviceGuidanceState.START_GAME)
        {
            // The start-game step hides the shop's start button, not the back button.
            SetStartButtonUnactive();
            NoviceGuidanceMenu.gameObject.SetActive(true);
            NoviceGuidanceMenu.SetcCurrState(NoviceGuidanceState.START_GAME);
            NoviceGuidanceMenu.Init();
            NoviceGuidanceMenu.SetPos(1);
            NoviceGuidanceMenu.PlayAnima(NoviceGuidance.HandTouchName);
        }
        else if (state == NoviceGuidanceState.CHANGE_LEFT)
        {
            NoviceGuidanceMenu.gameObject.SetActive(true);
            NoviceGuidanceMenu.SetcCurrState(NoviceGuidanceState.CHANGE_LEFT);
            NoviceGuidanceMenu.Init();
            NoviceGuidanceMenu.SetPos(1);
            NoviceGuidanceMenu.PlayAnima(NoviceGuidance.HandTouchName);
        }
    }

    public void HideNoviceGuidance()
    {
        // The reset animation is started while the overlay is still active, just before it is
        // deactivated.
        NoviceGuidanceMenu.PlayAnima(NoviceGuidance.ResetName);
        ShopMenu.ShowBack();
        NoviceGuidanceMenu.gameObject.SetActive(false);
    }

    public void SetBuyButtonClick()
    {
        ShopMenu.SetBuyButtonClick();
    }

    public void SetBuyButtonUnclick()
    {
        ShopMenu.SetBuyButtonUnclick();
    }

    public void NoviceGuidanceBuyClick(GameObject sender)
    {
        ShopMenu.OnBuyButtonClick(sender);
    }

    public void NoviceGuidanceLevelUpClick(GameObject sender)
    {
        // The sender is ignored; the index comes from the overlay's stored LevelUpIndex.
        ShopMenu.OnLevelUpButtonClick(NoviceGuidanceMenu.LevelUpIndex);
    }
    public void NoviceGuidanceStartButtonClick(GameObject sender)
    {
        ShopMenu.OnMapButtonClick(sender);
    }

    public string GetMapText()
    {
        return ShopMenu.GetMapText();
    }

    public void ChangeLeftButtonClick()
    {
        ShopMenu.ChangeLeftButtonClick();
    }

}
