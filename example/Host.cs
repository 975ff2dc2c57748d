/*
 * Drives the game without a screen, from text. Main calls Start to reset Engine, register the
 * scene builders from Scenes, seed Random and load scene 0. It then feeds each input line to Run,
 * which turns a command into a button click, a slider value, or keys held over a number of
 * Engine.Frame calls. Status then reads the live objects through FindObjectsOfType, Game.Instance
 * and HUD.Instance into one line of key=value pairs. Engine.Quitting is the shared flag that ends
 * both the frame loop in Run and the read loop in Main.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Does the host's part: loads the menu, then plays from the commands on standard input and
    /// prints a status line after each.
    /// </summary>
    public static class Host
    {
        public static void Main()
        {
            Start();
            string line;
            // Reading stops at end of input or as soon as a command has set Engine.Quitting; the
            // status for that command is then replaced by quit.
            while (!Engine.Quitting && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with # are skipped and print nothing.
                if (line.Length > 0 && !line.StartsWith("#"))
                {
                    var status = Run(line);
                    Console.WriteLine(Engine.Quitting ? "quit" : status);
                }
            }
            // At end of input quit is still printed, so the output ends with quit whether the game
            // quit or the input ran out.
            if (!Engine.Quitting)
            {
                Console.WriteLine("quit");
            }
        }

        public static void Start()
        {
            // Order matters: Register has to store the scene builders before Load(0) can build the
            // menu.
            Engine.Reset();
            Scenes.Register();
            // A fixed seed makes the same command list give the same random numbers on every run.
            UnityEngine.Random.InitState(1);
            Engine.Load(0);
        }

        /// <summary>
        /// Runs one command (see README.md) and returns the status line.
        /// </summary>
        public static string Run(string command)
        {
            // A command with no words has no words[0] and throws. Example: "30 W A @2,-1" puts the
            // pointer at world point (2,-1), holds W and A for 30 frames, then releases them.
            var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words[0] == "click")
            {
                // A click advances one frame so the listener's effects show in the status; Find
                // throws if no object has that name.
                Find(words[1]).GetComponent<Button>().onClick.Invoke();
                Engine.Frame();
            }
            else if (words[0] == "slide")
            {
                var slider = Find(words[1]).GetComponent<Slider>();
                // A slider that is not interactable keeps its value, and slide never advances a
                // frame.
                if (slider.interactable)
                {
                    slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                }
            }
            else
            {
                // Only the first word starting with @ sets the pointer; its x,y are world
                // coordinates, turned into screen coordinates through the main camera.
                var pointer = words.FirstOrDefault(word => word.StartsWith("@"))?.Substring(1).Split(',');
                if (pointer != null)
                {
                    var world = new Vector3(float.Parse(pointer[0], CultureInfo.InvariantCulture), float.Parse(pointer[1], CultureInfo.InvariantCulture));
                    Input.mousePosition = Camera.main.WorldToScreenPoint(world);
                }
                // The remaining words are KeyCode names; Enum.Parse is case-sensitive and throws
                // on an unknown name.
                var keys = words.Skip(1).Where(word => !word.StartsWith("@")).Select(Enum.Parse<KeyCode>).ToArray();
                Array.ForEach(keys, Input.Press);
                // Keys are pressed before the first frame and released after the last; a count of
                // 0 presses and releases them with no frame between.
                for (int i = int.Parse(words[0]); i > 0 && !Engine.Quitting; i--)
                {
                    Engine.Frame();
                }
                Array.ForEach(keys, Input.Release);
            }
            return Status();
        }

        /// <summary>
        /// With several objects of that name, the first one FindObjectsOfType returns wins; with
        /// none, First throws.
        /// </summary>
        static GameObject Find(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().First(t => t.gameObject.name == name).gameObject;

        /// <summary>
        /// The invariant culture keeps a dot as decimal separator: F(2.5f) gives "2.50".
        /// </summary>
        static string F(float value, string format = "0.00") => value.ToString(format, CultureInfo.InvariantCulture);
        static string At(Component c, string format = "0.00") => F(c.transform.position.x, format) + "," + F(c.transform.position.y, format);
        static string List<T>(Func<T, string> describe) where T : Component
        {
            var found = UnityEngine.Object.FindObjectsOfType<T>();
            // Two enemies give "2:1.0,2.0;-3.0,0.5"; none gives just "0".
            return found.Length + (found.Length > 0 ? ":" + string.Join(";", found.Select(describe)) : "");
        }

        static string Status()
        {
            var status = $"t={F(Time.time)} scene={Engine.Scene}";
            // Scene 0 is the menu and has no Game or HUD. Only the options panel state, each
            // slider by its AudioSlider key (marked (off) when not interactable) and the mixer
            // parameters are printed.
            if (Engine.Scene == 0)
            {
                var audio = UnityEngine.Object.FindObjectOfType<AudioUIController>();
                var sliders = audio.GetComponentsInChildren<Slider>().Select(s => $" {s.GetComponent<AudioSlider>().Key}={F(s.value)}{(s.interactable ? "" : "(off)")}");
                var mixer = Scenes.Mixer.exposedParameters.Select(p => p.Key + ":" + F(p.Value, "0.0"));
                return status + $" options={(audio.AudioPanel.activeSelf ? "on" : "off")}{string.Concat(sliders)} mixer={string.Join(",", mixer)}";
            }
            var game = Game.Instance;
            var hud = HUD.Instance;
            // A mod slot whose image has no sprite prints none.
            var mods = new[] { hud.mod1, hud.mod2, hud.mod3, hud.mod4 }.Select(mod => mod.GetComponent<Image>().sprite?.name ?? "none");
            // With no player, both player and laser print none; the laser shows its second point
            // only when it has at least two.
            var player = game.Player == null ? "none" : At(game.Player.transform) + " health=" + game.Player.GetComponent<PlayerController>().Health;
            var laser = game.Player == null ? null : game.Player.GetComponent<LineRenderer>();
            return status + $" score={hud.score.GetComponent<TextMeshProUGUI>().text} hp={F(hud.hpb.localScale.x)} dash={F(hud.dash.localScale.x)}"
                + $" mods={string.Join(",", mods)} loading={F(hud.loadingScreen.alpha)} pause={F(hud.pauser.pauseMenu.alpha)} timescale={F(Time.timeScale)}"
                + $" lights={F(game.globalLights[0].intensity)}/{F(game.flashlight.intensity)} player={player}"
                + $" laser={(laser != null && laser.positionCount > 1 ? F(laser.GetPosition(1).x) + "," + F(laser.GetPosition(1).y) : "none")}"
                + $" obstacles={UnityEngine.Object.FindObjectsOfType<Obstacle>().Length} enemies={List<EnemyControl>(e => At(e, "0.0"))}"
                + $" enemybullets={UnityEngine.Object.FindObjectsOfType<Bullet>().Count(b => b.CompareTag("EnemyBullet"))}"
                + $" playerbullets={UnityEngine.Object.FindObjectsOfType<Bullet>().Count(b => b.CompareTag("Bullet"))}"
                + $" pickups={List<IPickUp>(p => p.GetType().Name + "@" + At(p, "0.0"))} shadows={UnityEngine.Object.FindObjectsOfType<ShadowCaster2D>().Length}";
        }
    }
}
