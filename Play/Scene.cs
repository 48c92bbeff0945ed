// Does the engine's part for the game's scenes: makes each scene's objects as the engine's scenes
// hold them, fills the scripts' public fields, wires the buttons, runs Awake and Start, passes on
// taps and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each instance is one loaded scene, made by hand in Make with the objects and wiring that the
/// game's scripts expect. Current is replaced only by Follow.
/// </summary>
public class Scene
{
    /// <summary>Letter slots and letter buttons of GameScene: the longest word and the letters of a level.</summary>
    private const int WordSlots = 8, LetterCount = 10;

    /// <summary>
    /// Tap, Show and the tests all read this scene; it stays null until the first Follow loads
    /// something.
    /// </summary>
    public static Scene Current;

    public readonly string Name;
    /// <summary>
    /// Objects are kept in creation order. That order is the order Show prints them in, and the
    /// indexer returns the first object with a matching name.
    /// </summary>
    public readonly List<GameObject> Objects = new List<GameObject>();
    /// <summary>
    /// Scripts are kept in the order Script registered them. Load sends each message to all of them
    /// in that order.
    /// </summary>
    public readonly List<MonoBehaviour> Scripts = new List<MonoBehaviour>();

    private Scene(string name)
    {
        Name = name;
    }

    /// <summary>
    /// Gives null when no object has that name, which Tap reports as "no object ... here".
    /// </summary>
    public GameObject this[string name] => Objects.FirstOrDefault(o => o.name == name);

    /// <summary>Loads each scene that a script asked for and prints it; false when none was asked for.</summary>
    public static bool Follow()
    {
        var loaded = false;
        // This is a loop because a script's Awake or Start may itself call LoadScene. For example,
        // SplashScene's script can request CategoriesScene, so one call can pass through several
        // scenes and print each one.
        while (SceneManager.requested is string next)
        {
            // The request is cleared before Load. A LoadScene made during that load is then picked
            // up by the next turn of the loop instead of being lost or loading the same scene
            // again.
            SceneManager.requested = null;
            Current = Load(next);
            Console.Write(Current.Show());
            loaded = true;
        }
        // Tap uses this result so that a screen which changed scene is printed once, not twice.
        return loaded;
    }

    /// <summary>Runs the onClick of the visible object of that name, then shows the screen.</summary>
    public static void Tap(string name)
    {
        var o = Current[name];
        var button = o?.GetComponent<Button>();
        // Objects inside a hidden parent count as hidden through activeInHierarchy. So YesButton
        // refuses taps while PromptPanel is hidden, even though YesButton itself is active.
        if (button == null || !o.activeInHierarchy)
        {
            Console.WriteLine(o == null ? $"no object {name} here" : button == null ? $"{name} can't be tapped" : $"{name} is hidden");
            return;
        }
        // A LoadScene called by the listener only records the request, so the rest of the handler
        // still runs against the old scene.
        button.onClick.Invoke();
        // If no scene was requested, the current scene is printed after the tap. Otherwise Follow
        // has already printed the new one.
        if (!Follow())
            Console.Write(Current.Show());
    }

    /// <summary>
    /// Lists only visible objects, one per line. Text is shown in quotes, and a colour is added
    /// only when it is not white, so a white Category1 reading Animale prints as Category1
    /// "Animale".
    /// </summary>
    public string Show() => $"== {Name}\n" + string.Concat(Objects.Where(o => o.activeInHierarchy).Select(o =>
    {
        var text = o.GetComponent<Text>();
        var image = o.GetComponent<Image>();
        var line = o.name;
        if (text != null)
            line += $" \"{text.text}\"" + (text.color.Equals(Color.white) ? "" : " " + text.color);
        // An Image without a sprite prints no sprite part, but its colour can still be added
        // below.
        if (image?.sprite != null)
            line += " sprite " + image.sprite.name;
        if (image != null && !image.color.Equals(Color.white))
            line += " " + image.color;
        return line + "\n";
    }));

