/*
 * Settings screen state in the FSM. On first entry it finds its widgets under gameStep[7], hides
 * both popups and wires the listeners. Init restores the sound toggle from PlayerPrefs. The
 * buttons switch between the tutorial and team popups, and the sound toggle updates its icon, the
 * stored preference and the mute state. Closing sets goNextState, which Reason then hands to
 * MainProcess.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Setting : FSMState
{
    /// <summary>
    /// Guards the lookups and listener registration so they happen once and listeners are not added
    /// again on re-entry.
    /// </summary>
    private bool isAllRefSetting = false;

    private Transform rootTransform;
	//BTN
	private Button tutorialBut;
	private Button teamBut;
	private Button closeBut;
	private Button link;  //team popup button

    //SOUND
    private Toggle soundBarToggle;
    private Image soundImage;
    private Sprite[] soundIcons;  //segment sounds icon

    //Popup
	private GameObject tutorialPopup;
	private GameObject teamPopup;

    //Goto
    private Transition goNextState;

    public Setting()
    {
        stateID = StateID.Setting;
    }

    public override void Init()
    {
        goNextState = Transition.Setting;
        // The stored value is inverted: 1 means muted, so toggle on means sound on. A missing key
        // gives 0, so the toggle starts on. soundBarToggle is assigned in DoBeforeEntering, so
        // that must have run first. Changing isOn here fires onValueChanged once listeners are
        // registered.
        soundBarToggle.isOn = !Convert.ToBoolean(PlayerPrefs.GetInt("soundBarToggle"));
    }

    public override void Reason()
    {
        // Transition.Setting works as the "stay" value that Init resets. Any other value requests
        // a switch.
        if(goNextState != Transition.Setting)
            SimpleSingleton<MainProcess>.Instance.SetTransition(goNextState);
    }

    public override void Act()
    {
        
    }

    public override void DoBeforeEntering()
    {
        if (!isAllRefSetting)
        {
            rootTransform = SimpleSingleton<MainProcess>.Instance.gameStep[7].transform;
			tutorialBut = rootTransform.Find("Bg/tutorialBut").GetComponent<Button>();
			teamBut = rootTransform.Find("Bg/teamBut").GetComponent<Button>();
			closeBut = rootTransform.Find("closeBut").GetComponent<Button>();
            soundBarToggle = rootTransform.Find("Bg/soundBarToggle").GetComponent<Toggle>();
            soundImage = rootTransform.Find("Bg/soundImage").GetComponent<Image>();
            soundIcons = Resources.LoadAll<Sprite>("SoundIcons");
            link = rootTransform.Find("team/template/Link").GetComponent<Button>();
			
            tutorialPopup = rootTransform.Find("tutorial").gameObject;
            // Popups start hidden, but only on the first entry, because this block runs once.
            tutorialPopup.SetActive(false);
            teamPopup = rootTransform.Find("team").gameObject;
            teamPopup.SetActive(false);

            RegisterEvent();
            isAllRefSetting = true;
        }
    }

    public override void DoBeforeLeaving()
    {
        
    }

    private void RegisterEvent()
    {
	    // Each popup button hides the other popup, so at most one is shown.
	    tutorialBut.onClick.AddListener(() =>
        {
	        teamPopup.SetActive(false);
            tutorialPopup.SetActive(true);
	    });
		teamBut.onClick.AddListener(() =>
        {
	        tutorialPopup.SetActive(false);
            teamPopup.SetActive(true);
	    });
        soundBarToggle.onValueChanged.AddListener((bool a) =>
        {
            // Sprite 1 is used when sound is on and sprite 0 when it is off, by index into the
            // loaded SoundIcons.
            if(soundBarToggle.isOn)
                soundImage.sprite = soundIcons[1];
            else
                soundImage.sprite = soundIcons[0];
            // Saves the inverse of isOn, matching the negation Init applies when reading it back.
            PlayerPrefs.SetInt("soundBarToggle",  Convert.ToInt32(!soundBarToggle.isOn));
            SimpleSingleton<SoundManager>.Instance.SetMute(!soundBarToggle.isOn);
        });
        closeBut.onClick.AddListener(() =>  //add event
	    {
	        //On click sounds
            SimpleSingleton<SoundManager>.Instance.ClickedButton();
            // Takes effect the next time Reason runs.
            goNextState = Transition.Menu;
	    });
        link.onClick.AddListener(() =>
        {
            Application.OpenURL("https://team.example");
        });
    }
}
