/*
 * Plays a round through scripted World.Act actions (taps, clicks, waits and named contacts between
 * a ball and a scene object), then checks positions, sprites, alphas, label texts and the lines
 * printed to World.Output. Play, Basket and Miss are also called by RoundEndTests, so any change
 * to the action strings they send changes both classes. Printed output is checked by taking
 * World.Output.Length as a mark before the actions and splitting World.Since(mark) into lines,
 * which keeps sound and haptic lines printed earlier out of each check. xUnit calls Dispose after
 * every test, so one logged exception fails the test that caused it.
 */
using System.Collections.Generic;
using System.Linq;
using SeventyOneSquared;
using UnityEngine;
using Xunit;

/// <summary>
/// A round from the title's Play: start, shots, wall and frame-bar bounces, baskets, stars and
/// the end of each shot (jobs 19 to 24).
/// </summary>
public class GameplayTests : System.IDisposable
{
    // A script exception is logged and the frame goes on, as in Unity; none may happen.
    public void Dispose() => Assert.DoesNotContain("Exception:", World.Output);

    // A fresh launch and Play on the title, as a player starts a round.
    internal static void Play()
    {
        World.Start();
        // The one-second wait after the Play click lets the round finish starting, so the first
        // tap reaches a running round.
        World.Act("click playBu", "wait 1");
    }

    // A basket in the first hoop facing the tube, touching what is named on the way; the ball
    // lands once the tube has changed sides.
    internal static void Basket(string ball, params string[] touches)
    {
        // One tap shoots the loaded ball. The touches are then sent as hit contacts before the
        // hoop is entered, and that order is what stops a basket from counting as perfect.
        World.Act("tap");
        foreach (string touch in touches)
        {
            World.Act("hit " + ball + " " + touch);
        }
        // The hoop is chosen from Manager.instance.currentSide before the entry. Side 0 is the
        // start, with the tube on the left and hoopR1 active, so it takes hoopR1; any other side
        // takes hoopL1. The half-second wait lets the sides swap before the floor hit ends the
        // shot.
        World.Act("enter " + ball + " " + (Manager.instance.currentSide == 0 ? "hoopR1" : "hoopL1"), "wait 0.5", "hit " + ball + " floor");
    }

    // Each ball in turn shot out through the roof.
    internal static void Miss(params string[] balls)
    {
        foreach (string ball in balls)
        {
            // The 0.3-second wait lets each shot end before the next tap, so the next ball has
            // reached the tube.
            World.Act("tap", "enter " + ball + " roof", "wait 0.3");
        }
    }

    /// <summary>
    /// Last returns the newest event with that name, so checks made after a revive or a later round
    /// read the latest values. If no such event was logged it throws, which fails the test.
    /// </summary>
    internal static IDictionary<string, object> Ev(string name) =>
        PublishingService.Instance.Events.Last(e => e.Key == name).Value;

    static float Alpha(string name) => World.Get<SpriteRenderer>(name).color.a;

    static Vector3 At(string name) => World.Find(name).transform.position;

    static Sprite[] Sheet(string path) => Resources.LoadAll<Sprite>(path);

    // The haptics printed while the actions run.
    static string Haptics(params string[] actions)
    {
        // The output length is taken before the actions, so only haptics printed by these actions
        // are returned.
        int mark = World.Output.Length;
        World.Act(actions);
        // Each "[haptic] " line loses its nine prefix characters through Substring(9), and Trim
        // strips any trailing carriage return. ImpactLight followed by Success gives
        // "ImpactLight,Success"; no haptic at all gives an empty string.
        return string.Join(",", World.Since(mark).Split('\n').Where(l => l.StartsWith("[haptic] ")).Select(l => l.Substring(9).Trim()));
    }

