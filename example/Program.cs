// The start: builds the scene, runs the engine stand-in's frame loop and reads typed commands from
// standard input as the phone's touch screen and keys, printing what the screen shows after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
    // "offline" as an argument starts the phone with the network off.
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host.Online = !args.Contains("offline");
        Scene.Build();
        // The menu has sprung in by then, and a start-up notice (shown for 2 s) is still up.
        Host.Wait(1.75f);
        Console.Write(Commands.Report());
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            Commands.Run(line);
            Console.Write(Commands.Report());
        }
    }
}

public static class Commands
{
    // One trimmed, non-empty line: tap NAME | drag TILE... | key Escape|R|U | wait SECONDS | net off|on.
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "tap":
                Tap(words[1]);
                break;
            case "drag":
                Drag(words.Skip(1).Select(int.Parse).ToArray());
                break;
            case "key":
                Host.PressKey(Enum.Parse<KeyCode>(words[1]));
                Host.Wait(0.5f);
                break;
            case "wait":
                Host.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "net":
                Host.Online = words[1] == "on";
                Host.Step();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    // Presses and releases the active object of that name, then lets the screen settle (the
    // buttons ignore a new press for half a second). A finger reaches only what is on the screen:
    // not an object moved off it or under a faded-out panel; and NGUI presses only an object whose
    // collider is enabled.
    public static void Tap(string name)
    {
        GameObject button = GameObject.Find(name);
        if (button == null)
        {
            Console.WriteLine("no active object named " + name);
            Host.Wait(0.6f);
            return;
        }
        Vector3 world = button.transform.position;
        bool shown = Math.Abs(world.x) <= 0.5625f && Math.Abs(world.y) <= 1f;
        for (Transform parent = button.transform; parent != null && shown; parent = parent.parent)
        {
            UIPanel panel = parent.GetComponent<UIPanel>();
            shown = panel == null || panel.alpha > 0f;
        }
        BoxCollider collider = button.GetComponent<BoxCollider>();
        string refused = !shown ? " is not on the screen" : collider == null || !collider.enabled ? " can't be pressed" : null;
        if (refused != null)
        {
            Console.WriteLine(name + refused);
            Host.Wait(0.6f);
            return;
        }
        UICamera.Tap(button);
        Host.Wait(0.6f);
    }

    // One finger: down on the first tile, over each following tile, lifted on the last; then the
    // missiles get a second to fly. Between two tiles the finger crosses the gap next to the tile
    // it leaves, so it leaves one tile before it enters the next, as a sliding finger does.
    public static void Drag(params int[] tiles)
    {
        if (tiles.Length == 0)
        {
            return;
        }
        List<ControllRect> pad = MonoSingleton<ControllManager>.instance._ListControllRect;
        float spacing = pad[1].transform.position.x - pad[0].transform.position.x;
        Vector3 at = pad[tiles[0]].transform.position;
        Touch(TouchPhase.Began, at);
        Host.Step();
        Host.Step();
        for (int i = 1; i < tiles.Length; i++)
        {
            Vector3 next = pad[tiles[i]].transform.position;
            Vector3 gap = at + new Vector3(Math.Sign(Math.Round(next.x - at.x, 3)), Math.Sign(Math.Round(next.y - at.y, 3)), 0f) * (spacing * 0.5f);
            Touch(TouchPhase.Moved, gap);
            Host.Step();
            Host.Step();
            Touch(TouchPhase.Moved, next);
            Host.Step();
            Host.Step();
            at = next;
        }
        Touch(TouchPhase.Ended, at);
        Host.Step();
        Host.SetTouches();
        Host.Wait(1f);
    }

    // Screen position of a world point on the UI: the UI camera (at the origin, orthographic size
    // 1) shows world x -0.5625..0.5625 and y -1..1 on the 720 x 1280 screen.
    static void Touch(TouchPhase phase, Vector3 world)
    {
        Vector2 screen = new Vector2((world.x / 0.5625f + 1f) * 360f, (world.y + 1f) * 640f);
        Host.SetTouches(new Touch { fingerId = 0, phase = phase, position = screen });
    }

    static int errorsShown;

