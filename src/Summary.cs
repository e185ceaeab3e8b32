/*
 * Holds the game's shared state and sequences its mode changes. Other objects read and write its
 * public fields: the current mode in gametype, stage and floor, save point, volumes, hint text and
 * staff roll. It also keeps references to the player, stage, effect, menu, sound and save objects,
 * which neither set nor init assigns. waitactSet schedules one transition, run counts it down each
 * call and calls waitact when it reaches 0, and waitact switches gametype, restarts the stage or
 * menus and starts fades. hint_on fills the hint text box, and init resets state and builds the
 * staff roll.
 */
using DxLibDLL;

public class Summary
{
    /// <summary>
    /// Starts at 10, the value of LOGO below.
    /// </summary>
    public int gametype = 10;
    public int stage = 1;
    public int floor;
    public int wrap_x;
    public int wrap_y;
    /// <summary>
    /// Starts at 1, but init clears it whenever debug_on is 0.
    /// </summary>
    public int muteki_flag = 1;
    public int debug_on;
    public int bgm_play = 1;
    public int se_play = 1;
    public int decision_draw;
    public int life = 2;
    public int bgm_vol = 100;
    public int se_vol = 100;
    /// <summary>
    /// When 1, init caps clear_stage at 1. waitact 13 at stage 2 then shows TRIALCLEARLOGO instead
    /// of saving.
    /// </summary>
    public int trial = 1;
    public int draw_count_max = 1;


    public int pad_num = 1;
    public int autodush = 1;
    public int clear_stage;
    public int stageimgtype;
    public int stagesoundtype;
    public int stagestartwait;

    public int ending_type;

    public int stpicnum;
    public int save_x = 60;
    public int save_y;
    public int save_flag;

    public int draw_count;
    public int stage_length;

    public int hint_type;

    /// <summary>
    /// Eight bytes, zeroed by init together with enemyname, which also has eight entries.
    /// </summary>
    public byte[] talksave = new byte[8];

    /// <summary>
    /// waitaction_tm is the countdown for the pending transition. It is -1 when idle, and run calls
    /// waitact with waitaction_type when it reaches 0.
    /// </summary>
    private int waitaction_type;
    private int waitaction_tm;

    private Misc m;

    private MainCanvas g;

    private Input input;

    public Player pl;
    public EarthGroup eg;
    public Stage st;
    public EnemyGroup eng;
    public EffectGroup efg;
    public BackGroundGroup bgg;
    public MenuGroup meg;
    public Another an;
    public Sound so;
    public Savedata save;

    /// <summary>
    /// Mode values compared against gametype. TITLE and STARTMENU share their values, 12 and 40,
    /// with MenuGroup's TITLEMENU and STARTMENU.
    /// </summary>
    public int ACTION = 1;
    public int BATTLE = 4;
    public int LOGO = 10;
    public int TITLEPUSH = 11;
    public int TITLE = 12;
    public int OPTION = 13;
    public int KEYCONFIG = 14;
    public int WORLDMAP = 20;
    public int STAFFROLE = 30;
    public int CLEARLOGO = 31;
    public int TRIALCLEARLOGO = 32;
    public int STARTMENU = 40;

    public string[] enemyname = new string[8];
    public string[] staffrolestr = new string[100];
    public float gravity = 0.35f;

    /// <summary>
    /// Screen size. init centres the camera at 320,240, half of each.
    /// </summary>
    public int dw = 640;
    public int dh = 480;

    public Camera cam = new Camera();

    /// <summary>
    /// -1 until hint_on sets it to 10000.
    /// </summary>
    public int hint_wait = -1;
    public string hintstr = "";

    /// <summary>
    /// Seven entries. hint_on clears all seven but fills at most the first five.
    /// </summary>
    public string[] hintstrbox = new string[7];


