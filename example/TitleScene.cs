using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// The title scene as the editor's scene file lays it out: the title canvas with its menu, the
/// overlays that wait off screen to the left, the shop with its cell prefabs, the native campaign
/// canvas and the bouncing 3D ball. Positions are canvas units on a 1242-wide reference.
/// </summary>
public static class TitleScene
{
    public const float SCALE = 1125f / 1242f;

    // Where the sliding overlays wait: one slide (1504 canvas units) left of the centre.
    public const float OFF = -1504;

    public static void Build()
    {
        new Scene().build();
    }

    // One build of the scene; its buttons call the scripts of this build.
    sealed class Scene
    {
        CanvasScript cs;
        GameObject canvasGo;

        public void build()
        {
            // The levels button's glint script starts before CanvasScript: CanvasScript.Start sets
            // the glint going, and a later ButtonEffects.Start would stop it after one sweep.
            GameObject levels = levelsButton();
            // The title canvas comes next, so its CanvasScript starts before the other scripts.
            canvasGo = B.Canvas("Canvas_title", SCALE);
            cs = canvasGo.AddComponent<CanvasScript>();
            cs.uActiveColor = Color.white;
            cs.uInActiveColor = new Color(1, 1, 1, 0.4f);

            cs.mainBg = B.Image("mainBg", canvasGo);
            menu(levels);
            bottomRow();
            cs.debug = B.Text("debugText", canvasGo, "DEBUG", 0, -1250);
            // The debug panel's haptic choices (the configs Floor, Ball and Encourage read).
            for (int i = 0; i < 4; i++)
            {
                int config = i;
                B.Button("haptic" + i + "Bu", cs.debug, () => cs.ChangeHaptic(config), 200 * i - 300, -70);
            }
            cs.underlay = B.Image("underlay", canvasGo);
            cs.sceneChangerOverlay = B.Image("sceneChangerOverlay", canvasGo);
            B.Flashing(cs.sceneChangerOverlay, 1);

            settingsOverlay();
            gdprOverlay();
            noInternetOverlay();
            quitOverlay();
            rateOverlay();
            levelsOverlay();
            shopPanel();
            cs.sceneChangerOverlayTop = B.Image("sceneChangerOverlayTop", canvasGo);

            // The native campaign canvas comes after the title canvas: its Start lays the title out
            // again from the positions CanvasScript.Start stored.
            GameObject native = B.Canvas("Canvas_title_Native", SCALE);
            NativeCampaignManager ncm = native.AddComponent<NativeCampaignManager>();
            ncm.canvas = canvasGo;
            ncm.nativeCampaign = B.Image("nativeCampaign", native, 0, -900);
            ncm.nativeCampaign.SetActive(false);

            GameObject ball = B.Obj("ball_3d", null, 0, -2);
            ball.AddComponent<Rigidbody>();
            ball.AddComponent<ball_3d>();
        }

