/*
 * Keeps typed game settings, stores them in PlayerPrefs and pushes changes to listeners through
 * SendMessage. The first GetInstance call finds the scene's OptionManager and runs LoadOptions,
 * which builds one dictionary per value type and registers the menu defaults. A coroutine then
 * calls Sync on the next frame, so functions attached before then receive the loaded values.
 * Callers read through typed getters and write through Set overloads, and each Option<T> saves a
 * changed value and notifies its attached GameObject methods. A key lives in at most one of the
 * four dictionaries.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class OptionManager : MonoBehaviour
{
    /// <summary>
    /// Cached on the first GetInstance, so later calls neither search the scene nor reload options.
    /// </summary>
    private static OptionManager _instance;
    
    /// <summary>
    /// AddOption keeps each key in at most one of these maps, so Get and the Attach/Remove methods
    /// can stop at the first map that holds it.
    /// </summary>
    Dictionary<string, Option<bool>> booleanOptions;
    Dictionary<string, Option<int>> integerOptions;
    Dictionary<string, Option<float>> floatOptions;
    Dictionary<string, Option<string>> stringOptions;

    #region Singleton
    /// <summary>
    /// Every member that reads the four maps needs LoadOptions to have run, and that happens only
    /// here, on the first call.
    /// </summary>
    public static OptionManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = (OptionManager)FindObjectOfType(typeof(OptionManager));
            _instance.LoadOptions();
        }
        return _instance;
    }
    #endregion

    /// <summary>
    /// Runs once from GetInstance and replaces all four maps. Each default is registered with
    /// saveOption true, so a value stored in PlayerPrefs takes its place.
    /// </summary>
    private void LoadOptions()
    {
        Debug.Log("Initializing option manager");

        booleanOptions = new Dictionary<string, Option<bool>>();
        integerOptions = new Dictionary<string, Option<int>>();
        floatOptions = new Dictionary<string, Option<float>>();
        stringOptions = new Dictionary<string, Option<string>>();

        //hint: default options only include the values you can change via the menu
        AddOption("ShowPlayerNames", true, true);
        AddOption("InvertCamera", true, true);
        AddOption("ShowDamageIndicator", true, true);
        AddOption("ShowFramerate", false, true);
        AddOption("ShowPing", false, true);
        AddOption("ShowHud", true, true);
        AddOption("CrouchToggle", false, true);
        AddOption("AccuracyToggle", false, true);
        // The default's type picks the map: 0 is an int, so CrosshairStyle lives in integerOptions
        // and must be read with GetInt.
        AddOption("CrosshairStyle", 0, true);
        // The f suffix matters: a plain 1.0 is a double, which AddOption rejects with
        // ArrayTypeMismatchException.
        AddOption("CameraSensitivity", 1.0f, true);
        AddOption("AccuracyCameraSensitivity", 1.0f, true);

        StartCoroutine(DoSync());
    }

    //Temp hack to make sure everything is initialized correctly
    private IEnumerator DoSync()
    {
        yield return 0;
        Sync();
    }

    /// <summary>
    /// The runtime type of defaultVal picks the map, so AddOption("Volume", 5, true) makes an int
    /// option that float Set calls cannot reach. A key already in any map throws ArgumentException,
    /// and a null default throws at GetType. With saveOption true, the Option constructor loads any
    /// stored value.
    /// </summary>
    public void AddOption(string key, object defaultVal, bool saveOption)
    {
        System.Type type = defaultVal.GetType();

        if (booleanOptions.ContainsKey(key) || integerOptions.ContainsKey(key) ||
            floatOptions.ContainsKey(key) || stringOptions.ContainsKey(key))
        {
            throw new ArgumentException(string.Format("An option with the name \"{0}\" already exists", key));
        }

        if (type == typeof(bool))
        {
            booleanOptions.Add(key, new Option<bool>(key, (bool)defaultVal, saveOption));
        }
        else if (type == typeof(int))
        {
            integerOptions.Add(key, new Option<int>(key, (int)defaultVal, saveOption));
        }
        else if (type == typeof(float))
        {
            floatOptions.Add(key, new Option<float>(key, (float)defaultVal, saveOption));
        }
        else if (type == typeof(string))
        {
            stringOptions.Add(key, new Option<string>(key, (string)defaultVal, saveOption));
        }
        else
        {
            throw new ArrayTypeMismatchException(string.Format("This type \"{0}\"  is not supported", type));
        }
    }

    #region Getters
    //BooleanOptions
    public bool GetBool(string key)
    {
        // Each typed getter looks only in its own map, so GetBool on an int option throws
        // KeyNotFoundException even though the key exists.
        if (!booleanOptions.ContainsKey(key))
        {
            throw new KeyNotFoundException(string.Format("An option with the name {0} does not exist", key));
        }
        return booleanOptions[key].val;
    }
    //IntegerOptions
    public int GetInt(string key)
    {
        if (!integerOptions.ContainsKey(key))
        {
            throw new KeyNotFoundException(string.Format("An option with the name {0} does not exist", key));
        }

        return integerOptions[key].val;
    }
    //FloatOptions
    public float GetFloat(string key)
    {
        if (!floatOptions.ContainsKey(key))
        {
            throw new KeyNotFoundException(string.Format("An option with the name {0} does not exist", key));
        }

        return floatOptions[key].val;
    }
    //StringOptions
    public string GetString(string key)
    {
        if (!stringOptions.ContainsKey(key))
        {
            throw new KeyNotFoundException(string.Format("An option with the name {0} does not exist", key));
        }
        return stringOptions[key].val;
    }

    /// <summary>
    /// Returns the value boxed as object. Because keys are unique across maps, the bool, int,
    /// float, string search order changes only the number of lookups.
    /// </summary>
    public object Get(string key)
    {
        if (booleanOptions.ContainsKey(key))
        {
            return booleanOptions[key].val;
        }
        if (integerOptions.ContainsKey(key))
        {
            return integerOptions[key].val;
        }
        if (floatOptions.ContainsKey(key))
        {
            return floatOptions[key].val;
        }
        if (stringOptions.ContainsKey(key))
        {
            return stringOptions[key].val;
        }
        throw new KeyNotFoundException(string.Format("An option with the name {0} does not exist", key));
    }
    #endregion

    #region Setters
    //BooleanOptions
    public void Set(string key, bool val)
    {
        // Overloads are chosen by the argument's compile-time type: Set("CameraSensitivity", 1)
        // picks the int overload and throws, because that key is a float option; pass 1f.
        if (!booleanOptions.ContainsKey(key))
        {
            throw new KeyNotFoundException(string.Format("An option with the name {0} does not exist", key));
        }
        // Goes through Option.val, which saves and notifies only when the new value differs from
        // the current one.
        booleanOptions[key].val = val;
    }

    //IntegerOptions
    public void Set(string key, int val)
    {
        if (!integerOptions.ContainsKey(key))
        {
            throw new KeyNotFoundException(string.Format("An option with the name {0} does not exist", key));
        }
        integerOptions[key].val = val;
    }

    //FloatOptions
    public void Set(string key, float val)
    {
        if (!floatOptions.ContainsKey(key))
        {
            throw new KeyNotFoundException(string.Format("An option with the name {0} does not exist", key));
        }
        floatOptions[key].val = val;
    }

    //StringOptions
    public void Set(string key, string val)
    {
        if (!stringOptions.ContainsKey(key))
        {
            throw new KeyNotFoundException(string.Format("An option with the name {0} does not exist", key));
        }
        stringOptions[key].val = val;
    }
    #endregion

    #region Attach/Remove
    /// <summary>
    /// The listener is not called now, only on the next change or Sync. Attaching the same target
    /// and function twice makes it run twice per notification.
    /// </summary>
    public void AttachFunction(string optionName, GameObject target, string functionName)
    {
        Debug.Log(string.Format("Attaching to \"{0}\", target name: \"{1}\", function name: \"{2}\"",
                                 optionName, target, functionName));

        if (booleanOptions.ContainsKey(optionName))
        {
            booleanOptions[optionName].AddFunction(target, functionName);
        }
        else if (integerOptions.ContainsKey(optionName))
        {
            integerOptions[optionName].AddFunction(target, functionName);
        }
        else if (floatOptions.ContainsKey(optionName))
        {
            floatOptions[optionName].AddFunction(target, functionName);
        }
        else if (stringOptions.ContainsKey(optionName))
        {
            stringOptions[optionName].AddFunction(target, functionName);
        }
        else
        {
            throw new KeyNotFoundException(string.Format("An option with the name {0} does not exist", optionName));
        }
    }

    /// <summary>
    /// Marks only the first matching listener invalid. It is skipped at once and dropped at the end
    /// of the next Sync; an unknown listener is ignored, but an unknown option name throws.
    /// </summary>
    public void RemoveFunction(string optionName, GameObject target, string functionName)
    {
        if (booleanOptions.ContainsKey(optionName))
        {
            booleanOptions[optionName].RemoveFunction(target, functionName);
        }
        else if (integerOptions.ContainsKey(optionName))
        {
            integerOptions[optionName].RemoveFunction(target, functionName);
        }
        else if (floatOptions.ContainsKey(optionName))
        {
            floatOptions[optionName].RemoveFunction(target, functionName);
        }
        else if (stringOptions.ContainsKey(optionName))
        {
            stringOptions[optionName].RemoveFunction(target, functionName);
        }
        else
        {
            throw new KeyNotFoundException(string.Format("An option with the name {0} does not exist", optionName));
        }
    }

    public void RemoveAllFunctions(string optionName)
    {
        if (booleanOptions.ContainsKey(optionName))
        {
            booleanOptions[optionName].RemoveAllFunctions();
        }
        else if (integerOptions.ContainsKey(optionName))
        {
            integerOptions[optionName].RemoveAllFunctions();
        }
        else if (floatOptions.ContainsKey(optionName))
        {
            floatOptions[optionName].RemoveAllFunctions();
        }
        else if (stringOptions.ContainsKey(optionName))
        {
            stringOptions[optionName].RemoveAllFunctions();
        }
        else
        {
            throw new KeyNotFoundException(string.Format("An option with the name {0} does not exist", optionName));
        }
    }
    #endregion

    //Manual bulk sync, useful when you're disabled stuff
    //use when attach/ detach is not an option
    public void Sync()
    {
        // Re-sends every option's current value to its listeners even when nothing changed, going
        // through bool, int, float and string options in that order.
        foreach (var option in booleanOptions.Values)
        {
            option.Sync();
        }
        foreach (var option in integerOptions.Values)
        {
            option.Sync();
        }
        foreach (var option in floatOptions.Values)
        {
            option.Sync();
        }
        foreach (var option in stringOptions.Values)
        {
            option.Sync();
        }
    }

    #region Option

    /// <summary>
    /// One named value: its default, its current value, whether it persists, and the GameObject
    /// methods to notify.
    /// </summary>
    class Option<T>
    {
        /// <summary>
        /// With this prefix, option "ShowHud" is stored under the PlayerPrefs key
        /// "Options.ShowHud".
        /// </summary>
        private const string KeyBasePath = "Options.";

        private System.Type type;
        private string KeyPath;

        /// <summary>
        /// RemoveFunction clears isValid. Because this is a value type, the changed copy must be
        /// written back into the list.
        /// </summary>
        private struct AttachedFunction
        {
            public GameObject target;
            public string functionName;
            public bool isValid;

            public AttachedFunction(GameObject target, string functionName)
            {
                this.target = target;
                this.functionName = functionName;
                isValid = true;
            }
        }
        private List<AttachedFunction> attachedFunctions;

        public readonly bool saveOption;
        public readonly T defaultVal;

        private T _val;

        /// <summary>
        /// With saveOption, the start value comes from GetVal, which falls back to defaultVal when
        /// nothing is stored. Without it, no PlayerPrefs read happens.
        /// </summary>
        public Option(string key, T defaultVal, bool saveOption)
        {
            attachedFunctions = new List<AttachedFunction>(2);

            type = typeof(T);
            this.saveOption = saveOption;
            this.defaultVal = defaultVal;
            KeyPath = KeyBasePath + key;

            if (saveOption)
            {
                //Check if a value for this key already exists
                _val = (T)GetVal();
            }
            else
            {
                _val = defaultVal;
            }
        }
        public T val
        {
            get
            {
                return _val;
            }
            set
            {
                // Setting an equal value returns early with no save and no Sync, so listeners are
                // not told; call Sync to re-broadcast.
                if (!_val.Equals(value))
                {
                    _val = value;
                    if (saveOption)
                    {
                        SaveVal();
                    }
                    Sync();
                }
            }
        }

        public void AddFunction(GameObject target, string functionName)
        {
            attachedFunctions.Add(new AttachedFunction(target, functionName));
        }

        public void RemoveFunction(GameObject target, string functionName)
        {
            int index = attachedFunctions.FindIndex(a => a.target == target && a.functionName == functionName);
            if (index >= 0)
            {
                var function = attachedFunctions[index];
                function.isValid = false;
                attachedFunctions[index] = function;
            }
        }

        public void RemoveAllFunctions()
        {
            attachedFunctions.Clear();
        }

        public void Sync()
        {
            // Indexed, not enumerated: a listener's RemoveFunction writes its entry back, which
            // would break an enumeration.
            for (int i = 0; i < attachedFunctions.Count; i++)
            {
                var function = attachedFunctions[i];
                // Under Unity's == operator a destroyed target compares equal to null, so it is
                // skipped but stays in the list.
                if (function.target != null && function.functionName != string.Empty && function.isValid)
                {
                    Debug.Log(string.Format("Calling GameObject \"{0}\" function \"{1}\" with value \"{2}\"",
                            function.target, function.functionName, _val));

                    // With DontRequireReceiver, a target that lacks the method is ignored instead
                    // of raising an error.
                    function.target.SendMessage(function.functionName, _val, SendMessageOptions.DontRequireReceiver);
                }
            }
            // Drops every entry RemoveFunction has marked, including any a listener marked during
            // this pass.
            attachedFunctions.RemoveAll(a => !a.isValid);
        }

        #region GetterSetter
        /// <summary>
        /// A bool is stored as an int: 1 reads as true and any other number as false.
        /// </summary>
        private object GetVal()
        {
            if (!PlayerPrefs.HasKey(KeyPath))
            {
                return defaultVal;
            }

            if (type == typeof(bool))
            {
                return PlayerPrefs.GetInt(KeyPath) == 1;
            }
            else if (type == typeof(int))
            {
                return PlayerPrefs.GetInt(KeyPath);
            }
            else if (type == typeof(float))
            {
                return PlayerPrefs.GetFloat(KeyPath);
            }
            else if (type == typeof(string))
            {
                return PlayerPrefs.GetString(KeyPath);
            }
            else
            {
                throw new ArrayTypeMismatchException(string.Format("This type \"{0}\"  is not supported", type));
            }
        }

        /// <summary>
        /// Writes _val under KeyPath in the PlayerPrefs form for its type, with a bool saved as 1
        /// or 0 to match GetVal.
        /// </summary>
        private void SaveVal()
        {
            if (type == typeof(bool))
            {
                PlayerPrefs.SetInt(KeyPath, (bool)Convert.ChangeType(_val, typeof(bool)) ? 1 : 0);
            }
            else if (type == typeof(int))
            {
                PlayerPrefs.SetInt(KeyPath, (int)Convert.ChangeType(_val, typeof(int)));
            }
            else if (type == typeof(float))
            {
                PlayerPrefs.SetFloat(KeyPath, (float)Convert.ChangeType(_val, typeof(float)));
            }
            else if (type == typeof(string))
            {
                PlayerPrefs.SetString(KeyPath, (string)Convert.ChangeType(_val, typeof(string)));
            }
            else
            {
                throw new ArrayTypeMismatchException(string.Format("This type \"{0}\" is not supported", type));
            }
        }
        #endregion
    }
    #endregion
}
