/*
 * Holds six typed settings in fields, plus a loose key-value store for strings and flags. Each
 * Update method passes the old and new value to InvokeChanged, which raises the setting's event
 * only when the two differ, and then stores the new value. The typed settings and the key-value
 * store are independent of each other.
 */
using System;
using System.Collections.Generic;

namespace Timberborn.SettingsSystem
{
    public class Settings : ISettings
    {
        private float soundsVolume;
        private bool soundsEnabled;
        private string gamepadMaps;
        private float cameraSensitivity;
        private bool invertMouseY;
        private string localizationLanguage;
        /// <summary>
        /// String and bool entries share one dictionary, so writing a key with SetBool replaces
        /// whatever SetString stored under that key.
        /// </summary>
        private readonly Dictionary<string, object> values = new();

        public bool Debug { get; }
        public event EventHandler<SettingChangedEventArgs<float>> SoundsVolumeChanged;
        public float SoundsVolume => soundsVolume;
        public event EventHandler<SettingChangedEventArgs<bool>> SoundsEnabledChanged;
        public bool SoundsEnabled => soundsEnabled;
        public event EventHandler<SettingChangedEventArgs<string>> GamepadMapsChanged;
        public string GamepadMaps => gamepadMaps;
        public event EventHandler<SettingChangedEventArgs<float>> CameraSensitivityChanged;
        public float CameraSensitivity => cameraSensitivity;
        public event EventHandler<SettingChangedEventArgs<bool>> InvertMouseYChanged;
        public bool InvertMouseY => invertMouseY;
        public event EventHandler<SettingChangedEventArgs<string>> LocalizationLanguageChanged;
        public string LocalizationLanguage => localizationLanguage;
        
        public void UpdateSoundsVolume(float newValue)
        {
            // The event fires before the field is assigned, so a handler reading SoundsVolume
            // still sees the old value and must take the new one from the event args.
            InvokeChanged(SoundsVolumeChanged, soundsVolume, newValue);
            soundsVolume = newValue;
        }
        
        public void UpdateSoundsEnabled(bool newValue)
        {
            InvokeChanged(SoundsEnabledChanged, soundsEnabled, newValue);
            soundsEnabled = newValue;
        }
        
        public void UpdateGamepadMaps(string newValue)
        {
            InvokeChanged(GamepadMapsChanged, gamepadMaps, newValue);
            gamepadMaps = newValue;
        }
        
        public void UpdateCameraSensitivity(float newValue)
        {
            InvokeChanged(CameraSensitivityChanged, cameraSensitivity, newValue);
            cameraSensitivity = newValue;
        }
        
        public void UpdateInvertMouseY(bool newValue)
        {
            InvokeChanged(InvertMouseYChanged, invertMouseY, newValue);
            invertMouseY = newValue;
        }
        
        public void UpdateLocalizationLanguage(string newValue)
        {
            InvokeChanged(LocalizationLanguageChanged, localizationLanguage, newValue);
            localizationLanguage = newValue;
        }
        
        /// <summary>
        /// Falls back to the default when the key is missing or its value is not a string, for
        /// example after SetBool on that key or after SetString with null.
        /// </summary>
        public string GetSafeString(string key, string defaultValue) =>
            values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;

        public void SetString(string key, string value) => values[key] = value;

        /// <summary>
        /// Returns the default when the key is missing or its value is not a bool, for example
        /// after SetString on that key.
        /// </summary>
        public bool GetBool(string key, bool defaultValue) =>
            values.TryGetValue(key, out object value) && value is bool flag ? flag : defaultValue;

        public void SetBool(string key, bool value) => values[key] = value;

        private void InvokeChanged<T>(EventHandler<SettingChangedEventArgs<T>> changedEvent, T previousValue, T newValue)
        {
            // The static object Equals treats two nulls as equal and compares strings by content,
            // so updating SoundsVolume from 0.5 to 0.5 raises nothing.
            if (!Equals(previousValue, newValue))
            {
                // With no subscribers the event is null and nothing is invoked.
                changedEvent?.Invoke(this, new SettingChangedEventArgs<T>(newValue));
            }
        }
    }
}
