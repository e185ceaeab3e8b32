using DxLibDLL;

/// <summary>
/// Image handle table indexed as img[category][number][frame], sized 8x32x32. Category 5 never gets
/// any files. shortimg is a single category that shortload reloads on demand.
/// </summary>
public class ImageSave
{
    private static int TYPE = 8;

    private static int NUMBER_1 = 32;

    private static int NUMBER_2 = 32;

    public int[][][] img = new int[ImageSave.TYPE][][];

    public int[][][] shortimg = new int[1][][];

    private Misc m;

    private MainCanvas g;

    private Summary s;

    public void set(Misc m, MainCanvas g, Summary s)
    {
        this.m = m;
        this.g = g;
        this.s = s;
    }

    /// <summary>
    /// Allocates both tables, then loads every image listed. An entry with no file name loads
    /// nothing, and its slot keeps its default value.
    /// </summary>
    public void init()
    {
        for (int i = 0; i < ImageSave.TYPE; i++)
        {
            this.img[i] = new int[ImageSave.NUMBER_1][];
        }
        for (int j = 0; j < ImageSave.TYPE; j++)
        {
            for (int k = 0; k < ImageSave.NUMBER_1; k++)
            {
                this.img[j][k] = new int[ImageSave.NUMBER_2];
            }
        }
        for (int l = 0; l < 1; l++)
        {
            this.shortimg[l] = new int[ImageSave.NUMBER_1][];
        }
        for (int num = 0; num < 1; num++)
        {
            for (int num2 = 0; num2 < ImageSave.NUMBER_1; num2++)
            {
                this.shortimg[num][num2] = new int[ImageSave.NUMBER_2];
            }
        }
        string text = "gamedata/img/";
        string text2 = "";
        string text3 = "";
        int x_num = 1;
        int y_num = 1;
        for (int k = 0; k < ImageSave.TYPE; k++)
        {
            for (int m = 0; m < ImageSave.NUMBER_1; m++)
            {
                // Per-entry defaults: one frame, no file. A case only changes x_num when its image
                // is a sprite sheet.
                x_num = 1;
                y_num = 1;
                text3 = "";
                if (k == 0)
                {
                    text2 = "player/";
                    if (m == 0)
                    {
                        text3 = "player.png";
                    }
                    if (m == 1)
                    {
                        text3 = "playermove.png";
                        x_num = 11;
                    }
                    if (m == 2)
                    {
                        text3 = "player2.png";
                    }
                    if (m == 3)
                    {
                        text3 = "playermove2.png";
                        x_num = 11;
                    }
                    if (m == 4)
                    {
                        text3 = "playerout.png";
                    }
                    if (m == 5)
                    {
                        text3 = "playerladder.png";
                        x_num = 8;
                    }
                    // Entries 10 and up in category 0 sit directly under gamedata/img/, not in
                    // player/.
                    if (m >= 10)
                    {
                        text2 = "";
                    }
                    if (m == 10)
                    {
                        text3 = "menu/point1.png";
                    }
                    if (m == 11)
                    {
                        text3 = "menu/point2.png";
                    }
                    if (m == 14)
                    {
                        text3 = "block2.png";
                    }
                    if (m == 15)
                    {
                        text3 = "water1.png";
                    }
                    if (m == 16)
                    {
                        text3 = "snowmini.png";
                    }
                    if (m == 18)
                    {
                        text3 = "battlebg.png";
                    }
                    if (m == 20)
                    {
                        text3 = "worldmap.png";
                        x_num = 8;
                    }
                    if (m == 21)
                    {
                        text3 = "menu/window1.png";
                    }
                    if (m == 22)
                    {
                        text3 = "menu/window2.png";
                    }
                    if (m == 24)
                    {
                        text3 = "logo.png";
                    }
                    if (m == 25)
                    {
                        text3 = "title.png";
                    }
                    if (m == 26)
                    {
                        text3 = "menu/trial.png";
                    }
                    if (m == 27)
                    {
                        text3 = "menu/ending1.png";
                    }
                }
                if (k == 1)
                {
                    text2 = "block/";
                    if (m == 0)
                    {
                        text3 = "blockbreak.png";
                    }
                    if (m == 1)
                    {
                        text3 = "hint.png";
                    }
                    if (m == 2)
                    {
                        text3 = "splinter.png";
                    }
                    if (m == 3)
                    {
                        text3 = "hardblock.png";
                    }
                }
                if (k == 2)
                {
                    text2 = "enemy/";
                    if (m == 1)
                    {
                        text3 = "enemy1.png";
                        x_num = 8;
                    }
                    if (m == 2)
                    {
                        text3 = "enemy2.png";
                        x_num = 4;
                    }
                    if (m == 3)
                    {
                        text3 = "enemy3.png";
                        x_num = 3;
                    }
                    if (m == 4)
                    {
                        text3 = "enemy4.png";
                    }
                    if (m == 5)
                    {
                        text3 = "enemy5.png";
                        x_num = 4;
                    }
                    if (m == 6)
                    {
                        text3 = "enemy6.png";
                    }
                    if (m == 7)
                    {
                        text3 = "enemy7.png";
                        x_num = 8;
                    }
                    if (m == 8)
                    {
                        text3 = "enemy8.png";
                    }
                    if (m == 9)
                    {
                        text3 = "enemy9.png";
                    }
                    if (m == 10)
                    {
                        text3 = "enemy10.png";
                        x_num = 8;
                    }
                    if (m == 11)
                    {
                        text3 = "enemy11.png";
                        x_num = 8;
                    }
                    if (m == 12)
                    {
                        text3 = "enemy12.png";
                    }
                    if (m == 13)
                    {
                        text3 = "enemy13.png";
                    }
                    if (m == 14)
                    {
                        text3 = "snowman.png";
                    }
                    if (m == 15)
                    {
                        text3 = "enemy14.png";
                    }
                    if (m == 20)
                    {
                        text3 = "boss1.png";
                    }
                    if (m == 21)
                    {
                        text3 = "boss2.png";
                    }
                    if (m == 22)
                    {
                        text3 = "boss3.png";
                    }
                    if (m == 23)
                    {
                        text3 = "lastboss.png";
                    }
                    if (m == 25)
                    {
                        text3 = "enemy10+.png";
                    }
                    if (m == 30)
                    {
                        text3 = "enemy5_2.png";
                        x_num = 4;
                    }
                }
                if (k == 3)
                {
                    text2 = "obje/";
                    if (m == 0)
                    {
                        text3 = "sprinkler.png";
                        x_num = 3;
                    }
                    if (m == 1)
                    {
                        text3 = "windmill1.png";
                    }
                    if (m == 2)
                    {
                        text3 = "windmill2.png";
                    }
                    if (m == 3)
                    {
                        text3 = "warppot.png";
                    }
                    if (m == 4)
                    {
                        text3 = "saveflag.png";
                        x_num = 5;
                    }
                    if (m == 5)
                    {
                        text3 = "goal.png";
                    }
                    if (m == 6)
                    {
                        text3 = "jumpmushroom.png";
                        x_num = 4;
                    }
                    if (m == 7)
                    {
                        text3 = "jumpmushroom2.png";
                        x_num = 4;
                    }
                    if (m == 8)
                    {
                        text3 = "splinterball.png";
                        x_num = 4;
                    }
                    if (m == 9)
                    {
                        text3 = "ironball.png";
                    }
                    if (m == 10)
                    {
                        text3 = "bullet1.png";
                    }
                    if (m == 11)
                    {
                        text3 = "bullet2.png";
                    }
                    if (m == 12)
                    {
                        text3 = "switch1.png";
                    }
                    if (m == 13)
                    {
                        text3 = "switch2.png";
                    }
                    if (m == 14)
                    {
                        text3 = "stone.png";
                    }
                    if (m == 15)
                    {
                        text3 = "hotsprings.png";
                        x_num = 4;
                    }
                    if (m == 16)
                    {
                        text3 = "ladder.png";
                    }
                    if (m == 17)
                    {
                        text3 = "goal2.png";
                        x_num = 6;
                    }
                    if (m == 25)
                    {
                        text3 = "igloo.png";
                    }
                    if (m == 26)
                    {
                        text3 = "ice.png";
                    }
                    if (m == 27)
                    {
                        text3 = "snowball.png";
                    }
                }
                if (k == 4)
                {
                    text2 = "earth/";
                    if (m == 0)
                    {
                        text3 = "lift.png";
                    }
                    if (m == 1)
                    {
                        text3 = "liftbreak.png";
                    }
                    if (m == 20)
                    {
                        text3 = "shadow.png";
                    }
                }
                if (k == 6)
                {
                    text2 = "bg/";
                    if (m == 0)
                    {
                        // Background pieces go into frame slots n of img[6][m] as separate files,
                        // not as slices of one sheet.
                        for (int n = 0; n <= 32; n++)
                        {
                            string text4 = "";
                            text4 = "type1/";
                            text3 = "";
                            if (n == 0)
                            {
                                text3 = text4 + "flower.png";
                            }
                            if (n == 1)
                            {
                                text3 = text4 + "grass.png";
                            }
                            if (n == 2)
                            {
                                text3 = text4 + "cactus.png";
                            }
                            if (n == 3)
                            {
                                text3 = text4 + "tree.png";
                            }
                            if (this.m.strlength(text3) >= 1)
                            {
                                string name = text + text2 + text3;
                                this.split_load(name, k, m, n, 0, 0, 0);
                            }
                            text3 = "";
                        }
                    }
                    if (m == 1)
                    {
                        for (int n = 0; n <= 32; n++)
                        {
                            string text4 = "";
                            text4 = "type2/";
                            text3 = "";
                            if (n == 0)
                            {
                                text3 = text4 + "mushroom.png";
                            }
                            if (n == 1)
                            {
                                text3 = text4 + "stump.png";
                            }
                            if (n == 2)
                            {
                                text3 = text4 + "cactus2.png";
                            }
                            if (this.m.strlength(text3) >= 1)
                            {
                                string name = text + text2 + text3;
                                this.split_load(name, k, m, n, 0, 0, 0);
                            }
                            text3 = "";
                        }
                    }
                    // Ground tiles for background types 0 to 5, except 4, fill frame slots 20 to
                    // 31 of img[6][m]. Slot 32 is always empty.
                    if ((m >= 0 && m <= 5) && m != 4)
                    {
                        for (int o = 20; o <= 32; o++)
                        {
                            string text4 = "";
                            text4 = "type" + (m + 1) + "/";
                            text3 = "";
                            if (o == 20)
                            {
                                text3 = text4 + "earth1.png";
                            }
                            if (m >= 0 && m <= 5)
                            {
                                if (o == 21)
                                {
                                    text3 = text4 + "earth2.png";
                                }
                                if (o == 22)
                                {
                                    text3 = text4 + "earth3.png";
                                }
                                if (o == 23)
                                {
                                    text3 = text4 + "earth4.png";
                                }
                            }
                            if (o == 24)
                            {
                                text3 = text4 + "earthup1.png";
                            }
                            if (m >= 0 && m <= 5)
                            {
                                if (o == 25)
                                {
                                    text3 = text4 + "earthup2.png";
                                }
                                if (o == 26)
                                {
                                    text3 = text4 + "earthup3.png";
                                }
                                if (o == 27)
                                {
                                    text3 = text4 + "earthup4.png";
                                }
                            }
                            if (o == 28)
                            {
                                text3 = text4 + "earthup5.png";
                            }
                            // earth5 to earth7 exist only for types 1 and 2.
                            if (m >= 1 && m <= 2)
                            {
                                if (o == 29)
                                {
                                    text3 = text4 + "earth5.png";
                                }
                                if (o == 30)
                                {
                                    text3 = text4 + "earth6.png";
                                }
                                if (o == 31)
                                {
                                    text3 = text4 + "earth7.png";
                                }
                            }
                            if (this.m.strlength(text3) >= 1)
                            {
                                string name = text + text2 + text3;
                                this.split_load(name, k, m, o, 0, 0, 0);
                            }
                            // text3 is reset here, so the shared load at the end of the m loop
                            // loads nothing again for category 6.
                            text3 = "";
                        }
                    }
                }
                if (k == 7)
                {
                    text2 = "effect/";
                    if (m == 0)
                    {
                        text3 = "explode1.png";
                        x_num = 6;
                    }
                    if (m == 1)
                    {
                        text3 = "explode2.png";
                        x_num = 10;
                    }
                    if (m == 2)
                    {
                        text3 = "explode3.png";
                        x_num = 12;
                    }
                    if (m == 3)
                    {
                        text3 = "cexplode.png";
                    }
                    if (m == 4)
                    {
                        text3 = "shockwave.png";
                    }
                    if (m == 5)
                    {
                        text3 = "snow1.png";
                    }
                    if (m == 6)
                    {
                        text3 = "snow2.png";
                    }
                    if (m == 7)
                    {
                        text3 = "laser.png";
                    }
                    if (m == 8)
                    {
                        text3 = "rect.png";
                    }
                    if (m == 9)
                    {
                        text3 = "bosslife1.png";
                    }
                    if (m == 10)
                    {
                        text3 = "bosslife2.png";
                    }
                    if (m == 11)
                    {
                        text3 = "blockbreak.png";
                        x_num = 6;
                    }
                }
                if (this.m.strlength(text3) >= 1)
                {
                    string name = text + text2 + text3;
                    // Sheets are sliced into frames 0 and up; single images go into frame 0.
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
        for (int i = 0; i < 1; i++)
        {
            for (int j = 0; j < ImageSave.NUMBER_1; j++)
            {
                for (int k = 0; k < ImageSave.NUMBER_2; k++)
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
        string text = "";
        string text2 = "";
        int x_num = 1;
        int y_num = 1;
        for (int l = 0; l < 1; l++)
        {
            for (int num = 0; num < ImageSave.NUMBER_1; num++)
            {
                if (type == 0)
                {
                    text = "bg/";
                    text2 = "";
                    string text3 = "";
                    text3 = "type" + type2 + "/";
                    if (num == 0)
                    {
                        text2 = text3 + "haikei1.png";
                        x_num = 32;
                    }
                    if (num == 1)
                    {
                        text2 = text3 + "haikei2.png";
                        x_num = 32;
                    }
                    if (this.m.strlength(text2) >= 1)
                    {
                        name = "gamedata/img/" + text + text2;
                        this.split_load(name, l, num, 0, x_num, y_num, 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads one file into img (sload 0) or shortimg (sload 1). An empty name does nothing.
    /// </summary>
    private void split_load(string name, int type, int number, int type3, int x_num, int y_num, int sload)
    {
        if (this.m.strlength(name) < 1)
        {
            return;
        }
        // A single image, or any explicit frame slot above 0, is stored whole at index type3.
        // x_num 0, as used for backgrounds, also takes this path.
        if ((x_num <= 1 && y_num <= 1) || type3 >= 1)
        {
            if (sload == 0)
            {
                this.img[type][number][type3] = this.g.load_image(name);
                return;
            }
            this.shortimg[type][number][type3] = this.g.load_image(name);
            return;
        }
        else
        {
            if (x_num >= 2 || y_num >= 2)
            {
                // Sheets are only split when loaded into frame 0. A sheet asked for at another
                // slot falls through and loads nothing.
                if (type3 == 0)
                {
                    int num = 0;
                    num = this.g.load_image(name);
                    // Frames are stored row-major up to 32. A sheet with more frames than that is
                    // loaded and freed without storing anything.
                    if ((x_num * y_num) <= ImageSave.NUMBER_2)
                    {
                        for (int i = 1; i <= y_num; i++)
                        {
                            for (int j = 1; j <= x_num; j++)
                            {
                                int num2 = 0;
                                int num3 = 0;
                                DX.GetGraphSize(num, out num2, out num3);
                                int num4 = x_num;
                                int num5 = y_num;
                                if (sload == 0)
                                {
                                    // Frame index is (j-1)+(i-1)*x_num. For an 11x1 sheet 440 px
                                    // wide, frame 3 starts at x=120 with width 40. Widths use
                                    // integer division, so any remainder pixels on the right are
                                    // dropped.
                                    this.img[type][number][j - 1 + (i - 1) * num4] = this.g.split_image(num, (j - 1) * num2 / num4, (i - 1) * num3 / num5, num2 / num4, num3 / num5);
                                }
                                else
                                {
                                    this.shortimg[type][number][j - 1 + (i - 1) * num4] = this.g.split_image(num, (j - 1) * num2 / num4, (i - 1) * num3 / num5, num2 / num4, num3 / num5);
                                }
                            }
                        }
                    }
                    // The full sheet is freed once its frames have been cut from it.
                    this.g.delete_graph(num);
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