    public void init()
    {
        draw_count = 0;
        // Runs before anything else reads muteki_flag, so with debug off it is 0 whatever its
        // initial value.
        if (debug_on == 0)
        {
            muteki_flag = 0;
        }
        this.stageimgtype = 0;
        this.stagesoundtype = 0;
        this.stagestartwait = 0;
        this.bgm_vol = 100;
        this.se_vol = 100;
        this.cam.x = 320f;
        this.cam.y = 240f;
        this.cam.x2 = 0f;
        this.cam.y2 = 0f;
        this.waitaction_type = 0;
        this.waitaction_tm = -1;
        this.pad_num = 1;
        this.autodush = 1;
        for (int n = 0; n < 8; n++)
        {
            this.talksave[n] = 0;
            this.enemyname[n] = "";
        }
        for (int i = 0; i < 100; i++)
        {
            this.staffrolestr[i] = "";
        }
        this.ending_type = 0;
        // Only slots 0 to 3 get names; slots 4 to 7 stay empty.
        this.enemyname[0] = "クロコ";
        this.enemyname[1] = "スチル";
        this.enemyname[2] = "アーティ";
        this.enemyname[3] = "リリア";
        this.clear_stage = 0;
        // The trial cap runs after the debug override. Example: debug_on 1 and trial 1 give
        // clear_stage 11, then 1.
        if (this.debug_on == 1)
        {
            this.clear_stage = 11;
        }
        if (this.trial == 1 && this.clear_stage >= 2)
        {
            this.clear_stage = 1;
        }
        // Must follow the clearing loop. It overwrites entries 0 to 40, and entries 41 to 99 stay
        // empty.
        this.staffrolestrset();
    }

    public void set(Misc m, MainCanvas g, Input input)
    {
        this.m = m;
        this.g = g;
        this.input = input;
    }

    public void run()
    {
        // Counts down through 0 and stops at -2. Example: waitactSet(4, 2) makes the first two
        // calls drop the timer to 1 and then 0. The third call runs waitact(4) and leaves -1, and
        // the fourth leaves -2, after which nothing fires again. With tm 0, the next call fires.
        if (this.waitaction_tm >= -1)
        {
            if (this.waitaction_tm == 0)
            {
                this.waitact(this.waitaction_type);
            }
            this.waitaction_tm--;
        }
    }

    public void draw()
    {
    }

