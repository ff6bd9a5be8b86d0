// The host's part: builds the Slings scene in code as the engine would load it, with placeholder
// art and clips, then turns typed host events into engine calls.
using Cinemachine;
using global::Games.Slings.CoreModules;
using H.Games.Slings.Baskets;
using H.Games.Slings.Configs;
using H.Games.Slings.CoreModules;
using H.Games.Slings.Customisation;
using H.Games.Slings.Drag;
using H.Games.Slings.Environment;
using H.Games.Slings.Player;
using HFramework.API;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace H.Games.Slings.Example
{
    /// <summary>
    /// The public fields hand built objects to the commands and to State: State reads Tutorial for
    /// the tutorial flag, and the fall command sends DeadTrigger to the cat.
    /// </summary>
    public class SlingsScene
    {
        /// <summary>
        /// Game time per simulated frame. Every command that reaches the end of Do runs one more
        /// frame, and wait 1 first runs about fifty, the float sum of 0.02 steps stopping near 1.
        /// </summary>
        private const float FRAME_TIME = 0.02f;

        public GameObject Tutorial;
        public GameObject TutorialFirstStep;
        public SpriteRenderer Background;
        public AudioSource Purring;
        public BoxCollider2D DeadTrigger;
        /// <summary>
        /// Passed as the other collider in the land and coin commands, so the
        /// GetComponent&lt;Cat&gt; checks in Basket and Coin find the cat.
        /// </summary>
        private BoxCollider2D catCollider;
        private InputController inputController;

        public SlingsScene(int width = 1080, int height = 1920)
        {
            (Screen.width, Screen.height) = (width, height);
            // Reset comes before the load, so the components built there subscribe to the new
            // Gameplay and Economy objects and not to ones a later Reset would replace.
            HApi.Reset();
            Engine.Load(Build);
            Engine.Frame(FRAME_TIME);
        }

        private void Build()
        {
            Make("Main Camera").AddComponent<Camera>().orthographicSize = CameraManager.DEFAULT_SIZE;
            var lens = Make("Virtual Camera", Make("Camera Manager").AddComponent<CameraManager>().transform);
            lens.AddComponent<CinemachineVirtualCamera>().m_Lens.OrthographicSize = CameraManager.DEFAULT_SIZE;

            var bounduary = Make("Bounduary").AddComponent<BounduaryController>();
            DeadTrigger = Make("Dead Trigger", bounduary.transform).AddComponent<BoxCollider2D>();
            DeadTrigger.size = new Vector2(80.0f, 10.0f);
            // Cat.OnTriggerEnter2D recognises this collider only by this tag, and through it the
            // fall command ends the run.
            DeadTrigger.gameObject.tag = Cat.DEAD_TRIGGER_TAG;
            Set(bounduary, "deadTrigger", DeadTrigger, "camAreaTrigger", Make("Camera Area", bounduary.transform).AddComponent<PolygonCollider2D>());
            // Two walls mirrored about x = 0; the wall command uses whichever one FindObjectOfType
            // returns.
            foreach (var x in new[] { -28.125f, 28.125f })
            {
                Make("Wall", bounduary.transform).AddComponent<Wall>().transform.position = new Vector3(x, 0.0f);
            }

            Background = Make("Background").AddComponent<SpriteRenderer>();
            Background.size = new Vector2(60.0f, 100.0f);
            var cat = Make("Cat").AddComponent<Cat>();
            catCollider = cat.gameObject.AddComponent<BoxCollider2D>();
            Set(cat, "body", cat.gameObject.AddComponent<Rigidbody2D>(), "skin", cat.gameObject.AddComponent<SpriteRenderer>());

            // Built as an asset so it acts as the template: BasketSpawner clones it through
            // basketPrefab, and the two scene baskets below are clones too.
            var basket = Make("Basket", null, true).AddComponent<Basket>();
            var rim = Make("Rim", basket.transform, true).AddComponent<BoxCollider2D>();
            Set(basket, "skin", basket.gameObject.AddComponent<SpriteRenderer>(), "colliders", new List<Collider2D> { rim });
            // isFirst is set on the clone and not on the template, so only this basket calls
            // SetFirstBasket in its Start and spawned baskets stay unflagged.
            Object.Instantiate(basket, new Vector3(-10.0f, -30.0f), Quaternion.identity).isFirst = true;
            Object.Instantiate(basket, new Vector3(10.0f, -5.0f), Quaternion.identity);

            var core = Make("Core");
            var (music, audio) = (core.AddComponent<AudioSource>(), core.AddComponent<AudioController>());
            Purring = core.AddComponent<AudioSource>();
            (music.clip, Purring.clip) = (Clip("music"), Clip("purring"));
            Set(audio, "background", music, "catPurring", Purring, "wallBounce", Clip("wall"), "blockerBounce", Clip("blocker"),
                "boxBounce", Clip("rim"), "deathList", new List<AudioClip> { Clip("death") }, "jumpList", new List<AudioClip> { Clip("jump") },
                "score", Clip("score"), "basketDunk", Clip("dunk"), "higscore", Clip("highscore"), "minAudioVelocity", 5.0f);
            Tutorial = Make("Tutorial");
            TutorialFirstStep = Make("Tutorial First Step", Tutorial.transform);
            inputController = core.AddComponent<InputController>();
            core.AddComponent<GamestateController>();
            var path = new[] { (0.0f, 8.0f), (-4.0f, 12.0f), (4.0f, 12.0f) }
                .Select(p => Set(new CoinPathElement(), "localPosition", new Vector3(p.Item1, p.Item2))).ToList();
            // Each tuple is read as (burstCount, burstAngle, burstRadius), in that order.
            var bursts = new[] { (5, 180.0f, 10.0f), (3, 90.0f, 5.0f) }
                .Select(b => Set(new CoinBurstData(), "burstCount", b.Item1, "burstAngle", b.Item2, "burstRadius", b.Item3)).ToList();
            // Art names its sprites 1, 2 and 3, so the Current lookups in SlingsCustomisation find
            // a sprite only when the save data's current id is one of these.
            var customisation = Set(ScriptableObject.CreateInstance<SlingsCustomisation>(), "saveData",
                ScriptableObject.CreateInstance<SlingsSaveData>(), "backgrounds", Art(), "baskets", Art(), "skins", Art());

            // Set returns its target, so the nested Set calls fill each module's own fields before
            // that module is stored in Core.
            Set(core.AddComponent<Core>(), "gameMaster", core.AddComponent<GameMaster>(), "player", cat,
                "scoreController", core.AddComponent<ScoreController>(), "inputController", inputController,
                "swipeController", Set(core.AddComponent<SwipeController>(), "dotPrefab", Make("Dot", null, true)),
                "basketSpawner", Set(core.AddComponent<BasketSpawner>(), "basketPrefab", basket, "coinPath", path),
                "coinSpawner", Set(core.AddComponent<CoinSpawner>(), "coinPrefab", Make("Coin", null, true).AddComponent<Coin>(),
                    "coinHeight", 8.0f, "burstsData", bursts),
                "uiController", Set(core.AddComponent<UiController>(), "tutorial", Tutorial, "tutorialFirstStep", TutorialFirstStep),
                "bgController", Set(Background.gameObject.AddComponent<BackgroundController>(), "bgTile", Background),
                "bounduary", bounduary, "audioController", audio, "customAsset", customisation);
        }

        // Runs one host event, then a frame, and returns the state line.
        public string Do(string command)
        {
            // RemoveEmptyEntries tolerates extra spaces. A blank line gives no words, so
            // FirstOrDefault yields null and the command falls to the help text.
            var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var cat = Core.Player.gameObject;
            switch (words.FirstOrDefault())
            {
                case "down":
                    // This frame before the press is separate from the one after the switch, so
                    // down costs two frames.
                    Engine.Frame(FRAME_TIME);
                    Input.Press(Point(words));
                    // The host's pause screen takes touches while it is up.
                    if (!HApi.Gameplay.IsPaused) inputController.OnPointerDown(new PointerEventData());
                    break;
                case "move": Input.Drag(Point(words)); break;
                case "up": Input.Release(Point(words)); break;
                // N counts from 1 in the order FindObjectsOfType returns, and an N past the count
                // throws, whose message Program prints. Basket ignores the landing unless the cat
                // has been thrown.
                case "land": Object.FindObjectsOfType<Basket>()[int.Parse(words[1]) - 1].gameObject.SendMessage("OnTriggerEnter2D", catCollider); break;
                // A Collision2D carrying only the cat is enough, because Wall and Basket check
                // only its gameObject for a Cat.
                case "wall": Object.FindObjectOfType<Wall>().gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = cat }); break;
                case "rim": Core.Game.NextBasket.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = cat }); break;
                case "coin":
                    // Picks the coin nearest the cat. With no coins, First throws and the line
                    // shows only the error message.
                    Object.FindObjectsOfType<Coin>().OrderBy(c => (c.transform.position - cat.transform.position).magnitude)
                        .First().gameObject.SendMessage("OnTriggerEnter2D", catCollider);
                    break;
                case "fall": cat.SendMessage("OnTriggerEnter2D", DeadTrigger); break;
                case "continue": HApi.Gameplay.Continue(); break;
                case "pause": HApi.Gameplay.Pause(words[1] == "on"); break;
                case "item": HApi.Economy.ActivateItem(new CustomizationID { categoryID = words[1], itemID = words[2] }); break;
                case "wait":
                    for (float time = 0.0f; time < Number(words[1]); time += FRAME_TIME) Engine.Frame(FRAME_TIME);
                    break;
                // Unknown and empty commands return here, before the trailing frame, so they
                // change nothing.
                default:
                    return "commands: down|move|up X Y, land N, wall, rim, coin, fall, continue, pause on|off, item CATEGORY ID, wait SECONDS";
            }
            Engine.Frame(FRAME_TIME);
            return State();
        }

        // Score, best, soft currency, baskets, cat, tutorial, and the sounds started since the last line.
        public string State()
        {
            var cat = Core.Player;
            var line = $"score {Core.ScoreController.CurrentScore} best {HApi.Gameplay.GetBestScore()} soft {HApi.Economy.GetSoftCurrency()}" +
                $" baskets {string.Join(" ", Object.FindObjectsOfType<Basket>().Select(b => (Vector2)b.transform.position))}" +
                $" cat {(cat.gameObject.activeSelf ? (Vector2)cat.transform.position : "hidden")}{(cat.isBallThrown ? " thrown" : "")}" +
                $" tutorial {(Tutorial.activeSelf ? "on" : "off")} sounds [{string.Join(" ", AudioSource.Started)}]";
            // Clearing after reading makes each line list only the sounds started since the
            // previous State call.
            AudioSource.Started.Clear();
            return line;
        }

        /// <summary>
        /// The parent is set even when it is null, which leaves the object at the root.
        /// </summary>
        private static GameObject Make(string name, Transform parent = null, bool isAsset = false)
        {
            var gameObject = new GameObject(name, isAsset);
            gameObject.transform.SetParent(parent);
            return gameObject;
        }

        // Fills serialized fields, as the engine does when it loads the scene.
        private static T Set<T>(T target, params object[] namesAndValues)
        {
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                target.GetType().GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public |
                    BindingFlags.NonPublic).SetValue(target, namesAndValues[i + 1]);
            }
            return target;
        }

        private static AudioClip Clip(string name) => new AudioClip { name = name };

        private static List<Sprite> Art() => new[] { "1", "2", "3" }.Select(id => new Sprite { name = id }).ToList();

        /// <summary>
        /// Reads X from the second word and Y from the third, so a short command throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static Vector2 Point(string[] words) => new Vector2(Number(words[1]), Number(words[2]));

        /// <summary>
        /// Invariant culture, so 0.5 parses with a dot whatever the machine's locale.
        /// </summary>
        private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
    }
}
