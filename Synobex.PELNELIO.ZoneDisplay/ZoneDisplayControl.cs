/*
 * Draws a camera image with a four-corner zone polygon and a 30 by 40 grid of blocks on top, and
 * in setup mode lets the user edit the zone by dragging corners or painting blocks. Corners are
 * held twice: _ExternalPoints in the caller's unrotated Normal-scale space, and _GUIPoints in
 * screen space, rotated a quarter turn and doubled at Double size. UpdateGUIPoints and
 * UpdateExternalPoints convert between the two. Blocks are likewise held as the public
 * ZoneBlocks/ZoneBlocksDetected grids and the private Blocks_GUI grids that painting and brushing
 * use. Mouse down, move and up form one edit gesture through UserClicking and PointSelected, and
 * mouse up writes the result back to the public points and blocks. Outside setup mode a timer
 * toggles a throb flag that flashes the outline in walk tests.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Synobex.PELNELIO.ZoneDisplay
{
    /// <summary>
    /// This is a control library 
    /// It is used to Draw the zone over a camera image, it also allows for user interaction to edit the
    /// zone shape.
    /// This control library has two operational sizes: Normal (240x320) and Double (480x640)
    /// </summary>
    public partial class ZoneDisplayControl : UserControl
    {
        /// <summary>
        /// Brush footprint for block painting: Small sets the block under the cursor and its four
        /// direct neighbours (5 blocks), Large sets the 3x3 square plus the blocks two steps up,
        /// down, left and right (13 blocks).
        /// </summary>
        public enum BrushSize
        {
            Large, 
            Small
        }

        /// <summary>
        /// Display scale: Normal is a 240x320 control with 8px blocks, Double is 480x640 with 16px
        /// blocks; the ZoneSize setter applies these values.
        /// </summary>
        public enum ZoneSizes
        {
            Normal,
            Double
        }

        /// <summary>
        /// Chooses colours in PaintZone: WalkTest gives a blue outline that turns red on throb
        /// ticks and red corner handles; any other type gives a lime green outline with handles in
        /// PointBrush.
        /// </summary>
        public enum ZoneType
        {
            ImageRegistration,
            WalkTest
        }

        /// <summary>
        /// Selects what mouse input edits in setup mode: Points drags the four corners, Blocks
        /// paints individual grid blocks on or off.
        /// </summary>
        public enum EditMode
        {
            Points,
            Blocks
        }
        /// <summary>
        /// The block grid is 30 columns by 40 rows at both sizes; 30×8 = 240 and 40×8 = 320, so at
        /// Normal the grid exactly covers the control.
        /// </summary>
        private const int Default_Blocks_MaxX = 30;
        private const int Default_Blocks_MaxY = 40;
        private const int Default_Blocks_Size = 8;
        private const float Default_ZonePoints_CircleSize = 6f;
        private const float Default_ZonePoints_LineWidth = 2f;

        /// <summary>
        /// Read by the mouse handlers to route input, and by PaintZone to decide whether yellow
        /// blocks or corner handles are drawn.
        /// </summary>
        private ZoneDisplayControl.EditMode _ZoneEditMode; // Edit Type: Points/Blocks

        // Block Editing
        private int Blocks_MaxX = Default_Blocks_MaxX;
        /// <summary>
        /// Working grid dimensions and pixel size of one block; the ZoneSize setter resets them
        /// (Blocks_Size 8 or 16) before calling InitaliseProperties.
        /// </summary>
        private int Blocks_MaxY = Default_Blocks_MaxY;
        private int Blocks_Size = Default_Blocks_Size;
        /// <summary>
        /// Diameter of the corner handles and width of the outline pen; CircleSize also sets the
        /// mouse hit box, which extends twice this value on each side of a corner.
        /// </summary>
        private float ZonePoints_CircleSize = Default_ZonePoints_CircleSize;
        private float ZonePoints_LineWidth = Default_ZonePoints_LineWidth;

        // Mouse Control of Zone
        private bool UserClicking;
        /// <summary>
        /// Index 0-3 into _GUIPoints of the corner being dragged; it only has meaning while
        /// UserClicking is true in Points mode.
        /// </summary>
        private int PointSelected;


        /// <summary>
        /// When true, mouse input edits the zone and the throb timer is stopped; when false, input
        /// is ignored and the detection fill and detected blocks are drawn instead.
        /// </summary>
        private bool _ZoneSetupMode;
        /// <summary>
        /// Set through ZoneInDetect; outside setup mode it fills the zone polygon with translucent
        /// red.
        /// </summary>
        private bool _ZoneInDetect;

        /// <summary>Zone Control Half/Full Size Toggle
        /// </summary>
        private ZoneDisplayControl.ZoneSizes _ZoneSize;

        /// <summary>
        /// Backing field of ZoneImage, also public; PaintImage stretches it to the fixed control
        /// size and draws nothing when it is null.
        /// </summary>
        public System.Drawing.Image _ZoneImage;
        private bool _ZoneShowDetectBlocks;
        private ZoneDisplayControl.BrushSize _ZoneBrushSize = BrushSize.Small;
        /// <summary>
        /// Flipped by every timer tick; PaintZone only reads it for WalkTest zones, where true
        /// turns the outline red.
        /// </summary>
        private bool _ZoneThrobbingState;

        /// <summary>
        /// Corners in screen coordinates, rotated a quarter turn from _ExternalPoints and doubled
        /// at Double size; these are the points drawn, hit-tested, dragged and passed to pnpoly.
        /// </summary>
        public System.Drawing.Point[] _GUIPoints = new System.Drawing.Point[4];
        /// <summary>
        /// Corners in the caller's coordinates, always at Normal scale; exposed through ZonePoints
        /// and ZonePoint_A to ZonePoint_D.
        /// </summary>
        private System.Drawing.Point[] _ExternalPoints = new System.Drawing.Point[4];
        
        /// <summary> 
        /// Zone Type Field
        /// </summary>
        private ZoneDisplayControl.ZoneType _zoneSetupType;

        /// <summary>
        /// Public grids indexed [camera row 0-29, camera column 0-39]; UpdateGUIBlocks copies
        /// ZoneBlocks into Blocks_GUI, and UpdateExternalBlocks copies edits back.
        /// </summary>
        public bool[,] ZoneBlocks = new bool[Default_Blocks_MaxX, Default_Blocks_MaxY];  // Dragable/Editable Blocks
        /// <summary>
        /// Filled by the caller; UpdateDetectBlocks must then be called to copy it into
        /// Blocks_GUI_Detected and repaint.
        /// </summary>
        public bool[,] ZoneBlocksDetected = new bool[Default_Blocks_MaxX, Default_Blocks_MaxY];  // Blocks detecting movement
        /// <summary>
        /// Working grids indexed [row, column]; InitaliseProperties reallocates both as
        /// [Blocks_MaxY, Blocks_MaxX], replacing these initial arrays.
        /// </summary>
        private bool[,] Blocks_GUI = new bool[Default_Blocks_MaxY, Default_Blocks_MaxX];  // Dragable/Editable Blocks
        private bool[,] Blocks_GUI_Detected = new bool[Default_Blocks_MaxY, Default_Blocks_MaxX];  // Blocks detecting movement
        /// <summary>
        /// Corner handle colour outside walk tests, settable through setPointColour; PaintZone does
        /// not dispose it, because it is a stock brush or one supplied by the caller.
        /// </summary>
        private System.Drawing.Brush PointBrush = Brushes.Magenta;
        /// <summary>
        /// Pixel rectangle of each block, indexed [row, column] like Blocks_GUI; it stays empty
        /// until InitaliseProperties fills it.
        /// </summary>
        private System.Drawing.Rectangle[,] GUIBlockRectangles = new Rectangle[0, 0];

        /// <summary>
        /// Intialise Zone Control with Default Params
        /// </summary>
        public ZoneDisplayControl()
        {
            // Creates timerZoneThrob, which the end of the constructor enables, so it has to run
            // before anything else.
            InitializeComponent();

            // Default Points
            _ExternalPoints[0].X = 100;
            _ExternalPoints[0].Y = 100;
            _ExternalPoints[1].X = 200;
            _ExternalPoints[1].Y = 100;
            _ExternalPoints[2].X = 200;
            _ExternalPoints[2].Y = 200;
            _ExternalPoints[3].X = 100;
            _ExternalPoints[3].Y = 200;

            // Clear Blocks
            for (int X = 0; X < Default_Blocks_MaxX; X++)
            {
                for (int Y = 0; Y < Default_Blocks_MaxY; Y++)
                {
                    ZoneBlocks[X, Y] = false;
                }
            }

            // Has to follow the point defaults, because it converts _ExternalPoints to _GUIPoints;
            // it also builds the block rectangles at the default 8px size.
            InitaliseProperties();

            // _ZoneSetupMode still holds its default false here, so the throb timer always starts
            // running after construction.
            if (_ZoneSetupMode == false)
            {
                timerZoneThrob.Enabled = true;
            }
        }

        /// <summary>
        /// Initalise Zone Control (Display): GUI Blocks, block rectangles and points
        /// </summary>
        private void InitaliseProperties()
        {
            // Regenerate GUIBlocks
            this.Blocks_GUI = new bool[Blocks_MaxY, Blocks_MaxX];
            // The new arrays discard all painted and detected blocks; painted blocks are reloaded
            // from ZoneBlocks by UpdateGUIBlocks below, while detected ones stay clear until the
            // next UpdateDetectBlocks.
            this.Blocks_GUI_Detected = new bool[Blocks_MaxY, Blocks_MaxX];
            this.GUIBlockRectangles = new System.Drawing.Rectangle[Blocks_MaxY, Blocks_MaxX];

            for (int GUIBlock_Y = 0; GUIBlock_Y < Blocks_MaxY; GUIBlock_Y++)
            {
                for (int GUIBlock_X = 0; GUIBlock_X < Blocks_MaxX; GUIBlock_X++)
                {
                    // Block (column, row) starts at column*Blocks_Size, row*Blocks_Size. For
                    // example, column 3, row 5 starts at (24,40) and is 8×8 at Normal, and starts
                    // at (48,80) and is 16×16 at Double.
                    GUIBlockRectangles[GUIBlock_Y, GUIBlock_X].Width = Blocks_Size;
                    GUIBlockRectangles[GUIBlock_Y, GUIBlock_X].Height = Blocks_Size;
                    GUIBlockRectangles[GUIBlock_Y, GUIBlock_X].X = GUIBlock_X * Blocks_Size;
                    GUIBlockRectangles[GUIBlock_Y, GUIBlock_X].Y = GUIBlock_Y * Blocks_Size;

                    Blocks_GUI[GUIBlock_Y, GUIBlock_X] = false;
                    Blocks_GUI_Detected[GUIBlock_Y, GUIBlock_X] = false;
                }
            }

            // Reloads the grid from ZoneBlocks and the screen corners from _ExternalPoints, so
            // after a resize the display matches the public state.
            UpdateGUIBlocks();
            UpdateGUIPoints();
        }

        #region Updating GUI

        /// <summary>
        /// Copies the public ZoneBlocks into Blocks_GUI without repainting; after writing
        /// ZoneBlocks directly, call this and then Refresh to see the change.
        /// </summary>
        public void UpdateGUIBlocks()
        {
            int TempX = 0;
            int TempY = 0;

            for (int EB_X = 0; EB_X < Default_Blocks_MaxX; EB_X++)
            {
                for (int EB_Y = 0; EB_Y < Default_Blocks_MaxY; EB_Y++)
                {
                    Blocks_GUI[Default_Blocks_MaxY - 1 - TempX, TempY] = ZoneBlocks[EB_X, EB_Y]; // Camera block (row, column) is screen block [39 - column, row]
                    TempX++;
                }

                TempX = 0;
                TempY++;
            }
        }

        /// <summary>
        /// Counterpart of UpdateGUIBlocks that writes Blocks_GUI back into ZoneBlocks; every edit
        /// path (mouse up in Blocks mode and both Generate methods) ends here, so callers find the
        /// result in ZoneBlocks.
        /// </summary>
        private void UpdateExternalBlocks()
        {
            int TempX = 0;
            int TempY = 0;

            for (int EB_X = 0; EB_X < Default_Blocks_MaxX; EB_X++)
            {
                for (int EB_Y = 0; EB_Y < Default_Blocks_MaxY; EB_Y++)
                {
                    ZoneBlocks[EB_X, EB_Y] = Blocks_GUI[Default_Blocks_MaxY - 1 - TempX, TempY]; // Screen block [39 - column, row] back to camera block (row, column)
                    TempX++;
                }

                TempX = 0;
                TempY++;
            }
        }

        /// <summary>Update Blocks which are detecting movement
        /// </summary>
        public void UpdateDetectBlocks()
        {
            int TempX = 0;
            int TempY = 0;

            int Real_X = 0;
            int Real_Y = 0;

            // The inner loop walks the camera column from 39 down to 0, so TempX is the screen row
            // 39 - column and TempY the screen column, the same mapping as UpdateGUIBlocks.
            for (Real_X = 0; Real_X < Default_Blocks_MaxX; Real_X++) // 0-29
            {
                for (Real_Y = Default_Blocks_MaxY - 1; Real_Y >= 0; Real_Y--) // 39-0
                {
                    Blocks_GUI_Detected[TempX, TempY] = ZoneBlocksDetected[Real_X, Real_Y];
                    TempX++; // 0-39
                }

                TempX = 0; // back to 0
                TempY++; // next row
            }

            // Repaints at once, so a caller only has to fill ZoneBlocksDetected and call this
            // method.
            Refresh();
        }

        /// <summary>
        /// Convert public Zone points to the correct scale and orientation for the GUI
        /// </summary>
        private void UpdateGUIPoints()
        {

            // The clone gives _GUIPoints its own array, so screen-side edits never write into the
            // caller's _ExternalPoints array until UpdateExternalPoints replaces it.
            _GUIPoints = (Point[])_ExternalPoints.Clone();

            // Scaling comes before rotation, because the rotation below subtracts from 640, the
            // doubled height.
            if (ZoneSize == ZoneDisplayControl.ZoneSizes.Double)
            {
                for (int drawingPoint = 0; drawingPoint < 4; drawingPoint++)
                {
                    _GUIPoints[drawingPoint].X *= 2;
                    _GUIPoints[drawingPoint].Y *= 2;
                }
            }

            for (int drawingPoint = 0; drawingPoint < 4; drawingPoint++)
            {
                // Rotation: screen X takes external Y, and screen Y is the height minus external
                // X. At Normal, external (200,100) becomes (100, 320-200) = (100,120); at Double
                // it is first doubled to (400,200) and then becomes (200, 640-400) = (200,240).
                int temp_X = _GUIPoints[drawingPoint].Y;
                int temp_Y = _GUIPoints[drawingPoint].X;
                if (ZoneSize == ZoneDisplayControl.ZoneSizes.Double)
                {
                    temp_Y = 640 - temp_Y;
                }
                else if (ZoneSize == ZoneDisplayControl.ZoneSizes.Normal)
                {
                    temp_Y = 320 - temp_Y;
                }
                else
                {
                    // Only reachable when an undefined enum value has been cast into ZoneSize.
                    throw new Exception("Invalid Zone Size");
                }
                _GUIPoints[drawingPoint].X = temp_X;
                _GUIPoints[drawingPoint].Y = temp_Y;
            }
        }

        /// <summary>
        /// Convert GUI Zone points back to the public scale and orientation
        /// </summary>
        private void UpdateExternalPoints()
        {
            // Inverse of UpdateGUIPoints: rotate back, then halve. The clone replaces
            // _ExternalPoints with a new array, so an array taken earlier from ZonePoints no
            // longer tracks the zone.
            _ExternalPoints = (Point[])_GUIPoints.Clone();
            for (int drawingPoint = 0; drawingPoint < 4; drawingPoint++)
            {
                int temp_X = _ExternalPoints[drawingPoint].X;
                int temp_Y = _ExternalPoints[drawingPoint].Y;
                if (ZoneSize == ZoneDisplayControl.ZoneSizes.Double)
                {
                    temp_Y = 640 - temp_Y;
                }
                else if (ZoneSize == ZoneDisplayControl.ZoneSizes.Normal)
                {
                    temp_Y = 320 - temp_Y;
                }
                else
                {
                    throw new Exception("Invalid Zone Size");
                }
                // Example at Normal: screen (100,120) gives external X = 320-120 = 200 and Y =
                // 100, that is (200,100).
                _ExternalPoints[drawingPoint].X = temp_Y;
                _ExternalPoints[drawingPoint].Y = temp_X;
            }

            if (ZoneSize == ZoneDisplayControl.ZoneSizes.Double)
            {
                for (int drawingPoint = 0; drawingPoint < 4; drawingPoint++)
                {
                    // Integer division truncates, so odd screen positions at Double lose half a
                    // pixel: screen (201,441) becomes (199,201) and then (99,100).
                    _ExternalPoints[drawingPoint].X /= 2;
                    _ExternalPoints[drawingPoint].Y /= 2;
                }
            }
        }




        /// <summary>
        /// Generate Above Ground Blocks For Walk Zone
        /// </summary>
        public void GenerateAboveGroundBlocksFromPoints()
        {
            int Block_X, Block_Y;

            // default values
            for (Block_Y = 0; Block_Y < Blocks_MaxY; Block_Y++)
            {
                for (Block_X = 0; Block_X < Blocks_MaxX; Block_X++)
                {
                    Blocks_GUI[Block_Y, Block_X] = false;
                }
            }

            // MinY and MinY2 hold the smallest and second smallest corner Y values, which are the
            // two corners highest on screen; MinYIndex and MinYIndex2 hold their positions in the
            // array.
            int MinY = 9999;
            int MinY2 = 9999;
            int MinYIndex = 0;
            int MinYIndex2 = 0;

            Point[] movePoints = new Point[4];

            System.Array.Copy(_GUIPoints, movePoints, _GUIPoints.Length);

            // Trace with the default square at Normal, where screen Y is 220, 120, 120, 220.
            // Corner 0 sets the minimum to 220. Corner 1 pushes 220 down to second and sets the
            // minimum to 120. Corner 2 ties the minimum, so it replaces second with 120. Corner 3
            // changes nothing. The result is MinYIndex 1 and MinYIndex2 2.
            for (int i = 0; i < 4; i++)
            {
                if (movePoints[i].Y < MinY)
                {
                    // On the first corner both values are still 9999, so nothing is pushed down; a
                    // later corner fills the second minimum.
                    if (MinY < MinY2)
                    {
                        MinY2 = MinY;
                        MinYIndex2 = MinYIndex;
                    }
                    MinY = movePoints[i].Y;
                    MinYIndex = i;
                }
                else if (movePoints[i].Y < MinY2)
                {
                    MinY2 = movePoints[i].Y;
                    MinYIndex2 = i;
                }
            }

            // Step sizes are one percent of the control size, rounded: at Normal 240/100 = 2.4
            // gives 2 and 320/100 = 3.2 gives 3; at Double they are 5 and 6 (Convert.ToInt32
            // rounds half to even).
            int x_width = Convert.ToInt32(this.Width / 100f);  // This will use (possible floating) division
            int y_width = Convert.ToInt32(this.Height / 100f);

            // Raises the two top corners by 15 steps of y_width, which is 45px at Normal, to
            // extend the zone upward; the values are taken from _GUIPoints. With the default
            // square, (100,120) and (200,120) both move to Y 75.
            movePoints[MinYIndex].Y = (_GUIPoints[MinYIndex].Y - (10 * y_width) - (5 * y_width));
            movePoints[MinYIndex2].Y = (_GUIPoints[MinYIndex2].Y - (10 * y_width) - (5 * y_width));

            // Clamping happens before widening, so a top corner raised past the top margin is
            // pulled back to it.
            for (int j = 0; j < 4; j++)
            {
                movePoints[j] = CapZonePointGUI(movePoints[j]);
            }

            // Widens the raised edge by 10 steps of x_width on each side, moving the left corner
            // further left and the right one further right; with the default square, corners 1 and
            // 2 become (80,75) and (220,75).
            if (movePoints[MinYIndex].X < movePoints[MinYIndex2].X)
            {
                movePoints[MinYIndex].X = (_GUIPoints[MinYIndex].X - (10 * x_width));
                movePoints[MinYIndex2].X = (_GUIPoints[MinYIndex2].X + (10 * x_width));
            }
            else
            {
                movePoints[MinYIndex].X = (_GUIPoints[MinYIndex].X + (10 * x_width));
                movePoints[MinYIndex2].X = (_GUIPoints[MinYIndex2].X - (10 * x_width));
            }
            // A block is on when its centre lies inside the enlarged quadrilateral; _GUIPoints
            // itself is untouched, so only the blocks change.
            for (Block_Y = 0; Block_Y < Blocks_MaxY; Block_Y++)
            {
                for (Block_X = 0; Block_X < Blocks_MaxX; Block_X++)
                {
                    int Block_CentreX = (Block_X * Blocks_Size) + Blocks_Size / 2;
                    int Block_CentreY = (Block_Y * Blocks_Size) + Blocks_Size / 2;
                    if (PnPoly.pnpoly(movePoints, Block_CentreX, Block_CentreY))
                    {
                        Blocks_GUI[Block_Y, Block_X] = true;
                    }
                    else
                    {
                        Blocks_GUI[Block_Y, Block_X] = false;
                    }
                }
            }

            UpdateExternalBlocks();
        }

        /// <summary>
        /// Generate Blocks From Points
        /// </summary>
        public void GenerateBlocksFromPoints()
        {
            // Fills the grid from the exact zone shape: each block's centre is tested against the
            // screen corners with pnpoly, and any hand-painted blocks are overwritten.
            for (int Block_Y = 0; Block_Y < Blocks_MaxY; Block_Y++)
            {
                for (int Block_X = 0; Block_X < Blocks_MaxX; Block_X++)
                {
                    // Set Point in Centre Of Block
                    int Block_CentreX = (Block_X * Blocks_Size) + Blocks_Size / 2;
                    // Centre of block (column, row): at Normal, block (2,3) tests the point
                    // (20,28); at Double the same block tests (40,56).
                    int Block_CentreY = (Block_Y * Blocks_Size) + Blocks_Size / 2;
                    if (PnPoly.pnpoly(_GUIPoints, Block_CentreX, Block_CentreY))
                    {
                        Blocks_GUI[Block_Y, Block_X] = true;
                    }
                    else
                    {
                        Blocks_GUI[Block_Y, Block_X] = false;
                    }
                }
            }
            UpdateExternalBlocks();
        }

        /// <summary>
        /// Maps a mouse position to a grid cell by dividing by the pixel size of one block, taken
        /// from the control size. At Normal 240/30 = 8 and 320/40 = 8, so (37,90) gives (4,11).
        /// Division truncates toward zero, so positions just left of or above the control, such as
        /// -5, still map to 0. Other out-of-grid cells are rejected by BlockBrushDiamond.
        /// </summary>
        private Point FindBlockXY(int X, int Y)
        {

            int block_x = this.Width / Blocks_MaxX;
            int block_y = this.Height / Blocks_MaxY;

            return new Point(X / block_x, Y / block_y);
        }



        #endregion


        #region Block Brushes


        /// <summary>
        /// Sets every cell of the brush footprint around P to Value, where true paints and false
        /// clears. Each cell is bounds-checked on its own, so near an edge the footprint is clipped
        /// rather than failing. Only Blocks_GUI changes; ZoneBlocks is updated on mouse up.
        /// </summary>
        private void BlockBrushDiamond(Point P, bool Value)
        {

            if (ZoneBrushSize == BrushSize.Small)
            {
                // Centre		    
                if ((P.Y >= 0 && P.Y < Blocks_MaxY) && (P.X >= 0 && P.X < Blocks_MaxX))
                {
                    Blocks_GUI[P.Y, P.X] = Value;
                }

                // Up   
                if ((P.Y - 1 >= 0 && P.Y - 1 < Blocks_MaxY) && (P.X >= 0 && P.X < Blocks_MaxX))
                {
                    Blocks_GUI[P.Y - 1, P.X] = Value;
                }

                // Left 
                if ((P.Y >= 0 && P.Y < Blocks_MaxY) && (P.X - 1 >= 0 && P.X - 1 < Blocks_MaxX))
                {
                    Blocks_GUI[P.Y, P.X - 1] = Value;
                }

                // Right 
                if ((P.Y >= 0 && P.Y < Blocks_MaxY) && (P.X + 1 >= 0 && P.X + 1 < Blocks_MaxX))
                {
                    Blocks_GUI[P.Y, P.X + 1] = Value;
                }

                // Down 
                if ((P.Y + 1 >= 0 && P.Y + 1 < Blocks_MaxY) && (P.X >= 0 && P.X < Blocks_MaxX))
                {
                    Blocks_GUI[P.Y + 1, P.X] = Value;
                }
            }
            else if (ZoneBrushSize == BrushSize.Large)
            {
                // Centre		    
                if ((P.Y >= 0 && P.Y < Blocks_MaxY) && (P.X >= 0 && P.X < Blocks_MaxX))
                {
                    Blocks_GUI[P.Y, P.X] = Value;
                }

                // Upleft  
                if ((P.Y - 1 >= 0 && P.Y - 1 < Blocks_MaxY) && (P.X - 1 >= 0 && P.X - 1 < Blocks_MaxX))
                {
                    Blocks_GUI[P.Y - 1, P.X - 1] = Value;
                }

                // Up  
                if ((P.Y - 1 >= 0 && P.Y - 1 < Blocks_MaxY) && (P.X >= 0 && P.X < Blocks_MaxX))
                {
                    Blocks_GUI[P.Y - 1, P.X] = Value;
                }

                //Upright  
                if ((P.Y - 1 >= 0 && P.Y - 1 < Blocks_MaxY) && (P.X + 1 >= 0 && P.X + 1 < Blocks_MaxX))
                {
                    Blocks_GUI[P.Y - 1, P.X + 1] = Value;
                }

                // Left 
                if ((P.Y >= 0 && P.Y < Blocks_MaxY) && (P.X - 1 >= 0 && P.X - 1 < Blocks_MaxX))
                {
                    Blocks_GUI[P.Y, P.X - 1] = Value;
                }

                // Right 
                if ((P.Y >= 0 && P.Y < Blocks_MaxY) && (P.X + 1 >= 0 && P.X + 1 < Blocks_MaxX))
                {
                    Blocks_GUI[P.Y, P.X + 1] = Value;
                }

                // Downleft  
                if ((P.Y + 1 >= 0 && P.Y + 1 < Blocks_MaxY) && (P.X - 1 >= 0 && P.X - 1 < Blocks_MaxX))
                {
                    Blocks_GUI[P.Y + 1, P.X - 1] = Value;
                }

                // Down  
                if ((P.Y + 1 >= 0 && P.Y + 1 < Blocks_MaxY) && (P.X >= 0 && P.X < Blocks_MaxX))
                {
                    Blocks_GUI[P.Y + 1, P.X] = Value;
                }

                // Downright  
                if ((P.Y + 1 >= 0 && P.Y + 1 < Blocks_MaxY) && (P.X + 1 >= 0 && P.X + 1 < Blocks_MaxX))
                {
                    Blocks_GUI[P.Y + 1, P.X + 1] = Value;
                }


                // FarUp 
                if ((P.Y - 2 >= 0 && P.Y - 2 < Blocks_MaxY) && (P.X >= 0 && P.X < Blocks_MaxX))
                {
                    // The four far cells extend the 3x3 square by one more block along each axis,
                    // giving the Large brush its pointed tips.
                    Blocks_GUI[P.Y - 2, P.X] = Value;
                }

                // FarLeft 
                if ((P.Y >= 0 && P.Y < Blocks_MaxY) && (P.X - 2 >= 0 && P.X - 2 < Blocks_MaxX))
                {
                    Blocks_GUI[P.Y, P.X - 2] = Value;
                }

                // FarRight 
                if ((P.Y >= 0 && P.Y < Blocks_MaxY) && (P.X + 2 >= 0 && P.X + 2 < Blocks_MaxX))
                {
                    Blocks_GUI[P.Y, P.X + 2] = Value;
                }

                // FarDown 
                if ((P.Y + 2 >= 0 && P.Y + 2 < Blocks_MaxY) && (P.X >= 0 && P.X < Blocks_MaxX))
                {
                    Blocks_GUI[P.Y + 2, P.X] = Value;
                }
            }
        }
        #endregion

        #region Save Image

        /// <summary>
        /// Renders the current view off screen with the same PaintImage and PaintZone used for
        /// display and writes it as JPEG to a path the user picks, starting on the desktop;
        /// cancelling the dialog does nothing.
        /// </summary>
        public void SaveImage()
        {
            System.Windows.Forms.SaveFileDialog savefiledialog = new System.Windows.Forms.SaveFileDialog();
            savefiledialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory).ToString();
            savefiledialog.Filter = "JPEG File (*.jpg)|*.jpg";
            if (savefiledialog.ShowDialog() == DialogResult.OK)
            {
                Bitmap b;
                Graphics g;
                Rectangle rectangle = this.ClientRectangle;
                // 24 bits per pixel with no alpha channel, as JPEG stores none; the translucent
                // yellow and red fills are blended into the picture.
                b = new Bitmap(rectangle.Width, rectangle.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                g = Graphics.FromImage(b);
                // Same order as the Paint handler: the image first, the zone on top.
                PaintImage(g);
                PaintZone(g);
                g.Dispose();
                b.Save(savefiledialog.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                b.Dispose();
            }
            savefiledialog.Dispose();
        }



        #endregion

        #region Painting

        private void PaintImage(Graphics g)
        {
            // The quality settings apply to the stretch below; the image is always drawn at the
            // fixed size for the current ZoneSize, whatever its own resolution.
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

            // With no image, nothing is drawn here and the zone is painted over the background
            // alone.
            if (_ZoneImage == null)
            {
                return;
            }

            if (_ZoneSize == ZoneDisplayControl.ZoneSizes.Double)
            {
                g.DrawImage(_ZoneImage, 0, 0, 480, 640);
            }
            else if (_ZoneSize == ZoneDisplayControl.ZoneSizes.Normal)
            {
                g.DrawImage(_ZoneImage, 0, 0, 240, 320);
            }
            else
            {
                return;
            }
        }

        private void PaintZone(Graphics g)
        {
            Color Zone_LineColour;
            Brush PointColour;

            // The throb state only affects walk tests; for other zone types the ticks just repaint
            // in the same colours.
            if (ZoneSetupType == ZoneType.WalkTest) // Setup Zones in specific colour if necessary
            {
                Zone_LineColour = Color.Blue;
                if (_ZoneThrobbingState == true)
                {
                    Zone_LineColour = Color.Red;
                }

                PointColour = Brushes.Red; // In walktest the points are Red!!
            }
            else
            {
                Zone_LineColour = Color.LimeGreen;
                PointColour = PointBrush;
            }


            // The pen and the three brushes are created on each paint and disposed at the end.
            // Fill alphas are 128 for yellow (half transparent), 192 for red and 255 (opaque) for
            // lime green.
            Pen Zone_Pen = new Pen(Zone_LineColour, ZonePoints_LineWidth);
            Brush Zone_YellowSolidBrush = new System.Drawing.SolidBrush(Color.FromArgb(128, Color.Yellow));
            Brush Zone_LimeGreenBrush = new System.Drawing.SolidBrush(Color.FromArgb(255, Color.LimeGreen));
            Brush Zone_RedSolidBrush = new System.Drawing.SolidBrush(Color.FromArgb(192, Color.Red));

            // Paint Blocks
            if ((_ZoneSetupMode == true) && (_ZoneEditMode == ZoneDisplayControl.EditMode.Blocks))
            {
                for (int Block_Y = 0; Block_Y < Blocks_MaxY; Block_Y++)
                {
                    for (int Block_X = 0; Block_X < Blocks_MaxX; Block_X++)
                    {
                        if (Blocks_GUI[Block_Y, Block_X] == true)
                        {
                            g.FillRectangle(Zone_YellowSolidBrush, GUIBlockRectangles[Block_Y, Block_X]);
                        }
                    }
                }
            }

            // Clamps the screen corners in place as a side effect of painting, so a corner out of
            // range is pulled inside the margins for good on the next repaint.
            for (int Point = 0; Point < 4; Point++)
            {
                _GUIPoints[Point] = CapZonePointGUI(_GUIPoints[Point]);
            }

            // The detection fill is shown only outside setup mode, and it is drawn under the
            // outline.
            if (_ZoneSetupMode == false)
            {
                if (_ZoneInDetect == true)
                {
                    g.FillPolygon(Zone_RedSolidBrush, _GUIPoints);
                }
            }

            g.DrawPolygon(Zone_Pen, _GUIPoints);

            if (_ZoneSetupMode == true)
            {
                if (_ZoneEditMode == ZoneDisplayControl.EditMode.Points)
                {

                    // Each handle is a circle of ZonePoints_CircleSize, centred on its corner by
                    // offsetting it half its size.
                    g.FillEllipse(PointColour, Convert.ToSingle(_GUIPoints[0].X) - (ZonePoints_CircleSize / 2), Convert.ToSingle(_GUIPoints[0].Y) - (ZonePoints_CircleSize / 2), ZonePoints_CircleSize, ZonePoints_CircleSize);
                    g.FillEllipse(PointColour, Convert.ToSingle(_GUIPoints[1].X) - (ZonePoints_CircleSize / 2), Convert.ToSingle(_GUIPoints[1].Y) - (ZonePoints_CircleSize / 2), ZonePoints_CircleSize, ZonePoints_CircleSize);
                    g.FillEllipse(PointColour, Convert.ToSingle(_GUIPoints[2].X) - (ZonePoints_CircleSize / 2), Convert.ToSingle(_GUIPoints[2].Y) - (ZonePoints_CircleSize / 2), ZonePoints_CircleSize, ZonePoints_CircleSize);
                    g.FillEllipse(PointColour, Convert.ToSingle(_GUIPoints[3].X) - (ZonePoints_CircleSize / 2), Convert.ToSingle(_GUIPoints[3].Y) - (ZonePoints_CircleSize / 2), ZonePoints_CircleSize, ZonePoints_CircleSize);

                    if (UserClicking == true)
                    {
                        // While dragging, a white dot 4px smaller marks the selected corner: at
                        // Normal, size 6 gives a 2px dot offset by 1; at Double, size 9 gives a
                        // 5px dot offset by 2.5.
                        g.FillEllipse(Brushes.White, Convert.ToSingle(_GUIPoints[PointSelected].X) - ((ZonePoints_CircleSize / 2) - 2), Convert.ToSingle(_GUIPoints[PointSelected].Y) - ((ZonePoints_CircleSize / 2) - 2), ZonePoints_CircleSize - 4, ZonePoints_CircleSize - 4);
                    }
                }
            }

            // Show 4 Little Circles at the mid of the zone edges
            if (_ZoneSetupMode)
            {
                // These are the rounded midpoints of edges A-B, B-C, C-D and D-A; for example,
                // (100,220) and (100,120) give (100,170). They are only drawn and are never
                // hit-tested.
                Point aMar = new Point(Convert.ToInt32(_GUIPoints[0].X - (_GUIPoints[0].X - _GUIPoints[1].X) * 0.5),
                                           Convert.ToInt32(_GUIPoints[0].Y - (_GUIPoints[0].Y - _GUIPoints[1].Y) * 0.5));

                Point bMar = new Point(Convert.ToInt32(_GUIPoints[1].X - (_GUIPoints[1].X - _GUIPoints[2].X) * 0.5),
                                             Convert.ToInt32(_GUIPoints[1].Y - (_GUIPoints[1].Y - _GUIPoints[2].Y) * 0.5));

                Point cMar = new Point(Convert.ToInt32(_GUIPoints[2].X - (_GUIPoints[2].X - _GUIPoints[3].X) * 0.5),
                                             Convert.ToInt32(_GUIPoints[2].Y - (_GUIPoints[2].Y - _GUIPoints[3].Y) * 0.5));

                Point dMar = new Point(Convert.ToInt32(_GUIPoints[0].X - (_GUIPoints[0].X - _GUIPoints[3].X) * 0.5),
                                             Convert.ToInt32(_GUIPoints[0].Y - (_GUIPoints[0].Y - _GUIPoints[3].Y) * 0.5));

                // 5px white dots, offset by 2 so they are centred on the midpoints.
                g.FillEllipse(Brushes.White, aMar.X - 2, aMar.Y - 2, 5, 5);
                g.FillEllipse(Brushes.White, bMar.X - 2, bMar.Y - 2, 5, 5);
                g.FillEllipse(Brushes.White, cMar.X - 2, cMar.Y - 2, 5, 5);
                g.FillEllipse(Brushes.White, dMar.X - 2, dMar.Y - 2, 5, 5);
            }
            // Paint Detection
            if (_ZoneSetupMode == false)
            {
                // Detected blocks are opaque lime green and drawn last, over the red fill and the
                // outline.
                if (_ZoneShowDetectBlocks == true)
                {
                    for (int Block_Y = 0; Block_Y < Blocks_MaxY; Block_Y++)
                    {
                        for (int Block_X = 0; Block_X < Blocks_MaxX; Block_X++)
                        {
                            if (Blocks_GUI_Detected[Block_Y, Block_X] == true)
                            {
                                g.FillRectangle(Zone_LimeGreenBrush, GUIBlockRectangles[Block_Y, Block_X]);
                            }
                        }
                    }
                }
            }
            Zone_Pen.Dispose();
            Zone_YellowSolidBrush.Dispose();
            Zone_LimeGreenBrush.Dispose();
            Zone_RedSolidBrush.Dispose();
        }

        /// <summary>
        /// Paint handler for the control; DoubleBuffered is set by the designer, so the frequent
        /// Refresh calls during drags and throbbing draw through a back buffer.
        /// </summary>
        private void ZoneDisplayControl_Paint(object sender, PaintEventArgs e)
        {
            PaintImage(e.Graphics);
            PaintZone(e.Graphics);
        }

        #endregion

        #region InputHandling

        /// <summary>
        /// Mouse Down event handler
        /// </summary>
        private void ZoneDisplayControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Outside setup mode, mouse input is ignored entirely.
            if (_ZoneSetupMode == true)
            {
                if (_ZoneEditMode == ZoneDisplayControl.EditMode.Points)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        // The hit box is a square of plus or minus twice the handle size (12px at
                        // Normal, 18px at Double), with strict bounds. Corners are checked in
                        // order 0-3, and the first hit wins when handles overlap. A miss leaves
                        // UserClicking false, so the move and up handlers do nothing.
                        int TargetRadius = Convert.ToInt32(ZonePoints_CircleSize * 2);
                        int e_x = e.X;
                        int e_y = e.Y;
                        for (int Point = 0; Point < 4; Point++)
                        {
                            if (e_x > (_GUIPoints[Point].X - TargetRadius) &&
                               (e_x < (_GUIPoints[Point].X + TargetRadius)) &&
                               (e_y > (_GUIPoints[Point].Y - TargetRadius)) &&
                               (e_y < (_GUIPoints[Point].Y + TargetRadius)))
                            {
                                UserClicking = true;
                                PointSelected = Point;
                                break;
                            }
                        }
                    }
                }
                else if (_ZoneEditMode == ZoneDisplayControl.EditMode.Blocks)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        // The left button clears blocks and the right button paints them; the
                        // right button also switches to the B cursor, which mouse up swaps back to
                        // the W cursor.
                        BlockBrushDiamond(FindBlockXY(e.X, e.Y), false);
                    }
                    else if (e.Button == MouseButtons.Right)
                    {
                        if (ZoneSize == ZoneSizes.Double)
                        {
                            Cursor = B_48x48;
                        }
                        else
                        {
                            Cursor = B_24x24;
                        }

                        BlockBrushDiamond(FindBlockXY(e.X, e.Y), true);
                    }
                    // Set for any button in Blocks mode, so a drag keeps painting or clearing
                    // until the button is released.
                    UserClicking = true;
                }
                Refresh();
            }
        }

        /// <summary>
        /// Cursors assigned by the host: a B_ cursor is shown while painting with the right button
        /// and a W_ cursor after mouse up; the 48x48 pair is used at Double size.
        /// </summary>
        public Cursor B_24x24;
        public Cursor B_48x48;
        public Cursor W_24x24;
        public Cursor W_48x48;

        /// <summary>
        /// Cap a point so it does not go off the GUI Area
        /// Depends on the setting
        /// </summary>
        public Point CapZonePointGUI(Point coord)
        {
            // Cap to inside Zone Area
            int CAP_ADJUST = 8; // Set the rouding when reaching a border of 
            int MARGIN = 3; // Amount of space before Edge of screen to allow User to draw Points to
            // Clamps a screen point to the range MARGIN to Width - CAP_ADJUST, and likewise for
            // height. At Normal (240x320) this allows X 1-234 and Y 1-314; at Double (480x640) it
            // allows X 3-472 and Y 3-632. Lower bounds are applied first, so on a control smaller
            // than the margins the upper bound wins.
            if (ZoneSize == ZoneSizes.Normal)
            {
                CAP_ADJUST = 6;
                MARGIN = 1;
            }

            if (coord.X < MARGIN)
            {
                coord.X = MARGIN;
            }
            if (coord.Y < MARGIN)
            {
                coord.Y = MARGIN;
            }
            if (coord.X > (this.Width - CAP_ADJUST))
            {
                coord.X = (this.Width - CAP_ADJUST);
            }
            if (coord.Y > (this.Height - CAP_ADJUST))
            {
                coord.Y = (this.Height - CAP_ADJUST);
            }

            return coord;
        }

        /// <summary>
        /// Same clamp, but against the Normal-scale extent: at Double the control size is halved
        /// first, so a 480x640 control with the Double margins gives X 3-232 and Y 3-312; at Normal
        /// it matches CapZonePointGUI.
        /// </summary>
        public Point CapZonePointNormal(Point coord)
        {
            int x_screen = this.Width;
            int y_screen = this.Height;

            if (this.ZoneSize == ZoneSizes.Double)
            {
                x_screen /= 2;
                y_screen /= 2;
            }

            int CAP_ADJUST = 8; // Set the rouding when reaching a border of 
            int MARGIN = 3; // Amount of space before Edge of screen to allow User to draw Points to
            if (ZoneSize == ZoneSizes.Normal)
            {
                CAP_ADJUST = 6;
                MARGIN = 1;
            }

            if (coord.X < MARGIN)
            {
                coord.X = MARGIN;
            }
            if (coord.Y < MARGIN)
            {
                coord.Y = MARGIN;
            }
            if (coord.X > (x_screen - CAP_ADJUST))
            {
                coord.X = (x_screen - CAP_ADJUST);
            }
            if (coord.Y > (y_screen - CAP_ADJUST))
            {
                coord.Y = (y_screen - CAP_ADJUST);
            }

            return coord;
        }
        /// <summary>
        /// Handle movement of the mouse while UserClicking
        /// 
        /// If Editing point : move the selected point.
        /// If Editing block : paint blocks on (right button) or off (left button).
        /// </summary>
        private void ZoneDisplayControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Only acts during a gesture started by a successful MouseDown.
            if (UserClicking == true)
            {
                // Point Editing
                if (_ZoneEditMode == ZoneDisplayControl.EditMode.Points)
                {
                    // When the mouse leaves the control, the corner is not moved but only
                    // re-clamped, so it stays at its last in-bounds position. Inside the control
                    // it follows the mouse unclamped, and clamping happens on paint and on mouse
                    // up.
                    if ((e.X < 0) || (e.X > this.Width) || (e.Y < 0) || (e.Y > this.Height))
                    {
                        _GUIPoints[PointSelected] = CapZonePointGUI(_GUIPoints[PointSelected]);
                    }
                    else
                    {
                        _GUIPoints[PointSelected].X = e.X;
                        _GUIPoints[PointSelected].Y = e.Y;
                    }
                }
                else if (_ZoneEditMode == ZoneDisplayControl.EditMode.Blocks)
                {
                    // e.Button reports the button being held, so the brush keeps painting or
                    // clearing along the drag.
                    if (e.Button == MouseButtons.Left)
                    {
                        BlockBrushDiamond(FindBlockXY(e.X, e.Y), false);
                    }
                    else if (e.Button == MouseButtons.Right)
                    {
                        BlockBrushDiamond(FindBlockXY(e.X, e.Y), true);
                    }
                }
                Refresh();
            }
        }

        /// <summary>
        /// Handle Mouse Up Events
        /// 
        /// If User is still clicking this is because they have clicked and then 
        /// DRAGGED the point somewhere else.
        /// 
        /// For Point Edit we have to check that the point is not off the GUI.
        /// For Block Editing the blocks are copied back to the public blocks
        /// </summary>
        private void ZoneDisplayControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (UserClicking == true)
            {
                if (_ZoneEditMode == ZoneDisplayControl.EditMode.Points)
                {
                    // All corners are clamped before conversion, so the public points are never
                    // taken from positions outside the margins.
                    for (int Point = 0; Point < 4; Point++)
                    {
                        _GUIPoints[Point] = CapZonePointGUI(_GUIPoints[Point]);
                    }

                    UpdateExternalPoints();
                    // Regenerating the blocks from the new shape discards any blocks painted by
                    // hand; GenerateBlocksFromPoints reads _GUIPoints, which were clamped above.
                    GenerateBlocksFromPoints(); // This also calls UpdateExternalBlocks();
                }
                else if (_ZoneEditMode == ZoneDisplayControl.EditMode.Blocks)
                {
                    if (ZoneSize == ZoneSizes.Double)
                    {
                        Cursor = W_48x48;
                    }
                    else
                    {
                        Cursor = W_24x24;
                    }
                    // Publishes the painted grid to ZoneBlocks; block edits leave the points
                    // unchanged.
                    UpdateExternalBlocks();
                }
                // Ends the gesture, so later mouse moves without a new press are ignored.
                UserClicking = false;
                Refresh();
            }
        }

        /// <summary>
        /// Toggle Throb Display for WalkTest
        /// </summary>
        private void timerZoneThrob_Tick(object sender, EventArgs e)
        {
            // In the designer the timer is stopped for good and the steady colour is shown; at run
            // time each tick flips the throb state at the ZoneThrobbingInterval rate, 1000 ms by
            // default.
            if (this.DesignMode == true)
            {
                timerZoneThrob.Enabled = false;
                _ZoneThrobbingState = false;
                Refresh();
            }
            else
            {
                _ZoneThrobbingState = !_ZoneThrobbingState;
                Refresh();
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Determine the type of Zone it is being used for
        /// </summary>
        public ZoneType ZoneSetupType
        {
            get { return _zoneSetupType; }
            set { _zoneSetupType = value; }
        }
        /// <summary>
        /// Brush for the corner handles outside walk tests; it takes effect on the next repaint.
        /// </summary>
        public System.Drawing.Brush setPointColour
        {
            get { return PointBrush; }
            set { PointBrush = value; }
        }

        /// <summary>
        /// This property determines if Blocks detecting movement should be painted onto the Zone.
        /// The setting is only used outside of setup mode.
        /// </summary>
        public bool ZoneShowDetectBlocks
        {
            get { return _ZoneShowDetectBlocks; }
            set { _ZoneShowDetectBlocks = value; }
        }

        /// <summary>
        /// Set an interval for Zone Throbbing (used for WalkTest), values are in ms
        /// </summary>
        public int ZoneThrobbingInterval
        {
            // This is the timer's interval in milliseconds, so one full red-and-blue cycle in a
            // walk test takes two intervals.
            get { return timerZoneThrob.Interval; }
            set { timerZoneThrob.Interval = value; }
        }

        /// <summary>
        /// Zone Shape Size 
        /// </summary>
        public ZoneSizes ZoneSize
        {
            get { return _ZoneSize; }
            set
            {
                // Changing the size rebuilds all block arrays and rectangles, clears detected
                // blocks, reloads painted blocks from ZoneBlocks and recomputes the screen corners
                // from the unchanged external points, so the zone keeps its shape at the new
                // scale.
                _ZoneSize = value;

                if (value == ZoneSizes.Double)
                {

                    Blocks_MaxX = Default_Blocks_MaxX;
                    Blocks_MaxY = Default_Blocks_MaxY;
                    Blocks_Size = 16;
                    ZonePoints_CircleSize = 9;
                    ZonePoints_LineWidth = 3;

                    InitaliseProperties();

                    // Resizing the control also moves the clamp limits of CapZonePointGUI and
                    // changes the cell size used by FindBlockXY.
                    this.Size = new Size(480, 640);
                    UpdateGUIPoints();
                }
                else if (value == ZoneSizes.Normal)
                {

                    Blocks_MaxX = Default_Blocks_MaxX;
                    Blocks_MaxY = Default_Blocks_MaxY;
                    Blocks_Size = Default_Blocks_Size;
                    ZonePoints_CircleSize = Default_ZonePoints_CircleSize;
                    ZonePoints_LineWidth = Default_ZonePoints_LineWidth;

                    InitaliseProperties();

                    this.Size = new Size(240, 320);
                    UpdateGUIPoints();
                }
                else
                {
                    throw new Exception("Invalid Zone Size");
                }

                Refresh();
            }
        }

        /// <summary>
        /// Set This property if Zone is detecting; outside of setup mode the zone is then filled red.
        /// </summary>
        public bool ZoneInDetect
        {

            get { return _ZoneInDetect; }
            // Repaints at once, so the red fill appears or clears without waiting for another
            // repaint.
            set { _ZoneInDetect = value; Refresh(); }
        }

        public bool ZoneSetupMode
        {

            get { return _ZoneSetupMode; }
            set
            {
                _ZoneSetupMode = value;
                // The throb state is reset so the outline starts in its non-throb colour; the
                // timer runs only outside setup mode, so walk-test flashing stops while editing.
                _ZoneThrobbingState = false;
                if (value == true)
                {
                    timerZoneThrob.Enabled = false;
                }
                else
                {
                    timerZoneThrob.Enabled = true;
                }

                Refresh();
            }
        }

        /// <summary> Control field for setting Zone Brush size : Used for turning Blocks On/Off
        /// </summary>
        public BrushSize ZoneBrushSize
        {
            get { return _ZoneBrushSize; }
            // Read on each brush stroke, so it can be changed in the middle of an editing session.
            set { _ZoneBrushSize = value; }
        }

        /// <summary> Edit Type: Points/Blocks
        /// </summary>
        public ZoneDisplayControl.EditMode ZoneEditMode
        {
            get { return _ZoneEditMode; }
            // Switching modes does not convert between points and blocks; only mouse up in Points
            // mode regenerates the blocks.
            set { _ZoneEditMode = value; Refresh(); }
        }
        public Point[] ZonePoints
        {
            // Returns the internal array itself, so writing elements through it changes the zone
            // without updating the screen corners. The setter keeps the caller's array and needs
            // at least four elements, because UpdateGUIPoints reads indices 0-3.
            get { return _ExternalPoints; }
            set { _ExternalPoints = value; UpdateGUIPoints(); Refresh(); }
        }

        public Point ZonePoint_A
        {
            // Point is a struct, so the getter returns a copy; only the setter changes the zone,
            // converting the point and repainting.
            get { return _ExternalPoints[0]; }
            set { _ExternalPoints[0] = value; UpdateGUIPoints(); Refresh(); }
        }
        public Point ZonePoint_B
        {
            get { return _ExternalPoints[1]; }
            set { _ExternalPoints[1] = value; UpdateGUIPoints(); Refresh(); }
        }
        public Point ZonePoint_C
        {
            get { return _ExternalPoints[2]; }
            set { _ExternalPoints[2] = value; UpdateGUIPoints(); Refresh(); }
        }
        public Point ZonePoint_D
        {
            get { return _ExternalPoints[3]; }
            set { _ExternalPoints[3] = value; UpdateGUIPoints(); Refresh(); }
        }

        public Image ZoneImage
        {
            set
            {
                // There is no Refresh here, so a new image appears on the next repaint, for
                // example from a Refresh call or a ZoneInDetect change.
                _ZoneImage = value;
            }
            get
            {
                return _ZoneImage;
            }
        }
        #endregion
    }
}