    [Fact]
    public void RoundStartLoadsTheEquippedBallAndPlacesTubeFloorWallsNetsAndHiddenStars()
    {
        // Only World.Start runs here, not Play, so the equipped ball and sheet can be set before
        // the Play click starts the round.
        World.Start();
        // Equipped in the shop: "Striker", sheet 1.
        Manager.instance.currentBalls = 5;
        Manager.instance.currentSheet = 1;
        World.Act("click playBu", "wait 1");

        // Ball set 5 with sheet 1 is expected to show sprite index 1 of the soccer sheet on ball1,
        // placed at the rest6 slot.
        Assert.Same(Sheet("ballSheet_soccer@4x")[1], World.Get<SpriteRenderer>("ball1").sprite);
        Assert.Equal(At("rest6"), At("ball1"));
        // Expected world units for a 1125 by 2436 screen with a camera half-height of 5. The
        // 117-pixel inset is 10*117/2436 ≈ 0.480, so the floor sits at about -4.520 and the tube
        // 0.9 higher. The walls sit at ±5*1125/2436 ≈ ±2.309.
        float inset = 10f * 117 / 2436, halfWidth = 5f * 1125 / 2436;
        Assert.Equal(-5 + inset, At("floor").y, 3);
        Assert.Equal(-5 + 0.9f + inset, At("tube").y, 3);
        // The tube starts beyond the left wall, on side 0.
        Assert.True(At("tube").x < -halfWidth);
        Assert.Equal(-halfWidth, At("wallL").x, 3);
        Assert.Equal(halfWidth, At("wallR").x, 3);

        // The hoops face the tube; each net has 25 rings hung from the hoop and 40 lines.
        Assert.True(World.Find("hoopR1").activeSelf);
        Assert.False(World.Find("hoopL1").activeSelf);
        // The net is found as a component under the hoop, and its children are sorted by type.
        Transform net = World.Find("hoopR1").GetComponentInChildren<Net>().transform;
        List<Rigidbody2D> rings = new List<Rigidbody2D>();
        int lines = 0;
        foreach (Transform child in net)
        {
            // A child with a NetLine counts as a line and must already have go2 linked; any other
            // child is taken as a ring body.
            if (child.GetComponent<NetLine>() != null)
            {
                lines++;
                Assert.NotNull(child.GetComponent<NetLine>().go2);
            }
            else
            {
                rings.Add(child.GetComponent<Rigidbody2D>());
            }
        }
        Assert.Equal(25, rings.Count);
        Assert.Equal(40, lines);
        Assert.All(rings, rb => Assert.False(rb.isKinematic));
        // Every ring must be dynamic, and the first ring is the one fixed to the hoop's own body
        // by a FixedJoint2D, which is what hangs the net.
        Assert.Same(World.Get<Rigidbody2D>("hoopR1"), rings[0].GetComponent<FixedJoint2D>().connectedBody);

        // All three stars start fully transparent and the score starts at "0".
        Assert.All(new[] { "star1", "star2", "star3" }, s => Assert.Equal(0, Alpha(s)));
        Assert.Equal("0", World.Text("gameScore"));
    }

    [Fact]
    public void TapShootsTheLoadedBallAlongTheTubeOncePerShot()
    {
        Play();
        World.Act("tap");

        Assert.True(Manager.instance.hasShot);
        Rigidbody2D rb = World.Get<Rigidbody2D>("ball1");
        Assert.Equal(RigidbodyType2D.Dynamic, rb.bodyType);
        // The expected direction runs from the rest6 slot to the target object. Comparing
        // normalized vectors checks direction only, with an error of up to 0.01.
        Vector2 aim = At("target") - At("rest6");
        Assert.True(Vector2.Distance(rb.velocity.normalized, aim.normalized) < 0.01f);

        float speed = rb.velocity.magnitude, angle = World.Find("tube").transform.eulerAngles.z;
        // A second tap plus a wait must leave both the speed and the tube angle unchanged, so only
        // one shot fires. The trajectory dots stay at alpha 0 while the shot is in flight.
        World.Act("tap", "wait 0.3");
        Assert.Equal(speed, rb.velocity.magnitude, 3);
        Assert.Equal(angle, World.Find("tube").transform.eulerAngles.z);
        Assert.Equal(0, Alpha("trajDot1"));
    }