    public void waitact(int type)
    {
        // Starts action play. At stages 1 and 6, floor 1 is reset to 0 before the stage restarts.
        // The order is a fade in, an 80-tick input wait, the start effect and then a file save.
        if (type == 1)
        {
            this.gametype = this.ACTION;
            if (this.stage == 1)
            {
                if (this.floor == 1)
                {
                    this.floor = 0;
                }
            }
            if (this.stage == 6)
            {
                if (this.floor == 1)
                {
                    this.floor = 0;
                }
            }
            this.st.stagestart();
            // efc returns an index into efg.ef, which is used here to set free[2] on the fade it
            // just created.
            int ef_num = this.efg.efc(0, 0, this.efg.FADE_IN, 48);
            this.efg.ef[ef_num].free[2] = 80;
            this.stagestartwait = 80;
            this.input.wait(80);
            this.efg.back();
            this.efg.efc(0, 0, this.efg.GAME_START, 0);
            this.save.filesave();
        }
        if (type == 2)
        {
            this.pl.on = 1;
            // Stages other than 1 and 6 drop the save point and wrap position to 0. Stages 1, 3
            // and 6 then restart on floor 1.
            if (this.stage != 1)
            {
                if (this.stage != 6)
                {
                    this.save_x = 0;
                    this.wrap_x = 0;
                }
            }
            if (this.stage == 1)
            {
                this.stage = 1;
                this.floor = 1;
            }
            if (this.stage == 3)
            {
                this.stage = 3;
                this.floor = 1;
            }
            if (this.stage == 6)
            {
                this.stage = 6;
                this.floor = 1;
            }
            this.st.stagestart();
            this.efg.efc(0, 0, this.efg.FADE_IN, 48);
        }
        if (type == 3)
        {
            this.an.init();
        }
        if (type == 4)
        {
            this.gametype = this.WORLDMAP;
            this.meg.init();
            this.an.reset();
            this.an.tm = 0;
            int ef_num = this.efg.efc(0, 0, this.efg.FADE_IN, 48);
            this.efg.ef[ef_num].free[2] = 60;
            this.stagestartwait = 0;
            this.input.wait(60);
        }
        // Types 5 and 8 run the same steps, both entering OPTION with clear_up 1 and clear_per 0.
        if (type == 5)
        {
            this.gametype = this.OPTION;
            this.meg.init();
            this.an.reset();
            this.an.clear_up = 1;
            this.an.clear_per = 0;
        }
        if (type == 6)
        {
            this.gametype = this.TITLE;
            this.meg.init();
            this.an.reset();
            this.an.clear_up = 1;
            this.an.clear_per = 0;
        }
        if (type == 7)
        {
            this.gametype = this.KEYCONFIG;
            this.meg.init();
            this.an.reset();
            this.an.clear_up = 1;
            this.an.clear_per = 0;
        }
        if (type == 8)
        {
            this.gametype = this.OPTION;
            this.meg.init();
            this.an.reset();
            this.an.clear_up = 1;
            this.an.clear_per = 0;
        }
        if (type == 9)
        {
            this.stage = 8;
            this.floor = 1;
            this.st.stagestart();
            int ef_num = this.efg.efc(0, 0, this.efg.FADE_IN, 48);
            this.efg.ef[ef_num].free[2] = 80;
            this.stagestartwait = 20;
            this.input.wait(20);
            int num = 0;
            // BGM channel 0 is reloaded only when the track it holds differs from stagesoundtype,
            // and it is then played through bgm_wait_play2 with 50.
            if (this.so.load_num[num] != this.stagesoundtype)
            {
                this.so.bgm_load2(this.stagesoundtype, num);
            }
            this.so.bgm_wait_play2(num, 50);
        }
        if (type == 10)
        {
            this.efg.efc(0, 0, this.efg.FADE_IN, 48);
            this.gametype = this.BATTLE;
            this.an.init();
        }
        if (type == 11)
        {
            // Save point, wrap, stage and floor are cleared first, so a movepoint outside the
            // table starts stage 1 floor 0.
            this.save_x = 0;
            this.save_y = 0;
            this.save_flag = 0;
            this.wrap_x = 0;
            this.stage = 1;
            this.floor = 0;
            // Maps movepoint to a stage and floor. Example: 5 gives stage 4 floor 1, 3 gives stage
            // 9, and 11 gives stage 10. Values 0 and 10 keep the stage 1 defaults.
            int movepoint = this.an.movepoint;
            if (movepoint == 1)
            {
                this.stage = 1;
                this.floor = 0;
            }
            if (movepoint == 2)
            {
                this.stage = 2;
                this.floor = 0;
            }
            if (movepoint == 3)
            {
                this.stage = 9;
                this.floor = 0;
            }
            if (movepoint == 4)
            {
                this.stage = 3;
                this.floor = 0;
            }
            if (movepoint == 5)
            {
                this.stage = 4;
                this.floor = 1;
            }
            if (movepoint == 6)
            {
                this.stage = 8;
                this.floor = 0;
            }
            if (movepoint == 7)
            {
                this.stage = 5;
                this.floor = 0;
            }
            if (movepoint == 8)
            {
                this.stage = 6;
                this.floor = 0;
            }
            if (movepoint == 9)
            {
                this.stage = 11;
                this.floor = 0;
            }
            if (movepoint == 11)
            {
                this.stage = 10;
                this.floor = 0;
            }
            this.st.stagestart();
            int ef_num = this.efg.efc(0, 0, this.efg.FADE_IN, 48);
            this.efg.ef[ef_num].free[2] = 80;
            this.stagestartwait = 80;
            this.input.wait(80);
            this.gametype = this.ACTION;
            this.efg.back();
            this.efg.efc(0, 0, this.efg.GAME_START, 0);
        }
        if (type == 12)
        {
            this.stage = 10;
            this.floor = 1;
            this.st.stagestart();
            int ef_num = this.efg.efc(0, 0, this.efg.FADE_IN, 48);
            this.efg.ef[ef_num].free[2] = 60;
            this.stagestartwait = 0;
            // Sets stage 10 floor 1 with no start wait, unlike the other stage starts.
            this.input.wait(0);
        }
        if (type == 13)
        {
            this.gametype = this.WORLDMAP;
            this.meg.init();
            this.an.reset();
            this.an.tm = 0;
            int ef_num = this.efg.efc(0, 0, this.efg.FADE_IN, 48);
            this.efg.ef[ef_num].free[2] = 80;
            this.stagestartwait = 20;
            this.input.wait(80);
            this.an.free[2] = -1;
            this.an.go_flag = 1;
            // On a trial at stage 2 the mode becomes TRIALCLEARLOGO and nothing is saved.
            // Otherwise clear_stage only rises, for example from 3 to 4 when movepoint is 4, and
            // the file is saved either way.
            if (this.trial == 1 && this.stage == 2)
            {
                this.gametype = this.TRIALCLEARLOGO;
                this.meg.init();
                this.an.reset();
                this.an.tm = 0;
                ef_num = this.efg.efc(0, 0, this.efg.FADE_IN, 48);
                this.efg.ef[ef_num].free[2] = 60;
                this.input.wait(100);
            }
            else
            {
                if (this.an.movepoint > this.clear_stage)
                {
                    this.clear_stage = this.an.movepoint;
                    this.an.appear_tm = 1;
                    this.input.wait(180);
                }
                this.save.filesave();
            }
        }
        if (type == 14)
        {
            this.gametype = this.CLEARLOGO;
            this.meg.init();
            this.an.reset();
            this.an.tm = 0;
            int ef_num = this.efg.efc(0, 0, this.efg.FADE_IN, 48);
            this.efg.ef[ef_num].free[2] = 60;
            this.input.wait(100);
        }
        if (type == 15)
        {
            this.gametype = this.LOGO;
            this.meg.init();
            this.an.reset();
            this.an.tm = 0;
            this.input.wait(60);
        }
        if (type == 16)
        {
            this.gametype = this.TITLEPUSH;
            this.meg.init();
            this.an.reset();
            this.an.tm = 0;
            // Clears the save point and wrap position before the title screen, as type 11 does
            // before a stage.
            this.save_x = 0;
            this.save_y = 0;
            this.save_flag = 0;
            this.wrap_x = 0;
            this.an.clear_up = 1;
            this.an.clear_per = 0;
        }
        if (type == 17)
        {
            this.gametype = this.STAFFROLE;
            this.meg.init();
            this.an.reset();
            this.an.tm = 0;
            // Only this transition calls efg.init, and it does so before requesting the fade.
            this.efg.init();
            int ef_num = this.efg.efc(0, 0, this.efg.FADE_IN, 48);
            this.efg.ef[ef_num].free[2] = 20;
            this.stagestartwait = 0;
            this.input.wait(20);
        }
    }