    public static string Report()
    {
        UIManager ui = MonoSingleton<UIManager>.instance;
        InGameManager game = MonoSingleton<InGameManager>.instance;
        UserInfo user = MonoSingleton<UserDataManager>.instance.userInfo;
        StringBuilder text = new StringBuilder();
        string screen = Host.QuitRequested ? "QUIT" : ui._LoadingSprite.activeSelf ? "LOADING" : MonoSingleton<AndroidEscape>.instance.CPage.ToString();
        int size = (int)game._CurBundleType;
        text.AppendFormat("screen {0} ({1})  score {2}  best {3}  cash {4}  grid {5}x{5}\n", screen, ui._curPage, game._CurScore, user.bestScore, user.cash, size);

        GameObject wave = game.theLockOnEnemy;
        if (game._isGaming && wave != null)
        {
            HashSet<int> cells = new HashSet<int>(wave.GetComponent<GuidePlane>()._EnemyBlockList.Select(cube => cube.GetComponent<EnemyCube>().destination));
            text.AppendFormat("wave at {0:0.0}\n", wave.transform.position.z - game._LancherCubeTransList[0].position.z);
            for (int row = 0; row < size; row++)
            {
                text.Append("  ");
                for (int column = 0; column < size; column++)
                {
                    text.Append(cells.Contains(row * 8 + column) ? "# " : ". ");
                }
                text.Append("[").Append(string.Join(" ", Enumerable.Range(row * 8, size))).Append("]\n");
            }
            foreach (ControllRect tile in MonoSingleton<ControllManager>.instance._ListControllRect)
            {
                if (tile.gameObject.activeSelf && tile.IsGemGenerator)
                {
                    text.Append("gem tile ").Append((int)tile._IndexNum).Append('\n');
                }
            }
        }

        PlanetStore store = MonoSingleton<PlanetStore>.instance;
        if (ui._curPage == PAGE.P_SKIN && store._centerChild.centeredObject != null)
        {
            SkinPage page = store._centerChild.centeredObject.GetComponent<SkinPage>();
            text.Append("store ").Append(page._page);
            if (page._IsLock)
            {
                text.Append(" locked ").Append(page._lockScore.text);
            }
            else
            {
                text.Append(page._page == user._selectPage ? " selected" : " open").Append(", items");
                List<ProductData> owned = user.skinPageData[(int)page._page].productData;
                for (int i = 0; i < page._skinItemList.Count; i++)
                {
                    text.Append(' ').Append(owned[i].isGain ? "own" : page._skinItemList[i]._Currency.ToString());
                }
            }
            text.Append('\n');
        }
        if (MonoSingleton<AndroidEscape>.instance.CPage == CurrentPage.OPTION_POPUP)
        {
            text.AppendFormat("options sound {0}, language {1}\n", user._IsSound ? "on" : "off", user._language);
        }
        // What the speakers give: the playing BGM sources, then the effects played since the last
        // report (through a source other than the BGM ones, the sound pool, or at a point).
        SoundManager sound = MonoSingleton<SoundManager>.instance;
        List<string> records = Host.TakeRecords();
        List<string> effects = new List<string>();
        foreach (AudioSource source in (AudioSource[])UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)))
        {
            if (source != sound._bs1.bgmSource && source != sound._bs2.bgmSource)
            {
                effects.AddRange(source.played);
            }
            source.played.Clear();
        }
        effects.AddRange(AudioCenter.played);
        AudioCenter.played.Clear();
        effects.AddRange(records.Where(record => record.StartsWith("sound ")).Select(record => record.Substring(6)));
        if (!user._IsSound)
        {
            text.Append("sound off\n");
        }
        else
        {
            IEnumerable<AudioSource> bgm = new[] { sound._bs1.bgmSource, sound._bs2.bgmSource }.Where(source => source.isPlaying);
            text.Append("sound ").Append(string.Join(", ", bgm.Select(source => source.clip.name + " " + source.volume.ToString("0.##"))));
            text.Append(effects.Count > 0 ? "; effects " + string.Join(" ", effects) : "").Append('\n');
        }
        string planets = string.Join(" ", ((DecoPlanet[])UnityEngine.Object.FindObjectsOfType(typeof(DecoPlanet))).Select(planet => planet.name));
        text.AppendFormat("scenery {0} comets, planets {1}, {2} deco bullets\n", UnityEngine.Object.FindObjectsOfType(typeof(EnvironmentComet)).Length, planets.Length > 0 ? planets : "none", UnityEngine.Object.FindObjectsOfType(typeof(Bullet_Deco)).Length);
        if (ui._NoticePopupObj.activeSelf)
        {
            text.Append("notice ").Append(ui._ToastLogTxt.text).Append('\n');
        }
        for (; errorsShown < Host.Errors.Count; errorsShown++)
        {
            text.Append("  ! ").Append(Host.Errors[errorsShown]).Append('\n');
        }
        foreach (string record in records.Where(record => !record.StartsWith("sound ")))
        {
            text.Append("  > ").Append(record).Append('\n');
        }
        return text.ToString();
    }
}