    [Fact]
    public void WallBounceMarksTheSpotAndDropsTheBallAndTheFrameBarPushesItBack()
    {
        Play();
        // hapticConfig 1 is the setting that plays ImpactLight on a wall hit; see the haptics
        // theory below.
        Manager.instance.hapticConfig = 1;
        World.Act("tap", "wait 0.2");
        Vector3 hit = At("ball1");
        int mark = World.Output.Length;
        // Two hits on the same wall: the second must add neither a bounce sound nor a haptic.
        World.Act("hit ball1 wallR", "hit ball1 wallR");

        string printed = World.Since(mark);
        Assert.Single(printed.Split('\n'), l => l == "[sound] bounce");
        Assert.Single(printed.Split('\n'), l => l == "[haptic] ImpactLight");
        // The marker is placed at the hit point, 0.2 units lower, and shows the same sprite as the
        // ball.
        Assert.Equal(hit.x, At("marker").x, 3);
        Assert.Equal(hit.y - 0.2f, At("marker").y, 3);
        Assert.Same(World.Get<SpriteRenderer>("ball1").sprite, World.Get<SpriteRenderer>("marker").sprite);
        Rigidbody2D rb = World.Get<Rigidbody2D>("ball1");
        // The expected gravity scale falls as the hit rises on screen. A hit at half the screen
        // height gives 1.5 - 0.9*0.5 = 1.05; at the bottom it gives 1.5, and at the top 0.6.
        float height = Camera.main.WorldToScreenPoint(hit).y / Screen.height;
        Assert.Equal(1.5f - 0.9f * height, rb.gravityScale, 3);

        float vx = rb.velocity.x;
        World.Act("hit ball1 frameBar");
        // A frame-bar hit is expected to change the horizontal velocity by about -2, within 0.05
        // either way.
        Assert.InRange(rb.velocity.x - vx, -2.05f, -1.95f);
    }

    /// <summary>
    /// Each row gives vibe, hapticConfig, then the haptics expected for a wall hit, a perfect
    /// basket and the floor hit. Vibe 0 or config 0 gives none at all. Config 2 raises the wall and
    /// basket haptics to ImpactMedium. Config 3 drops the wall haptic and plays Success on a
    /// perfect basket.
    /// </summary>
    [Theory]
    [InlineData(1, 0, "", "", "")]
    [InlineData(0, 2, "", "", "")]
    [InlineData(1, 1, "ImpactLight", "ImpactLight", "ImpactLight")]
    [InlineData(1, 2, "ImpactMedium", "ImpactMedium", "ImpactLight")]
    [InlineData(1, 3, "", "Success", "ImpactLight")]
    public void HapticsNeedVibeOnAndFollowTheHapticConfig(int vibe, int config, string wall, string perfect, string floor)
    {
        Play();
        // vibe is set after Play, so the expected results depend on the setting being read when
        // each haptic plays.
        PlayerPrefs.SetInt("vibe", vibe);
        Manager.instance.hapticConfig = config;

        Assert.Equal(wall, Haptics("tap", "hit ball1 wallR"));
        Assert.Equal(perfect, Haptics("enter ball1 hoopR1", "wait 0.5"));
        Assert.Equal(floor, Haptics("hit ball1 floor"));
    }

