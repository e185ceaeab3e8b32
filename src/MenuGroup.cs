/// <summary>
/// Keeps a fixed pool of eight Menu objects that share the same helpers, and hands out free slots
/// to new menus. set must run before init, which builds each Menu, passes the helpers on and
/// initialises it. run ticks every menu, and draw draws only those whose on flag is non-zero. mec
/// forwards to menuCreate, which takes the first slot with on equal to 0, reinitialises it, turns
/// it on, copies the position and type, stores the slot index in num and calls create. After back,
/// a single search runs from the last slot down instead, and the flag is then cleared. With no free
/// slot nothing is created, and the call returns 8, or 0 if back was pending.
/// </summary>
public class MenuGroup
{
    public int me_max = MenuGroup.me_maxs;

    public Menu[] me = new Menu[MenuGroup.me_maxs];

    public int BATTLEMENU = 1;

    public int OPTIONMENU = 4;

    public int KEYCONFIGMENU = 5;

    public int TITLEMENU = 12;

    public int STARTMENU = 40;

    public int back_flag;

    private Misc m;

    private MainCanvas g;

    private ImageSave im;

    private Summary s;

    private Input input;

    private static int me_maxs = 8;

    public void set(Misc m, MainCanvas g, ImageSave im, Input input, Summary s)
    {
        this.m = m;
        this.g = g;
        this.im = im;
        this.s = s;
        this.input = input;
    }

    public void init()
    {
        for (int i = 0; i < this.me_max; i++)
        {
            this.me[i] = new Menu();
            this.me[i].set(this.m, this.g, this.im, this.input, this.s);
            this.me[i].init();
        }
    }

    public void run()
    {
        for (int i = 0; i < this.me_max; i++)
        {
            this.me[i].run();
        }
    }

    public void draw()
    {
        for (int i = 4; i >= 1; i--)
        {
            for (int j = 0; j < this.me_max; j++)
            {
                if (this.me[j].on != 0)
                {
                    this.me[j].draw();
                }
            }
        }
    }

    public void back()
    {
        this.back_flag = 1;
    }

    public int mec(int x, int y, int type, int type2)
    {
        return this.menuCreate(x, y, type, type2);
    }
    public int  menuCreate( int x,  int y,  int type,  int type2)
    {
        int num = 0;
        int num2 = 0;
        num = 0;
        while (num < this.me_max)
        {
            num2 = num;
            if (this.back_flag == 1)
            {
                num2 = this.me_max - num - 1;
            }
            if (this.me[num2].on == 0)
            {
                this.me[num2].init();
                this.me[num2].on = 1;
                this.me[num2].x = x;
                this.me[num2].y = y;
                this.me[num2].type = type;
                this.me[num2].num = num2;
                this.me[num2].create();
                break;
            }
            num++;
        }
        if (this.back_flag != 0)
        {
            this.back_flag = 0;
            return num2;
        }
        return num;
    }
}