    /// <summary>
    /// Overwrites any pending transition, so only one can be waiting at a time.
    /// </summary>
    public void waitactSet(int type, int tm)
    {
        this.waitaction_type = type;
        this.waitaction_tm = tm;
    }

    public void hint_on(int hint_type)
    {
        // hint_type and hint_wait are set even for types with no text, such as 4, 13, 16 and 17,
        // which leave all seven entries empty.
        this.hint_wait = 10000;
        this.hint_type = hint_type;
        for (int i = 0; i < 7; i++)
        {
            this.hintstrbox[i] = "";
        }
        if (hint_type == 0)
        {
            this.hintstrbox[0] = "エリィを操作してゴールに進もう！";
            this.hintstrbox[1] = "途中にある旗はセーブポイントだよ";
            this.hintstrbox[2] = "";
            this.hintstrbox[3] = "それと 物持ちボタンで";
            this.hintstrbox[4] = "敵キャラや一部のアイテムを持てるよ";
        }
        if (hint_type == 1)
        {
            this.hintstrbox[0] = "アイテムや敵も持てるよ";
            this.hintstrbox[1] = "hoge";
        }
        if (hint_type == 2)
        {
            this.hintstrbox[0] = "壷の上で、下ボタンを押すと";
            this.hintstrbox[1] = "中に入ることができるんだ";
            this.hintstrbox[2] = "";
            this.hintstrbox[3] = "すると 他の場所にワープできるよ";
            this.hintstrbox[4] = "行き先は 入ってからのお楽しみ！";
        }
        if (hint_type == 3)
        {
            this.hintstrbox[0] = "あ そうそう";
            this.hintstrbox[1] = "エリィは熱い湯が苦手なので";
            this.hintstrbox[2] = "温泉に入るとやられてしまいます";
            this.hintstrbox[3] = "";
            this.hintstrbox[4] = "気をつけてね";
        }
        if (hint_type == 5)
        {
            this.hintstrbox[0] = "水の流れは 魚の動きで";
            this.hintstrbox[1] = "ある程度 わかるかも";
            this.hintstrbox[2] = "";
            this.hintstrbox[3] = "後 もし 先に進めないなら…\u3000";
            this.hintstrbox[4] = "別の方法を探すのも いいかもね";
        }
        if (hint_type == 6)
        {
            this.hintstrbox[0] = "";
            this.hintstrbox[1] = "ジャンプキノコって…";
            this.hintstrbox[2] = "";
            this.hintstrbox[3] = "２段ジャンプできるんですよ";
            this.hintstrbox[4] = "試してみてねー";
        }
        if (hint_type == 7)
        {
            this.hintstrbox[0] = "ヒント書くの";
            this.hintstrbox[1] = "めんどくさいなぁ… カットしよう！";
            this.hintstrbox[2] = "まぁ このステージは 最終面と比べて";
            this.hintstrbox[3] = "比較的簡単にしてあると思うから";
            this.hintstrbox[4] = "のんびりとプレイしてくださいなー";
        }
        if (hint_type == 8)
        {
            this.hintstrbox[0] = "こんなところに来てくれた";
            this.hintstrbox[1] = "貴方に評して";
            this.hintstrbox[2] = "";
            this.hintstrbox[3] = "タイトルで スタートにあわせた後";
            this.hintstrbox[4] = "上上下下左右左右物決";
        }
        // Type 9 sets five empty strings, the same result as a type that matches no branch.
        if (hint_type == 9)
        {
            this.hintstrbox[0] = "";
            this.hintstrbox[1] = "";
            this.hintstrbox[2] = "";
            this.hintstrbox[3] = "";
            this.hintstrbox[4] = "";
        }
        if (hint_type == 10)
        {
            this.hintstrbox[0] = "がっはっは！お嬢ちゃん！";
            this.hintstrbox[1] = "悪いが";
            this.hintstrbox[2] = "ここから先には行かせられないぜ";
            this.hintstrbox[3] = "通りたければ 力ずくで";
            this.hintstrbox[4] = "このオレ様を倒してみるんだな";
        }
        if (hint_type == 11)
        {
            this.hintstrbox[0] = "よく来たな";
            this.hintstrbox[1] = "途中であきらめて 来なかったら";
            this.hintstrbox[2] = "どうしようかと思ったぞ！";
            this.hintstrbox[3] = "";
            this.hintstrbox[4] = "さあバトルといこう！";
        }
        if (hint_type == 12)
        {
            this.hintstrbox[0] = "と思ったが";
            this.hintstrbox[1] = "妖精相手に 直接戦うのは";
            this.hintstrbox[2] = "私の性分に合わないな";
            this.hintstrbox[3] = "";
            this.hintstrbox[4] = "レースで勝負することにしよう！";
        }
        if (hint_type == 14)
        {
            this.hintstrbox[0] = "";
            this.hintstrbox[1] = "";
            this.hintstrbox[2] = "\u3000\u3000\u3000\u3000  \u3000待て！         ";
            this.hintstrbox[3] = "";
            this.hintstrbox[4] = "";
        }
        if (hint_type == 15)
        {
            this.hintstrbox[0] = "・・・";
            this.hintstrbox[1] = "ふむ よくここまでこれたものだ";
            this.hintstrbox[2] = "";
            this.hintstrbox[3] = "面白い！ ";
            this.hintstrbox[4] = "私自ら戦わせてもらおう！";
        }
        if (hint_type == 18)
        {
            this.hintstrbox[0] = "ふふ、よくここまで来れたわね";
            this.hintstrbox[1] = "だけど残念";
            this.hintstrbox[2] = "あなたには翼が無いからね";
            this.hintstrbox[3] = "";
            this.hintstrbox[4] = "ここでお別れよ";
        }
        if (hint_type == 19)
        {
            this.hintstrbox[0] = "";
            this.hintstrbox[1] = "";
            this.hintstrbox[2] = "\u3000\u3000\u3000\u3000    これを使え         ";
            this.hintstrbox[3] = "";
            this.hintstrbox[4] = "";
        }
    }