        // The top half: settings, stars, last and best score, logo, no ads, play and levels. The
        // score texts hold the editor's placeholder until the scripts write them.
        void menu(GameObject levels)
        {
            cs.settingsBu = B.Button("settingsBu", canvasGo, () => cs.settingsTap(), 480, 1180);

            cs.starCont = B.UI("starCont", canvasGo, -450, 1180);
            cs.starIcon = B.Image("starIcon", cs.starCont);
            cs.stars = B.Text("starsText", cs.starCont, "888", 70, 0);

            cs.lastCont = B.UI("lastCont", canvasGo, 0, 1180);
            cs.lastLabel = B.Text("lastLabel", cs.lastCont, "LAST", 0, 40);
            cs.last = B.Text("lastText", cs.lastCont, "888", 0, -20);

            cs.noAds = B.Button("noAdsBu", canvasGo, () => cs.NoAdsPressed(), -480, 1000);
            B.Text("noAdsText0", cs.noAds, "NO");
            B.Text("noAdsText1", cs.noAds, "ADS");
            B.Text("noAdsText2", cs.noAds, "$");

            cs.logo = B.Image("logo", canvasGo, 0, 750);
            B.Button("logoBu", cs.logo, () => cs.HiddenDebugMode());

            // The best score block; the new-best label beside it is kept 80 below it.
            GameObject bestCont = B.UI("bestCont", canvasGo, 0, 400);
            cs.bestCont = bestCont;
            cs.bestScore = B.UI("bestScore", bestCont);
            B.Text("bestLabel", cs.bestScore, "BEST", 0, 40);
            GameObject bestText = B.Text("bestScoreText", cs.bestScore, "888", 0, -20);
            B.Flashing(bestText, 0);
            GameObject trophy = B.Image("trophy", bestCont, -150, 0);
            B.Flashing(trophy, 1);
            cs.newBest = B.Text("newBestText", canvasGo, "NEW BEST!", 0, 320);
            B.Flashing(cs.newBest, 0);
            cs.newBest.SetActive(false);
            BestScoreManager best = bestCont.AddComponent<BestScoreManager>();
            best.bestText_go = bestText;
            best.trophy_go = trophy;
            best.newBestText_go = cs.newBest;

            // Play sits in one of two holders, with or without the native campaign on screen.
            GameObject playNoNative = B.UI("playHolderNoNative", canvasGo, 0, -200);
            GameObject playNative = B.UI("playHolderNative", canvasGo, 0, -110);
            cs.playBu = B.Button("playBu", playNoNative, () => cs.animateCanvas_playBuTap());
            playBu play = cs.playBu.AddComponent<playBu>();
            play.noNativePosition = Vector3.zero;
            play.nativePosition = Vector3.zero;
            serialized("mPlayBtnHolderNoNative", playNoNative);
            serialized("mPlayBtnHolderNative", playNative);

            levels.transform.SetParent(canvasGo.transform, false);
            cs.levelBu = levels;
            cs.levelsButtton = levels;

            cs.levelParticles = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                cs.levelParticles[i] = B.UI("levelParticles" + i, canvasGo, i == 0 ? -300 : 300, -600);
                cs.levelParticles[i].AddComponent<UIParticleSystem>();
            }
        }

        // The levels button: child 0 is the face with the glint, holding the top image and label.
        GameObject levelsButton()
        {
            GameObject go = B.Button("levelsBu", null, () => cs.levelsTap(), 0, -600);
            GameObject under = B.Image("levelsBuUnder", go);
            B.Image("levelsBuTop", under);
            B.Text("levelsBuText", under, "LEVELS");
            ButtonEffects effects = under.AddComponent<ButtonEffects>();
            effects.glint = B.Image("levelsGlint", under, -550, 0);
            return go;
        }

        // The bottom row: shop (with its new-ball badge), leaderboard, share and more apps.
        void bottomRow()
        {
            GameObject noNative = B.UI("buttonPanelNoNative", canvasGo, 0, -1100);
            GameObject native = B.UI("buttonPanelNative", canvasGo, 0, -1010);
            serialized("mButtonPanelHolderNoNative", noNative);
            serialized("mButtonPanelHolderNative", native);

            cs.lower = B.UI("lower", noNative);
            cs.buttonsBg = B.Image("buttonsBg", cs.lower);
            cs.shopBu = B.Button("shopBu", cs.lower, () => cs.shopTap(), -360, 0);
            cs.leaderBu = B.Button("leaderBu", cs.lower, () => cs.leaderTap(), -120, 0);
            cs.shareBu = B.Button("shareBu", cs.lower, () => cs.instaTap(), 120, 0);
            cs.moreBu = B.Button("moreBu", cs.lower, () => cs.moreTap(), 360, 0);

            cs.shop_note = B.UI("shopNote", cs.shopBu, 60, 60);
            B.Image("shopNoteBg", cs.shop_note);
            B.Text("shopNoteText", cs.shop_note, "0");
            cs.shop_note.AddComponent<Notification>();
        }

        void settingsOverlay()
        {
            GameObject go = B.UI("settingsOverlay", canvasGo, OFF, 0);
            cs.settingsOverlay = go;
            settings s = go.AddComponent<settings>();
            B.Image("settingsPanel", go);
            B.Text("settingsHeader", go, "SETTINGS", 0, 400);
            GameObject close = B.Button("settingsCloseBu", go, () => { s.Close(); cs.settingsClose(); },
                400, 400);
            GameObject sfx = toggle("sfxToggle", go, "sfx", 150);
            GameObject vibe = toggle("vibeToggle", go, "vibe", 0);
            GameObject privacy = B.Button("privacyBu", go, () => cs.OpenPrivacySettings(), 0, -150);
            GameObject restore = B.Button("restoreBu", go, () => s.RestoreTap(), 0, -300);
            s.buttons = offButtons(close, sfx, vibe, privacy, restore);
        }