    private static Scene Load(string name)
    {
        var scene = new Scene(name);
        // Make runs first so every public field is filled before any script's Awake reads it.
        scene.Make();
        // Every script gets Awake before any script gets Start. Scripts that lack such a method
        // are skipped, because SendMessage finds nothing to invoke.
        foreach (var message in new[] { "Awake", "Start" })
            foreach (var script in scene.Scripts)
                script.SendMessage(message);
        return scene;
    }

    /// <summary>
    /// Registering the script is what makes Load send it Awake and Start. The script is returned so
    /// the caller can keep filling its fields.
    /// </summary>
    private T Script<T>(T script) where T : MonoBehaviour
    {
        Scripts.Add(script);
        return script;
    }

    private GameObject Add(string name, GameObject parent = null, bool hidden = false, Action<GameObject> tap = null,
        bool button = false, bool text = false, bool image = false)
    {
        // Passing a parent links the object into that parent's children, so hiding the parent
        // hides it too.
        var o = new GameObject(name, parent);
        o.SetActive(!hidden);
        Objects.Add(o);
        // A Button is added whenever a tap action is given or button is set. With button alone,
        // the listener does nothing, which leaves the script free to add its own listeners, as for
        // Category, Level, YesButton and NoButton.
        if (button || tap != null)
            o.AddComponent<Button>().onClick.AddListener(() => tap?.Invoke(o));
        if (text)
            o.AddComponent<Text>();
        if (image)
            o.AddComponent<Image>();
        return o;
    }

    private List<GameObject> AddRange(string name, int count, Func<string, GameObject> add) =>
        Enumerable.Range(1, count).Select(i => add(name + i)).ToList();

    private AudioSource Sound(GameObject o, string clip = null)
    {
        var sound = o.AddComponent<AudioSource>();
        // With no clip, Play prints the object's own name. This is what CorrectSound and
        // ErrorSound rely on.
        sound.clip = clip;
        return sound;
    }

