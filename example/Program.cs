// The start: builds the scene, then reads the player's commands one a line and runs the frames.
//   wait S [FPS]                 runs S seconds of frames (60 a second unless FPS is given)
//   key NAME                     presses a key (a KeyCode name) for one frame
//   click OBJECT [METHOD [ARG]]  taps a scene object: its button's onClick, or METHOD(ARG) on it
//   look                         prints what the screen shows
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using JalreTo;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Scene scene = Scene.Build();
        // Runs six frames of 1/60 s (0.1 × 60) before the first status line, so the first printed
        // state comes from a scene that has already been stepped.
        Run(scene, new[] { "wait", "0.1" });
        Console.WriteLine(Status());
        string line;
        // The loop ends when the game sets Application.quit or when standard input runs out;
        // "quit" is printed only in the first case.
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            // Each command runs in its own try, so an unknown name, a missing argument or a
            // throwing game method prints one error line and the loop goes on; the status line
            // follows either way.
            try { Run(scene, w); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            Console.WriteLine(Status());
        }
        if (Application.quit) Console.WriteLine("quit");
    }

    public static void Run(Scene scene, string[] w)
    {
        switch (w[0])
        {
            case "wait":
                // Numbers parse with the invariant culture, so the decimal mark is always '.'.
                float fps = w.Length > 2 ? float.Parse(w[2], CultureInfo.InvariantCulture) : 60;
                // The frame count is S × FPS rounded: "wait 0.1" gives 6 frames of 1/60 s, and
                // "wait 2 30" gives 60 frames of 1/30 s. A count of zero or less runs no frame,
                // and the loop stops early once the game quits.
                for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * fps); i > 0 && !Application.quit; i--) Host.Frame(1 / fps);
                break;
            case "key":
                // Enum.Parse matches the KeyCode name as typed, case included; the key is passed
                // for a single frame of 1/60 s.
                Host.Frame(1 / 60f, Enum.Parse<KeyCode>(w[1]));
                break;
            case "click":
                // The remaining words are joined back into one string so Click can try object
                // names that contain spaces.
                Click(string.Join(' ', w.Skip(1)));
                break;
            case "look":
                Look(scene);
                break;
            default:
                Console.WriteLine("commands: wait S [FPS] | key NAME | click OBJECT [METHOD [ARG]] | look");
                break;
        }
    }

    /// <summary>Object names may hold spaces: the longest active name that starts the text wins.</summary>
    public static void Click(string text)
    {
        string[] w = text.Split(' ');
        // Prefixes are tried longest first. For "ModeSelect SetNextWidth", the whole text finds no
        // object, then "ModeSelect" matches and w[1] becomes the method name.
        for (int n = w.Length; n > 0; n--)
        {
            GameObject go = GameObject.Find(string.Join(' ', w.Take(n)));
            if (go == null) continue;
            // When the whole text names the object there is no method word, so the tap fires the
            // UIButton's onClick, falling back to a UIEventTrigger, as the shop item template
            // carries one instead of a button.
            if (n == w.Length)
            {
                if (go.GetComponent<UIButton>() != null) EventDelegate.Execute(go.GetComponent<UIButton>().onClick);
                else EventDelegate.Execute(go.GetComponent<UIEventTrigger>().onClick);
                return;
            }
            // The first component, in GetComponents order, with an instance method of that name
            // (public or not) gets the call; later components are not tried.
            foreach (Component c in go.GetComponents<Component>())
            {
                MethodInfo m = c.GetType().GetMethod(w[n], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) continue;
                ParameterInfo[] p = m.GetParameters();
                // Only the first parameter is filled, from the single word after the method name,
                // parsed as an enum name or converted with the invariant culture. If ARG is
                // missing for a method that takes one, w[n + 1] throws and Main prints it as an
                // error; words after ARG are ignored.
                object[] args = p.Length == 0 ? null : new[] { p[0].ParameterType.IsEnum ? Enum.Parse(p[0].ParameterType, w[n + 1])
                    : Convert.ChangeType(w[n + 1], p[0].ParameterType, CultureInfo.InvariantCulture) };
                m.Invoke(c, args);
                return;
            }
            // A matched object without the method ends the search; shorter prefixes are not tried.
            throw new ArgumentException(w[n] + " not found on " + go.name);
        }
        throw new ArgumentException("no active object " + text);
    }

    public static string Status()
    {
        // All values come from the arcade and save singletons, so Status needs a built scene.
        SaveGameSystem save = SaveGameSystem.instance;
        return string.Format("[{0}] mode {1} score {2} best {3} coins {4} bombs {5} slows {6}",
            TorroDorArcade.instance.state, save.getCurrentGameMode(), TorroDorArcade.instance.getScore(), save.getBestScore(),
            save.getCoins(), save.getPowerupCount("bomb"), save.getPowerupCount("slow"));
    }

    static string Name(Material m) => m == null ? "-" : m.name;

    static void Look(Scene scene)
    {
        // Only screens active in the hierarchy are named; the loading screen is reached through
        // its singleton, not the scene.
        Console.WriteLine("screens: " + string.Join(", ", new Component[] { scene.arcade.startScreen, scene.arcade.shopScreen,
            scene.arcade.gameplayScreen, LoadingScreen.instance }.Where(c => c.gameObject.activeInHierarchy).Select(c => c.name)));
        Popup popup = PopupManager.instance.getCurrentPopup();
        Console.WriteLine("pop-up: " + (popup != null ? popup.name : "none"));
        foreach (UILabel l in Object.FindObjectsOfType<UILabel>())
            Console.WriteLine("  " + l.name + ": " + l.text + (l.GetComponent<Animator>()?.triggers.LastOrDefault() == "Out" ? " (going out)" : ""));
        // Sprites named Background, such as the shop item backgrounds, and sprites with no sprite
        // name are left out.
        foreach (UISprite s in Object.FindObjectsOfType<UISprite>().Where(s => s.spriteName != null && s.name != "Background")) Console.WriteLine("  " + s.name + " sprite " + s.spriteName);
        Tutorial_Manager_Crystal tuto = Tutorial_Manager_Crystal.instance;
        Console.WriteLine("tutorial: " + tuto.tutoState + ", hand " + (tuto.handPos.activeSelf ? "at " + tuto.handPos.transform.localPosition : "hidden")
            + ", depths " + string.Join(" ", Object.FindObjectsOfType<UIWidget>().Where(w => w.depth != 0).Select(w => w.name + "=" + w.depth)));
        foreach (ShopItem_Custom i in Object.FindObjectsOfType<ShopItem_Custom>()) Console.WriteLine("  item " + i.name + " " + i.state + " tier " + i.tier);
        foreach (UITexture t in Object.FindObjectsOfType<UITexture>().Where(t => t.mainTexture != null)) Console.WriteLine("  " + t.name + " " + t.mainTexture.name + " " + t.width + "x" + t.height);
        Console.WriteLine("buttons: " + string.Join(", ", Object.FindObjectsOfType<UIButton>().Select(b => b.name)));
        foreach (ModeSelectAnimation m in Object.FindObjectsOfType<ModeSelectAnimation>()) Console.WriteLine("mode panel: " + (m.isOpen ? "open" : "closed"));
        Console.WriteLine("water z: " + string.Join(" ", scene.water.vertices.Select(v => v.z.ToString("F2", CultureInfo.InvariantCulture))));
        Console.WriteLine("camera: " + (scene.camera.orthographic ? "orthographic " + scene.camera.orthographicSize : "perspective")
            + ", shadows " + scene.light.shadows + " " + scene.light.shadowResolution + (scene.light.transform.parent.GetComponent<FPSChecker>().enabled ? ", checker on" : ", checker off") + ", time scale " + Time.timeScale);
        Console.WriteLine("skin: " + string.Join(", ", Object.FindObjectsOfType<Transform>().Where(t => t.name.StartsWith("Skin_")).Select(t => t.name))
            + ", sky " + SkinManager.instance.spriteRenderer.sprite);
        // Everything below needs a game mode; before one exists Look ends here.
        if (GameMode.instance == null) return;
        Console.WriteLine("game: " + GameMode.instance.GetType().Name + (GameMode.instance.isPlaying ? " playing" : " waiting"));
        // The next colour is shown on the Classic cilinder or the Sniper and Defender crystal; any
        // other player type yields null and prints "-".
        Renderer next = Player.instance is PlayerClasic c ? c.cilinder : Player.instance is FpsPlayer f ? f.crystal
            : Player.instance is InvadersPlayer d ? d.crystal : null;
        Transform target = Aim(out Material colour, out bool gem);
        Console.WriteLine("colour: " + Name(colour) + ", next: " + Name(next?.sharedMaterial));
        Console.WriteLine("aims at: " + (target != null ? target.name + " " + Name(Colour(target)) + (gem ? " gem" : "") : "nothing"));
        foreach (NewShape s in Object.FindObjectsOfType<NewShape>())
            Console.WriteLine("  target " + s.name + " at " + s.transform.position + " size " + s.transform.localScale.x.ToString("F2", CultureInfo.InvariantCulture)
                + ": " + string.Join(" ", s.getColors().Select(Name)));
        foreach (Component s in Object.FindObjectsOfType<FpsShape>().Cast<Component>().Concat(Object.FindObjectsOfType<InvadersShape>()))
            Console.WriteLine("  target " + s.name + " at " + s.transform.position + ": " + Name(Colour(s.transform)));
        if (Player.instance is PlayerRing ring)
            Console.WriteLine("  ring turn " + ring.rotationCounter + ": " + string.Join(" ", ring.parts.Where(p => p.activeSelf).Select(p => p.name + " " + Name(p.GetComponent<Renderer>().sharedMaterial))));
    }

    /// <summary>What the current player's shot would hit now, and the colour it fires.</summary>
    public static Transform Aim(out Material colour, out bool gem)
    {
        Renderer cone = null;
        Vector3 origin = Vector3.zero;
        // Each player type supplies the renderer whose material is the shot colour and the point
        // the ray starts from; any other player, as in the ring mode, uses the ShootersController
        // arrow.
        switch (Player.instance)
        {
            case PlayerClasic p: cone = p.cone; origin = p.transform.position; break;
            case FpsPlayer p: cone = p.cone; origin = p.transform.position; break;
            // Defender casts from the cone itself, which Scene raises 8 units above the player,
            // not from the player's position.
            case InvadersPlayer p: cone = p.cone; origin = p.cone.transform.position; break;
            default: cone = ShootersController.instance.arrow.GetComponent<Renderer>(); origin = cone.transform.position; break;
        }
        colour = cone.sharedMaterial;
        // The ray follows the cone's forward with no length limit; the first collider hit decides
        // the target.
        bool aims = Physics.Raycast(new Ray(origin, cone.transform.forward), out RaycastHit hit);
        // A trigger hit counts as a gem; in the built scene the triangle's gem wall is the trigger
        // collider.
        gem = aims && hit.collider.isTrigger;
        return aims ? hit.transform : null;
    }

    /// <summary>
    /// Shape walls carry their renderer themselves, while Invader and FpsShape targets keep it on
    /// their first child "Mesh", so the lookup falls back to child 0.
    /// </summary>
    public static Material Colour(Transform t) => (t.GetComponent<Renderer>() ?? t.GetChild(0).GetComponent<Renderer>()).sharedMaterial;
}
