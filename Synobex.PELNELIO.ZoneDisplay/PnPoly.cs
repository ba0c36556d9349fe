/*
 * Point-in-polygon test used to decide which zone blocks lie inside the zone outline.
 */
using System.Drawing;

namespace Synobex.PELNELIO.ZoneDisplay
{
    public static class PnPoly
    {
        /// <summary>
        /// Even-odd crossing test: a ray from (x, y) towards +X crosses the polygon's edges an odd
        /// number of times exactly when the point is inside.
        /// </summary>
        public static bool pnpoly(Point[] polygon, int x, int y)
        {
            bool inside = false;
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
            {
                if (((polygon[i].Y > y) != (polygon[j].Y > y)) &&
                    (x < (polygon[j].X - polygon[i].X) * (float)(y - polygon[i].Y) / (polygon[j].Y - polygon[i].Y) + polygon[i].X))
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }
}
