/*
 * Drives the app from the console: Main registers the scenes, opens anasayfa and passes each
 * non-blank input line to Run, which acts on Engine's live objects through reflection and returns
 * the screen as text. Find locates scripts by type name, searching active objects and their whole
 * subtrees, optionally inside one list row. Field reads a public UI field of such a script. After
 * tap, type, slide, key, camera and open, Engine.Settle runs before Screen prints the tree of
 * active objects through Print and Show. Frames, show, save, quit and unknown words return without
 * settling.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The start: opens the main menu, then reads one command a line, runs frames until the
    /// coroutines have settled and prints the screen.
    /// </summary>
    public static class Program
    {
        const string Help = "commands: tap Script.method [row] | type Script.field text | slide Script.field value | key Escape [frames] | camera file.png | frames N | open scene | show | save file.png | quit";

        public static void Main()
        {
            Console.OutputEncoding = Encoding.UTF8;
            Scenes.Register();
            Engine.OpenScene("anasayfa");
            Engine.Settle();
            Console.WriteLine(Screen());
            Console.WriteLine(Help);
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                try
                {
                    Console.WriteLine(Run(line));
                }
                catch (Exception e)
                {
                    // Invoke wraps an exception from the called method in
                    // TargetInvocationException, so its inner message is printed, and the loop
                    // then reads the next command.
                    Console.WriteLine("error: " + (e.InnerException ?? e).Message);
                }
            }
        }

        /// <summary>Runs one command and returns what the screen then shows.</summary>
        public static string Run(string line)
        {
            // Splits into at most three words, so the third keeps its inner spaces: "type
            // Form.name two words" sets the text to "two words".
            string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            // rest is the trimmed text after the command word, so camera and save accept paths
            // that contain spaces.
            string rest = line.Trim().Substring(w[0].Length).Trim();
            switch (w[0])
            {
                case "tap":
                    string[] target = w[1].Split('.');
                    object script = Find(target[0], w.Length > 2 ? w[2] : null);
                    // The method may be non-public and is called with no arguments; its exceptions
                    // come back wrapped, and Main's catch unwraps them.
                    script.GetType().GetMethod(target[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(script, null);
                    break;
                case "type":
                    Field<InputField>(w[1]).text = w.Length > 2 ? w[2] : string.Empty;
                    break;
                case "slide":
                    Field<Slider>(w[1]).value = float.Parse(w[2], System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "key":
                    // The key name must match a KeyCode member exactly; the optional frame count
                    // defaults to 1.
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]), w.Length > 2 ? int.Parse(w[2]) : 1);
                    break;
                case "camera":
                    Engine.CameraImage = Path.GetFullPath(rest);
                    break;
                case "frames":
                    // Runs exactly N frames and no Settle, so the screen shows the state after
                    // those frames only.
                    for (int i = 0; i < int.Parse(w[1]); i++) Engine.Frame();
                    return Screen();
                case "open":
                    Engine.OpenScene(w[1]);
                    break;
                case "show":
                    return Screen();
                case "save":
                    // Saves the texture of the first object in Engine.Objects order that has a
                    // Renderer; Scenes adds that Renderer to the OpenCVForUnitySample scripts.
                    Texture2D shown = (Texture2D)Engine.Objects.Select(g => g.GetComponent<Renderer>()).First(r => r != null).material.mainTexture;
                    File.WriteAllBytes(rest, shown.EncodeToPNG());
                    return "saved " + rest;
                case "quit":
                    Engine.QuitRequested = true;
                    return "bye";
                default:
                    return Help;
            }
            Engine.Settle();
            return Engine.QuitRequested ? "quit" : Screen();
        }

        /// <summary>The script of that type name, in the list row of that index when one is given.</summary>
        public static object Find(string type, string row)
        {
            // Given a row, only list rows qualify: active objects named exactly as the row whose
            // parent holds a GridLayoutGroup (ListView names rows 0, 1, 2, and so on). Each
            // candidate's subtree is searched, and inactive descendants are included.
            foreach (GameObject g in Engine.Objects.Where(o => o.activeInHierarchy && (row == null || (o.name == row && o.transform.parent != null && o.transform.parent.GetComponent<GridLayoutGroup>() != null))))
            {
                // Only the first MonoBehaviour of each object is compared, by its short type name.
                MonoBehaviour found = Descendants(g).Select(d => d.GetComponent<MonoBehaviour>()).FirstOrDefault(m => m != null && m.GetType().Name == type);
                if (found != null) return found;
            }
            throw new ArgumentException("no " + type + (row == null ? "" : " in row " + row) + " in scene " + Engine.SceneName);
        }

        static T Field<T>(string path) where T : class
        {
            string[] p = path.Split('.');
            object script = Find(p[0], null);
            return (T)script.GetType().GetField(p[1]).GetValue(script);
        }

        static System.Collections.Generic.IEnumerable<GameObject> Descendants(GameObject g)
        {
            yield return g;
            foreach (Transform t in g.transform)
                foreach (GameObject d in Descendants(t.gameObject)) yield return d;
        }

        /// <summary>The scene's name, then each active object's Text, InputField, Image, CanvasGroup and texture.</summary>
        public static string Screen()
        {
            StringBuilder s = new StringBuilder("== " + Engine.SceneName + " ==\n");
            foreach (GameObject root in Engine.Objects.Where(o => o.transform.parent == null && o.activeInHierarchy).ToList())
                Print(root, 0, s);
            return s.ToString().TrimEnd();
        }

        static void Print(GameObject g, int depth, StringBuilder s)
        {
            string state = string.Join("  ", new[]
            {
                Show(g.GetComponent<Text>(), t => "\"" + t.text.Replace("\n", "\\n") + "\""),
                Show(g.GetComponent<InputField>(), t => "[" + t.text + "]"),
                Show(g.GetComponent<Image>(), i => "image " + ((i.overrideSprite ?? i.sprite) == null ? "-" : (i.overrideSprite ?? i.sprite).name) + " " + i.color),
                Show(g.GetComponent<CanvasGroup>(), c => "alpha " + c.alpha + (c.blocksRaycasts ? " blocks" : "")),
                Show(g.GetComponent<Renderer>(), r => r.material.mainTexture == null ? "no texture" : "texture " + r.material.mainTexture.width + "x" + r.material.mainTexture.height)
            }.Where(x => x != null));
            // One line per object, indented two spaces per level; for example, Guncelle's durum
            // child prints as `  durum: "Testler güncellendi."`.
            s.Append(new string(' ', depth * 2)).Append(g.name).Append(state.Length > 0 ? ": " + state : "").Append('\n');
            foreach (Transform t in g.transform)
                if (t.gameObject.activeInHierarchy) Print(t.gameObject, depth + 1, s);
        }

        static string Show<T>(T c, Func<T, string> f) where T : class
        {
            Behaviour b = c as Behaviour;
            // Missing components and disabled Behaviours give null, which the Where in Print
            // drops; components that are not Behaviours always show.
            return c == null || (b != null && !b.enabled) ? null : f(c);
        }
    }
}
