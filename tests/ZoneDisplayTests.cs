/*
 * Unit tests that drive ZoneDisplayControl through its public members and, by reflection, its
 * private grids, to check how zone outlines map between camera and screen coordinates at both
 * display sizes and how they become cell grids. Each test builds its own control, so no state is
 * shared between tests.
 */
using System.Drawing;
using System.Reflection;
using Synobex.PELNELIO.ZoneDisplay;
using Xunit;

namespace Synobex.Tests
{
    public class ZoneDisplayTests
    {
        /// <summary>
        /// Counts the set cells; foreach over a two-dimensional array visits every element,
        /// whatever its rank.
        /// </summary>
        private static int Count(bool[,] grid)
        {
            int n = 0;
            foreach (bool b in grid)
                if (b) n++;
            return n;
        }

        [Fact]
        public void PointsConvertToScreenAndBackAtBothSizes()
        {
            ZoneDisplayControl zone = new ZoneDisplayControl();
            zone.ZoneSize = ZoneDisplayControl.ZoneSizes.Normal;
            zone.ZonePoints = new Point[] { new Point(200, 100), new Point(300, 100), new Point(300, 200), new Point(200, 200) };
            // At Normal size the camera point (200, 100) is expected on screen at (100, 120).
            Assert.Equal(new Point(100, 120), zone._GUIPoints[0]);
            zone.ZoneSize = ZoneDisplayControl.ZoneSizes.Double;
            // Switching to Double doubles the screen point while camera point A stays (200, 100).
            Assert.Equal(new Point(200, 240), zone._GUIPoints[0]);
            Assert.Equal(new Point(200, 100), zone.ZonePoint_A);
        }

        [Fact]
        public void BlocksFromPointsFillTheCameraCellsInsideTheZone()
        {
            ZoneDisplayControl zone = new ZoneDisplayControl();
            // Camera columns 8-15 (x 64-128) and rows 5-9 (y 40-80).
            zone.ZonePoints = new Point[] { new Point(64, 40), new Point(128, 40), new Point(128, 80), new Point(64, 80) };
            zone.GenerateBlocksFromPoints();
            // Cells are 8 camera pixels wide, so x 128 starts column 16, which is left out: 8
            // columns by 5 rows gives 40 cells.
            Assert.Equal(8 * 5, Count(zone.ZoneBlocks));
            Assert.True(zone.ZoneBlocks[5, 8]);
            Assert.True(zone.ZoneBlocks[9, 15]);
            Assert.False(zone.ZoneBlocks[4, 8]);
            Assert.False(zone.ZoneBlocks[5, 16]);
        }

        [Fact]
        public void AboveGroundRuleExtendsTheZoneBeyondItsOutline()
        {
            ZoneDisplayControl zone = new ZoneDisplayControl();
            zone.ZonePoints = new Point[] { new Point(64, 40), new Point(128, 40), new Point(128, 80), new Point(64, 80) };
            zone.GenerateBlocksFromPoints();
            // A copy is needed because the next call overwrites ZoneBlocks in place.
            bool[,] exact = (bool[,])zone.ZoneBlocks.Clone();
            zone.GenerateAboveGroundBlocksFromPoints();
            Assert.True(Count(zone.ZoneBlocks) > Count(exact));
            // The widened zone must still contain the outline's top and bottom rows.
            foreach (int r in new int[] { 5, 9 })
                for (int c = 8; c < 16; c++)
                    Assert.True(zone.ZoneBlocks[r, c]);
        }

        [Fact]
        public void ZoneAndDetectedBlocksShareTheScreenCellAndSurviveTheRoundTrip()
        {
            ZoneDisplayControl zone = new ZoneDisplayControl();
            zone.ZoneBlocks[3, 7] = true;
            zone.UpdateGUIBlocks();
            zone.ZoneBlocksDetected[3, 7] = true;
            zone.UpdateDetectBlocks();

            // Camera block (row 3, column 7) is screen block [row 39 - 7, column 3].
            bool[,] gui = Private<bool[,]>(zone, "Blocks_GUI");
            bool[,] detected = Private<bool[,]>(zone, "Blocks_GUI_Detected");
            Assert.True(gui[32, 3]);
            Assert.True(detected[32, 3]);
            Assert.Equal(1, Count(gui));
            Assert.Equal(1, Count(detected));

            // An empty 30 by 40 grid ensures any set cell can only come from the screen grid.
            zone.ZoneBlocks = new bool[30, 40];
            typeof(ZoneDisplayControl).GetMethod("UpdateExternalBlocks", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(zone, null);
            Assert.True(zone.ZoneBlocks[3, 7]);
            Assert.Equal(1, Count(zone.ZoneBlocks));
        }

        private static T Private<T>(object target, string field)
        {
            // GetField returns null for an unknown name, so a renamed field makes GetValue throw.
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }
    }
}
