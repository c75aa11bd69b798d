/*
 * Plays the title's shop through World's scripted host. Each test calls World.Start for a fresh
 * launch, seeds PlayerPrefs where it needs them, then sends World.Act lines such as clicks, waits
 * and keys, and checks positions, texts, alphas, saved prefs and Manager.instance state. Cells
 * reads the shop component's private ball and hoop cell lists by reflection, and Part takes a
 * cell's child by index, so the asserts depend on each cell's child order. Dispose fails a test if
 * any exception text was printed while it ran.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The title's shop, played through the host: the ball and hoop lists, equipping, the ball
/// progress popup, buying hoops with stars and the "new" marks.
/// </summary>
public class ShopTests : System.IDisposable
{
    // A script exception is logged and the frame goes on, as in Unity; none may happen.
    public void Dispose() => Assert.DoesNotContain("Exception:", World.Output);

    /// <summary>
    /// Opening puts ShopOverlay one unit above the title canvas's y within 0.6 s, and closing sends
    /// it Screen.height below that y.
    /// </summary>
    [Fact]
    public void ShopSlidesUpWithEveryCellHighlightsTheEquippedBallAndSlidesBack()
    {
        World.Start();
        float y = World.Find("Canvas_title").transform.position.y;
        World.Act("click shopBu", "wait 0.6");

        Assert.Equal(y + 1, World.Find("ShopOverlay").transform.position.y, 2);
        Assert.Equal("shop", Manager.instance.currentScene);
        Assert.Equal(18, Cells("ballsList").Count);
        Assert.Equal(8, Cells("hoopsList").Count);
        Assert.Equal("CHOOSE BALLS", World.Text("shopHeaderText"));
        Assert.Equal("0", World.Text("shopStarsText"));
        // At launch only ball 0 is unlocked and equipped: its child 0 is fully opaque, while ball
        // 1's child 1 shows at 0.4.
        Assert.Equal(1f, Part(Cells("ballsList")[0], 0).GetComponent<Image>().color.a);
        Assert.Equal(0.4f, Part(Cells("ballsList")[1], 1).GetComponent<Image>().color.a);
        Assert.True(Part(Cells("ballsList")[15], 3).activeSelf);
        // The title's play button stays off while the shop is up, and comes back on only after the
        // shop closes.
        Assert.False(World.Get<Button>("playBu").interactable);

        World.Act("click shopBackBu", "wait 0.6");
        Assert.Equal(y - Screen.height, World.Find("ShopOverlay").transform.position.y, 2);
        Assert.Equal("title", Manager.instance.currentScene);
        Assert.False(World.Get<Button>("shopBackBu").interactable);
        Assert.True(World.Get<Button>("playBu").interactable);
    }

    [Fact]
    public void TabsSwapTheBallAndHoopListsAfterAShortLock()
    {
        World.Start();
        // ballsBu is clicked straight after hoopBu, inside the tab-switch lock, so the host
        // refuses the click and prints that it is not clickable.
        World.Act("click shopBu", "wait 0.6", "click hoopBu", "click ballsBu");
        Assert.Contains("(ballsBu is not clickable now)", World.Output);

        // Once 0.3 s have passed, the hoop tab has finished swapping in.
        World.Act("wait 0.3");
        Assert.Equal("CHOOSE HOOP", World.Text("shopHeaderText"));
        Assert.All(Cells("hoopsList"), c => Assert.True(c.activeSelf));
        Assert.All(Cells("ballsList"), c => Assert.False(c.activeSelf));

        World.Act("click ballsBu", "wait 0.5");
        Assert.Equal("CHOOSE BALLS", World.Text("shopHeaderText"));
        Assert.All(Cells("ballsList"), c => Assert.True(c.activeSelf));
        Assert.All(Cells("hoopsList"), c => Assert.False(c.activeSelf));
    }

    [Fact]
    public void ACellShownAgainWhileFadingOutStaysShown()
    {
        World.Start();
        World.Act("click shopBu", "wait 0.6");
        shopBall ball = Cells("ballsList")[0].GetComponent<shopBall>();
        ShopHoop hoop = Cells("hoopsList")[0].GetComponent<ShopHoop>();
        // Each cell is shown again before its 0.2 s hide finishes. A late end of that hide must
        // not turn the cell off.
        ball.Hide(0.2f);
        hoop.Hide(0.2f);
        ball.Show(0.2f);
        hoop.Show(0.2f);
        World.Act("wait 0.5");

        Assert.True(ball.gameObject.activeSelf);
        Assert.True(hoop.gameObject.activeSelf);
    }

    [Fact]
    public void BallsEquipWhenUnlockedAndShowTheirProgressWhenLocked()
    {
        World.Start();
        // Both arrays are padded to 18 entries, one per ball cell. Balls 0 and 2 are unlocked, and
        // "ballBg 3" is the third cell, ball index 2.
        PlayerPrefsX.SetBoolArray("ballsUnlocked", new[] { true, false, true }.Concat(new bool[15]).ToArray());
        PlayerPrefs.SetInt("bestScore", 3);
        PlayerPrefsX.SetIntArray("furthestBall", new[] { 0, 2 }.Concat(new int[16]).ToArray());
        World.Act("click shopBu", "wait 0.6", "click ballBg 3");
        Assert.Equal(2, Manager.instance.currentBalls);
        Assert.Equal(2, PlayerPrefs.GetInt("currentBalls"));
        Assert.Equal(0f, Part(Cells("ballsList")[0], 0).GetComponent<Image>().color.a);
        Assert.Equal(1f, Part(Cells("ballsList")[2], 0).GetComponent<Image>().color.a);

        // Ball 1 is locked, so its cell opens the progress popup instead of equipping it. The
        // locked sound plays.
        World.Act("click ballBg 2", "wait 0.6");
        Assert.Equal("shop_sub_balls", Manager.instance.currentScene);
        Assert.Equal(0f, Title.X("ShopSubOverlay"), 2);
        Assert.Equal("UNLOCK BALL", World.Text("ballSubHeader"));
        Assert.Equal("REACH A BEST SCORE OF 5", World.Text("ballSubDesc"));
        Assert.Equal("3/5", World.Text("ballSubBarText"));
        // A best score of 3 out of the target of 5 gives 3/5 = 0.6 of the bar.
        Assert.Equal(0.6f, World.Find("ballSubBar").transform.localScale.x, 3);
        Assert.False(World.Find("equipBu").activeSelf);
        // Ball 1's furthestBall entry is 2, and the first sequence slot shows sheet sprite 2. The
        // third slot falls back to the first default ball sprite.
        Sprite[] sheet = Resources.LoadAll<Sprite>("ballSheet@4x");
        Assert.Same(sheet[2], World.Get<Image>("ballSubSeq0").sprite);
        Assert.Same(Resources.LoadAll<Sprite>("defaults_balls")[0], World.Get<Image>("ballSubSeq2").sprite);
        Assert.Contains("[sound] locked", World.Output);

        // infoBu 1 opens ball 0's popup even though ball 0 is unlocked. It reads UNLOCKED and
        // offers equipBu.
        World.Act("click ballSubCloseBu", "wait 0.6", "click infoBu 1", "wait 0.6");
        Assert.Equal("UNLOCKED", World.Text("ballSubHeader"));
        // Equipping from the popup sets currentBalls back to 0 and slides the popup off to the
        // shop.
        World.Act("click equipBu", "wait 0.6");
        Assert.Equal(0, Manager.instance.currentBalls);
        Assert.Equal(TitleScene.OFF, Title.X("ShopSubOverlay"), 2);
        Assert.Equal("shop", Manager.instance.currentScene);
    }

    [Fact]
    public void HoopsEquipWhenUnlockedAndLockedOnesAreBoughtWithStars()
    {
        World.Start();
        // Eight hoop entries with hoops 0 and 1 unlocked. "hoopBg 2" is hoop index 1, and the 0.3
        // s wait lets the tab lock pass first.
        PlayerPrefsX.SetBoolArray("hoopsUnlocked", new[] { true, true }.Concat(new bool[6]).ToArray());
        PlayerPrefs.SetInt("stars", 50);
        World.Act("click shopBu", "wait 0.6", "click hoopBu", "wait 0.3", "click hoopBg 2");
        Assert.Equal(1, Manager.instance.currentHoop);
        // Hoop highlights are read from the CanvasRenderer alpha, not from the Image color as
        // balls are.
        Assert.Equal(1f, Part(Cells("hoopsList")[1], 0).GetComponent<CanvasRenderer>().GetAlpha());

        // Hoop 2 is locked, so its cell opens the buy popup, which shows a price of 40.
        World.Act("click hoopBg 3", "wait 0.6");
        Assert.Equal("shop_sub_hoop", Manager.instance.currentScene);
        Assert.Equal(0f, Title.X("ShopSubHoopOverlay"), 2);
        Assert.Equal("40", World.Text("hoopSubPrice"));

        World.Act("click buyBu", "wait 0.6");
        // 50 stars minus the price of 40 leaves 10. The hoop is saved as unlocked, equipped, and
        // the star label is refreshed.
        Assert.Equal(10, PlayerPrefs.GetInt("stars"));
        Assert.True(PlayerPrefsX.GetBoolArray("hoopsUnlocked")[2]);
        Assert.Equal(2, Manager.instance.currentHoop);
        Assert.Equal("10", World.Text("shopStarsText"));
        Assert.Contains("[sound] nextBall", World.Output);
        Assert.Equal(TitleScene.OFF, Title.X("ShopSubHoopOverlay"), 2);
        Assert.Equal("shop", Manager.instance.currentScene);
    }

    // Faults the jobs above rest on.

    [Fact]
    public void EquippingAHoopUnhighlightsEveryOtherHoop()
    {
        World.Start();
        PlayerPrefsX.SetBoolArray("hoopsUnlocked", Enumerable.Repeat(true, 8).ToArray());
        // "hoopBg 8" equips hoop index 7, then "hoopBg 1" equips hoop 0. Hoop 7's highlight must
        // drop to 0 when hoop 0 is equipped.
        World.Act("click shopBu", "wait 0.6", "click hoopBu", "wait 0.3", "click hoopBg 8", "click hoopBg 1");
        Assert.Equal(0, Manager.instance.currentHoop);
        Assert.Equal(0f, Part(Cells("hoopsList")[7], 0).GetComponent<CanvasRenderer>().GetAlpha());
    }

    [Fact]
    public void BuyingWithoutEnoughStarsOnlyFlashesAWarningOncePerSecond()
    {
        World.Start();
        // 10 stars are not enough for the hoop opened by "hoopBg 4" (index 3).
        PlayerPrefs.SetInt("stars", 10);
        World.Act("click shopBu", "wait 0.6", "click hoopBu", "wait 0.3", "click hoopBg 4", "wait 0.6");
        // Output's current length marks where World.Since starts reading, so only what the buy
        // attempts print is counted.
        int mark = World.Output.Length;

        // Two clicks 0.3 s apart: the warning text is at 0.4 alpha, and only the first click plays
        // the locked sound. Splitting on the sound line and skipping the first piece counts its
        // occurrences.
        World.Act("click buyBu", "wait 0.3", "click buyBu");
        Assert.Equal(0.4f, Title.Alpha("notEnoughText"), 3);
        Assert.Single(World.Since(mark).Split("[sound] locked").Skip(1));
        Assert.Equal(10, PlayerPrefs.GetInt("stars"));
        Assert.False(PlayerPrefsX.GetBoolArray("hoopsUnlocked")[3]);
        Assert.Equal(0, Manager.instance.currentHoop);
        Assert.Equal("shop_sub_hoop", Manager.instance.currentScene);

        // After a further second the warning has faded out, so a new click plays the sound again,
        // for two in total.
        World.Act("wait 1");
        Assert.Equal(0f, Title.Alpha("notEnoughText"));
        World.Act("click buyBu");
        Assert.Equal(2, World.Since(mark).Split("[sound] locked").Length - 1);
    }

    [Fact]
    public void NewMarksCountOnlyFlaggedBallsPulseInTheShopAndClearOnClose()
    {
        World.Start();
        // Ball 0 is equipped; ball 3's 2 is not a "new" flag.
        PlayerPrefsX.SetIntArray("ballsNotes", new[] { 1, 1, 0, 2, 1 }.Concat(new int[13]).ToArray());
        // After a lost round the title's note counts the entries equal to 1 (indices 0, 1 and 4),
        // which gives "3".
        Title.LoseRound();
        Assert.Equal("3", World.Text("shopNoteText"));
        Assert.Equal(1f, Title.Alpha("shopNoteText"));

        // 0.3 s into the shop, the unequipped flagged balls 1 and 4 have child 1 scaled above 1.
        // Balls 0 and 3 stay at 1.
        World.Act("click shopBu", "wait 0.3");
        List<GameObject> balls = Cells("ballsList");
        Assert.True(Part(balls[1], 1).transform.localScale.x > 1);
        Assert.True(Part(balls[4], 1).transform.localScale.x > 1);
        Assert.Equal(1f, Part(balls[0], 1).transform.localScale.x);
        Assert.Equal(1f, Part(balls[3], 1).transform.localScale.x);

        // Closing the shop zeroes every note entry and sets the pulse scale back to 1.
        World.Act("wait 0.3", "click shopBackBu", "wait 0.6");
        Assert.All(PlayerPrefsX.GetIntArray("ballsNotes"), n => Assert.Equal(0, n));
        Assert.Equal(1f, Part(balls[1], 1).transform.localScale.x);
    }

    [Fact]
    public void BackKeyClosesTheShopPopupsThenTheShop()
    {
        World.Start();
        // Escape first closes the open ball popup and leaves the shop up.
        World.Act("click shopBu", "wait 0.6", "click ballBg 2", "wait 0.6", "key escape", "wait 0.6");
        Assert.Equal(TitleScene.OFF, Title.X("ShopSubOverlay"), 2);
        Assert.Equal("shop", Manager.instance.currentScene);

        World.Act("click hoopBu", "wait 0.3", "click hoopBg 2", "wait 0.6", "key escape", "wait 0.6");
        Assert.Equal(TitleScene.OFF, Title.X("ShopSubHoopOverlay"), 2);
        Assert.Equal("shop", Manager.instance.currentScene);

        // With no popup open, escape closes the shop and its overlay returns to Screen.height
        // below the title canvas.
        World.Act("key escape", "wait 0.6");
        Assert.Equal("title", Manager.instance.currentScene);
        Assert.Equal(World.Find("Canvas_title").transform.position.y - Screen.height, World.Find("ShopOverlay").transform.position.y, 2);
    }

    // The shop's cells, in the order it made them.
    static List<GameObject> Cells(string list) => (List<GameObject>)typeof(shop)
        .GetField(list, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(World.Get<shop>("ShopOverlay"));

    /// <summary>
    /// Children are numbered in hierarchy order, so a prefab reorder changes what each index means.
    /// </summary>
    static GameObject Part(GameObject cell, int child) => cell.transform.GetChild(child).gameObject;
}
