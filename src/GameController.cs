/*
 * Keeps the current game state and shows the single UI panel that belongs to it, with the banner
 * visible only in game when ads are not bought. The singleton is local to the scene; it caps the
 * frame rate at 60 in Awake and enters waitingToStart in Start. The button handlers forward to the
 * Leaderboard and AdRemover singletons.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController instance;
    public GameStates stateOfTheGame;
    /// <summary>
    /// Order matters: index 0 is waiting, 1 is in game, 2 is one more chance and 3 is game over, as
    /// mapped by showPanel.
    /// </summary>
    public List<GameObject> uiPanels;



    public void showLeaderboard() {

      
            Leaderboard.instance.showLeaderboard();

    }


    public void buyAds()
    {

        AdRemover.instance.BuyNonConsumable();
    }
    public void restoreAds()
    {
        AdRemover.instance.RestorePurchases();
    }

    void Awake()
    {
        Application.targetFrameRate = 60;

        if (instance == null)
            instance = this;

        else if (instance != this)
            Destroy(this.gameObject);


    }
    void Start()
    {
        
        SetGameState(GameStates.waitingToStart);
    }

    public void SetGameState(GameStates state) {

        switch (state)
        {
            case GameStates.waitingToStart:
                stateOfTheGame = GameStates.waitingToStart;
                showPanel(UIPanelsName.waitingToStartPanel.ToString());

                // AdsManager may be absent, so every banner call is null-checked.
                if (AdsManager.instance != null)
                {
                    AdsManager.instance.HideBanner();
                }
                break;

            case GameStates.inGame:
                stateOfTheGame = GameStates.inGame;
                showPanel(UIPanelsName.ingamePanel.ToString());
                // The banner is shown only in this state; every other state hides it.
                if (AdsManager.instance != null && !AdsManager.instance.adsBought())
                { 
                AdsManager.instance.ShowBanner();
                
                }
                else if (AdsManager.instance != null)
                {
                    AdsManager.instance.HideBanner();
                }

                break;
            case GameStates.oneMoreChance:
                stateOfTheGame = GameStates.oneMoreChance;
                showPanel(UIPanelsName.oneMoreChancepanel.ToString());

                if (AdsManager.instance != null)
                {
                    AdsManager.instance.HideBanner();
                }
                break;
            case GameStates.gameOver:
                stateOfTheGame = GameStates.gameOver;
                showPanel(UIPanelsName.gameoverPanel.ToString());
                if (AdsManager.instance != null)
                {
                    AdsManager.instance.HideBanner();
                }
                break;


        }

    
    }
    public void showPanel(string panelName)
    {

        // An unrecognised name keeps index 0, so the waiting panel is shown. Example:
        // gameoverPanel maps to 3, which activates uiPanels[3] and deactivates every other entry.
        int index = 0;
        if (panelName == UIPanelsName.waitingToStartPanel.ToString())
        {
            index = 0;
        }
        if (panelName == UIPanelsName.ingamePanel.ToString())
        {
            index = 1;

        }
        if (panelName == UIPanelsName.oneMoreChancepanel.ToString())
        {
            index = 2;

        }
        if (panelName == UIPanelsName.gameoverPanel.ToString())
        {
            index = 3;

        }
   


        // Every panel other than the chosen index is switched off, so at most one panel stays
        // active, and none does when the list has fewer than index plus one entries.
        for (int i = 0; i < uiPanels.Count; i++)
        {
            if (i == index)
            {
                uiPanels[i].SetActive(true);
            }
            else
            {
                uiPanels[i].SetActive(false);

            }

        }


    }
}
