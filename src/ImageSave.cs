/*
 * Loads the game's images through the DX Library and keeps their graphic handles in jagged arrays
 * indexed by category, slot and frame. set must run first, because init and shortload call the
 * Misc helper for string lengths and the MainCanvas to load, cut and free images. init allocates
 * img as 8×32×32 and shortimg as 1×32×32. It then walks every category and slot, builds a path
 * under gamedata/img/ and hands it to split_load. split_load either stores a whole image at one
 * frame index or cuts a sheet into equal frames. shortload frees the shortimg set and refills it,
 * so it can be called again to replace that set.
 */
using DxLibDLL;

public class ImageSave
{
    /// <summary>
    /// Number of categories, the first index of img. init walks all 8, but only categories 0 to 4,
    /// 6 and 7 have file names, so category 5 slots stay 0.
    /// </summary>
    private static int TYPE = 8;

    /// <summary>
    /// Slots per category, the second index of both arrays.
    /// </summary>
    private static int NUMBER = 32;

    /// <summary>
    /// Frame slots per image, so valid frame indices are 0 to 31. split_load cuts nothing from a
    /// sheet whose frame count is larger than this.
    /// </summary>
    private static int FRAME = 32;

    /// <summary>
    /// Graphic handles as [category][slot][frame]. Entries that init never loads keep the int
    /// default 0.
    /// </summary>
    public int[][][] img = new int[ImageSave.TYPE][][];

    /// <summary>
    /// Same [slot][frame] shape, but with a single category. Only shortload fills and frees it, so
    /// its contents can be swapped without touching img.
    /// </summary>
    public int[][][] shortimg = new int[1][][];

    private Misc m;

    private MainCanvas g;

    private Summary s;

    /// <summary>
    /// Must be called before init or shortload, since both dereference m and g.
    /// </summary>
    public void set(Misc m, MainCanvas g, Summary s)
    {
        this.m = m;
        this.g = g;
        this.s = s;
    }

