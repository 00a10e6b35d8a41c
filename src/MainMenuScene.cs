/*
 * Each instance is one main-menu element whose Action picks both its placement and its click
 * behaviour. Start pins the element to a screen edge or corner using camera viewport points, so
 * the layout follows the screen's aspect. It also hides gift markers on social links already
 * visited. Clicks start the play transition, load scenes, open the shop, open social pages with a
 * one-time reward, or play a rewarded video. Progress flags live in GameController.data under
 * "activities".
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using SimpleJSON;

public class MainMenuScene : MonoBehaviour
{
    public enum Actions { PlayButton, OptionsButton, ShopButton, Boxes, Connect, SocialMedia, Facebook, Twitter, Video }
    public Actions Action;

    static Action<ShowResult> cp;

    /// <summary>
    /// Button size, used as half offsets so the options and shop buttons sit fully inside their
    /// screen corners.
    /// </summary>
    float optionsShopBtnWidth = 1.67f;
    float optionsShopBtnHeight = 1.38f;

    // Use this for initialization
    void Start()
    {
        // Every instance sets the screen and closes the claw, whatever its Action.
        GameController.currentScreen = Screens.MainMenu;
        ClawMainMenu.Instance.CloseClaw();

        if (Action == Actions.OptionsButton)
        {
            Vector3 position = transform.position;
            // Viewport (0,1) gives the left edge x and (1,0) gives the bottom edge y. So the
            // options button's centre lands half a button in from the bottom-left corner; the shop
            // button below mirrors this at the bottom-right.
            position.x = Camera.main.ViewportToWorldPoint(new Vector3(0f, 1f)).x + optionsShopBtnWidth / 2;
            position.y = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0f)).y + optionsShopBtnHeight / 2;
            transform.position = position;
        }
        else if (Action == Actions.ShopButton)
        {
            Vector3 position = transform.position;
            position.x = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0f)).x - optionsShopBtnWidth / 2;
            position.y = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0f)).y + optionsShopBtnHeight / 2;
            transform.position = position;
        }
        else if (Action == Actions.PlayButton)
        {
            Vector3 position = transform.position;
            // Height above the bottom edge is 1 on tablets and 0.8 on other screens.
            position.y = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0f)).y + (CameraSize.isTablet ? 1f : 0.8f);
            transform.position = position;
        }
        else if (Action == Actions.Boxes)
        {
            Vector3 position = transform.position;
            position.y = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0f)).y + 0.11f;
            transform.position = position;
        }
        else if (Action == Actions.Connect)
        {
            Vector3 position = transform.position;
            position.x = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0f)).x - 1.5f;
            // Offsets from the top-right corner: 1.5 left of the right edge and 0.6 below the top.
            position.y = Camera.main.ViewportToWorldPoint(new Vector3(0f, 1f)).y - 0.6f;
            transform.position = position;
        }
        else if (Action == Actions.SocialMedia)
        {
            Vector3 position = transform.position;
            position.x = Camera.main.ViewportToWorldPoint(new Vector3(0f, 1f)).x + 1.7f;
            position.y = Camera.main.ViewportToWorldPoint(new Vector3(0f, 1f)).y - 0.7f;
            transform.position = position;

            // Facebook
            if (GameController.data["activities"]["facebookPageClicked"].Value == "y")
            {
                // Each link's first child is its gift marker. It is hidden once the matching
                // activity flag is "y", the same child the click handlers hide.
                transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            }

            // Twittr
            if (GameController.data["activities"]["twitterPageClicked"].Value == "y")
            {
                transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
            }

        }
        else if (Action == Actions.Video)
        {
        }
    }

    void OnMouseUpAsButton()
    {
        if (Action == Actions.PlayButton)
        {
            SoundEffects.Instance.PlayClick();

            // Timed transition: the claw opens now, its Animator is enabled after 0.3 s and the
            // Stages scene loads after 1 s. destPosIndex 0 points the stage view at the first
            // stage.
            ClawMainMenu.Instance.OpenClaw();
            StartCoroutine(WaitAndPullUp());
            StartCoroutine(LoadNextStage());

            GameObject logo = GameObject.Find("Logo");
            logo.GetComponent<Rigidbody2D>().drag = 1f;

            StagesInputHandler.destPosIndex = 0;
        }
        else if (Action == Actions.OptionsButton)
        {
            FadeScript.Instance.LevelLoader("Options");
            SoundEffects.Instance.PlayClick();
        }
        else if (Action == Actions.ShopButton)
        {
            // Opens the shop only when ShopInputHandler.Instance is null.
            if (ShopInputHandler.Instance == null)
            {
                GameController.Instance.InstantiatePopUp("Shop");
            }
        }
        else if (Action == Actions.Facebook)
        {
            SoundEffects.Instance.PlayClick();
            Application.OpenURL("https://social-page.example/fan");
            AnalyticsController.FacebookPressed();

            // The reward is granted only on the first click, while the flag is still "n"; later
            // clicks just open the page.
            if (GameController.data["activities"]["facebookPageClicked"].Value == "n")
            {
                GameController.data["activities"]["facebookPageClicked"] = "y";                
                GameController.Instance.InstantiatePopUp("Reward");
                transform.GetChild(0).gameObject.SetActive(false);  // GIFT  
            }
        }
        else if (Action == Actions.Twitter )
        {            
            SoundEffects.Instance.PlayClick();
            Application.OpenURL("https://microblog.example/fan");
            AnalyticsController.TwitterPressed();

            if (GameController.data["activities"]["twitterPageClicked"].Value == "n")
            {
                GameController.data["activities"]["twitterPageClicked"] = "y";
                GameController.Instance.InstantiatePopUp("Reward");
                transform.GetChild(0).gameObject.SetActive(false);  // GIFT 
            }
        }     
        else if (Action == Actions.Video)
        {
            // Video plays
            if (Advertisement.isSupported && Advertisement.isInitialized && Advertisement.IsReady("rewardedVideo"))
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = result =>
                {
                    // Only a finished video gives the reward; any other result gives nothing.
                    if (result == ShowResult.Finished)
                    {
                        // Reward
                        GameController.Instance.InstantiatePopUp("Reward");
                    }
                };

                Advertisement.Show("rewardedVideo", options);   
            }
            else
            {
                // When no rewarded video is ready, the unavailable popup opens instead; the
                // analytics call below runs in both cases.
                GameController.Instance.InstantiatePopUp("Shop/FreeClaimsUnavailable");
            }

            AnalyticsController.FreeClaimsPressed();
        }
    }

    #region Helper Functions

    //  ---------------    2d part of scene -----------
    System.Collections.IEnumerator WaitAndPullUp()
    {
        yield return new WaitForSeconds(0.3f);
        GameObject claw = GameObject.Find("Claw");
        claw.GetComponent<Animator>().enabled = true;
    }

    private System.Collections.IEnumerator LoadNextStage()
    {
        yield return new WaitForSeconds(1f);
        FadeScript.Instance.LevelLoader("Stages");
    }
    #endregion  
}
