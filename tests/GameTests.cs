/*
 * Tests drive a small built scene through the game's public calls and check the results through
 * object state, PlayerPrefs keys and the lines collected in Debug.logged. Each test rebuilds
 * through the constructor, so singletons such as GameController.instance and AdsManager.instance
 * point at fresh objects. Ad and purchase outcomes are steered by static switches
 * (AdRequest.noFill, Advertisement.result and noFill, UnityPurchasing.pays, Application.platform)
 * set before the call under test. Time only moves through Engine.Wait, so timing checks bracket a
 * moment between two waits.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using GoogleMobileAds.Api;
using Xunit;

// Each test starts from a fresh scene, built as the example builds it, and started.
public class GameTests
{
    public GameTests()
    {
        Program.Build();
        // Waiting zero seconds lets the new scene start before any test body runs; tests that must
        // change a setting before start-up rebuild and wait themselves.
        Engine.Wait(0);
    }

    static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);
    /// <summary>
    /// Enumerable.Last with a predicate throws when no line matches, so a missing log line fails
    /// the test rather than comparing against null.
    /// </summary>
    static string Last(string prefix) => Debug.logged.Last(line => line.StartsWith(prefix));

    [Fact]
    public void StagesShowTheirPanelAndTheBannerOnlyInGame()
    {
        var game = GameController.instance;
        Assert.Equal(GameStates.waitingToStart, game.stateOfTheGame);
        foreach (var stage in new[] { GameStates.inGame, GameStates.oneMoreChance, GameStates.gameOver, GameStates.waitingToStart })
        {
            game.SetGameState(stage);
            Assert.Equal(stage, game.stateOfTheGame);
            // Exactly one of the four panels is active: the one whose index equals the stage's
            // enum value, so stage value 2 expects false, false, true, false.
            Assert.Equal(Enumerable.Range(0, 4).Select(i => i == (int)stage), game.uiPanels.Select(p => p.activeSelf));
            Assert.Equal(stage == GameStates.inGame ? "banner shown" : "banner hidden", Last("banner"));
        }
        // With ADSREMOVED set, even the in-game stage must hide the banner.
        PlayerPrefs.SetInt("ADSREMOVED", 1);
        game.SetGameState(GameStates.inGame);
        Assert.Equal("banner hidden", Last("banner"));
    }

    [Fact]
    public void InterstitialComesOnceTheCountReachesAdCounter()
    {
        var ads = AdsManager.instance;
        // The expected counter climbs by one per call from -1 to 2, with no interstitial logged on
        // those four calls.
        for (int count = -1; count < 3; count++)
        {
            ads.checkToLoadAdvert();
            ads.ShowInterstitial();
            Assert.Equal(count, PlayerPrefs.GetInt("AdCounter"));
        }
        Assert.DoesNotContain(Debug.logged, line => line.StartsWith("interstitial"));
        // The call after the counter stands at 2 shows the interstitial and resets the counter to
        // 0.
        ads.checkToLoadAdvert();
        ads.ShowInterstitial();
        Assert.Equal("interstitial shown", Last("interstitial"));
        Assert.Equal(0, PlayerPrefs.GetInt("AdCounter"));

        // With no AdMob fill, the same trigger from 2 falls back to a Unity Ads video and still
        // resets the counter.
        AdRequest.noFill = true;
        PlayerPrefs.SetInt("AdCounter", 2);
        ads.checkToLoadAdvert();
        ads.ShowInterstitial();
        Assert.Equal("Unity Ads video shown: Finished", Debug.logged.Last());
        Assert.Equal(0, PlayerPrefs.GetInt("AdCounter"));

        // Once ads are removed, the check must leave the counter at 0.
        PlayerPrefs.SetInt("ADSREMOVED", 1);
        ads.checkToLoadAdvert();
        Assert.Equal(0, PlayerPrefs.GetInt("AdCounter"));
    }

    [Fact]
    public void BannerIsRequestedAtTheBottomUnlessAdsAreRemoved()
    {
        Assert.Contains("banner requested at Bottom", Debug.logged);
        AdsManager.instance.ShowBanner();
        Assert.Equal("banner shown", Last("banner"));
        AdsManager.instance.HideBanner();
        Assert.Equal("banner hidden", Last("banner"));
        AdsManager.instance.DestroyBanner();
        Assert.Equal("banner destroyed", Last("banner"));

        // The rebuild must clear the log, since the earlier "banner requested" line also starts
        // with "banner". ADSREMOVED is set before the start-up wait so that start-up already sees
        // it.
        Program.Build();
        PlayerPrefs.SetInt("ADSREMOVED", 1);
        Engine.Wait(0);
        AdsManager.instance.ShowBanner();
        Assert.DoesNotContain(Debug.logged, line => line.StartsWith("banner"));
    }

    [Fact]
    public void OneMoreChanceRevivesOnlyAfterARewardedVideo()
    {
        var game = GameController.instance;
        var ads = AdsManager.instance;
        void Offer()
        {
            game.SetGameState(GameStates.oneMoreChance);
            ads.showRewardedVideoAd();
        }
        // Under the default result the rewarded video finishes, which revives the player into
        // inGame. Skipped and Failed results both end in gameOver.
        Offer();
        Assert.Equal(GameStates.inGame, game.stateOfTheGame);
        Advertisement.result = ShowResult.Skipped;
        Offer();
        Assert.Equal(GameStates.gameOver, game.stateOfTheGame);
        Advertisement.result = ShowResult.Failed;
        Offer();
        Assert.Equal(GameStates.gameOver, game.stateOfTheGame);

        // With both networks unfilled, the rewarded video still reports loaded and shows once. The
        // check at 109 expects it unloaded afterwards, so the next offer ends the game.
        Advertisement.noFill = AdRequest.noFill = true;
        Assert.True(ads.isRewardedVideoAdLoaded());
        Offer();
        Assert.Contains("rewarded video shown", Debug.logged);
        Assert.Equal(GameStates.inGame, game.stateOfTheGame);

        Assert.False(ads.isRewardedVideoAdLoaded());
        Offer();
        Assert.Equal(GameStates.gameOver, game.stateOfTheGame);

        // With ads removed, the offer revives without needing a video.
        PlayerPrefs.SetInt("ADSREMOVED", 1);
        Offer();
        Assert.Equal(GameStates.inGame, game.stateOfTheGame);
    }

    [Fact]
    public void RemoveAdsOnlyOnceInitializedAndPaid()
    {
        // No wait follows the rebuild, so purchasing has not started and even a paying buy must
        // not mark ads as bought.
        Program.Build();
        UnityPurchasing.pays = true;
        GameController.instance.buyAds();
        Assert.False(AdsManager.instance.adsBought());

        Engine.Wait(0);
        UnityPurchasing.pays = false;
        GameController.instance.SetGameState(GameStates.inGame);
        // A purchase that doesn't pay leaves the key at 0 and the banner showing.
        GameController.instance.buyAds();
        Assert.Equal(0, PlayerPrefs.GetInt("ADSREMOVED"));
        Assert.Equal("banner shown", Last("banner"));

        UnityPurchasing.pays = true;
        // An interstitial is requested first so that the paid purchase has one to destroy along
        // with the banner.
        AdsManager.instance.RequestInterstitial();
        GameController.instance.buyAds();
        Assert.Equal(1, PlayerPrefs.GetInt("ADSREMOVED"));
        Assert.Equal("banner destroyed", Last("banner"));
        Assert.Equal("interstitial destroyed", Last("interstitial"));
    }

    [Fact]
    public void RestoreHandsBackOwnedProductsOnlyOnApple()
    {
        UnityPurchasing.pays = true;
        GameController.instance.buyAds();
        // The key is cleared after buying so the restore result shows on its own. Restore must
        // only set it once the platform is IPhonePlayer.
        PlayerPrefs.SetInt("ADSREMOVED", 0);
        GameController.instance.restoreAds();
        Assert.False(AdsManager.instance.adsBought());
        Application.platform = RuntimePlatform.IPhonePlayer;
        GameController.instance.restoreAds();
        Assert.True(AdsManager.instance.adsBought());
    }

    [Fact]
    public void LeaderboardShowsTopPlayers()
    {
        GameController.instance.showLeaderboard();
        Assert.Equal("leaderboard " + GPGSIds.leaderboard_top_players + " shown", Debug.logged.Last());
    }

    [Fact]
    public void AnimationEventsReachThePlayerAndSlice()
    {
        var player = PlayerController.instance;
        var events = player.GetComponent<AnimationEvents>();
        var canHit = player.GetComponent<CanHitTheFruit>();
        // AnimationEvents and CanHitTheFruit both write the player's canHitTheFruit flag, and the
        // later call wins each time.
        events.CanHit();
        canHit.CantHit();
        Assert.False(player.canHitTheFruit);
        canHit.CanHit();
        Assert.True(player.canHitTheFruit);
        events.CantHit();
        Assert.False(player.canHitTheFruit);

        events.swoosh();
        Assert.Equal("Player plays swoosh", Debug.logged.Last());
        events.callItsABoss();
        Assert.True(Slice.instance.bossLabel.activeSelf);
        events.shakeCamera();
        Assert.True(Slice.instance.mainCam.GetComponent<CompleteCameraController>().shake);
        // Restart returns a game-over game to waitingToStart.
        GameController.instance.SetGameState(GameStates.gameOver);
        events.Restart();
        Assert.Equal(GameStates.waitingToStart, GameController.instance.stateOfTheGame);
        events.deactivateObject();
        Assert.False(player.gameObject.activeSelf);
    }

    [Fact]
    public void FruitPiecesArePushedTwiceThenLaidInAFan()
    {
        var piece = Find("Piece2");
        var body = piece.GetComponent<Rigidbody>();
        var force = piece.GetComponent<ApplyForce>();
        force.ApplyStep1Force();
        // The first push sets velocity to 10 up. A second push to 20 up must land between 0.38 and
        // 0.4 seconds.
        Assert.Equal(Vector3.up * 10, body.velocity);
        Engine.Wait(0.38f);
        Assert.True(body.velocity.y < 1);
        Engine.Wait(0.02f);
        Assert.Equal(Vector3.up * 20, body.velocity);

        force.ApplyStep5Force();
        Engine.Wait(0.4f);
        // Step 5 ends 0.4 seconds later moving 25 down with the collider no longer a trigger.
        Assert.Equal(Vector3.down * 25, body.velocity);
        Assert.False(piece.GetComponent<BoxCollider>().isTrigger);
        force.ApplyDeathForce();
        Engine.Wait(1);
        Assert.True(piece.transform.localPosition.y < 0);

        // Touching Enemies frees the piece from kinematic control.
        Engine.Collide(piece, Find("Enemies"));
        Assert.False(body.isKinematic);
        // Level 2 selects index 1, so material lists are indexed by level minus one.
        PlayerPrefs.SetInt(PLAYERPREFKEYS.LevelNumberForMaterials.ToString(), 2);
        Engine.Collide(piece, Find("Board"));
        var pieces = piece.transform.parent.Cast<Transform>().ToList();
        // Landing on the board lays the eight sibling pieces at x -90 with z steps of 45 degrees,
        // from 0 to 315.
        Assert.Equal(Enumerable.Range(0, 8).Select(i => new Vector3(-90, 0, i * 45)), pieces.Select(t => t.localEulerAngles));
        Assert.All(pieces, t => Assert.Same(LevelManager.instance.sliceMaterials[1], t.GetComponent<MeshRenderer>().material));
        Assert.True(piece.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void EnemyCollidersTurnOnForActiveChildrenOnly()
    {
        var enemies = Find("Enemies");
        enemies.GetComponent<ActivateColliderOnEnemies>().activateColliderNow();
        // Only the first two children, the active ones, get their SphereCollider enabled.
        Assert.Equal(new[] { true, true, false }, enemies.transform.Cast<Transform>().Select(t => t.GetComponent<SphereCollider>().enabled));
    }

    [Fact]
    public void CameraFollowsThePlayerDownOnlyAndShakes()
    {
        var cam = Slice.instance.mainCam.transform;
        float y = cam.position.y;
        Engine.Wait(1);
        // The camera follows the falling player down, but a fast upward velocity must not lift it.
        Assert.True(cam.position.y < y);
        PlayerController.instance.GetComponent<Rigidbody>().velocity = Vector3.up * 100;
        y = cam.position.y;
        Engine.Wait(0.5f);
        Assert.True(cam.position.y <= y);

        var follow = cam.GetComponent<CompleteCameraController>();
        // While the shake flag is set, following stops and the camera holds still.
        follow.shake = true;
        var still = cam.position;
        Engine.Wait(0.3f);
        Assert.Equal(still, cam.position);
        Find("Shaker").GetComponent<CameraShakeScriptForObject>().shake();
        Engine.Wait(1.4f);
        // About 1.4 seconds after a shake, the CameraShake component and the flag are both off.
        // The level-complete fade turns on only between 1.4 and 1.5 seconds.
        Assert.False(cam.GetComponent<CameraShake>().enabled || follow.shake);
        Assert.False(Find("LevelCompleteFade").activeSelf);
        Engine.Wait(0.1f);
        Assert.True(Find("LevelCompleteFade").activeSelf);
    }

    [Fact]
    public void LevelColoursPaintTheBackgroundAndBubbles()
    {
        PlayerPrefs.SetInt(PLAYERPREFKEYS.LevelNumberForMaterials.ToString(), 2);
        var bubbles = Find("Bubbles");
        bubbles.SetActive(false);
        // Reactivating the bubbles makes them pick the colour for the current level.
        bubbles.SetActive(true);
        Assert.Equal(LevelManager.instance.bubbleColors[1], bubbles.GetComponent<ParticleSystem>().startColor);

        var background = Find("Background");
        var mesh = background.GetComponent<MeshFilter>().mesh;
        Engine.Wait(0.18f);
        // Background vertex colours arrive only between 0.18 and 0.2 seconds, alternating bottom
        // and top colour across four vertices.
        Assert.Empty(mesh.colors);
        Engine.Wait(0.02f);
        var level = background.GetComponent<Gradiant2>().colorsList[1];
        Assert.Equal(new[] { level.bottomColor, level.topColor, level.bottomColor, level.topColor }, mesh.colors);
    }
}