    [Fact]
    public void BasketScoresOnceFlashesAndMovesTubeHoopsAndStars()
    {
        Play();
        int mark = World.Output.Length;
        // The hoops facing the tube change at once; the ball may still drop through one of them.
        World.Act("tap", "enter ball1 hoopR1", "enter ball1 hoopL1", "wait 0.05");

        // Entering both hoops still gives one score sound, a score of 1 and level 1, and the
        // basket with no touch shows PERFECT!.
        Assert.Equal("1", World.Text("gameScore"));
        Assert.Equal(1, Manager.instance.level);
        Assert.Equal("PERFECT!", World.Text("encourage1"));
        Assert.Single(World.Since(mark).Split('\n'), l => l == "[sound] score");
        // A first perfect basket leaves the default background colour; the background only changes
        // once on fire.
        Assert.Equal(EffectsManager.instance.defaultColor, Camera.main.backgroundColor);

        // After half a second the tube and hoops have moved to side 1 and all three stars are lit.
        World.Act("wait 0.5");
        Assert.Equal(1, World.Get<BallTube>("tube").currentSide);
        Assert.True(At("tube").x > 0);
        Assert.False(World.Find("hoopR1").activeSelf);
        Assert.True(World.Find("hoopL1").activeSelf);
        Assert.All(new[] { "star1", "star2", "star3" }, s => Assert.Equal(1, Alpha(s)));
    }

    [Theory]
    [InlineData("", "PERFECT!")]
    [InlineData("backboard", "NICE!")]
    [InlineData("frontRim", "NICE!")]
    public void OnlyABasketTouchingNeitherBoardNorRimIsPerfect(string touch, string shown)
    {
        Play();
        World.Act("tap");
        if (touch != "")
        {
            World.Act("hit ball1 " + touch);
        }
        int mark = World.Output.Length;
        // No wait follows the tap, so any touch reaches the hoop entry within the same shot.
        World.Act("enter ball1 hoopR2", "wait 0.3");

        Assert.Equal(shown, World.Text("encourage2"));
        // The perfectScored sound must play exactly when no touch was made.
        Assert.Equal(touch == "", World.Since(mark).Contains("[sound] perfectScored"));
    }

    [Fact]
    public void TwoPerfectsInARowLightTheBallAndANiceBasketPutsItOut()
    {
        Play();
        Sprite[] sheet = Sheet("ballSheet@4x");
        List<PDUnity> emitters = new List<PDUnity>();
        // The emitters are the children of the first child of Emitters; index 2 is the one the
        // fire effect is checked against.
        foreach (Transform e in World.Find("Emitters").transform.GetChild(0))
        {
            emitters.Add(e.GetComponent<PDUnity>());
        }

        // A single perfect basket does not light the ball. The second perfect goes into hoopL1
        // because the sides have swapped, and it sets onFire, sprite 1 of the base sheet, emitter
        // 2, background standard[1] and furthestBall[0] = 1.
        Basket("ball1");
        Assert.False(Manager.instance.onFire);
        World.Act("tap", "enter ball1 hoopL1", "wait 0.05");
        Assert.True(Manager.instance.onFire);
        Assert.Same(sheet[1], World.Get<SpriteRenderer>("ball1").sprite);
        Assert.True(emitters[2].Running);
        Assert.Equal(EffectsManager.instance.standard[1], Camera.main.backgroundColor);
        Assert.Equal(1, PlayerPrefsX.GetIntArray("furthestBall")[0]);

        // The floor hit ends the shot. A frontRim touch makes the next basket NICE!, which
        // restores sprite 0 and the emitter and leaves furthestBall[0] at 1.
        World.Act("wait 0.5", "hit ball1 floor");
        Basket("ball1", "frontRim");
        Assert.False(Manager.instance.onFire);
        Assert.Same(sheet[0], World.Get<SpriteRenderer>("ball1").sprite);
        Assert.False(emitters[2].Running);
        Assert.Equal(1, PlayerPrefsX.GetIntArray("furthestBall")[0]);
    }

