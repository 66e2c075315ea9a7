// The Player's host: starts the first scene, runs frames and carries out the stdin commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    /// <summary>
    /// Keeps only the quit flag of its own and otherwise drives the static EngineHost, SceneTable
    /// and SceneManager, so build it once, call Start, and then alternate Execute and Tick.
    /// </summary>
    public class PlayerHost
    {
        public const string FirstScene = "Splash";
        /// <summary>
        /// Lets reflection reach private and static members as well as public instance ones; Click
        /// uses it to look up methods, and FindField uses it with DeclaredOnly.
        /// </summary>
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// Becomes true after a "quit" command or when EngineHost reports a quit request; Program's
        /// loop stops on it.
        /// </summary>
        public bool Quit { get { return quit || EngineHost.QuitRequested; } }
        bool quit;

        /// <summary>
        /// Creates the prefs folder, resets EngineHost, and then sets the static state that the
        /// engine host and the scene table read before the first scene loads.
        /// </summary>
        public PlayerHost(string configUrl, string prefsFolder)
        {
            Directory.CreateDirectory(prefsFolder);
            EngineHost.Reset();
            EngineHost.PrefsFolder = prefsFolder;
            SceneTable.ConfigUrl = configUrl;
            SceneTable.Install();
        }

        /// <summary>
        /// Loads "Splash" through SceneManager, once, before frames start.
        /// </summary>
        public void Start()
        {
            SceneManager.LoadScene(FirstScene);
        }

        public void Tick(float deltaTime)
        {
            EngineHost.Tick(deltaTime);
        }

        /// <summary>Runs one command line; returns the seconds to wait before the next command.</summary>
        public double Execute(string line, TextWriter output)
        {
            // A blank or all-space line returns 0 at once, with no output and no flush.
            line = line.Trim();
            if (line.Length == 0) return 0;
            // The verb is the text up to the first space, and rest is what follows it, trimmed;
            // e.g. "show  LobbyMainView" gives verb "show" and rest "LobbyMainView".
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            try
            {
                // Anything a command throws, including a bad wait number, lands in the catch
                // below, so one bad line never stops the session.
                switch (verb)
                {
                    case "click":
                        Click(rest, output);
                        break;
                    case "type":
                        TypeText(rest, output);
                        break;
                    case "show":
                        output.Write(Show(rest));
                        break;
                    case "wait":
                        // "wait 1.5" returns 1.5 with no output, read in the invariant culture so
                        // a comma is never the decimal mark.
                        return double.Parse(rest, CultureInfo.InvariantCulture);
                    case "scene":
                        // Prints the active scene's name, then each root object's name indented by
                        // two spaces.
                        output.WriteLine("scene: " + SceneManager.GetActiveScene().name);
                        foreach (var root in Roots()) output.WriteLine("  " + root.name);
                        break;
                    case "quit":
                        // Only sets the flag; the caller's loop sees Quit on its next pass.
                        quit = true;
                        break;
                    default:
                        output.WriteLine("unknown command: " + verb);
                        break;
                }
            }
            catch (Exception e)
            {
                // Method.Invoke wraps a thrown exception in TargetInvocationException, so the
                // inner exception's message is printed when there is one.
                output.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            // Flushes so the reader of the output sees each reply at once; every verb except a
            // successful wait reaches this line.
            output.Flush();
            return 0;
        }

        public static IEnumerable<GameObject> Roots()
        {
            // FindObjectsOfType returns only active objects, so this yields the active objects
            // that have no parent.
            return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject);
        }

        /// <summary>click Type.Method [args]: calls the method on the active instance, as its button would.</summary>
        public object Click(string rest, TextWriter output)
        {
            // The first token is Type[index].Method; the remaining tokens are the arguments, and
            // repeated spaces make no empty arguments.
            string[] parts = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            SplitMember(parts[0], out Type type, out int index, out string name);
            string[] args = parts.Skip(1).ToArray();
            // Among methods of that name, this takes the one whose parameter count is closest to
            // the argument count; with 2 arguments, overloads of 1 and 3 parameters tie, and the
            // stable OrderBy keeps whichever GetMethods listed first.
            MethodInfo method = type.GetMethods(All).Where(m => m.Name == name)
                .OrderBy(m => Math.Abs(m.GetParameters().Length - args.Length)).FirstOrDefault();
            if (method == null) throw new MissingMethodException(type.Name, name);
            // A static method needs no instance, so no object lookup happens and no "no active"
            // error can arise.
            object target = method.IsStatic ? null : Instance(type, index);
            ParameterInfo[] ps = method.GetParameters();
            // A text argument last takes the rest of the line, spaces and all.
            if (ps.Length > 0 && args.Length > ps.Length && ps[ps.Length - 1].ParameterType == typeof(string))
                args = args.Take(ps.Length - 1).Concat(new[] { string.Join(" ", args.Skip(ps.Length - 1)) }).ToArray();
            // Missing arguments take the parameter's default, else the type's zero value, else
            // null; extra arguments are dropped when the last parameter is not a string.
            object[] values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                values[i] = i < args.Length ? Convert(args[i], ps[i].ParameterType)
                    : ps[i].HasDefaultValue ? ps[i].DefaultValue
                    : ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
            }
            object result = method.Invoke(target, values);
            // A null output runs the click silently, for callers that only want the return value.
            if (output != null) output.WriteLine("clicked " + type.Name + "." + name);
            return result;
        }

        /// <summary>type Type.field text: sets the text of that InputField or Text field.</summary>
        public void TypeText(string rest, TextWriter output)
        {
            // The text is everything after the first space, spaces included; with no text the
            // control is set to the empty string.
            int space = rest.IndexOf(' ');
            string member = space < 0 ? rest : rest.Substring(0, space);
            string text = space < 0 ? string.Empty : rest.Substring(space + 1);
            SplitMember(member, out Type type, out int index, out string name);
            object target = Instance(type, index);
            // The field can be private and declared on a base class, which is why FindField walks
            // the type chain.
            FieldInfo field = FindField(type, name);
            object control = field.GetValue(target);
            // The "text" property is found by name on whatever object the field holds, so Text,
            // InputField and the TextMeshPro controls all work; a null field throws and is
            // reported by Execute.
            PropertyInfo textProperty = control.GetType().GetProperty("text");
            textProperty.SetValue(control, text);
            if (output != null) output.WriteLine("typed " + type.Name + "." + name);
        }

        /// <summary>show [Type]: the path and text of every active text control and progress bar (under that instance).</summary>
        public string Show(string typeName)
        {
            Transform under = null;
            // With a type name, only controls under the first active instance of that type are
            // listed; the lookup throws when there is none.
            if (!string.IsNullOrEmpty(typeName)) under = ((Component)Instance(FindType(typeName))).transform;
            var sb = new StringBuilder();
            foreach (var component in Object.FindObjectsOfType<Component>())
            {
                bool slider = component is Slider;
                if (!slider && !IsTextControl(component)) continue;
                if (under != null && !IsUnder(component.transform, under)) continue;
                // A progress bar shows as its value, e.g. a download at 0.42.
                string text = slider ? ((Slider)component).value.ToString("0.##", CultureInfo.InvariantCulture)
                    : (string)component.GetType().GetProperty("text").GetValue(component);
                // Text controls with empty text are left out, so only visible words are listed.
                if (string.IsNullOrEmpty(text)) continue;
                // Each line reads like "LobbyCanvas/LobbyMainView/txtMoney: 1000".
                sb.Append(Path(component.transform)).Append(": ").AppendLine(text);
            }
            return sb.ToString();
        }

        static bool IsTextControl(Component c)
        {
            return c is Text || c is InputField || c is TMPro.TMP_Text || c is TMPro.TMP_InputField;
        }

        /// <summary>
        /// Counts the root itself as being under root.
        /// </summary>
        static bool IsUnder(Transform t, Transform root)
        {
            for (; t != null; t = t.parent) if (t == root) return true;
            return false;
        }

        static string Path(Transform t)
        {
            // Builds the path from the outermost parent down, e.g. a child "txtPrice" of
            // "btnTelPrice0" gives "btnTelPrice0/txtPrice".
            string path = t.name;
            for (t = t.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        /// <summary>The active instance, else an inactive one: a scene's button reaches its target either way.
        /// Type[i] picks the i-th active instance, for the several seats or slots of one scene.</summary>
        static object Instance(Type type, int index = 0)
        {
            // Index 2 returns the third active instance; past the active ones, only index 0 falls
            // back to FindObjectOfType with inactive objects included, so "Seat[2]" with two
            // active seats throws.
            Object[] active = Object.FindObjectsOfType(type);
            if (index < active.Length) return active[index];
            Object found = index == 0 ? Object.FindObjectOfType(type, true) : null;
            if (found == null) throw new InvalidOperationException("no active " + type.Name + (index > 0 ? "[" + index + "]" : ""));
            return found;
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                // DeclaredOnly at each level finds private fields of base classes, which GetField
                // on the derived type does not return, and a field nearer to the type wins.
                FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            throw new MissingFieldException(type.Name, name);
        }

        static void SplitMember(string text, out Type type, out int index, out string member)
        {
            // Splitting at the last dot keeps namespace dots in the type name; "SeatView[1].OnSit"
            // gives type SeatView, index 1 and member OnSit, while text with no dot makes
            // Substring throw, and Execute reports it.
            int dot = text.LastIndexOf('.');
            string typeName = text.Substring(0, dot);
            index = 0;
            // An index is read only when '[' comes after the first character, and it is the text
            // between '[' and the last character.
            int bracket = typeName.IndexOf('[');
            if (bracket > 0)
            {
                index = int.Parse(typeName.Substring(bracket + 1, typeName.Length - bracket - 2));
                typeName = typeName.Substring(0, bracket);
            }
            type = FindType(typeName);
            member = text.Substring(dot + 1);
        }

        public static Type FindType(string name)
        {
            // Matches either the full or the simple name; the first match in assembly order wins,
            // so a short name shared by two types resolves to the earlier one.
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = assembly.GetTypes().FirstOrDefault(x => x.FullName == name || x.Name == name);
                if (t != null) return t;
            }
            throw new TypeLoadException("no type " + name);
        }

        static object Convert(string text, Type type)
        {
            if (type == typeof(string)) return text;
            // Enum names are matched case-insensitively, bool.Parse takes "true" or "False", and
            // other types convert in the invariant culture, e.g. "1.5" becomes a float or double
            // as the parameter needs.
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type == typeof(bool)) return bool.Parse(text);
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
