using System;
using Microsoft.Xna.Framework;

namespace Cyvidor.Elvalin.Core
{
    /// <summary>
    /// Вспомогательные математические функции
    /// </summary>
    public static class MathUtils
    {
        /// <summary>
        /// Высота треугольника, опущенная на сторону Z (X, Y, Z - длины сторон)
        /// </summary>
        public static Single TriangleHeight(Vector3 sides)
        {
            Single p = (sides.X + sides.Y + sides.Z) / 2;
            Single square = p * (p - sides.X) * (p - sides.Y) * (p - sides.Z);
            return 2 * (Single)Math.Sqrt(Math.Max(square, 0)) / sides.Z;
        }

        /// <summary>
        /// Округлить вектор вниз до кратного size
        /// </summary>
        public static Vector3 GetDiscreteVector3(Vector3 vector, Int32 size)
        {
            return new Vector3(
                (Single)Math.Floor(vector.X / size) * size,
                (Single)Math.Floor(vector.Y / size) * size,
                (Single)Math.Floor(vector.Z / size) * size);
        }

        /// <summary>
        /// Расширить параллелепипед до кратного size: Min вниз, Max вверх
        /// </summary>
        public static BoundingBox GetDiscreteBox(BoundingBox box, Int32 size)
        {
            Vector3 max = new Vector3(
                (Single)Math.Ceiling(box.Max.X / size) * size,
                (Single)Math.Ceiling(box.Max.Y / size) * size,
                (Single)Math.Ceiling(box.Max.Z / size) * size);
            return new BoundingBox(GetDiscreteVector3(box.Min, size), max);
        }
    }
}
