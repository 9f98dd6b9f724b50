// The start that Unity gives the game on a phone, and no more: it builds each of the four scenes
// as its scene file would hold it, runs frames at a fixed step of game time, loads the scene that
// the scripts ask for after the frame, and saves PlayerPrefs when it quits. It reads one command a
// line from standard input and prints what the screen shows after each:
//   tap           one touch anywhere on the screen, for one frame
//   wait S        runs S seconds of game time
//   book N        taps the Nth book of the home screen's list
//   NAME [ARG]    presses the scene's button that calls the controller's public method NAME
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All state here is static and belongs to the scene that load built last; load replaces sceneName
/// and the controller and clears the buttons and book list, so each command acts on the current
/// scene.
/// </summary>
public static class Player
{
    /// <summary>
    /// One frame is a sixtieth of a second of game time; wait turns seconds into frames by it, so
    /// wait 1 runs 60 frames and wait 0.01 rounds 0.6 up to 1 frame.
    /// </summary>
    const float STEP = 1f / 60f;

    /// <summary>
    /// Prefab names the resource hook answers; prefab checks only the last part of the path against
    /// these, so any theme folder between Prefabs/ and the name works.
    /// </summary>
    static readonly string[] PREFABS = { "Tower", "Human", "Human2", "Thunder", "Kuma", "Back", "ItemApple", "Cloud" };

    static string sceneName;
    /// <summary>
    /// The current scene's controller; press finds and calls its public methods by name through
    /// reflection.
    /// </summary>
    static MonoBehaviour controller;
    /// <summary>
    /// The home screen's list parent; it is null outside HomeScene, so there the book command
    /// reports that no book is on the screen.
    /// </summary>
    static GameObject bookList;
    /// <summary>
    /// Every button made for the current scene, paired with the controller method it stands for;
    /// one method can have several buttons, as goApp and openBrowser do in MainDotScene.
    /// </summary>
    static readonly List<KeyValuePair<Button, string>> buttons = new List<KeyValuePair<Button, string>>();

    public static void Main()
    {
        run(Console.In);
    }

    public static void run(TextReader commands)
    {
        // The prefab hook is set before the first scene is built, so scripts can load prefabs from
        // their first frame on.
        Engine.prefabs = prefab;
        load("SplashScene");
        // This first frame lets the splash controller run its Start and Update before the first
        // screen is printed.
        frames(1);
        show();
        string line;
        while ((line = commands.ReadLine()) != null)
        {
            // The line splits into at most two words, so an argument keeps its inner spaces: "foo
            // a b" gives method foo with argument "a b". A blank line gives no words and is
            // skipped without an echo.
            var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            var arg = words.Length > 1 ? words[1] : null;
            if (words[0] == "tap")
            {
                // The touch stays set through the whole frames(1) call, so a scene loaded in that
                // frame also sees it during its own first frame.
                Engine.tap = true;
                frames(1);
                Engine.tap = false;
            }
            else if (words[0] == "wait")
            {
                // wait 0.5 gives 0.5 / (1/60) = 30 frames; wait 0.005 rounds 0.3 down to no frame
                // at all. A missing or non-numeric argument makes float.Parse throw, which ends
                // the run.
                frames((int)Math.Round(float.Parse(arg) / STEP));
            }
            else if (words[0] == "book")
            {
                // The number is 1-based, and a missing or non-numeric one makes int.Parse throw.
                book(int.Parse(arg));
            }
            else
            {
                // Any other first word is taken as the name of a controller method.
                press(words[0], arg);
            }
            show();
        }
        // Reached only at the end of input; it saves PlayerPrefs and destroys the scene.
        Engine.quit();
    }

