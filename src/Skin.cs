/*
 * Skin selection state in the FSM. On first entry it loads the item template, finds its widgets
 * under gameStep[5], builds one scroll page per skin and wires confirm and cancel. Act keeps
 * confirm enabled only while the current page's skin is unlocked. Confirm stores the current page
 * as MainProcess.SkinIndex, and cancel keeps the existing one. Both then request the Menu
 * transition, which Reason forwards.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Skin : FSMState
{
    private bool isAllRefSetting = false;

    private Transform rootTransform;
    private Button confirmBut;
    private Button cancelBut;
    private ScrollSnapRect scrollSnapRect;
    private Transform skinRoot;
    private GameObject templateSkin;
    private Transition goNextState;

    /// <summary>
    /// A value of -1 means no choice has been made yet. Init resets it on each Init call.
    /// </summary>
    private int selectedSkinIndex = -1;

    public Skin()
    {
        stateID = StateID.Skin;
    }

    public override void Init()
    {
        selectedSkinIndex = -1;
        goNextState = Transition.Skin;
    }

    public override void Reason()
    {
        if (goNextState != Transition.Skin)
            SimpleSingleton<MainProcess>.Instance.SetTransition(goNextState);
    }

    public override void Act()
    {
        // _currentPage is used directly as an index into the skin data. This relies on pages being
        // created in data order by SetSkinInit.
        confirmBut.interactable = SimpleSingleton<MainProcess>.Instance.skinSOManager.data[scrollSnapRect._currentPage].skinData.isUnlocked;
    }

    public override void DoBeforeEntering()
    {
        // Runs once, so items are not instantiated twice. Their sprites reflect each skin's unlock
        // state at that moment only.
        if (!isAllRefSetting)
        {
            templateSkin = Resources.Load<GameObject>("TemplateSkin");
            rootTransform = SimpleSingleton<MainProcess>.Instance.gameStep[5].transform;
            scrollSnapRect = rootTransform.Find("Bg/Scroll").GetComponent<ScrollSnapRect>();
            skinRoot = rootTransform.Find("Bg/Scroll/Content").transform;
            confirmBut = rootTransform.Find("confirmBut").GetComponent<Button>();
            cancelBut = rootTransform.Find("cancelBut").GetComponent<Button>();

            SetSkinInit();
            RegisterEvent();


            isAllRefSetting = true;
        }
    }

    public override void DoBeforeLeaving()
    {
        
    }

    private void RegisterEvent()
    {
        confirmBut.onClick.AddListener(() =>
        {
	        isButClicked(true);
        });
        cancelBut.onClick.AddListener(() =>
        {
	        isButClicked(false);
	    });
    }

    private void SetSkinInit()
    {
        for (int i = 0; i < SimpleSingleton<MainProcess>.Instance.skinSOManager.data.Count; i++)
        {
            // Items are created in data order and named by their index, so page i shows skin i.
            RectTransform theSkin = Object.Instantiate(templateSkin).GetComponent<RectTransform>();
            theSkin.transform.SetParent(skinRoot);
            theSkin.name = i.ToString();
            // Resets position and scale after SetParent so each item sits at its layout origin at
            // unit scale.
            theSkin.anchoredPosition3D = Vector3.zero;
            theSkin.localScale = Vector3.one;
            //Skin Image
            Image skinImg = theSkin.transform.GetChild(0).GetComponent<Image>();
            // Locked skins show the locked image and the condition sprite. Unlocked skins show the
            // unlocked image and the name sprite.
            if (!SimpleSingleton<MainProcess>.Instance.skinSOManager.data[i].skinData.isUnlocked)
                skinImg.sprite = SimpleSingleton<MainProcess>.Instance.skinSOManager.data[i].skinData.skinLocked;
            else
                skinImg.sprite = SimpleSingleton<MainProcess>.Instance.skinSOManager.data[i].skinData.skinUnlocked;
            Image skinName = theSkin.transform.GetChild(1).GetComponent<Image>();
            if(SimpleSingleton<MainProcess>.Instance.skinSOManager.data[i].skinData.isUnlocked)
                skinName.sprite = SimpleSingleton<MainProcess>.Instance.skinSOManager.data[i].skinData.skinName;
            else
                skinName.sprite = SimpleSingleton<MainProcess>.Instance.skinSOManager.data[i].skinData.condition;
        }

        // Called after every item has been parented under skinRoot.
        scrollSnapRect.Init();
    }

    private void isButClicked(bool isConfirm)
    {
        if (isConfirm)
        {
            selectedSkinIndex = scrollSnapRect._currentPage;
        }
        else
        {
            // Cancel writes the current SkinIndex back, leaving the selection unchanged.
            selectedSkinIndex = SimpleSingleton<MainProcess>.Instance.SkinIndex;
        }
        // For example, confirming while page 2 is shown sets SkinIndex to 2.
        SimpleSingleton<MainProcess>.Instance.SkinIndex = selectedSkinIndex;  //set skin data
        SimpleSingleton<SoundManager>.Instance.ClickedButton();  //sound
        goNextState = Transition.Menu;
    }
}
