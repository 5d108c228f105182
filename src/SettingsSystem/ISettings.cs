using System;
using UnityEngine;

namespace Timberborn.SettingsSystem
{
    /// <summary>
    /// Contract for the player settings shared across the game. Each value has a read-only
    /// property, an Update method and a Changed event. Listeners are told only when an update
    /// carries a value that differs from the stored one, so setting the same value twice raises the
    /// event once. The event passes the new value in its arguments. Handlers run before the stored
    /// value is replaced, so reading the property inside a handler still returns the previous
    /// value; handlers should use the event argument instead. Values start at their type defaults
    /// (0, false, null) until first updated, and no event is raised for that starting state.
    /// </summary>
    public interface ISettings
    {
        /// <summary>
        /// Determines whether to show debug messages or not.
        /// </summary>
        public bool Debug { get; }

        /// <summary>
        /// Invoked when the settings get changed.
        /// </summary>
        public event EventHandler<SettingChangedEventArgs<float>> SoundsVolumeChanged;

        /// <summary>
        /// Volume of the sounds played in the game.
        /// </summary>
        public float SoundsVolume { get; }

        /// <summary>
        /// Updates the SoundsVolume setting.
        /// </summary>
        public void UpdateSoundsVolume(float newValue);

        /// <summary>
        /// Invoked when the settings get changed.
        /// </summary>
        public event EventHandler<SettingChangedEventArgs<bool>> SoundsEnabledChanged;

        /// <summary>
        /// Configures whether the sound should get played in the game. It does not affect the game's content, UI and menu sounds and sound effects.
        /// </summary>
        public bool SoundsEnabled { get; }

        /// <summary>
        /// Updates the SoundsEnabled setting.
        /// </summary>
        public void UpdateSoundsEnabled(bool newValue);

        /// <summary>
        /// Invoked when the settings get changed.
        /// </summary>
        public event EventHandler<SettingChangedEventArgs<string>> GamepadMapsChanged;

        /// <summary>
        /// Name of the Gamepad Cursor Control key bindings set file.
        /// </summary>
        public string GamepadMaps { get; }

        /// <summary>
        /// Updates the GamepadMaps setting.
        /// </summary>
        public void UpdateGamepadMaps(string newValue);

        /// <summary>
        /// Invoked when the settings get changed.
        /// </summary>
        public event EventHandler<SettingChangedEventArgs<float>> CameraSensitivityChanged;

        /// <summary>
        /// Controls the move speed of the camera when using the mouse.
        /// </summary>
        public float CameraSensitivity { get; }

        /// <summary>
        /// Updates the CameraSensitivity setting.
        /// </summary>
        public void UpdateCameraSensitivity(float newValue);

        /// <summary>
        /// Invoked when the settings get changed.
        /// </summary>
        public event EventHandler<SettingChangedEventArgs<bool>> InvertMouseYChanged;

        /// <summary>
        /// Whether to invert the mouse rotation around the Y axis. Applies only to systems: Gamepad & Mouse+Keyboard.
        /// </summary>
        public bool InvertMouseY { get; }

        /// <summary>
        /// Updates the InvertMouseY setting.
        /// </summary>
        public void UpdateInvertMouseY(bool newValue);

        /// <summary>
        /// Invoked when the settings get changed.
        /// </summary>
        public event EventHandler<SettingChangedEventArgs<string>> LocalizationLanguageChanged;

        /// <summary>
        /// Language of the game and its UI.
        /// </summary>
        public string LocalizationLanguage { get; }

        /// <summary>
        /// Updates the LocalizationLanguage setting.
        /// </summary>
        public void UpdateLocalizationLanguage(string newValue);

        /// <summary>
        /// Reads a stored string, or the given default when the key was never set.
        /// </summary>
        public string GetSafeString(string key, string defaultValue);

        public void SetString(string key, string value);

        /// <summary>
        /// Reads a stored flag, or the given default when the key was never set.
        /// </summary>
        public bool GetBool(string key, bool defaultValue);

        public void SetBool(string key, bool value);
    }
}
