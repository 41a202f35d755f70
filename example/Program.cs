// The host: builds scene 0, then runs frames and feeds input from commands on standard input, one a
// line, as Unity's player and a player's hands would.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // Scene.Build copies this flag into GameManager.mobile_game and reads image_url while it
        // builds, so both must be set before LoadScene below.
        Scene.mobile = args.Contains("--mobile");
        int url_index = Array.IndexOf(args, "--image-url");
        // A trailing --image-url with no value after it is ignored, so image_url stays null and no
        // image object is made.
        if (url_index >= 0 && url_index + 1 < args.Length) Scene.image_url = args[url_index + 1];
        // A fixed seed gives Random the same values on each run, so the same commands replay the
        // same game.
        UnityEngine.Random.InitState(1);
        Scene.Register();
        // LoadScene clears every object and calls the builder Register stored for index 0, which
        // is Scene.Build.
        SceneManager.LoadScene(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A script's exception is logged and the host goes on, as Unity's console would.
            try
            {
                // Run gets the trimmed line, which the show command relies on when it cuts the
                // name after the first five characters.
                if (line.Trim() != "") Run(line.Trim());
            }
            catch (Exception e)
            {
                // Methods run through Call have their exceptions wrapped in
                // TargetInvocationException, so the inner exception carries the script's own
                // message.
                Console.WriteLine((e is TargetInvocationException ? e.InnerException : e).Message);
            }
        }
    }

    static float Number(string text)
    {
        // Invariant culture makes "0.5" parse alike on every machine; text that is not a number
        // throws a FormatException, which the loop in Main prints.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // Active objects come first, so that a prefab's children do not hide a live copy's.
    static GameObject Lookup(string name)
    {
        // The second search runs only when no active object has the name, so an inactive prefab or
        // hidden panel can still be shown or called.
        GameObject obj = Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? Engine.Objects.FirstOrDefault(o => o.name == name);
        if (obj == null) Console.WriteLine("no object named " + name);
        return obj;
    }

    static void Run(string line)
    {
        // Empty entries are dropped, so "frames  3" with two spaces still has two words; words[0]
        // always exists because Main passes only non-blank lines.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GameObject obj;
        switch (words[0])
        {
            // Each case checks its word count in its when clause; a known command with the wrong
            // count falls to default and is reported as unknown.
            case "frames" when words.Length == 2:
                for (int i = int.Parse(words[1]); i > 0; i--) Engine.Frame();
                break;
            case "hold" when words.Length == 2:
            case "release" when words.Length == 2:
                // hold marks the button held from the next frame, the one frame on which
                // GetButtonDown is true; release forgets it at once.
                Input.SetButton(words[1], words[0] == "hold");
                break;
            case "axis" when words.Length == 3:
                Input.SetAxis(words[1], Number(words[2]));
                break;
            case "touch" when words.Length == 3 && (words[1] == "down" || words[1] == "up"):
                if ((obj = Lookup("touch")) == null) break;
                if (words[1] == "down") obj.GetComponent<TouchController>().Down(words[2]);
                else obj.GetComponent<TouchController>().Up(words[2]);
                break;
            case "click" when words.Length == 2:
                if ((obj = Lookup(words[1])) == null) break;
                Button button = obj.GetComponent<Button>();
                // A button that exists but is not interactable is reported like a missing one, and
                // its onClick is not invoked.
                if (button != null && button.interactable) button.onClick.Invoke();
                else Console.WriteLine(words[1] + " has no button to click");
                break;
            case "call" when words.Length == 3 || words.Length == 4:
                // Skip(3) yields no argument or one, and Call picks a method with that many
                // parameters.
                if ((obj = Lookup(words[1])) != null) Call(obj, words[2], words.Skip(3).ToArray());
                break;
            case "slide" when words.Length == 3:
                if ((obj = Lookup(words[1])) != null) obj.GetComponent<Slider>().value = Number(words[2]);
                break;
            case "spawn" when words.Length == 4:
                // Find with a plain name searches only the direct children of prefabs; the copy
                // gets no parent, so it is not under the inactive prefabs object.
                Transform prefab = Engine.Objects.First(o => o.name == "prefabs").transform.Find(words[1]);
                if (prefab == null) Console.WriteLine("no prefab named " + words[1]);
                else UnityEngine.Object.Instantiate(prefab.gameObject, new Vector3(Number(words[2]), Number(words[3]), 0), Quaternion.identity);
                break;
            case "move" when words.Length == 4:
                if ((obj = Lookup(words[1])) != null) obj.transform.position = new Vector3(Number(words[2]), Number(words[3]), obj.transform.position.z);
                break;
            case "show" when words.Length >= 2:
                // The name is everything after "show ", so a name with spaces works: "show Main
                // Camera" looks up Main Camera.
                if ((obj = Lookup(line.Substring(5).Trim())) != null) Show(obj);
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    // A public method of a component, as a UI event would call it; a coroutine is started.
    static void Call(GameObject obj, string method_name, string[] arguments)
    {
        // The first component with a public instance method of that name and parameter count runs;
        // a same-named method with another count is passed over.
        foreach (MonoBehaviour component in obj.GetComponents<MonoBehaviour>())
        {
            MethodInfo method = component.GetType().GetMethod(method_name, BindingFlags.Public | BindingFlags.Instance);
            if (method == null || method.GetParameters().Length != arguments.Length) continue;
            // Each word is converted to its parameter's type, so "2" becomes the int 2 for an int
            // parameter and "0.5" a float; a word that cannot convert throws.
            object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(arguments[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            // A method returning an IEnumerator is started as a coroutine on its own component;
            // any other return value is dropped.
            if (method.Invoke(component, values) is IEnumerator routine) component.StartCoroutine(routine);
            return;
        }
        Console.WriteLine(obj.name + " has no method " + method_name);
    }

    static void Show(GameObject obj)
    {
        Console.WriteLine(obj.name + " active=" + obj.activeInHierarchy + " position=" + obj.transform.position + " tag=" + obj.tag + " layer=" + obj.layer);
        Type[] engine_types = { typeof(UnityEngine.Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };
        foreach (Component component in obj.GetComponents<Component>())
        {
            string type_name = component.GetType().Name;
            // The walk climbs base types until it reaches an engine class, and DeclaredOnly gives
            // each level only its own members, so no inherited member is printed twice.
            for (Type type = component.GetType(); !engine_types.Contains(type); type = type.BaseType)
            {
                const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                foreach (FieldInfo field in type.GetFields(flags)) Console.WriteLine("  " + type_name + "." + field.Name + "=" + Format(field.GetValue(component)));
                // Indexers are skipped, since GetValue without index values would throw for them.
                foreach (PropertyInfo property in type.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0))
                {
                    Console.WriteLine("  " + type_name + "." + property.Name + "=" + Format(property.GetValue(component)));
                }
            }
            // Behaviour is one of the types the walk stops at, so enabled is printed here.
            if (component is Behaviour behaviour) Console.WriteLine("  " + type_name + ".enabled=" + behaviour.enabled);
        }
    }

    static string Format(object value)
    {
        // A material is shown by its main texture, so a renderer's line gives the texture's name
        // and size, or null.
        if (value is Material material) value = material.mainTexture;
        if (value is Texture texture && texture != null) return texture.name + " " + texture.width + "x" + texture.height;
        if (value is UnityEngine.Object o) return o == null ? "null" : o.name;
        if (value == null) return "null";
        // String is tested before IEnumerable, since a string would otherwise print as a list of
        // its characters.
        if (value is string text) return text;
        // Items are formatted one by one, so a sprite list prints as [life_sprites_0,
        // life_sprites_1].
        if (value is IEnumerable list) return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        if (value is float number) return number.ToString(CultureInfo.InvariantCulture);
        return value.ToString();
    }
}
