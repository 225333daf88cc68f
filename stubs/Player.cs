// Stand-in for the Unity player: the game's scenes are not in the repository, so this builds its two scenes from blank
// placeholder objects (no art) joined as the scripts expect, then runs the frames with commands typed on standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    const int ItemLayer = 8, RowLayer = 9;

    static void Main()
    {
        Load(0);
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Command(line));
    }

    /// <summary>
    /// Unity loads a scene from built assets, but here each index runs a builder that creates the
    /// objects in code: 0 gives the splash and any other index gives the game.
    /// </summary>
    public static void Load(int scene) => Engine.Load(scene == 0 ? BuildSplash : BuildGame);

    // click NAME, key KEY, press NAME METHOD [ARG], wait SECONDS; answers with the panels shown, their labels and the money display
    public static string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case "click":
                    // The mouse position is set to the object's world position, where Unity uses
                    // screen pixels; the stub camera passes x and y straight through to the
                    // raycast.
                    Input.mousePosition = Find(words[1]).transform.position;
                    Input.mouseDown = true;
                    break;
                case "key":
                    Input.keyDown = Enum.Parse<KeyCode>(words[1]);
                    break;
                case "press":
                    var (target, method) = Find(words[1]).components.Select(c => (c, c.GetType().GetMethod(words[2])))
                        .FirstOrDefault(found => found.Item2 != null);
                    if (method == null)
                        throw new Exception(words[1] + " has no " + words[2]);
                    method.Invoke(target, method.GetParameters().Select((p, i) => words.Length > 3 + i
                        ? Convert.ChangeType(words[3 + i], p.ParameterType, CultureInfo.InvariantCulture) : Type.Missing).ToArray());
                    break;
                case "wait":
                    // Runs round(seconds × 60) frames in all, counting the frame after the switch;
                    // for 0.5, that is 29 here plus one, 30 frames. The rate is a fixed 60 per
                    // second, unlike Unity's real frame times.
                    for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); i > 1; i--)
                        Frame();
                    break;
                default:
                    return "error: unknown command: " + line;
            }
            Frame();
        }
        catch (Exception e)
        {
            return "error: " + (e.InnerException ?? e).Message;
        }
        finally
        {
            Input.mouseDown = false;
            Input.keyDown = null;
        }
        var gm = UnityEngine.Object.FindObjectOfType<GameManager>();
        var shown = Engine.objects.Where(g => g.activeInHierarchy).ToList();
        return "shown: " + string.Join(" ", shown.Where(g => g.name.StartsWith("UI_")).Select(g => g.name)
                .Concat(shown.SelectMany(g => g.components.OfType<Text>()).Select(t => "\"" + t.text + "\"")))
            + " | money: " + (gm == null ? "-" : gm.MoneyInVendingMachineTxt.text);
    }

    public static GameObject Find(string name) =>
        Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy) ?? throw new Exception("no active object named " + name);

    static void Frame()
    {
        Engine.Frame();
        if (SceneManager.requested < 0)
            return;
        Load(SceneManager.requested);
        SceneManager.requested = -1;
    }

    static GameObject New(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    static GameObject Clickable(string name, string tag, Transform parent, float x, float y)
    {
        var go = New(name, parent, x, y);
        go.tag = tag;
        go.layer = ItemLayer;
        return go;
    }

    static void AddFader()
    {
        var fader = New("ScreenFader").AddComponent<ScreenFader>();
        fader.Fader = New("Fader", fader.transform).AddComponent<Image>();
    }

    static void BuildSplash()
    {
        AddFader();
        New("MoveToGameScene").AddComponent<MoveToGameScene>();
    }

    static void BuildGame()
    {
        var gm = New("GameManager").AddComponent<GameManager>();
        gm.SM = gm.gameObject.AddComponent<SoundManager>();
        gm.SM.AS = gm.gameObject.AddComponent<AudioSource>();
        gm.SM.ClickClip = new AudioClip { name = "click" };
        gm.SM.ClearCashClip = new AudioClip { name = "clear cash" };
        gm.SM.GameOverClip = new AudioClip { name = "game over" };
        gm.SM.FinishClip = new AudioClip { name = "finish" };
        gm.S = gm.gameObject.AddComponent<Socials>();
        gm.Levels = new[] { 2, 2, 3, 3, 4, 4, 5, 5, 6, 6 };

        // the panels, named as GameManager's fields
        foreach (string panel in "UI_LevelFinished UI_LevelFailed UI_PauseMenu UI_MainMenu UI_InGame UI_Tutorial UI_RotatingBG UI_LevelSelection UI_SkinsMenu".Split(' '))
            typeof(GameManager).GetField(panel).SetValue(gm, New(panel));
        gm.UI_Tutorial.SetActive(false);
        gm.UI_RotatingBG.SetActive(false);
        gm.UI_DisableAtReviewScreen = New("UI_DisableAtReviewScreen", gm.UI_InGame.transform);
        gm.UI_Tut_1 = New("UI_Tut_1", gm.UI_Tutorial.transform, active: false);
        gm.UI_Tut_2 = New("UI_Tut_2", gm.UI_Tutorial.transform, active: false);
        gm.UI_Tut_3 = New("UI_Tut_3", gm.UI_Tutorial.transform, active: false);
        gm.NewSkinsTextObject = New("NewSkinsTextObject", gm.UI_SkinsMenu.transform);
        gm.NextContinueLevelButton = New("NextContinueLevelButton", gm.UI_LevelFinished.transform).AddComponent<Text>();
        for (int i = 1; i <= 10; i++)
        {
            var button = New("Level_" + i, gm.UI_LevelSelection.transform);
            button.AddComponent<Game_LevelButton>();
            New("LevelLock", button.transform);
        }
        var houseAd = New("HouseAd", gm.UI_MainMenu.transform);
        houseAd.AddComponent<Image>();
        houseAd.AddComponent<HouseAdsScaler>();

        foreach (string effect in "CoinRemover MachineSmoke MachineSmoke2 MachineExplosion".Split(' '))
            typeof(GameManager).GetField(effect).SetValue(gm, New(effect).AddComponent<ParticleSystem>());

        var camera = New("Main Camera", null, 2, 2, -12);
        camera.AddComponent<Camera>();
        gm.CM = camera.AddComponent<CameraMovement>();
        gm.CM.CurrentTarget = gm.CM.Target1 = New("Target1", null, 2, 2, -10).transform;
        gm.ItemReviewPos = New("ItemReviewPos", null, 8, 2).transform;
        gm.CoinSpawnPos = New("CoinSpawnPos", null, 5, 6).transform;
        var tray = New("Tray", null, 1.5f, -1).transform;

        var machine = New("VendingMachine", null, 1.5f, 2, 1);
        gm.VendingMachineRenderer = machine.AddComponent<MeshRenderer>();
        gm.VendingMachineMaterials = Enumerable.Range(0, 3).Select(i => new Material { name = "Skin_" + i }).ToArray();
        gm.MoneyInVendingMachineTxt = New("MoneyDisplay", machine.transform, 3, 3).AddComponent<TextMesh>();

        gm.Pool_Coins_1d = Coins(100);
        gm.Pool_Coins_10c = Coins(10);
        gm.Pool_Coins_50c = Coins(50);

        // 16 rows, one unit apart, each with its item kept under an inactive object
        gm.RowMask = new LayerMask { value = 1 << RowLayer };
        gm.ItemMask = new LayerMask { value = 1 << ItemLayer };
        var prefabs = New("Prefabs", active: false).transform;
        gm.VendingRows = new VendingRow[16];
        for (int i = 0; i < 16; i++)
        {
            var row = New("Row_" + (i + 1), null, i % 4, 4 - i / 4);
            row.layer = RowLayer;
            var vendingRow = gm.VendingRows[i] = row.AddComponent<VendingRow>();
            vendingRow.Price = 50 + 10 * i;
            vendingRow.Arrow = New("Arrow", row.transform, 0, 0.3f, -0.5f, false);
            vendingRow.Arrow.AddComponent<ObjectScaler>();
            vendingRow.PriceTxt = New("Price", row.transform, 0, -0.3f).AddComponent<TextMesh>();
            vendingRow.Item = Clickable("Item_" + (i + 1), "Item", prefabs, 0, 0);
            vendingRow.Item.AddComponent<VendingItem>();
            vendingRow.Item.AddComponent<ObjectRotater>();
            vendingRow.DropPos = tray;
        }

        Clickable("Coin_1d", "Coin_1d", null, 5, 4);
        Clickable("Coin_10c", "Coin_10c", null, 5, 3);
        Clickable("Coin_50c", "Coin_50c", null, 5, 2);
        Clickable("ClearCash", "ClearCash", null, 5, 1).AddComponent<ClearCash>();
        Clickable("NumberButton", "NumberButton", null, 6, 1).AddComponent<ClearCash>();

        var scenery = New("RandomRotation", null, -3, -3);
        for (int i = 1; i <= 3; i++)
            New("Variant_" + i, scenery.transform);
        scenery.AddComponent<RandomRotation>();

        AddFader();
        var ads = New("Ads");
        ads.AddComponent<AdsHandler>();
        ads.AddComponent<VideoAdHandler>();
        ads.AddComponent<vg_interstitial>();
        ads.AddComponent<GoogleAnalyticsV4>();
    }

    static GameObject[] Coins(int cents) => Enumerable.Range(0, 5).Select(i =>
    {
        var coin = New("Coin", null, 0, 0, 0, false);
        coin.AddComponent<Coin>().Cents = cents;
        return coin;
    }).ToArray();
}
