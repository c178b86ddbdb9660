/*
 * Builds the Main scene entirely in code. BuildMain creates the object holding CharaDB and
 * GameManager and the UIManager object, and links each manager to the other's object. It then runs
 * the builders for the stage, the prefabs, the merchant, the menu and battle panels, the upgrade
 * panel and the debug panel, in that order, all on one shared Canvas. Each builder creates
 * objects, wires button clicks to handler methods of GameManager, UIManager, CharaDB or the
 * merchant, and hands the new objects to those components directly or through Set. Objects the
 * battle clones become prefabs through Prefab, and screen parts that wait for an unlock or a menu
 * start inactive.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The "Main" scene: the GameManager with CharaDB, the UIManager and their panels, the
    /// summoner, stage, merchant, heroes, skill buttons and the prefabs the battle clones.
    /// </summary>
    static void BuildMain()
    {
        // The GameManager's object comes first, so its Start runs before the others read its
        // charaDB.
        var gmObj = Obj("GameManager", null, "GameManager");
        // CharaDB goes onto the GameManager's own object ahead of GameManager, and
        // BuildUpgradePanel later wires the purchase buttons straight to this instance.
        var charaDB = gmObj.AddComponent<CharaDB>();
        var gm = gmObj.AddComponent<GameManager>();
        // Each manager is given the other's GameObject before any builder runs.
        var ui = Obj<UIManager>("UIManager");
        ui.gmObject = gmObj;
        gm.uiObject = ui.gameObject;
        // The Canvas is a root object, and every button and panel below hangs from its transform.
        var canvas = Obj("Canvas").transform;

        BuildStage(gm, gmObj, canvas);
        BuildPrefabs(gm);
        // BuildMerchant runs before BuildMainUI and BuildDebugPanel because both of them wire
        // buttons to the merchant instance it returns.
        var merchant = BuildMerchant(gm);
        BuildMainUI(ui, gm, merchant, canvas);
        BuildUpgradePanel(ui, charaDB, canvas);
        BuildDebugPanel(gm, merchant, canvas);

        // What is left: plain texts, images, masks and sprites named after their fields.
        Fill(gm, canvas);
        Fill(ui, canvas);
    }

    // The summoner, the stage, the clouds, the heroes and the skill buttons.
    static void BuildStage(GameManager gm, GameObject gmObj, Transform canvas)
    {
        var summoner = Obj("Summoner");
        summoner.AddComponent<Animator>();
        summoner.AddComponent<SpriteRenderer>();
        gm.summonerObject = summoner;
        // The summoner's canvas is created as its child, so it moves with the summoner.
        Set(gm, "summonerCanvas", Obj("summonerCanvas", summoner.transform));
        gm.magicCircle = Obj<SpriteRenderer>("magicCircle").gameObject;
        // The final boss's circle.
        Obj<SpriteRenderer>("BossCircle", null, "Circle");

        Set(gm, "stageSkyObj", Obj<SpriteRenderer>("stageSkyObj").gameObject);
        var star = Obj<SpriteRenderer>("stageStarObj");
        star.color = new Color(1f, 1f, 1f, 0f); // stars show at night only
        Set(gm, "stageStarObj", star.gameObject);
        Set(gm, "stageMainObj", Obj<SpriteRenderer>("stageMainObj").gameObject);
        Set(gm, "initialCloudFar", Obj<SpriteRenderer>("initialCloudFar", null, "Cloud").gameObject);
        Set(gm, "initialCloudNear", Obj<SpriteRenderer>("initialCloudNear", null, "Cloud").gameObject);
        Set(gm, "bgmManager", Obj<AudioSource>("BGM").gameObject);
        Set(gm, "adfuriRewardObj", Obj<AdfurikunMovieRewardUtility>("AdfurikunReward").gameObject);
        Set(gm, "adfuriInterObj", Obj<AdfurikunMovieInterstitialUtility>("AdfurikunInterstitial").gameObject);

        // Heroes stay inactive until GameManager.HeroSetting unlocks them; their behaviours exist
        // while locked because the crit upgrade reaches them.
        string[] heroNames = { null, "Healer", "Knight", "Warrior", "Hunter", "Wizard", "Assasin" };
        var heroes = new GameObject[7];
        for (int i = 1; i <= 6; i++)
        {
            heroes[i] = Obj(heroNames[i], null, "Heroes");
            heroes[i].AddComponent<SpriteRenderer>();
            heroes[i].AddComponent<Animator>();
            // Hero 1, the Healer, gets HealerBehavior and heroes 3 to 6 get HeroBehavior. Hero 2,
            // the Knight, gets neither and has only its renderer and Animator. Each behaviour
            // added is given gmObj.
            if (i == 1)
            {
                Set(heroes[i].AddComponent<HealerBehavior>(), "gmObj", gmObj);
            }
            else if (i >= 3)
            {
                Set(heroes[i].AddComponent<HeroBehavior>(), "gmObj", gmObj);
            }
            heroes[i].SetActive(false);
        }
        Set(gm, "heroObj", heroes);

        // Skill buttons, named as SkillController expects, stay inactive until
        // GameManager.SkillSetting unlocks them. A click runs the gauges, then the skill.
        string[] skillNames = { null, "ATK Boost", "Speed Spell", "Gold Rush", "Critical Boost", "Monster Parade", "Hero Boost" };
        // This array lines up with skillNames by index. Skill 1 calls SummonerSkill1ATKBoost
        // directly, and skills 2 to 6 call their ...Start methods.
        UnityAction[] skillStarts = { null, gm.SummonerSkill1ATKBoost, gm.SummonerSkill2SpeedSpellStart, gm.SummonerSkill3GoldRushStart,
            gm.SummonerSkill4CriticalBoostStart, gm.SummonerSkill5MonsterParadeStart, gm.SummonerSkill6HeroBoostStart };
        var skills = new GameObject[7];
        for (int i = 1; i <= 6; i++)
        {
            // controller is declared before the button so the click lambda can capture it, and it
            // is assigned two lines down, before any click can happen. Because both locals are
            // declared inside the loop, each button captures its own controller and its own start
            // action.
            SkillController controller = null;
            UnityAction start = skillStarts[i];
            skills[i] = Btn(skillNames[i], canvas, () => { controller.ButtonPushed(); start(); }).gameObject;
            controller = skills[i].AddComponent<SkillController>();
            // The cover lies over the button until the skill is ready; the gauges take no taps.
            Set(controller, "buttonCover", Mask(skills[i].GetComponent<Image>()));
            foreach (var gauge in new[] { "pushedImage", "coolDownMask", "durationMask", "blinkMask" })
            {
                // Each gauge is an Image child of the button and is passed to Set on the
                // controller under its own name.
                var image = Obj<Image>(gauge, skills[i].transform);
                image.raycastTarget = false;
                Set(controller, gauge, image);
            }
            skills[i].SetActive(false);
        }
        // skills[0], like heroes[0], stays null.
        Set(gm, "skillObj", skills);

        // Held, the circle summons a monster each cast time.
        Hold("SummonCircle", canvas, gm.SummonType2ON, gm.SummonType2OFF);
    }

    // Every prefab the battle clones.
    static void BuildPrefabs(GameManager gm)
    {
        // Monster types 1 to 6 act through their species timers only, so their MonsterStatus is
        // disabled; 7 to 13 use MonsterStatus's own timed attack.
        var monsters = new GameObject[14];
        // Index 0 stays null, so monster numbers 1 to 13 match the indexes.
        for (int i = 1; i <= 13; i++)
        {
            var go = Obj("Monster" + i, null, "Monster");
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Animator>();
            go.AddComponent<MonsterStatus>().enabled = i > 6;
            // Monsters 9 to 13 fall through this switch with no species behaviour, so their only
            // script is the enabled MonsterStatus.
            switch (i)
            {
                case 1: go.AddComponent<GoblinBehavior>(); break;
                case 2: go.AddComponent<FungusBehavior>(); break;
                case 3: go.AddComponent<OrcBehavior>(); break;
                case 4: go.AddComponent<SuccubusBehavior>(); break;
                case 5: go.AddComponent<TrollBehavior>(); break;
                case 6: go.AddComponent<LichBehavior>(); break;
                case 7: go.AddComponent<HarpyBehavior>(); break;
                case 8: go.AddComponent<LizardmanBehavior>(); break;
            }
            // The array keeps what Prefab returns, not go.
            monsters[i] = Prefab(go);
        }
        Set(gm, "characterPrefabs", monsters);

        // The enemy's canvas (child 0) holds its HP bar (child 0) holding the fill (child 0).
        var enemy = Obj("Enemy", null, "Enemy");
        enemy.AddComponent<EnemyBehavior>();
        enemy.AddComponent<SpriteRenderer>();
        // Each object here is the first child made under its parent, which keeps the child-0 path
        // in the comment above true. Creating another child earlier under any of them would shift
        // that index.
        var hpBarBack = Obj<Image>("hpBarBack", Obj("enemyCanvas", enemy.transform).transform);
        // The back of the bar carries a CanvasGroup as well as its Image, and hpBar inside it is a
        // plain Image.
        hpBarBack.gameObject.AddComponent<CanvasGroup>();
        Obj<Image>("hpBar", hpBarBack.transform);
        Set(gm, "enemyPrefab", Prefab(enemy));

        // Both smoke prefabs are a Smoke with a SpriteRenderer and differ here only by name.
        var smokeS = Obj<Smoke>("smokeS");
        smokeS.gameObject.AddComponent<SpriteRenderer>();
        gm.smokeSPrefab = Prefab(smokeS.gameObject);
        var smokeM = Obj<Smoke>("smokeM");
        smokeM.gameObject.AddComponent<SpriteRenderer>();
        gm.smokeMPrefab = Prefab(smokeM.gameObject);

        var cloudsFar = new GameObject[3];
        var cloudsNear = new GameObject[3];
        var eggs = new GameObject[3];
        var golems = new GameObject[3];
        // Each of the three passes makes one far cloud with CloudScript, one near cloud with
        // CloudScriptNear, and two script-less sprites: an egg and a golem.
        for (int i = 0; i < 3; i++)
        {
            cloudsFar[i] = Obj<SpriteRenderer>("cloudFar" + i, null, "Cloud").gameObject;
            cloudsFar[i].AddComponent<CloudScript>();
            Prefab(cloudsFar[i]);
            cloudsNear[i] = Obj<SpriteRenderer>("cloudNear" + i, null, "Cloud").gameObject;
            cloudsNear[i].AddComponent<CloudScriptNear>();
            Prefab(cloudsNear[i]);
            eggs[i] = Prefab(Obj<SpriteRenderer>("evilEgg" + i, null, "Followers").gameObject);
            golems[i] = Prefab(Obj<SpriteRenderer>("golem" + i, null, "Followers").gameObject);
        }
        Set(gm, "cloudPrefabsFar", cloudsFar);
        Set(gm, "cloudPrefabsNear", cloudsNear);
        Set(gm, "evilEggMons", eggs);
        Set(gm, "golemMons", golems);

        gm.damageTextObj = FloatingTextPrefab("damageTextObj", "");
        gm.critDamageText = FloatingTextPrefab("critDamageText", "");
        // poisonTextObj and damageTextObjPoison both start with "Poison", while
        // damageTextObjPoisonValue starts blank. CharaDBTests finds a clone of that last one
        // showing 10.
        gm.poisonTextObj = FloatingTextPrefab("poisonTextObj", "Poison");
        gm.goldTextObj = FloatingTextPrefab("goldTextObj", "");
        gm.gemTextObj = FloatingTextPrefab("gemTextObj", "");
        gm.healHPTextObj = FloatingTextPrefab("healHPTextObj", "");
        gm.healMPTextObj = FloatingTextPrefab("healMPTextObj", "");
        gm.damageTextObjPoison = FloatingTextPrefab("damageTextObjPoison", "Poison");
        gm.damageTextObjPoisonValue = FloatingTextPrefab("damageTextObjPoisonValue", "");
        gm.damageTextObjBlind = FloatingTextPrefab("damageTextObjBlind", "Blind");
        gm.damageTextObjCharm = FloatingTextPrefab("damageTextObjCharm", "Charm");
        gm.damageTextObjStun = FloatingTextPrefab("damageTextObjStun", "Stun");
        gm.damageTextObjCurse = FloatingTextPrefab("damageTextObjCurse", "Curse");
        gm.autoSummonTextObj = FloatingTextPrefab("autoSummonTextObj", "Auto Summon");

        var finalBoss = Obj<FinalBossBehavior>("FinalBoss");
        finalBoss.gameObject.AddComponent<SpriteRenderer>();
        finalBoss.gameObject.AddComponent<Animator>();
        Set(gm, "finalBossPrefab", Prefab(finalBoss.gameObject));
        // The shadow is what CharaDBTests looks for as "Shadow(Clone)" when the stage 27 boss
        // arrives.
        var shadow = Obj<ShadowBehavior>("Shadow");
        shadow.gameObject.AddComponent<SpriteRenderer>();
        shadow.gameObject.AddComponent<Animator>();
        gm.shadowPrefab = Prefab(shadow.gameObject);

        // Spell effects; the water one is the heal effect and removes itself.
        Set(gm, "fireObject", Prefab(Obj("fireObject")));
        // Only the water effect carries Smoke; fire, wind and earth are empty objects.
        Set(gm, "waterObject", Prefab(Obj<Smoke>("waterObject").gameObject));
        Set(gm, "windObject", Prefab(Obj("windObject")));
        Set(gm, "earthObject", Prefab(Obj("earthObject")));
    }

    // A popup text prefab; status-effect popups carry their text.
    static GameObject FloatingTextPrefab(string name, string text)
    {
        // The popup object gets a FloatingText, a Text holding the given string and a CanvasGroup,
        // in that order, and is then turned into a prefab. The empty string is passed for popups
        // whose text is not fixed here.
        var go = Obj(name);
        go.AddComponent<FloatingText>();
        go.AddComponent<Text>().text = text;
        go.AddComponent<CanvasGroup>();
        return Prefab(go);
    }

    // The merchant with its canvas, balloon and present button (shown while it stays).
    static MechantBehavior BuildMerchant(GameManager gm)
    {
        var merchant = Obj<MechantBehavior>("Merchant");
        merchant.gameObject.AddComponent<Animator>();
        merchant.gameObject.AddComponent<SpriteRenderer>();
        var merchantCanvas = Obj("merchantCanvas", merchant.transform);
        Set(merchant, "canvasObj", merchantCanvas);
        Set(merchant, "balloon", Obj<Image>("balloon", merchantCanvas.transform));
        // The present button is named after the handler it calls. It starts hidden and is handed
        // to the merchant as presentButton.
        var present = Btn("PresentButtonPushed", merchantCanvas.transform, merchant.PresentButtonPushed).gameObject;
        present.SetActive(false);
        Set(merchant, "presentButton", present);
        // The merchant is returned so that BuildMain can pass this same instance to the panels
        // whose buttons call it.
        Set(gm, "merchantObject", merchant.gameObject);
        return merchant;
    }

    // The menu panels and the panels that open over the battle.
    static void BuildMainUI(UIManager ui, GameManager gm, MechantBehavior merchant, Transform canvas)
    {
        // Three main buttons are kept on UIManager fields; the settings and shop buttons are only
        // wired to their handlers.
        ui.magicButton = Btn("MainButtonMagic", canvas, ui.MainButtonMagic);
        ui.summonButton = Btn("MainButtonSummon", canvas, ui.MainButtonSummon);
        ui.upgradeButton = Btn("CheckUpgradePanel", canvas, ui.CheckUpgradePanel);
        Btn("SettingsButton", canvas, ui.SettingsButton);
        Btn("DisplayShopPanel", canvas, ui.DisplayShopPanel);
        // The boss button starts hidden. CharaDBTests taps it after resuming at a saved wave 10.
        var bossButton = Btn("BossEnterButton", canvas, ui.BossEnterButton).gameObject;
        bossButton.SetActive(false);
        Set(ui, "bossButton", bossButton);

        ui.magicPanel = Obj("magicPanel", canvas);
        Fill(ui, ui.magicPanel.transform, "magicCircleBack", "magicCircleFront", "magicCircleEffect1",
            "spellBookFire", "spellBookWater", "spellBookWind", "spellBookEarth", "currentSpellBookImage");

        ui.summonPanel = Obj("summonPanel", canvas);
        Fill(ui, ui.summonPanel.transform, "summonCircleBack", "summonCircleFront", "summonCircleEffect",
            "currentGrimoireImage", "requiredMPImage");
        // Index 0 is null so that the names line up with grimoire numbers 1 to 6.
        string[] grimoires = { null, "grimoire1g", "grimoire2f", "grimoire3o", "grimoire4s", "grimoire5t", "grimoire6l" };
        for (int i = 1; i <= 6; i++)
        {
            // value copies i so each lambda keeps its own number. If i itself were captured, every
            // button would call SetGrimoire(7), the loop's final value.
            int value = i;
            Set(ui, grimoires[i], Btn("SetGrimoire" + value, ui.summonPanel.transform, () => ui.SetGrimoire(value)));
        }

        // The game over panel holds the continue panel (at a final boss) or the restart panel; while
        // shown it covers the screen. So does the fade (UIManager's guard) while it is enabled.
        var gameover = Panel("gameoverPanel", canvas);
        Host.Cover(gameover.gameObject);
        var fadeImage = Obj<Image>("fadeImage", canvas);
        Host.Cover(fadeImage.gameObject);
        Set(ui, "fadeImage", fadeImage);
        // Both panels are children of gameoverPanel, so hiding it hides them too.
        var restart = Panel("restartPanel", gameover);
        var cont = Panel("continuePanel", gameover);
        // The restart and continue panels each get a retry button and a quit button with the same
        // names and handlers.
        foreach (var panel in new[] { restart, cont })
        {
            Btn("GameOverRetryButton", panel, ui.GameOverRetryButton);
            Btn("GameOverQuitButton", panel, ui.GameOverQuitButton);
        }
        // The continue buttons' masks are set one field each, unlike the shop and present masks,
        // which go into arrays.
        Set(ui, "continueGoldMask", Mask(Btn("ContinueButtonGold", cont, ui.ContinueButtonGold)));
        Set(ui, "continueVideoMask", Mask(Btn("ContinueButtonVideo", cont, ui.ContinueButtonVideo)));
        Fill(ui, cont, "continueGoldText");
        Set(ui, "gameoverPanel", gameover.gameObject);
        Set(ui, "restartPanel", restart.gameObject);
        Set(ui, "continuePanel", cont.gameObject);

        var settings = Panel("settingsPanel", canvas);
        Btn("SettingsCloseButton", settings, ui.SettingsCloseButton);
        Btn("CreditButton", settings, ui.CreditButton);
        Btn("StatsButton", settings, ui.StatsButton);
        Btn("RateButton", settings, ui.RateButton);
        // The background-music and sound-effect buttons belong to GameManager: both their handlers
        // and their fields are on gm.
        Set(gm, "bgButton", Btn("BGButton", settings, gm.BGButton));
        Set(gm, "seButton", Btn("SEButton", settings, gm.SEButton));
        var twitter = Btn("TwitterButton", settings, ui.TwitterButton);
        var facebook = Btn("FacebookButton", settings, ui.FacebookButton);
        // gemicon0 and gemicon1 are children of the two share buttons and sit in the array in that
        // order.
        Set(ui, "gemicon", new[] { Obj("gemicon0", twitter.transform), Obj("gemicon1", facebook.transform) });
        Set(ui, "settingsPanel", settings.gameObject);

        var credit = Panel("creditPanel", canvas);
        Btn("CreditCloseButton", credit, ui.CreditCloseButton);
        Set(ui, "creditPanel", credit.gameObject);

        var stats = Panel("statsPanel", canvas);
        Btn("StatsCloseButton", stats, ui.StatsCloseButton);
        Fill(ui, stats, "statsText");
        Set(ui, "statsPanel", stats.gameObject);

        var shop = Panel("shopPanel", canvas);
        Btn("ShopPanelClose", shop, ui.ShopPanelClose);
        // Index 0 holds the refresh button's mask and index 1 the exchange button's.
        Set(ui, "shopGemMask2", new[] { Mask(Btn("ShopRefreshButton", shop, ui.ShopRefreshButton)), Mask(Btn("ShopExchangeButton", shop, ui.ShopExchangeButton)) });
        Btn("ShopVideoGoldButton", shop, ui.ShopVideoGoldButton);
        Btn("ShopVideoGemButton", shop, ui.ShopVideoGemButton);
        Fill(ui, shop, "exchangeGoldText", "shopRewardMask");
        Set(ui, "shopPanel", shop.gameObject);

        var reincarnation = Panel("reincarnationPanel", canvas);
        Btn("ReincarnationCloseButton", reincarnation, ui.ReincarnationCloseButton);
        Btn("ReincarnationOKButton", reincarnation, ui.ReincarnationOKButton);
        Fill(ui, reincarnation, "goldBonusText");
        Set(ui, "reincarnationPanel", reincarnation.gameObject);

        // The merchant's video presents.
        var presentGold = Panel("presentPanelGold", canvas);
        // The accept buttons' masks are kept for presentRewardMask, gold at index 0 and gem at
        // index 1. The cancel and close buttons are only wired.
        var goldMask = Mask(Btn("PresentGoldAccepted", presentGold, merchant.PresentGoldAccepted));
        Btn("PresentGoldCanseled", presentGold, merchant.PresentGoldCanseled);
        Btn("PresentPanelGoldClose", presentGold, ui.PresentPanelGoldClose);
        Fill(ui, presentGold, "presentGoldText");
        Set(ui, "presentPanelGold", presentGold.gameObject);
        var presentGem = Panel("presentPanelGem", canvas);
        var gemMask = Mask(Btn("PresentGemAccepted", presentGem, merchant.PresentGemAccepted));
        Btn("PresentGemCanseled", presentGem, merchant.PresentGemCanseled);
        Btn("PresentPanelGemClose", presentGem, ui.PresentPanelGemClose);
        Set(ui, "presentPanelGem", presentGem.gameObject);
        Set(ui, "presentRewardMask", new[] { goldMask, gemMask });

        var bossHP = Panel("bossHPPanel", canvas);
        Fill(ui, bossHP, "bossHPbar", "bossHPText");
        Set(ui, "bossHPPanel", bossHP.gameObject);

        var autoSummon = Panel("autoSummonCountPanel", canvas);
        Fill(ui, autoSummon, "autoSummonTimerText");
        Set(ui, "autoSummonCountPanel", autoSummon.gameObject);

        // The summoner has no MP in this game: its MP texts, never set, stay hidden.
        foreach (var field in new[] { "summonerMPText", "ugSummonerMPtext", "ugSummonerMPGoldtext" })
        {
            var text = Obj<Text>(field, canvas);
            text.gameObject.SetActive(false);
            Set(ui, field, text);
        }

        // The notification panel starts inactive, with a CanvasGroup beside
        // NotificationController.
        var notification = Obj("notificationPanel", canvas);
        notification.AddComponent<CanvasGroup>();
        notification.AddComponent<NotificationController>();
        notification.SetActive(false);
        Set(ui, "notificationPanel", notification);
    }

    // The upgrade panel: its four tabs and their purchase buttons (CharaDB's handlers).
    static void BuildUpgradePanel(UIManager ui, CharaDB charaDB, Transform canvas)
    {
        var upgrade = Obj("upgradePanel", canvas).transform;
        ui.upgradePanel = upgrade.gameObject;
        // Each tab button passes its fixed number, 1 to 4, to its own UIManager handler.
        Set(ui, "ugSummonerButton", Btn("UpgradePanelSummonerButton1", upgrade, () => ui.UpgradePanelSummonerButton(1)));
        Set(ui, "ugGrimoireButton", Btn("UpgradePanelGrimoireButton2", upgrade, () => ui.UpgradePanelGrimoireButton(2)));
        Set(ui, "ugHeroButton", Btn("UpgradePanelHeroButton3", upgrade, () => ui.UpgradePanelHeroButton(3)));
        Set(ui, "ugBoostButton", Btn("UpgradePanelBoostButton4", upgrade, () => ui.UpgradePanelBoostButton(4)));
        ui.upgradeDisplayMark = Obj("upgradeDisplayMark", upgrade);

        var summoner = Obj("upgradePanelSummoner", upgrade).transform;
        var grimoire = Obj("upgradePanelGrimoire", upgrade).transform;
        var hero = Obj("upgradePanelHero", upgrade).transform;
        var boost = Obj("upgradePanelBoost", upgrade).transform;
        // The summoner tab holds the HP upgrade and reincarnation buttons, and the grimoire tab
        // holds the grimoire ATK button; all three masks are kept.
        Set(ui, "upgradeSummonerHPMask", Mask(Btn("UpgradeSummonerHP", summoner, charaDB.UpgradeSummonerHP)));
        Set(ui, "reincarnationMask", Mask(Btn("ReincarnationButton", summoner, ui.ReincarnationButton)));
        Set(ui, "upgradeGrimoireATKMask", Mask(Btn("UpgradeGrimoire", grimoire, charaDB.UpgradeGrimoire)));
        // Each purchase button's mask lies over it: what gold does not allow takes no tap.
        var masks = new GameObject[6][] { new GameObject[6], new GameObject[6], new GameObject[6], new GameObject[6], new GameObject[13], new GameObject[13] };
        for (int i = 1; i <= 13; i++)
        {
            // id copies i so each click passes its own number, as the grimoire buttons do.
            int id = i;
            if (id <= 6)
            {
                masks[0][id - 1] = Mask(Btn("UnlockSkill" + id, summoner, () => charaDB.UnlockSkill(id)));
                masks[1][id - 1] = Mask(Btn("UpgradeSkill" + id, summoner, () => charaDB.UpgradeSkill(id)));
                masks[2][id - 1] = Mask(Btn("UnlockHero" + id, hero, () => charaDB.UnlockHero(id)));
                masks[3][id - 1] = Mask(Btn("UpgradeHero" + id, hero, () => charaDB.UpgradeHero(id)));
                // No mask is kept for the boost unlock buttons.
                Btn("UnlockBoost" + id, boost, () => charaDB.UnlockBoost(id));
            }
            // Monster 1, the goblin, is never locked: its unlock mask is a plain object.
            masks[4][id - 1] = id >= 2 ? Mask(Btn("UnlockMonster" + id, grimoire, () => charaDB.UnlockMonster(id))) : Obj("upgradeMonsterUnlockMask0", grimoire);
            masks[5][id - 1] = Mask(Btn("UpgradeMonster" + id, grimoire, () => charaDB.UpgradeMonster(id)));
        }
        // Rows 2 and 3, the hero masks, go to the fields named upgradeSpellUnlock and
        // upgradeSpellMask.
        Set(ui, "upgradeSkillUnkockMask", masks[0]);
        Set(ui, "upgradeSkillMask", masks[1]);
        Set(ui, "upgradeSpellUnlock", masks[2]);
        Set(ui, "upgradeSpellMask", masks[3]);
        Set(ui, "upgradeMonsterUnlockMask", masks[4]);
        Set(ui, "upgradeMonsterATKMask", masks[5]);
        Fill(ui, summoner, "ugSummonerLVtext", "ugSummonerHPtext", "ugSummonerHPGoldtext", "upgradeSummonerMPMask",
            "upgradeSkillLVText", "upgradeSkillGoldText", "upgradeSkillUnlockGold", "reincarnationLockMask");
        Fill(ui, grimoire, "grimUpgradeText", "upgradeMonsterUnlockGold", "upgradeMonsterLVText", "upgradeMonsterATKText", "upgradeMonsterGoldText");
        Fill(ui, hero, "upgradeSpellLVText", "upgradeSpellValueText", "upgradeSpellGoldText", "upgradeHeroUnlockGold");
        // Each of rows 1 to 9 fills one field, upgradeBoost1UnlockMask to upgradeBoost9UnlockMask,
        // under the boost tab.
        for (int row = 1; row <= 9; row++)
        {
            Fill(ui, boost, "upgradeBoost" + row + "UnlockMask");
        }
        Set(ui, "upgradePanelSummoner", summoner.gameObject);
        Set(ui, "upgradePanelGrimoire", grimoire.gameObject);
        Set(ui, "upgradePanelHero", hero.gameObject);
        Set(ui, "upgradePanelBoost", boost.gameObject);
    }

    // The debug panel, opened by DebugButton.
    static void BuildDebugPanel(GameManager gm, MechantBehavior merchant, Transform canvas)
    {
        // DebugButton sits on the Canvas and stays visible; only the panel it opens starts hidden.
        Btn("DebugButton", canvas, gm.DebugButton);
        var debug = Obj("debugPanel", canvas);
        var panel = debug.transform;
        // These buttons pass fixed amounts: 100000 or 0 gold, 10 gems, and stage 1.
        Btn("DebugGold100000", panel, () => gm.DebugGold(100000));
        Btn("DebugGold0", panel, () => gm.DebugGold(0));
        Btn("DebugGem10", panel, () => gm.DebugGem(10));
        Btn("DebugStage1", panel, () => gm.DebugStage(1));
        Btn("DebugPause", panel, gm.DebugPause);
        Btn("DebugDay", panel, gm.DebugDay);
        Btn("DebugNight", panel, gm.DebugNight);
        Btn("DebugReset", panel, gm.DebugReset);
        Btn("DebugAutoSummonOFF", panel, gm.DebugAutoSummonOFF);
        Btn("DebugTimeStop", panel, gm.DebugTimeStop);
        Btn("DebugMerchant", panel, merchant.DebugMerchant);
        Btn("DebugInterButtonHide", panel, gm.DebugInterButtonHide);
        Set(gm, "debugOngoingState", Obj<Text>("debugOngoingState", panel));
        // The two interstitial test buttons and their text share one child object, which
        // GameManager gets whole as debugInterButtons.
        var inter = Obj("debugInterButtons", panel);
        Btn("InterPlayButton", inter.transform, gm.InterPlayButton);
        Btn("InterStateButton", inter.transform, gm.InterStateButton);
        Set(gm, "interDebugText", Obj<Text>("interDebugText", inter.transform));
        Set(gm, "debugInterButtons", inter);
        Set(gm, "debugPanel", debug);
        debug.SetActive(false);
    }
}
