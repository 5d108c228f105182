/*
 * Wraps one boolean camera option and persists it through the injected ISettings under a single
 * fixed key.
 */
using Timberborn.SettingsSystem;

namespace Timberborn.CameraSettingsSystem
{
    public class CameraSettings
    {
        private static readonly string UnlockZoomKey = "UnlockZoom";

        private readonly ISettings _settings;

        public CameraSettings(ISettings settings)
        {
            this._settings = settings;
        }

        public bool UnlockZoom
        {
            // Passes false as the default used when the key has no stored value.
            get => this._settings.GetBool(UnlockZoomKey, false);
            set => this._settings.SetBool(UnlockZoomKey, value);
        }
    }
}
