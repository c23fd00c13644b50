/*
 * Drives the game end to end through text commands to Host: each test sends lines such as click,
 * wait, axis, press, hit and pad, then checks the status text that Host.Do returns, or reads
 * objects, bodies, animator parameters and played clips directly. Run keeps the last status given,
 * so an assert sees the state after the final step. Play, Throw and Round build on one another:
 * Play enters the game past the countdown, Throw gets a cupboard item into the shooter's hands and
 * lands it on a target through forced contacts, and Round chains throws to score saves and then
 * end the round on noise.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new run at the menu and plays the scenes that example/ builds, as a player
/// would: keys, axes, pads, contacts and clicks.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so Host.Start runs before every test and no test
    /// sees the scene, score or input left by another.
    /// </summary>
    public GameTests()
    {
        Host.Start();
    }

    /// <summary>
    /// Only lines that report a status replace it; if none of the lines reports one, the result is
    /// null.
    /// </summary>
    private static string Run(params string[] lines)
    {
        string status = null;
        foreach (string line in lines) status = Host.Do(line) ?? status;
        return status;
    }

    /// <summary>Into the game and past its countdown; a plate then sits in Cupboard1.</summary>
    private static string Play() => Run("click Menu ChangeLoadLevel Game", "wait 0.6", "wait 4.1");

    private static T Get<T>(string name) => Host.Find(name).GetComponent<T>();

    private static object Param(string animated, string name) => Get<Animator>(animated).parameters[name];

    private static bool Played(string clip) => SoundManager.Instance.effectsSource.played.Any(c => c.name == clip);

    /// <summary>Waits for an item in a cupboard; the shooter takes it and throws it at the target.</summary>
    private static string Throw(string target)
    {
        // An item counts as waiting only while its parent carries a SpawnPoint, that is, while it
        // still sits in a cupboard and not in a hand or in flight.
        static GameObject InCupboard() => Engine.objects.FirstOrDefault(o => o.GetComponent<Item>() && o.transform.parent?.GetComponent<SpawnPoint>());
        // Polls in 0.1 s steps, at most 100 times (10 s of game time), because after a take or a
        // shut door the next item only comes later.
        for (int i = 0; i < 100 && !InCupboard(); i++) Run("wait 0.1");
        GameObject item = InCupboard();
        // The forced contact makes the shooter take the item, as "hit Shooter Plate" does in the
        // other tests.
        Engine.Touch(Host.Find("Shooter"), item);
        Run("press Space", "wait 0.1", "release Space", "wait 0.1");
        // The target decides the outcome: Collector saves the item and Ground breaks it.
        Engine.Touch(item, Host.Find(target));
        // The 0.02 s wait lets the contact be handled, so the returned status already shows the
        // score or noise.
        return Run("wait 0.02");
    }

    /// <summary>Saves items for the round, then breaks three, the noise limit, to end it.</summary>
    private static string Round(int saves)
    {
        // Saves come first, so the three breaks (0.33 noise each) end the round only after every
        // save has counted.
        for (int i = 0; i < saves; i++) Throw("Collector");
        Throw("Ground");
        Throw("Ground");
        return Throw("Ground");
    }

    [Fact]
    public void CountdownThenPlayersMove()
    {
        // The axis is held before the level loads, to show that the countdown blocks movement.
        Run("axis Horizontal 1", "click Menu ChangeLoadLevel Game");
        // Each pair is a wait and the info shown after it: 0.6 s covers the fade and the load,
        // then there is one step per second.
        foreach (var (wait, info) in new[] { ("0.6", "3"), ("1", "2"), ("1", "1"), ("1", "START") })
            Assert.Contains($"info={info} round=BLUE TWIN points=00000", Run("wait " + wait));
        Assert.Equal(-3f, Host.Find("Collector").transform.position.x);
        // One second after START the info clears and the held axis finally moves the collector.
        Assert.Contains("info=- ", Run("wait 1"));
        Assert.True(Host.Find("Collector").transform.position.x > -3f);
    }

    [Fact]
    public void CollectorRunsAndDashesOnTheKey()
    {
        Play();
        var body = Get<Rigidbody2D>("Collector");
        Run("axis Horizontal 1", "wait 0.1");
        Assert.Equal(9f, body.velocity.x, 3);
        Assert.Equal(-1f, Host.Find("CollectorArt").transform.localScale.x);
        Run("press W", "wait 0.04", "release W");
        // The dash triples the run speed: 27 = 3 × 9.
        Assert.Equal(27f, body.velocity.x, 3);
        Assert.Equal(true, Param("CollectorArt", "dash"));
        Assert.True(Played("Dash"));
        Run("wait 0.3");
        Assert.Equal(9f, body.velocity.x, 3);
    }

    [Fact]
    public void CollectorDashesOnTheStickGesture()
    {
        Play();
        var body = Get<Rigidbody2D>("Collector");
        // The stick rises to 1, eases to 0.2 and rises again within 0.02 s steps, which counts as
        // a dash gesture.
        foreach (string x in new[] { "0.6", "1", "0.5", "0.2", "0.7" }) Run("axis Horizontal " + x, "wait 0.02");
        Run("wait 0.02");
        // The dash speed is the full 27 even though the stick reads only 0.7.
        Assert.Equal(27f, body.velocity.x, 3);

        // Held past gestureTime, the press is a walk: easing off and pressing again does not dash.
        Run("axis Horizontal 1", "wait 0.5");
        foreach (string x in new[] { "0.5", "0.2", "0.7" }) Run("axis Horizontal " + x, "wait 0.02");
        Run("wait 0.02");
        // 6.3 = 9 × 0.7, so the walk follows the stick's share of the run speed.
        Assert.Equal(6.3f, body.velocity.x, 3);
    }

    [Fact]
    public void ShooterRunsJumpsTwiceAndLands()
    {
        Play();
        var body = Get<Rigidbody2D>("Shooter");
        // Releasing the key lets the next press count as a new one, for the double jump.
        Run("axis Horizontal2 1", "press UpArrow", "wait 0.04", "release UpArrow");
        Assert.Equal(10f, body.velocity.x, 3);
        Assert.Equal(10f, body.velocity.y, 3);
        Assert.Equal(-1f, Host.Find("ShooterArt").transform.localScale.x);
        Assert.Equal(true, Param("ShooterArt", "jump"));
        Assert.Equal(false, Param("ShooterArt", "doubleJump"));
        Run("press UpArrow", "wait 0.04", "release UpArrow");
        Assert.Equal(true, Param("ShooterArt", "doubleJump"));
        // Touching Ground clears both jump flags, so the next press jumps again.
        Run("hit Shooter Ground", "wait 0.02");
        Assert.Equal(false, Param("ShooterArt", "jump"));
        Assert.Equal(false, Param("ShooterArt", "doubleJump"));
        Run("press UpArrow", "wait 0.04");
        Assert.Equal(true, Param("ShooterArt", "jump"));
    }

    [Fact]
    public void ItemsSpawnAndDoorShutsOnTheOneLeft()
    {
        Play();
        GameObject plate = Host.Find("Plate");
        Assert.Same(Host.Find("Cupboard1").transform, plate.transform.parent);
        Assert.True(Get<Door>("Door1").isOpen);
        Assert.Equal(true, Param("Door1", "door"));
        // 1.8 s after Play the door is still open, so the plate still exists.
        Run("wait 1.8");
        Assert.True(plate);

        // The door shuts after openTime and removes the plate; the free cupboard takes the next item.
        Assert.Contains("cupboards=Cookie(Clone),-", Run("wait 0.1"));
        Assert.False(plate);
    }

    [Fact]
    public void PlayerTakesItemAndFreesTheCupboard()
    {
        Play();
        // Taking the plate empties its cupboard at once, and the plate's body turns kinematic
        // while it is held.
        Assert.Contains("holds=Plate(Clone) cupboards=-,-", Run("hit Shooter Plate", "wait 0.02"));
        Assert.True(Get<Rigidbody2D>("Plate").isKinematic);
        // The freed cupboard stays empty for at least 1.5 s and has a cookie by 2.5 s.
        Assert.Contains("holds=Plate(Clone) cupboards=-,-", Run("wait 1.5"));
        Assert.Contains("holds=Plate(Clone) cupboards=Cookie(Clone),-", Run("wait 1"));
    }

    [Theory]
    [InlineData("1", 1)]
    [InlineData("-1", -1)]
    public void ShooterAimsChargesAndThrowsTowardsItsSide(string move, int side)
    {
        Play();
        // Holding Vertical2 down for one second turns the aim 30° off vertical, since |up.x| = sin
        // 30° = 0.5.
        Run("hit Shooter Plate", "axis Vertical2 -1", "wait 1", "axis Vertical2 0");
        Assert.Equal(0.5f, Mathf.Abs(Host.Find("Aim").transform.up.x), 3);
        // A short tap of Horizontal2 picks the side the shooter faces, and with it the side of the
        // throw.
        Run("axis Horizontal2 " + move, "wait 0.04", "axis Horizontal2 0");
        Run("press Space", "wait 0.5", "release Space", "wait 0.02");
        GameObject plate = Host.Find("Plate");
        Vector2 velocity = plate.GetComponent<Rigidbody2D>().velocity;
        // Speed 10 with |x| = 5 means the throw leaves 30° off vertical, as the aim does: y = √75
        // ≈ 8.66.
        Assert.Equal(10f, velocity.magnitude, 3);
        Assert.Equal(side * 5f, velocity.x, 3);
        Assert.True(velocity.y > 0);
        Assert.NotEqual(0f, plate.transform.up.x);
        Assert.True(Played("Throw"));
    }

    [Fact]
    public void ItemCaughtInFlightIsSaved()
    {
        Play();
        GameObject plate = Host.Find("Plate");
        Assert.Contains("points=00001", Throw("Collector"));
        Assert.False(plate);
        // The collector was never moved, so it is still at its start point, with empty hands.
        Assert.Contains("collector=(-3.0,0.0) holds=-", Run("wait 0.02"));
    }

    [Fact]
    public void ItemBreaksOnTheGround()
    {
        Play();
        GameObject plate = Host.Find("Plate");
        // One break fills a third of the noise meter.
        Assert.Contains("noise=0.33", Throw("Ground"));
        Assert.True(Played("PlateHit"));
        Assert.Equal(true, plate.GetComponent<Item>().anim.parameters["broke"]);
        Run("wait 0.1");
        // The break shakes the camera: its local x is off zero after 0.1 s and back to 0 by 0.9 s,
        // and the plate is removed between 0.9 s and 1 s.
        Assert.NotEqual(0f, Host.Find("Camera").transform.localPosition.x);
        Run("wait 0.8");
        Assert.True(plate);
        Assert.Equal(0f, Host.Find("Camera").transform.localPosition.x);
        Run("wait 0.1");
        Assert.False(plate);
    }

    [Fact]
    public void NoiseLimitEndsRoundOne()
    {
        Play();
        // Both players are set moving so the test can show that the round end stops them.
        Run("axis Horizontal 1", "axis Horizontal2 1", "wait 0.2");
        string status = Round(1);
        Assert.Contains("shown=RoundOne", status);
        Assert.False(Get<CollectorMove>("Collector").CanStartPlayer);
        Assert.Equal(0f, Get<Rigidbody2D>("Shooter").velocity.x);
        status = Run("wait 1");
        // A second later round two's countdown starts for RED TWIN, with points and noise reset
        // and both players back at their start points.
        Assert.Contains("info=3 round=RED TWIN points=00000 noise=0.00 shown=-", status);
        Assert.Contains("collector=(-3.0,0.0) holds=- shooter=(3.0,0.0)", status);
        Assert.Contains("info=- round=RED TWIN", Run("wait 4"));
        Assert.True(Get<ShooterController>("Shooter").CanStartPlayer);
    }

    [Theory]
    [InlineData(2, 1, "Blue")]
    [InlineData(1, 2, "Red")]
    public void EndScreenNamesTheWinner(int blue, int red, string banner)
    {
        Play();
        // Blue plays round one with its saves, and the 5 s wait covers round two's countdown.
        Round(blue);
        Run("wait 5");
        Assert.Contains("shown=RoundTwo", Round(red));
        Assert.False(Get<CollectorMove>("Collector").CanStartPlayer);
        // The banner names the side with more saves, and each side's saves are shown.
        Assert.Contains($"shown=EndGame,{banner} blue={blue} red={red}", Run("wait 1"));
    }

    [Fact]
    public void MusicStartsOnceAndSurvivesTheLoad()
    {
        // The instance is taken at the menu, before any load.
        SoundManager sound = SoundManager.Instance;
        Run("click Menu ChangeLoadLevel Game", "wait 1");
        Assert.Equal("Game", Engine.scene);
        Assert.True(sound);
        Assert.Same(sound, SoundManager.Instance);
        // The manager survives the load with no second copy, and the music has been played only
        // once.
        Assert.Single(Engine.objects, o => o.GetComponent<SoundManager>());
        Assert.Equal("music", Assert.Single(sound.musicsSource.played).name);
    }

    [Fact]
    public void MenuFadesThenLoadsTheLevelOrQuits()
    {
        // After 0.4 s the fade is playing but the menu is still loaded; the load comes by 0.6 s.
        Run("click Menu ChangeLoadLevel Game", "wait 0.4");
        Assert.Equal(true, Param("Fade", "fade"));
        Assert.Equal("Menu", Engine.scene);
        Run("wait 0.2");
        Assert.Equal("Game", Engine.scene);
        // Quitting waits for the same fade delay.
        Run("click Menu QuitGame", "wait 0.4");
        Assert.False(Engine.quit);
        Run("wait 0.2");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void InfoPanelOpensAndCloses()
    {
        Assert.Contains("panels=1", Run("click Menu OpenPanel", "wait 0.1"));
        Assert.Same(Host.Find("Menu").transform, Host.Find("HowTo").transform.parent);
        // Closing plays the back animation first, and the panel is removed between 0.4 s and 0.6
        // s.
        Assert.Contains("panels=1", Run("click HowTo ClosePanel", "wait 0.4"));
        Assert.Equal(true, Param("HowTo", "back"));
        Assert.Contains("panels=0", Run("wait 0.2"));
    }

    [Fact]
    public void CatWalksRightAndWraps()
    {
        Run("click Menu ChangeLoadLevel Game", "wait 0.6");
        Transform cat = Host.Find("Cat").transform;
        float x = cat.position.x;
        Run("wait 1");
        // The cat walks right at 2.5 units per second.
        Assert.Equal(x + 2.5f, cat.position.x, 3);
        Run("wait 6.5");
        // By 7.5 s it has wrapped round to the left, below x = -17.
        Assert.True(cat.position.x < -17);
    }

    [Fact]
    public void PadsReplaceTheKeyboard()
    {
        Run("pads 2");
        Play();
        // Pad 1 drives the collector and overrides the keyboard axis held the other way; pad 2's A
        // makes the shooter jump.
        Run("axis Horizontal -1", "pad 1 LeftStickX 1", "pad 2 A 1", "wait 0.04", "pad 2 A 0");
        Assert.Equal(9f, Get<Rigidbody2D>("Collector").velocity.x, 3);
        Assert.Equal(10f, Get<Rigidbody2D>("Shooter").velocity.y, 3);
        // Pad 2's right stick aims as Vertical2 does.
        Run("hit Shooter Plate", "pad 2 RightStickY -1", "wait 1", "pad 2 RightStickY 0");
        Assert.Equal(0.5f, Mathf.Abs(Host.Find("Aim").transform.up.x), 3);
        Run("press Space", "pad 2 X 1", "wait 0.5", "pad 2 X 0", "wait 0.02");
        Assert.Equal(10f, Get<Rigidbody2D>("Plate").velocity.magnitude, 3);
    }
}
