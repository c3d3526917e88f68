/*
 * Holds one complete set of player settings: control sensitivity, grass amount, sound and music
 * volumes, draw distance, graphics and water quality, a sun shafts switch and the interface
 * language. The constructor reads each value from a JSON object and hands the matching static
 * default to the helper as the fallback. GetSerializedJson writes the values back under the same
 * keys the constructor reads, so its output can be passed to the constructor again to rebuild an
 * equal preset.
 */
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.GameSettings {
    public class GameSettingsPreset {
        public float ControlSensivity;
        public float GrassAmount;
        public float SoundVolume;
        public float MusicVolume;
        public float DrawDistance;
        public int GraphicsQuality;
        public int WaterQuality;
        public int SunShafts;
        public string CurrentLanguage;

        /// <summary>
        /// Fallbacks for fields the JSON lacks. Float settings are 0..1 fractions that
        /// SettingsManager scales, for example draw distance or grass density.
        /// </summary>
        private static float _defaultControlSensivity = 0.5f;
        private static float _defaultGrassAmount = 0.3f;
        private static float _defaultSoundVolume = 0.5f;
        private static float _defaultMusicVolume = 0.5f;
        private static float _defaultDrawDistance = 0.5f;
        private static int _defaultGraphicsQuality = 1;
        /// <summary>
        /// There is no initializer here, so the default is 0, as it is for the sun shafts default
        /// below. Sun shafts then start off, because SettingsManager enables them only when the
        /// value is 1.
        /// </summary>
        private static int _defaultWaterQuality;
        private static int _defaultSunShaftsQuality;

        public GameSettingsPreset(JSONObject presetJson, string language = "") {
            ControlSensivity = MyJsonHelper.GetFloatField(presetJson, "ControlSensivity", _defaultControlSensivity);
            GrassAmount = MyJsonHelper.GetFloatField(presetJson, "GrassAmount", _defaultGrassAmount);
            SoundVolume = MyJsonHelper.GetFloatField(presetJson, "SoundVolume", _defaultSoundVolume);
            MusicVolume = MyJsonHelper.GetFloatField(presetJson, "MusicVolume", _defaultMusicVolume);
            DrawDistance = MyJsonHelper.GetFloatField(presetJson, "DrawDistance", _defaultDrawDistance);
            GraphicsQuality = MyJsonHelper.GetIntField(presetJson, "GraphicsQuality", _defaultGraphicsQuality);
            WaterQuality = MyJsonHelper.GetIntField(presetJson, "WaterQuality", _defaultWaterQuality);
            SunShafts = MyJsonHelper.GetIntField(presetJson, "SunShafts", _defaultSunShaftsQuality);
            // A non-empty language argument wins over the stored one; SettingsManager passes the
            // system language when it builds from the reference preset. Otherwise the JSON field
            // is used, with "English" as the fallback.
            CurrentLanguage = !string.IsNullOrEmpty(language)
                ? language
                : MyJsonHelper.GetStringField(presetJson, "CurrentLanguage", "English");
        }

        /// <summary>
        /// The keys mirror the constructor's keys exactly; renaming one on only one side would make
        /// that setting silently fall back to its default on the next load.
        /// </summary>
        public JSONObject GetSerializedJson() {
            JSONObject returnJson = new JSONObject();
            returnJson.AddField("ControlSensivity", ControlSensivity);
            returnJson.AddField("GrassAmount", GrassAmount);
            returnJson.AddField("SoundVolume", SoundVolume);
            returnJson.AddField("MusicVolume", MusicVolume);
            returnJson.AddField("DrawDistance", DrawDistance);
            returnJson.AddField("GraphicsQuality", GraphicsQuality);
            returnJson.AddField("WaterQuality", WaterQuality);
            returnJson.AddField("SunShafts", SunShafts);
            returnJson.AddField("CurrentLanguage", CurrentLanguage);

            return returnJson;
        }
    }
}
