/*
 * Names the string keys of the options dictionaries passed to EffectView.Init and GetDuration.
 * Several effect views here look keys up by literal strings equal to these values, such as
 * "directions", "triple", "targetPosition", "duration", "playDelay", "repeats" and "character".
 * Changing a constant's text therefore does not change those lookups.
 */
namespace Alsanor.Futurama
{
    public class EffectOptions
    {
        public const string DIRS = "directions";
        public const string TRIPLE = "triple";
        public const string HITPOINTS = "hitpoints";
        public const string HITPOINTS_START = "hitpointsStart";
        public const string SCORE = "score";
        public const string COLOR = "color";
        public const string TERMINATE_AFTER_RUNNING = "terminateAfterRunning";
        public const string TARGET_POSITION = "targetPosition";
        public const string TARGET_VIEW = "targetView";
        public const string COORDINATES = "coordinates";
        public const string TYPE = "type";
        public const string OFFSET = "offset";
        public const string STUNNED = "stunned";
        public const string DIRECTION = "direction";
        public const string COLOR_COUNT = "color_count";
        public const string VALUE = "value";
        public const string DURATION = "duration";
        public const string TARGET_LAYER = "target_layer";
        public const string PATH = "path";
        public const string REPEATS = "repeats";
        public const string CHARACTER = "character";
        public const string PLAY_DELAY = "playDelay";
        public const string INDEX = "index";
        public const string RESET_TIME = "resetTime";
        public const string SCALE = "scale";
        public const string ID = "id";
        public const string  CLEAR = "clear";
        public const string  ROTATION_DIRECTION = "rotationDirection";
        /// <summary>
        /// Values stored under the ROTATION_DIRECTION key, not keys themselves.
        /// </summary>
        public const string  ROTATION_DIRECTION_CW = "cw";
        public const string  ROTATION_DIRECTION_CCW = "ccw";
        public const string HAILSTORM_HIT_DATA_LIST = "hailstormHitData";
    }
}
