/*
 * Names the player skin and the attack, encounter and skill animations as string constants for
 * Spine calls.
 */
namespace Evolve.Util
{
    /// <summary>
    /// Spineのスキン名・アニメーション名-プロジェクト対応版
    /// </summary>
    public static class ProjectSpineUtil
    {
        public static class PLAYER
        {
            /// <summary>
            /// Spine's name for the skin every skeleton has.
            /// </summary>
            public const string DEFAULT_SKIN_NAME = "default";
            public const string MN_ATTACK_1 = "attack_1";
            public const string MN_ATTACK_2 = "attack_2";
            public const string MN_ENCOUNT = "encount";
            public const string MN_SKILL = "skill";
        }
    }
}
