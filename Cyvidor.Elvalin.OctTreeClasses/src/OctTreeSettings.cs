using System;
using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.OctTreeClasses
{
    /// <summary>
    /// Настройки октарного дерева
    /// Основной узел не сохраняется в классе, т.к. дублирует значение SceneSize в OctTree
    /// </summary>
    public static class OctTreeSettings
    {
        public const Int32 LevelsCount = 3; //Количество уровней 
        public const Int32 LeafSize = 64; //Размер листа октарного дерева в единицах виртуального мира
        public static Vector3[] LevelsNodesCount = new Vector3[LevelsCount];
        public static Int32[] LevelsNodesSize = new Int32[LevelsCount];
    }
}