    public void init()
    {
        // Allocation runs in two passes, category arrays first and then a 32-frame array per slot,
        // so every img[k][m] is non-null before any load writes into it.
        for (int i = 0; i < ImageSave.TYPE; i++)
        {
            this.img[i] = new int[ImageSave.NUMBER][];
        }
        for (int j = 0; j < ImageSave.TYPE; j++)
        {
            for (int k = 0; k < ImageSave.NUMBER; k++)
            {
                this.img[j][k] = new int[ImageSave.FRAME];
            }
        }
        // Same two-pass allocation for shortimg, whose only category is 0.
        for (int l = 0; l < 1; l++)
        {
            this.shortimg[l] = new int[ImageSave.NUMBER][];
        }
        for (int num = 0; num < 1; num++)
        {
            for (int num2 = 0; num2 < ImageSave.NUMBER; num2++)
            {
                this.shortimg[num][num2] = new int[ImageSave.FRAME];
            }
        }
        // Each path is root + folder + file; folder is set per category, and per slot for category
        // 0.
        string root = "gamedata/img/";
        string folder = "";
        string file = "";
        // x_num and y_num are the frame counts across and down a sheet. A count of 1 means the
        // file is one whole image. y_num is never changed in init, so every sheet here is cut as a
        // single horizontal strip.
        int x_num = 1;
        int y_num = 1;
        // Inside these loops m is the slot index and shadows the Misc field, which is reached only
        // as this.m.
        for (int k = 0; k < ImageSave.TYPE; k++)
        {
            for (int m = 0; m < ImageSave.NUMBER; m++)
            {
                // Reset for every slot so that a frame count set for one sheet does not carry over
                // to the next slot, which may have no count of its own.
                x_num = 1;
                y_num = 1;
                // Cleared per slot; a slot whose branch sets no name keeps it empty, and the
                // shared load below then skips it.
                file = "";
                // Category 0 covers player sprites in slots 0 to 5 and assorted screen images from
                // slot 10 up.
                if (k == 0)
                {
                    folder = "player/";
                    if (m == 0)
                    {
                        file = "player.png";
                    }
                    if (m == 1)
                    {
                        // Example: x_num 11 makes split_load cut this strip into eleven frames
                        // stored in img[0][1][0] to img[0][1][10].
                        file = "playermove.png";
                        x_num = 11;
                    }
                    if (m == 2)
                    {
                        file = "player2.png";
                    }
                    if (m == 3)
                    {
                        file = "playermove2.png";
                        x_num = 11;
                    }
                    if (m == 4)
                    {
                        file = "playerout.png";
                    }
                    if (m == 5)
                    {
                        file = "playerladder.png";
                        x_num = 8;
                    }
                    // Clearing folder makes slots 10 and up resolve directly under root. For
                    // example, slot 10 loads gamedata/img/menu/point1.png, and slot 14 loads
                    // gamedata/img/block2.png.
                    if (m >= 10)
                    {
                        folder = "";
                    }
                    if (m == 10)
                    {
                        file = "menu/point1.png";
                    }
                    if (m == 11)
                    {
                        file = "menu/point2.png";
                    }
                    if (m == 14)
                    {
                        file = "block2.png";
                    }
                    if (m == 15)
                    {
                        file = "water1.png";
                    }
                    if (m == 16)
                    {
                        file = "snowmini.png";
                    }
                    if (m == 18)
                    {
                        file = "battlebg.png";
                    }
                    if (m == 20)
                    {
                        // An 8-frame strip stored in img[0][20][0..7].
                        file = "worldmap.png";
                        x_num = 8;
                    }
                    if (m == 21)
                    {
                        file = "menu/window1.png";
                    }
                    if (m == 22)
                    {
                        file = "menu/window2.png";
                    }
                    if (m == 24)
                    {
                        file = "logo.png";
                    }
                    if (m == 25)
                    {
                        file = "title.png";
                    }
                    if (m == 26)
                    {
                        file = "menu/trial.png";
                    }
                    if (m == 27)
                    {
                        file = "menu/ending1.png";
                    }
                }
                if (k == 1)
                {
                    // Category 1 has four whole images in slots 0 to 3.
                    folder = "block/";
                    if (m == 0)
                    {
                        file = "blockbreak.png";
                    }
                    if (m == 1)
                    {
                        file = "hint.png";
                    }
                    if (m == 2)
                    {
                        file = "splinter.png";
                    }
                    if (m == 3)
                    {
                        file = "hardblock.png";
                    }
                }
                if (k == 2)
                {
                    // Category 2 leaves slot 0 empty. From slot 14 on, slot numbers and file
                    // numbers differ: slot 14 holds snowman.png and slot 15 holds enemy14.png.
                    folder = "enemy/";
                    if (m == 1)
                    {
                        file = "enemy1.png";
                        x_num = 8;
                    }
                    if (m == 2)
                    {
                        file = "enemy2.png";
                        x_num = 4;
                    }
                    if (m == 3)
                    {
                        file = "enemy3.png";
                        x_num = 3;
                    }
                    if (m == 4)
                    {
                        file = "enemy4.png";
                    }
                    if (m == 5)
                    {
                        file = "enemy5.png";
                        x_num = 4;
                    }
                    if (m == 6)
                    {
                        file = "enemy6.png";
                    }
                    if (m == 7)
                    {
                        file = "enemy7.png";
                        x_num = 8;
                    }
                    if (m == 8)
                    {
                        file = "enemy8.png";
                    }
                    if (m == 9)
                    {
                        file = "enemy9.png";
                    }
                    if (m == 10)
                    {
                        file = "enemy10.png";
                        x_num = 8;
                    }
                    if (m == 11)
                    {
                        file = "enemy11.png";
                        x_num = 8;
                    }
                    if (m == 12)
                    {
                        file = "enemy12.png";
                    }
                    if (m == 13)
                    {
                        file = "enemy13.png";
                    }
                    if (m == 14)
                    {
                        file = "snowman.png";
                    }
                    if (m == 15)
                    {
                        file = "enemy14.png";
                    }
                    // Slots 20 to 23 hold single images, and slot 25 a variant sheet loaded whole.
                    if (m == 20)
                    {
                        file = "boss1.png";
                    }
                    if (m == 21)
                    {
                        file = "boss2.png";
                    }
                    if (m == 22)
                    {
                        file = "boss3.png";
                    }
                    if (m == 23)
                    {
                        file = "lastboss.png";
                    }
                    if (m == 25)
                    {
                        file = "enemy10+.png";
                    }
                    // Slot 30 holds a second 4-frame sheet alongside enemy5.png in slot 5.
                    if (m == 30)
                    {
                        file = "enemy5_2.png";
                        x_num = 4;
                    }
                }
                if (k == 3)
                {
                    // Category 3 uses slots 0 to 17 and 25 to 27. Its strips range from 3 to 6
                    // frames.
                    folder = "obje/";
                    if (m == 0)
                    {
                        file = "sprinkler.png";
                        x_num = 3;
                    }
                    if (m == 1)
                    {
                        file = "windmill1.png";
                    }
                    if (m == 2)
                    {
                        file = "windmill2.png";
                    }
                    if (m == 3)
                    {
                        file = "warppot.png";
                    }
                    if (m == 4)
                    {
                        file = "saveflag.png";
                        x_num = 5;
                    }
                    if (m == 5)
                    {
                        file = "goal.png";
                    }
                    if (m == 6)
                    {
                        file = "jumpmushroom.png";
                        x_num = 4;
                    }
                    if (m == 7)
                    {
                        file = "jumpmushroom2.png";
                        x_num = 4;
                    }
                    if (m == 8)
                    {
                        file = "splinterball.png";
                        x_num = 4;
                    }
                    if (m == 9)
                    {
                        file = "ironball.png";
                    }
                    if (m == 10)
                    {
                        file = "bullet1.png";
                    }
                    if (m == 11)
                    {
                        file = "bullet2.png";
                    }
                    if (m == 12)
                    {
                        file = "switch1.png";
                    }
                    if (m == 13)
                    {
                        file = "switch2.png";
                    }
                    if (m == 14)
                    {
                        file = "stone.png";
                    }
                    if (m == 15)
                    {
                        file = "hotsprings.png";
                        x_num = 4;
                    }
                    if (m == 16)
                    {
                        file = "ladder.png";
                    }
                    if (m == 17)
                    {
                        file = "goal2.png";
                        x_num = 6;
                    }
                    if (m == 25)
                    {
                        file = "igloo.png";
                    }
                    if (m == 26)
                    {
                        file = "ice.png";
                    }
                    if (m == 27)
                    {
                        file = "snowball.png";
                    }
                }
                if (k == 4)
                {
                    // Category 4 uses slots 0, 1 and 20 only.
                    folder = "earth/";
                    if (m == 0)
                    {
                        file = "lift.png";
                    }
                    if (m == 1)
                    {
                        file = "liftbreak.png";
                    }
                    if (m == 20)
                    {
                        file = "shadow.png";
                    }
                }
                // Category 6 does its own loading with x_num and y_num 0, so each file is stored
                // whole at the frame index given by n or o. A single slot thus holds several
                // unrelated images at different frame positions.
                if (k == 6)
                {
                    folder = "bg/";
                    if (m == 0)
                    {
                        // Props for slot 0 go into frames 0 to 3. Example: n 2 loads
                        // gamedata/img/bg/type1/cactus.png into img[6][0][2].
                        for (int n = 0; n <= 32; n++)
                        {
                            string sub = "type1/";
                            file = "";
                            if (n == 0)
                            {
                                file = sub + "flower.png";
                            }
                            if (n == 1)
                            {
                                file = sub + "grass.png";
                            }
                            if (n == 2)
                            {
                                file = sub + "cactus.png";
                            }
                            if (n == 3)
                            {
                                file = sub + "tree.png";
                            }
                            // Only indices that were given a name are loaded; the loop runs on to
                            // 32 without writing anything for the rest.
                            if (this.m.strlength(file) >= 1)
                            {
                                string name = root + folder + file;
                                this.split_load(name, k, m, n, 0, 0, 0);
                            }
                            file = "";
                        }
                    }
                    if (m == 1)
                    {
                        // Slot 1 props fill frames 0 to 2 from the type2 subfolder.
                        for (int n = 0; n <= 32; n++)
                        {
                            string sub = "type2/";
                            file = "";
                            if (n == 0)
                            {
                                file = sub + "mushroom.png";
                            }
                            if (n == 1)
                            {
                                file = sub + "stump.png";
                            }
                            if (n == 2)
                            {
                                file = sub + "cactus2.png";
                            }
                            if (this.m.strlength(file) >= 1)
                            {
                                string name = root + folder + file;
                                this.split_load(name, k, m, n, 0, 0, 0);
                            }
                            file = "";
                        }
                    }
                    // Ground tiles are loaded for slots 0, 1, 2, 3 and 5. Each uses the subfolder
                    // numbered one above the slot, so type5 is never read here.
                    if ((m >= 0 && m <= 5) && m != 4)
                    {
                        // Tiles take frames 20 to 31. o reaches 32, but no name is set for 32. Any
                        // name added must keep its index below 32, the size of the frame array.
                        for (int o = 20; o <= 32; o++)
                        {
                            // Example: slot 5 gives type6/, and o 20 then loads
                            // gamedata/img/bg/type6/earth1.png into img[6][5][20].
                            string sub = "type" + (m + 1) + "/";
                            file = "";
                            if (o == 20)
                            {
                                file = sub + "earth1.png";
                            }
                            if (m >= 0 && m <= 5)
                            {
                                if (o == 21)
                                {
                                    file = sub + "earth2.png";
                                }
                                if (o == 22)
                                {
                                    file = sub + "earth3.png";
                                }
                                if (o == 23)
                                {
                                    file = sub + "earth4.png";
                                }
                            }
                            if (o == 24)
                            {
                                file = sub + "earthup1.png";
                            }
                            if (m >= 0 && m <= 5)
                            {
                                if (o == 25)
                                {
                                    file = sub + "earthup2.png";
                                }
                                if (o == 26)
                                {
                                    file = sub + "earthup3.png";
                                }
                                if (o == 27)
                                {
                                    file = sub + "earthup4.png";
                                }
                            }
                            if (o == 28)
                            {
                                file = sub + "earthup5.png";
                            }
                            // earth5 to earth7 exist only for slots 1 and 2, filling frames 29 to
                            // 31. Other slots leave those frames at 0.
                            if (m >= 1 && m <= 2)
                            {
                                if (o == 29)
                                {
                                    file = sub + "earth5.png";
                                }
                                if (o == 30)
                                {
                                    file = sub + "earth6.png";
                                }
                                if (o == 31)
                                {
                                    file = sub + "earth7.png";
                                }
                            }
                            if (this.m.strlength(file) >= 1)
                            {
                                string name = root + folder + file;
                                this.split_load(name, k, m, o, 0, 0, 0);
                            }
                            // file is reset here, so the shared load at the end of the m loop
                            // loads nothing again for category 6.
                            file = "";
                        }
                    }
                }
                if (k == 7)
                {
                    // Category 7 holds effects. Its first three slots are strips of 6, 10 and 12
                    // frames.
                    folder = "effect/";
                    if (m == 0)
                    {
                        file = "explode1.png";
                        x_num = 6;
                    }
                    if (m == 1)
                    {
                        file = "explode2.png";
                        x_num = 10;
                    }
                    if (m == 2)
                    {
                        file = "explode3.png";
                        x_num = 12;
                    }
                    if (m == 3)
                    {
                        file = "cexplode.png";
                    }
                    if (m == 4)
                    {
                        file = "shockwave.png";
                    }
                    if (m == 5)
                    {
                        file = "snow1.png";
                    }
                    if (m == 6)
                    {
                        file = "snow2.png";
                    }
                    if (m == 7)
                    {
                        file = "laser.png";
                    }
                    if (m == 8)
                    {
                        file = "rect.png";
                    }
                    if (m == 9)
                    {
                        file = "bosslife1.png";
                    }
                    if (m == 10)
                    {
                        file = "bosslife2.png";
                    }
                    if (m == 11)
                    {
                        // A 6-frame effect strip, separate from block/blockbreak.png, which
                        // category 1 loads whole into img[1][0][0].
                        file = "blockbreak.png";
                        x_num = 6;
                    }
                }
                // The shared load for every category except 6, whose file is empty by this point.
                // Frame 0 is passed, so multi-frame sheets are cut from index 0 upward.
                if (this.m.strlength(file) >= 1)
                {
                    string name = root + folder + file;
                    this.split_load(name, k, m, 0, x_num, y_num, 0);
                }
            }
        }
    }

