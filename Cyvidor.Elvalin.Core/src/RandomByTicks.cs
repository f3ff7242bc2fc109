using System;

namespace Cyvidor.Elvalin.Core
{
    /// <summary>
    /// Генератор случайных чисел, инициализированный текущим временем
    /// </summary>
    public static class RandomByTicks
    {
        private static readonly Random random = new Random((Int32)DateTime.Now.Ticks);

        /// <summary>
        /// Случайное число в диапазоне [min, max)
        /// </summary>
        public static Int32 Next(Int32 min, Int32 max)
        {
            lock (random)
            {
                return random.Next(min, max);
            }
        }
    }
}
