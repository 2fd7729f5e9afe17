using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the phone does around the game: starts the scene, turns typed lines into taps, drags and
/// waiting, and reads the screen back as text.
/// </summary>
public static class Session
{
    public const float SecondsPerLine = 2f;

    public static void Start()
    {
        CultureInfo phone = new CultureInfo("en-US");
        CultureInfo.DefaultThreadCurrentCulture = phone;
        CultureInfo.CurrentCulture = phone;

        Engine.Reset();
        Scene.Build();
        Engine.LoadScene();
        Engine.Step(SecondsPerLine);
    }

    /// <summary>
    /// One line of input: `Object.Method [arg]`, `touch dx dy` or `wait seconds`; then two seconds
    /// of game time pass.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;

        if (words[0] == "wait")
        {
            Engine.Step(float.Parse(words[1], CultureInfo.InvariantCulture));
        }
        else if (words[0] == "touch")
        {
            string[] delta = words[1].Split(' ');
            Touch touch = new Touch();
            touch.phase = TouchPhase.Moved;
            touch.position = new Vector2(Screen.width / 2, Screen.height / 2);
            touch.deltaPosition = new Vector2(float.Parse(delta[0], CultureInfo.InvariantCulture), float.Parse(delta[1], CultureInfo.InvariantCulture));
            Input.SetTouches(touch);
            Engine.Frame();
        }
        else
        {
            Tap(words[0], words.Length > 1 ? words[1] : null);
        }
        Engine.Step(SecondsPerLine);
    }

    /// <summary>
    /// A button wired to Method on the object of that name (an active one first): the first component
    /// that has the method (or a public field or property of that name, set to arg), else the GameObject.
    /// </summary>
    public static void Tap(string target, string arg = null)
    {
        int dot = target.LastIndexOf('.');
        if (dot < 0)
            throw new ArgumentException("expected Object.Method, got " + target);
        string objectName = target.Substring(0, dot);
        string method = target.Substring(dot + 1);

        GameObject go = Find(objectName);
        if (go == null)
            throw new ArgumentException("no object named " + objectName);

        foreach (Component component in go.GetComponents<Component>())
        {
            if (Call(component, method, arg))
                return;
        }
        if (!Call(go, method, arg))
            throw new ArgumentException(objectName + " has no method " + method);
    }

    public static GameObject Find(string name)
    {
        GameObject inactive = null;
        foreach (GameObject go in Engine.Objects)
        {
            if (go == null || go.name != name)
                continue;
            if (go.activeInHierarchy)
                return go;
            if (inactive == null)
                inactive = go;
        }
        return inactive;
    }

    static bool Call(object target, string method, string arg)
    {
        foreach (MethodInfo info in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
        {
            ParameterInfo[] parameters = info.GetParameters();
            if (info.Name != method || parameters.Length < (arg == null ? 0 : 1))
                continue;
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                if (i == 0 && arg != null)
                    values[i] = Value(arg, parameters[i].ParameterType);
                else if (parameters[i].HasDefaultValue)
                    values[i] = parameters[i].DefaultValue;
                else
                    values = null;
                if (values == null)
                    break;
            }
            if (values == null)
                continue;
            info.Invoke(target, values);
            return true;
        }
        // A control bound to a public field or property: the breath button held down, a toggle.
        FieldInfo field = target.GetType().GetField(method);
        PropertyInfo property = target.GetType().GetProperty(method);
        if (arg == null || (field == null && (property == null || !property.CanWrite)))
            return false;
        if (field != null)
            field.SetValue(target, Value(arg, field.FieldType));
        else
            property.SetValue(target, Value(arg, property.PropertyType));
        return true;
    }

    static object Value(string arg, Type type)
    {
        if (type.IsEnum)
            return Enum.Parse(type, arg);
        return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Each active, enabled Text that shows something, as `name: text`.</summary>
    public static string ScreenText()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject go in Engine.Objects)
        {
            if (go == null || !go.activeInHierarchy)
                continue;
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                screen.Append(go.name).Append(": ").Append(text.text).Append('\n');
        }
        return screen.ToString();
    }
}