        // A switch whose face slides right when turned off.
        GameObject toggle(string name, GameObject parent, string type, float y)
        {
            GameObject go = B.Button(name, parent, null, 100, y);
            toggle_switch t = go.AddComponent<toggle_switch>();
            t.toggleType = type;
            t.buBg = B.Image(name + "Bg", go);
            t.face = B.Image(name + "Face", go, -50, 0);
            t.canvas = canvasGo.GetComponent<Canvas>();
            t.onColor = new Color(0.3f, 0.8f, 0.3f, 1);
            t.offColor = new Color(0.6f, 0.6f, 0.6f, 1);
            go.GetComponent<Button>().onClick.AddListener(t.slideFace);
            return go;
        }

        void gdprOverlay()
        {
            GameObject go = B.UI("gdprOverlay", canvasGo, OFF, 0);
            cs.GDPROverlay_go = go;
            GDPROverlay g = go.AddComponent<GDPROverlay>();
            B.Image("gdprPanel", go);

            GameObject sw = B.Button("gdprToggle", go, null, 100, 200);
            toggle_switch_gdpr t = sw.AddComponent<toggle_switch_gdpr>();
            t.buBg = B.Image("gdprToggleBg", sw);
            t.face = B.Image("gdprToggleFace", sw, -100, 0);
            t.faceTxt = B.Text("gdprToggleText", t.face, "YES");
            t.canvas = canvasGo.GetComponent<Canvas>();
            t.onColor = new Color(0.3f, 0.8f, 0.3f, 1);
            t.offColor = new Color(0.6f, 0.6f, 0.6f, 1);
            sw.GetComponent<Button>().onClick.AddListener(t.slideFace);

            GameObject terms = B.Button("termsBu", go, () => cs.OpenTerms("GDPRPopup"), 0, 50);
            GameObject privacy = B.Button("gdprPrivacyBu", go, () => cs.OpenPrivacy("GDPRPopup"), 0, -100);
            GameObject forget = B.Button("forgetBu", go, () => cs.OpenForgetUs(), 0, -250);
            GameObject close = B.Button("gdprCloseBu", go, () => cs.ClosePrivacySettings(), 400, 400);
            g.buttons = offButtons(sw, terms, privacy, forget, close);
        }

        void noInternetOverlay()
        {
            GameObject go = B.UI("noInternetOverlay", canvasGo, OFF, 0);
            cs.NoAdsOverlay = go;
            NoAdsOverlay n = go.AddComponent<NoAdsOverlay>();
            // Its Awake looks up a GameLogic on this object; the title has none.
            n.gameLogic = canvasGo;
            n.panel = B.Image("noInternetPanel", go);
            n.panel_under = B.Image("noInternetPanelUnder", go);
            n.header = B.Text("noInternetHeader", go, "NO INTERNET CONNECTION", 0, 200);
            n.ok = B.Button("noInternetOkBu", go, () => cs.noAdsClose(), 0, -200);
        }

        void quitOverlay()
        {
            GameObject go = B.UI("quitOverlay", canvasGo, OFF, 0);
            cs.quit = go;
            QuitOverlay_title q = go.AddComponent<QuitOverlay_title>();
            B.Image("quitPanel", go);
            B.Text("quitHeader", go, "QUIT?", 0, 200);
            q.buttons = offButtons(
                B.Button("quitYesBu", go, () => cs.quitApplciation(), -200, -200),
                B.Button("quitNoBu", go, () => cs.quitClose(), 200, -200));
        }

        void rateOverlay()
        {
            GameObject go = B.UI("rateOverlay", canvasGo, OFF, 0);
            cs.rate = go;
            RateOverlay_title r = go.AddComponent<RateOverlay_title>();
            r.canvas = canvasGo;
            r.panel = B.Image("ratePanel", go);
            r.panel_under = B.Image("ratePanelUnder", go);
            r.header = B.Text("rateHeader", go, "ENJOYING THE GAME?", 0, 200);
            r.yes = B.Button("rateYesBu", go, () => cs.rateYes(), -200, -200);
            r.no = B.Button("rateNoBu", go, () => cs.rateNo(), 200, -200);
            offButtons(r.yes, r.no);
            B.Button("rateCloseBu", go, () => cs.rateClose(), 400, 400);
        }

