/*
 * Builds asset bundle names by joining a category prefix from ResourcesConfig.ASSETBUNDLE with an
 * id through StringUtil.ConnectStrAndInt.
 */
using UnityEngine;
using Evolve.Util;

namespace Evolve.Util
{
    /// <summary>
    /// アセットバンドル名ユーティリティ-プロジェクト対応版
    /// </summary>
    public static class ProjectABUtil
    {
        public static string GetNameByChara(int id)
        {
            return StringUtil.ConnectStrAndInt(ResourcesConfig.ASSETBUNDLE.CHARA, id, 7);
        }

        public static string GetNameByEnemy(int id)
        {
            return StringUtil.ConnectStrAndInt(ResourcesConfig.ASSETBUNDLE.ENEMY, id, 7);
        }

        public static string GetNameByBgm(int id)
        {
            return StringUtil.ConnectStrAndInt(ResourcesConfig.ASSETBUNDLE.BGM, id, 7);
        }

        public static string GetNameBySe(int id)
        {
            return StringUtil.ConnectStrAndInt(ResourcesConfig.ASSETBUNDLE.SE, id, 7);
        }

        public static string GetNameByCv(int mCharaId, int voiceType)//cv
        {
            // The voice type is zero-padded to seven digits by "D7"; for example, 3 becomes
            // "0000003" and follows an underscore.
            return StringUtil.ConnectStrAndInt(ResourcesConfig.ASSETBUNDLE.CV, mCharaId, 4)+ "_" + voiceType.ToString("D7");
        }
    }
}