    [Fact]
    public void TheTenthBasketBringsBackALostBall()
    {
        Play();
        // ball1 is lost first. Nine baskets with ball2 leave it parked at y 3000, and the tenth
        // must bring it back below y 100 at full alpha.
        Miss("ball1");
        for (int i = 0; i < 9; i++)
        {
            Basket("ball2");
        }
        Assert.Equal(3000, At("ball1").y);

        Basket("ball2");
        Assert.Equal("EXTRA BALL", World.Text("alert"));
        Assert.Equal(1, Alpha("ball1"));
        Assert.True(At("ball1").y < 100);
        // Two seconds after EXTRA BALL appears, the alert's scale is back to one.
        World.Act("wait 2");
        Assert.Equal(Vector3.one, World.Find("alert").transform.localScale);
    }

    [Fact]
    public void StarsCountOnlyWhenLitByABasketAndOnce()
    {
        Play();
        // A star entered before any basket lights it is not counted.
        World.Act("tap", "enter ball1 star1");
        Assert.Equal("0", World.Text("gameStars"));

        // After the basket, star1 is counted once although it is entered twice. The count is
        // stored under "stars", and star1 hides and plays its particles while star2 stays lit.
        World.Act("enter ball1 hoopR1", "enter ball1 star1", "enter ball1 star1");
        Assert.Equal("1", World.Text("gameStars"));
        Assert.Equal(1, PlayerPrefs.GetInt("stars"));
        Assert.Equal(0, Alpha("star1"));
        Assert.True(World.Get<ParticleSystem>("star1").isPlaying);
        Assert.Equal(1, Alpha("star2"));
    }

    [Fact]
    public void ShotsEndOnTheRoofAWallSensorOrTheFloorAndEachMissLosesTheBall()
    {
        Play();
        World.Act("tap", "enter ball1 roof", "wait 0.3");
        Assert.False(Manager.instance.hasShot);
        // Each lost ball is parked 3000 units up per place in order (ball1 at 3000, ball2 at 6000,
        // ball3 at 9000), and the next ball moves to rest6 with the trajectory dots shown again.
        Assert.Equal(3000, At("ball1").y);
        Assert.Equal(At("rest6"), At("ball2"));
        Assert.Equal(1, Alpha("trajDot1"));

        World.Act("tap", "enter ball2 wallSensorL", "wait 0.3");
        Assert.Equal(6000, At("ball2").y);
        Assert.Equal(At("rest6"), At("ball3"));

        World.Act("tap", "hit ball3 floor", "wait 0.3");
        Assert.Equal(9000, At("ball3").y);
    }

    [Fact]
    public void AScoredBallComesBackAndAShotEndsOnlyOnce()
    {
        Play();
        Basket("ball1");
        Assert.Equal(At("rest6"), At("ball1"));
        Assert.False(Manager.instance.hasShot);

        // The roof entry ends this shot, so the floor hits that follow must not end another one.
        // After the next tap ball2 is flying, ball1 is lost and ball3 is still in play below y
        // 100.
        World.Act("tap", "enter ball1 roof", "hit ball1 floor", "hit ball2 floor", "wait 0.3");
        World.Act("tap");
        Assert.Equal(RigidbodyType2D.Dynamic, World.Get<Rigidbody2D>("ball2").bodyType);
        Assert.Equal(3000, At("ball1").y);
        Assert.True(At("ball3").y < 100);
    }

    [Fact]
    public void OnlyEachShotsFirstFloorContactSounds()
    {
        Play();
        int mark = World.Output.Length;
        Basket("ball1");
        // A floor hit after a basket's shot has ended adds no bounce sound; a fresh shot's first
        // floor contact sounds once.
        World.Act("hit ball1 floor", "wait 0.3");
        Assert.Equal(1, Bounces(mark));

        mark = World.Output.Length;
        World.Act("tap", "hit ball1 floor");
        Assert.Equal(1, Bounces(mark));
    }

    /// <summary>
    /// Counts exact "[sound] bounce" lines printed after the mark.
    /// </summary>
    static int Bounces(int mark) => World.Since(mark).Split('\n').Count(l => l == "[sound] bounce");
}