        void levelsOverlay()
        {
            GameObject go = B.UI("levelsOverlay", canvasGo, OFF, 0);
            cs.levelOverlay = go;
            LevelsSelectOverlay l = go.AddComponent<LevelsSelectOverlay>();
            B.Image("levelsPanel", go);
            B.Text("levelsHeader", go, "LEVELS", 0, 1100);
            GameObject close = B.Button("levelsCloseBu", go, () => { cs.levelsClose(); l.Close(false); }, 400, 1100);
            l.buttons = offButtons(close);
        }

        // The shop panel (its Start moves it a screen down), its popups and its cell prefabs.
        void shopPanel()
        {
            GameObject go = B.UI("ShopOverlay", canvasGo);
            cs.shopOverlay = go;
            shop s = go.AddComponent<shop>();
            s.buAcColor_0 = new Color(1f, 0.55f, 0.1f, 1);
            s.buAcColor_1 = Color.white;
            s.buInacColor_0 = new Color(0.3f, 0.3f, 0.3f, 1);
            s.buInacColor_1 = new Color(0.7f, 0.7f, 0.7f, 1);
            B.Image("shopBg", go);

            s.scrollView = scroll("ballsScroll", go);
            s.scrollBar = B.Image("ballsScrollBar", go, 580, -300);
            s.scrollView_hoops = scroll("hoopsScroll", go);
            s.scrollBar_hoops = B.Image("hoopsScrollBar", go, 580, -300);
            // BallButton takes its cell's parent's parent for the shop, so the ball cells go
            // straight under the shop panel; the hoop cells go in their list's content.
            s.ballsCont = go;
            s.hoopsCont = B.UI("hoopsContent", s.scrollView_hoops);

            s.header = B.UI("shopHeader", go, 0, 1150);
            B.Text("shopHeaderText", s.header, "CHOOSE BALLS");
            s.starCont = B.UI("shopStarCont", go, 420, 1150);
            B.Image("shopStarIcon", s.starCont);
            s.stars = B.Text("shopStarsText", s.starCont, "888", 70, 0);
            s.back_bu = B.Button("shopBackBu", go, () => { s.backTap(); cs.shopClose(); }, -480, 1150);
            s.balls_bu = B.Button("ballsBu", go, null, -250, 950);
            B.Text("ballsBuText", s.balls_bu, "BALLS");
            s.hoop_bu = B.Button("hoopBu", go, null, 250, 950);
            B.Text("hoopBuText", s.hoop_bu, "HOOPS");
            Button ballsButton = s.balls_bu.GetComponent<Button>();
            Button hoopButton = s.hoop_bu.GetComponent<Button>();
            ballsButton.onClick.AddListener(() => s.ButtonTap(ballsButton));
            hoopButton.onClick.AddListener(() => s.ButtonTap(hoopButton));
            s.sceneChangerOverlayTop = B.Image("shopOverlayTop", go);

            s.ballPrefab = ballPrefab();
            s.hoopPrefab = hoopPrefab("shopHoopCell");
            s.hoopPrefab_r = hoopPrefab("shopHoopCell_r");

            s.shopSub = ballPopup(go);
            s.shopSub_hoop = hoopPopup(go);
        }

        GameObject scroll(string name, GameObject parent)
        {
            GameObject go = B.Image(name, parent, 0, -300);
            go.AddComponent<ScrollRect>().vertical = true;
            return go;
        }

        // The ball popup: unlock progress, the fire sequence and the equip button.
        GameObject ballPopup(GameObject shopGo)
        {
            GameObject go = B.UI("ShopSubOverlay", canvasGo, OFF, 0);
            shopSub sub = go.AddComponent<shopSub>();
            sub.shop_go = shopGo;
            sub.panel = B.Image("ballSubPanel", go);
            sub.panel_under = B.Image("ballSubPanelUnder", go);
            sub.panel_lrg = B.Image("ballSubPanelLarge", go);
            sub.panel_under_lrg = B.Image("ballSubPanelUnderLarge", go);
            sub.header = B.Text("ballSubHeader", go, "UNLOCK BALL", 0, 450);
            sub.ballImg = B.Image("ballSubBall", go, 0, 250);
            sub.desc = B.Text("ballSubDesc", go, "", 0, 50);
            sub.graph = B.UI("ballSubGraph", go, 0, -50);
            sub.bar = B.Image("ballSubBar", sub.graph);
            sub.barText = B.Text("ballSubBarText", sub.graph, "0/0");
            sub.ballSeq = B.UI("ballSubSequence", go, 0, -200);
            for (int i = 0; i < 8; i++)
            {
                B.Image("ballSubSeq" + i, sub.ballSeq, -350 + 100 * i, 0);
            }
            sub.xBu = B.Button("ballSubCloseBu", go, () => sub.xTap(), 400, 450);
            sub.equip = B.Button("equipBu", go, () => sub.EquipTap(), 0, -400);
            return go;
        }

