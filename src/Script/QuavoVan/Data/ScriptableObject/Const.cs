/*
 * Shared constants: the run-direction animator parameter names, default controller names, a reveal
 * time, physics layer names, preset status modifiers, a damage-history time, and min and max
 * bounds for each character stat. Animator and layer values are matched by exact string elsewhere,
 * so renaming one here needs the same change in the Unity assets.
 */
namespace QuavoVan
{
    public class Const
    {
        // ====================== COMMON ======================
        public const string RUN_DIRECTION_X = "move_x";
        public const string RUN_DIRECTION_Y = "move_y";

        // Controller Name
        public const string DEFAULT_CHARACTER_CONTROLLER_NAME = "DefaultCharacter";
        public const string DEFAULT_EQUIPMENT_CONTROLLER_NAME = "DefaultEquipment";
        public const string DEFAULT_PROJECTILE_CONTROLLER_NAME = "DefaultProjectile";
        public const string DEFAULT_BUFF_CONTROLLER_NAME = "DefaultBuff";
        public const string DEFAULT_PROP_CONTROLLER_NAME = "DefaultProp";
        public const string DEFAULT_VFX_HANDLER_NAME = "DefaultVfxHandler";

        // Time
        public const float BUSH_ACTION_REVEAL_TIME = 1;

        // Layer
        public const string DEFAULT_CHARACTER_LAYER = "Character";
        public const string DEFAULT_LAYER = "Default";
        public const string HARD_BLOCK_LAYER = "HardBlock";
        public const string SOFT_BLOCK_LAYER = "SoftBlock";
        public const string COLLISION_DETECTOR_LAYER = "Collider Detector";

        /// <summary>
        /// CharacterStatusModifier is a struct, so each read of these presets yields a copy, and
        /// changing a field on that copy leaves the shared preset unchanged.
        /// </summary>
        public static CharacterStatusModifier LOCK_MOVEMENT_STATUS = new CharacterStatusModifier() { statusType = CharacterStatusType.LockMovement, value = true };
        public static CharacterStatusModifier LOCK_ROTATION_STATUS = new CharacterStatusModifier() { statusType = CharacterStatusType.LockRotation, value = true };
        public static CharacterStatusModifier STUN_STATUS = new CharacterStatusModifier() { statusType = CharacterStatusType.Stun, value = true };

        // Stats
        public const float TAKE_DAMAGE_HISTORY_TIME = 3f;

        /// <summary>
        /// Strings used with the character's animator; like the run-direction names, they only take
        /// effect if the animator controller uses the same names.
        /// </summary>
        public class CharacterAnimationConst
        {
            public const string RUN_ANIMATION_NAME = "running";
            public const string RUN_ANIMATION_SPEED_NAME = "running_speed";

            public const string STUN_ANIMATION_NAME = "stun";

            public const string DIE_ANIMATION_NAME = "die";
        }

        /// <summary>
        /// Min and max bounds for the stat properties of CharacterBaseStatData, paired by name, for
        /// example EVADE_RATE with EvadeRate; this class only holds the numbers and applies none of
        /// them.
        /// </summary>
        public class CharacterStatConst
        {
            public const float HP_MAX = 99999;
            public const float HP_MIN = 0;

            public const float ATK_MAX = 99999;
            public const float ATK_MIN = 0;

            public const float DEF_MAX = 99999;
            public const float DEF_MIN = 0;

            public const float EVADE_RATE_MAX = 0.8f;
            public const float EVADE_RATE_MIN = 0f;

            public const float CRIT_RATE_MAX = 0.8f; 
            public const float CRIT_RATE_MIN = 0f;

            public const float MOVE_SPEED_MAX = 5f;
            public const float MOVE_SPEED_MIN = 0.5f;

            public const float ATTACK_SPEED_MAX = 3;
            public const float ATTACK_SPEED_MIN = 0.1f;

            public const float HP_GEN_MAX = 1000;
            public const float HP_GEN_MIN = 0;

            /// <summary>
            /// The percent-based regen range (0 to 9999) is separate from the flat regen range (0
            /// to 1000), so the two stats are clamped independently.
            /// </summary>
            public const float PERCENT_HP_GEN_MAX = 9999;
            public const float PERCENT_HP_GEN_MIN = 0;

            public const float LIFE_STEAL_MAX = 3;
            public const float LIFE_STEAL_MIN = 0;

            //Reload
            public const float RELOAD_SPEED_MAX = 2f;
            public const float RELOAD_SPEED_MIN = 0.1f;

            //Hero Skill Modify Time
            public const float HERO_CD_RATE_MAX = 2f;
            /// <summary>
            /// The minimum here is 1, so any clamped cooldown rate stays between 1 and 2.
            /// </summary>
            public const float HERO_CD_RATE_MIN = 1f;

            //Crit Rate Modify
            public const float CRIT_DAMAGE_RATE_MAX = 4;
            /// <summary>
            /// Clamping a crit damage rate of 1.0 to this range would give 1.5, and one of 5 would
            /// give 4; HEALING_MODIFY uses the same 1.5 to 4 bounds.
            /// </summary>
            public const float CRIT_DAMAGE_RATE_MIN = 1.5f;

            public const float HEALING_MODIFY_MAX = 4f;
            public const float HEALING_MODIFY_MIN = 1.5f;

            public const float TURN_SPEED_MAX = 30f;
            public const float TURN_SPEED_MIN = 0f;
        }
    }
}