    /// <summary>
    /// Replaces the short-lived background set. Every stored handle is freed first and its slot
    /// set to -1, then haikei1 and haikei2 from bg/type{type2}/ are loaded as 32-frame strips into
    /// shortimg[0][0] and [0][1]. Only type 0 loads anything.
    /// </summary>
    public void shortload(int type, int type2)
    {
        // The > 0 test skips slots still at the allocation default 0 and those already set to -1.
        // On the first call, before anything is loaded, nothing is freed.
        for (int i = 0; i < 1; i++)
        {
            for (int j = 0; j < ImageSave.NUMBER; j++)
            {
                for (int k = 0; k < ImageSave.FRAME; k++)
                {
                    if (this.shortimg[i][j][k] > 0)
                    {
                        this.g.delete_graph(this.shortimg[i][j][k]);
                        this.shortimg[i][j][k] = -1;
                    }
                }
            }
        }
        string name = "gamedata/img/";
        string folder = "";
        string file = "";
        int x_num = 1;
        int y_num = 1;
        // l is always 0 and is passed to split_load as the category, so loads land in shortimg[0].
        for (int l = 0; l < 1; l++)
        {
            for (int num = 0; num < ImageSave.NUMBER; num++)
            {
                // Any type other than 0 leaves every slot freed and loads nothing.
                if (type == 0)
                {
                    folder = "bg/";
                    file = "";
                    // type2 picks the subfolder; for example, type2 3 loads bg/type3/haikei1.png
                    // and bg/type3/haikei2.png.
                    string sub = "type" + type2 + "/";
                    if (num == 0)
                    {
                        file = sub + "haikei1.png";
                        // 32 frames equals FRAME, the largest count split_load still cuts. Each
                        // frame is the sheet width divided by 32.
                        x_num = 32;
                    }
                    if (num == 1)
                    {
                        file = sub + "haikei2.png";
                        x_num = 32;
                    }
                    if (this.m.strlength(file) >= 1)
                    {
                        name = "gamedata/img/" + folder + file;
                        this.split_load(name, l, num, 0, x_num, y_num, 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes to img when sload is 0 and to shortimg otherwise. frame is the target index for a
    /// whole image and 0 for a sheet that is to be cut.
    /// </summary>
    private void split_load(string name, int type, int number, int frame, int x_num, int y_num, int sload)
    {
        // An empty name returns at once and leaves the target slot unchanged.
        if (this.m.strlength(name) < 1)
        {
            return;
        }
        // A single image, or any explicit frame slot above 0, is stored whole at index frame.
        // x_num 0, as used for backgrounds, also takes this path.
        if ((x_num <= 1 && y_num <= 1) || frame >= 1)
        {
            // Whole-image path: one handle from load_image goes into the frame index given.
            if (sload == 0)
            {
                this.img[type][number][frame] = this.g.load_image(name);
                return;
            }
            this.shortimg[type][number][frame] = this.g.load_image(name);
            return;
        }
        else
        {
            if (x_num >= 2 || y_num >= 2)
            {
                if (frame == 0)
                {
                    // The sheet is loaded once here, then cut into frames below.
                    int sheet = this.g.load_image(name);
                    // With more than 32 frames, nothing is cut and the target slots keep their old
                    // values. The sheet is still freed below.
                    if ((x_num * y_num) <= ImageSave.FRAME)
                    {
                        // Frames are stored row by row at j-1 + (i-1)*x_num. Example: an 11×1
                        // strip 440 pixels wide gives frame 3 (j 4) at x 120 with width 40.
                        // Offsets are computed as (j-1)*w before dividing by x_num, so each offset
                        // rounds down on its own, and remainder pixels at the right edge are left
                        // out.
                        for (int i = 1; i <= y_num; i++)
                        {
                            for (int j = 1; j <= x_num; j++)
                            {
                                int sheet_w = 0;
                                int sheet_h = 0;
                                // The sheet's pixel width and height come from DX.GetGraphSize and
                                // set each frame's size and offset.
                                DX.GetGraphSize(sheet, out sheet_w, out sheet_h);
                                if (sload == 0)
                                {
                                    this.img[type][number][j - 1 + (i - 1) * x_num] = this.g.split_image(sheet, (j - 1) * sheet_w / x_num, (i - 1) * sheet_h / y_num, sheet_w / x_num, sheet_h / y_num);
                                }
                                else
                                {
                                    this.shortimg[type][number][j - 1 + (i - 1) * x_num] = this.g.split_image(sheet, (j - 1) * sheet_w / x_num, (i - 1) * sheet_h / y_num, sheet_w / x_num, sheet_h / y_num);
                                }
                            }
                        }
                    }
                    // The full sheet handle is freed once cutting is done, whether or not any
                    // frames were cut.
                    this.g.delete_graph(sheet);
                    return;
                }
            }
            return;
        }
    }

    public void run()
    {
    }

    public void draw()
    {
    }
}