    /// <summary>
    /// Runs frames; a scene asked for is loaded after the frame and runs its first frame.
    /// </summary>
    static void frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.frame(STEP);
            // A scene's first frame can itself ask for another scene, so requests are taken in a
            // loop; each load runs one extra frame that is not counted in count.
            for (var next = Engine.takeSceneRequest(); next != null; next = Engine.takeSceneRequest())
            {
                load(next);
                Engine.frame(STEP);
            }
        }
    }

    static void book(int number)
    {
        // Book 1 is child 0 of the list; with no list, or a number out of range, item is null.
        var item = bookList != null && number >= 1 && number <= bookList.transform.childCount
            ? bookList.transform.GetChild(number - 1).GetComponent<BookListItem>() : null;
        // A book that exists but is hidden, for instance under an inactive parent, counts as
        // absent.
        if (item == null || !item.gameObject.activeInHierarchy)
        {
            Console.WriteLine("no book " + number + " on the screen");
            return;
        }
        // The click listeners are called directly, whether or not the button is interactable, and
        // one frame then runs so that the result shows.
        item.btnSelect.onClick.Invoke();
        frames(1);
    }

    static void press(string method, string arg)
    {
        var known = buttons.FindAll(b => b.Value == method);
        // The first of the method's buttons that is both active in the hierarchy and interactable
        // is used; the message tells a name no button carries apart from one whose buttons are all
        // hidden or disabled.
        var button = known.Find(b => b.Key.gameObject.activeInHierarchy && b.Key.interactable).Key;
        if (button == null)
        {
            Console.WriteLine(known.Count == 0 ? "unknown: " + method : method + " can't be pressed now");
            return;
        }
        var call = controller.GetType().GetMethod(method);
        // The method is found by name alone; one with a parameter gets the argument text, or null
        // when none was given, and a method without parameters ignores any argument.
        call.Invoke(controller, call.GetParameters().Length == 0 ? null : new object[] { arg });
        frames(1);
    }

    /// <summary>
    /// Texts, sprites, buttons that can't be pressed and the sounds playing.
    /// </summary>
    static void show()
    {
        Console.WriteLine("[" + sceneName + "]");
        // The walk is depth first, so lines follow the hierarchy; the children of an inactive
        // object are still visited, and each is skipped by its own activeInHierarchy.
        foreach (var go in Engine.objects())
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            var text = go.GetComponent<Text>();
            // Empty texts are left out, and newlines are escaped so that each object takes one
            // line.
            if (text != null && text.text.Length > 0)
            {
                Console.WriteLine(go.name + ": " + text.text.Replace("\n", "\\n"));
            }
            var image = go.GetComponent<Image>();
            if (image != null && image.sprite != null)
            {
                Console.WriteLine(go.name + ": [" + image.sprite.name + "]");
            }
            var sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.sprite != null)
            {
                // World sprites also print their position, which shows, for example, how high a
                // tower stands against the two lines.
                Console.WriteLine(go.name + ": [" + sprite.sprite.name + "] " + go.transform.position);
            }
            var button = go.GetComponent<Button>();
            if (button != null && !button.interactable)
            {
                Console.WriteLine(go.name + ": (can't be pressed)");
            }
            var sound = go.GetComponent<SoundController>();
            if (sound != null)
            {
                foreach (var source in new[] { sound.bgmStage, sound.seThunder, sound.seItem, sound.seBookSelect, sound.seBookOpen, sound.seBookChange })
                {
                    if (source != null && source.isPlaying)
                    {
                        Console.WriteLine("sound: " + source.clip.name + (source.loop ? " (loop)" : ""));
                        // A one-shot sound is marked as stopped once it is printed, so the next
                        // show leaves it out, while a looping sound keeps playing and is printed
                        // every time.
                        source.isPlaying = source.loop;
                    }
                }
            }
        }
    }

    static void load(string name)
    {
        sceneName = name;
        // The old buttons and book list go first, since takeSceneRequest has already destroyed
        // their objects.
        buttons.Clear();
        bookList = null;
        // Each scene gets a Canvas, the splash scene included.
        var canvas = node("Canvas", null);
        if (name == "SplashScene")
        {
            controllerOf<SplashController>();
        }
        else if (name == "StoryScene")
        {
            var story = controllerOf<StoryController>();
            story.image = add<Image>("image", canvas);
            story.text = add<Text>("text", canvas);
            story.btnNext = button("next", canvas);
        }
        else if (name == "HomeScene")
        {
            loadHome(controllerOf<HomeController>(), canvas);
        }
        else if (name == "MainDotScene")
        {
            loadMain(controllerOf<MainController>(), canvas);
        }
    }

    static void loadHome(HomeController home, GameObject canvas)
    {
        home.gameObject.AddComponent<SoundController>();
        home.kuma = node("kuma", null);
        home.kuma.AddComponent<SpriteRenderer>();
        home.textTitle = add<Text>("textTitle", canvas);
        home.textMsg = add<Text>("textMsg", canvas);
        home.textBook = add<Text>("textBook", canvas);
        home.textMoney = add<Text>("textMoney", canvas);
        // The list parent is also kept in bookList, so the book command finds the items that the
        // controller puts under it.
        home.contents = bookList = node("contents", canvas);
        // The list item template is taken out of the scene, so it is neither shown nor run, and
        // only its copies appear.
        var item = Engine.asset(node("BookListItem", null));
        home.prefabListItem = item.AddComponent<BookListItem>();
        home.prefabListItem.imageBook = add<Image>("imageBook", item);
        home.prefabListItem.imageKey = add<Image>("imageKey", item);
        home.prefabListItem.imageKey.sprite = new Sprite { name = "key" };
        home.prefabListItem.btnSelect = item.AddComponent<Button>();
        // These buttons are made only for the press command and are kept in no controller field;
        // each object is named after its method.
        button("goGame", canvas);
        button("goAbout", canvas);
        button("share", canvas);
        home.scoreData = node("scoreData", canvas);
        home.textHiscore = add<Text>("textHiscore", home.scoreData);
        home.textSumScore = add<Text>("textSumScore", home.scoreData);
        home.textRanking = add<Text>("textRanking", home.scoreData);
        home.textAllScore = add<Text>("textAllScore", home.scoreData);
        home.panelOpen = node("panelOpen", canvas);
        home.imageBook = add<Image>("imageBook", home.panelOpen);
        home.textBookTitle = add<Text>("textBookTitle", home.panelOpen);
        home.textCost = add<Text>("textCost", home.panelOpen);
        home.buttonOpen = button("openBook", home.panelOpen);
        home.buttonClose = button("closeBook", home.panelOpen);
        home.panelAbout = node("panelAbout", canvas);
        home.textAppMsg = add<Text>("textAppMsg", home.panelAbout);
        button("goApp", home.panelAbout);
        button("closeAbout", home.panelAbout);
        home.panelReview = node("panelReview", canvas);
        home.imgReviewGod = add<Image>("imgReviewGod", home.panelReview);
        home.imgReviewGod.sprite = new Sprite { name = "god" };
        home.textReviewMsg = add<Text>("textReviewMsg", home.panelReview);
        button("goReview", home.panelReview);
        button("goMatane", home.panelReview);
        button("goHell", home.panelReview);
    }

    // The heads of the tutorial towers stand between the blue line (y 1.5) and the red one
    // (y 3.5); a risen tower's head passes the game-over line (y 3.8).
    static void loadMain(MainController main, GameObject canvas)
    {
        main.soundController = main.gameObject.AddComponent<SoundController>();
        node("Main Camera", null).AddComponent<Camera>();
        main.canvas = canvas.AddComponent<Canvas>();
        main.layerTower = node("layerTower", null);
        // With no parent the y value is a world height, so the blue line stands at 1.5 and the red
        // one at 3.5.
        main.saveLine = node("saveLine", null, 1.5f);
        main.saveLine.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "line_blue" };
        main.deadLine = node("deadLine", null, 3.5f);
        main.deadLine.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "line_red" };
        main.textSoul = add<Text>("textSoul", canvas);
        main.textMsg = add<Text>("textMsg", canvas);
        // The score text template is kept out of the scene like the book list item.
        main.prefabScoreText = Engine.asset(node("ScoreText", null)).AddComponent<Text>();
        main.panelResult = node("panelResult", canvas);
        main.imgGameOver = add<Image>("imgGameOver", main.panelResult);
        main.textKamiOware = add<Text>("textKamiOware", main.panelResult);
        main.textSoulLabel = add<Text>("textSoulLabel", main.panelResult);
        main.resultTextScore = add<Text>("resultTextScore", main.panelResult);
        main.textRanking = add<Text>("textRanking", main.panelResult);
        main.textApple = add<Text>("textApple", main.panelResult);
        button("retry", main.panelResult);
        button("goHome", main.panelResult);
        button("share", main.panelResult);
        main.adObject = node("adObject", main.panelResult);
        // Two banners share each method, so press goApp uses AdApp, the first in the list, while
        // it is active and interactable.
        banner("AdNeko", "openBrowser", main.adObject);
        banner("AdApp", "goApp", main.adObject);
        banner("AdTerasene", "goApp", main.adObject);
        banner("AdTwitter", "openBrowser", main.adObject);
        main.textAdDetail = add<Text>("textAdDetail", main.panelResult);
    }

    static void banner(string name, string method, GameObject adObject)
    {
        // The object is renamed after the ad once it is registered: press still finds it by the
        // method name, and show prints the ad's name.
        var go = button(method, adObject).gameObject;
        go.name = name;
        go.AddComponent<Image>().sprite = new Sprite { name = name };
    }

    /// <summary>
    /// What the game's resources folder holds under Prefabs/THEME/ for every theme.
    /// </summary>
    static GameObject prefab(string path)
    {
        var name = Path.GetFileName(path);
        // Prefabs/THEME/Tower and Prefabs/Tower both give a Tower; any other file name, or a path
        // outside Prefabs/, gives null.
        if (!path.StartsWith("Prefabs/") || Array.IndexOf(PREFABS, name) < 0)
        {
            return null;
        }
        var go = Engine.asset(node(name, null));
        // The sprite carries the full requested path as its name, so show reveals which theme was
        // loaded.
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = path };
        if (name == "Tower")
        {
            // A Tower's head child sits 5 units above the tower's own origin.
            go.AddComponent<Tower>().head = node("head", go, 5f);
        }
        return go;
    }

    static T controllerOf<T>() where T : MonoBehaviour, new()
    {
        // The controller's object is named after its type, sits at the scene's root and becomes
        // the target of press.
        var result = node(typeof(T).Name, null).AddComponent<T>();
        controller = result;
        return result;
    }

    static GameObject node(string name, GameObject parent, float y = 0f)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            // With false the local position is kept, so y is then measured from the parent; a
            // root's y is a world height.
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = new Vector3(0f, y, 0f);
        return go;
    }

    static T add<T>(string name, GameObject parent) where T : Component, new()
    {
        return node(name, parent).AddComponent<T>();
    }

    static Button button(string method, GameObject parent)
    {
        // The button is named after its method and registered for press; no click listener is
        // added, since press calls the controller method directly.
        var result = add<Button>(method, parent);
        buttons.Add(new KeyValuePair<Button, string>(result, method));
        return result;
    }
}