    private void Make()
    {
        // Each case must create every object and field its script reads, because Load runs the
        // scripts straight afterwards.
        switch (Name)
        {
            case "SplashScene":
                Add("Splash");
                Script(new SplashAnimation());
                break;

            case "CategoriesScene":
            {
                var canvas = Add("MainCanvas");
                var menu = Script(new CategoriesScript { MainCanvas = canvas });
                menu.CoinsText = Add("CoinsText", canvas, text: true).GetComponent<Text>();
                // The category buttons start hidden and get no tap action, so the menu script must
                // show them and add their listeners.
                menu.Buttons = AddRange("Category", 3, n => Add(n, canvas, hidden: true, button: true, text: true));
                Add("Shop", canvas, tap: _ => menu.GoToShop());
                menu.PromptPanel = Add("PromptPanel", canvas, hidden: true);
                menu.YesButton = Add("YesButton", menu.PromptPanel, button: true);
                menu.NoButton = Add("NoButton", menu.PromptPanel, button: true);
                menu.PromptPrevious = Add("PromptPrevious", canvas, hidden: true);
                Add("PromptPreviousOk", menu.PromptPrevious, tap: _ => menu.PromptPreviousOk());
                var links = Script(new PanelScript());
                var panel = Add("Links", canvas);
                Add("Facebook", panel, tap: _ => links.OpenFacebookPage());
                Add("Improvisation", panel, tap: _ => links.OpenImprovisation());
                Add("SelriVan", panel, tap: _ => links.OpenSelriVanPage());
                break;
            }

            case "LevelsScene":
            {
                var list = Script(new SelectLevelScene());
                // Eighteen Level buttons start hidden, so only those the list script shows can be
                // tapped. A category with two levels leaves Level3 onward hidden.
                list.Buttons = AddRange("Level", 18, n => Add(n, hidden: true, button: true, text: true, image: true));
                Add("Back", tap: _ => list.BackToCategories());
                break;
            }

            case "GameScene":
            {
                var canvas = Add("MainCanvas");
                var game = Script(new LevelScene { MainCanvas = canvas });
                var sounds = Script(new SoundScript());
                game.LevelText = Add("LevelText", canvas, text: true).GetComponent<Text>();
                game.CoinsText = Add("CoinsText", canvas, text: true).GetComponent<Text>();
                game.WordPanel = Add("WordPanel", canvas);
                game.WordPanel.AddComponent<Animation>();
                // Each Word slot passes itself to RemoveLetter, so tapping a filled slot hands
                // that letter back to the letter buttons.
                game.WordButtons = AddRange("Word", WordSlots, n => Add(n, game.WordPanel, hidden: true, tap: game.RemoveLetter, text: true));
                game.LetterPanel = Add("LetterPanel", canvas);
                game.LetterButtons = AddRange("Letter", LetterCount, n => Add(n, game.LetterPanel, hidden: true, text: true,
                    tap: o => { game.LetterPressedProxy(o); sounds.Click(); }));
                game.Images = AddRange("Picture", 4, n => Add(n, canvas, tap: game.ShowBigImage, image: true));
                game.BigImage = Add("BigImage", canvas, hidden: true, tap: _ => game.HideBigImage(), image: true);
                game.WinText = Add("WinText", canvas, hidden: true);
                game.HelpButton = Add("HelpButton", canvas, tap: _ => game.ShowHelp());
                game.HelpPanel = Add("HelpPanel", canvas, hidden: true);
                // These four hint buttons sit under HelpPanel, so Tap refuses them until ShowHelp
                // makes the panel visible.
                Add("RevealLetter", game.HelpPanel, tap: _ => game.CorrectLetter());
                Add("RemoveUnusedLetter", game.HelpPanel, tap: _ => game.UnusedLetters());
                Add("SolveWord", game.HelpPanel, tap: _ => game.HelpFullWord());
                Add("CancelHelp", game.HelpPanel, tap: _ => game.CancelHelp());
                // These two objects get their own sources with no clip, separate from the three on
                // Sounds. The tests read them through GetComponent.
                game.CorrectSound = Sound(Add("CorrectSound", canvas));
                game.ErrorSound = Sound(Add("ErrorSound", canvas));
                Add("Back", canvas, tap: _ => game.BackToCategories());
                Add("Shop", canvas, tap: _ => game.GoToShop());
                // All three sources share one object, so GetComponent on Sounds would find only
                // the first; the script holds each one directly instead.
                var speaker = Add("Sounds", canvas);
                sounds.CorrectSound = Sound(speaker, "Correct");
                sounds.ErrorSound = Sound(speaker, "Error");
                sounds.ClickSound = Sound(speaker, "Click");
                break;
            }

            case "ShopScene":
            {
                var shop = Script(new CoinsManager());
                shop.CoinsText = Add("CoinsText", text: true).GetComponent<Text>();
                shop.LikeUsButton = Add("LikeUsButton", tap: _ => shop.OpenFacebookPage());
                shop.LikeUsDone = Add("LikeUsDone", hidden: true);
                shop.RateUsButton = Add("RateUsButton", tap: _ => shop.OpenGamePage());
                shop.RateUsDone = Add("RateUsDone", hidden: true);
                shop.SeeUsButton = Add("SeeUsButton", tap: _ => shop.OpenOtherGames());
                shop.SeeUsDone = Add("SeeUsDone", hidden: true);
                shop.GSButton = Add("GSButton", tap: _ => shop.OpenSelriVanPage());
                shop.GSDone = Add("GSDone", hidden: true);
                shop.GarumButton = Add("GarumButton", tap: _ => shop.Garum());
                shop.GarumDone = Add("GarumDone", hidden: true);
                Add("WatchAd", tap: _ => shop.ShowRewardedAd());
                Add("Back", tap: _ => shop.BackToCategories());
                break;
            }

            default:
                // Follow does not catch this exception, so an unknown scene name ends the Tap or
                // program that requested it.
                throw new ArgumentException("no scene " + Name);
        }
    }
}