    private void staffrolestrset()
    {
        // The 41 lines are copied into staffrolestr[0..40]. roll must stay at no more than 100
        // entries to fit that array.
        string[] roll = new string[41];
        roll[0] = "～スタッフロール～";
        roll[1] = "";
        roll[2] = "■製作に関わった人達";
        roll[3] = "";
        roll[4] = "○企画・プログラム";
        roll[5] = "\u3000みなと";
        roll[6] = "";
        roll[7] = "○グラフィック・キャラクターデザイン";
        roll[8] = "\u3000さくら";
        roll[9] = "";
        roll[10] = "○グラフィック・背景デザイン";
        roll[11] = "\u3000KAZE";
        roll[12] = "";
        roll[13] = "○サウンド";
        roll[14] = "\u3000かえで";
        roll[15] = "";
        roll[16] = "○協力・サポート";
        roll[17] = "\u3000ひかる";
        roll[18] = "";
        roll[19] = "○テストプレイヤー";
        roll[20] = "\u3000pudding";
        roll[21] = "";
        roll[22] = "";
        roll[23] = "■素材をお借りしたサイト";
        roll[24] = "";
        roll[25] = "○ゲームライブラリ";
        roll[26] = "\u3000ＤＸライブラリ";
        roll[27] = "";
        roll[28] = "○ＳＥ";
        roll[29] = "\u3000ザ・マッチメイカーズ";
        roll[30] = "";
        roll[31] = "○フォント";
        roll[32] = "\u3000あずきフォント";
        roll[33] = "";
        roll[34] = "";
        roll[35] = "";
        roll[36] = "2011.Selmeno Sword";
        roll[37] = "";
        roll[38] = "";
        roll[39] = "";
        roll[40] = "Thank you for playing!";
        for (int i = 0; i < roll.Length; i++)
        {
            this.staffrolestr[i] = roll[i];
        }
    }
}