        // The hoop popup: price and the buy button, with a warning when stars are short.
        GameObject hoopPopup(GameObject shopGo)
        {
            GameObject go = B.UI("ShopSubHoopOverlay", canvasGo, OFF, 0);
            ShopSub_hoop sub = go.AddComponent<ShopSub_hoop>();
            sub.shop_go = shopGo;
            sub.panel = B.Image("hoopSubPanel", go);
            sub.panel_under = B.Image("hoopSubPanelUnder", go);
            sub.panel_lrg = B.Image("hoopSubPanelLarge", go);
            sub.panel_under_lrg = B.Image("hoopSubPanelUnderLarge", go);
            sub.header = B.Text("hoopSubHeader", go, "UNLOCK HOOP", 0, 450);
            sub.hoopImg = B.Image("hoopSubHoop", go, 0, 200);
            B.Flashing(sub.hoopImg, 1);
            sub.desc = B.Text("hoopSubPrice", go, "0", 0, 0);
            sub.notEnough = B.Text("notEnoughText", go, "NOT ENOUGH STARS", 0, -100);
            sub.graph = B.UI("hoopSubGraph", go, 0, -50);
            sub.bar = B.Image("hoopSubBar", sub.graph);
            sub.barText = B.Text("hoopSubBarText", sub.graph, "");
            sub.xBu = B.Button("hoopSubCloseBu", go, () => sub.xTap(), 400, 450);
            sub.equip = B.Button("buyBu", go, () => sub.BuyTap(), 0, -300);
            return go;
        }

        // Ball cell: 0 background button, 1 ball image, 2 info button, 3 "new" label (inactive).
        // The cell wires its own buttons in Start.
        GameObject ballPrefab()
        {
            GameObject go = Engine.Prefab("shopBallCell");
            go.AddComponent<RectTransform>();
            // The background shows only behind the equipped ball.
            GameObject bg = B.Button("ballBg", go);
            bg.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            bg.AddComponent<BallButton>();
            B.Image("ballImage", go);
            B.Button("infoBu", go, null, 110, -110);
            GameObject isNew = B.Text("ballNewText", go, "NEW", 0, 130);
            B.Flashing(isNew, 0);
            isNew.SetActive(false);
            go.AddComponent<shopBall>();
            return go;
        }

        // Hoop cell: 0 highlight button, 1 star icon, 2 price, 3 hoop image, 4 "new" label.
        GameObject hoopPrefab(string name)
        {
            GameObject go = Engine.Prefab(name);
            go.AddComponent<RectTransform>();
            B.Button("hoopBg", go);
            B.Text("hoopStarIcon", go, "*", -60, -200);
            B.Text("hoopPrice", go, "0", 20, -200);
            GameObject img = B.Image("hoopImage", go);
            img.AddComponent<Button>();
            B.Flashing(img, 1);
            GameObject isNew = B.Text("hoopNewText", go, "NEW", 0, 200);
            B.Flashing(isNew, 0);
            isNew.SetActive(false);
            ShopHoop cell = go.AddComponent<ShopHoop>();
            cell.bgColor = new Color(1, 1, 1, 0);
            cell.bgColor_sel = Color.white;
            return go;
        }

        // Overlay buttons wait untappable until their overlay slides in.
        GameObject[] offButtons(params GameObject[] buttons)
        {
            foreach (GameObject b in buttons)
            {
                b.GetComponent<Button>().interactable = false;
            }
            return buttons;
        }

        // CanvasScript's holders are private inspector fields.
        void serialized(string field, GameObject go)
        {
            typeof(CanvasScript).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(cs, go.GetComponent<RectTransform>());
        }
    }
}
